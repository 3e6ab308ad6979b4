/*
 * Obtains server licenses by asking the user through a modal licensing-service dialog, and returns
 * handles that give the license back on disposal. ConsumeLicenseOption maps the option name to a
 * client type, runs the interactive lock and wraps the result in a ServerLicenseOptionHandle. It
 * returns an InvalidLicenseOptionHandle when either the mapping or the lock fails. The service
 * location is loaded before the dialog and written back through LicenseServiceLocationProvider
 * after a confirmed dialog.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Server
    {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using log4net;

    using Core;
    using Core.Handles;

    using CloudLicenseService;

    using LicensingService;

    using Connection.Models.Login.RequestHandlers;

    using NGPS;
    using NGPS.Controls.ViewModels;
    using NGPS.Controls.Views;

    /// <summary>
    /// Server license option repository.
    /// </summary>
    public class ServerLicenseOptionRepository : ILicenseOptionRepository
        {
        private static readonly ILog Log = LogManager.GetLogger("ServerLicenseProvider");

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public ServerLicenseOptionRepository()
            {
            }

        #endregion
        /// <summary>
        /// Matching is exact and case-sensitive on three option names; any other name, including
        /// one that differs only in case, yields null.
        /// </summary>
        private static ClientType? GetClientType(string option)
            {
            if (string.Equals(option, "WELVIREL_PiWeb_Planner2", StringComparison.Ordinal))
                {
                return ClientType.PiWebPlanner;
                }
            if (string.Equals(option, "WELVIREL_PiWeb_Reporter2", StringComparison.Ordinal))
                {
                return ClientType.PiWebReporter;
                }
            if (string.Equals(option, "WELVIREL_PiWeb_Monitor2", StringComparison.Ordinal))
                {
                return ClientType.PiWebMonitor;
                }

            return null;
            }
        #region Static methods
        private static LockedSeverLicense TryToLockServerLicenseInteractively(string option, ClientType clientType)
            {
            var sw = Stopwatch.StartNew();

            // With no stored location, a fresh default one is used. The same instance is given to
            // the view model and later written back.
            var location = LicenseServiceLocationProvider.LoadLocation() ?? new LicenseServiceLocation();

            var licenseService = new LicenseService(clientType);
            var viewModel = new LicensingServiceClientViewModel(licenseService, new CloudInstanceService(null), location);
            var licenseServiceClientWindow = new LicensingServiceClientWindow
                {
                DataContext = viewModel
                };

            var dialogResult = licenseServiceClientWindow.ShowDialog();
            // A dialog closed without a true result, for example by cancelling, counts as failure.
            // If the location is valid, the subscription it names is released, and errors from
            // that release are ignored, so the caller still gets null.
            if (dialogResult != true)
                {
                try
                    {
                    var subscriptionId = location.SubscriptionId;
                    if (location.IsValid)
                        {
                        licenseService.ReleaseLicenseAsync(new Uri(location.CloudUrl), subscriptionId.GetValueOrDefault(), EmptyLoginRequestHandler.Instance).Wait();
                        }
                    }
                catch
                    {
                    }
                Log.InfoFormat($"Unable to consume license '{option}' using LicensingService in {sw.ElapsedMilliseconds} ms.");
                return null;
                }

            // The location is saved before its validity check, so a confirmed dialog stores the
            // location even when it is invalid.
            LicenseServiceLocationProvider.WriteLocation(location);

            if (!location.IsValid)
                {
                // Unable to query license option at cloud instance.
                return null;
                }

            // The locked license keeps the URL, subscription and client type that
            // ServerLicenseOptionHandle later uses to release it.
            var locked = new LockedSeverLicense(new Uri(location.CloudUrl), location.SubscriptionId.Value, clientType);

            Log.Info($"Successfully consumed license '{option}' using LicensingService in {sw.ElapsedMilliseconds} ms.");
            return locked;
            }
        #endregion

        #region Implementation of IDisposable

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public void Dispose()
            {
            }

        #endregion

        #region Implementation of ILicenseOptionRepository

        /// <inheritdoc cref="ILicenseOptionRepository.ConsumeLicenseOption" />
        public ILicenseOptionHandle ConsumeLicenseOption(string option)
            {
            // Unmapped options return an invalid handle without showing any dialog.
            var clientType = GetClientType(option);
            if (!clientType.HasValue)
                {
                Log.Error("License option '" + option + "' cannot be mapped to client type.");
                return new InvalidLicenseOptionHandle();
                }

            // This call blocks on the modal dialog, so ConsumeLicenseOption does not return until
            // the user closes it.
            var lockedLicense = TryToLockServerLicenseInteractively(option, clientType.Value);
            if (lockedLicense == null)
                {
                return new InvalidLicenseOptionHandle();
                }

            return new ServerLicenseOptionHandle(option, lockedLicense);
            }

        #endregion

        /// <inheritdoc cref="ILicenseOptionRepository.LicenseSource" />
        public string LicenseSource { get;} = "Server";
        }
    }
