using System.Net;


namespace Syveren.Blogging
{
    /// <summary>
    /// Disallows certificates that have any validation problem.
    /// </summary>
    class TrustedCertificatePolicy : ICertificatePolicy
    {
        /// <summary>
        /// Accepts a certificate only when no problem was reported.
        /// </summary>
        public bool CheckValidationResult(ServicePoint srvPoint, System.Security.Cryptography.X509Certificates.X509Certificate certificate, WebRequest request, int problem)
        {
            // Any nonzero problem code rejects the certificate.
            return (problem == 0);
        }
    }
}
