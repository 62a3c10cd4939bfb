// Stands in for the Ministry of Finance e-Deklaracje gate: answers sendDocument, sendUnsignDocument and requestUPO over SOAP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace GateService
{
    internal static class Program
    {
        private const string GateNamespace = "https://bramka.e-deklaracje.mf.gov.pl/xsd";
        private const string ReceiverName = "e-Deklaracje - system testowy";

        // status codes and descriptions as in the program's EnumEDeclarationDocumentWorkflowStatusType
        private const int ProcessedIn = 301, Unprocessable = 408, MissingDocument = 300, ProcessingCompletedCorrectly = 200;
        private static readonly Dictionary<int, string> StatusDescriptions = new Dictionary<int, string>
        {
            { ProcessedIn, "Przetwarzany" },
            { Unprocessable, "Niemożliwy do przetworzenia" },
            { MissingDocument, "Brak dokumentu" },
            { ProcessingCompletedCorrectly, "Poprawny" }
        };

        private class ReceivedDocument
        {
            public byte[] Bytes;
            public XmlDocument Document;
            public DateTime ReceivedAt;
            public int Status;
        }

        private static readonly Dictionary<string, ReceivedDocument> Documents = new Dictionary<string, ReceivedDocument>();

        private static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", args[0]));
            listener.Start();
            Console.WriteLine("GateService listening on http://127.0.0.1:{0}/", args[0]);
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var envelope = new XmlDocument();
            envelope.Load(context.Request.InputStream);
            var operation = (XmlElement)envelope.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Body']/*");
            var values = new List<KeyValuePair<string, string>>();
            switch (operation.LocalName)
            {
                case "sendDocument":
                case "sendUnsignDocument":
                    Receive(Convert.FromBase64String(ChildText(operation, "document")), values);
                    break;
                case "requestUPO":
                    RequestUpo(ChildText(operation, "refId"), values);
                    break;
                default:
                    throw new InvalidOperationException("Unknown operation " + operation.LocalName);
            }
            Console.WriteLine("{0:s} {1}: {2}", DateTime.Now, operation.LocalName, values.Find(v => v.Key == "status").Value);
            WriteResponse(context.Response, envelope.DocumentElement.NamespaceURI, operation.LocalName + "Response", values);
        }

        private static void Receive(byte[] bytes, List<KeyValuePair<string, string>> values)
        {
            // Any well-formed XML document starts at 301 and moves to 200 on the first requestUPO;
            // the stub runs no schema or signature check, while the e-Deklaracje gate checks the
            // document's structure and signature and can answer with other error statuses.
            var received = new ReceivedDocument { Bytes = bytes, ReceivedAt = DateTime.Now, Status = ProcessedIn };
            try
            {
                received.Document = new XmlDocument();
                received.Document.Load(new MemoryStream(bytes));
            }
            catch (XmlException)
            {
                received.Status = Unprocessable;
            }
            var refId = Guid.NewGuid().ToString("N");
            Documents[refId] = received;
            values.Add(new KeyValuePair<string, string>("refId", refId));
            AddStatus(values, received.Status);
        }

        private static void RequestUpo(string refId, List<KeyValuePair<string, string>> values)
        {
            ReceivedDocument received;
            if (refId == null || !Documents.TryGetValue(refId, out received))
            {
                AddStatus(values, MissingDocument);
            }
            else if (received.Status != ProcessedIn)
            {
                AddStatus(values, received.Status);
            }
            else
            {
                // The UPO is built here without an XML signature, while the UPO that the gate
                // returns is signed.
                values.Add(new KeyValuePair<string, string>("upo", BuildUpo(refId, received)));
                AddStatus(values, ProcessingCompletedCorrectly);
            }
        }

        private static void AddStatus(List<KeyValuePair<string, string>> values, int status)
        {
            values.Add(new KeyValuePair<string, string>("status", status.ToString()));
            values.Add(new KeyValuePair<string, string>("statusOpis", StatusDescriptions[status]));
        }

        private static string BuildUpo(string refId, ReceivedDocument received)
        {
            var document = received.Document;
            var formCode = (XmlElement)document.SelectSingleNode("//*[local-name()='Naglowek']/*[local-name()='KodFormularza']");
            var taxOffice = document.SelectSingleNode("//*[local-name()='Naglowek']/*[local-name()='KodUrzedu']");
            var upo = new MemoryStream();
            using (var writer = XmlWriter.Create(upo, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
            {
                writer.WriteStartElement("Potwierdzenie");
                writer.WriteElementString("NazwaPodmiotuPrzyjmujacego", ReceiverName);
                writer.WriteElementString("NumerReferencyjny", refId);
                using (var sha1 = SHA1.Create())
                {
                    writer.WriteElementString("SkrotZlozonejStruktury", Convert.ToBase64String(sha1.ComputeHash(received.Bytes)));
                }
                if (formCode != null)
                {
                    writer.WriteElementString("NazwaStrukturyLogicznej", formCode.GetAttribute("kodSystemowy"));
                    writer.WriteStartElement("KodFormularza");
                    writer.WriteAttributeString("kodSystemowy", formCode.GetAttribute("kodSystemowy"));
                    writer.WriteString(formCode.InnerText);
                    writer.WriteEndElement();
                }
                writer.WriteElementString("DataWplyniecia", XmlConvert.ToString(received.ReceivedAt, XmlDateTimeSerializationMode.Local));
                foreach (var suffix in new[] { "1", "2" })
                {
                    var taxId = document.SelectSingleNode(string.Format("//*[local-name()='Podmiot{0}']//*[local-name()='NIP' or local-name()='PESEL']", suffix));
                    if (taxId != null)
                    {
                        writer.WriteElementString(taxId.LocalName + suffix, taxId.InnerText);
                    }
                }
                if (taxOffice != null)
                {
                    writer.WriteElementString("KodUrzedu", taxOffice.InnerText);
                }
                writer.WriteElementString("StempelCzasu", Convert.ToBase64String(Encoding.ASCII.GetBytes(received.ReceivedAt.ToString("s"))));
                writer.WriteEndElement();
            }
            return Encoding.UTF8.GetString(upo.ToArray());
        }

        private static string ChildText(XmlElement parent, string localName)
        {
            var node = parent.SelectSingleNode(string.Format("*[local-name()='{0}']", localName));
            return node != null ? node.InnerText : null;
        }

        private static void WriteResponse(HttpListenerResponse response, string envelopeNamespace, string responseName, List<KeyValuePair<string, string>> values)
        {
            var body = new MemoryStream();
            using (var writer = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("soap", "Envelope", envelopeNamespace);
                writer.WriteStartElement("soap", "Body", envelopeNamespace);
                writer.WriteStartElement(responseName, GateNamespace);
                foreach (var value in values)
                {
                    writer.WriteElementString(value.Key, GateNamespace, value.Value);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            response.ContentType = envelopeNamespace == "http://schemas.xmlsoap.org/soap/envelope/" ? "text/xml; charset=utf-8" : "application/soap+xml; charset=utf-8";
            var bytes = body.ToArray();
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
