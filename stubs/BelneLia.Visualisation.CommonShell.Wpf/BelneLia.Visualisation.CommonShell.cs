// Stand-in for the maker's CommonShell (BelneLia.Visualisation.CommonShell): the shell bootstrapper,
// the shell application and main window, screens and the screen factory catalog, with the base
// members the program derives from and calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Unity;

namespace BelneLia.Visualisation.CommonShell
{
    /// <summary>
    /// The Unity bootstrapper of a CommonShell program: registers the shell services where the
    /// program has not, and shows the shell application's main window on request.
    /// </summary>
    public abstract partial class CommonShellBootstrapper : UnityBootstrapper
    {
        protected override void ConfigureContainer()
        {
            RegisterTypeIfMissing(typeof(IScreenFactoryCatalog), typeof(ScreenFactoryCatalog), true);
            base.ConfigureContainer();
        }

        /// <summary>The shell window comes from the shell application when it is shown, not at start.</summary>
        protected override object CreateShell()
        {
            return null;
        }

        /// <summary>Creates the shell application's main window, makes it the program's main window and shows it.</summary>
        public void ShowMainWindow()
        {
            var window = Container.Resolve<IShellApplication>().CreateMainWindow();
            if (Application.Current != null)
                Application.Current.MainWindow = window;
            window.Show();
        }
    }

    public partial interface IShellApplication
    {
        IShellMainWindow ActiveWindow { get; }
        IEnumerable<IShellMainWindow> MainWindows { get; }
        Window CreateMainWindow();
    }

    /// <summary>The screens' layout saved for a navigation group.</summary>
    public partial class ShellWorkspace
    {
        public string NavigationGroupToSelect { get; set; }
    }

    /// <summary>The shell's saved settings: the current workspace and one per navigation group.</summary>
    public partial class CommonShellSettings
    {
        private List<ShellWorkspace> _navigatorGroupWorkspaces = new List<ShellWorkspace>();

        public ShellWorkspace CurrentWorkspace { get; set; }

        public List<ShellWorkspace> NavigatorGroupWorkspaces
        {
            get { return _navigatorGroupWorkspaces; }
            set { _navigatorGroupWorkspaces = value; }
        }
    }

    /// <summary>One navigation group of the shell's navigator bar.</summary>
    public partial class NavigatorView : UserControl
    {
        public ShellWorkspace DefaultWorkspace { get; set; }
    }

    /// <summary>The shell's navigator bar with its navigation groups.</summary>
    public partial class NavigatorBar : Control
    {
        private readonly System.Collections.ObjectModel.ObservableCollection<NavigatorView> _navigatorViews = new System.Collections.ObjectModel.ObservableCollection<NavigatorView>();

        public System.Collections.ObjectModel.ObservableCollection<NavigatorView> NavigatorViews
        {
            get { return _navigatorViews; }
        }
    }

    public partial class SelectedNavigationGroupChangingEventArgs : CancelEventArgs
    {
        public bool IsFromScreenSynchronization { get; set; }
    }

    public partial class RestoringScreenLayoutFromWorkspaceEventArgs : CancelEventArgs
    {
        public ShellWorkspace Workspace { get; set; }
    }

    /// <summary>Creates the program's main windows (of ShellMainWindowType) and tracks the active one.</summary>
    public abstract partial class CommonShellApplication : IShellApplication
    {
        private readonly List<IShellMainWindow> _mainWindows = new List<IShellMainWindow>();

        protected CommonShellApplication(IUnityContainer container)
        {
            Container = container;
        }

        protected IUnityContainer Container { get; private set; }

        protected abstract Type ShellMainWindowType { get; }

        public IShellMainWindow ActiveWindow { get; private set; }

        public IEnumerable<IShellMainWindow> MainWindows
        {
            get { return _mainWindows.ToList(); }
        }

        /// <summary>Builds a main window through the container; it becomes the active window and the container's IShellMainWindow.</summary>
        public Window CreateMainWindow()
        {
            var window = (Window)Container.Resolve(ShellMainWindowType);
            var shellWindow = window as IShellMainWindow;
            var commonShellWindow = window as CommonShellWindow;
            if (commonShellWindow != null)
                commonShellWindow.Application = this;
            if (shellWindow != null)
            {
                _mainWindows.Add(shellWindow);
                ActiveWindow = shellWindow;
                Container.RegisterInstance<IShellMainWindow>(shellWindow, new ExternallyControlledLifetimeManager());
            }
            window.Activated += OnShellMainWindowActivated;
            window.Closed += OnShellMainWindowClosed;
            return window;
        }

