// Stand-in for the licence service behind server-based licensing (an outside product, not available here).
// The stand-in never locks a licence: its sign-in window never ends with true.

namespace Connection.Models.Login.RequestHandlers
{
    /// <summary>
    /// A login request handler that answers no login request.
    /// </summary>
    public sealed class EmptyLoginRequestHandler
    {
        #region construction and destruction

        private EmptyLoginRequestHandler()
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// The one instance.
        /// </summary>
        public static EmptyLoginRequestHandler Instance { get; } = new EmptyLoginRequestHandler();

        #endregion
    }
}
