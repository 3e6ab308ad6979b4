// Stand-in for the licence service behind server-based licensing (an outside product, not available here).
// The stand-in never locks a licence: its sign-in window never ends with true.

namespace LicensingService
{
    /// <summary>
    /// The PiWeb client a licence is taken for.
    /// </summary>
    public enum ClientType
    {
        /// <summary>
        /// PiWeb Planner.
        /// </summary>
        PiWebPlanner,

        /// <summary>
        /// PiWeb Reporter.
        /// </summary>
        PiWebReporter,

        /// <summary>
        /// PiWeb Monitor.
        /// </summary>
        PiWebMonitor
    }
}
