using System;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core
{
    /// <summary>
    /// Expiry rules for an <see cref="ILicense"/>.
    /// </summary>
    public static class LicenseExtensions
    {
        #region Constants

        /// <summary>
        /// Number of days before the expiration date from which a license is about to expire.
        /// </summary>
        public const int AboutToExpireDays = 14;

        #endregion

        #region Methods

        /// <summary>
        /// Tells whether the expiration date of the license has passed.
        /// </summary>
        public static bool IsExpired(this ILicense license)
        {
            return license.ExpirationDate.HasValue && license.ExpirationDate.Value < DateTimeOffset.Now;
        }

        /// <summary>
        /// The days left until the license expires; a license without expiration date never does.
        /// </summary>
        public static double DaysToExpire(this ILicense license)
        {
            return license.ExpirationDate.HasValue
                ? (license.ExpirationDate.Value - DateTimeOffset.Now).TotalDays
                : double.PositiveInfinity;
        }

        /// <summary>
        /// Tells whether the license is not yet expired but expires within <see cref="AboutToExpireDays"/> days.
        /// </summary>
        public static bool IsAboutToExpire(this ILicense license)
        {
            return !license.IsExpired() && license.DaysToExpire() < AboutToExpireDays;
        }

        #endregion
    }
}
