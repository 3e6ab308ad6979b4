/*
 * Process-wide license watcher. Setup disposes any previous instance, builds a new one from a
 * provider and the accepted license, and publishes it through the static Instance. Listeners are
 * held by weak references. The first registration starts a one-shot timer that is restarted after
 * each tick. Each tick fetches a license, classifies it and, if the state differs from
 * CurrentState, notifies every live listener. A valid license that differs from the accepted one
 * is reported as Changed and becomes active only when AcceptNewLicense fetches it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;
using Timer = System.Timers.Timer;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	/// <summary>
	/// Zentrale Instanz für die Überwachung der Lizenz der PiWeb Oberfläche.
	/// Um eine Lizenz bereitzustellen muss das Setup ausgeführt werden.
	/// </summary>
	public class PiWebLicenseMonitor : ILicenseInfoService, IDisposable
	{
		#region construction and destruction

		/// <summary>
		/// Instances come only from Setup. The initial state is computed without notifying anyone,
		/// since no listener can be registered yet.
		/// </summary>
		private PiWebLicenseMonitor(ILicenseProvider licenseProvider, ILicense license, string[] principalOptions)
		{
			_LicenseProvider = licenseProvider ?? throw new ArgumentNullException(nameof(licenseProvider));
			_ActiveLicense = license ?? throw new ArgumentNullException(nameof(license));
			_PrincipalOptions = principalOptions;

			CurrentState = GetStateFromCheckResult(PiWebLicenseCheck.CheckLicense(_ActiveLicense, _PrincipalOptions));
		}

		#endregion

		#region methods

		/// <inheritdoc />
		public void RegisterForMonitoring(ILicenseInfoListener listener)
		{
			// A null listener is ignored instead of throwing.
			if (listener == null)
			{
				return;
			}

			RegisterHandlerInternal(listener);
		}

		/// <inheritdoc />
		public void DeregisterFromMonitoring(ILicenseInfoListener listener)
		{
			if (listener == null)
			{
				return;
			}

			DeregisterHandlerInternal(listener);
		}

		/// <inheritdoc />
		public LicenseState CheckLicense()
		{
			// Periodic checks pause while the manual one runs, and Start afterwards begins a full
			// new interval. _Timer is null when no listener is registered.
			_Timer?.Stop();

			var licenseInfo = CheckLicenseInternal();
			UpdateCurrentLicenseState(licenseInfo);

			_Timer?.Start();

			return CurrentState;
		}

		/// <inheritdoc />
		public LicenseState AcceptNewLicense()
		{
			// Acts only when the last check reported Changed. Otherwise no license is fetched and
			// the current state is returned.
			if (CurrentState == LicenseState.Changed)
			{
				_Timer?.Stop();
				LicenseInfo licenseInfo = UpdateLicenseInternal();
				UpdateCurrentLicenseState(licenseInfo);
				_Timer?.Start();
			}

			return CurrentState;
		}

		/// <inheritdoc />
		public void Dispose()
		{
			// Only the timer is released; the active license and listener list are left as they
			// are.
			StopTimer();
		}

		#endregion

		#region properties

		/// <summary>
		/// Der Dienst, der von der Instanz zur Überwachung verwendet wird.
		/// </summary>
		public static ILicenseInfoService Instance { get; private set; }

		/// <summary>
		/// Tritt auf, wenn eine neue aktive Lizenz ermittelt wird.
		/// </summary>
		public static event EventHandler<ActiveLicenseChangedEventArgs> ActiveLicenseChanged;

		/// <inheritdoc />
		public LicenseState CurrentState { get; private set; }

		/// <inheritdoc />
		public TimeSpan CheckPeriod
		{
			get => _CheckPeriod;
			// The setter goes through ChangeCheckPeriod, which clamps the value and may restart
			// the timer.
			set => ChangeCheckPeriod(value);
		}

		/// <summary>
		/// Tritt auf, wenn eine neue Instanz des Lizenzdiensts registriert wird.
		/// </summary>
		public static event EventHandler LicenseServiceChanged;

		#endregion

		#region private methods

		private void ChangeCheckPeriod(TimeSpan checkPeriod)
		{
			// A zero period disables timer monitoring, but the stored period is still clamped, so
			// CheckPeriod then reads back as one minute.
			_IsMonitoringEnabled = checkPeriod != TimeSpan.Zero;
			// Clamps to between one minute and one day; for example, 30 seconds becomes 1 minute
			// and 2 days becomes 24 hours.
			var targetPeriod = TimeSpan.FromMilliseconds(Math.Min(MaxCheckPeriod.TotalMilliseconds, Math.Max(checkPeriod.TotalMilliseconds, MinCheckPeriod.TotalMilliseconds)));

			// An unchanged period returns early, leaving the countdown and timer untouched.
			if (Equals(_CheckPeriod, targetPeriod))
			{
				return;
			}

			_CheckPeriod = targetPeriod;

			// Number of ticks between purges of dead listeners, roughly one hour's worth. A
			// 10-minute period gives ceil(60/10) = 6, 7 minutes gives ceil(8.57) = 9, and an hour
			// or more gives 1.
			_CountdownStart = Convert.ToInt32(Math.Ceiling(60 / _CheckPeriod.TotalMinutes));

			// A running timer is restarted so the new interval takes effect at once.
			if (_IsTimerActive)
			{
				_Timer.Stop();
				_Timer.Interval = _CheckPeriod.TotalMilliseconds;
				_Timer.Start();
			}
		}

		private static LicenseState GetStateFromCheckResult(LicenseCheckResult licenseCheckResult)
		{
			// The cast maps by numeric value, so both enums must keep matching values.
			return (LicenseState)licenseCheckResult;
		}

		private void SignalLicenseStateChanged(LicenseInfo licenseInfo)
		{
			// Indices of collected listeners are gathered during the loop and removed afterwards,
			// so the loop's indices stay valid.
			List<int> deadListenerIndices = new List<int>();
			lock (_HandlerReferences)
			{
				for (int i = 0; i < _HandlerReferences.Count; i++)
				{
					if (_HandlerReferences[i].TryGetTarget(out ILicenseInfoListener listener))
					{
						try
						{
							// Runs synchronously under the list lock on the calling thread, which
							// is a thread-pool thread for timer checks. A listener's exception is
							// swallowed so the rest are still notified.
							listener.HandleLicenseStateChange(licenseInfo);
						}
						catch
						{
							// Borstige Listener dürfen uns nicht irritieren
						}
					}
					else
					{
						// wer nicht mehr da ist, der kriegt auch nichts mehr mit.
						deadListenerIndices.Add(i);
					}
				}

				// A notification pass also purges, so the periodic purge countdown starts over.
				ResetCountdown();

				// Removing from the highest index down keeps lower indices valid; dead indices [1,
				// 3] remove 3 and then 1.
				for (int i = deadListenerIndices.Count - 1; i >= 0; i--)
				{
					_HandlerReferences.RemoveAt(deadListenerIndices[i]);
				}

				if (_HandlerReferences.Count == 0)
				{
					StopTimer();
				}
			}
		}

		/// <summary>
		/// Startet die Lizenzüberwachung.
		/// </summary>
		/// <param name="licenseProvider">Der Lizenz-Dienst wird verwendet, um die Lizenz zu ermitteln.</param>
		/// <param name="license">Die aktuelle Lizenz, gegen die geprüft wird.</param>
		/// <param name="principalOptions">Zusätzlich zur <paramref name="license"/> bereits überprüfte Optionen</param>
		/// <param name="checkPeriod">Prüfintervall, in dem Änderungen der Lizenz festgestellt werden. Wird der Wert nicht gesetzt, wird das Standardintervall verwendet.</param>
		public static void Setup(ILicenseProvider licenseProvider, ILicense license, string[] principalOptions = null, TimeSpan? checkPeriod = null)
		{
			(Instance as IDisposable)?.Dispose();

			// Listeners of the previous instance are not carried over. CheckPeriod is set before
			// anyone can register, so the period and countdown are ready when the timer starts.
			Instance = new PiWebLicenseMonitor(licenseProvider, license, principalOptions)
			{
				CheckPeriod = checkPeriod ?? DefaultCheckPeriod
			};

			// Raised with a null sender after Instance already points at the new monitor.
			LicenseServiceChanged?.Invoke(null, EventArgs.Empty);
		}

		private void RegisterHandlerInternal(ILicenseInfoListener listener)
		{
			lock (_HandlerReferences)
			{
				// A listener whose live target equals one already stored is not added twice.
				if (_HandlerReferences.Any(wr => CheckHandlerIsKnown(wr, listener)))
				{
					return;
				}

				_HandlerReferences.Add(new WeakReference<ILicenseInfoListener>(listener));

				// The first listener starts the timer; later ones share it.
				if (_HandlerReferences.Count == 1)
				{
					StartTimer();
				}
			}
		}

		private void StartTimer()
		{
			// Does nothing when a zero period disabled monitoring or no listener is registered.
			if (!_IsMonitoringEnabled)
			{
				return;
			}

			if (_HandlerReferences.Count <= 0)
			{
				return;
			}

			if (_IsTimerActive != true)
			{
				ResetCountdown();
				_IsTimerActive = true;
				// AutoReset is false, so each tick fires once and TimerOnElapsed restarts the
				// timer only after its check finishes.
				_Timer = new Timer(_CheckPeriod.TotalMilliseconds)
				{
					AutoReset = false
				};
				_Timer.Elapsed += TimerOnElapsed;
				_Timer.Start();
			}
		}

		private static bool CheckHandlerIsKnown(WeakReference<ILicenseInfoListener> handlerReference, ILicenseInfoListener handler)
		{
			// Matches only when the target is still alive and equal to the given listener;
			// collected entries never match.
			return handlerReference.TryGetTarget(out ILicenseInfoListener listener) && Equals(listener, handler);
		}

		private void DeregisterHandlerInternal(ILicenseInfoListener handler)
		{
			lock (_HandlerReferences)
			{
				_HandlerReferences.RemoveAll(wr => CheckHandlerIsKnown(wr, handler));

				if (_HandlerReferences.Count == 0)
				{
					StopTimer();
				}
			}
		}

		private void TimerOnElapsed(object sender, ElapsedEventArgs e)
		{
			_Timer.Stop();

			LicenseInfo licenseInfo = CheckLicenseInternal();
			UpdateCurrentLicenseState(licenseInfo);

			// Post-decrement: with a start value of 6, the purge runs on the seventh tick without
			// a notification, when the counter read is 0.
			if (_HandlerCheckCountdown-- <= 0)
			{
				ResetCountdown();
				CheckForInvalidTargets();

				if (_HandlerReferences.Count == 0)
				{
					StopTimer();
					return;
				}
			}

			// Restarting after the work means the next check comes a full period after this one
			// ended.
			_Timer.Start();
		}

		private void ResetCountdown()
		{
			_HandlerCheckCountdown = _CountdownStart;
		}

		private void CheckForInvalidTargets()
		{
			lock (_HandlerReferences)
			{
				// Drops entries whose listeners were garbage-collected.
				_HandlerReferences.RemoveAll(wr => !wr.TryGetTarget(out ILicenseInfoListener _));
			}
		}

		private void StopTimer()
		{
			// The timer is disposed, not just stopped, so StartTimer builds a new one next time.
			_IsTimerActive = false;
			_Timer?.Dispose();
			_Timer = null;
		}

		private LicenseInfo CheckLicenseInternal()
		{
			// A fresh license is fetched on each check and disposed below unless it is the active
			// instance itself.
			var license = _LicenseProvider.GetLicense();
			var licenseState = GetStateFromCheckResult(PiWebLicenseCheck.CheckLicense(license, _PrincipalOptions));

			// Missing and Expired pass through as is. Any other result whose license differs from
			// the accepted one becomes Changed.
			if (licenseState != LicenseState.Missing &&
				licenseState != LicenseState.Expired &&
				!CompareLicense(license, _ActiveLicense))
			{
				licenseState = LicenseState.Changed;
			}

			// LicenseInfo copies expiry, licensee and source before the license is disposed.
			LicenseInfo licenseInfo = new LicenseInfo(licenseState, license);

			if (!ReferenceEquals(license, _ActiveLicense))
			{
				license?.Dispose();
			}

			return licenseInfo;
		}

		private static bool CompareLicense(ILicense referenceLicense, ILicense license)
		{
			// The expiry date is not compared, so a license differing only in expiry is not
			// Changed. Flags compare as sorted sequences: {A, B} equals {B, A} but not {A, A, B}.
			if (referenceLicense.LicenseSource != license.LicenseSource) return false;
			if (referenceLicense.GetType() != license.GetType()) return false;
			if (referenceLicense.Licensee != license.Licensee) return false;
			if (!referenceLicense.LicenseFlags.OrderBy(s => s).SequenceEqual(license.LicenseFlags.OrderBy(s => s))) return false;
			return true;
		}

		private void UpdateCurrentLicenseState(LicenseInfo licenseInfo)
		{
			// Listeners hear only about transitions; repeated checks with the same state stay
			// silent.
			if (CurrentState == licenseInfo.LicenseState)
			{
				return;
			}

			CurrentState = licenseInfo.LicenseState;

			SignalLicenseStateChanged(licenseInfo);
		}

		private LicenseInfo UpdateLicenseInternal()
		{
			var license = _LicenseProvider.GetLicense();
			var licenseState = GetStateFromCheckResult(PiWebLicenseCheck.CheckLicense(license, _PrincipalOptions));
			var licenseInfo = new LicenseInfo(licenseState, license);

			// Uses the same classification as CheckLicenseInternal. A differing valid license
			// replaces the active one and raises ActiveLicenseChanged with the old and new
			// license.
			if (licenseState != LicenseState.Missing &&
				licenseState != LicenseState.Expired &&
				!CompareLicense(license, _ActiveLicense))
			{
				ILicense oldLicense = _ActiveLicense;
				_ActiveLicense = license;

				ActiveLicenseChanged?.Invoke(this, new ActiveLicenseChangedEventArgs(oldLicense, license));
			}
			else
			{
				// Otherwise the fetched copy is disposed, since the LicenseInfo already holds its
				// values.
				license?.Dispose();
			}

			return licenseInfo;
		}

		#endregion

		#region private fields

		/// <summary>
		/// Bounds for ChangeCheckPeriod; the default applies when Setup gets no period.
		/// </summary>
		private static readonly TimeSpan MinCheckPeriod = TimeSpan.FromMinutes(1);
		private static readonly TimeSpan DefaultCheckPeriod = TimeSpan.FromMinutes(10);
		private static readonly TimeSpan MaxCheckPeriod = TimeSpan.FromDays(1);

		private readonly ILicenseProvider _LicenseProvider;
		private ILicense _ActiveLicense;

		/// <summary>
		/// Weak references let listeners be collected without deregistering. The list also serves
		/// as the lock for every change to it.
		/// </summary>
		private readonly List<WeakReference<ILicenseInfoListener>> _HandlerReferences = new List<WeakReference<ILicenseInfoListener>>();
		private readonly string[] _PrincipalOptions;
		private TimeSpan _CheckPeriod;
		private Timer _Timer;

		/// <summary>
		/// False after CheckPeriod is set to zero, which keeps StartTimer from starting a timer.
		/// </summary>
		private bool _IsMonitoringEnabled;
		private bool _IsTimerActive;
		/// <summary>
		/// Counts timer ticks down to the next purge; _CountdownStart is its reset value, set by
		/// ChangeCheckPeriod.
		/// </summary>
		private int _HandlerCheckCountdown;
		private int _CountdownStart;

		#endregion
	}
}
