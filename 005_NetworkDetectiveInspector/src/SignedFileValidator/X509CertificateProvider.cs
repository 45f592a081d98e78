using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using NetworkDetectiveInspector.SignedFileValidator.Interfaces;

namespace NetworkDetectiveInspector.SignedFileValidator
{
    public class X509CertificateProvider : IX509CertificateProvider
    {
        public X509Certificate2 GetSignerCertificate(string path)
        {
            try
            {
                return new X509Certificate2(X509Certificate.CreateFromSignedFile(path));
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
