/*
 * State for a missing license. Its constructor queues the info window with the missing text and
 * newly created invalid-license options. On Ok it closes the window. On Changed it asks the
 * monitor to accept the license and returns null. For Expired or AboutToExpire it creates the
 * matching state, which replaces the window's text and options.
 */
using System;
using Zenlelio.WELVIREL.PiWeb.Common.Localization;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	internal class LicenseInfoMissingState : LicenseInfoState
	{
		#region construction and destruction

		public LicenseInfoMissingState(LicenseInfoViewContext context) : base(context)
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
					return new LicenseInfoExpiredState(Context);
				case LicenseState.AboutToExpire:
					return new LicenseInfoAboutToExpireState(Context, licenseInfo.ExpirationDate);
				case LicenseState.Missing:
					// Returning the same instance does not queue the window again.
					return this;
				default:
					throw new ArgumentOutOfRangeException(nameof(licenseInfo.LicenseState), licenseInfo.LicenseState, null);
			}
		}

		#endregion

		#region private methods

		private const string InfoText = "InfoText_LicenseMissing";

		#endregion
	}
}
