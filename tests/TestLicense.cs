/*
 * Provides fakes for the license interfaces: a license that grants a fixed list of options and
 * records each query, and a provider that returns a fixed license and counts its calls.
 * QueryLicenseOption records the option before it answers, while HasLicenseOption answers without
 * recording. Tests can therefore tell which of the two methods a caller used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    /// <summary>
    /// A license for tests that grants the given options and records queries and disposal.
    /// </summary>
    internal sealed class TestLicense : ILicense
    {
        private readonly string[] _Options;

        /// <summary>
        /// Called with no arguments, params passes an empty array, so the license grants nothing.
        /// </summary>
        public TestLicense(params string[] options)
        {
            _Options = options;
        }

        public string Licensee { get; set; } = "Test";

        public string LicenseSource { get; set; } = "Test";

        public DateTimeOffset? ExpirationDate { get; set; }

        /// <summary>
        /// Mutable so tests can add the beta flag after construction.
        /// </summary>
        public ICollection<string> LicenseFlags { get; } = new List<string>();

        public List<string> QueriedOptions { get; } = new List<string>();

        public bool IsDisposed { get; private set; }

        public bool QueryLicenseOption(string option)
        {
            QueriedOptions.Add(option);
            return _Options.Contains(option);
        }

        public bool HasLicenseOption(string option)
        {
            return _Options.Contains(option);
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    /// <summary>
    /// A provider for tests that gives a fixed license.
    /// </summary>
    internal sealed class TestLicenseProvider : ILicenseProvider
    {
        private readonly ILicense _License;

        public TestLicenseProvider(string id, ILicense license)
        {
            Id = id;
            _License = license;
        }

        public string Id { get; }

        /// <summary>
        /// Counts every GetLicense call, including calls that return null.
        /// </summary>
        public int Calls { get; private set; }

        public ILicense GetLicense()
        {
            Calls++;
            return _License;
        }
    }
}
