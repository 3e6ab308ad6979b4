// Stand-in for the licence service behind server-based licensing (an outside product, not available here).
// The stand-in never locks a licence: its sign-in window never ends with true.

using System.Windows;
using System.Windows.Controls;

namespace NGPS.Controls.Views
{
    /// <summary>
    /// The sign-in window of the licence service. The stand-in only says that the licence service is not
    /// available and closes with a dialog result of false.
    /// </summary>
    public class LicensingServiceClientWindow : Window
    {
        #region construction and destruction

        /// <summary>
        /// Creates the window.
        /// </summary>
        public LicensingServiceClientWindow()
        {
            Title = "PiWeb licence service";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var closeButton = new Button
            {
                Content = "Close",
                MinWidth = 80,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 12, 0, 0)
            };
            closeButton.Click += CloseButtonOnClick;

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock
            {
                Text = "The PiWeb licence service is not available here; no licence can be taken from a licence server.",
                TextWrapping = TextWrapping.Wrap,
                MaxWidth = 400
            });
            panel.Children.Add(closeButton);

            Content = panel;
        }

        #endregion

        #region private methods

        private void CloseButtonOnClick(object sender, RoutedEventArgs e)
        {
            // Setting the dialog result closes the window shown as a dialog.
            DialogResult = false;
        }

        #endregion
    }
}
