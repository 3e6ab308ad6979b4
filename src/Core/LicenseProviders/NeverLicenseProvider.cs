namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.LicenseProviders
{
    /// <summary>
    /// A provider that never has a license.
    /// </summary>
    public class NeverLicenseProvider : ILicenseProvider
    {
        #region Implementation of ILicenseProvider

        /// <inheritdoc />
        public string Id { get; } = "Never";

        /// <inheritdoc />
        public ILicense GetLicense()
        {
            return null;
        }

        #endregion
    }
}
