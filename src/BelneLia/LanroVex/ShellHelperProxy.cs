using BelneLia.HtmlHelp.HelpInfrastructure;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex
{
    public static class ShellHelperProxy
    {
        /// <summary>
        /// Display The Help Topic  Pae
        /// </summary>
        /// <param name="url">The url specifies the target page to display in the Help window</param>
        public static void HtmlHelpDisplayTargetUrl(IUnityContainer container, string url)
        {

            // The container must already have an IEventAggregator. Navigation is published as an
            // event, so this call does not wait for the help window.
            container.Resolve<IEventAggregator>().GetEvent<HtmlHelpViewerNavigatingEvent>()
                .Publish(new HtmlHelpViewerNavigatingEventArgs(url));
        }
    }
}
