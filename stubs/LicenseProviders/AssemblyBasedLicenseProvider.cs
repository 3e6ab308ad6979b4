// Stand-in for the volume licence, whose licence assembly format and key cannot be had here: it
// always refuses and reads nothing.
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Assembly
{
    /// <summary>
    /// Volume license provider reading a license assembly; this stand-in never has a license.
    /// </summary>
    public class AssemblyBasedLicenseProvider : ILicenseProvider
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="path">The path of the license assembly.</param>
        /// <param name="resourceName">The resource holding the license.</param>
        /// <param name="seed">The seed of the license key.</param>
        public AssemblyBasedLicenseProvider(string path, string resourceName, byte[] seed)
        {
        }

        #endregion

        #region Implementation of ILicenseProvider

        /// <inheritdoc />
        public string Id { get; } = "AssemblyBased";

        /// <inheritdoc />
        public ILicense GetLicense()
        {
            return null;
        }

        #endregion
    }
}
