using System;
using System.Linq;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb;

namespace LicenseCheck
{
    /// <summary>
    /// Resolves and checks a licence the way a calling application does: the arguments that are no
    /// switches are the options; the library reads its own switches from the command line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string[] options = args.Where(arg => !arg.StartsWith("-") && !arg.StartsWith("/")).ToArray();
            using (ILicense license = options.Length > 0 ? PiWebLicenseSource.GetApplicationLicense(options) : PiWebLicenseSource.GetBasicLicense())
            {
                bool valid = args.Contains("-gui")
                    ? PiWebLicenseCheck.CheckLicenseWithGui(license, "LicenseCheck", options)
                    : PiWebLicenseCheck.CheckLicenseNoGui(license, "LicenseCheck", options);
                if (!valid)
                {
                    return 1;
                }

                Console.WriteLine(license.Licensee + " (" + license.LicenseSource + ")");
                return 0;
            }
        }
    }
}
