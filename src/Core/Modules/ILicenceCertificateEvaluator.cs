namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Modules
{
    /// <summary>
    /// Turns a certificate into a license.
    /// </summary>
    public interface ILicenceCertificateEvaluator
    {
        /// <summary>
        /// Evaluates the certificate.
        /// </summary>
        /// <returns>The license the certificate grants, or <c>null</c>.</returns>
        ILicense Evaluate(CertificateSource certificateSource);
    }
}
