using Zenlelio.WELVIREL.PiWeb.Common.Localization;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	/// <summary>
	/// Eine Option, mit der die Lizenzprüfung wiederholt wird.
	/// </summary>
	public class RetryOption : ILicenseInfoOption
	{
		#region construction and destruction

		/// <summary>
		/// Erzeugt eine neue Instanz von <see cref="RetryOption"/>
		/// </summary>
		/// <param name="licenseInfoService">Die Lizenzinfo-Quelle, bei der eine Lizenzprüfung angestoßen wird</param>
		public RetryOption(ILicenseInfoService licenseInfoService)
		{
			Text = ResourceHelper.Get<LicenseInfoListener>("Option_Retry");
			_LicenseInfoService = licenseInfoService;
		}

		#endregion

		#region properties

		/// <inheritdoc />
		public bool IsVisible { get; } = true;

		/// <inheritdoc />
		public string Text { get; }

		#endregion

		#region private fields

		private readonly ILicenseInfoService _LicenseInfoService;

		#endregion

		#region methods

		/// <inheritdoc />
		public void Execute()
		{
			// The check runs on the calling thread, and any state change it finds is signalled to
			// the listeners at once.
			_LicenseInfoService?.CheckLicense();
		}

		/// <inheritdoc />
		public bool CanExecute()
		{
			return true;
		}

		#endregion
	}
}
