namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Handles
{
    /// <summary>
    /// The handle of an option that could not be consumed; it is never valid.
    /// </summary>
    public class InvalidLicenseOptionHandle : ILicenseOptionHandle
    {
        #region Implementation of ILicenseOptionHandle

        /// <inheritdoc />
        public bool IsValid()
        {
            return false;
        }

        /// <inheritdoc />
        public bool IsReleased()
        {
            return true;
        }

        /// <inheritdoc />
        public void Dispose()
        {
        }

        #endregion
    }
}
