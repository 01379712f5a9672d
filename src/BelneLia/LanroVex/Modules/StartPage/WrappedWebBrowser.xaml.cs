/*
 * A WPF user control that hosts a WinForms WebBrowser inside the WindowsFormsHost declared in its
 * XAML. The browser is only taken from the host on the host's first Loaded event. That event
 * applies the stored Source and script setting, hooks navigation, title, download and context-menu
 * handlers, and raises browserLoaded. Until then WB is null, so Source only stores the Uri and the
 * back and forward commands stay disabled. New-window requests are cancelled and sent to the
 * ancestor ValvoTecWindow to open as a tab. Disposal releases the browser and its host.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows;
using ValvoTec;

using System.Windows.Forms;

namespace BelneLia.LanroVex.Modules.StartPage
{
    /// <summary>
    /// Interaction logic for WrappedWebBrowser.xaml
    /// </summary>
    public partial class WrappedWebBrowser : System.Windows.Controls.UserControl, IDisposable
    {
        #region Properties

        /// <summary>
        /// Set to None by the constructor, then to Navigating, Navigated and LoadCompleted by the
        /// browser event handlers; nothing else writes it.
        /// </summary>
        public LoadingStatus Status { get; private set;}
        public string Title { get; private set;}

        private Uri _Source;
        public Uri Source
        {
            get { return _Source; }
            set
            {
                // Assigned to the browser only once WB exists; before that, the stored Uri is
                // applied when the host first loads.
                if (value != _Source || value.ToString() != _Source.ToString())
                {
                    _Source = value;
                    if (WB != null)
                    {
                        WB.Url = _Source;
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to true and is copied to the browser only on the first host Loaded event, so
        /// later changes do not reach an already loaded browser.
        /// </summary>
        private bool _scriptErrorsSuppressed = true;
        //
        // Summary:
        //     Gets or sets a System.Boolean indicating whether script errors are suppressed.
        public bool ScriptErrorsSuppressed
        {
            get { return _scriptErrorsSuppressed; }
            set { _scriptErrorsSuppressed = value; }
        }

        public System.Windows.Forms.WebBrowser WB { get; private set; }


        #endregion Properties

        #region events

        /// <summary>
        /// Raised once, after all browser handlers are attached, with this control as the argument.
        /// </summary>
        public event WrappedWebBrowserLoadedEventHandler browserLoaded;

        #endregion

        #region Data members

        /// <summary>
        /// WPF can raise Loaded more than once; this flag makes later Loaded events return at once,
        /// so handlers are not attached twice.
        /// </summary>
        private bool hasLoadedInTab = false;
        /// <summary>
        /// Makes Dispose(bool) run its cleanup at most once.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Initialize

        public WrappedWebBrowser()
        {
            InitializeComponent();
            Status = LoadingStatus.None;
        }

        #endregion Initialize

        #region Event handlers

        private void WindowsFormsHost_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (hasLoadedInTab)
            {
                return;
            }
            System.Windows.Forms.Integration.WindowsFormsHost winFormsHost = sender as System.Windows.Forms.Integration.WindowsFormsHost;
            // The XAML host's child is expected to be the WebBrowser; all later browser access
            // goes through WB.
            this.WB = winFormsHost.Child as System.Windows.Forms.WebBrowser;

            this.WB.Url = Source;
            this.WB.ScriptErrorsSuppressed = _scriptErrorsSuppressed;

            if (WB != null)
            {
                WB.FileDownload += new System.EventHandler(WB_FileDownload);
                WB.Navigating += new WebBrowserNavigatingEventHandler(WB_Navigating);
                // On each completed document, the context-menu handler is attached to the page and
                // to every frame. Access to a frame can throw UnauthorizedAccessException, which
                // is swallowed so the remaining frames still get the handler.
                WB.DocumentCompleted += ((o1, e1) =>
                {
                    Status = LoadingStatus.LoadCompleted;
                    if (WB.Document != null)
                    {
                        WB.Document.ContextMenuShowing += Document_ContextMenuShowing;

                        if (WB.Document.Window != null && WB.Document.Window.Frames != null)
                        {
                            for (int i = 0; i < WB.Document.Window.Frames.Count; i++)
                            {
                                try
                                {
                                    WB.Document.Window.Frames[i].Document.ContextMenuShowing += Document_ContextMenuShowing;
                                }
                                catch (UnauthorizedAccessException)
                                {
                                }
                                //To handle mouse context menu inside iframe
                            }
                        }
                    }
                });
                WB.DocumentTitleChanged += ((o1, e1) =>
                {
                    Title = WB.Document.Title;
                });
                // A second Navigating subscription alongside WB_Navigating; this one records the
                // status.
                WB.Navigating += ((o1, e1) =>
                {
                    Status = LoadingStatus.Navigating;
                });
                WB.Navigated += ((o1, e1) =>
                {
                    Status = LoadingStatus.Navigated;
                });
            }

            hasLoadedInTab = true;
            if (browserLoaded != null)
            {
                browserLoaded(this);
            }
        }

        private void WB_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
        }

        private void WB_FileDownload(object sender, EventArgs e)
        {
            if (WB.Document != null)
            {
                // Attached when a download starts, so that script errors from the document's
                // window are marked handled by Window_Error.
                WB.Document.Window.Error += Window_Error;
            }
        }

        private void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            // Marking the error handled stops the browser from showing its own script error
            // report.
            e.Handled = true;
        }

        private void Document_ContextMenuShowing(object sender, HtmlElementEventArgs e)
        {
            // Any context-menu request from the page or a frame opens the context menu of the bg
            // element.
            bg.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// When a user middle clicked on a hyperlink, this method is executed.
        /// It checks to see if there is an HTML element where the user clicked.
        /// Then it checks to see if the element that was clicked is a hyperlink.
        /// It opens all the hyperlinks as a new tab within the APWN application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebBrowser_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Uri href = null;
            // First tries the active element's href as an absolute Uri; if that throws, falls back
            // to the browser's status text, leaving href null if that is not absolute either.
            string hrefStr = WB.Document.ActiveElement.GetAttribute("href");
            try
            {
                href = new Uri(hrefStr);
            }
            catch (Exception)
            {
                Uri.TryCreate(WB.StatusText, UriKind.Absolute, out href);
            }

            // Walks up the visual tree to find the hosting ValvoTecWindow, which opens the link as
            // a new tab.
            ValvoTecWindow valvoTecWindow = Infragistics.Windows.Utilities.GetAncestorFromType(this, typeof(ValvoTecWindow), false) as ValvoTecWindow;

            if (valvoTecWindow != null && href != null)
            {
                try
                {
                    // Any failure while opening is swallowed, so a bad link does not escape the
                    // event handler.
                    valvoTecWindow.OpenUri(href.AbsoluteUri, true);
                }
                catch (Exception)
                {
                }
            }
            // Always cancelled, so the browser never opens its own window, even when no link or
            // window was found.
            e.Cancel = true;
        }

        void BrowseBack_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // False while WB is null, which keeps the command disabled before the host has loaded.
            e.CanExecute = (WB != null && WB.CanGoBack);
        }

        void BrowseBack_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            WB.GoBack();
        }

        void BrowseForward_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same rule as back: disabled until the browser exists and has forward history.
            e.CanExecute = (WB != null && WB.CanGoForward);
        }

        void BrowseForward_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            WB.GoForward();
        }

        #endregion Event handlers

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);  //to prevent the finalizer to execute
        }

        /// <summary>
        /// With disposing true it disposes the browser, detaches it from the host and disposes the
        /// host; the finalizer passes false, which only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool diposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                if (diposing)
                {
                    if (WB != null)
                    {
                        WB.Dispose();
                    }
                    // The host's child is cleared before the host is disposed, so the host no
                    // longer holds the browser when it is disposed.
                    theWindowsFormsHost.Child = null;
                    theWindowsFormsHost.Dispose();
                }

            }
        }

        ~WrappedWebBrowser()
        {
            //finalizers are executed when everything else fails.
            Dispose(false);
        }
        #endregion
    }


}
