/*
 * Checks the license lookup on a machine with no license material: no application license is
 * found, and the basic license falls back to one that grants no options.
 */
using Xunit;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    /// <summary>
    /// Joins the Environment collection so that tests touching process-wide settings do not run
    /// alongside this one.
    /// </summary>
    [Collection("Environment")]
    public class PiWebLicenseSourceTests
    {
        [Fact]
        public void GetApplicationLicense_WithoutLicenseMaterial_FindsNoLicense()
        {
            Assert.Null(PiWebLicenseSource.GetApplicationLicense(PiWebApplicationLicensingOptions.Planner));
            // Asking for several options at once finds nothing either.
            Assert.Null(PiWebLicenseSource.GetApplicationLicense(new[] { PiWebApplicationLicensingOptions.Designer, PiWebApplicationLicensingOptions.Monitor }));
        }

        [Fact]
        public void GetBasicLicense_WithoutLicenseMaterial_GivesFallbackLicenseWithoutOptions()
        {
            // The using block disposes the license even when an assertion fails.
            using (ILicense license = PiWebLicenseSource.GetBasicLicense())
            {
                Assert.Equal("Example Metrology GmbH (No license needed)", license.Licensee);
                Assert.Null(license.ExpirationDate);
                Assert.False(license.QueryLicenseOption(PiWebApplicationLicensingOptions.Planner));
                // The fallback license passes a check that requires no option, but fails one that
                // requires Planner.
                Assert.False(PiWebLicenseCheck.CheckLicenseNoGui(license, "Test", PiWebApplicationLicensingOptions.Planner));
                Assert.True(PiWebLicenseCheck.CheckLicenseNoGui(license, "Test"));
            }
        }
    }
}
