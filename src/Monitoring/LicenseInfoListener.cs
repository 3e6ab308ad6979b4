using System;
using System.Windows.Threading;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	/// <summary>
	/// Instantiert einen <see cref="ILicenseInfoListener"/> und meldet ihn bei <see cref="PiWebLicenseMonitor"/> an.
	/// </summary>
	public class LicenseInfoListener : ILicenseInfoListener, IDisposable
	{
		#region construction and destruction

		/// <summary>
		/// Erzeugt eine neue Instanz von <see cref="LicenseInfoListener"/>
		/// </summary>
		/// <param name="dispatcher">Der für den View <see cref="Views.LicenseInfoView"/> zu verwendende Dispatcher. <c>Null</c>, wenn der aktuelle verwendet werden soll.</param>
		/// <param name="invalidLicenseOptions">Optionen, die dargestellt werden, wenn die registrierte Lizenz ungültig ist</param>
		public LicenseInfoListener(Dispatcher dispatcher, params Func<ILicenseInfoOption>[] invalidLicenseOptions)
		{
			LicenseInfoService = PiWebLicenseMonitor.Instance;

			if (LicenseInfoService == null)
			{
				return;
			}

			// Without any options the user could not act in the notice, so a retry option is used
			// as the default.
			if (invalidLicenseOptions == null || invalidLicenseOptions.Length == 0)
			{
				invalidLicenseOptions = new Func<ILicenseInfoOption>[] { () => new RetryOption(LicenseInfoService) };
			}

			// The listener starts in the Ok state, so no notice is shown until the monitor reports
			// a different state.
			_Context = new LicenseInfoViewContext(dispatcher, invalidLicenseOptions);
			_InternalState = new LicenseInfoOkState(_Context);
			// The monitor only holds a weak reference, so the caller must keep this listener alive
			// for notices to keep arriving.
			LicenseInfoService.RegisterForMonitoring(this);
		}

		/// <inheritdoc />
		public void Dispose()
		{
			// Deregistering before closing the notice keeps state changes from reopening it during
			// disposal.
			LicenseInfoService?.DeregisterFromMonitoring(this);
			_Context?.Dispose();
		}

		#endregion

		#region properties

		/// <summary>
		/// Der vom Listener verwendete <see cref="ILicenseInfoService"/>
		/// </summary>
		public ILicenseInfoService LicenseInfoService { get; }

		#endregion

		#region methods

		/// <inheritdoc />
		public void HandleLicenseStateChange(LicenseInfo licenseInfo)
		{
			// A null result means the current state stays, for example after a license change was
			// accepted.
			var newState = _InternalState?.HandleStateChange(licenseInfo);
			if (newState != null)
			{
				_InternalState = newState;
			}
		}

		#endregion

		#region private fields

		private readonly LicenseInfoViewContext _Context;
		private LicenseInfoState _InternalState;

		#endregion
	}
}
