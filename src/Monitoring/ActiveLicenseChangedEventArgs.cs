using System;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	/// <summary>
	/// Enthält Argumente für das <see cref="PiWebLicenseMonitor"/>.<see cref="PiWebLicenseMonitor.ActiveLicenseChanged"/>-Event.
	/// </summary>
	public class ActiveLicenseChangedEventArgs : EventArgs
	{
		#region construction and destruction

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="T:System.EventArgs" />-Klasse.
		/// </summary>
		/// <param name="oldLicense">Die bisher verwendete aktive Lizenz</param>
		/// <param name="newLicense">Die neue aktive Lizenz</param>
		public ActiveLicenseChangedEventArgs(ILicense oldLicense, ILicense newLicense)
		{
			OldLicense = oldLicense;
			NewLicense = newLicense;
		}

		#endregion

		#region properties

		/// <summary>
		/// Die bisher verwendete aktive Lizenz
		/// </summary>
		public ILicense OldLicense { get; }

		/// <summary>
		/// Die neue aktive Lizenz
		/// </summary>
		public ILicense NewLicense { get; }

		#endregion
	}
}
