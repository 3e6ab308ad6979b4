// Stand-in for the Flexera licence service (CLL), which cannot be had here: it always refuses.
using System;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.CLL
{
    /// <summary>
    /// Floating license provider of the Flexera licence service; this stand-in never has a license.
    /// </summary>
    public class CllLicenseProvider : ILicenseProvider
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="licensePrefix">The version used as prefix of the license options.</param>
        /// <param name="properties">The properties of the license.</param>
        public CllLicenseProvider(Version licensePrefix, LicenseProperties properties)
        {
        }

        #endregion

        #region Implementation of ILicenseProvider

        /// <inheritdoc />
        public string Id { get; } = "CllProvider";

        /// <inheritdoc />
        public ILicense GetLicense()
        {
            return null;
        }

        #endregion
    }
}
