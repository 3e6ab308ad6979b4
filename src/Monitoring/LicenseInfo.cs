using System;
using Zenlelio.WELVIREL.PiWeb.LicensingClient.Core;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
	/// <summary>
	/// Gibt Auskunft über den Zustand der aktuellen Lizenz.
	/// </summary>
	public class LicenseInfo
	{
		#region construction and destruction

		/// <summary>
		/// A null license is allowed, as for a missing license; then only the state is set and the
		/// other properties stay null.
		/// </summary>
		internal LicenseInfo(LicenseState licenseState, ILicense license)
		{
			LicenseState = licenseState;

			if (license == null)
			{
				return;
			}

			// Values are copied here because the monitor may dispose the license object right
			// after building this info.
			ExpirationDate = license.ExpirationDate;
			Licensee = license.Licensee;
			LicenseSource = license.LicenseSource;
		}

		#endregion

		#region properties

		/// <summary>
		/// Der Lizenzstatus
		/// </summary>
		public LicenseState LicenseState { get; }

		/// <summary>
		/// Das Gültigkeitsdatum der Lizenz
		/// </summary>
		public DateTimeOffset? ExpirationDate { get; }

		/// <summary>
		/// Der für die Lizenz eingetragene Name.
		/// </summary>
		public string Licensee { get; }

		/// <summary>
		/// Die Lizenzquelle
		/// </summary>
		public string LicenseSource { get; }

		#endregion
	}
}
