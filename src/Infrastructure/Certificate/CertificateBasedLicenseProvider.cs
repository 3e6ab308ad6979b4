using System;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Modules;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Certificate
{
    /// <summary>
    /// Provides the license of the first found certificate that the evaluator turns into one.
    /// </summary>
    public class CertificateBasedLicenseProvider : ILicenseProvider
    {
        #region Fields

        private readonly ICertificateFinder _Finder;

        private readonly ILicenceCertificateEvaluator _Evaluator;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="finder">Finds the candidate certificates.</param>
        /// <param name="evaluator">Turns a certificate into a license.</param>
        public CertificateBasedLicenseProvider(ICertificateFinder finder, ILicenceCertificateEvaluator evaluator)
        {
            _Finder = finder ?? throw new ArgumentNullException(nameof(finder));
            _Evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
        }

        #endregion

        #region Implementation of ILicenseProvider

        /// <inheritdoc />
        public string Id { get; } = "CertificateBased";

        /// <summary>
        /// Evaluates the found certificates in order and stops at the first license.
        /// </summary>
        public ILicense GetLicense()
        {
            foreach (CertificateSource certificateSource in _Finder.GetCertificateSources())
            {
                ILicense license = _Evaluator.Evaluate(certificateSource);
                if (license != null)
                {
                    return license;
                }
            }

            return null;
        }

        #endregion
    }
}
