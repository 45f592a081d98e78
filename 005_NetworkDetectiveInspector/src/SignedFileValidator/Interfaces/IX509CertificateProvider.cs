using System.Security.Cryptography.X509Certificates;

namespace NetworkDetectiveInspector.SignedFileValidator.Interfaces
{
    /// <summary>Reads the Authenticode signer certificate of a file (null when it has none).</summary>
    public interface IX509CertificateProvider
    {
        X509Certificate2 GetSignerCertificate(string path);
    }
}
