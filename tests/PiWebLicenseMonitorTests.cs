/*
 * Drives the static license monitor through Setup, repeated checks, accepting a changed license,
 * and its check timer. Each test calls Setup first; Setup replaces the shared instance and raises
 * LicenseServiceChanged, so later calls must go through the new Instance. A
 * SettableLicenseProvider lets a test choose what the next check finds, and a RecordingListener
 * captures the states the monitor reports. The monitor compares the license it finds with the
 * active one to choose Ok, Missing, Expired, AboutToExpire or Changed, and tells listeners only
 * when that state differs from the last one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.LicenseProviders;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Licenses;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Tests
{
    /// <summary>
    /// The monitor instance is static, so tests that replace it must not run in parallel with each
    /// other.
    /// </summary>
    [Collection("PiWebLicenseMonitor")]
    public class PiWebLicenseMonitorTests
    {
        /// <summary>
        /// Internal so LicenseInfoOptionTests can reuse it together with MakeBetaLicense.
        /// </summary>
        internal const string Planner = PiWebApplicationLicensingOptions.Planner;

        /// <summary>
        /// Beta so that the expiration date counts; a negative daysToExpire gives a license that
        /// has already expired.
        /// </summary>
        internal static ILicense MakeBetaLicense(string licensee, double daysToExpire)
        {
            var builder = new AllOptionsLicenseBuilder { Licensee = licensee, LicenseSource = "Test", ExpirationDate = DateTimeOffset.Now.AddDays(daysToExpire) };
            builder.LicenseFlags.Add("beta");
            return builder.ToLicence();
        }

        private static ILicense MakeNoOptionsLicense()
        {
            // This license lacks the Planner option the monitor is set up with, so the monitor
            // treats it as Missing.
            return new NoOptionsLicenseProvider(new LicenseProperties("A"), "Test").GetLicense();
        }

        // The timer's state is not visible through the public surface and its shortest period is a minute.
        private static bool TimerRuns(ILicenseInfoService monitor)
        {
            // If the private field is renamed, GetField returns null and GetValue throws a
            // NullReferenceException.
            return (bool)typeof(PiWebLicenseMonitor).GetField("_IsTimerActive", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor);
        }

        [Fact]
        public void Setup_ReplacesInstanceAndRaisesLicenseServiceChanged()
        {
            ILicenseInfoService seen = null;
            // The handler reads Instance at the moment the event fires, so the assertions show the
            // event comes after the new instance is in place.
            EventHandler handler = (sender, e) => seen = PiWebLicenseMonitor.Instance;
            PiWebLicenseMonitor.LicenseServiceChanged += handler;
            try
            {
                PiWebLicenseMonitor.Setup(new NeverLicenseProvider(), MakeBetaLicense("A", 100), new[] { Planner });
                ILicenseInfoService first = PiWebLicenseMonitor.Instance;
                Assert.Same(first, seen);
                Assert.Equal(LicenseState.Ok, first.CurrentState);

                // Only the initial license differs from the first Setup, and its lack of Planner
                // makes the new instance start as Missing.
                PiWebLicenseMonitor.Setup(new NeverLicenseProvider(), MakeNoOptionsLicense(), new[] { Planner });

                Assert.NotSame(first, PiWebLicenseMonitor.Instance);
                Assert.Same(PiWebLicenseMonitor.Instance, seen);
                Assert.Equal(LicenseState.Missing, PiWebLicenseMonitor.Instance.CurrentState);
            }
            finally
            {
                PiWebLicenseMonitor.LicenseServiceChanged -= handler;
            }
        }

        [Fact]
        public void CheckLicense_ListenerHearsEachChangeOfStateOnce()
        {
            var provider = new SettableLicenseProvider { License = MakeBetaLicense("A", 100) };
            PiWebLicenseMonitor.Setup(provider, MakeBetaLicense("A", 100), new[] { Planner });
            ILicenseInfoService monitor = PiWebLicenseMonitor.Instance;
            var listener = new RecordingListener();
            monitor.RegisterForMonitoring(listener);
            // Registering the same listener a second time must not make it hear each state twice,
            // as the final list shows.
            monitor.RegisterForMonitoring(listener);

            // Sets what the provider returns and then checks, so each assertion below reads as one
            // found license and its state.
            LicenseState Check(ILicense license)
            {
                provider.License = license;
                return monitor.CheckLicense();
            }

            // Ok equals the state already held since Setup, so the listener records nothing for
            // this check.
            Assert.Equal(LicenseState.Ok, Check(MakeBetaLicense("A", 100)));
            Assert.Equal(LicenseState.Missing, Check(null));
            // A second Missing in a row is not a change and is not recorded.
            Assert.Equal(LicenseState.Missing, Check(null));
            Assert.Equal(LicenseState.Ok, Check(MakeBetaLicense("A", 100)));
            Assert.Equal(LicenseState.Missing, Check(MakeNoOptionsLicense()));
            // Licensee B differs from the active A, yet an expired license reports Expired rather
            // than Changed.
            Assert.Equal(LicenseState.Expired, Check(MakeBetaLicense("B", -1)));
            Assert.Equal(LicenseState.AboutToExpire, Check(MakeBetaLicense("A", 5)));
            // A valid license for another licensee than the active A reports Changed.
            Assert.Equal(LicenseState.Changed, Check(MakeBetaLicense("B", 100)));

            // Eight checks give six entries, because the repeated states in the first three checks
            // are not reported.
            Assert.Equal(
                new[] { LicenseState.Missing, LicenseState.Ok, LicenseState.Missing, LicenseState.Expired, LicenseState.AboutToExpire, LicenseState.Changed },
                listener.States.ToArray());
        }

        [Fact]
        public void AcceptNewLicense_AfterChanged_MakesTheNewLicenseActive()
        {
            ILicense oldLicense = MakeBetaLicense("A", 100);
            ILicense newLicense = MakeBetaLicense("B", 5);
            var provider = new SettableLicenseProvider { License = oldLicense };
            PiWebLicenseMonitor.Setup(provider, oldLicense, new[] { Planner });
            ILicenseInfoService monitor = PiWebLicenseMonitor.Instance;
            var listener = new RecordingListener();
            monitor.RegisterForMonitoring(listener);
            ActiveLicenseChangedEventArgs changed = null;
            EventHandler<ActiveLicenseChangedEventArgs> handler = (sender, e) => changed = e;
            PiWebLicenseMonitor.ActiveLicenseChanged += handler;
            try
            {
                provider.License = newLicense;
                Assert.Equal(LicenseState.Changed, monitor.CheckLicense());

                // Accepting makes the found license active and returns its own state; five days
                // left gives AboutToExpire.
                Assert.Equal(LicenseState.AboutToExpire, monitor.AcceptNewLicense());

                // The event arguments carry the very license objects, not copies.
                Assert.Same(oldLicense, changed.OldLicense);
                Assert.Same(newLicense, changed.NewLicense);
                Assert.Equal(new[] { LicenseState.Changed, LicenseState.AboutToExpire }, listener.States.ToArray());
                // Once accepted, the same license is no longer a change, so the next check reports
                // its expiry state.
                Assert.Equal(LicenseState.AboutToExpire, monitor.CheckLicense());

                changed = null;
                // Accepting again with nothing new keeps the state and raises no
                // ActiveLicenseChanged event.
                Assert.Equal(LicenseState.AboutToExpire, monitor.AcceptNewLicense());
                Assert.Null(changed);
            }
            finally
            {
                PiWebLicenseMonitor.ActiveLicenseChanged -= handler;
            }
        }

        [Fact]
        public void Timer_RunsOnlyWhileListenersAreRegisteredAndThePeriodIsNotZero()
        {
            var listener = new RecordingListener();
            // A zero period keeps the timer off even with a listener registered.
            PiWebLicenseMonitor.Setup(new NeverLicenseProvider(), MakeBetaLicense("A", 100), null, TimeSpan.Zero);
            PiWebLicenseMonitor.Instance.RegisterForMonitoring(listener);
            Assert.False(TimerRuns(PiWebLicenseMonitor.Instance));

            // Setup without a period uses one that is not zero, and the timer still waits for the
            // first listener.
            PiWebLicenseMonitor.Setup(new NeverLicenseProvider(), MakeBetaLicense("A", 100));
            ILicenseInfoService monitor = PiWebLicenseMonitor.Instance;
            Assert.False(TimerRuns(monitor));
            monitor.RegisterForMonitoring(listener);
            Assert.True(TimerRuns(monitor));
            // Removing the last listener stops the timer.
            monitor.DeregisterFromMonitoring(listener);
            Assert.False(TimerRuns(monitor));

            monitor.RegisterForMonitoring(listener);
            // A new Setup stops the old instance's timer, even though its listener is still
            // registered.
            PiWebLicenseMonitor.Setup(new NeverLicenseProvider(), MakeBetaLicense("A", 100));
            Assert.False(TimerRuns(monitor));
        }

        [Fact]
        public void CheckPeriod_IsClampedToOneMinuteThroughOneDay()
        {
            // Thirty seconds is below the one-minute minimum and is raised to it.
            PiWebLicenseMonitor.Setup(new NeverLicenseProvider(), MakeBetaLicense("A", 100), null, TimeSpan.FromSeconds(30));
            var monitor = (PiWebLicenseMonitor)PiWebLicenseMonitor.Instance;
            Assert.Equal(TimeSpan.FromMinutes(1), monitor.CheckPeriod);

            // The setter clamps too: two days becomes the one-day maximum.
            monitor.CheckPeriod = TimeSpan.FromDays(2);
            Assert.Equal(TimeSpan.FromDays(1), monitor.CheckPeriod);
        }
    }

    /// <summary>
    /// A provider for tests that gives the license last set, as a caller's provider may.
    /// </summary>
    internal sealed class SettableLicenseProvider : ILicenseProvider
    {
        public string Id { get; } = "Settable";

        /// <summary>
        /// Null until a test sets it, so a check finds no license.
        /// </summary>
        public ILicense License { get; set; }

        public ILicense GetLicense()
        {
            return License;
        }
    }

    /// <summary>
    /// A listener for tests that records the states it hears.
    /// </summary>
    internal sealed class RecordingListener : ILicenseInfoListener
    {
        /// <summary>
        /// Holds the states in the order they were heard, one entry per notification.
        /// </summary>
        public List<LicenseState> States { get; } = new List<LicenseState>();

        public void HandleLicenseStateChange(LicenseInfo licenseInfo)
        {
            States.Add(licenseInfo.LicenseState);
        }
    }
}
