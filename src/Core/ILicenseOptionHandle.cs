using System;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core
{
    /// <summary>
    /// A consumed license option; disposing it releases the option.
    /// </summary>
    public interface ILicenseOptionHandle : IDisposable
    {
        /// <summary>
        /// Tells whether the option is held.
        /// </summary>
        bool IsValid();

        /// <summary>
        /// Tells whether the option has been released.
        /// </summary>
        bool IsReleased();
    }
}
