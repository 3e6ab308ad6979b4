// Stand-in for the licence service behind server-based licensing (an outside product, not available here).
// The stand-in never locks a licence: its sign-in window never ends with true.

using System;
using System.Threading.Tasks;
using Connection.Models.Login.RequestHandlers;

namespace LicensingService
{
    /// <summary>
    /// Takes and gives back the licences of one PiWeb client at a licence server.
    /// </summary>
    public class LicenseService
    {
        #region construction and destruction

        /// <summary>
        /// Creates a licence service for the given client.
        /// </summary>
        /// <param name="clientType">The client the licences are for.</param>
        public LicenseService(ClientType clientType)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Gives back the licence held for the subscription at the server. The stand-in never holds a
        /// licence, so there is nothing to give back: the returned task is already complete.
        /// </summary>
        /// <param name="url">The address of the licence server.</param>
        /// <param name="subscriptionId">The subscription the licence belongs to.</param>
        /// <param name="loginRequestHandler">Answers the server's login requests.</param>
        /// <returns>A task that completes when the licence is given back.</returns>
        public Task ReleaseLicenseAsync(Uri url, Guid subscriptionId, EmptyLoginRequestHandler loginRequestHandler)
        {
            return Task.CompletedTask;
        }

        #endregion
    }
}
