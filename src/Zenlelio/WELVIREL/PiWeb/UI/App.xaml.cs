namespace Zenlelio.WELVIREL.PiWeb.UI
{
    public partial class App
    {
    }
}
