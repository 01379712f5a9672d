/*
 * Ribbon whose back and forward buttons drive the WinForms WebBrowser hosted in the given
 * BrowserScreen. The buttons bind to BrowserBackCommand and BrowserForwardCommand, which call
 * GoBack or GoForward and are enabled from CanGoBack and CanGoForward. Each Navigated event
 * re-raises CanExecuteChanged so the buttons re-query those flags.
 */
using System.Windows.Forms;
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Windows.Input;
using Infragistics.Windows.Ribbon;

namespace BelneLia.LanroVex.Modules.StartPage
{
    public partial class BrowserRibbon : XamRibbon
    {
        private WebBrowser browser;
        private DelegateCommand<object> _BrowserBackCommand;
        private DelegateCommand<object> _BrowserForwardCommand;

        public BrowserRibbon(BrowserScreen _browserScreen)
        {
            InitializeComponent();
            // Making the ribbon and both buttons use this object as their DataContext lets their
            // bindings find the command properties on this class.
            this.DataContext = this;
            this.buttonBrowserBack.DataContext = this;
            this.buttonBrowserForward.DataContext = this;

            // The host's child must be a WebBrowser, or the cast throws InvalidCastException.
            browser = (WebBrowser)_browserScreen.WebBrowser.theWindowsFormsHost.Child;
            browser.Navigated += new WebBrowserNavigatedEventHandler(browser_Navigated);
        }

        void browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            _BrowserBackCommand.RaiseCanExecuteChanged();
            _BrowserForwardCommand.RaiseCanExecuteChanged();
        }
        #region BrowserBackCommand

        public ICommand BrowserBackCommand
        {
            get
            {
                // Created on first read, so the binding and the Navigated handler then share this
                // one instance.
                if (null == _BrowserBackCommand)
                {
                    _BrowserBackCommand = new DelegateCommand<object>(ExecuteBrowserBackCommand, CanExecuteBrowserBackCommand);
                }

                return _BrowserBackCommand;
            }
        }

        private void ExecuteBrowserBackCommand(object arg)
        {
            browser.GoBack();

        }

        private bool CanExecuteBrowserBackCommand(object arg)
        {
            return browser.CanGoBack;

        }
        #endregion

        #region BrowserForwardCommand

        public ICommand BrowserForwardCommand
        {
            get
            {
                if (null == _BrowserForwardCommand)
                {
                    _BrowserForwardCommand = new DelegateCommand<object>(ExecuteBrowserForwardCommand, CanExecuteBrowserForwardCommand);
                }

                return _BrowserForwardCommand;
            }
        }

        private void ExecuteBrowserForwardCommand(object arg)
        {
            browser.GoForward();
        }

        private bool CanExecuteBrowserForwardCommand(object arg)
        {
            return browser.CanGoForward;
        }
        #endregion
    }
}
