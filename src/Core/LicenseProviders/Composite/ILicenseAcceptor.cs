namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.LicenseProviders.Composite
{
    /// <summary>
    /// Decides whether a license found by a <see cref="CompositeLicenseProvider"/> is taken.
    /// </summary>
    public interface ILicenseAcceptor
    {
        /// <summary>
        /// Tells whether the license is taken.
        /// </summary>
        bool AcceptsLicense(ILicense license);
    }
}
