/*
 * Owns the one license-info window shared by all states and runs every show and close on a single
 * WPF dispatcher. ShowInfo queues work there. Without a loaded window it builds a window around a
 * new view and view model and shows it modally; with one open it only swaps text and options.
 * CloseInfo sends a close message through the view model's messenger. WindowOnClosed clears the
 * stored references, so the next ShowInfo creates a new window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring.ViewModels;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring.Views;
using Zenlelio.WELVIREL.PiWeb.UI.Behaviors;
using Zenlelio.WELVIREL.PiWeb.UI.Messaging;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	internal class LicenseInfoViewContext : IDisposable
	{
		#region construction and destruction

		public LicenseInfoViewContext(Dispatcher dispatcher, Func<ILicenseInfoOption>[] optionCreators)
		{
			// A null dispatcher falls back to the dispatcher of the thread constructing this
			// context.
			_Dispatcher = dispatcher ?? Dispatcher.CurrentDispatcher;
			_OptionCreators = optionCreators;
		}

		#endregion

		#region methods

		public ILicenseInfoOption[] GetInvalidLicenseOptions()
		{
			// Every creator runs on each call, so each state gets new option instances.
			return _OptionCreators.Select(oc => oc()).ToArray();
		}

		public void ShowInfo(string infoText, params ILicenseInfoOption[] options)
		{
			// InvokeAsync returns without waiting. Because CreateAndShowInfoView ends in
			// ShowDialog, the queued call stays inside the dispatcher until that window closes.
			_Dispatcher.InvokeAsync(() => { ShowInfoInternal(infoText, options); });
		}

		public void CloseInfo(bool result)
		{
			// With no open window or no messenger there is nothing to close.
			if (_Window == null)
			{
				return;
			}

			if (_ViewModel?.Messenger == null)
			{
				return;
			}

			// The close message is queued onto the dispatcher so the window is closed on its own
			// thread.
			_Dispatcher.InvokeAsync(() => { _ViewModel.Messenger?.Send(new CloseViewMessage(true)); });
		}

		public void Dispose()
		{
			// Disposing closes any open window through the same messenger path.
			CloseInfo(false);
		}

		#endregion

		#region private methods

		/// <summary>
		/// A behavior to prevent the information window from getting closed without having a certain result
		/// </summary>
		private class PreventCloseWithoutResultBehavior : Behavior<Window>
		{
			#region methods overriding

			/// <inheritdoc />
			protected override void OnAttached()
			{
				base.OnAttached();
				AssociatedObject.Closing += AssociatedObjectOnClosing;
			}

			#endregion

			#region private methods

			private void AssociatedObjectOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
			{
				// Closing is cancelled while DialogResult is unset, so a close that sets no dialog
				// result leaves the window open.
				if (!AssociatedObject.DialogResult.HasValue)
				{
					e.Cancel = true;
				}
			}

			/// <inheritdoc />
			protected override void OnDetaching()
			{
				AssociatedObject.Closing -= AssociatedObjectOnClosing;
				base.OnDetaching();
			}

			#endregion
		}

		private void ShowInfoInternal(string infoText, params ILicenseInfoOption[] options)
		{
			// A window that exists but is not loaded is treated as absent, and a new one is
			// created.
			if (_Window == null || !_Window.IsLoaded)
			{
				CreateAndShowInfoView(infoText, options);
				return;
			}

			// An open window is reused by replacing its text and options, so a second dialog never
			// stacks on the first.
			_ViewModel.LicenseInfo = infoText;
			_ViewModel.SetOptions(options);
		}

		private void CreateAndShowInfoView(string infoText, params ILicenseInfoOption[] options)
		{
			var view = new LicenseInfoView();
			LicenseInfoViewModel viewModel = new LicenseInfoViewModel(new Messenger())
			{
				LicenseInfo = infoText
			};

			viewModel.SetOptions(options);

			Window window = new Window
			{
				Owner = GetOwnerWpf(),
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				WindowStyle = WindowStyle.None,
				SizeToContent = SizeToContent.WidthAndHeight,
				ResizeMode = ResizeMode.NoResize,
				Content = view,
				DataContext = viewModel,
				SnapsToDevicePixels = true,
				BorderThickness = new Thickness(1),
				BorderBrush = SystemColors.ActiveBorderBrush
			};

			// WindowOnClosed clears the stored references when this window goes away.
			window.Closed += WindowOnClosed;

			var messengerBehavior = new CloseViewBehavior();
			// Links the close behavior to the view model's messenger, the channel CloseInfo uses
			// to send CloseViewMessage.
			BindingOperations.SetBinding(messengerBehavior, MessengerBehaviorBase<Window>.MessengerProperty, new Binding(nameof(viewModel.Messenger)));
			Interaction.GetBehaviors(window).Add(new PreventCloseWithoutResultBehavior());
			Interaction.GetBehaviors(window).Add(messengerBehavior);

			// Stored before ShowDialog because that call blocks until the window closes, and
			// CloseInfo and later ShowInfo calls need these references meanwhile.
			_ViewModel = viewModel;
			_Window = window;

			// Der User soll die Message bewusst zur Kenntnis nehmen.
			_Window.ShowDialog();
		}

		private static Window GetOwnerWpf()
		{
			// Prefers the active main window, then the single active application window, and falls
			// back to the main window when none is active.
			if (Application.Current.MainWindow?.IsActive ?? false)
			{
				return Application.Current.MainWindow;
			}

			return Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
		}

		private void WindowOnClosed(object sender, EventArgs e)
		{
			if (!(sender is Window window))
			{
				return;
			}

			window.Closed -= WindowOnClosed;

			// Clears the fields only if they still refer to this window, so a late Closed event
			// from an older window cannot drop a newer one.
			if (ReferenceEquals(_Window, window))
			{
				_Window = null;
				_ViewModel = null;
			}
		}

		#endregion

		#region private fields

		private readonly Dispatcher _Dispatcher;
		private readonly Func<ILicenseInfoOption>[] _OptionCreators;
		private Window _Window;
		private LicenseInfoViewModel _ViewModel;

		#endregion
	}
}
