namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core
{
    /// <summary>
    /// Resolves a license from one source.
    /// </summary>
    public interface ILicenseProvider
    {
        /// <summary>
        /// Identifies the kind of provider, e.g. for filtering.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Resolves a new license.
        /// </summary>
        /// <returns>The license, or <c>null</c> if this provider has none.</returns>
        ILicense GetLicense();
    }
}
