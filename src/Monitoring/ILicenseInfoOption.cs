/*
 * Describes a user-facing license action with display text, visibility and an execute guarded by
 * CanExecute.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Monitoring
{
    public interface ILicenseInfoOption
    {
        string Text { get; }

        bool IsVisible { get; }

        void Execute();

        bool CanExecute();
    }
}
