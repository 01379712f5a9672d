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
    using System.Collections.ObjectModel;
    using System.Windows.Media;
    using System.ComponentModel;
    using Infragistics.Windows.Ribbon;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Microsoft.Practices.Composite.Presentation.Events;
    using System.Collections.Generic;
    using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;
    using System.Windows.Controls;

    /// <summary>
    /// The Unity bootstrapper of a CommonShell program: registers the shell services where the
    /// program has not, and shows the shell application's main window on request.
    /// </summary>
    public abstract partial class CommonShellBootstrapper : UnityBootstrapper
    {
        protected override void ConfigureContainer()
        {
            RegisterTypeIfMissing(typeof(IScreenFactoryCatalog), typeof(ScreenFactoryCatalog), true);
            RegisterTypeIfMissing(typeof(ICommonShellViewRegistry), typeof(CommonShellViewRegistry), true);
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

        private readonly List<WorkspaceScreenData> _screens = new List<WorkspaceScreenData>();

        /// <summary>The saved layout text of the workspace; kept as set.</summary>
        public string Layout { get; set; }

        /// <summary>The saved screens of the workspace.</summary>
        public List<WorkspaceScreenData> Screens { get { return _screens; } }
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

    /// <summary>One navigation group of the shell's navigator bar; selecting it asks its bar to open it.</summary>
    public partial class NavigatorView : UserControl
    {
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(NavigatorView),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((NavigatorView)d).OnIsSelectedChanged((bool)e.NewValue)));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>The bar that holds the view.</summary>
        internal NavigatorBar Owner { get; set; }

        private void OnIsSelectedChanged(bool isSelected)
        {
            if (Owner != null)
                Owner.OnViewIsSelectedChanged(this, isSelected);
        }

        public ShellWorkspace DefaultWorkspace { get; set; }

        public string Key { get; set; }

        public object Header { get; set; }

        public bool IsFavoritesAllowed { get; set; }

        public ImageSource SmallImage { get; set; }

        public ImageSource LargeImage { get; set; }
    }

    public partial class NavigatorViewCollection : System.Collections.ObjectModel.ObservableCollection<NavigatorView> { }

    /// <summary>
    /// The shell's navigator bar: its template holds an outlook bar (PART_OutlookBar) with a group
    /// for each navigator view. Selecting a view asks the window (SelectedGroupChanging, which may
    /// cancel), then deselects the others and tells the window (SelectedGroupChanged).
    /// </summary>
    public partial class NavigatorBar : Control
    {
        private readonly NavigatorViewCollection _navigatorViews = new NavigatorViewCollection();

        private static readonly DependencyPropertyKey SelectedGroupPropertyKey =
            DependencyProperty.RegisterReadOnly("SelectedGroup", typeof(NavigatorView), typeof(NavigatorBar), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedGroupProperty = SelectedGroupPropertyKey.DependencyProperty;

        public NavigatorBar()
        {
            Template = new ControlTemplate(typeof(NavigatorBar)) { VisualTree = new FrameworkElementFactory(typeof(Infragistics.Windows.OutlookBar.XamOutlookBar), "PART_OutlookBar") };
            _navigatorViews.CollectionChanged += (sender, e) =>
            {
                foreach (NavigatorView view in e.NewItems ?? new NavigatorView[0])
                    view.Owner = this;
                AddOutlookBarGroups();
            };
        }

        public NavigatorViewCollection NavigatorViews
        {
            get { return _navigatorViews; }
        }

        /// <summary>The navigator view whose group is open.</summary>
        public NavigatorView SelectedGroup
        {
            get { return (NavigatorView)GetValue(SelectedGroupProperty); }
        }

        internal event EventHandler<SelectedNavigationGroupChangingEventArgs> SelectedGroupChanging;

        internal event Action<NavigatorView, NavigatorView> SelectedGroupChanged;

        internal void OnViewIsSelectedChanged(NavigatorView view, bool isSelected)
        {
            var oldGroup = SelectedGroup;
            if (!isSelected || oldGroup == view)
            {
                if (!isSelected && oldGroup == view)
                    SetValue(SelectedGroupPropertyKey, null);
                return;
            }
            var args = new SelectedNavigationGroupChangingEventArgs { NewGroup = view };
            if (SelectedGroupChanging != null)
                SelectedGroupChanging(this, args);
            if (args.Cancel)
            {
                view.IsSelected = false;
                return;
            }
            SetValue(SelectedGroupPropertyKey, view);
            foreach (var other in _navigatorViews.Where(other => other != view && other.IsSelected).ToList())
                other.IsSelected = false;
            if (SelectedGroupChanged != null)
                SelectedGroupChanged(oldGroup, view);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            AddOutlookBarGroups();
        }

        /// <summary>Each navigator view not yet in the outlook bar becomes a group of it, selected together with the view.</summary>
        private void AddOutlookBarGroups()
        {
            var outlookBar = Template.FindName("PART_OutlookBar", this) as Infragistics.Windows.OutlookBar.XamOutlookBar;
            if (outlookBar == null)
                return;
            foreach (var view in _navigatorViews.Where(view => !outlookBar.Groups.Any(group => group.Content == view)).ToList())
            {
                var group = new Infragistics.Windows.OutlookBar.OutlookBarGroup { Header = view.Header, Content = view };
                group.SetBinding(Infragistics.Windows.OutlookBar.OutlookBarGroup.IsSelectedProperty, new System.Windows.Data.Binding("IsSelected") { Source = view, Mode = System.Windows.Data.BindingMode.TwoWay });
                outlookBar.Groups.Add(group);
            }
        }

        /// <summary>The navigator view registered under a group key, or null.</summary>
        public NavigatorView GetNavigatorView(string key)
        {
            return System.Linq.Enumerable.FirstOrDefault(_navigatorViews, view => view.Key == key);
        }

        /// <summary>Tells the navigator services that saved settings are being restored; none are registered in the stand-in.</summary>
        public void NotifySettingsRestoringToNavigatorServices(CommonShellSettings settings) { }
    }

    public partial class SelectedNavigationGroupChangingEventArgs : CancelEventArgs
    {
        public bool IsFromScreenSynchronization { get; set; }

        /// <summary>The group the navigator is to open.</summary>
        public NavigatorView NewGroup { get; set; }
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

        public IList<IShellMainWindow> MainWindows
        {
            get { return _mainWindows.ToList(); }
        }

        IEnumerable<IShellMainWindow> IShellApplication.MainWindows
        {
            get { return MainWindows; }
        }

        /// <summary>
        /// Builds a main window in a child container of the application's; it becomes the active
        /// window and the container's IShellMainWindow and window of its type. The first window
        /// opens where, as large and in the state FirstWindowPos/Size/State say.
        /// </summary>
        public Window CreateMainWindow()
        {
            var window = (Window)Container.CreateChildContainer().Resolve(ShellMainWindowType);
            if (_mainWindows.Count == 0)
            {
                if (FirstWindowPos.HasValue)
                {
                    window.WindowStartupLocation = WindowStartupLocation.Manual;
                    window.Left = FirstWindowPos.Value.X;
                    window.Top = FirstWindowPos.Value.Y;
                }
                if (FirstWindowSize.HasValue)
                {
                    window.Width = FirstWindowSize.Value.Width;
                    window.Height = FirstWindowSize.Value.Height;
                }
                if (FirstWindowState.HasValue)
                    window.WindowState = FirstWindowState.Value;
            }
            var shellWindow = window as IShellMainWindow;
            var commonShellWindow = window as CommonShellWindow;
            if (commonShellWindow != null)
                commonShellWindow.Application = this;
            if (shellWindow != null)
            {
                _mainWindows.Add(shellWindow);
                ActiveWindow = shellWindow;
                Container.RegisterInstance<IShellMainWindow>(shellWindow, new ExternallyControlledLifetimeManager());
                Container.RegisterInstance(ShellMainWindowType, null, window, new ExternallyControlledLifetimeManager());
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

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Where, how large and in which state the first main window opens (no place or size: the default).</summary>
        protected Point? FirstWindowPos { get; set; }
        protected Size? FirstWindowSize { get; set; }
        protected WindowState? FirstWindowState { get; set; }

        /// <summary>The saved quick-access toolbar layout; kept as set.</summary>
        public object RibbonQATCustomization { get; set; }

        /// <summary>The root folder of the saved workspaces; none until one is loaded.</summary>
        public BelneLia.Visualisation.CommonShell.Infrastructure.Wpf.ShellWorkspaceFolder RootWorkspaceFolder { get; protected set; }
    }

    public partial interface IShellMainWindow
    {
        ScreenContentControl ActiveScreen { get; }

        ScreenContentControl ActiveDocumentScreen { get; }

        IEventAggregator EventAggregator { get; }

        IEnumerable<ScreenContentControl> SelectScreens(Func<ScreenContentControl, bool> predicate);

        ScreenContentControl ShowScreen(ShowScreenEventArgs args);

        IShellApplication Application { get; }

        void ShowStartupDialog(BelneLia.CommonShell.Controls.Startup.StartupDialogOptions options, bool activate);

        void CloseStartupDialog();
    }

    /// <summary>The host of the shell window's content, with the activation content shown beside the screens.</summary>
    public partial class ShellContentHost : ContentControl
    {
        public static readonly DependencyProperty ActivationContentProperty = DependencyProperty.Register("ActivationContent", typeof(object), typeof(ShellContentHost));

        public object ActivationContent
        {
            get { return GetValue(ActivationContentProperty); }
            set { SetValue(ActivationContentProperty, value); }
        }
    }

    /// <summary>The shell's main window: its container, application and open screens.</summary>
    public partial class CommonShellWindow : Window, IShellMainWindow
    {
        private readonly List<ScreenContentControl> _screens = new List<ScreenContentControl>();

        private ScreenContentControl _activeDocumentScreen;

        private bool _loaded;

        public CommonShellWindow()
        {
            _navigatorBar.SelectedGroupChanging += (sender, args) =>
            {
                args.IsFromScreenSynchronization = SynchronizingNavigationBarWithActiveScreen;
                OnSelectedNavigationGroupChanging(args);
            };
            _navigatorBar.SelectedGroupChanged += (oldGroup, newGroup) => OnSelectedNavigationGroupChanged(oldGroup, newGroup);
            ScreenManager = CreateDocumentArea();
            Loaded += (sender, e) =>
            {
                if (_loaded)
                    return;
                _loaded = true;
                // The ribbon's tools (the quick-access placeholders' visibility) bind to the window's members.
                if (Ribbon != null)
                    Ribbon.DataContext = this;
                if (Ribbon != null)
                    Ribbon.RibbonTabItemSelected += OnRibbonTabItemSelected;
                AddRegisteredNavigatorViews();
                AddRibbonAddIns();
                UpdateContextualTabGroups();
                UpdateContextualRibbons();
                OnFirstLoad();
                var postTabContent = new StackPanel { Orientation = Orientation.Horizontal };
                CustomizeRibbonPostTabContent(postTabContent);
                var contentHost = Content as CommonShellContentHost;
                if (contentHost != null)
                    contentHost.RibbonPostTabContent = postTabContent;
                if (InitialScreenDisplayAction != null)
                    InitialScreenDisplayAction();
            };
        }

        private IUnityContainer _container;

        /// <summary>The window's container; once it is set the window shows the screens that ShowScreenEvent asks for.</summary>
        [Dependency]
        public IUnityContainer Container
        {
            get { return _container; }
            set
            {
                _container = value;
                if (value != null)
                    EventAggregator.GetEvent<ShowScreenEvent>().Subscribe(OnShowScreenEvent);
            }
        }

        private void OnShowScreenEvent(ShowScreenEventArgs args)
        {
            ShowScreen(args);
        }

        /// <summary>
        /// Activates the open screen that satisfies the key and subject, or (when there is none, or a
        /// new tab is asked for) creates one through the screen factory catalog and shows it in the
        /// document area; null where no screen can be made. A screen asked for in a named pane
        /// takes the place of the screen that pane held.
        /// </summary>
        public ScreenContentControl ShowScreen(ShowScreenEventArgs args)
        {
            if (args == null)
                throw new ArgumentNullException("args");
            var screen = args.CreateNewTab ? null : _screens.FirstOrDefault(s => s.SatisfiesScreenRequirements(args.ScreenFactoryKey, args.ScreenSubject)
                && (args.PaneName == null || s.PaneName == args.PaneName));
            if (screen == null)
            {
                var paneScreen = args.PaneName == null ? null : FindNamedPaneScreen(args.PaneName);
                if (paneScreen != null && !CloseScreen(paneScreen))
                    return null;
                screen = Container.Resolve<IScreenFactoryCatalog>().CreateScreen(Container, args.ScreenFactoryKey, args.ScreenSubject, args.ScreenState);
                if (screen == null)
                    return null;
                screen.PaneName = args.PaneName;
                if (screen.NavigationGroupKey == null && args.ScreenSubject != null)
                    screen.NavigationGroupKey = args.ScreenSubject.NavigationGroupKey;
                AddScreen(screen);
            }
            else
                ActiveDocumentScreen = screen;
            return screen;
        }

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
                {
                    _documentTabs.SelectedItem = value == null ? null : _documentTabs.Items.OfType<TabItem>().FirstOrDefault(tab => tab.Tag == value);
                    foreach (var screenSite in _documentSites.Children.OfType<Border>())
                        screenSite.Visibility = screenSite.Child == value ? Visibility.Visible : Visibility.Collapsed;
                    if (old != null)
                    {
                        old.IsActive = false;
                        old.RequiredContextualTabs.CollectionChanged -= OnRequiredContextualTabsChanged;
                        ((System.Collections.Specialized.INotifyCollectionChanged)old.ContextualRibbons).CollectionChanged -= OnContextualRibbonsChanged;
                    }
                    if (value != null)
                    {
                        value.IsActive = true;
                        value.RequiredContextualTabs.CollectionChanged += OnRequiredContextualTabsChanged;
                        ((System.Collections.Specialized.INotifyCollectionChanged)value.ContextualRibbons).CollectionChanged += OnContextualRibbonsChanged;
                    }
                    UpdateContextualTabGroups();
                    UpdateContextualRibbons();
                    OnActiveDocumentScreenChanged(old, value);
                    if (Container != null)
                    {
                        EventAggregator.GetEvent<ActiveScreenChangedEvent>().Publish(new ActiveScreenChangedEventArgs(value));
                        EventAggregator.GetEvent<ActiveDocumentScreenChangedEvent>().Publish(new ActiveDocumentScreenChangedEventArgs());
                    }
                }
            }
        }

        private void OnRequiredContextualTabsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateContextualTabGroups();
        }

        /// <summary>The ribbon shows the contextual tab groups whose keys the active document screen requires, and no other.</summary>
        private void UpdateContextualTabGroups()
        {
            if (Ribbon == null)
                return;
            foreach (var group in Ribbon.ContextualTabGroups)
                group.Visibility = _activeDocumentScreen != null && _activeDocumentScreen.RequiredContextualTabs.Contains(group.Key) ? Visibility.Visible : Visibility.Collapsed;
            // A contextual tab that is hidden while selected gives the selection back to the tab selected before it.
            if (Ribbon.SelectedTab != null && Ribbon.SelectedTab.ContextualTabGroup != null && Ribbon.SelectedTab.ContextualTabGroup.Visibility != Visibility.Visible)
                Ribbon.SelectPreviousTab();
            // That tab may be a screen's tab gone back to the screen's ribbon: the main tab selected last takes its place.
            if (Ribbon.SelectedTab != null && Ribbon.SelectedTab.ContextualTabGroup == null && !Ribbon.Tabs.Contains(Ribbon.SelectedTab))
                SelectMainRibbonTab(Ribbon);
        }

        /// <summary>The tabs the ribbon shows for the active document screen, each with the screen's ribbon it came from.</summary>
        private readonly List<KeyValuePair<Infragistics.Windows.Ribbon.RibbonTabItem, Infragistics.Windows.Ribbon.XamRibbon>> _lentRibbonTabs = new List<KeyValuePair<Infragistics.Windows.Ribbon.RibbonTabItem, Infragistics.Windows.Ribbon.XamRibbon>>();

        private Infragistics.Windows.Ribbon.RibbonTabItem _lastMainRibbonTab;

        private void OnContextualRibbonsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateContextualRibbons();
        }

        /// <summary>
        /// The ribbon shows after its own tabs those of the active document screen's contextual
        /// ribbons: each tab moves from its screen's ribbon into this one, and goes back to it (in its
        /// order) when the screen stops being active or drops that ribbon, so that the screen's own
        /// code finds it there again. A screen's tab selected as it goes back gives the selection to
        /// the main tab selected last.
        /// </summary>
        private void UpdateContextualRibbons()
        {
            var ribbon = Ribbon;
            if (ribbon == null)
                return;
            var screenRibbons = _activeDocumentScreen == null ? new List<Infragistics.Windows.Ribbon.XamRibbon>() : _activeDocumentScreen.ContextualRibbons.ToList();
            var leaving = _lentRibbonTabs.Where(lent => !screenRibbons.Contains(lent.Value)).ToList();
            if (leaving.Any(lent => lent.Key == ribbon.SelectedTab))
                SelectMainRibbonTab(ribbon);
            foreach (var lent in leaving)
            {
                _lentRibbonTabs.Remove(lent);
                ribbon.Tabs.Remove(lent.Key);
                lent.Value.Tabs.Add(lent.Key);
            }
            foreach (var screenRibbon in screenRibbons.Where(screenRibbon => screenRibbon != ribbon))
            {
                foreach (var tab in screenRibbon.Tabs.ToList())
                {
                    screenRibbon.Tabs.Remove(tab);
                    // A tab selected in its screen's ribbon comes unselected: the ribbon's selection stays.
                    tab.IsSelected = false;
                    ribbon.Tabs.Add(tab);
                    _lentRibbonTabs.Add(new KeyValuePair<Infragistics.Windows.Ribbon.RibbonTabItem, Infragistics.Windows.Ribbon.XamRibbon>(tab, screenRibbon));
                }
            }
        }

        /// <summary>Selects the main tab (one of the ribbon's own) selected last, or where it is gone or hidden the first visible one.</summary>
        private void SelectMainRibbonTab(Infragistics.Windows.Ribbon.XamRibbon ribbon)
        {
            ribbon.SelectedTab = _lastMainRibbonTab != null && _lastMainRibbonTab.Visibility == Visibility.Visible && ribbon.Tabs.Contains(_lastMainRibbonTab) ? _lastMainRibbonTab
                : ribbon.Tabs.FirstOrDefault(tab => tab.Visibility == Visibility.Visible && !_lentRibbonTabs.Any(lent => lent.Key == tab));
        }

        private void OnRibbonTabItemSelected(object sender, Infragistics.Windows.Ribbon.Events.RibbonTabItemSelectedEventArgs e)
        {
            var tab = e.NewSelectedRibbonTabItem;
            if (tab != null && ((Infragistics.Windows.Ribbon.XamRibbon)sender).Tabs.Contains(tab) && !_lentRibbonTabs.Any(lent => lent.Key == tab))
                _lastMainRibbonTab = tab;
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

        /// <summary>
        /// Adds a screen to the window's screens, with a tab in the document area whose close button
        /// closes it, and makes it the active document screen. The screens stay in the document
        /// area (so they stay loaded); only the active one is visible.
        /// </summary>
        protected void AddScreen(ScreenContentControl screen)
        {
            _screens.Add(screen);
            var title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            title.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Header") { Source = screen });
            var closeButton = new Button { Content = "\u00D7", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0) };
            closeButton.Click += (sender, e) => CloseScreen(screen);
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(title);
            header.Children.Add(closeButton);
            _documentSites.Children.Add(new Border { Child = screen, Visibility = Visibility.Collapsed });
            _documentTabs.Items.Add(new TabItem { Header = header, Tag = screen });
            ActiveDocumentScreen = screen;
        }

        private readonly TabControl _documentTabs = new TabControl();

        private readonly Grid _documentSites = new Grid();

        /// <summary>The document area: a header strip with the screens' tabs and the close-document button above the screens; selecting a tab activates its screen.</summary>
        private FrameworkElement CreateDocumentArea()
        {
            var closeDocumentButton = new Infragistics.Windows.Ribbon.ButtonTool { Name = "PART_CloseDocumentButton", Caption = "Close", Content = "Close" };
            closeDocumentButton.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new System.Windows.Data.Binding("CloseDocumentCommand") { Source = this });
            closeDocumentButton.SetBinding(VisibilityProperty, new System.Windows.Data.Binding("CloseDocumentButtonVisibility") { Source = this });
            DockPanel.SetDock(closeDocumentButton, Dock.Right);
            var header = new DockPanel { Name = "PART_HeaderArea" };
            header.Children.Add(closeDocumentButton);
            header.Children.Add(_documentTabs);
            DockPanel.SetDock(header, Dock.Top);
            var area = new DockPanel();
            area.Children.Add(header);
            area.Children.Add(_documentSites);
            _documentTabs.SelectionChanged += (sender, e) =>
            {
                var tab = _documentTabs.SelectedItem as TabItem;
                if (e.OriginalSource == _documentTabs && tab != null)
                    ActiveDocumentScreen = (ScreenContentControl)tab.Tag;
            };
            return area;
        }

        /// <summary>Asks the screen whether it may close, closes it and drops it from the window's screens.</summary>
        public bool CloseScreen(ScreenContentControl screen)
        {
            var args = new CancelEventArgs();
            screen.RaiseClosing(args);
            if (args.Cancel)
                return false;
            _screens.Remove(screen);
            var screenTab = _documentTabs.Items.OfType<TabItem>().FirstOrDefault(tab => tab.Tag == screen);
            if (screenTab != null)
                _documentTabs.Items.Remove(screenTab);
            var screenSite = _documentSites.Children.OfType<Border>().FirstOrDefault(site => site.Child == screen);
            if (screenSite != null)
            {
                screenSite.Child = null;
                _documentSites.Children.Remove(screenSite);
            }
            if (ActiveDocumentScreen == screen)
                ActiveDocumentScreen = _screens.LastOrDefault();
            screen.RaiseClosed(EventArgs.Empty);
            OnScreenClosed(screen);
            if (Container != null)
                EventAggregator.GetEvent<ScreenClosedEvent>().Publish(new ScreenClosedEventArgs(screen));
            return true;
        }

        protected virtual void OnScreenClosed(ScreenContentControl screen)
        {
        }

        private NavigatorBar _navigatorBar = new NavigatorBar();

        /// <summary>The window's navigator bar; an empty one until the window sets its own.</summary>
        public NavigatorBar NavigatorBar
        {
            get { return _navigatorBar; }
            protected set { _navigatorBar = value; }
        }

        /// <summary>The ribbon of the window's content.</summary>
        public Infragistics.Windows.Ribbon.XamRibbon Ribbon
        {
            get { return FindLogicalChild<Infragistics.Windows.Ribbon.XamRibbon>(this); }
        }

        private static T FindLogicalChild<T>(DependencyObject parent) where T : DependencyObject
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                var found = child as T ?? FindLogicalChild<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The quick access toolbar placeholder for a tool id; the base knows no tools.</summary>
        protected virtual Infragistics.Windows.Ribbon.QatPlaceholderTool GetQATToolPlaceholderFromToolId(string toolId)
        {
            return null;
        }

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

        /// <summary>The options of the start-up dialog shown, or null when none is shown; the stand-in draws no dialog.</summary>
        public BelneLia.CommonShell.Controls.Startup.StartupDialogOptions StartupDialogOptions { get; private set; }

        public void ShowStartupDialog(BelneLia.CommonShell.Controls.Startup.StartupDialogOptions options, bool activate)
        {
            StartupDialogOptions = options;
        }

        public void CloseStartupDialog()
        {
            StartupDialogOptions = null;
        }

        public static readonly DependencyProperty StatusTextProperty = DependencyProperty.Register("StatusText", typeof(string), typeof(CommonShellWindow));

        public static readonly DependencyProperty StatusTextBackgroundProperty = DependencyProperty.Register("StatusTextBackground", typeof(Brush), typeof(CommonShellWindow));

        public static readonly DependencyProperty StatusTextForegroundProperty = DependencyProperty.Register("StatusTextForeground", typeof(Brush), typeof(CommonShellWindow));

        public static readonly DependencyProperty CloseDocumentButtonVisibilityProperty = DependencyProperty.Register("CloseDocumentButtonVisibility", typeof(Visibility), typeof(CommonShellWindow));

        public static readonly DependencyProperty CloseDocumentCommandProperty = DependencyProperty.Register("CloseDocumentCommand", typeof(ICommand), typeof(CommonShellWindow));

        /// <summary>The text of the status bar and its colours.</summary>
        public string StatusText
        {
            get { return (string)GetValue(StatusTextProperty); }
            set { SetValue(StatusTextProperty, value); }
        }

        public Brush StatusTextBackground
        {
            get { return (Brush)GetValue(StatusTextBackgroundProperty); }
            set { SetValue(StatusTextBackgroundProperty, value); }
        }

        public Brush StatusTextForeground
        {
            get { return (Brush)GetValue(StatusTextForegroundProperty); }
            set { SetValue(StatusTextForegroundProperty, value); }
        }

        public Visibility CloseDocumentButtonVisibility
        {
            get { return (Visibility)GetValue(CloseDocumentButtonVisibilityProperty); }
            set { SetValue(CloseDocumentButtonVisibilityProperty, value); }
        }

        /// <summary>The command behind the close button of the document area.</summary>
        public ICommand CloseDocumentCommand
        {
            get { return (ICommand)GetValue(CloseDocumentCommandProperty); }
            set { SetValue(CloseDocumentCommandProperty, value); }
        }

        /// <summary>The element that lays out the screens; none until the window sets one.</summary>
        public FrameworkElement ScreenManager { get; protected set; }

        /// <summary>Run when the window first shows its screens.</summary>
        public Action InitialScreenDisplayAction { get; set; }

        public bool AutoSynchronizeNavigationBar { get; set; }

        public bool SynchronizingNavigationBarWithActiveScreen { get; protected set; }

        /// <summary>
        /// Brings the navigator bar in line with the active screen, where the window allows it: its
        /// group is selected (as a synchronization) and its tree selects the screen's node.
        /// </summary>
        public void SynchronizeNavigationBar()
        {
            var screen = ActiveDocumentScreen;
            var view = screen == null || !CanSynchronizeNavigationBar() ? null : NavigatorBar.GetNavigatorView(screen.NavigationGroupKey);
            if (view == null)
                return;
            SynchronizingNavigationBarWithActiveScreen = true;
            try
            {
                view.IsSelected = true;
                var treeView = view as TreeNavigatorView;
                if (view.IsSelected && treeView != null && treeView.ViewModel != null)
                    treeView.ViewModel.SynchronizeWithScreen(screen);
            }
            finally
            {
                SynchronizingNavigationBarWithActiveScreen = false;
            }
        }

        /// <summary>The first open screen that matches, or the first open screen at all.</summary>
        public ScreenContentControl FindScreen(Func<ScreenContentControl, bool> predicate = null)
        {
            return SelectScreens(predicate ?? (screen => true)).FirstOrDefault();
        }

        /// <summary>The open screen shown in the pane of that name.</summary>
        public ScreenContentControl FindNamedPaneScreen(string paneName)
        {
            return FindScreen(screen => screen.PaneName == paneName);
        }

        public void ForEachScreen(Action<ScreenContentControl> action)
        {
            foreach (var screen in SelectScreens(s => true))
                action(screen);
        }

        public void CloseScreens(Func<ScreenContentControl, bool> predicate)
        {
            foreach (var screen in SelectScreens(predicate))
                CloseScreen(screen);
        }

        public void CloseAllScreens()
        {
            CloseScreens(screen => true);
        }

        public void CloseNamedPane(string paneName)
        {
            var screen = FindNamedPaneScreen(paneName);
            if (screen != null)
                CloseScreen(screen);
        }

        /// <summary>Makes an open screen the active document screen.</summary>
        public void ActivateScreen(ScreenContentControl screen)
        {
            if (screen != null && SelectScreens(s => s == screen).Any())
                ActiveDocumentScreen = screen;
        }
    }

    public partial class ScreenSubject
    {
        public virtual bool SatisfiesScreenRequirements(ScreenSubject screenSubject)
        {
            return Equals(screenSubject);
        }

        public string NavigationGroupKey { get; set; }
    }

    /// <summary>The content of one screen of the shell, with its subject, zoom, print and close hooks.</summary>
    public partial class ScreenContentControl : UserControl, IPrintSupport
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(ScreenContentControl));

        /// <summary>The screen's title, as its tab shows it.</summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>The name of the pane the shell shows the screen in; null outside a named pane.</summary>
        internal string PaneName { get; set; }

        private ICommand _zoomInCommand;

        private ICommand _zoomOutCommand;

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
            return screenFactoryKey == ScreenFactoryKey && (ScreenSubject == null ? screenSubject == null : ScreenSubject.SatisfiesScreenRequirements(screenSubject));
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

        /// <summary>The screen's zoom (ZoomProperty, which screens bind); a change calls OnZoomChanged.</summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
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

        public string NavigationGroupKey { get; set; }

        /// <summary>Brings the screen forward (the active screen of its window) and gives it the focus.</summary>
        public void Activate()
        {
            var window = Window.GetWindow(this) as IShellMainWindow;
            if (window != null)
                window.ActivateScreen(this);
            Focus();
        }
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

    public partial class ScreenState
    {
        public bool IsRestoreFromSavedLayout { get; set; }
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

    /// <summary>Where the shell places a screen.</summary>
    public enum ScreenLocation
    {
        Default,
        BottomDockArea,
        BottomPane,
        Center,
        DocumentContentHost,
        DocumentHost,
        Float,
        Floating,
        Left,
        LeftTop,
        MainTabControlRight,
        NewTabBesideActiveTab,
        Popup,
        Top,
        TradDoc
    }

    /// <summary>Which screen to show, for what subject, and where.</summary>
    public partial class ShowScreenEventArgs : System.EventArgs
    {
        public string ScreenFactoryKey { get; set; }

        public string PaneName { get; set; }

        public ScreenSubject ScreenSubject { get; set; }

        public ScreenState ScreenState { get; set; }

        public bool CreateNewTab { get; set; }

        public ScreenLocation InitialLocation { get; set; }

        public System.Windows.Size InitialSize { get; set; }

        public bool IsSuppressed { get; set; }

        public ShowScreenReuseOptions ReuseExisting { get; set; }

        public bool CreateNewWindow { get; set; }

        public void ApplyShowScreenOptions(ShowScreenOptions options)
        {
            if (options == null)
            {
                return;
            }
            if (options.ReuseExisting.HasValue) ReuseExisting = options.ReuseExisting.Value;
            if (options.PaneName != null) PaneName = options.PaneName;
            if (options.InitialLocation.HasValue) InitialLocation = options.InitialLocation.Value;
            if (options.CreateNewTab.HasValue) CreateNewTab = options.CreateNewTab.Value;
            if (options.CreateNewWindow.HasValue) CreateNewWindow = options.CreateNewWindow.Value;
        }
    }

    /// <summary>Asks the shell window to show a screen.</summary>
    public partial class ShowScreenEvent : Microsoft.Practices.Composite.Presentation.Events.CompositePresentationEvent<ShowScreenEventArgs>
    {
    }

    /// <summary>A module's addition to the shell's ribbon, registered by name in the container.</summary>
    public partial interface IShellRibbonAddIn
    {
        void AddContentToRibbon(IShellMainWindow window, Infragistics.Windows.Ribbon.XamRibbon ribbon);
    }

    /// <summary>
    /// A node of a navigator tree. Its children are built on first use by RefreshChildren and
    /// built again by ResetChildren.
    /// </summary>
    public partial class NavigatorTreeNode : INotifyPropertyChanged
    {
        private string _text;

        private ImageSource _image;

        private string _tooltip;

        private bool _isExpanded;

        private bool _isSelected;

        private bool _isVisible = true;

        private NavigatorTreeNodeCollection _children;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public NavigatorTreeNode Parent { get; set; }

        public string NavigationGroupKey { get; set; }

        public ScreenSubject ScreenSubject { get; set; }

        public virtual string Text
        {
            get { return _text; }
            set { _text = value; OnPropertyChanged("Text"); OnPropertyChanged("TextReadOnly"); }
        }

        public virtual string TextReadOnly
        {
            get { return Text; }
        }

        public virtual string KeyReadOnly
        {
            get { return TextReadOnly; }
        }

        public virtual ImageSource Image
        {
            get { return _image; }
            set { if (_image != value) { _image = value; OnPropertyChanged("Image"); OnPropertyChanged("ImageReadOnly"); } }
        }

        public virtual ImageSource ImageReadOnly
        {
            get { return Image; }
        }

        public virtual string Tooltip
        {
            get { return _tooltip; }
            set { if (_tooltip != value) { _tooltip = value; OnPropertyChanged("Tooltip"); OnPropertyChanged("TooltipReadOnly"); } }
        }

        public virtual string TooltipReadOnly
        {
            get { return Tooltip; }
        }

        public virtual bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; OnPropertyChanged("IsExpanded"); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; OnPropertyChanged("IsVisible"); }
        }

        /// <summary>Selecting a node shows its screen.</summary>
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetSelectedWithoutSideEffects(value);
                if (value && HasScreenToShow())
                {
                    ExecuteShowScreen(null);
                }
            }
        }

        public void SetSelectedWithoutSideEffects(bool value)
        {
            _isSelected = value;
            OnPropertyChanged("IsSelected");
        }

        /// <summary>Whether the children have been built yet.</summary>
        protected bool ChildrenCreated
        {
            get { return _children != null; }
        }

        public virtual NavigatorTreeNodeCollection Children
        {
            get
            {
                if (_children == null)
                {
                    _children = CreateChildrenCollection();
                    RefreshChildren(_children);
                }
                return _children;
            }
        }

        protected virtual NavigatorTreeNodeCollection CreateChildrenCollection()
        {
            return new NavigatorTreeNodeCollection();
        }

        protected virtual void RefreshChildren(NavigatorTreeNodeCollection children)
        {
        }

        /// <summary>Drops the children built so far and builds them again.</summary>
        public void ResetChildren()
        {
            if (_children == null)
            {
                return;
            }
            foreach (var child in _children.OfType<IDisposable>().ToList())
            {
                child.Dispose();
            }
            _children.Clear();
            RefreshChildren(_children);
            OnPropertyChanged("Children");
        }

        public virtual bool HasScreenToShow()
        {
            return false;
        }

        public virtual ScreenSubject CreateScreenSubject()
        {
            return null;
        }

        public void ExecuteShowScreen(ShowScreenOptions options)
        {
            InternalExecuteShowScreen(options);
        }

        protected virtual void InternalExecuteShowScreen(ShowScreenOptions options)
        {
        }
    }

    public partial class NavigatorTreeNodeCollection : ObservableCollection<NavigatorTreeNode>
    {
        public NavigatorTreeNodeCollection()
        {
        }

        public NavigatorTreeNodeCollection(TreeNavigatorViewModel owner)
        {
            Owner = owner;
        }

        public TreeNavigatorViewModel Owner { get; private set; }
    }

    /// <summary>A node that takes a view filter by name.</summary>
    public partial class SimpleNavigatorTreeNode : NavigatorTreeNode
    {
        /// <summary>The node at the top of the node's tree; kept as set.</summary>
        public NavigatorTreeNode RootOwner { get; set; }

        public string ViewFilter { get; private set; }

        public virtual void ApplyViewFilter(string filter)
        {
            ViewFilter = filter;
        }
    }

    /// <summary>The view model of a navigator tree: its top nodes and its filter.</summary>
    public abstract partial class TreeNavigatorViewModel : INotifyPropertyChanged
    {
        private string _selectedFilter;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public abstract NavigatorTreeNodeCollection Children { get; }

        public ObservableCollection<string> FilterOptions { get; } = new ObservableCollection<string>();

        public bool IsFilterVisible { get; set; }

        public string SelectedFilter
        {
            get { return _selectedFilter; }
            set
            {
                string old = _selectedFilter;
                if (old != value)
                {
                    _selectedFilter = value;
                    OnSelectedFilterChanged(old, value);
                }
            }
        }

        protected virtual void OnSelectedFilterChanged(string oldValue, string newValue)
        {
            OnPropertyChanged("SelectedFilter");
        }

        /// <summary>Selects the node whose screen subject the screen shows.</summary>
        public virtual bool SynchronizeWithScreen(ScreenContentControl screen)
        {
            var node = Find(Children, n => n.ScreenSubject != null && screen.ScreenSubject != null && n.ScreenSubject.SatisfiesScreenRequirements(screen.ScreenSubject));
            if (node == null)
            {
                return false;
            }
            node.SetSelectedWithoutSideEffects(true);
            return true;
        }

        public virtual void NavigateTo(string navigationPath, ShowScreenOptions options)
        {
        }

        public virtual void SelectDefaultNode()
        {
        }

        private static NavigatorTreeNode Find(NavigatorTreeNodeCollection nodes, Func<NavigatorTreeNode, bool> match)
        {
            if (nodes == null)
            {
                return null;
            }
            foreach (var node in nodes)
            {
                if (match(node))
                {
                    return node;
                }
                var found = node.IsExpanded ? Find(node.Children, match) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public abstract partial class SimpleTreeNavigatorViewModel : TreeNavigatorViewModel
    {
    }

    /// <summary>A navigator pane group that shows a tree of its view model's nodes (selecting a node shows its screen).</summary>
    public partial class TreeNavigatorView : NavigatorView
    {
        public TreeNavigatorView()
        {
            var row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var image = new FrameworkElementFactory(typeof(Image));
            image.SetBinding(Image.SourceProperty, new System.Windows.Data.Binding("ImageReadOnly"));
            image.SetValue(WidthProperty, 16.0);
            image.SetValue(HeightProperty, 16.0);
            row.AppendChild(image);
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("TextReadOnly"));
            row.AppendChild(text);
            var item = new Style(typeof(TreeViewItem));
            item.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new System.Windows.Data.Binding("IsExpanded") { Mode = System.Windows.Data.BindingMode.TwoWay }));
            item.Setters.Add(new Setter(TreeViewItem.IsSelectedProperty, new System.Windows.Data.Binding("IsSelected") { Mode = System.Windows.Data.BindingMode.TwoWay }));
            item.Setters.Add(new Setter(VisibilityProperty, new System.Windows.Data.Binding("IsVisible") { Converter = new BooleanToVisibilityConverter() }));
            var tree = new NavigatorTreeView
            {
                ItemTemplate = new HierarchicalDataTemplate { ItemsSource = new System.Windows.Data.Binding("Children"), VisualTree = row },
                ItemContainerStyle = item
            };
            tree.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding("Children"));
            Content = tree;
        }

        /// <summary>The tree of the view, whose items are TreeNavigatorViewTreeViewItems.</summary>
        private class NavigatorTreeView : TreeView
        {
            protected override DependencyObject GetContainerForItemOverride()
            {
                return new TreeNavigatorViewTreeViewItem();
            }
        }

        public TreeNavigatorViewModel ViewModel
        {
            get { return DataContext as TreeNavigatorViewModel; }
            set { DataContext = value; }
        }
    }

    public partial class TreeNavigatorViewTreeViewItem : TreeViewItem
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeNavigatorViewTreeViewItem();
        }
    }

    /// <summary>A screen subject that names its node by a navigator path.</summary>
    public partial interface IPathNavigatorScreenSubject
    {
        string NavigatorPath { get; }
    }

    public enum ShowScreenReuseOptions
    {
        ReuseExisting,
        IfExists,
        ReplaceExisting,
        AlwaysReuse,
        FocusIfOpen,
        SameParametes,
        NeverReuse,
        Never,
        ReuseSameSubject
    }

    /// <summary>How a node's screen is to be shown; unset values keep the request's own.</summary>
    public partial class ShowScreenOptions
    {
        public ShowScreenReuseOptions? ReuseExisting { get; set; }

        public string PaneName { get; set; }

        public ScreenLocation? InitialLocation { get; set; }

        public bool? CreateNewTab { get; set; }

        public bool? CreateNewWindow { get; set; }
    }

    /// <summary>Keeps the views each region of the shell shows.</summary>
    public partial interface ICommonShellViewRegistry
    {
        void RegisterViewWithRegion(string regionName, Type viewType);
    }

    public static partial class CommonShellRegions
    {
        public const string NavigatorRegion = "NavigatorRegion";
    }

    /// <summary>A screen that prints its content itself.</summary>
    public partial interface IPrintSupport
    {
        bool CanPrint { get; }

        bool CanPrintPreview { get; }

        System.Collections.Generic.IEnumerable<System.Windows.FrameworkElement> GeneratePrintPages(System.Windows.Size availablePrintSize);

        bool DoCustomPrintPreview();

        bool DoCustomPrint();

        bool DoCustomPrintSetup();
    }

    /// <summary>Helpers of the shell's screens.</summary>
    public static partial class ShellHelpers
    {
        /// <summary>Scales the screen's content with the shell's zoom; the stand-in has no zoom.</summary>
        public static void BindScreenZoomToScaleTransform(ScreenContentControl screen)
        {
        }
    }

    /// <summary>A screen of the shell was closed.</summary>
    public partial class ScreenClosedEvent : CompositePresentationEvent<ScreenClosedEventArgs> { }

    public partial class ScreenClosedEventArgs : EventArgs
    {
        public ScreenClosedEventArgs(ScreenContentControl screen)
        {
            Screen = screen;
        }

        public ScreenContentControl Screen { get; private set; }
    }

    /// <summary>Another screen of the shell became the active one.</summary>
    public partial class ActiveScreenChangedEvent : CompositePresentationEvent<ActiveScreenChangedEventArgs> { }

    public partial class ActiveScreenChangedEventArgs : EventArgs
    {
        public ActiveScreenChangedEventArgs(ScreenContentControl screen)
        {
            Screen = screen;
        }

        public ScreenContentControl Screen { get; private set; }
    }
    /// <summary>Keeps, region by region, the types of the views the modules register.</summary>
    public partial class CommonShellViewRegistry : ICommonShellViewRegistry
    {
        private readonly Dictionary<string, List<Type>> _views = new Dictionary<string, List<Type>>();

        public void RegisterViewWithRegion(string regionName, Type viewType)
        {
            List<Type> types;
            if (!_views.TryGetValue(regionName, out types))
            {
                types = new List<Type>();
                _views[regionName] = types;
            }
            types.Add(viewType);
        }

        public IEnumerable<Type> GetViewTypes(string regionName)
        {
            List<Type> types;
            return _views.TryGetValue(regionName, out types) ? types.ToList() : new List<Type>();
        }
    }

    public partial class CommonShellWindow
    {
        /// <summary>The navigator pane gets a view, made through the container, of each type registered for its region.</summary>
        private void AddRegisteredNavigatorViews()
        {
            var registry = Container == null ? null : Container.Resolve<ICommonShellViewRegistry>() as CommonShellViewRegistry;
            if (registry == null)
                return;
            foreach (Type viewType in registry.GetViewTypes(CommonShellRegions.NavigatorRegion))
            {
                var view = Container.Resolve(viewType) as NavigatorView;
                if (view != null)
                    NavigatorBar.NavigatorViews.Add(view);
            }
        }

        /// <summary>Each ribbon add-in the modules registered (by name) adds its content to the window's ribbon.</summary>
        private void AddRibbonAddIns()
        {
            if (Container == null || Ribbon == null)
                return;
            foreach (var addIn in Container.ResolveAll<IShellRibbonAddIn>())
                addIn.AddContentToRibbon(this, Ribbon);
        }
    }

    /// <summary>How the shell shows its navigation.</summary>
    public enum ShellNavigationMode
    {
        Ribbon,
        MenuButton
    }

    /// <summary>The shell's preferences; kept as set.</summary>
    public static partial class CommonShellPreferences
    {
        public static bool MultipleMainWindowsEnabled { get; set; }
        public static ShellNavigationMode NavigationMode { get; set; }
    }

    public partial class CommonShellWindow
    {
        /// <summary>
        /// Selects the navigator view of the group and, when it is selected and an address is
        /// given, hands the address and the show options to its tree view model.
        /// </summary>
        public void NavigateTo(string navigationGroupKey, string url, object parameter = null)
        {
            var view = NavigatorBar.GetNavigatorView(navigationGroupKey);
            if (view == null)
                return;
            view.IsSelected = true;
            var treeView = view as TreeNavigatorView;
            if (view.IsSelected && url != null && treeView != null && treeView.ViewModel != null)
                treeView.ViewModel.NavigateTo(url, parameter as ShowScreenOptions);
        }
    }

    public partial interface IApplication
    {
        string ApplicationTitle { get; set; }
    }

    public partial class ScreenState
    {
        /// <summary>The screen's zoom when its state was saved.</summary>
        public double Zoom { get; set; }
    }

    /// <summary>
    /// The content of the shell's main window: its ribbon (with the content the window puts after
    /// the tabs) above the content, and the status bar below it. The ribbon and the status bar are
    /// its logical children.
    /// </summary>
    public partial class CommonShellContentHost : Infragistics.Windows.Ribbon.RibbonWindowContentHost
    {
        internal static readonly DependencyProperty RibbonPostTabContentProperty =
            DependencyProperty.Register("RibbonPostTabContent", typeof(object), typeof(CommonShellContentHost));

        public CommonShellContentHost()
        {
            var ribbon = new FrameworkElementFactory(typeof(ContentPresenter));
            ribbon.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding("Ribbon") { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            var postTabContent = new FrameworkElementFactory(typeof(ContentPresenter));
            postTabContent.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            postTabContent.SetValue(VerticalAlignmentProperty, VerticalAlignment.Top);
            postTabContent.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding { Path = new PropertyPath(RibbonPostTabContentProperty), RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            var top = new FrameworkElementFactory(typeof(Grid));
            top.SetValue(DockPanel.DockProperty, Dock.Top);
            top.AppendChild(ribbon);
            top.AppendChild(postTabContent);
            var statusBar = new FrameworkElementFactory(typeof(ContentPresenter));
            statusBar.SetValue(DockPanel.DockProperty, Dock.Bottom);
            statusBar.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding("StatusBar") { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentProperty));
            var root = new FrameworkElementFactory(typeof(DockPanel));
            root.AppendChild(top);
            root.AppendChild(statusBar);
            root.AppendChild(content);
            Template = new ControlTemplate(typeof(CommonShellContentHost)) { VisualTree = root };
        }

        public Infragistics.Windows.Ribbon.XamRibbon Ribbon { get; set; }

        /// <summary>What the window puts after the ribbon's tabs.</summary>
        internal object RibbonPostTabContent
        {
            get { return GetValue(RibbonPostTabContentProperty); }
            set { SetValue(RibbonPostTabContentProperty, value); }
        }

        protected override void OnInitialized(EventArgs e)
        {
            if (Ribbon != null)
                AddLogicalChild(Ribbon);
            if (StatusBar != null)
                AddLogicalChild(StatusBar);
            base.OnInitialized(e);
        }

        protected override System.Collections.IEnumerator LogicalChildren
        {
            get
            {
                var children = new List<object>(new object[] { Ribbon, StatusBar }.Where(child => child != null));
                var baseChildren = base.LogicalChildren;
                while (baseChildren != null && baseChildren.MoveNext())
                    children.Add(baseChildren.Current);
                return children.GetEnumerator();
            }
        }
    }

    public partial class ScreenContentControl
    {
        public static readonly DependencyProperty ZoomMinimumProperty =
            DependencyProperty.Register("ZoomMinimum", typeof(double), typeof(ScreenContentControl), new PropertyMetadata(0.1));

        public static readonly DependencyProperty ZoomMaximumProperty =
            DependencyProperty.Register("ZoomMaximum", typeof(double), typeof(ScreenContentControl), new PropertyMetadata(10.0));

        public static readonly DependencyProperty ZoomSmallChangeProperty =
            DependencyProperty.Register("ZoomSmallChange", typeof(double), typeof(ScreenContentControl), new PropertyMetadata(0.1));

        public static readonly DependencyProperty ZoomLargeChangeProperty =
            DependencyProperty.Register("ZoomLargeChange", typeof(double), typeof(ScreenContentControl), new PropertyMetadata(1.0));

        public static readonly DependencyProperty ZoomToFitCommandProperty =
            DependencyProperty.Register("ZoomToFitCommand", typeof(ICommand), typeof(ScreenContentControl));

        private readonly ObservableCollection<string> _requiredContextualTabs = new ObservableCollection<string>();

        public double ZoomMinimum
        {
            get { return (double)GetValue(ZoomMinimumProperty); }
            set { SetValue(ZoomMinimumProperty, value); }
        }

        public double ZoomMaximum
        {
            get { return (double)GetValue(ZoomMaximumProperty); }
            set { SetValue(ZoomMaximumProperty, value); }
        }

        public double ZoomSmallChange
        {
            get { return (double)GetValue(ZoomSmallChangeProperty); }
            set { SetValue(ZoomSmallChangeProperty, value); }
        }

        public double ZoomLargeChange
        {
            get { return (double)GetValue(ZoomLargeChangeProperty); }
            set { SetValue(ZoomLargeChangeProperty, value); }
        }

        public ICommand ZoomToFitCommand
        {
            get { return (ICommand)GetValue(ZoomToFitCommandProperty); }
            set { SetValue(ZoomToFitCommandProperty, value); }
        }

        /// <summary>The keys of the contextual ribbon tab groups the shell shows while this screen is active.</summary>
        public ObservableCollection<string> RequiredContextualTabs
        {
            get { return _requiredContextualTabs; }
        }

        private readonly ObservableCollection<Infragistics.Windows.Ribbon.XamRibbon> _contextualRibbons = new ObservableCollection<Infragistics.Windows.Ribbon.XamRibbon>();

        /// <summary>The ribbons whose tabs the shell shows in its own ribbon while this screen is active (an observable list, which the shell follows).</summary>
        public IList<Infragistics.Windows.Ribbon.XamRibbon> ContextualRibbons
        {
            get { return _contextualRibbons; }
        }
    }

    public partial interface IShellMainWindow
    {
        ScreenContentControl FindScreen(Func<ScreenContentControl, bool> predicate = null);

        void ActivateScreen(ScreenContentControl screen);
    }

    public partial class ScreenContentControl
    {

        /// <summary>Whether the screen's content can be zoomed (ZoomEnabledProperty, which screens bind).</summary>
        public bool ZoomEnabled
        {
            get { return (bool)GetValue(ZoomEnabledProperty); }
            set { SetValue(ZoomEnabledProperty, value); }
        }
    }

    /// <summary>Content of a screen that prints itself.</summary>
    public partial interface IShellPrintSupport
    {
        bool CanPrintPreview { get; }

        bool CanPrint { get; }

        IEnumerable<FrameworkElement> GeneratePrintPages(Size availablePrintSize);

        bool DoCustomPrintPreview();

        bool DoCustomPrint();

        bool DoCustomPrintSetup();
    }

    /// <summary>Content of a screen that zooms.</summary>
    public partial interface IShellZoomable
    {
        bool SupportsZoom { get; }

        void Zoom(double zoom);
    }

    /// <summary>Content of a screen told when the screen becomes active or inactive.</summary>
    public partial interface IShellActivable
    {
        void OnScreenIsActiveStatusChanged(bool oldValue, bool newValue);
    }

    /// <summary>Content of a screen with its own contextual ribbon tabs.</summary>
    public partial interface IShellContextualRibbonEnabled
    {
        IList<Infragistics.Windows.Ribbon.RibbonTabItem> ContextualRibbonTabs { get; }

        event EventHandler ContextualRibbonTabsChanged;

        void DetachContextualRibbonTabsChanged();
    }

    /// <summary>Content of a screen that keeps settings for the session.</summary>
    public partial interface IFormSettings
    {
        string SaveFormSettings();

        void RestoreFormSettings(string settings);
    }

    public partial interface IShellMainWindow
    {

        bool CloseScreen(ScreenContentControl screen);
    }

    /// <summary>The content of one screen of the shell, with its subject, zoom, print and close hooks.</summary>
    public partial class ScreenContentControl : UserControl
    {

        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register("Zoom", typeof(double), typeof(ScreenContentControl), new PropertyMetadata(1.0, (d, e) => ((ScreenContentControl)d).OnZoomChanged((double)e.OldValue, (double)e.NewValue)));

        public static readonly DependencyProperty ZoomEnabledProperty =
            DependencyProperty.Register("ZoomEnabled", typeof(bool), typeof(ScreenContentControl));

        /// <summary>Whether the screen may be docked outside the document area.</summary>
        public bool AllowDocking { get; set; }
    }

    /// <summary>A screen shown in the shell's document area.</summary>
    public partial class ScreenDocumentControl : ScreenContentControl
    {
        /// <summary>The event aggregator registered in the screen's container; none without a container.</summary>
        public IEventAggregator EventAggregator
        {
            get { return UnityContainer == null ? null : UnityContainer.Resolve<IEventAggregator>(); }
        }
    }

    /// <summary>Another screen of the shell's document area became the active one.</summary>
    public partial class ActiveDocumentScreenChangedEvent : CompositePresentationEvent<ActiveDocumentScreenChangedEventArgs> { }

    public partial class ActiveDocumentScreenChangedEventArgs : EventArgs { }

    /// <summary>The element a screen links to the ribbon changed.</summary>
    public partial class RibbonLinkedElementChangedEvent : CompositePresentationEvent<RibbonLinkedElementChangedEventArgs> { }

    public partial class RibbonLinkedElementChangedEventArgs : EventArgs { }

    /// <summary>The element of a screen that the ribbon's contextual tabs work on.</summary>
    public static partial class RibbonAwareness
    {
        public static readonly DependencyProperty ActiveRibbonLinkedElementProperty =
            DependencyProperty.RegisterAttached("ActiveRibbonLinkedElement", typeof(object), typeof(RibbonAwareness));

        public static object GetActiveRibbonLinkedElement(DependencyObject element)
        {
            return element == null ? null : element.GetValue(ActiveRibbonLinkedElementProperty);
        }

        public static void SetActiveRibbonLinkedElement(DependencyObject element, object value)
        {
            element.SetValue(ActiveRibbonLinkedElementProperty, value);
        }
    }

    /// <summary>A request to the shell to show a screen made by a screen factory.</summary>
    public partial class ShowScreenEventArgs : EventArgs
    {
    }

    public abstract partial class CommonShellApplication : INotifyPropertyChanged
    {
    }
}

