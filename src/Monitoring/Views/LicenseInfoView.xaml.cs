/*
 * Code-behind for the license-info view; the constructor only loads the XAML content.
 */
using System.Windows.Controls;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring.Views
{
	/// <summary>
	/// Interaktionslogik für LicenseInfoView.xaml
	/// </summary>
	public partial class LicenseInfoView : UserControl
	{
		public LicenseInfoView()
		{
			InitializeComponent();
		}
	}
}
