#!/usr/bin/env python3
# Test helper: the proxy through which the installer reaches the update site. It answers a
# CONNECT itself as that site over TLS (with a certificate it makes) and serves the files of a
# folder there. A plain http request is refused and its line written to a file.
# python3 siteproxy.py <port> <folder> <refused requests file>
import http.server, os, socketserver, ssl, subprocess, sys, tempfile

port, folder, refused = int(sys.argv[1]), sys.argv[2], sys.argv[3]
keys = tempfile.mkdtemp()
cert, key = os.path.join(keys, "cert.pem"), os.path.join(keys, "key.pem")
subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "1", "-subj", "/CN=alnotor.ru",
                "-keyout", key, "-out", cert], check=True, capture_output=True)
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(cert, key)


class Handler(http.server.SimpleHTTPRequestHandler):
    def __init__(self, *args):
        super().__init__(*args, directory=folder)

    def do_CONNECT(self):
        self.send_response(200)
        self.end_headers()
        self.connection = context.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile("rb")
        self.wfile = socketserver._SocketWriter(self.connection)
        self.close_connection = False

    def do_GET(self):
        if isinstance(self.connection, ssl.SSLSocket):
            return super().do_GET()
        with open(refused, "a") as f:
            f.write(self.requestline + "\n")
        self.send_error(403)


http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
