/*
 * Tests that PiWebLicenseConfiguration reads back what it writes to LicenseConfiguration.xml in
 * the base directory. They also check that enabling server-based licensing makes the application
 * licence a bundle. A missing or broken file must give the defaults. Dispose deletes the file so
 * each test starts without it.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Environment;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb;
using Zenlelio.WELVIREL.PiWeb.Serialization.Xml;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    [Collection("Environment")]
    public class LicenseConfigurationTests : IDisposable
    {
        private readonly string _FileName = Path.Combine(Directories.PiWebBaseDirectory, "LicenseConfiguration.xml");

        public void Dispose()
        {
            File.Delete(_FileName);
        }

        [Fact]
        public void Load_ReadsWhatSerializeWrites_AndEnablesServerBasedLicensing()
        {
            using (XmlWriter writer = XmlWriter.Create(_FileName))
            {
                // The using block closes the writer, so the file is complete before Load reads it.
                new PiWebLicenseConfiguration { EnableServerBasedLicensing = true }.Serialize(new XmlNodeWriter(writer));
            }

            Assert.True(PiWebLicenseConfiguration.Load().EnableServerBasedLicensing);
            // With server-based licensing on, a licence is expected even with no command line
            // arguments, and an unknown option stays false.
            using (ILicense license = PiWebLicenseSource.GetApplicationLicense(new string[0]))
            {
                Assert.Equal("[Flexera - Server] Bundle", license.LicenseSource);
                Assert.False(license.QueryLicenseOption("Unknown"));
            }
        }

        [Fact]
        public void Load_MissingOrBrokenFile_GivesDefaults()
        {
            // With no file, server-based licensing is off and no application licence is expected.
            Assert.False(PiWebLicenseConfiguration.Load().EnableServerBasedLicensing);
            Assert.Null(PiWebLicenseSource.GetApplicationLicense(new string[0]));

            // The element is never closed and yes is not an XML boolean, so Load must fall back to
            // defaults instead of throwing.
            File.WriteAllText(_FileName, "<LicenseConfiguration><EnableServerBasedLicensing>yes</EnableServerBasedLicensing>");
            Assert.False(PiWebLicenseConfiguration.Load().EnableServerBasedLicensing);
        }
    }
}
