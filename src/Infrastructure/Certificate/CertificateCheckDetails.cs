/*
 * Looks up the current user and computer details that license certificate subjects are matched
 * against, and caches them in static fields. The user properties read the current user's directory
 * entry on first access and build a distinguished name with the email prepended as an E=
 * component. The computer properties query the WMI Win32_ComputerSystem class on first access and
 * fill the domain-qualified name only when the machine is part of a domain. Each lookup sets its
 * fetched flag before trying, so a failed lookup leaves its fields null and is not attempted
 * again.
 */
using System.DirectoryServices;
using System.Management;
using Zenlelio.WELVIREL.PiWeb.Common.ActiveDirectory;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Certificate
{
    internal static class CertificateCheckDetails
    {
        #region Private Fields

        /// <summary>
        /// Set before the user lookup runs, so the lookup happens at most once for the lifetime of
        /// the class, even when it fails.
        /// </summary>
        private static bool _UserDNfetched;

        private static CPI.DirectoryServices.DN _UserDistinguishedName;

        private static string _EmailAddress;

        private static string _UserName;

        private static bool _ComputerDNfetched;

        private static string _DomainName;

        private static string _ComputerName;

        private static CPI.DirectoryServices.DN _ComputerDistinguishedName;

        #endregion

        #region Properties
        public static CPI.DirectoryServices.DN UserDistinguishedName
        {
            get
            {
                FetchUserUserDetails();
                return _UserDistinguishedName;
            }
        }

        public static string UserName
        {
            get
            {
                FetchUserUserDetails();
                return _UserName;
            }
        }

        public static string EmailAddress
        {
            get
            {
                FetchUserUserDetails();
                return _EmailAddress;
            }
        }

        public static CPI.DirectoryServices.DN ComputerDistinguishedName
        {
            get
            {
                FetchComputerDetails();
                return _ComputerDistinguishedName;
            }
        }

        public static string ComputerName
        {
            get
            {
                FetchComputerDetails();
                return _ComputerName;
            }
        }

        public static string DomainName
        {
            get
            {
                FetchComputerDetails();
                return _DomainName;
            }
        }

        #endregion

        #region Private Methods

        private static void FetchUserUserDetails()
        {
            if (_UserDNfetched == true) return;

            _UserDNfetched = true;

            try
            {
                var user = ActiveDirectoryHelper.GetCurrentUserProperties(new[] { "distinguishedName", "name", "mail" });
                _UserName = (string)user["name"][0];
                _EmailAddress = (string)user["mail"][0];

                var userDistinguishedName = (string)user["distinguishedName"][0];
                // With mail M and distinguished name CN=U,DC=D, this yields E=M,CN=U,DC=D, the
                // form compared with E= certificate subjects.
                _UserDistinguishedName = new CPI.DirectoryServices.DN("E=" + _EmailAddress + "," + userDistinguishedName);
            }
            catch (System.Exception)
            {
            }
        }

        private static void FetchComputerDetails()
        {
            if (_ComputerDNfetched == true) return;

            _ComputerDNfetched = true;

            try
            {
                var scope = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_ComputerSystem");

                foreach (ManagementBaseObject o in scope.Get())
                {
                    bool partOfDomain = (bool)o.GetPropertyValue("PartOfDomain");
                    string domainName = (string)o.GetPropertyValue("Domain");
                    string computerName = (string)o.GetPropertyValue("Name");

                    // A machine outside a domain leaves the computer name, domain and
                    // distinguished name unset.
                    if (!partOfDomain)
                        break;

                    // For Name N and Domain D this builds CN=N.D, which a computer certificate
                    // subject must equal. Only the first returned instance is used.
                    _ComputerDistinguishedName = new CPI.DirectoryServices.DN("CN=" + computerName + "." + domainName);
                    _ComputerName = computerName + "." + domainName;
                    _DomainName = domainName;
                    break;
                }
            }
            catch (System.Exception)
            {
            }
        }

        #endregion
    }
}
