/*
 * Supplies the signing code with a fixed certificate and authorization data, with no user choice
 * involved. The static constructor loads the PFX and adds it to the current user's personal store.
 * On Mono it also writes the RSA private key into the key container named after the certificate
 * hash. SelectCertificate finds the entry with the same thumbprint in the CertificatesState list,
 * and FillAuthorizationData hands back whatever Authorization was set.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using SBX509;

namespace PELSANIA.RALSAVEL.DMS.Tests.Core
{
    /// <summary>Selects the test certificate (Data/TestCertificate.pfx, imported into the current user's "My" store) and returns the given authorization data.</summary>
    public sealed class TestCertificateSelector : ICertificateSelector
    {
        public static readonly X509Certificate2 Certificate;

        static TestCertificateSelector()
        {
            // Exportable lets the private key be exported for the Mono key container below, and
            // PersistKeySet keeps the key with the certificate added to the store.
            Certificate = new X509Certificate2(DataFile("TestCertificate.pfx"), "test", X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(Certificate);
            store.Close();

            // Mono keeps the private key of a stored certificate apart, in a key container named after the certificate hash.
            var monoCertificate = Type.GetType("Mono.Security.X509.X509Certificate, Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            if (monoCertificate != null)
            {
                var hash = (byte[])monoCertificate.GetProperty("Hash").GetValue(Activator.CreateInstance(monoCertificate, Certificate.RawData));
                // The container name is the hash as uppercase hex without dashes;
                // BitConverter.ToString gives pairs such as 'AB-CD', which become 'ABCD'.
                var parameters = new CspParameters { KeyContainerName = BitConverter.ToString(hash).Replace("-", "") };
                // A provider with PersistKeyInCsp false is cleared first, which removes any
                // existing container of that name. A new provider is then filled with the exported
                // private key.
                new RSACryptoServiceProvider(parameters) { PersistKeyInCsp = false }.Clear();
                var key = new RSACryptoServiceProvider(parameters);
                key.ImportParameters(Certificate.GetRSAPrivateKey().ExportParameters(true));
                // Setting PersistKeyInCsp to true after the import keeps the key in the container
                // once the provider is released.
                key.PersistKeyInCsp = true;
            }
        }

        public static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        public AuthorizationData Authorization { get; set; }

        public TElX509Certificate SelectCertificate()
        {
            // First throws InvalidOperationException when no certificate in the list has the test
            // certificate's thumbprint.
            return new CertificatesState().CertificatesDataList.Select(d => d.Certificate)
                .First(c => c.ToX509Certificate2(false).Thumbprint == Certificate.Thumbprint);
        }

        public AuthorizationData FillAuthorizationData(AuthorizationData data)
        {
            // The data argument is ignored. The result is null unless Authorization was set, as
            // the authorization-data tests do.
            return Authorization;
        }
    }
}
