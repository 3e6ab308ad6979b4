/*
 * Immutable holder for a server address, a subscription id and a client type, all set once in the
 * constructor and only read afterwards.
 */
using System;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.Server
{
	internal class LockedSeverLicense
	{
		public LockedSeverLicense(Uri url, Guid subscriptionId, LicensingService.ClientType clientType)
		{
			Url = url;
			SubscriptionId = subscriptionId;
			ClientType = clientType;
		}

		public Uri Url { get; }

		public Guid SubscriptionId { get; }

		public LicensingService.ClientType ClientType { get; }
	}
}
