using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Licenses
{
    /// <summary>
    /// A license that grants either every option or none, with values fixed at creation.
    /// </summary>
    public sealed class StaticLicense : ILicense
    {
        #region Fields

        private readonly bool _GrantsAllOptions;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="licensee">The name the license is registered for.</param>
        /// <param name="licenseSource">The origin of the license.</param>
        /// <param name="expirationDate">The end of the validity, or <c>null</c>.</param>
        /// <param name="licenseFlags">The flags of the license.</param>
        /// <param name="grantsAllOptions"><c>true</c> to grant every option, <c>false</c> to grant none.</param>
        public StaticLicense(string licensee, string licenseSource, DateTimeOffset? expirationDate, IEnumerable<string> licenseFlags, bool grantsAllOptions)
        {
            Licensee = licensee;
            LicenseSource = licenseSource;
            ExpirationDate = expirationDate;
            LicenseFlags = new ReadOnlyCollection<string>(new List<string>(licenseFlags));
            _GrantsAllOptions = grantsAllOptions;
        }

        #endregion

        #region Implementation of ILicense

        /// <inheritdoc />
        public string Licensee { get; }

        /// <inheritdoc />
        public string LicenseSource { get; }

        /// <inheritdoc />
        public DateTimeOffset? ExpirationDate { get; }

        /// <inheritdoc />
        public ICollection<string> LicenseFlags { get; }

        /// <inheritdoc />
        public bool QueryLicenseOption(string option)
        {
            return _GrantsAllOptions;
        }

        /// <inheritdoc />
        public bool HasLicenseOption(string option)
        {
            return _GrantsAllOptions;
        }

        /// <inheritdoc />
        public void Dispose()
        {
        }

        #endregion
    }
}
