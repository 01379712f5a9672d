namespace BelneLia.LanroVex.Modules.StartPage
{
    using System;
    using BelneLia.Visualisation.CommonShell;

    /// <summary>
    /// The subject of a browser screen: the address to show, the tab title, and whether script
    /// errors of the page are suppressed.
    /// </summary>
    public class BrowserScreenSubject : ScreenSubject
    {
        #region Public Properties
        public Uri Uri { get; set; }

        public string Title { get; set; }

        public bool IsSuppressed { get; set; }
        #endregion
    }
}
