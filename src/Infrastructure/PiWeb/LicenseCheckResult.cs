/*
 * Enumerates the outcomes of a license check: valid, missing, expired or nearing expiry.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb
{
    internal enum LicenseCheckResult : ushort
    {
        Ok,
        Missing,
        Expired,
        AboutToExpire,
    }
}