        protected virtual void OnShellMainWindowActivated(object sender, EventArgs e)
        {
            var window = sender as IShellMainWindow;
            if (window != null)
                ActiveWindow = window;
        }

        protected virtual void OnShellMainWindowClosed(object sender, EventArgs e)
        {
            var window = sender as IShellMainWindow;
            _mainWindows.Remove(window);
            if (ActiveWindow == window)
                ActiveWindow = _mainWindows.LastOrDefault();
        }

        public virtual void RestoreShellSettings(CommonShellSettings settings)
        {
        }
    }

    public partial interface IShellMainWindow
    {
        ScreenContentControl ActiveScreen { get; }
        ScreenContentControl ActiveDocumentScreen { get; }
        IEventAggregator EventAggregator { get; }
        IEnumerable<ScreenContentControl> SelectScreens(Func<ScreenContentControl, bool> predicate);
    }

    /// <summary>The shell's main window: its container, application and open screens.</summary>
    public partial class CommonShellWindow : Window, IShellMainWindow
    {
        private readonly List<ScreenContentControl> _screens = new List<ScreenContentControl>();
        private ScreenContentControl _activeDocumentScreen;
        private bool _loaded;

        public CommonShellWindow()
        {
            Loaded += (sender, e) =>
            {
                if (_loaded)
                    return;
                _loaded = true;
                OnFirstLoad();
            };
        }

        [Dependency]
        public IUnityContainer Container { get; set; }

        public IShellApplication Application { get; set; }

        public IEventAggregator EventAggregator
        {
            get { return Container.Resolve<IEventAggregator>(); }
        }

        public ScreenContentControl ActiveScreen { get; protected set; }

        public ScreenContentControl ActiveDocumentScreen
        {
            get { return _activeDocumentScreen; }
            protected set
            {
                var old = _activeDocumentScreen;
                _activeDocumentScreen = value;
                ActiveScreen = value;
                if (old != value)
                    OnActiveDocumentScreenChanged(old, value);
            }
        }

        public IEnumerable<ScreenContentControl> SelectScreens(Func<ScreenContentControl, bool> predicate)
        {
            return _screens.Where(predicate).ToList();
        }

        protected virtual void OnFirstLoad()
        {
        }

        protected virtual void OnActiveDocumentScreenChanged(ScreenContentControl oldScreen, ScreenContentControl newScreen)
        {
        }

        /// <summary>Adds a screen to the window's screens and makes it the active document screen.</summary>
        protected void AddScreen(ScreenContentControl screen)
        {
            _screens.Add(screen);
            ActiveDocumentScreen = screen;
        }

        /// <summary>Asks the screen whether it may close, closes it and drops it from the window's screens.</summary>
        public bool CloseScreen(ScreenContentControl screen)
        {
            var args = new CancelEventArgs();
            screen.RaiseClosing(args);
            if (args.Cancel)
                return false;
            _screens.Remove(screen);
            if (ActiveDocumentScreen == screen)
                ActiveDocumentScreen = _screens.LastOrDefault();
            screen.RaiseClosed(EventArgs.Empty);
            OnScreenClosed(screen);
            return true;
        }

        protected virtual void OnScreenClosed(ScreenContentControl screen)
        {
        }

        public NavigatorBar NavigatorBar { get; protected set; }

        protected virtual void OnSelectedNavigationGroupChanging(SelectedNavigationGroupChangingEventArgs args)
        {
        }

        protected virtual void OnSelectedNavigationGroupChanged(NavigatorView oldGroup, NavigatorView newGroup)
        {
        }

        protected virtual void OnRestoringScreenLayoutFromWorkspace(RestoringScreenLayoutFromWorkspaceEventArgs eventArgs)
        {
        }

        public virtual bool CanSynchronizeNavigationBar()
        {
            return true;
        }

        protected virtual void CustomizeRibbonPostTabContent(StackPanel panel)
        {
        }

