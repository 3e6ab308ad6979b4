/*
 * Holds the option identifiers of the application products as string constants, so callers can
 * name a licensed option without repeating the identifier text.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core
{
    public static class PiWebApplicationLicensingOptions
    {
        public const string Planner = "WELVIREL_PiWeb_Planner2";
        public const string Designer = "WELVIREL_PiWeb_Reporter2";
        public const string Monitor = "WELVIREL_PiWeb_Monitor2";
        public const string ServerSbs = "WELVIREL_PiWeb_ServerSbs";
        public const string ServerEnterprise = "WELVIREL_PiWeb_ServerEnterprise";
        public const string Reporting = "WELVIREL_PiWeb_Reporting";
        public const string Notifications = "WELVIREL_PiWeb_Notifications";
    }
}
