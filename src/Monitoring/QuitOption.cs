using Zenlelio.WELVIREL.PiWeb.Common.Localization;
using Zenlelio.WELVIREL.PiWeb.UI.Messaging;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	/// <summary>
	/// Eine Option, mit der die Instanz geschlossen wird.
	/// </summary>
	public class QuitOption : ILicenseInfoOption
	{
		#region construction and destruction

		/// <summary>
		/// Erzeugt eine neue Instanz von <see cref="QuitOption"/>
		/// </summary>
		/// <param name="messenger">Der Messenger, über den die Ansicht geschlossen wird</param>
		public QuitOption(IMessenger messenger)
		{
			_Messenger = messenger;
			Text = ResourceHelper.Get<LicenseInfoListener>("Option_Quit");
		}

		#endregion

		#region properties

		/// <inheritdoc />
		public bool IsVisible { get; } = true;

		/// <inheritdoc />
		public string Text { get; }

		#endregion

		#region private fields

		private readonly IMessenger _Messenger;

		#endregion

		#region methods

		/// <inheritdoc />
		public void Execute()
		{
			// The close message carries a result of true, which lets a window guarded against
			// closes without a result close.
			_Messenger.Send(new CloseViewMessage(true));
		}

		/// <inheritdoc />
		public bool CanExecute()
		{
			return true;
		}

		#endregion
	}
}
