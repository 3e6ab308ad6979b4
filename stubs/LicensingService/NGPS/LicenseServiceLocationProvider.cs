// Stand-in for the licence service behind server-based licensing (an outside product, not available here).
// The stand-in never locks a licence: its sign-in window never ends with true.

using System;
using System.IO;

namespace NGPS
{
    /// <summary>
    /// Keeps the last used <see cref="LicenseServiceLocation"/> in a file in the user's settings folder:
    /// the address on the first line, the subscription on the second.
    /// </summary>
    public static class LicenseServiceLocationProvider
    {
        #region methods

        /// <summary>
        /// Loads the location kept in the user's settings folder.
        /// </summary>
        /// <returns>The location; null when none is kept.</returns>
        public static LicenseServiceLocation LoadLocation()
        {
            if (!File.Exists(_LocationFile))
            {
                return null;
            }

            var lines = File.ReadAllLines(_LocationFile);
            var location = new LicenseServiceLocation();

            if (lines.Length > 0 && lines[0].Length > 0)
            {
                location.CloudUrl = lines[0];
            }

            if (lines.Length > 1 && Guid.TryParse(lines[1], out var subscriptionId))
            {
                location.SubscriptionId = subscriptionId;
            }

            return location;
        }

        /// <summary>
        /// Keeps the location in the user's settings folder.
        /// </summary>
        /// <param name="location">The location to keep.</param>
        public static void WriteLocation(LicenseServiceLocation location)
        {
            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            Directory.CreateDirectory(Path.GetDirectoryName(_LocationFile));
            File.WriteAllLines(_LocationFile, new[] { location.CloudUrl ?? string.Empty, location.SubscriptionId?.ToString() ?? string.Empty });
        }

        #endregion

        #region private fields

        private static readonly string _LocationFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "Zenlelio",
            "PiWeb",
            "LicenseServiceLocation.txt");

        #endregion
    }
}
