/*
 * Runs the e-declaration gate calls against a local child process. GateStandIn picks a free
 * loopback port once, and the module initializer points the CoreTestGateServiceUrl setting at that
 * port before any test runs. The class fixture then starts GateService.exe on the same port and
 * collects its stdout lines. GateTests sends documents through EDeklaracje_NET and
 * GateServiceHolder with the test gate selected, checks the returned status and UPO, and uses
 * AssertLogged to confirm which gate operation the process reported. The string results of
 * EDeklaracje_NET are '|'-separated key=value pairs, which Parse turns into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.API;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ClientWS;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using Xunit;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Defining the attribute locally, under its full name, lets the C# compiler treat the method
    /// marked with it below as a module initializer that runs when the module loads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace PELSANIA.RALSAVEL.DMS.Tests.Core
{
    /// <summary>The gate stand-in (stubs/GateService) run as a child process on a free loopback port; its log lines are kept.</summary>
    public sealed class GateStandIn : IDisposable
    {
        /// <summary>
        /// The port is set once in the static constructor and shared by the URL setting and the
        /// child process's command line.
        /// </summary>
        public static readonly int Port;
        private readonly List<string> log = new List<string>();
        private readonly Process process;

        static GateStandIn()
        {
            // Binding to port 0 lets the operating system pick a free port. The port number is
            // read, and the listener is stopped so that the child process can bind the port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
        }

        // EDeklaracje_NET reads the gate URLs once, so they are pointed at the stand-in before any test runs. The appSettings
        // are read first, as the program does at start: on Mono the first web service proxy empties ConfigurationManager.AppSettings.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void PointTheTestGateAtTheStandIn()
        {
            // The discard only forces the read of ConfigurationAppSettings; the value is not used
            // here.
            _ = NameValueCollectionExtensions.ConfigurationAppSettings;
            // The Settings type is looked up by name in the assembly of EDeklaracje_NET and its
            // static Default instance is read, so the value below is written to the object that
            // assembly uses.
            var settings = (ApplicationSettingsBase)typeof(EDeklaracje_NET).Assembly
                .GetType("PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["CoreTestGateServiceUrl"] = string.Format("http://127.0.0.1:{0}/uslugi/dokumenty", Port);
        }

        public GateStandIn()
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GateService.exe");
            // Mono is detected by its Mono.Runtime type. Under Mono the exe is started through the
            // mono command, with the quoted exe path before the port; otherwise the exe runs
            // directly with the port as its only argument.
            var mono = Type.GetType("Mono.Runtime") != null;
            // UseShellExecute must be false for RedirectStandardOutput to work. Stdout is decoded
            // as UTF-8, so the log lines compare as the process wrote them.
            process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + Port)
            {
                UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8
            });
            try
            {
                // OutputDataReceived fires on another thread, so it shares the lock on log with
                // Logged. A null Data marks the end of the stream and is skipped.
                process.OutputDataReceived += (s, e) => { lock (log) { if (e.Data != null) log.Add(e.Data); } };
                process.BeginOutputReadLine();
                // The constructor waits until the process reports that it listens on the chosen
                // port. If that line never appears, the assert throws and the catch kills the
                // process before rethrowing.
                AssertLogged("GateService listening on http://127.0.0.1:" + Port + "/");
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public void AssertLogged(string lineEnd, int count = 1)
        {
            // Polls up to 100 times at 100 ms, about 10 seconds, and stops once count matching
            // lines exist. The final assert then requires exactly count, so extra matching lines
            // also fail.
            for (var i = 0; i < 100 && Logged(lineEnd) < count; i++) { System.Threading.Thread.Sleep(100); }
            Assert.Equal(count, Logged(lineEnd));
        }

        private int Logged(string lineEnd)
        {
            // Lines are matched by their end, so callers pass only the tail of a log line, for
            // example " sendDocument: 301".
            lock (log) { return log.Count(l => l.EndsWith(lineEnd)); }
        }

        public void Dispose()
        {
            // The process is killed and waited for before its handle is disposed. This runs when
            // xUnit disposes the fixture, or from the constructor's catch.
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }

    /// <summary>
    /// IClassFixture gives all tests of this class a single GateStandIn, created before the first
    /// test and disposed after the last.
    /// </summary>
    public class GateTests : IClassFixture<GateStandIn>
    {
        private readonly GateStandIn gate;

        public GateTests(GateStandIn gate) { this.gate = gate; }

        private static Dictionary<string, string> Parse(string result)
        {
            // Turns 'a=1|b=2' into {a:1, b:2}. Empty segments are dropped, and only the first '='
            // splits, so a value that contains '=', such as the UPO XML, stays whole. A repeated
            // key would make ToDictionary throw.
            return result.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);
        }

        private static void AssertUpo(string refId, string upo)
        {
            var document = new XmlDocument();
            document.LoadXml(upo);
            // The UPO must be XML rooted at Potwierdzenie, carrying the reference number, the form
            // code PIT-11 and the NIP expected for Deklaracja.xml.
            Assert.Equal(refId, document.SelectSingleNode("/Potwierdzenie/NumerReferencyjny").InnerText);
            Assert.Equal("PIT-11", document.SelectSingleNode("/Potwierdzenie/KodFormularza").InnerText);
            Assert.Equal("1234563218", document.SelectSingleNode("/Potwierdzenie/NIP1").InnerText);
        }

        [Fact]
        public void ASignedDeclarationIsSentAndItsUpoNamesTheFormAndTaxpayer()
        {
            using (var folder = new TestFolder())
            {
                var signed = folder.File("Deklaracja.xml.sig");
                // The declaration is first signed with the test certificate into the temporary
                // folder; SendEDeclarationFile then sends that signed file.
                EDeklaracje_NET.SignEDeclarationFile(new TestCertificateSelector(), TestCertificateSelector.DataFile("Deklaracja.xml"), signed);

                Assert.StartsWith("http://127.0.0.1:", EDeklaracje_NET.GetGateServiceUrl(true));
                var sent = Parse(EDeklaracje_NET.SendEDeclarationFile(signed, true, null));
                // In the string result, status holds the enum's integer value written as text.
                Assert.Equal(((int)EnumEDeclarationDocumentWorkflowStatusType.ProcessedInStatus).ToString(), sent["status"]);
                // Confirms that exactly one line ending with this sendDocument entry has reached
                // the gate process's log.
                gate.AssertLogged(" sendDocument: 301");

                // The refId returned by the send is used to fetch the UPO, which must come back
                // with the completed status and the same refId.
                var received = Parse(EDeklaracje_NET.ReceiveEDeclarationUpo(sent["refId"], true, 30000));
                Assert.Equal(sent["refId"], received["refId"]);
                Assert.Equal(((int)EnumEDeclarationDocumentWorkflowStatusType.ProcessingCompletedCorrectlyStatus).ToString(), received["status"]);
                AssertUpo(sent["refId"], received["upo"]);
            }
        }

        [Fact]
        public void AnUnsignedPitWithAuthorizationDataGoesThroughSendUnsignDocument()
        {
            using (var folder = new TestFolder())
            {
                var signed = folder.File("Deklaracja.xml.sig");
                var selector = new TestCertificateSelector
                {
                    Authorization = new AuthorizationData { TaxIdentType = TaxIdentificationType.NIP, Number = "1234563218", FirstName = "Żaneta", LastName = "Łącka", BirthDate = new DateTime(1980, 1, 2), AmountOfTax = 1234.56m }
                };
                EDeklaracje_NET.SignEDeclarationFileUsingAuthorizationData(selector, TestCertificateSelector.DataFile("Deklaracja.xml"), signed);

                // The same kind of signed file is sent through GateServiceHolder directly with
                // SignatureType AuthorizationData, and the gate must log sendUnsignDocument rather
                // than sendDocument.
                var sent = GateServiceHolder.Instance.SendDocument(new SendDocumentRequest { UseTestGate = true, FilePath = signed, SignatureType = EnumEDeclarationSignatureType.AuthorizationData });
                Assert.Equal((int)EnumEDeclarationDocumentWorkflowStatusType.ProcessedInStatus, sent.ExternalStatusID);
                gate.AssertLogged(" sendUnsignDocument: 301");

                // Sending the same file again through the string API must yield a different refId
                // and a second sendUnsignDocument line.
                var again = Parse(EDeklaracje_NET.SendUnsignedEDeclarationFile(signed, true, null));
                Assert.NotEqual(sent.RefId, again["refId"]);
                gate.AssertLogged(" sendUnsignDocument: 301", 2);

                var upo = GateServiceHolder.Instance.ReceiveUpoResponse(new ReceiveUpoResponseRequest { UseTestGate = true, RefId = sent.RefId });
                Assert.Equal(sent.RefId, upo.RefId);
                Assert.Equal((int)EnumEDeclarationDocumentWorkflowStatusType.ProcessingCompletedCorrectlyStatus, upo.ExternalStatusID);
                AssertUpo(sent.RefId, upo.Upo);
            }
        }

        [Theory]
        [InlineData(null, EnumEDeclarationDocumentWorkflowStatusType.MissingDocumentStatus)]
        [InlineData("<Deklaracja><Naglowek>", EnumEDeclarationDocumentWorkflowStatusType.UnprocessableStatus)]
        public void TheUpoOfAnUnknownRefIdOrAMalformedBodyGivesItsStatus(string body, EnumEDeclarationDocumentWorkflowStatusType status)
        {
            // For the null row this random refId was never sent to the gate. For the other row it
            // is replaced by the refId that the send returns.
            var refId = Guid.NewGuid().ToString("N");
            if (body != null)
            {
                // The body is passed as bytes without a file and is truncated XML, so the send
                // itself must already report the expected status.
                var sent = GateServiceHolder.Instance.SendDocument(new SendDocumentRequest { UseTestGate = true, FileContentSignedBinaryDataWithoutBom = Encoding.UTF8.GetBytes(body), SignatureType = EnumEDeclarationSignatureType.QualifiedCertificate });
                Assert.Equal((int)status, sent.ExternalStatusID);
                refId = sent.RefId;
            }

            var upo = GateServiceHolder.Instance.ReceiveUpoResponse(new ReceiveUpoResponseRequest { UseTestGate = true, RefId = refId });

            Assert.Equal((int)status, upo.ExternalStatusID);
            // In both rows the description must equal the enum's own description text, and no UPO
            // may be returned.
            Assert.Equal(status.GetEnumDescription(), upo.ExternalStatusDescription);
            Assert.Null(upo.Upo);
        }
    }
}
