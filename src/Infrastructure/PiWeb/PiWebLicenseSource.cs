/*
 * Builds composite license lookups from a fixed set of providers. These are filtered by
 * command-line switches and, for the server provider, also by the configuration file.
 * GetApplicationLicense combines magic-file, certificate, assembly and floating providers with an
 * acceptor that checks principal features and expiry. GetBasicLicense uses magic-file, certificate
 * and a no-options fallback provider without an acceptor. The floating slot holds a bundle of the
 * CLL and server providers when both are enabled, the one that is enabled when only one is, and a
 * never-licensing provider otherwise.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb
    {
    using System;
    using System.Collections.Generic;

    using Common.CommandLine;
    using Common.Environment;
    using Core;
    using Core.LicenseProviders;
    using Core.LicenseProviders.Composite;
    using Infrastructure.PiWeb.Filter;
    using Infrastructure.CLL;
    using Infrastructure.MagicFile;

    /// <summary>
    /// Provides licenses for PiWeb client applications.
    /// </summary>
    public static class PiWebLicenseSource
        {
        /// <summary>
        /// Parameter name for the allowed flag to use a special license.
        /// </summary>
        public const string AllowedLicenseCommandLineParameterName = "AllowedLicense";

        /// <summary>
        /// Parameter name for the server based licensing flag.
        /// </summary>
        public const string EnableServerBasedLicenseCommandLineParameterName = "EnableServerBasedLicense";

        #region Get application license

        /// <summary>
        /// Resolves a new instance of a license object for PiWeb client applications.
        /// </summary>
        /// <param name="principalLicenseFeature">
        /// The main license feature. An application will be granted to run if this feature is available.
        /// </param>
        /// <returns>A new license instance.</returns>
        public static ILicense GetApplicationLicense(string principalLicenseFeature)
            {
            // The single feature is wrapped in an array, so a null feature becomes a one-element
            // array containing null rather than triggering the null check of the overload.
            return GetApplicationLicense(new[] { principalLicenseFeature });
            }

        /// <summary>
        /// Resolves a new instance of a license object for PiWeb client applications.
        /// </summary>
        /// <param name="principalLicenseFeatures">
        /// A sequence of all valid license features. An application will be granted to run if 
        /// one of these feature is available.
        /// </param>
        /// <returns>A new license instance.</returns>
        public static ILicense GetApplicationLicense(IEnumerable<string> principalLicenseFeatures)
            {
            if (principalLicenseFeatures == null)
                {
                throw new ArgumentNullException(nameof(principalLicenseFeatures));
                }

            // Both filters parse the command line in their constructors, so the switches are
            // evaluated at this point, anew for every lookup.
            CommandLineLicenseOptionFilter optionFilter = new CommandLineLicenseOptionFilter(AllowedLicenseCommandLineParameterName);
            CommandLineLicenseProviderFilter providerFilter = new CommandLineLicenseProviderFilter();
            // Here assemblyProvider holds the magic-file provider and volumeProvider holds the
            // assembly-based one. The list below keeps the order magic file, certificate,
            // assembly, floating.
            ILicenseProvider assemblyProvider = MakeMagicFileBasedLicenseProvider();
            ILicenseProvider certificateProvider = MakeCertificateBasedLicenseProvider();
            ILicenseProvider volumeProvider = MakeAssemblyBasedLicenseProvider();
            // The provider filter is passed in so that a disabled CLL or server provider is left
            // out of the floating slot instead of being bundled.
            ILicenseProvider floatingProvider = MakeFloatingLicenseProvider(providerFilter);
            PiWebLicenseAcceptor acceptor = new PiWebLicenseAcceptor(principalLicenseFeatures);

            var settings = new CompositeLicenseProviderSettings
                               {
                               LicenseProviders =
                                             {
                                             assemblyProvider,
                                             certificateProvider,
                                             volumeProvider,
                                             floatingProvider
                                             },
                               LicenseOptionFilter = optionFilter,
                               LicenseProviderFilter = providerFilter,
                               LicenseAcceptor = acceptor
                               };

            CompositeLicenseProvider provider = new CompositeLicenseProvider(settings);
            return provider.GetLicense();
            }

        /// <summary>
        /// Get a license with a minimum set of license option provider.
        /// </summary>
        public static ILicense GetBasicLicense()
            {
            // Binary components only looking at this simple set of license provider.
            ILicenseProvider assemblyProvider = MakeMagicFileBasedLicenseProvider();
            ILicenseProvider certificateProvider = MakeCertificateBasedLicenseProvider();
            ILicenseProvider fallbackProvider = MakeFallbackLicenseProvider();

            // No LicenseAcceptor is set, so the feature and expiry checks of PiWebLicenseAcceptor
            // are not configured for this lookup. There is also no floating slot, so neither
            // server nor CLL licensing is used.
            var settings = new CompositeLicenseProviderSettings
                               {
                               LicenseProviders =
                                               {
                                               assemblyProvider,
                                               certificateProvider,
                                               fallbackProvider
                                               },
                               LicenseOptionFilter = new CommandLineLicenseOptionFilter(AllowedLicenseCommandLineParameterName),
                               LicenseProviderFilter = new CommandLineLicenseProviderFilter()
                               };

            return new CompositeLicenseProvider(settings).GetLicense();
            }
        #endregion

        #region Locals

        /// <summary>
        /// The fallback provider is built from fixed properties and a fixed title, and only
        /// GetBasicLicense uses it.
        /// </summary>
        private static ILicenseProvider MakeFallbackLicenseProvider()
            {
            LicenseProperties properties = new LicenseProperties("Example Metrology GmbH (No license needed)");
            return new NoOptionsLicenseProvider(properties, "License for unlicensed applications");
            }

        private static ILicenseProvider MakeFloatingLicenseProvider(ILicenseProviderFilter filter)
            {
            if (filter == null)
                {
                throw new ArgumentNullException(nameof(filter));
                }

            // Flexera provider
            ILicenseProvider flexeraLicenseProvider = MakeFlexeraBasedLicenseProvider(filter);

            // Server
            ILicenseProvider serverBasedLicenseProvider = MakeServerBasedLicenseProvider(filter);

            // Bundle provider
            if (flexeraLicenseProvider != null && serverBasedLicenseProvider != null)
                {
                // The two providers are combined only when both CLL and server providers survived
                // the filter. The bundle gets empty properties and a descriptive title.
                var selectedProviders = new ILicenseProvider[]
                    {
                        flexeraLicenseProvider, 
                        serverBasedLicenseProvider
                    };
                var properties = new LicenseProperties("");
                return new LicenseBundleProvider(
                    selectedProviders,
                    properties,
                    "[Flexera - Server] Bundle");
                }
            else
                {
                // When one provider is disabled, the other is returned alone. When both are
                // disabled, a NeverLicenseProvider fills the slot, so this method never returns
                // null and the provider list never holds null.
                return flexeraLicenseProvider ?? serverBasedLicenseProvider ?? new NeverLicenseProvider();
                }
            }

        #region Server

        private static Infrastructure.Server.ServerBasedLicenseProvider MakeServerBasedLicenseProvider(ILicenseProviderFilter filter)
            {
            var commandLineParameters = new CommandLineParameters(Environment.CommandLine);
            var configuration = PiWebLicenseConfiguration.Load();

            var serverLicenseProvider = new Infrastructure.Server.ServerBasedLicenseProvider(new LicenseProperties(""));
            // The EnableServerBasedLicense switch returns the provider unconditionally, bypassing
            // both the configuration file and the provider filter. Without it, the provider is
            // returned only if the configuration enables server licensing and the filter allows
            // it; otherwise the result is null.
            if (commandLineParameters.Contains(EnableServerBasedLicenseCommandLineParameterName))
                {
                return serverLicenseProvider;
                }

            // For example, EnableServerBasedLicensing set to true in the file, together with the
            // noserverlicense switch, yields null. Adding EnableServerBasedLicense to the command
            // line still wins over noserverlicense, because that switch is checked first.
            if (!configuration.EnableServerBasedLicensing || !filter.AllowProvider(serverLicenseProvider))
                {
                return null;
                }

            return serverLicenseProvider;
            }

        #endregion

        #region CLL/Flexera
        private static ILicenseProvider MakeFlexeraBasedLicenseProvider(ILicenseProviderFilter filter)
            {
            //  The PiWeb version number is used as CLL prefix to avoid conflicts with newer PiWeb products.
            Version pwv = typeof(CompositeLicenseProvider).Assembly.GetName().Version;
            Version licensePrefix = new Version(pwv.Major, pwv.Minor);
            var flexeraLicenseProvider = new CllLicenseProvider(licensePrefix, new LicenseProperties(""));
            // The provider is constructed first because the filter matches on the instance's Id. A
            // denied provider becomes null, which MakeFloatingLicenseProvider handles.
            if (!filter.AllowProvider(flexeraLicenseProvider))
                {
                flexeraLicenseProvider = null;
                }

            return flexeraLicenseProvider;
            }
        #endregion

        private static ILicenseProvider MakeAssemblyBasedLicenseProvider()
            {
            var seed = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            // The file name is joined by plain concatenation, so PiWebBinDirectory must end with a
            // directory separator for the path to point inside that directory.
            return new Infrastructure.Assembly.AssemblyBasedLicenseProvider(Directories.PiWebBinDirectory + "License.dll", "License", seed);
            }

        private static ILicenseProvider MakeCertificateBasedLicenseProvider()
            {
            var finder = new Infrastructure.Certificate.PiWebLicenseCertificateFinder();
            var evaluator = new Infrastructure.Certificate.PiWebLicenceCertificateEvaluator();
            return new Infrastructure.Certificate.CertificateBasedLicenseProvider(finder, evaluator);
            }

        private static ILicenseProvider MakeMagicFileBasedLicenseProvider()
            {
            var path = @"C:\Temp\höcüspöcüs.txt";
            var properties = new LicenseProperties("Example Metrology GmbH (Flatrate)");
            var title = "Example Flatrate License";

            // The magic-file provider gets a fixed path, properties and title, and it is placed
            // first in both provider lists.
            return new MagicFileBasedLicenseProvider(path, properties, title);
            }
        #endregion
        }
    }
