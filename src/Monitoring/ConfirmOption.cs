/*
 * A license-info option that is always visible and can always run. Running it asks the shared
 * LicenseInfoViewContext to close the info window. Its label comes from the LicenseInfoListener
 * resources.
 */
using Zenlelio.WELVIREL.PiWeb.Common.Localization;
using Zenlelio.WELVIREL.PiWeb.UI.Messaging;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	internal class ConfirmOption : ILicenseInfoOption
	{
		#region construction and destruction

		public ConfirmOption(LicenseInfoViewContext context)
		{
			_Context = context;
			Text = ResourceHelper.Get<LicenseInfoListener>("Option_Confirm");
		}

		#endregion

		#region properties

		/// <inheritdoc />
		public bool IsVisible { get; } = true;

		/// <inheritdoc />
		public string Text { get; }

		#endregion

		#region private methods

		private readonly LicenseInfoViewContext _Context;

		#endregion

		#region methods

		/// <inheritdoc />
		public void Execute()
		{
			// CloseInfo returns at once when no window is open, so confirming twice is harmless.
			_Context.CloseInfo(true);
		}

		/// <inheritdoc />
		public bool CanExecute()
		{
			return true;
		}

		#endregion
	}
}
