// Stand-in for the licence service behind server-based licensing (an outside product, not available here).
// The stand-in never locks a licence: its sign-in window never ends with true.

using System;

namespace NGPS
{
    /// <summary>
    /// Where licences are taken from: the address of the licence server and the subscription.
    /// </summary>
    public class LicenseServiceLocation
    {
        #region properties

        /// <summary>
        /// The address of the licence server.
        /// </summary>
        public string CloudUrl { get; set; }

        /// <summary>
        /// The subscription licences are taken from; null when none is chosen.
        /// </summary>
        public Guid? SubscriptionId { get; set; }

        /// <summary>
        /// Whether <see cref="CloudUrl"/> is an absolute address and a subscription is chosen.
        /// </summary>
        public bool IsValid => Uri.TryCreate(CloudUrl, UriKind.Absolute, out _) && SubscriptionId.HasValue;

        #endregion
    }
}
