using System;
using System.IO;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Licenses;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.MagicFile
{
    /// <summary>
    /// Provides a license with every option while a certain file exists.
    /// </summary>
    public class MagicFileBasedLicenseProvider : ILicenseProvider
    {
        #region Fields

        private readonly string _Path;

        private readonly LicenseProperties _Properties;

        private readonly string _Title;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="path">The file whose existence grants the license.</param>
        /// <param name="properties">The properties of the license.</param>
        /// <param name="title">The source of the license.</param>
        public MagicFileBasedLicenseProvider(string path, LicenseProperties properties, string title)
        {
            _Path = path ?? throw new ArgumentNullException(nameof(path));
            _Properties = properties ?? throw new ArgumentNullException(nameof(properties));
            _Title = title;
        }

        #endregion

        #region Implementation of ILicenseProvider

        /// <inheritdoc />
        public string Id { get; } = "MagicFileBased";

        /// <inheritdoc />
        public ILicense GetLicense()
        {
            if (!File.Exists(_Path))
            {
                return null;
            }

            return new AllOptionsLicenseBuilder
            {
                Licensee = _Properties.Licensee,
                LicenseSource = _Title
            }.ToLicence();
        }

        #endregion
    }
}
