/*
 * Represents one license option taken from the licensing service and gives it back when disposed.
 * The handle stores the option name for logging and the locked-license data (URL, subscription id
 * and client type) needed for the release. Dispose performs the release synchronously at most
 * once. IsValid and IsReleased just report whether Dispose has run.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Server
    {
    using System;
    using System.Diagnostics;
    using CloudLicenseService;
    using log4net;
    using Core;
    using Connection.Models.Login.RequestHandlers;
    using LicensingService;

    /// <summary>
    /// Server based license option handle.
    /// </summary>
    internal class ServerLicenseOptionHandle : ILicenseOptionHandle
        {
        private static readonly ILog Log = LogManager.GetLogger("FlexeraLicenseOptionHandle");

        #region Fields

        private readonly string _Option;

        private readonly LockedSeverLicense _LockedSeverLicense;

        private bool _IsDisposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="option">The client feature, e. g. Reporter2.</param>
        /// <exception cref="ArgumentNullException"><paramref name="option"/> is <c>null</c>.</exception>
        public ServerLicenseOptionHandle(string option, LockedSeverLicense lockedSeverLicense)
            {
            _Option = option ?? throw new ArgumentNullException(nameof(option));
            _LockedSeverLicense = lockedSeverLicense ?? throw new ArgumentNullException(nameof(lockedSeverLicense));
            }

        #endregion

        #region Implementation of IDisposable

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public void Dispose()
            {
            if (!_IsDisposed)
                {
                var sw = Stopwatch.StartNew();
                try
                    {
                    var licenseService = new LicenseService(_LockedSeverLicense.ClientType);
                    // Blocking on the async release makes Dispose synchronous. Failures inside the
                    // release are caught and only logged, with the elapsed time.
                    licenseService.ReleaseLicenseAsync(_LockedSeverLicense.Url, _LockedSeverLicense.SubscriptionId, EmptyLoginRequestHandler.Instance).Wait();
                    Log.InfoFormat($"Successfully released license \"{_Option}\" using LicensingService in {sw.ElapsedMilliseconds} ms.");
                    }
                catch
                    {
                    Log.ErrorFormat($"Unable to release license \"{_Option}\" using LicensingService in {sw.ElapsedMilliseconds} ms");
                    }
                }

            // The flag is set even when the release failed, so a second Dispose does not retry,
            // and the handle reports itself released either way.
            _IsDisposed = true;
            }

        #endregion

        #region Implementation of ILicenseOptionHandle

        /// <inheritdoc cref="ILicenseOptionHandle.IsValid" />
        public bool IsValid()
            {
            // Validity depends only on disposal; the handle does not query the service.
            return !_IsDisposed;
            }

        /// <inheritdoc cref="ILicenseOptionHandle.IsReleased" />
        public bool IsReleased()
            {
            return _IsDisposed;
            }

        #endregion
        }
    }