namespace BelneLia.Visualisation.CommonShell.Infrastructure
{
    /// <summary>What the shell asks the side-file handlers to do.</summary>
    public enum AuxFileAction
    {
        CreateRecoveryFiles,
        DeleteRecoveryFiles,
        RestoreRecoveryFiles,
        Save,
        SaveAs,
        Quit,
        DeleteRecoveredFiles
,        DELETE_ALL_FOR_FILE,        AFA_CASCADE_BACKUP,        AFA_CASEFILESAVED,        AFA_CREATERECOVERINFO,        AFA_DELETE_RECOVERED_FILES,        AFA_GETRECOVERYFILES,        AFA_QUIT,        AFA_SAVE,        AFA_SAVEAS
    }
}

namespace BelneLia.Visualisation.CommonShell.Infrastructure.Wpf
{
    using System.Collections.Generic;

    public partial class WorkspaceScreenData
    {
        public object ScreenSubject { get; set; }
        public object ScreenState { get; set; }
    }

    public partial class ShellWorkspaceFolder
    {
        private readonly List<ShellWorkspaceFolder> _folders = new List<ShellWorkspaceFolder>();
        private readonly List<BelneLia.Visualisation.CommonShell.ShellWorkspace> _workspaces = new List<BelneLia.Visualisation.CommonShell.ShellWorkspace>();

        public List<ShellWorkspaceFolder> Folders { get { return _folders; } }
        public List<BelneLia.Visualisation.CommonShell.ShellWorkspace> Workspaces { get { return _workspaces; } }
    }
}
