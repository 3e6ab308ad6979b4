/*
 * Checks which licenses the acceptor takes: any license when no option is required, one that
 * grants at least one listed option, and an expired license only when it is flagged beta.
 */
using System;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    public class PiWebLicenseAcceptorTests
    {
        [Fact]
        public void AcceptsLicense_WithoutOptionAsked_AcceptsAnyValidLicense()
        {
            Assert.True(new PiWebLicenseAcceptor(new string[0]).AcceptsLicense(new TestLicense()));
        }

        [Fact]
        public void AcceptsLicense_NeedsOneOfTheOptions()
        {
            var acceptor = new PiWebLicenseAcceptor(new[] { "A", "B" });
            var license = new TestLicense("B");

            Assert.True(acceptor.AcceptsLicense(license));
            // Options are queried in list order, and A is asked and refused before B grants.
            Assert.Equal(new[] { "A", "B" }, license.QueriedOptions);
            Assert.False(acceptor.AcceptsLicense(new TestLicense("C")));
        }

        [Fact]
        public void AcceptsLicense_RefusesExpiredLicenseButNotExpiredBeta()
        {
            var acceptor = new PiWebLicenseAcceptor(new[] { "A" });
            var expired = new TestLicense("A") { ExpirationDate = DateTimeOffset.Now.AddDays(-1) };

            Assert.False(acceptor.AcceptsLicense(expired));
            // Adding the flag to the same instance changes the answer, so the acceptor reads the
            // flags on each call.
            expired.LicenseFlags.Add("beta");
            Assert.True(acceptor.AcceptsLicense(expired));
        }

        [Fact]
        public void Constructor_RefusesNullOptions()
        {
            Assert.Throws<ArgumentNullException>(() => new PiWebLicenseAcceptor(null));
        }
    }
}
