/*
 * Turns a found license certificate into a license, or returns null when the certificate fits
 * neither this machine nor this user, or does not chain to an accepted root. Evaluate tries the
 * subject forms in a fixed order: the wildcard beta subject, the computer name, the user email,
 * then the domain. The first match sets the licensee text. Each match also needs the chain check
 * to pass: a chain built offline with extra certificates from an embedded PKCS#7 resource, only
 * tolerated element statuses, and a root whose thumbprint is in a fixed list. Machine and user
 * details come from the cached CertificateCheckDetails lookups.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using Zenlelio.WELVIREL.PiWeb.Common.Reflection;
using log4net;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Licenses;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Modules;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Certificate
{
    public class PiWebLicenceCertificateEvaluator : ILicenceCertificateEvaluator
    {
        #region Constants

        /// <summary>
        /// Manifest resource name of the embedded certificate bundle whose certificates are added
        /// as extra material when building chains.
        /// </summary>
        private const string PublicCertificateLocation = "Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Certificate.Resources.license.p7b";

        private static readonly ILog Log = LogManager.GetLogger("PiWebLicenceCertificateEvaluator");
        #endregion

        #region Private Methods

        /// <summary>
        /// A subject of exactly CN=* counts as a beta certificate that is valid on any machine, but
        /// it must still pass the chain check.
        /// </summary>
        private static bool IsValidBetaCertificate(X509Certificate2 cert)
        {
            return cert.Subject == "CN=*" && CheckCertificate(cert);
        }

        /// <summary>
        /// Check if the machine matches the specified license certificate.
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="licensee"></param>
        /// <returns></returns>
        private static bool IsValidComputerNameCertificate(X509Certificate2 cert, out string licensee)
        {
            licensee = "";
            // Subjects not starting with CN= are rejected before any parsing. The rest are parsed
            // and compared as whole distinguished names with the computer's, which for computer N
            // in domain D is CN=N.D.
            if (!cert.Subject.StartsWith("CN=")) return false;
            try
            {
                // The && means the chain is built only after the subject has matched.
                if (new CPI.DirectoryServices.DN(cert.Subject).Equals(CertificateCheckDetails.ComputerDistinguishedName) && CheckCertificate(cert))
                {
                    licensee = "Computer: " + CertificateCheckDetails.ComputerName;
                    return true;
                }
            }
            catch (Exception)
            {
            }
            // Parse or comparison failures caught above also end here and count as no match.
            return false;
        }

        /// <summary>
        ///  Check if the user matches the specified license certificate.
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="licensee"></param>
        /// <returns></returns>
        private static bool IsValidEmailCertificate(X509Certificate2 cert, out string licensee)
        {
            licensee = "";
            // Email certificates must start with E=, matching the form CertificateCheckDetails
            // builds by prepending the mail address to the user's distinguished name.
            if (!cert.Subject.StartsWith("E=")) return false;
            try
            {
                if (new CPI.DirectoryServices.DN(cert.Subject).Equals(CertificateCheckDetails.UserDistinguishedName) && CheckCertificate(cert))
                {
                    licensee = "Email: " + CertificateCheckDetails.UserName + " (" + CertificateCheckDetails.EmailAddress + ")";
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Check if the domain matches the specified license certificate.
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="licensee"></param>
        /// <returns></returns>
        private static bool IsValidDirectoryNameCertificate(X509Certificate2 cert, out string licensee)
        {
            licensee = "";
            var certSubject = cert.Subject;
            if (!certSubject.StartsWith("CN="))
                return false;

            // Strips the three-character CN= prefix, so a subject CN=D compares the text D,
            // ignoring case, with the machine's domain name. A computer certificate CN=N.D
            // therefore does not match here, because N.D differs from D.
            certSubject = certSubject.Substring(3);
            try
            {
                if (string.Equals(certSubject, CertificateCheckDetails.DomainName, StringComparison.OrdinalIgnoreCase))
                {
                    if (CheckCertificate(cert))
                    {
                        licensee = "Domain: " + CertificateCheckDetails.DomainName;
                        return true;
                    }
                }
                else
                {
                    Log.Debug("Certificate with subject '" + cert.Subject + "' and thumbprint '" + cert.Thumbprint + "' does not match active directory domain (expected: '" + CertificateCheckDetails.DomainName + "', got: '" + certSubject + "')");
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Validates in two stages: every chain element status must be tolerated, and then the last
        /// chain element must carry an accepted thumbprint. The stopwatch is restarted between the
        /// stages, so each logged timing covers one stage.
        /// </summary>
        private static bool CheckCertificate(X509Certificate2 certificate)
        {
            Log.Debug("Offline license validation of certificate:" + Environment.NewLine + GetCertificateLogText(certificate));

            var stopwatch = Stopwatch.StartNew();
            var chain = CreateChainFrom(certificate);

            if (!AreChainElementStatusSupported(chain, stopwatch))
                return false;

            Log.InfoFormat($"License validation of offline certificate succeeded in {stopwatch.ElapsedMilliseconds} ms.");
            stopwatch.Restart();

            // Chain elements run from the leaf to the root, so the last element is the root the
            // chain was built up to.
            var rootCertificate = chain.ChainElements[chain.ChainElements.Count - 1];
            if (IsRootCertificateSupported(rootCertificate))
            {
                Log.Info($"Root certificate validation succeeded in {stopwatch.ElapsedMilliseconds} ms.");
                return true;
            }

            Log.Info($"Root certificate validation failed in {stopwatch.ElapsedMilliseconds} ms. Mismatched root certificate:{Environment.NewLine}" + GetCertificateLogText(rootCertificate.Certificate) + ".");
            return false;
        }

        private static bool IsRootCertificateSupported(X509ChainElement rootCertificate)
        {
            // Thumbprints are compared ignoring case, so upper- and lower-case hex text both
            // match.
            return string.Equals(rootCertificate.Certificate.Thumbprint, "706F30A37AD4B14135BEF04A47F7185C347B86E7", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(rootCertificate.Certificate.Thumbprint, "C31B25FCB3FEE8864C66CA0FA85E31F74CBF55CB", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(rootCertificate.Certificate.Thumbprint, "A6AAD8851E701232423965C905059728458F2501", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Walks every element from leaf to root and every status of each, and returns false on the
        /// first status outside the tolerated set. An element with no statuses passes.
        /// </summary>
        private static bool AreChainElementStatusSupported(X509Chain certificateChain, Stopwatch stopwatch)
        {
            var chainElementEnumerator = certificateChain.ChainElements.GetEnumerator();
            while (chainElementEnumerator.MoveNext())
            {
                var chainElement = chainElementEnumerator.Current;
                Log.Debug("Check status of chain element with information '" + chainElement.Information + "' for certificate" + Environment.NewLine + GetCertificateLogText(chainElement.Certificate));

                foreach (var chainElementStatus in chainElement.ChainElementStatus)
                {
                    switch (chainElementStatus.Status)
                    {
                        // These two revocation statuses are skipped, consistent with the offline
                        // revocation mode set in CreateChainFrom.
                        case X509ChainStatusFlags.RevocationStatusUnknown: // Revocation status could not be determined.
                            continue;
                        case X509ChainStatusFlags.OfflineRevocation: // Offline revocation update was done.
                            continue;
                    }

                    // An untrusted root is also skipped, because trust is decided afterwards by
                    // the thumbprint comparison rather than by the machine's root store.
                    if (chainElementStatus.Status == X509ChainStatusFlags.UntrustedRoot)
                        continue;

                    Log.Info($"License validation of offline certificate failed in {stopwatch.ElapsedMilliseconds} ms. Detected unsupported chain " +
                             $"element status: '{chainElementStatus.Status}'. Further chain element status information: '{chainElementStatus.StatusInformation}'.");
                    return false;
                }
            }

            return true;
        }

        private static string GetCertificateLogText(X509Certificate2 certificate)
        {
            return "\tSubject '" + certificate.Subject + "'" + Environment.NewLine +
                   "\tFriendlyName '" + certificate.FriendlyName + "'" + Environment.NewLine +
                   "\tThumbprint '" + certificate.Thumbprint + "'" + Environment.NewLine +
                   "\tSerialNumber '" + certificate.SerialNumber + "'" + Environment.NewLine +
                   $"\tVersion '{certificate.Version}'{Environment.NewLine}" +
                   $"\tNotBefore '{certificate.NotBefore}'{Environment.NewLine}" +
                   $"\tNotAfter '{certificate.NotAfter}'{Environment.NewLine}" +
                   "\tIssuer '" + certificate.Issuer + "'";
        }

        /// <summary>
        /// Decodes the embedded PKCS#7 bundle and adds its certificates to the chain's extra store,
        /// so the intermediates and roots need not be installed on the machine. The return value of
        /// Build is not used; the result is judged from the per-element statuses and the root
        /// thumbprint instead.
        /// </summary>
        private static X509Chain CreateChainFrom(X509Certificate2 certificate)
        {
            var publicCertificate = LoadCert();
            var contentInfo = new ContentInfo(new Oid("1.2.840.113549.1.7.1", "PKCS-7"), publicCertificate);
            var signedCms = new SignedCms(contentInfo, true);
            signedCms.Decode(publicCertificate);

            var chain = new X509Chain();
            chain.ChainPolicy.ExtraStore.AddRange(signedCms.Certificates);
            chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
            chain.ChainPolicy.RevocationMode = X509RevocationMode.Offline;
            chain.ChainPolicy.UrlRetrievalTimeout = TimeSpan.FromSeconds(2);
            // Lets the chain end at a root that is not in the machine's trust store; such a root
            // is then accepted only by the thumbprint list.
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
            chain.Build(certificate);
            return chain;
        }

        /// <summary>
        /// Load the base certificate (PublicCertificateLocation) from the application resource file.
        /// </summary>
        /// <returns></returns>
        private static byte[] LoadCert()
        {
            using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(PublicCertificateLocation))
            {
                if (stream == null) return null;

                var memoryStream = new MemoryStream();
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }

        #endregion

        #region ILicenceCertificateEvaluator Members

        /// <summary>
        /// Throws only for a null source. Any other exception is logged and yields null, and so
        /// does a certificate that matches no subject form.
        /// </summary>
        public ILicense Evaluate(CertificateSource certificateSource)
        {
            if (certificateSource == null)
                throw new ArgumentNullException(nameof(certificateSource));

            try
            {
                Log.Info($"Evaluation of license certificate from location '" + certificateSource.Source + "'" + Environment.NewLine + GetCertificateLogText(certificateSource.Certificate));

                string licensee;
                // A beta certificate gets every option and the beta flag. Its licensee is the
                // source location, and it expires 90 days after the assembly's creation date
                // rather than at the certificate's end date: an assembly created on day 0 gives a
                // license ending on day 90.
                if (IsValidBetaCertificate(certificateSource.Certificate))
                {
                    Log.Info($"Evaluated beta certificate." + Environment.NewLine + GetCertificateLogText(certificateSource.Certificate));
                    var builder = new AllOptionsLicenseBuilder
                    {
                        Licensee = certificateSource.Source,
                        LicenseSource = certificateSource.Source
                    };
                    var assemblyCreationDate = AssemblyHelper.GetAssemblyCreationDate(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    builder.ExpirationDate = assemblyCreationDate + TimeSpan.FromDays(90);
                    builder.LicenseFlags.Add("beta");
                    return builder.ToLicence();
                }
                // The first matching form sets licensee, and the later forms are not tried.
                if (IsValidComputerNameCertificate(certificateSource.Certificate, out licensee))
                {
                    Log.Info($"Evaluated computer name certificate." + Environment.NewLine + GetCertificateLogText(certificateSource.Certificate));
                }
                else if (IsValidEmailCertificate(certificateSource.Certificate, out licensee))
                {
                    Log.Info($"Evaluated email certificate." + Environment.NewLine + GetCertificateLogText(certificateSource.Certificate));
                }
                else if (IsValidDirectoryNameCertificate(certificateSource.Certificate, out licensee))
                {
                    Log.Info($"Evaluated directory name certificate." + Environment.NewLine + GetCertificateLogText(certificateSource.Certificate));
                }
                else
                {
                    Log.Info($"Evaluation of certificate failed." + Environment.NewLine + GetCertificateLogText(certificateSource.Certificate) + ".");
                    return null;
                }

                // Computer, email and domain licenses expire at the certificate's NotAfter date.
                var benefitsBuilder = new AllOptionsLicenseBuilder
                {
                    Licensee = licensee,
                    LicenseSource = certificateSource.Source,
                    ExpirationDate = certificateSource.Certificate.NotAfter
                };
                return benefitsBuilder.ToLicence();
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Error checking license certificate '" + certificateSource.Certificate.Subject + "' from location '" + certificateSource.Source + "': " + ex.Message);
            }
            return null;
        }

        #endregion
    }
}
