/*
 * Exercises the two options a license information dialog can offer: retrying the check through the
 * shared monitor, and quitting through a messenger.
 */
using Xunit;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring;
using Zenlelio.WELVIREL.PiWeb.UI.Messaging;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    /// <summary>
    /// Shares a collection with the monitor tests because both replace the static monitor instance,
    /// and xUnit runs the tests of one collection one after another.
    /// </summary>
    [Collection("PiWebLicenseMonitor")]
    public class LicenseInfoOptionTests
    {
        [Fact]
        public void RetryOption_ChecksTheLicenseAgainThroughTheMonitor()
        {
            var provider = new SettableLicenseProvider();
            PiWebLicenseMonitor.Setup(provider, PiWebLicenseMonitorTests.MakeBetaLicense("A", 100), new[] { PiWebLicenseMonitorTests.Planner });
            var listener = new RecordingListener();
            PiWebLicenseMonitor.Instance.RegisterForMonitoring(listener);
            var retry = new RetryOption(PiWebLicenseMonitor.Instance);

            retry.Execute();
            // The provider starts out holding no license, so the retry reports Missing even though
            // Setup was given a valid license.
            Assert.Equal(LicenseState.Missing, PiWebLicenseMonitor.Instance.CurrentState);

            provider.License = PiWebLicenseMonitorTests.MakeBetaLicense("A", 100);
            retry.Execute();
            // The listener hears only the two changes of state, one for each retry.
            Assert.Equal(new[] { LicenseState.Missing, LicenseState.Ok }, listener.States.ToArray());
        }

        [Fact]
        public void QuitOption_SendsCloseViewMessageWithTrue()
        {
            var messenger = new Messenger();
            CloseViewMessage received = null;
            messenger.Register<CloseViewMessage>(this, message => received = message);

            new QuitOption(messenger).Execute();

            // If no message reached the handler, received stays null and this line throws instead
            // of asserting.
            Assert.True(received.DialogResult);
        }
    }
}
