namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Server
    {
    using System;

    using Core;
    using Core.Licenses;

    /// <summary>
    /// PiWeb depended license provider for server based licensing.
    /// </summary>
    public class ServerBasedLicenseProvider : ILicenseProvider
        {
        #region Constants

        /// <summary>
        /// Constant id for server based licensing license provider.
        /// </summary>
        public const string StaticId = "PiWebServerBased";

        #endregion

        #region Instance of ILicenseProvider

        /// <inheritdoc cref="ILicenseProvider.Id"/>
        public string Id { get; } = StaticId;

        #endregion

        #region Fields

        private readonly LicenseProperties _Properties;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="properties">The properties of this license.</param>
        public ServerBasedLicenseProvider(LicenseProperties properties)
            {
            // Properties are required and are passed unchanged to every license this provider
            // creates.
            _Properties = properties ?? throw new ArgumentNullException(nameof(properties));
            }

        #endregion

        /// <inheritdoc cref="ILicenseProvider.GetLicense"/>
        public ILicense GetLicense()
            {
            // Each call creates a new repository and a new license. Nothing is cached between
            // calls.
            var repository = new ServerLicenseOptionRepository();
            // The "Server" label matches the repository's LicenseSource value.
            return new FloatingLicense(repository, _Properties, "Server");
            }
        }
    }
