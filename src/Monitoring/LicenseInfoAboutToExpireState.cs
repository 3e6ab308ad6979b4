/*
 * State for a license that is about to expire. Constructing it queues the info window with the
 * formatted expiry text and a single confirm option. HandleStateChange maps each new LicenseState
 * to the next state object and returns this to stay. After a Changed report it returns null, so
 * the listener keeps this state while the monitor adopts the new license.
 */
using System;
using Zenlelio.WELVIREL.PiWeb.Common.Localization;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	internal class LicenseInfoAboutToExpireState : LicenseInfoState
	{
		#region construction and destruction

		public LicenseInfoAboutToExpireState(LicenseInfoViewContext context, DateTimeOffset? expirationDate) : base(context)
		{
			// The expiry date is converted to local time before formatting; a null date is passed
			// on as null.
			Context.ShowInfo(ResourceHelper.Format<LicenseInfoListener>(InfoText, expirationDate?.LocalDateTime), new ConfirmOption(Context));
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
					return new LicenseInfoExpiredState(Context);
				case LicenseState.AboutToExpire:
					// Returning the same instance does not queue the window a second time.
					return this;
				case LicenseState.Missing:
					return new LicenseInfoMissingState(Context);
				default:
					throw new ArgumentOutOfRangeException(nameof(licenseInfo.LicenseState), licenseInfo.LicenseState, null);
			}
		}

		#endregion

		#region private methods

		private const string InfoText = "InfoText_LicenseAboutToExpire";

		#endregion
	}
}
