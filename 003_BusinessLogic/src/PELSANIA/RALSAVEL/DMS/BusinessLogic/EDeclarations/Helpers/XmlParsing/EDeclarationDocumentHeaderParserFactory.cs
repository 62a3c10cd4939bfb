/*
 * Picks the header parser for an e-declaration XML string. The text is loaded into an
 * XmlStringNavigator, and the form code is read with an XPath that ignores prefixes. A switch on
 * that code then constructs the matching parser, which receives the navigator. Codes with no
 * dedicated case get a general parser, while an empty input or an empty form code gives null. Any
 * exception on the way is logged, the navigator is disposed and null is returned. A second
 * overload, together with GetDocumentNamespaceManager, chooses namespace-aware parsers when a
 * non-empty rootElementNamespacePrefix is supplied.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
    public static class EDeclarationDocumentHeaderParserFactory
    {
        public static IEDeclarationDocumentHeaderParser GetEDeclarationDocumentHeaderParser(string fileContentEncodedString)
        {
            IEDeclarationDocumentHeaderParser parser = null;
            if (!string.IsNullOrEmpty(fileContentEncodedString))
            {
                XmlStringNavigator xmlStringNavigator = null;
                try
                {
                    // On success the navigator is not disposed here, because it has been handed to
                    // the returned parser.
                    xmlStringNavigator = new XmlStringNavigator(fileContentEncodedString);
                    // The static helper reads the form code without any parser instance, so the
                    // choice of parser type can depend on it.
                    string formCode = EDeclarationDocumentXmlParser.GetEDeclarationFormCode(xmlStringNavigator.DocumentPathNavigator);
                    parser = GetEDeclarationDocumentHeaderParserEx(formCode, xmlStringNavigator);
                }
                catch (Exception exc)
                {
                    // This covers failures after the navigator was created, such as an exception
                    // while reading the form code or from a parser constructor; parser stays null
                    // and null is returned.
                    if (xmlStringNavigator != null)
                    {
                        xmlStringNavigator.Dispose();
                        xmlStringNavigator = null;
                    }
                    Log.WriteError(exc);
                }
            }
            return parser;
        }

        private static XmlNamespaceManager GetDocumentNamespaceManager(XPathNavigator documentPathNavigator)
        {
            // Moves the caller's navigator to the first element, normally the root, so the
            // namespaces read next are those in scope there; the navigator stays positioned on
            // that element afterwards.
            documentPathNavigator.MoveToFollowing(XPathNodeType.Element);
            IDictionary<string, string> namespaceScope = documentPathNavigator.GetNamespacesInScope(XmlNamespaceScope.ExcludeXml);
            XmlNamespaceManager documentNamespaceManager = new XmlNamespaceManager(documentPathNavigator.NameTable);
            foreach (KeyValuePair<string, string> kvp in namespaceScope)
            {
                // Any prefix that contains xsi is skipped, not only xsi itself.
                if (!kvp.Key.Contains("xsi"))
                {
                    if (string.IsNullOrEmpty(kvp.Key))
                    {
                        // The default namespace (empty key) is registered under the empty prefix
                        // and also under defaultNamespacePrefix. An unprefixed name in an XPath
                        // 1.0 expression matches only elements in no namespace. With xmlns="N" on
                        // the root, queries can reach those elements as
                        // defaultNamespacePrefix:Name.
                        documentNamespaceManager.AddNamespace(kvp.Key, kvp.Value);
                        documentNamespaceManager.AddNamespace("defaultNamespacePrefix", kvp.Value);
                    }
                    else
                    {
                        documentNamespaceManager.AddNamespace(kvp.Key, kvp.Value);
                    }
                }
            }
            return documentNamespaceManager;
        }

        private static IEDeclarationDocumentHeaderParser GetEDeclarationDocumentHeaderParserEx(string formCode,
                                                                                               XmlStringNavigator xmlStringNavigator)
        {
            IEDeclarationDocumentHeaderParser parser = null;
            if (!string.IsNullOrEmpty(formCode))
            {
                // The match is exact and case-sensitive. VAT-UE, VAT-UEK and VAT-7D share the
                // VatUE parser, and PIT-8C gets the year parser. Any code not listed gets the
                // general parser.
                switch (formCode)
                {
                    case "PIT-11":
                        parser = new Pit11(xmlStringNavigator);
                        break;

                    case "VAT-7":
                        parser = new Vat7(xmlStringNavigator);
                        break;

                    case "VAT-7K":
                        parser = new Vat7K(xmlStringNavigator);
                        break;

                    case "VAT-UE":
                    case "VAT-UEK":
                    case "VAT-7D":
                        parser = new VatUE(xmlStringNavigator);
                        break;

                    case "VAT-27":
                        parser = new Vat27(xmlStringNavigator);
                        break;

                    case "PIT-40":
                    case "PIT-4R":
                    case "PIT-8AR":
                    case "PIT-8C":
                        parser = new YearEDeclarationDocumentHeaderParser(xmlStringNavigator);
                        break;

                    default:
                        parser = new GeneralEDeclarationDocumentHeaderParser(xmlStringNavigator);
                        break;
                }
            }
            return parser;
        }

        private static IEDeclarationDocumentHeaderParser GetEDeclarationDocumentHeaderParserEx(string formCode,
                                                                                               string rootElementNamespacePrefix,
                                                                                               XmlStringNavigator xmlStringNavigator,
                                                                                               XmlNamespaceManager documentNamespaceManager)
        {
            IEDeclarationDocumentHeaderParser parser = null;
            if (!string.IsNullOrEmpty(formCode))
            {
                // An empty prefix keeps the plain parser types; otherwise the namespace-aware
                // types are built and also receive documentNamespaceManager.
                if (string.IsNullOrEmpty(rootElementNamespacePrefix))
                {
                    switch (formCode)
                    {
                        case "PIT-11":
                            parser = new Pit11(xmlStringNavigator);
                            break;

                        case "VAT-7":
                            parser = new Vat7(xmlStringNavigator);
                            break;

                        case "VAT-7K":
                            parser = new Vat7K(xmlStringNavigator);
                            break;

                        case "VAT-UE":
                        case "VAT-UEK":
                        case "VAT-7D":
                            parser = new VatUE(xmlStringNavigator);
                            break;

                        case "PIT-40":
                        case "PIT-4R":
                        case "PIT-8AR":
                            parser = new YearEDeclarationDocumentHeaderParser(xmlStringNavigator);
                            break;

                        default:
                            parser = new GeneralEDeclarationDocumentHeaderParser(xmlStringNavigator);
                            break;
                    }
                }
                else
                {
                    switch (formCode)
                    {
                        case "VAT-7":
                            parser = new Vat7_NS(xmlStringNavigator, documentNamespaceManager);
                            break;

                        case "VAT-7K":
                            parser = new Vat7K_NS(xmlStringNavigator, documentNamespaceManager);
                            break;

                        case "VAT-UE":
                        case "VAT-UEK":
                        case "VAT-7D":
                            parser = new VatUE_NS(xmlStringNavigator, documentNamespaceManager);
                            break;

                        // With a prefix, PIT-11 joins the other PIT codes on the year parser
                        // instead of having a dedicated type.
                        case "PIT-11":
                        case "PIT-40":
                        case "PIT-4R":
                        case "PIT-8AR":
                        case "PIT-8C":
                            parser = new YearNamespaceEDeclarationDocumentHeaderParser(xmlStringNavigator, documentNamespaceManager);
                            break;

                        default:
                            parser = new GeneralNamespaceEDeclarationDocumentHeaderParser(xmlStringNavigator, documentNamespaceManager);
                            break;
                    }
                }
            }
            return parser;
        }
    }
}
