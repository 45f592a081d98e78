using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using NetworkDetectiveInspector.SignedFileValidator.Interfaces;

namespace NetworkDetectiveInspector.SignedFileValidator
{
    /// <summary>
    /// Checks that a program the agent launches is signed by the same publisher as the agent
    /// itself, with a certificate chain that is valid now.
    /// </summary>
    public class SignedFileHelper
    {
        private readonly IX509CertificateProvider certificateProvider;

        public SignedFileHelper(IX509CertificateProvider certificateProvider)
        {
            this.certificateProvider = certificateProvider;
        }

        public bool ValidateSignedFileForAgent(string path)
        {
            if (!File.Exists(path)) return false;
            X509Certificate2 cert = certificateProvider.GetSignerCertificate(path);
            if (cert == null) return false;
            if (DateTime.Now < cert.NotBefore || DateTime.Now > cert.NotAfter) return false;
            X509Certificate2 own = certificateProvider.GetSignerCertificate(typeof(SignedFileHelper).Assembly.Location);
            if (own == null || own.Subject != cert.Subject) return false;
            using (X509Chain chain = new X509Chain())
            {
                return chain.Build(cert);
            }
        }
    }
}
