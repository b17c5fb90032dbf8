#!/usr/bin/env python3
# Stand-in for the database server: serves one database folder on 127.0.0.1 at the port given on
# the command line (dataserver.py PORT FOLDER). GET /Update/... gives the folder's Update files;
# POST /DataStorage.asmx answers the SOAP operations that Alnotor.Warehouse.DataStorage calls:
# GetPrintersBook / SetPrintersBook keep the printer book in PrintersBook.xml of the folder, and
# PrintLabelTemplate writes the label text, copies times, to a file under Printed/ (false for a
# printer not in the book).
import http.server, os, sys, xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

NS = "http://tempuri.org/"
PORT, FOLDER = int(sys.argv[1]), os.path.abspath(sys.argv[2])
BOOK = os.path.join(FOLDER, "PrintersBook.xml")


def book():
    return open(BOOK, encoding="utf-8").read() if os.path.exists(BOOK) else "<PrintersBook />"


def operation(name, args):
    if name == "GetPrintersBook":
        return escape(book())
    if name == "SetPrintersBook":
        with open(BOOK, "w", encoding="utf-8") as f:
            f.write(args["book"].text or "")
        return None
    if name == "PrintLabelTemplate":
        printer = args["printerId"].text or ""
        if printer not in [p.get("Id") for p in ET.fromstring(book()).iter("Printer")]:
            return "false"
        folder = os.path.join(FOLDER, "Printed")
        os.makedirs(folder, exist_ok=True)
        path = os.path.join(folder, "%s-%d.lbl" % (printer, len(os.listdir(folder)) + 1))
        with open(path, "w", encoding="utf-8") as f:
            f.write((args["template"].text or "") * int(args["copies"].text or "1"))
        return "true"
    raise KeyError(name)


class Handler(http.server.BaseHTTPRequestHandler):
    def reply(self, code, body, kind="text/xml; charset=utf-8"):
        self.send_response(code)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        path = os.path.normpath(os.path.join(FOLDER, self.path.split("?")[0].lstrip("/")))
        if not self.path.startswith("/Update/") or not path.startswith(FOLDER) or not os.path.isfile(path):
            return self.reply(404, b"Not found", "text/plain")
        self.reply(200, open(path, "rb").read(), "application/octet-stream")

    def do_POST(self):
        request = ET.fromstring(self.rfile.read(int(self.headers["Content-Length"])))
        call = next(iter(request.find("{http://schemas.xmlsoap.org/soap/envelope/}Body")))
        name = call.tag.replace("{%s}" % NS, "")
        args = {child.tag.replace("{%s}" % NS, ""): child for child in call}
        try:
            result = operation(name, args)
        except Exception as exc:
            fault = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>%s</faultstring></soap:Fault>" % escape(repr(exc))
            return self.reply(500, self.envelope(fault))
        inner = "" if result is None else "<%sResult>%s</%sResult>" % (name, result, name)
        self.reply(200, self.envelope('<%sResponse xmlns="%s">%s</%sResponse>' % (name, NS, inner, name)))

    @staticmethod
    def envelope(body):
        return ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
                "<soap:Body>%s</soap:Body></soap:Envelope>" % body).encode("utf-8")


http.server.ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
