/*
 * Decides, from switches on the process command line, which license providers a composite lookup
 * may use. The constructor parses Environment.CommandLine once and stores one allow flag per known
 * provider. Each flag is true unless its "no..." switch is present. AllowProvider then maps a
 * provider's Id to the matching flag. Because the flags are fixed at construction, the switches
 * are read only when an instance is created, and a provider whose Id is not listed is always
 * allowed.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb.Filter
    {
    using System;

    using Common.CommandLine;
    using Core;
    using Certificate;
    using MagicFile;

    /// <summary>
    /// Filters license provider by using specific command line arguments.
    /// </summary>
    public class CommandLineLicenseProviderFilter : ILicenseProviderFilter
        {
        #region Constants

        /// <summary>
        /// Excludes the <see cref="CertificateBasedLicenseProvider"/>.
        /// </summary>
        public const string NoLicenseCertificatesCommandLineParameter = "nolicensecertificates";

        /// <summary>
        /// Excludes the <see cref="Infrastructure.Assembly.AssemblyBasedLicenseProvider"/>.
        /// </summary>
        public const string NoVolumeLicenseCommandLineParameter = "novolumelicense";

        /// <summary>
        /// Excludes the <see cref="CLL.CllLicenseProvider"/>.
        /// </summary>
        public const string NoFlexeraLicenseCommandLineParameter = "noflexeralicense";

        /// <summary>
        /// Excludes the <see cref="Infrastructure.Server.ServerBasedLicenseProvider"/>.
        /// </summary>
        public const string NoServerLicenseCommandLineParameter = "noserverlicense";

        /// <summary>
        /// Excludes the <see cref="MagicFileBasedLicenseProvider"/>.
        /// </summary>
        public const string NoMagicFileCommandLineParameter = "nomagicfile";

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public CommandLineLicenseProviderFilter()
            {
            CommandLineParameters commandLineParameters = new CommandLineParameters(Environment.CommandLine);

            // Each switch is only tested for presence, so whatever value follows it is not
            // examined; having novolumelicense on the command line at all turns off the
            // assembly-based provider.
            _AllowCertificate = !commandLineParameters.Contains(NoLicenseCertificatesCommandLineParameter);
            _AllowVolume = !commandLineParameters.Contains(NoVolumeLicenseCommandLineParameter);
            _AllowFlexera = !commandLineParameters.Contains(NoFlexeraLicenseCommandLineParameter);
            _AllowServer = !commandLineParameters.Contains(NoServerLicenseCommandLineParameter);
            _AllowMagicFile = !commandLineParameters.Contains(NoMagicFileCommandLineParameter);
            }

        #endregion

        #region Implementation of ILicenseProviderFilter

        /// <inheritdoc cref="ILicenseProviderFilter.AllowProvider" />
        public bool AllowProvider(ILicenseProvider provider)
            {
            // Matching is on the Id string the provider returns, not on its type. The server case
            // uses the shared StaticId constant, so it stays in step with
            // ServerBasedLicenseProvider.Id. The other cases are literal strings that must equal
            // the Ids their providers return.
            switch (provider.Id)
                {
                case "CertificateBased":
                    return _AllowCertificate;
                case "AssemblyBased":
                    return _AllowVolume;
                case "CllProvider":
                    return _AllowFlexera;
                case Infrastructure.Server.ServerBasedLicenseProvider.StaticId:
                    return _AllowServer;
                case "MagicFileBased":
                    return _AllowMagicFile;
                default:
                    // Any Id not listed above passes unfiltered, so a provider type without a case
                    // here can never be excluded by a switch.
                    return true;
                }
            }

        #endregion

        #region Locals

        private readonly bool _AllowCertificate;
        private readonly bool _AllowVolume;
        private readonly bool _AllowFlexera;
        private readonly bool _AllowServer;
        private readonly bool _AllowMagicFile;

        #endregion
        }
    }
