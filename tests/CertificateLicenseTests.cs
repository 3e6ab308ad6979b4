/*
 * Tests the certificate licence path: a finder that yields License.cer from the user settings
 * folder and then the program folder, an evaluator that judges each certificate, and a provider
 * built from the two. Each test points XDG_CONFIG_HOME at a fresh temporary folder, so the user
 * settings folder starts empty. It then copies test certificates from the Data folder beside the
 * test assembly. Dispose deletes both certificate files and the temporary tree and puts back the
 * earlier variable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Environment;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Modules;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Certificate;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, which these need because the
    /// environment variable they change is shared by the whole process.
    /// </summary>
    [Collection("Environment")]
    public class CertificateLicenseTests : IDisposable
    {
        /// <summary>
        /// Read before the constructor changes the variable, so Dispose can restore it, null
        /// included.
        /// </summary>
        private readonly string _ConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string _UserFile;
        /// <summary>
        /// The program folder is not redirected by the variable, so Dispose must delete this file
        /// itself.
        /// </summary>
        private readonly string _ProgramFile = Path.Combine(Directories.PiWebBinDirectory, "License.cer");

        public CertificateLicenseTests()
        {
            // The Guid makes the folder unique for each test instance.
            string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            // Read only after the variable is set, so the settings folder is expected under the
            // new temporary folder.
            Directory.CreateDirectory(Directories.PiWebUserSettingsDir);
            _UserFile = Path.Combine(Directories.PiWebUserSettingsDir, "License.cer");
        }

        public void Dispose()
        {
            File.Delete(_ProgramFile);
            // Deletes the folder two levels above the settings folder, with everything in it.
            Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(Directories.PiWebUserSettingsDir)), true);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _ConfigHome);
        }

        private static void CopyCertificate(string name, string target)
        {
            // Overwrites, so a copy left from another test cannot make the copy fail.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name + ".cer"), target, true);
        }

        private static X509Certificate2 LoadCertificate(string name)
        {
            return new X509Certificate2(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name + ".cer")));
        }

        [Fact]
        public void CertificateBasedLicenseProvider_RefusesCertificatesWithoutPinnedRoot()
        {
            CopyCertificate("wildcard", _UserFile);
            CopyCertificate("named", _ProgramFile);

            // Both files exist, yet no licence is expected, because neither test certificate
            // passes the evaluator.
            var provider = new CertificateBasedLicenseProvider(new PiWebLicenseCertificateFinder(), new PiWebLicenceCertificateEvaluator());

            Assert.Equal("CertificateBased", provider.Id);
            Assert.Null(provider.GetLicense());
        }

        [Fact]
        public void GetCertificateSources_YieldsUserThenProgramFolderLazily()
        {
            CopyCertificate("wildcard", _UserFile);
            CopyCertificate("named", _ProgramFile);

            var finder = new PiWebLicenseCertificateFinder();
            // The user file must come before the program folder file.
            Assert.Equal(new[] { _UserFile, _ProgramFile }, finder.GetCertificateSources().Select(source => source.Source));

            using (IEnumerator<CertificateSource> sources = finder.GetCertificateSources().GetEnumerator())
            {
                Assert.True(sources.MoveNext());
                Assert.Equal("CN=*", sources.Current.Certificate.Subject);
                // Deleting the second file after the first one is read makes the next MoveNext
                // return false, which shows each file is looked up only when the enumeration
                // reaches it.
                File.Delete(_ProgramFile);
                Assert.False(sources.MoveNext());
            }
        }

        [Fact]
        public void GetCertificateSources_PassesOverUnreadableFile()
        {
            // A file that is not a certificate is expected to be passed over without an exception.
            File.WriteAllText(_UserFile, "no certificate");
            CopyCertificate("named", _ProgramFile);

            Assert.Equal(new[] { _ProgramFile }, new PiWebLicenseCertificateFinder().GetCertificateSources().Select(source => source.Source));
        }

        [Fact]
        public void Evaluate_RefusesSelfSignedCertificatesAndNull()
        {
            var evaluator = new PiWebLicenceCertificateEvaluator();

            Assert.Null(evaluator.Evaluate(new CertificateSource("test", LoadCertificate("wildcard"))));
            Assert.Null(evaluator.Evaluate(new CertificateSource("test", LoadCertificate("named"))));
            // Null is expected to throw rather than return null.
            Assert.Throws<ArgumentNullException>(() => evaluator.Evaluate(null));
        }
    }
}
