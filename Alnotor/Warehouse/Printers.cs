using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Linq;

namespace Alnotor.Warehouse
{
    public class Printer
    {
        public string Id { get; set; }
        public string PrinterName { get; set; }
        public string ConnectionString { get; set; }
        public string PrinterModel { get; set; }
        public string DevModeData { get; set; }
    }

    public class PrinterCollection : List<Printer>
    {
    }

    /// <summary>
    /// A database's printer book, kept by the server as XML.
    /// </summary>
    public class PrintersBook
    {
        public PrinterCollection Printers { get; } = new PrinterCollection();

        public static PrintersBook FromXml(string xml)
        {
            PrintersBook book = new PrintersBook();
            if (!string.IsNullOrEmpty(xml))
                book.Printers.AddRange(XDocument.Parse(xml).Root.Elements("Printer").Select(e => new Printer
                {
                    Id = (string)e.Attribute("Id"),
                    PrinterName = (string)e.Attribute("Name"),
                    ConnectionString = (string)e.Attribute("ConnectionString"),
                    PrinterModel = (string)e.Attribute("Model"),
                    DevModeData = (string)e.Attribute("DevModeData")
                }));
            return book;
        }

        public string ToXml()
        {
            return new XElement("PrintersBook", Printers.Select(p => new XElement("Printer",
                new XAttribute("Id", p.Id ?? ""), new XAttribute("Name", p.PrinterName ?? ""),
                new XAttribute("ConnectionString", p.ConnectionString ?? ""), new XAttribute("Model", p.PrinterModel ?? ""),
                new XAttribute("DevModeData", p.DevModeData ?? "")))).ToString();
        }
    }

    public class RowCollection : List<object>
    {
    }

    /// <summary>
    /// Reaches a database through its server.
    /// </summary>
    public class StorageConnector
    {
        /// <summary>
        /// A local database has no server, and so no DataStorage.
        /// </summary>
        public StorageConnector(string connectionString)
        {
            if (Uri.IsWellFormedUriString(connectionString, UriKind.Absolute))
                DataStorage = new DataStorage { Url = connectionString };
        }

        public DataStorage DataStorage { get; private set; }

        public PrintersBook GetPrintersBook()
        {
            return PrintersBook.FromXml(DataStorage.GetPrintersBook());
        }

        public void SetPrintersBook(PrintersBook book)
        {
            DataStorage.SetPrintersBook(book.ToXml());
        }

        public string ToXml(RowCollection rows)
        {
            return new XElement("Rows", rows.Select(r => new XElement("Row", r))).ToString();
        }
    }

    /// <summary>
    /// The proxy of the server's DataStorage.asmx web service.
    /// </summary>
    [WebServiceBinding(Name = "DataStorageSoap", Namespace = Namespace)]
    public class DataStorage : SoapHttpClientProtocol
    {
        public const string Namespace = "http://tempuri.org/";

        [SoapDocumentMethod(Namespace + "GetPrintersBook", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public string GetPrintersBook()
        {
            return (string)Invoke("GetPrintersBook", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "SetPrintersBook", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public void SetPrintersBook(string book)
        {
            Invoke("SetPrintersBook", new object[] { book });
        }

        [SoapDocumentMethod(Namespace + "PrintLabelTemplate", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public bool PrintLabelTemplate(string printerId, string template, string[] templatesDirectory, object[] userData, int copies)
        {
            return (bool)Invoke("PrintLabelTemplate", new object[] { printerId, template, templatesDirectory, userData, copies })[0];
        }
    }
}
