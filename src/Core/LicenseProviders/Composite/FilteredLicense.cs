/*
 * Wraps a license found by CompositeLicenseProvider so that options the filter refuses are
 * reported as not granted, while licensee, source, expiry and flags pass through unchanged.
 * Disposing the wrapper disposes the wrapped license.
 */
using System;
using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.LicenseProviders.Composite
{
    /// <summary>
    /// A license that hides the options an <see cref="ILicenseOptionFilter"/> refuses.
    /// </summary>
    internal sealed class FilteredLicense : ILicense
    {
        #region Fields

        private readonly ILicense _License;

        private readonly ILicenseOptionFilter _Filter;

        #endregion

        #region Constructors

        public FilteredLicense(ILicense license, ILicenseOptionFilter filter)
        {
            _License = license;
            _Filter = filter;
        }

        #endregion

        #region Implementation of ILicense

        /// <inheritdoc />
        public string Licensee => _License.Licensee;

        /// <inheritdoc />
        public string LicenseSource => _License.LicenseSource;

        /// <inheritdoc />
        public DateTimeOffset? ExpirationDate => _License.ExpirationDate;

        /// <inheritdoc />
        public ICollection<string> LicenseFlags => _License.LicenseFlags;

        /// <inheritdoc />
        public bool QueryLicenseOption(string option)
        {
            // The filter is asked first, and && short-circuits, so a refused option never reaches
            // the wrapped license; a floating license, for example, consumes nothing for it.
            return _Filter.AllowOption(option) && _License.QueryLicenseOption(option);
        }

        /// <inheritdoc />
        public bool HasLicenseOption(string option)
        {
            return _Filter.AllowOption(option) && _License.HasLicenseOption(option);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // The wrapper owns the wrapped license: when CompositeLicenseProvider passes a license
            // over, it disposes only the wrapper.
            _License.Dispose();
        }

        #endregion
    }
}
