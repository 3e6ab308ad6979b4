/*
 * Tests server-based licenses against in-memory fakes. Handle stands for one consumed option: it
 * is valid until it is marked invalid or released by Dispose. Repository hands out a new Handle on
 * each ConsumeLicenseOption call, and on disposal asserts that every handle was already released.
 * A FloatingLicense must therefore release its handles before it disposes its repository.
 */
using System.Collections.Generic;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Licenses;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Server;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    public class ServerBasedLicenseTests
    {
        private sealed class Handle : ILicenseOptionHandle
        {
            public bool Valid { get; set; } = true;

            public bool Released { get; private set; }

            public bool IsValid() => Valid && !Released;

            public bool IsReleased() => Released;

            public void Dispose() => Released = true;
        }

        private sealed class Repository : ILicenseOptionRepository
        {
            public List<Handle> Handles { get; } = new List<Handle>();

            public bool IsDisposed { get; private set; }

            public string LicenseSource => "Test";

            public ILicenseOptionHandle ConsumeLicenseOption(string option)
            {
                var handle = new Handle();
                Handles.Add(handle);
                return handle;
            }

            public void Dispose()
            {
                Assert.All(Handles, handle => Assert.True(handle.Released));
                IsDisposed = true;
            }
        }

        [Fact]
        public void ServerBasedLicense_OptionWithoutClientType_IsNotGranted()
        {
            // The provider gets an empty licensee and builds a floating license from the Server
            // source; that license grants ServerSbs neither when queried nor when checked.
            using (ILicense license = new ServerBasedLicenseProvider(new LicenseProperties("")).GetLicense())
            {
                Assert.IsType<FloatingLicense>(license);
                Assert.Equal("Server", license.LicenseSource);
                Assert.False(license.QueryLicenseOption(PiWebApplicationLicensingOptions.ServerSbs));
                Assert.False(license.HasLicenseOption(PiWebApplicationLicensingOptions.ServerSbs));
            }
        }

        [Fact]
        public void FloatingLicense_KeepsValidHandlesAndReleasesThemOnDispose()
        {
            var repository = new Repository();
            var license = new FloatingLicense(repository, new LicenseProperties("Licensee"), "Floating");

            // HasLicenseOption consumes nothing, so it is false until a query has taken a handle.
            Assert.False(license.HasLicenseOption("A"));
            Assert.True(license.QueryLicenseOption("A"));
            // The second query reuses the valid handle, so the repository hands out only one.
            Assert.True(license.QueryLicenseOption("A"));
            Assert.True(license.HasLicenseOption("A"));
            Assert.Single(repository.Handles);

            repository.Handles[0].Valid = false;
            Assert.False(license.HasLicenseOption("A"));
            // Once the held handle turns invalid, a query consumes a fresh one.
            Assert.True(license.QueryLicenseOption("A"));
            Assert.Equal(2, repository.Handles.Count);

            license.Dispose();
            Assert.True(repository.IsDisposed);
            // After disposal the released handles no longer count.
            Assert.False(license.HasLicenseOption("A"));
        }
    }
}
