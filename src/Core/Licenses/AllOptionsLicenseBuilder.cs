using System;
using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Licenses
{
    /// <summary>
    /// Builds a license that grants every option.
    /// </summary>
    public class AllOptionsLicenseBuilder
    {
        #region Properties

        /// <summary>
        /// The name the license is registered for.
        /// </summary>
        public string Licensee { get; set; }

        /// <summary>
        /// The origin of the license.
        /// </summary>
        public string LicenseSource { get; set; }

        /// <summary>
        /// The end of the license's validity, or <c>null</c> if it does not expire.
        /// </summary>
        public DateTimeOffset? ExpirationDate { get; set; }

        /// <summary>
        /// The flags of the license.
        /// </summary>
        public ICollection<string> LicenseFlags { get; } = new List<string>();

        #endregion

        #region Methods

        /// <summary>
        /// Creates the license from the values set.
        /// </summary>
        public ILicense ToLicence()
        {
            return new StaticLicense(Licensee, LicenseSource, ExpirationDate, LicenseFlags, true);
        }

        #endregion
    }
}
