using System.Security.Cryptography.X509Certificates;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Modules
{
    /// <summary>
    /// A found certificate and where it was found.
    /// </summary>
    public class CertificateSource
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="source">Where the certificate was found.</param>
        /// <param name="certificate">The certificate.</param>
        public CertificateSource(string source, X509Certificate2 certificate)
        {
            Source = source;
            Certificate = certificate;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Where the certificate was found.
        /// </summary>
        public string Source { get; }

        /// <summary>
        /// The certificate.
        /// </summary>
        public X509Certificate2 Certificate { get; }

        #endregion
    }
}
