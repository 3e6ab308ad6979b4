/*
 * Callback through which license state changes reach the listeners registered for monitoring.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
    public interface ILicenseInfoListener
    {
        void HandleLicenseStateChange(LicenseInfo licenseInfo);
    }
}
