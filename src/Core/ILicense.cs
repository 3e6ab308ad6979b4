using System;
using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core
{
    /// <summary>
    /// A license resolved by an <see cref="ILicenseProvider"/>; it tells who holds it, where it comes
    /// from, until when it is valid and which options it grants.
    /// </summary>
    public interface ILicense : IDisposable
    {
        /// <summary>
        /// The name the license is registered for.
        /// </summary>
        string Licensee { get; }

        /// <summary>
        /// A description of the origin of the license.
        /// </summary>
        string LicenseSource { get; }

        /// <summary>
        /// The end of the license's validity, or <c>null</c> if it does not expire.
        /// </summary>
        DateTimeOffset? ExpirationDate { get; }

        /// <summary>
        /// Flags such as "beta" that qualify the license.
        /// </summary>
        ICollection<string> LicenseFlags { get; }

        /// <summary>
        /// Acquires the option if the license can grant it.
        /// </summary>
        /// <returns><c>true</c> if the option is granted.</returns>
        bool QueryLicenseOption(string option);

        /// <summary>
        /// Tells whether the option is held, without acquiring it.
        /// </summary>
        bool HasLicenseOption(string option);
    }
}
