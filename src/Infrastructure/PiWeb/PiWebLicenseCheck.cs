/*
 * Classifies a license into one of four LicenseCheckResult values and turns that result into a
 * yes/no answer plus user feedback, shown either on standard error or in message boxes.
 * CheckLicenseNoGui and CheckLicenseWithGui share CheckLicenseInternal and differ only in how they
 * report. Both return true for Ok and AboutToExpire, and false for Missing and Expired. All texts
 * are looked up through ResourceHelper, keyed by this class and a resource name.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb
    {
    using System;
    using System.Windows.Forms;

    using Core;
    using Common.Localization;

    /// <summary>
    /// PiWeb depended license checking.
    /// </summary>
    public static class PiWebLicenseCheck
        {
        /// <summary>
        /// Internal entry point that returns the raw classification without showing or writing any
        /// message, for callers that report on their own.
        /// </summary>
        internal static LicenseCheckResult CheckLicense(ILicense license, params string[] principalLicenseOptions)
            {
            return CheckLicenseInternal(license, principalLicenseOptions);
            }

        private static LicenseCheckResult CheckLicenseInternal(ILicense license, params string[] principalLicenseOptions)
            {
            // A null license counts as Missing instead of throwing, so callers need not test for
            // null first.
            if (license == null)
                {
                return LicenseCheckResult.Missing;
                }

            // A null or empty option list skips this test. Otherwise the license needs just one of
            // the options: options {A, B} pass against a license holding B, and give Missing
            // against one holding neither.
            if (principalLicenseOptions != null && principalLicenseOptions.Length > 0)
                {
                bool containsPrincipalLicenseOption = false;
                foreach (string plo in principalLicenseOptions)
                    {
                    if (license.HasLicenseOption(plo))
                        {
                        containsPrincipalLicenseOption = true;
                        break;
                        }
                    }

                if (!containsPrincipalLicenseOption)
                    {
                    return LicenseCheckResult.Missing;
                    }
                }

            // Expiry is examined only for licenses flagged beta, so a non-beta license past its
            // date still yields Ok here. Expired is tested before AboutToExpire, so an expired
            // beta license is never reported as merely about to expire.
            if (license.LicenseFlags.Contains("beta"))
                {
                if (license.IsExpired())
                    {
                    return LicenseCheckResult.Expired;
                    }

                if (license.IsAboutToExpire())
                    {
                    return LicenseCheckResult.AboutToExpire;
                    }
                }

            return LicenseCheckResult.Ok;
            }

        /// <summary>
        /// Checks a license by console output.
        /// </summary>
        /// <param name="license">
        /// The license to check.
        /// </param>
        /// <param name="appName">
        /// The application that uses the license, used optionally by certain error messages.
        /// </param>
        /// <param name="principalLicenseOptions">License options that should not be missing.</param>
        /// <returns>
        /// <em>True</em> if the current license is valid or about to expire, <em>false</em>
        /// if the current license has expired or no license was found.
        /// </returns>
        public static bool CheckLicenseNoGui(ILicense license, string appName, params string[] principalLicenseOptions)
            {
            if (appName == null)
                {
                throw new ArgumentNullException(nameof(appName));
                }

            LicenseCheckResult result = CheckLicenseInternal(license, principalLicenseOptions);
            switch (result)
                {
                case LicenseCheckResult.Ok:
                    return true;
                case LicenseCheckResult.Missing:
                    WriteLicenseMissingMessage(appName);
                    return false;
                case LicenseCheckResult.Expired:
                    WriteExpiredLicenseMessage();
                    return false;
                case LicenseCheckResult.AboutToExpire:
                    // The license is non-null here because CheckLicenseInternal returns Missing
                    // for null, so the message helper can dereference it.
                    WriteAboutToExpireLicenseMessage(license);
                    return true;
                default:
                    // Reached only for a LicenseCheckResult value that none of the cases above
                    // handle.
                    throw new ArgumentOutOfRangeException();
                }
            }

        /// <summary>
        /// Checks a license and shows a dialog if it is not valid or about to expire.
        /// </summary>
        /// <returns>false, if the license was invalid</returns>
        public static bool CheckLicenseWithGui(ILicense license, string appName, params string[] principalLicenseOptions)
            {
            if (appName == null)
                {
                throw new ArgumentNullException(nameof(appName));
                }

            LicenseCheckResult result = CheckLicenseInternal(license, principalLicenseOptions);
            switch (result)
                {
                case LicenseCheckResult.Ok:
                    return true;
                case LicenseCheckResult.Missing:
                    ShowLicenseMissingDialog(appName);
                    return false;
                case LicenseCheckResult.Expired:
                    ShowExpiredLicenseDialog();
                    return false;
                case LicenseCheckResult.AboutToExpire:
                    ShowAboutToBeExpiredLicenseDialog(license);
                    return true;
                default:
                    throw new ArgumentOutOfRangeException();
                }
            }

        #region Expired license

        private static void ShowExpiredLicenseDialog()
            {
            // The expired dialog uses an Information icon, while the missing-license dialog below
            // uses an Error icon.
            MessageBox.Show(
                ResourceHelper.Get(typeof(PiWebLicenseCheck), "SoftwareExpiredMessage"),
                ResourceHelper.Get(typeof(PiWebLicenseCheck), "SoftwareExpiredCaption"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
            }

        private static void WriteExpiredLicenseMessage()
            {
            Console.Error.WriteLine(ResourceHelper.Get(typeof(PiWebLicenseCheck), "SoftwareExpiredMessage"));
            }

        #endregion

        #region About to expire license

        private static void ShowAboutToBeExpiredLicenseDialog(ILicense license)
            {
            // A license reported as about to expire but lacking an expiration date gets no dialog
            // at all, while the caller still returns true.
            if (!license.ExpirationDate.HasValue)
                {
                return;
                }

            DateTimeOffset expirationDate = license.ExpirationDate.Value;
            double daysToExpire = license.DaysToExpire();
            // The expiration date fills the message text, and the remaining day count fills the
            // caption.
            MessageBox.Show(
                ResourceHelper.Format(typeof(PiWebLicenseCheck), "SoftwareWillExpireMessage", expirationDate),
                ResourceHelper.Format(typeof(PiWebLicenseCheck), "SoftwareWillExpireCaption", daysToExpire),
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
            }

        private static void WriteAboutToExpireLicenseMessage(ILicense license)
            {
            if (!license.ExpirationDate.HasValue)
                {
                return;
                }

            DateTimeOffset expirationDate = license.ExpirationDate.Value;
            // The console variant reports only the date, not the day count that the dialog shows
            // in its caption.
            Console.Error.WriteLine(ResourceHelper.Format(typeof(PiWebLicenseCheck), "SoftwareWillExpireMessage", expirationDate));
            }

        #endregion

        #region License missing

        private static void ShowLicenseMissingDialog(string appName)
            {
            // Both public callers already reject a null appName before this point is reached.
            if (appName == null)
                {
                throw new ArgumentNullException(nameof(appName));
                }

            MessageBox.Show(
                ResourceHelper.Format(typeof(PiWebLicenseCheck), "NoValidLicenseText", appName),
                ResourceHelper.Get(typeof(PiWebLicenseCheck), "NoValidLicenseCaption"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            }

        private static void WriteLicenseMissingMessage(string appName)
            {
            if (appName == null)
                {
                throw new ArgumentNullException(nameof(appName));
                }

            Console.Error.WriteLine(ResourceHelper.Format(typeof(PiWebLicenseCheck), "NoValidLicenseText", appName));
            }

        #endregion
        }
    }
