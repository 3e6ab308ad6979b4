/*
 * Quiet state used while the license is valid. Unlike the other states, its constructor shows
 * nothing. Leaving it for Expired, AboutToExpire or Missing creates the state that opens the info
 * window.
 */
using System;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	internal class LicenseInfoOkState : LicenseInfoState
	{
		#region construction and destruction

		public LicenseInfoOkState(LicenseInfoViewContext context) : base(context)
		{
		}

		#endregion

		#region methods

		/// <inheritdoc />
		public override LicenseInfoState HandleStateChange(LicenseInfo licenseInfo)
		{
			switch (licenseInfo.LicenseState)
			{
				case LicenseState.Ok:
					// Closing is still requested because CloseInfo does nothing when no window
					// exists, so a stray open window is closed.
					Context.CloseInfo(true);
					return this;
				case LicenseState.Changed:
					PiWebLicenseMonitor.Instance.AcceptNewLicense();
					return null;
				case LicenseState.Expired:
					return new LicenseInfoExpiredState(Context);
				case LicenseState.AboutToExpire:
					return new LicenseInfoAboutToExpireState(Context, licenseInfo.ExpirationDate);
				case LicenseState.Missing:
					return new LicenseInfoMissingState(Context);
				default:
					throw new ArgumentOutOfRangeException(nameof(licenseInfo.LicenseState), licenseInfo.LicenseState, null);
			}
		}

		#endregion
	}
}