        protected virtual void SaveQATCustomization()
        {
        }
    }

    public partial class ScreenSubject
    {
        public virtual bool SatisfiesScreenRequirements(ScreenSubject screenSubject)
        {
            return Equals(screenSubject);
        }
    }

    public partial class ScreenState
    {
    }

    /// <summary>The content of one screen of the shell, with its subject, zoom, print and close hooks.</summary>
    public partial class ScreenContentControl : UserControl
    {
        private ICommand _zoomInCommand;
        private ICommand _zoomOutCommand;
        private double _zoom = 1.0;
        private bool _isActive;

        public IUnityContainer UnityContainer { get; protected set; }

        public ScreenSubject ScreenSubject { get; protected set; }

        public string ScreenFactoryKey { get; set; }

        public event EventHandler<CancelEventArgs> Closing;

        public event EventHandler Closed;

        public virtual void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            UnityContainer = container;
            ScreenSubject = screenSubject;
        }

        public virtual ScreenState SaveState()
        {
            return null;
        }

        public virtual bool SatisfiesScreenRequirements(string screenFactoryKey, ScreenSubject screenSubject)
        {
            return screenFactoryKey == ScreenFactoryKey && ScreenSubject != null && ScreenSubject.SatisfiesScreenRequirements(screenSubject);
        }

        public virtual bool CanReplaceScreen()
        {
            return false;
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                var old = _isActive;
                _isActive = value;
                if (old != value)
                    OnIsActiveChanged(old, value);
            }
        }

        protected virtual void OnIsActiveChanged(bool oldValue, bool newValue)
        {
        }

        public double Zoom
        {
            get { return _zoom; }
            set
            {
                var old = _zoom;
                _zoom = value;
                if (old != value)
                    OnZoomChanged(old, value);
            }
        }

        protected virtual void OnZoomChanged(double oldValue, double newValue)
        {
        }

        public ICommand ZoomInCommand
        {
            get { return _zoomInCommand ?? (_zoomInCommand = new DelegateCommand<object>(o => ExecuteZoomInCommand(), o => CanExecuteZoomInCommand())); }
        }

        public ICommand ZoomOutCommand
        {
            get { return _zoomOutCommand ?? (_zoomOutCommand = new DelegateCommand<object>(o => ExecuteZoomOutCommand(), o => CanExecuteZoomOutCommand())); }
        }

        protected virtual bool CanExecuteZoomInCommand()
        {
            return false;
        }

        protected virtual bool CanExecuteZoomOutCommand()
        {
            return false;
        }

        protected virtual void ExecuteZoomInCommand()
        {
        }

        protected virtual void ExecuteZoomOutCommand()
        {
        }

        public virtual IEnumerable<int> ListZoomDialogPercentages()
        {
            return Enumerable.Empty<int>();
        }

        public virtual bool CanPrint
        {
            get { return false; }
        }

        public virtual bool CanPrintPreview
        {
            get { return false; }
        }

        public virtual bool DoCustomPrint()
        {
            return false;
        }

        public virtual bool DoCustomPrintPreview()
        {
            return false;
        }

        public virtual bool DoCustomPrintSetup()
        {
            return false;
        }

        public virtual IEnumerable<FrameworkElement> GeneratePrintPages(Size availablePrintSize)
        {
            return Enumerable.Empty<FrameworkElement>();
        }

        internal void RaiseClosing(CancelEventArgs args)
        {
            OnClosing(args);
        }

        internal void RaiseClosed(EventArgs args)
        {
            OnClosed(args);
        }

        protected virtual void OnClosing(CancelEventArgs args)
        {
            var handler = Closing;
            if (handler != null)
                handler(this, args);
        }

        protected virtual void OnClosed(EventArgs args)
        {
            var handler = Closed;
            if (handler != null)
                handler(this, args);
        }
    }

    /// <summary>A screen shown in the shell's document area.</summary>
    public partial class ScreenDocumentControl : ScreenContentControl
    {
    }

    public partial interface IScreenFactory
    {
        string Key { get; }
        ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState);
    }

    /// <summary>A screen factory that calls the given function.</summary>
    public partial class DelegateScreenFactory : IScreenFactory
    {
        private readonly Func<IUnityContainer, ScreenSubject, ScreenState, ScreenContentControl> _createScreen;

        public DelegateScreenFactory(string key, Func<IUnityContainer, ScreenSubject, ScreenState, ScreenContentControl> createScreenFunction)
        {
            if (createScreenFunction == null)
                throw new ArgumentNullException("createScreenFunction");
            Key = key;
            _createScreen = createScreenFunction;
        }

        public string Key { get; private set; }

        public ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            return _createScreen(container, screenSubject, screenState);
        }
    }

    public partial interface IScreenFactoryCatalog
    {
        ScreenContentControl CreateScreen(IUnityContainer container, string screenKey, ScreenSubject screenSubject, ScreenState screenState);
        IScreenFactory FindScreenFactory(string key);
        void RegisterScreenFactory(string key, Type screenType);
        void RegisterScreenFactory(string key, Func<IUnityContainer, ScreenSubject, ScreenState, ScreenContentControl> createScreenFunction);
        void RegisterScreenFactory(IScreenFactory factory);
    }

    /// <summary>The screen factories by key; creating a screen asks the factory of its key.</summary>
    public partial class ScreenFactoryCatalog : IScreenFactoryCatalog
    {
        private readonly Dictionary<string, IScreenFactory> _factories = new Dictionary<string, IScreenFactory>();

        public ScreenContentControl CreateScreen(IUnityContainer container, string screenKey, ScreenSubject screenSubject, ScreenState screenState)
        {
            var factory = FindScreenFactory(screenKey);
            if (factory == null)
                return null;
            var screen = factory.CreateScreen(container, screenSubject, screenState);
            if (screen != null)
                screen.ScreenFactoryKey = screenKey;
            return screen;
        }

        public IScreenFactory FindScreenFactory(string key)
        {
            IScreenFactory factory;
            return key != null && _factories.TryGetValue(key, out factory) ? factory : null;
        }

        /// <summary>The screen is built through the container, then initialized with its subject and state.</summary>
        public void RegisterScreenFactory(string key, Type screenType)
        {
            RegisterScreenFactory(key, (container, subject, state) =>
            {
                var screen = (ScreenContentControl)container.Resolve(screenType);
                screen.InitializeScreen(container, subject, state);
                return screen;
            });
        }

        public void RegisterScreenFactory(string key, Func<IUnityContainer, ScreenSubject, ScreenState, ScreenContentControl> createScreenFunction)
        {
            RegisterScreenFactory(new DelegateScreenFactory(key, createScreenFunction));
        }

        public void RegisterScreenFactory(IScreenFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException("factory");
            _factories[factory.Key] = factory;
        }
    }
}

