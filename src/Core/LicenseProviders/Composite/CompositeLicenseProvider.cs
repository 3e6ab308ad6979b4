using System;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.LicenseProviders.Composite
{
    /// <summary>
    /// Tries several providers in order and gives the first license that is accepted.
    /// </summary>
    public class CompositeLicenseProvider : ILicenseProvider
    {
        #region Fields

        private readonly CompositeLicenseProviderSettings _Settings;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="settings">The providers, filters and acceptor to use.</param>
        public CompositeLicenseProvider(CompositeLicenseProviderSettings settings)
        {
            _Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        #endregion

        #region Implementation of ILicenseProvider

        /// <inheritdoc />
        public string Id { get; } = "Composite";

        /// <summary>
        /// Gives the first license of an allowed provider that the acceptor accepts, with the options
        /// the option filter refuses hidden; licenses that are passed over are disposed.
        /// </summary>
        /// <returns>The license, or <c>null</c> if no provider gives an accepted one.</returns>
        public ILicense GetLicense()
        {
            foreach (ILicenseProvider provider in _Settings.LicenseProviders)
            {
                if (_Settings.LicenseProviderFilter != null && !_Settings.LicenseProviderFilter.AllowProvider(provider))
                {
                    continue;
                }

                ILicense license = provider.GetLicense();
                if (license == null)
                {
                    continue;
                }

                if (_Settings.LicenseOptionFilter != null)
                {
                    license = new FilteredLicense(license, _Settings.LicenseOptionFilter);
                }

                if (_Settings.LicenseAcceptor == null || _Settings.LicenseAcceptor.AcceptsLicense(license))
                {
                    return license;
                }

                license.Dispose();
            }

            return null;
        }

        #endregion
    }
}
