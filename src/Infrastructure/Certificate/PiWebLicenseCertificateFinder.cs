/*
 * Yields candidate license certificates lazily and in a fixed order, for an evaluator to test one
 * at a time. It first looks for a License.cer file in the user settings, all-users settings and
 * program directories, yielding at most one certificate from each. Only when the USERDOMAIN
 * environment variable equals one fixed value does it go on to the current user's personal
 * certificate store, and then to the userCertificate values of the user's directory entry. Load
 * failures are logged and skipped, so one unreadable source does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Zenlelio.WELVIREL.PiWeb.Common.ActiveDirectory;
using Zenlelio.WELVIREL.PiWeb.Common.Environment;
using Zenlelio.WELVIREL.PiWeb.Common.Security.Cryptography;
using IO = System.IO;
using log4net;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Modules;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Certificate
{
    public class PiWebLicenseCertificateFinder : ICertificateFinder
    {
        #region Constants

        private const string LicenseFileName = @"License.cer";

        private static readonly ILog Log = LogManager.GetLogger("PiWebLicenseCertificateFinder");
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null when the file is absent or cannot be read as a certificate; the not-found
        /// message is logged in both cases.
        /// </summary>
        private static CertificateSource GetCertificateFromFolder(string label, string path)
        {
            Log.Info("Checking \"" + label + "\" directory '" + path + "' for 'License.cer' certificate.");
            try
            {
                var fileName = IO.Path.Combine(path, LicenseFileName);
                if (IO.File.Exists(fileName))
                {
                    Log.Info("Certificate 'License.cer' found in \"" + label + "\" directory '" + path + "'.");
                    // The certificate is built from the bytes read from the file. Its source text
                    // is the full file path.
                    return new CertificateSource(fileName, new X509Certificate2(IO.File.ReadAllBytes(fileName)));
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to load license certificate.", ex);
            }

            Log.Info("Certificate 'License.cer' not found in \"" + label + "\" directory '" + path + "'.");
            return null;
        }

        private static IEnumerable<CertificateSource> GetCertificatesFromStore()
        {
            Log.InfoFormat("Checking personal certificates for matching license certificate.");

            // ToList reads the store eagerly, so the count can be logged before any certificate is
            // yielded. Each entry is labelled with the current user name.
            var finderResult = InternalCertificateHelper.GetCertificatesFromStore(
                    StoreName.My,
                    StoreLocation.CurrentUser,
                    false)
                .Select(cert => new CertificateSource("Certificate Store of '" + Environment.UserName + "'", cert))
                .ToList();

            Log.InfoFormat(finderResult.Count == 0 ? "No certificates found in personal certificate store." : $"'{finderResult.Count}' certificates found in personal certificate store.");
            return finderResult;
        }

        private static IEnumerable<CertificateSource> GetCertificatesFromActiveDirectory()
        {
            Log.InfoFormat("Checking active directory certificates for matching license certificate.");

            // Stays null if the directory lookup throws; that failure is logged and treated like
            // having no certificates.
            ResultPropertyValueCollection certificateArray = null;
            try
            {
                certificateArray = ActiveDirectoryHelper.GetCurrentUserPropertyCollection("userCertificate");
            }
            catch (Exception ex)
            {
                Log.Error("Failed to load license certificate from active directory.", ex);
            }

            if (certificateArray == null)
                Log.InfoFormat("No active directory certificates found.");
            else
                foreach (var cert in certificateArray)
                {
                    CertificateSource result = null;
                    // Values that are not byte arrays are skipped without logging. Byte arrays
                    // that fail to parse are logged and skipped.
                    var cert2 = cert as byte[];
                    if (cert2 != null)
                        try
                        {
                            result = new CertificateSource("ActiveDirectory property 'userCertificate' of '" + Environment.UserName + "'", new X509Certificate2(cert2));
                            Log.InfoFormat("Found certificate '" + result.Certificate.Thumbprint + "' in active directory.");
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Failed to load license certificate from active directory.", ex);
                        }

                    if (result != null)
                        yield return result;

                    Log.InfoFormat("No license certificate created from active directory.");
                }
        }
        #endregion

        #region ICertificateFinder Members
        /// <summary>
        /// Because this is an iterator, nothing is searched until enumeration starts. A caller that
        /// stops after the first accepted certificate never reaches the later sources.
        /// </summary>
        public IEnumerable<CertificateSource> GetCertificateSources()
        {
            CertificateSource result;

            #region Check user settings folder

            result = GetCertificateFromFolder("User", Directories.PiWebUserSettingsDir);
            if (result != null) yield return result;

            #endregion

            #region Check allusers settings folder

            result = GetCertificateFromFolder("AllUsers", Directories.PiWebAllUserSettingsDir);
            if (result != null) yield return result;

            #endregion

            #region Check bin folder

            result = GetCertificateFromFolder("program", Directories.PiWebBinDirectory);
            if (result != null) yield return result;

            #endregion

#warning This works only for Zenlelio intranet users
            // Any other user domain, or an unset variable, ends the sequence after the three
            // folder checks.
            if (Environment.GetEnvironmentVariable("USERDOMAIN") != "EXAMPLENET") yield break;

            #region Check user store

            foreach (var result1 in GetCertificatesFromStore())
                yield return result1;


            #endregion

            #region Check ActiveDirectory

            foreach (var result1 in GetCertificatesFromActiveDirectory())
                yield return result1;


            #endregion
        }
        #endregion
    }

}
