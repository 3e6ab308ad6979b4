/*
 * Tests the composite provider, which asks its providers in order. It skips providers its provider
 * filter refuses and hides options its option filter refuses. It disposes each licence the
 * acceptor refuses and goes on to the next. It returns null when none is accepted. The last test
 * checks that a bundle provider merges the licences of several providers under one licensee.
 */
using Xunit;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.LicenseProviders;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.LicenseProviders.Composite;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    public class CompositeLicenseProviderTests
    {
        /// <summary>
        /// Plays all three filter roles at once. With Refused unset it allows every option and
        /// provider, and it accepts only licences that grant option A.
        /// </summary>
        private sealed class Filter : ILicenseOptionFilter, ILicenseProviderFilter, ILicenseAcceptor
        {
            public string Refused { get; set; }

            public bool AllowOption(string option) => option != Refused;

            public bool AllowProvider(ILicenseProvider provider) => provider.Id != Refused;

            /// <summary>
            /// With this acceptor, a licence granting only B is refused.
            /// </summary>
            public bool AcceptsLicense(ILicense license) => license.QueryLicenseOption("A");
        }

        [Fact]
        public void GetLicense_SkipsProvidersTheFilterRefuses()
        {
            var refused = new TestLicenseProvider("Refused", new TestLicense("A"));
            var allowed = new TestLicenseProvider("Allowed", new TestLicense("A") { Licensee = "Allowed" });
            var settings = new CompositeLicenseProviderSettings { LicenseProviders = { refused, allowed }, LicenseProviderFilter = new Filter { Refused = "Refused" } };

            Assert.Equal("Allowed", new CompositeLicenseProvider(settings).GetLicense().Licensee);
            // The refused provider is expected never to be asked for its licence.
            Assert.Equal(0, refused.Calls);
        }

        [Fact]
        public void GetLicense_HidesOptionsTheFilterRefuses()
        {
            var settings = new CompositeLicenseProviderSettings { LicenseProviders = { new TestLicenseProvider("P", new TestLicense("A", "B")) }, LicenseOptionFilter = new Filter { Refused = "B" } };

            ILicense license = new CompositeLicenseProvider(settings).GetLicense();

            Assert.True(license.QueryLicenseOption("A"));
            Assert.True(license.HasLicenseOption("A"));
            Assert.False(license.QueryLicenseOption("B"));
            // The hidden option must fail both queries, not just one.
            Assert.False(license.HasLicenseOption("B"));
        }

        [Fact]
        public void GetLicense_DisposesRefusedLicenseAndTriesTheNext()
        {
            var refused = new TestLicense("B");
            var accepted = new TestLicense("A");
            var settings = new CompositeLicenseProviderSettings
            {
                LicenseProviders = { new NeverLicenseProvider(), new TestLicenseProvider("1", refused), new TestLicenseProvider("2", accepted) },
                LicenseAcceptor = new Filter()
            };

            // The accepted licence is returned as the same instance, not wrapped.
            Assert.Same(accepted, new CompositeLicenseProvider(settings).GetLicense());
            // The refused licence is disposed, because nothing else keeps it.
            Assert.True(refused.IsDisposed);
            Assert.False(accepted.IsDisposed);
        }

        [Fact]
        public void GetLicense_WithoutAcceptedLicense_IsNull()
        {
            var settings = new CompositeLicenseProviderSettings { LicenseProviders = { new TestLicenseProvider("1", new TestLicense("B")) }, LicenseAcceptor = new Filter() };

            Assert.Null(new CompositeLicenseProvider(settings).GetLicense());
        }

        [Fact]
        public void LicenseBundleProvider_GrantsWhatOneOfItsLicensesGrants()
        {
            // The bundle takes its licensee from the given properties and grants B although only
            // the third provider's licence has it.
            var bundle = new LicenseBundleProvider(
                new ILicenseProvider[] { new NeverLicenseProvider(), new TestLicenseProvider("1", new TestLicense("A")), new TestLicenseProvider("2", new TestLicense("B")) },
                new LicenseProperties("Bundle"),
                "Bundle source");

            ILicense license = bundle.GetLicense();

            Assert.Equal("Bundle", license.Licensee);
            Assert.True(license.QueryLicenseOption("B"));
            Assert.False(license.HasLicenseOption("C"));
            // A bundle whose providers give no licence yields null rather than an empty licence.
            Assert.Null(new LicenseBundleProvider(new ILicenseProvider[] { new NeverLicenseProvider() }, new LicenseProperties(""), "").GetLicense());
        }
    }
}
