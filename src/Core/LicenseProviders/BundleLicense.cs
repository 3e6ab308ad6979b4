/*
 * Merges several licenses into one for LicenseBundleProvider. Querying or checking an option asks
 * the held licenses in array order and stops at the first that grants it. Expiration is always
 * null and the flags are always empty, whatever the bundled licenses carry. Disposing the bundle
 * disposes every held license.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.LicenseProviders
{
    /// <summary>
    /// The license of a <see cref="LicenseBundleProvider"/>: it grants an option when one of its
    /// licenses grants it.
    /// </summary>
    internal sealed class BundleLicense : ILicense
    {
        #region Fields

        private readonly ILicense[] _Licenses;

        #endregion

        #region Constructors

        public BundleLicense(ILicense[] licenses, string licensee, string licenseSource)
        {
            _Licenses = licenses;
            Licensee = licensee;
            LicenseSource = licenseSource;
        }

        #endregion

        #region Implementation of ILicense

        /// <inheritdoc />
        public string Licensee { get; }

        /// <inheritdoc />
        public string LicenseSource { get; }

        /// <inheritdoc />
        public DateTimeOffset? ExpirationDate => null;

        /// <inheritdoc />
        public ICollection<string> LicenseFlags { get; } = new string[0];

        /// <inheritdoc />
        public bool QueryLicenseOption(string option)
        {
            // Any short-circuits, so a later license is queried only when all earlier ones refuse;
            // a floating license further down consumes the option only in that case.
            return _Licenses.Any(license => license.QueryLicenseOption(option));
        }

        /// <inheritdoc />
        public bool HasLicenseOption(string option)
        {
            return _Licenses.Any(license => license.HasLicenseOption(option));
        }

        /// <inheritdoc />
        public void Dispose()
        {
            foreach (ILicense license in _Licenses)
            {
                license.Dispose();
            }
        }

        #endregion
    }
}
