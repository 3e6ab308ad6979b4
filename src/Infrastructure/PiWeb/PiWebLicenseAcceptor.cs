/*
 * Decides whether a license found by a composite lookup is acceptable by combining a
 * principal-feature test and an expiry test. The constructor copies the feature names into a
 * private list, so later changes to the caller's sequence do not affect the instance.
 * AcceptsLicense requires both tests to pass. Because of short-circuit evaluation, the expiry
 * test, which also logs expiry warnings, runs only after the feature test succeeds.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb
    {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using log4net;

    using Core;
    using Core.LicenseProviders.Composite;

    /// <summary>
    /// Default license acceptor for all PiWeb applications.
    /// </summary>
    public class PiWebLicenseAcceptor : ILicenseAcceptor
        {
        private static readonly ILog Log = LogManager.GetLogger("PiWebLicenseSelector");

        #region Fields

        private readonly List<string> _PrincipalLicenseOptionSet;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="principalLicenseOptionSet">
        /// An sequence of license features to check.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="principalLicenseOptionSet"/> is <c>null</c>.</exception>
        public PiWebLicenseAcceptor(IEnumerable<string> principalLicenseOptionSet)
            {
            if (principalLicenseOptionSet == null)
                {
                throw new ArgumentNullException(nameof(principalLicenseOptionSet));
                }

            _PrincipalLicenseOptionSet = new List<string>(principalLicenseOptionSet);
            }

        #endregion

        #region Implementation of ILicenseAcceptor

        /// <inheritdoc cref="ILicenseAcceptor.AcceptsLicense" />
        public bool AcceptsLicense(ILicense license)
            {
            return CheckPrincipleLicenseOption(license)
                   && CheckExpiration(license);
            }

        #endregion

        #region Locals

        private bool CheckPrincipleLicenseOption(ILicense license)
            {
            // An empty feature list accepts every license. Otherwise one matching feature is
            // enough: the list {A, B} accepts a license that grants only B.
            if (!_PrincipalLicenseOptionSet.Any())
                {
                return true; // No specific license feature needed.
                }

            foreach (string feature in _PrincipalLicenseOptionSet)
                {
                if (license.QueryLicenseOption(feature))
                    {
                    return true;
                    }
                }

            return false;
            }

        #endregion

        #region Locals

        private static bool CheckExpiration(ILicense license)
            {
            // Expired licenses are rejected unless they are flagged beta. An expired beta license
            // falls through, is accepted below and has an error logged.
            if (license.IsExpired() && !license.LicenseFlags.Contains("beta"))
                {
                return false;
                }
            // This part only logs, because the result is already true. A license with 10 days left
            // is accepted with a warning, one with 20 days left is accepted silently, and a
            // license with no expiration date logs nothing.
            if (license.ExpirationDate.HasValue)
                {
                if (license.IsExpired())
                    {
                    Log.Error("License expired.");
                    }
                else if (license.DaysToExpire() < 14)
                    {
                    Log.Warn($"License will expire in {license.DaysToExpire()} days on {license.ExpirationDate.Value}");
                    }
                }

            return true;
            }

        #endregion
        }
    }
