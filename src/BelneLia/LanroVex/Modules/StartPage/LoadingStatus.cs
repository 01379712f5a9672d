/*
 * Loaded-event handler signature for a wrapped web browser, plus its load progress states.
 */
namespace BelneLia.LanroVex.Modules.StartPage
{
    public delegate void WrappedWebBrowserLoadedEventHandler(object sender);

    public enum LoadingStatus
    {
        None,
        Navigating,
        Navigated,
        LoadCompleted
    }
}
