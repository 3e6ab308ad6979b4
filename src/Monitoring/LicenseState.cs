/*
 * License states seen by monitoring; unlike the check result, it adds Changed.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
    public enum LicenseState : ushort
    {
        Ok,
        Missing,
        Expired,
        AboutToExpire,
        Changed,
    }
}
