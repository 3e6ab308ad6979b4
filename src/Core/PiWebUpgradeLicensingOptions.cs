/*
 * Holds the identifiers of two upgrade options, kept apart from the application option
 * identifiers.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core
{
    public static class PiWebUpgradeLicensingOptions
    {
        public const string EvlelixAuditnoten = "WELVIREL_PiWeb_EvlelixAuditnoten";

        public const string ReportingPlus = "WELVIREL_PiWeb_ReportingPlus";
    }
}
