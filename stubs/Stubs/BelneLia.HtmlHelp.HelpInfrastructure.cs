// Stand-in for the maker's help viewer infrastructure (BelneLia.HtmlHelp.HelpInfrastructure): the
// event that asks the help window to show a page.
using System;
using Microsoft.Practices.Composite.Presentation.Events;

namespace BelneLia.HtmlHelp.HelpInfrastructure
{
    public partial class HtmlHelpViewerNavigatingEvent : CompositePresentationEvent<HtmlHelpViewerNavigatingEventArgs>
    {
    }

    public partial class HtmlHelpViewerNavigatingEventArgs : EventArgs
    {
        public HtmlHelpViewerNavigatingEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }
}
