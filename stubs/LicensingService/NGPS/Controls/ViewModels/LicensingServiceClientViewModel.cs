// Stand-in for the licence service behind server-based licensing (an outside product, not available here).
// The stand-in never locks a licence: its sign-in window never ends with true.

using CloudLicenseService;
using LicensingService;

namespace NGPS.Controls.ViewModels
{
    /// <summary>
    /// The view model of the sign-in window: the licence service, the instance service and the location
    /// the licence is taken from. The stand-in can neither sign in nor lock a licence.
    /// </summary>
    public class LicensingServiceClientViewModel
    {
        #region construction and destruction

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="licenseService">The service licences are taken from.</param>
        /// <param name="cloudInstanceService">The service that finds the cloud instances.</param>
        /// <param name="location">The location the licence is taken from; the sign-in would update it.</param>
        public LicensingServiceClientViewModel(LicenseService licenseService, CloudInstanceService cloudInstanceService, LicenseServiceLocation location)
        {
        }

        #endregion
    }
}
