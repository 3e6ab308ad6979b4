/*
 * State for an expired license. Its constructor queues the info window with the expired text and a
 * fresh set of invalid-license options from the context. On Ok it closes the window. On Changed it
 * asks the monitor to accept the license and returns null. For AboutToExpire or Missing it creates
 * the matching state, which shows its own text.
 */
using System;
using Zenlelio.WELVIREL.PiWeb.Common.Localization;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	internal class LicenseInfoExpiredState : LicenseInfoState
	{
		#region construction and destruction

		public LicenseInfoExpiredState(LicenseInfoViewContext context) : base(context)
		{
			Context.ShowInfo(ResourceHelper.Get<LicenseInfoListener>(InfoText), Context.GetInvalidLicenseOptions());
		}

		#endregion

		#region methods

		/// <inheritdoc />
		public override LicenseInfoState HandleStateChange(LicenseInfo licenseInfo)
		{
			switch (licenseInfo.LicenseState)
			{
				case LicenseState.Ok:
					Context.CloseInfo(true);
					return new LicenseInfoOkState(Context);
				case LicenseState.Changed:
					PiWebLicenseMonitor.Instance.AcceptNewLicense();
					return null;
				case LicenseState.Expired:
					// Staying in this state avoids queueing the window again for the same
					// condition.
					return this;
				case LicenseState.AboutToExpire:
					return new LicenseInfoAboutToExpireState(Context, licenseInfo.ExpirationDate);
				case LicenseState.Missing:
					return new LicenseInfoMissingState(Context);
				default:
					throw new ArgumentOutOfRangeException(nameof(licenseInfo.LicenseState), licenseInfo.LicenseState, null);
			}
		}

		#endregion

		#region private methods

		private const string InfoText = "InfoText_LicenseExpired";

		#endregion
	}
}
