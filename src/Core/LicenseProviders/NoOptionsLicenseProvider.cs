using System;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Licenses;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.LicenseProviders
{
    /// <summary>
    /// Provides a license that grants no option, e.g. for applications that need no license.
    /// </summary>
    public class NoOptionsLicenseProvider : ILicenseProvider
    {
        #region Fields

        private readonly LicenseProperties _Properties;

        private readonly string _LicenseSource;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="properties">The properties of the license.</param>
        /// <param name="licenseSource">The origin of the license.</param>
        public NoOptionsLicenseProvider(LicenseProperties properties, string licenseSource)
        {
            _Properties = properties ?? throw new ArgumentNullException(nameof(properties));
            _LicenseSource = licenseSource;
        }

        #endregion

        #region Implementation of ILicenseProvider

        /// <inheritdoc />
        public string Id { get; } = "NoOptions";

        /// <inheritdoc />
        public ILicense GetLicense()
        {
            return new StaticLicense(_Properties.Licensee, _LicenseSource, null, new string[0], false);
        }

        #endregion
    }
}
