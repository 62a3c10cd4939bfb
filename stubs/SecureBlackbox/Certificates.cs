// Stand-in for EldoS SecureBlackbox SBX509, SBX509Ext, SBUtils, SBStringList, SBWinCertStorage, SBCustomCertStorage: only the members PELSANIA.RALSAVEL.DMS uses, over .NET Framework classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using SBStringList;
using SBX509;
using SBX509Ext;

namespace SBX509
{
    /// <summary>
    /// Only the CN and O attributes are read, and only the first of each is kept; the TName of
    /// SecureBlackbox also carries fields such as country, locality and organizational unit, which
    /// this stub lacks.
    /// </summary>
    public struct TName
    {
        public string CommonName;
        public string Organization;

        internal TName(X500DistinguishedName name)
        {
            CommonName = null;
            Organization = null;
            foreach (string line in name.Decode(X500DistinguishedNameFlags.UseNewLines).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int index = line.IndexOf('=');
                if (index < 0)
                    continue;
                string key = line.Substring(0, index).Trim();
                string value = line.Substring(index + 1).Trim();
                if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                    value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
                if (key == "CN" && CommonName == null)
                    CommonName = value;
                else if (key == "O" && Organization == null)
                    Organization = value;
            }
        }
    }

    public class TElX509Certificate
    {
        public TElX509Certificate()
        {
        }

        internal TElX509Certificate(X509Certificate2 certificate)
        {
            FromX509Certificate2(certificate);
        }

        public X509Certificate2 Certificate { get; private set; }

        public byte[] SerialNumber
        {
            get { return Certificate.GetSerialNumber().Reverse().ToArray(); }
        }

        public TName SubjectName
        {
            get { return new TName(Certificate.SubjectName); }
        }

        public TName IssuerName
        {
            get { return new TName(Certificate.IssuerName); }
        }

        public DateTime ValidFrom
        {
            get { return Certificate.NotBefore.ToUniversalTime(); }
        }

        public DateTime ValidTo
        {
            get { return Certificate.NotAfter.ToUniversalTime(); }
        }

        public bool PrivateKeyExists
        {
            get { return Certificate.HasPrivateKey; }
        }

        public TElCertificateExtensions Extensions
        {
            get { return new TElCertificateExtensions(Certificate); }
        }

        public TElX509CertificateChain Chain { get; internal set; }

        public void FromX509Certificate2(X509Certificate2 cert)
        {
            Certificate = cert;
        }

        public X509Certificate2 ToX509Certificate2(bool exportPrivateKey)
        {
            return exportPrivateKey ? Certificate : new X509Certificate2(Certificate.RawData);
        }
    }

    public class TElX509CertificateChain : IDisposable
    {
        private readonly List<TElX509Certificate> certificates;

        internal TElX509CertificateChain(IEnumerable<TElX509Certificate> certificates)
        {
            this.certificates = certificates.ToList();
        }

        public int Count
        {
            get { return certificates.Count; }
        }

        public TElX509Certificate get_Certificates(int index)
        {
            return certificates[index];
        }

        public void Dispose()
        {
            certificates.Clear();
        }
    }
}

namespace SBX509Ext
{
    public class TElCertificateExtensions
    {
        private const int crtKeyUsage = 4;

        internal TElCertificateExtensions(X509Certificate2 certificate)
        {
            X509KeyUsageExtension keyUsage = certificate.Extensions.OfType<X509KeyUsageExtension>().FirstOrDefault();
            if (keyUsage != null)
            {
                Included |= crtKeyUsage;
                KeyUsage = new TElKeyUsageExtension(keyUsage.KeyUsages);
            }
        }

        public int Included { get; private set; }

        public TElKeyUsageExtension KeyUsage { get; private set; }
    }

    public class TElKeyUsageExtension
    {
        private readonly X509KeyUsageFlags flags;

        internal TElKeyUsageExtension(X509KeyUsageFlags flags)
        {
            this.flags = flags;
        }

