using System;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core
{
    /// <summary>
    /// A pool of license options that are consumed one at a time, e.g. at a license server.
    /// </summary>
    public interface ILicenseOptionRepository : IDisposable
    {
        /// <summary>
        /// Consumes the option.
        /// </summary>
        /// <returns>A handle that tells whether the option is held; disposing it releases the option.</returns>
        ILicenseOptionHandle ConsumeLicenseOption(string option);

        /// <summary>
        /// A description of the origin of the options.
        /// </summary>
        string LicenseSource { get; }
    }
}
