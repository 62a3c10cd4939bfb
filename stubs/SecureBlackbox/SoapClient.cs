// Stand-in for EldoS SecureBlackbox SBXMLCore, SBXMLSOAPClient: only the members PELSANIA.RALSAVEL.DMS uses, over .NET Framework classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using SBHTTPSClient;
using SBXMLCore;

namespace SBXMLCore
{
    public class TElXMLDOMDocument
    {
        private readonly XmlDocument document = new XmlDocument();

        internal TElXMLDOMDocument(byte[] data)
        {
            document.PreserveWhitespace = true;
            document.Load(new MemoryStream(data));
            XmlDeclaration declaration = document.FirstChild as XmlDeclaration;
            OriginalEncoding = declaration != null && !string.IsNullOrEmpty(declaration.Encoding) ? declaration.Encoding : "utf-8";
        }

        public string OriginalEncoding { get; private set; }

        public string OuterXML
        {
            get { return document.OuterXml; }
        }
    }
}

namespace SBXMLSOAPClient
{
    public enum TSBXMLSOAPResponseType
    {
        rpXMLSOAP
    }

    public class TElXMLSOAPCustomParameter
    {
        private readonly string value;

        internal TElXMLSOAPCustomParameter(string name, string value)
        {
            Name = name;
            this.value = value;
        }

        internal string Name { get; private set; }

        internal virtual void Write(XmlWriter writer, string namespaceURI)
        {
            writer.WriteElementString(Name, namespaceURI, value);
        }
    }

    public class TElXMLSOAPCompoundParameter : TElXMLSOAPCustomParameter
    {
        private readonly List<TElXMLSOAPCustomParameter> items = new List<TElXMLSOAPCustomParameter>();

        internal TElXMLSOAPCompoundParameter(string name)
            : base(name, null)
        {
        }

        public int AddString(string name, string value) { return Add(new TElXMLSOAPCustomParameter(name, value)); }
        public int AddInteger(string name, int value) { return AddString(name, XmlConvert.ToString(value)); }
        public int AddInt64(string name, long value) { return AddString(name, XmlConvert.ToString(value)); }
        public int AddBoolean(string name, bool value) { return AddString(name, XmlConvert.ToString(value)); }
        public int AddDouble(string name, double value) { return AddString(name, XmlConvert.ToString(value)); }
        public int AddDateTime(string name, DateTime value) { return AddString(name, XmlConvert.ToString(value, XmlDateTimeSerializationMode.RoundtripKind)); }
        public int AddBase64Binary(string name, byte[] value) { return AddString(name, Convert.ToBase64String(value)); }
        public int AddCompound(string name) { return Add(new TElXMLSOAPCompoundParameter(name)); }

        public TElXMLSOAPCustomParameter get_ItemsDefault(int index)
        {
            return items[index];
        }

        private int Add(TElXMLSOAPCustomParameter item)
        {
            items.Add(item);
            return items.Count - 1;
        }

        internal override void Write(XmlWriter writer, string namespaceURI)
        {
            writer.WriteStartElement(Name, namespaceURI);
            WriteItems(writer, namespaceURI);
            writer.WriteEndElement();
        }

        internal void WriteItems(XmlWriter writer, string namespaceURI)
        {
            foreach (TElXMLSOAPCustomParameter item in items)
                item.Write(writer, namespaceURI);
        }
    }

    public class TElXMLSOAPClient : IDisposable
    {
        private byte[] message;

        public TElXMLSOAPClient()
        {
            Encoding = "utf-8";
            SOAPPrefix = "soap";
            SOAPVersion = 1;
            RootParameter = new TElXMLSOAPCompoundParameter(null);
        }

        public TElHTTPSClient HTTPClient { get; set; }
        public string Encoding { get; set; }
        public TSBXMLSOAPResponseType ExpectedResponseType { get; set; }
        public string SOAPPrefix { get; set; }
        public int SOAPVersion { get; set; }
        public string OperationName { get; set; }
        public string OperationNamespaceURI { get; set; }
        public string SOAPAction { get; set; }
        public string URL { get; set; }
        public TElXMLSOAPCompoundParameter RootParameter { get; private set; }
        public int HTTPStatusCode { get; private set; }
        public TElXMLDOMDocument ResponseXMLDocument { get; private set; }

        public void GenerateMessage()
        {
            string envelopeURI = SOAPVersion == 1 ? "http://schemas.xmlsoap.org/soap/envelope/" : "http://www.w3.org/2003/05/soap-envelope";
            var text = new StringBuilder("<?xml version=\"1.0\" encoding=\"" + Encoding + "\"?>");
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement(SOAPPrefix, "Envelope", envelopeURI);
                writer.WriteStartElement(SOAPPrefix, "Body", envelopeURI);
                writer.WriteStartElement(OperationName, OperationNamespaceURI);
                RootParameter.WriteItems(writer, OperationNamespaceURI);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            message = System.Text.Encoding.GetEncoding(Encoding).GetBytes(text.ToString());
        }

        public void SendMessage()
        {
            string contentType;
            if (SOAPVersion == 1)
            {
                contentType = "text/xml; charset=" + Encoding;
                HTTPClient.SetRequestHeader("SOAPAction", "\"" + SOAPAction + "\"");
            }
            else
                contentType = "application/soap+xml; charset=" + Encoding + "; action=\"" + SOAPAction + "\"";
            int statusCode;
            byte[] response = HTTPClient.Post(URL, message, contentType, out statusCode);
            HTTPStatusCode = statusCode;
            ResponseXMLDocument = new TElXMLDOMDocument(response);
        }

        public void Dispose()
        {
            message = null;
        }
    }
}
