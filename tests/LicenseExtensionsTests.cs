/*
 * Checks the expiry helpers on ILicense with expiration dates set relative to now, around the
 * fourteen-day warning edge and with no date at all.
 */
using System;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    public class LicenseExtensionsTests
    {
        [Fact]
        public void ExpiryRules_AtTheFourteenDayEdge()
        {
            // Margins of 0.1 day, about 2.4 hours either side of fourteen days, keep the results
            // stable while the test runs.
            var inside = new TestLicense { ExpirationDate = DateTimeOffset.Now.AddDays(13.9) };
            var outside = new TestLicense { ExpirationDate = DateTimeOffset.Now.AddDays(14.1) };
            var expired = new TestLicense { ExpirationDate = DateTimeOffset.Now.AddMinutes(-1) };

            Assert.True(inside.IsAboutToExpire());
            Assert.False(inside.IsExpired());
            Assert.False(outside.IsAboutToExpire());
            Assert.True(expired.IsExpired());
            // An expired license is not also about to expire, so the two states never overlap.
            Assert.False(expired.IsAboutToExpire());
        }

        [Fact]
        public void ExpiryRules_LicenseWithoutDateNeverExpires()
        {
            var license = new TestLicense();

            Assert.False(license.IsExpired());
            Assert.False(license.IsAboutToExpire());
            // A missing date gives positive infinity for the days left.
            Assert.Equal(double.PositiveInfinity, license.DaysToExpire());
        }
    }
}
