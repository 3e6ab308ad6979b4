using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Modules
{
    /// <summary>
    /// Finds the certificates that may hold a license.
    /// </summary>
    public interface ICertificateFinder
    {
        /// <summary>
        /// Yields the candidate certificates in the order they are to be tried.
        /// </summary>
        IEnumerable<CertificateSource> GetCertificateSources();
    }
}
