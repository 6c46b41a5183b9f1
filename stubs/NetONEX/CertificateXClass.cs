// Stand-in for the certificate component's certificate class (a Windows COM library in the real
// program), over an X509Certificate2 of the store.
using System;
using System.Globalization;
using System.Numerics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace NetONEX
{
    public class CertificateXClass : CertificateX
    {
        private readonly X509Certificate2 certificate;

        internal CertificateXClass(X509Certificate2 certificate)
        {
            this.certificate = certificate;
        }

        public string Content
        {
            get { return Convert.ToBase64String(certificate.RawData); }
        }

        public string SerialNumberDec
        {
            get { return BigInteger.Parse("0" + certificate.SerialNumber, NumberStyles.HexNumber).ToString(); }
        }

        public string Subject
        {
            get { return certificate.Subject; }
        }

        public string Issuer
        {
            get { return certificate.Issuer; }
        }

        public string NotBeforeSystemTime
        {
            get { return certificate.NotBefore.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        public string NotAfterSystemTime
        {
            get { return certificate.NotAfter.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>RSA PKCS#1 v1.5 with SHA-1 over data's UTF-8 bytes, in Base64; empty without a private key.</summary>
        public string PKCS1String(string data)
        {
            if (!certificate.HasPrivateKey)
            {
                return string.Empty;
            }
            byte[] signature = certificate.GetRSAPrivateKey().SignData(Encoding.UTF8.GetBytes(data), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
            return Convert.ToBase64String(signature);
        }
    }
}
