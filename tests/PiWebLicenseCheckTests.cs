/*
 * Tests the command-line and dialog license checks, capturing what the command-line check writes
 * to standard error. A result of true with a message is a warning, and false with a message is a
 * refusal. Only beta licenses are judged on their expiration date.
 */
using System;
using System.IO;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Licenses;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    /// <summary>
    /// Joins the Console collection because the helper swaps the process-wide standard error
    /// writer, which tests running in parallel would otherwise share.
    /// </summary>
    [Collection("Console")]
    public class PiWebLicenseCheckTests
    {
        private const string Planner = PiWebApplicationLicensingOptions.Planner;

        private static ILicense MakeLicense(double daysToExpire, bool beta)
        {
            var builder = new AllOptionsLicenseBuilder { Licensee = "Test", LicenseSource = "Test", ExpirationDate = DateTimeOffset.Now.AddDays(daysToExpire) };
            // The beta flag decides whether the date matters, as
            // CheckLicense_OnlyBetaLicensesExpire shows.
            if (beta)
            {
                builder.LicenseFlags.Add("beta");
            }

            return builder.ToLicence();
        }

        private static string CheckNoGui(ILicense license, out bool result, params string[] options)
        {
            // The previous writer is restored in the finally block, so a check that throws does
            // not leave standard error redirected for later tests.
            TextWriter error = Console.Error;
            var writer = new StringWriter();
            Console.SetError(writer);
            try
            {
                result = PiWebLicenseCheck.CheckLicenseNoGui(license, "LicenseCheck", options);
            }
            finally
            {
                Console.SetError(error);
            }

            // Trim lets a message written with a trailing newline compare equal to the bare text.
            return writer.ToString().Trim();
        }

        [Fact]
        public void CheckLicenseNoGui_ReportsEachResultOnStandardError()
        {
            Assert.Equal("", CheckNoGui(MakeLicense(100, true), out bool ok, Planner));
            Assert.True(ok);

            Assert.Equal("No valid license was found for LicenseCheck.", CheckNoGui(null, out bool missing, Planner));
            Assert.False(missing);
            // A license that lacks the requested option gets the same message as no license at
            // all.
            Assert.Equal("No valid license was found for LicenseCheck.", CheckNoGui(new TestLicense("Other"), out bool optionMissing, Planner));
            Assert.False(optionMissing);

            Assert.Equal("The license has expired.", CheckNoGui(MakeLicense(-1, true), out bool expired, Planner));
            Assert.False(expired);

            ILicense aboutToExpire = MakeLicense(5, true);
            // Five days lies inside the fourteen-day window, so the check warns but still returns
            // true.
            Assert.Equal($"The license will expire on {aboutToExpire.ExpirationDate.Value}.", CheckNoGui(aboutToExpire, out bool warned, Planner));
            Assert.True(warned);
        }

        [Fact]
        public void CheckLicense_OnlyBetaLicensesExpire()
        {
            // A non-beta license passes silently, both past its date and inside the warning
            // window.
            Assert.Equal("", CheckNoGui(MakeLicense(-1, false), out bool expiredFull, Planner));
            Assert.True(expiredFull);
            Assert.Equal("", CheckNoGui(MakeLicense(5, false), out bool expiringFull, Planner));
            Assert.True(expiringFull);
        }

        [Fact]
        public void Checks_RefuseNullApplicationName()
        {
            // The license is null as well, and both methods still throw ArgumentNullException
            // rather than reporting a missing license.
            Assert.Throws<ArgumentNullException>(() => PiWebLicenseCheck.CheckLicenseNoGui(null, null));
            Assert.Throws<ArgumentNullException>(() => PiWebLicenseCheck.CheckLicenseWithGui(null, null));
        }

        [Fact]
        public void CheckLicenseWithGui_ValidLicense_PassesWithoutDialog()
        {
            // A valid license opens no dialog, so this test can run without a user interface.
            Assert.True(PiWebLicenseCheck.CheckLicenseWithGui(MakeLicense(100, true), "LicenseCheck", Planner));
        }
    }
}
