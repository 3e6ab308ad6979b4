using System;
using System.Linq;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.LicenseProviders
{
    /// <summary>
    /// Provides one license over the licenses of several providers: an option is granted when one
    /// of them grants it.
    /// </summary>
    public class LicenseBundleProvider : ILicenseProvider
    {
        #region Fields

        private readonly ILicenseProvider[] _Providers;

        private readonly LicenseProperties _Properties;

        private readonly string _LicenseSource;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="providers">The providers whose licenses are bundled.</param>
        /// <param name="properties">The properties of the bundle license.</param>
        /// <param name="licenseSource">The origin of the bundle license.</param>
        public LicenseBundleProvider(ILicenseProvider[] providers, LicenseProperties properties, string licenseSource)
        {
            _Providers = providers ?? throw new ArgumentNullException(nameof(providers));
            _Properties = properties ?? throw new ArgumentNullException(nameof(properties));
            _LicenseSource = licenseSource;
        }

        #endregion

        #region Implementation of ILicenseProvider

        /// <inheritdoc />
        public string Id { get; } = "LicenseBundle";

        /// <inheritdoc />
        public ILicense GetLicense()
        {
            ILicense[] licenses = _Providers.Select(provider => provider.GetLicense()).Where(license => license != null).ToArray();
            return licenses.Length == 0 ? null : new BundleLicense(licenses, _Properties.Licensee, _LicenseSource);
        }

        #endregion
    }
}
