namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core
{
    /// <summary>
    /// Decides which license providers may be asked for a license.
    /// </summary>
    public interface ILicenseProviderFilter
    {
        /// <summary>
        /// Tells whether the provider may be asked.
        /// </summary>
        bool AllowProvider(ILicenseProvider provider);
    }
}
