/*
 * Abstract state of the license-info machine. Each state shares one view context and returns its
 * successor, or null to keep itself.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	internal abstract class LicenseInfoState
	{
		#region construction and destruction

		protected LicenseInfoState(LicenseInfoViewContext context)
		{
			Context = context;
		}

		#endregion

		#region methods

		public abstract LicenseInfoState HandleStateChange(LicenseInfo licenseInfo);

		#endregion

		#region private fields

		protected readonly LicenseInfoViewContext Context;

		#endregion
	}
}
