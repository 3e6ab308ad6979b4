/*
 * Exposes the current license state, registers and deregisters change listeners, and offers check
 * and accept calls that return the resulting state.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
    public interface ILicenseInfoService
    {
        LicenseState CurrentState
        {
            get;
        }

        void RegisterForMonitoring(ILicenseInfoListener listener);

        void DeregisterFromMonitoring(ILicenseInfoListener listener);

        LicenseState CheckLicense();
        
        LicenseState AcceptNewLicense();
    }
}
