using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Threading;
using Zenlelio.WELVIREL.PiWeb.Common.Localization;
using Zenlelio.WELVIREL.PiWeb.UI.Mvvm;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring.ViewModels
{
	/// <summary>
	/// Wraps an option for binding; the command calls the option's Execute and CanExecute.
	/// </summary>
	public sealed class LicenseInfoOptionViewModel : ViewModelBase
	{
		#region construction and destruction

		public LicenseInfoOptionViewModel(ILicenseInfoOption option)
		{
			_Option = option;
			Command = new UI.Commanding.Command(option.Execute, option.CanExecute);
		}

		#endregion

		#region properties

		/// <summary>
		/// Der auszuführender Befehl
		/// </summary>
		public System.Windows.Input.ICommand Command { get; }

		/// <summary>
		/// Der Anzeigename des Befehls
		/// </summary>
		public string Text => _Option.Text;

		/// <summary>
		/// Gibt an, ob die Option sichtbar ist.
		/// </summary>
		public bool IsVisible => _Option.IsVisible;

		#endregion

		#region private fields

		private readonly ILicenseInfoOption _Option;

		#endregion
	}

	/// <summary>
	/// View-Model für <see cref="Views.LicenseInfoView"/>
	/// </summary>
	public class LicenseInfoViewModel : ViewModelBase
	{
		#region construction and destruction

		public LicenseInfoViewModel(UI.Messaging.IMessenger messenger) : base(messenger)
		{
			// The dispatcher of the creating thread is stored so option updates run on the UI
			// thread.
			_Dispatcher = Dispatcher.CurrentDispatcher;
			Options = CollectionViewSource.GetDefaultView(_Options);
		}

		#endregion

		#region properties

		public string LicenseInfo
		{
			get => _LicenseInfo;
			set => Set(ref _LicenseInfo, value);
		}

		/// <summary>
		/// Die aktuellen Optionen
		/// </summary>
		public ICollectionView Options { get; }

		/// <summary>
		/// Der für den ViewModel verwendete <see cref="UI.Messaging.IMessenger"/>
		/// </summary>
		public UI.Messaging.IMessenger Messenger => MessengerInstance;

		#endregion

		#region methods

		/// <summary>
		/// Setzt die Optionen.
		/// </summary>
		/// <param name="options">Die anzuzeigenden Optionen</param>
		public void SetOptions(params ILicenseInfoOption[] options)
		{
			_Dispatcher.Invoke(() =>
			{
				_Options.Clear();

				// Null options leave the list empty, so the notice shows no buttons.
				if (options != null)
				{
					_Options.AddRange(options.Select(o => new LicenseInfoOptionViewModel(o)));
				}

				// Refresh is needed because the plain list raises no change notifications for the
				// view.
				Options.Refresh();
			});
		}

		#endregion

		#region private fields

		private readonly Dispatcher _Dispatcher;
		private string _LicenseInfo;
		private readonly List<LicenseInfoOptionViewModel> _Options = new List<LicenseInfoOptionViewModel>();

		#endregion
	}
}
