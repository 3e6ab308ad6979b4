namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core
{
    /// <summary>
    /// Decides which license options may be granted at all.
    /// </summary>
    public interface ILicenseOptionFilter
    {
        /// <summary>
        /// Tells whether the option may be granted.
        /// </summary>
        bool AllowOption(string option);
    }
}