namespace BelneLia.Visualisation.CommonShell
{
    public partial class ScreenState
    {
        public bool IsRestoreFromSavedLayout { get; set; }
    }

    /// <summary>A subject that is a plain string.</summary>
    public partial class StringScreenSubject : ScreenSubject
    {
        public string subject { get; set; }
    }

    /// <summary>An event that can be published on the UI thread from any thread.</summary>
    public partial class RoutedCompositePresentationEvent<TPayload> : Microsoft.Practices.Composite.Presentation.Events.CompositePresentationEvent<TPayload>
    {
        public void DispatcherPublish(TPayload payload)
        {
            Application application = Application.Current;
            if (application != null && !application.Dispatcher.CheckAccess())
                application.Dispatcher.Invoke(new Action(() => Publish(payload)));
            else
                Publish(payload);
        }
    }
}

namespace BelneLia.Visualisation.CommonShell
{
    /// <summary>A module's addition to the shell's ribbon, registered by name in the container.</summary>
    public partial interface IShellRibbonAddIn
    {
        void AddContentToRibbon(IShellMainWindow window, Infragistics.Windows.Ribbon.XamRibbon ribbon);
    }
}

namespace BelneLia.Visualisation.CommonShell
{
    using Infragistics.Windows.Ribbon;

    public partial class CommonShellWindow
    {
        /// <summary>The quick access toolbar placeholder of a ribbon tool; the base knows none.</summary>
        protected virtual QatPlaceholderTool GetQATToolPlaceholderFromToolId(string toolId)
        {
            return null;
        }
    }
}
