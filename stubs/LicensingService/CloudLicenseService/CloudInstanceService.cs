// Stand-in for the licence service behind server-based licensing (an outside product, not available here).
// The stand-in never locks a licence: its sign-in window never ends with true.

using System;

namespace CloudLicenseService
{
    /// <summary>
    /// Finds the cloud instances a licence server runs on. The stand-in knows of none.
    /// </summary>
    public class CloudInstanceService
    {
        #region construction and destruction

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="serviceUrl">The address of the instance directory; null for the default. The
        /// stand-in does not use it.</param>
        public CloudInstanceService(Uri serviceUrl)
        {
        }

        #endregion
    }
}