        public bool DigitalSignature { get { return (flags & X509KeyUsageFlags.DigitalSignature) != 0; } }
        public bool NonRepudiation { get { return (flags & X509KeyUsageFlags.NonRepudiation) != 0; } }
        public bool KeyEncipherment { get { return (flags & X509KeyUsageFlags.KeyEncipherment) != 0; } }
        public bool DataEncipherment { get { return (flags & X509KeyUsageFlags.DataEncipherment) != 0; } }
        public bool KeyAgreement { get { return (flags & X509KeyUsageFlags.KeyAgreement) != 0; } }
        public bool KeyCertSign { get { return (flags & X509KeyUsageFlags.KeyCertSign) != 0; } }
        public bool CRLSign { get { return (flags & X509KeyUsageFlags.CrlSign) != 0; } }
        public bool EncipherOnly { get { return (flags & X509KeyUsageFlags.EncipherOnly) != 0; } }
        public bool DecipherOnly { get { return (flags & X509KeyUsageFlags.DecipherOnly) != 0; } }
    }
}

namespace SBUtils
{
    public static class __Global
    {
        public static string BinaryToString(byte[] buffer)
        {
            var sb = new StringBuilder(buffer.Length * 2);
            foreach (byte b in buffer)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        public static string BeautifyBinaryString(string str, char separator)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < str.Length; i += 2)
            {
                if (i > 0)
                    sb.Append(separator);
                sb.Append(str, i, Math.Min(2, str.Length - i));
            }
            return sb.ToString();
        }
    }
}

namespace SBStringList
{
    public class TElStringList
    {
        public string Text { get; set; }

        internal IEnumerable<string> Lines
        {
            get { return (Text ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries); }
        }
    }
}

namespace SBWinCertStorage
{
    public class TElWinCertStorage
    {
        private List<TElX509Certificate> certificates;
        private string loadedStores;

        public TElWinCertStorage()
        {
            SystemStores = new TElStringList();
        }

        public TElStringList SystemStores { get; private set; }

        public int Count
        {
            get { return Certificates.Count; }
        }

        public TElX509Certificate get_Certificates(int index)
        {
            return Certificates[index];
        }

        private List<TElX509Certificate> Certificates
        {
            get
            {
                if (certificates == null || loadedStores != SystemStores.Text)
                {
                    certificates = new List<TElX509Certificate>();
                    loadedStores = SystemStores.Text;
                    foreach (string storeName in SystemStores.Lines)
                    {
                        StoreName name;
                        X509Store store = Enum.TryParse(storeName, true, out name) ? new X509Store(name, StoreLocation.CurrentUser) : new X509Store(storeName, StoreLocation.CurrentUser);
                        store.Open(OpenFlags.ReadOnly);
                        try
                        {
                            foreach (X509Certificate2 certificate in store.Certificates)
                                certificates.Add(new TElX509Certificate(certificate));
                        }
                        finally
                        {
                            store.Close();
                        }
                    }
                }
                return certificates;
            }
        }
    }
}

namespace SBCustomCertStorage
{
    public class TElMemoryCertStorage
    {
        private readonly List<TElX509Certificate> certificates = new List<TElX509Certificate>();

        internal IEnumerable<X509Certificate2> X509Certificates
        {
            get { return certificates.Select(c => c.Certificate); }
        }

        public void Add(TElX509Certificate certificate, bool copyPrivateKey)
        {
            certificates.Add(new TElX509Certificate(certificate.ToX509Certificate2(copyPrivateKey)));
        }

        public TElX509CertificateChain BuildChain(TElX509Certificate certificate)
        {
            var chain = new List<TElX509Certificate> { certificate };
            TElX509Certificate current = certificate;
            while (current.Certificate.SubjectName.Name != current.Certificate.IssuerName.Name)
            {
                current = certificates.FirstOrDefault(c => c.Certificate.SubjectName.Name == current.Certificate.IssuerName.Name && !chain.Contains(c));
                if (current == null)
                    break;
                chain.Add(current);
            }
            return new TElX509CertificateChain(chain);
        }
    }
}
