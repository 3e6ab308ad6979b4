using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.LicenseProviders.Composite
{
    /// <summary>
    /// Settings of a <see cref="CompositeLicenseProvider"/>.
    /// </summary>
    public class CompositeLicenseProviderSettings
    {
        #region Properties

        /// <summary>
        /// The providers, in the order they are tried.
        /// </summary>
        public IList<ILicenseProvider> LicenseProviders { get; } = new List<ILicenseProvider>();

        /// <summary>
        /// Hides the options it refuses; <c>null</c> hides none.
        /// </summary>
        public ILicenseOptionFilter LicenseOptionFilter { get; set; }

        /// <summary>
        /// Skips the providers it refuses; <c>null</c> skips none.
        /// </summary>
        public ILicenseProviderFilter LicenseProviderFilter { get; set; }

        /// <summary>
        /// Decides which license is taken; <c>null</c> takes the first.
        /// </summary>
        public ILicenseAcceptor LicenseAcceptor { get; set; }

        #endregion
    }
}
