namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core
{
    /// <summary>
    /// Properties a provider gives the licenses it creates.
    /// </summary>
    public class LicenseProperties
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="licensee">The name the licenses are registered for.</param>
        public LicenseProperties(string licensee)
        {
            Licensee = licensee;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The name the licenses are registered for.
        /// </summary>
        public string Licensee { get; }

        #endregion
    }
}
