/*
 * Searches the objects of the active model by name and opens the one the user picks. When the
 * window's content is first rendered, the dialog loads every object from
 * HelperFuncs.MMGetListAllObjectsOfaGivenType. It filters them by Environment and by an optional
 * LoadScope, keeps them as SearchObject entries and builds a hierarchy tree from their dotted
 * paths. Selecting a tree node sets the search scope, and typing in the search box ranks the
 * matching objects under that scope into the result grid. Picking a result, double-clicking a leaf
 * node or using a context-menu command does one of three things: publishes an event that locates
 * the object on the flowsheet, publishes an event that opens a PSV form, or navigates the active
 * window to a browser node; then the dialog closes. Static fields carry the scope, leaf, text and
 * hierarchy flag of each environment from one dialog to the next: they are saved on Closed and
 * restored after the tree is built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using ValvoTec;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;


namespace BelneLia.LanroVex
{
	/// <summary>
	/// Interaction logic for FindObjectDialog.xaml
	/// </summary>
	public partial class FindObjectDialog : Window, INotifyPropertyChanged
	{
		//block sheet toolbar
		private const int ID_BLOCK_INPUT = 56036;
		/// <summary>
		/// The PSV results command sends ID_BLOCK_RESULTS as the CommandID of
		/// FODOpenFormInPSVEventArgs, or ID_RESULTS_SUMMARY when the selected object's Type is
		/// exactly "HIERARCHY".
		/// </summary>
		private const int ID_BLOCK_RESULTS = 56037;
		private const int ID_BLOCK_STREAMRESULTS = 56038;
		//model toolbar
		private const int ID_BLOCK_MODEL_SUMMARY = 37036;
		private const int ID_BLOCK_CUSTOM_STRM_RES = 37037;
		private const int ID_MODEL_CUSTOM_STRM_RES = 37038;
		//based on input or result, open the page on which one to open
		private const int ID_RESULTS_SUMMARY = 56151;
		private const int ID_CUSTOM_STREAM_SUMMARY = 56152;

		private const int GWL_STYLE = -16;
		private const int WS_MINIMIZEBOX = 0x20000;

		/// <summary>
		/// These four values are compared case-sensitively with Environment. Simulation and
		/// Properties are also used by GoToNodeEx as the environment prefix before "!" in the
		/// navigation path it builds.
		/// </summary>
		private const string Simulation = "Simulation";
		private const string Properties = "Properties";
		private const string Flowsheet = "Flowsheet";
		private const string PSVFlowsheet = "PSVFlowsheet";

		/// <summary>
		/// Created once in InitializeTreeView and handed to every SearchObject and tree node.
		/// Commands receive this menu as their parameter, and GetSelectedObject uses its
		/// PlacementTarget to recover the item that was right-clicked.
		/// </summary>
		private FindObjectDialogContextMenu m_fodContextMenu;
		/// <summary>
		/// Each action method (ViewCurrentObject, PublishFODOpenInPSVEvent, FindSelectedObject,
		/// GoToNodeEx) acts on this field. Callers set it just before they call one of those
		/// methods.
		/// </summary>
		private SearchObject m_currentSearchObject;
		/// <summary>
		/// Filled by GenerateRootNodes and exposed through RootNodes. GenerateTreeviewData selects
		/// its first entry after building.
		/// </summary>
		private ObservableCollection<HierarchyTreeViewItemViewModel> m_TreeViewRootNodes = new ObservableCollection<HierarchyTreeViewItemViewModel>();
		/// <summary>
		/// A dotted prefix such as "Plant.Blocks" that a SearchObject.Path must start with to be
		/// searched. While it is empty, LoadSearchResults does nothing.
		/// </summary>
		private string m_strSearchScope = string.Empty;
		/// <summary>
		/// The trimmed search-box text. It is compared case-insensitively with new text so that an
		/// unchanged query is not run again.
		/// </summary>
		private string m_strSearchText = string.Empty;
		/// <summary>
		/// Every object kept by InitializeTreeView. Path carries a "Plant." prefix and OriginalPath
		/// holds the raw '!'-separated key.
		/// </summary>
		private List<SearchObject> m_lstSearchObjects = new List<SearchObject>();
		/// <summary>
		/// Set only when the selected tree node is a leaf: it then holds the leaf's last segment,
		/// while the scope holds the leaf's parent path.
		/// </summary>
		private string m_strLeafNode = string.Empty;

		/// <summary>
		/// Session slots that outlive each dialog instance, one set per environment. The Simulation
		/// and Flowsheet environments share the Simulation set.
		/// </summary>
		private static string s_strPropertiesSearchScope = string.Empty;
		private static string s_strPropertiesLeafNode = string.Empty;
		private static string s_strPropertiesSearchText = string.Empty;
		private static bool s_bPropertiesSearchInHierarchies = true;
		private static string s_strSimulationSearchScope = string.Empty;
		private static string s_strSimulationLeafNode = string.Empty;
		private static string s_strSimulationSearchText = string.Empty;
		private static bool s_bSimulationSearchInHierarchies = true;
		private static string s_strPSVSearchScope = string.Empty;
		private static string s_strPSVLeafNode = string.Empty;
		private static string s_strPSVSearchText = string.Empty;
		private static bool s_bPSVSearchInHierarchies = true;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises PropertyChanged and, for SearchInHierarchies, reruns the search. The reload sits
		/// inside the null check, so it happens only while something is subscribed to
		/// PropertyChanged.
		/// </summary>
		protected void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				if (propertyName == "SearchInHierarchies")
				{
					LoadSearchResults();
				}
			}
		}

		private ICommand m_IContextMenuFindOnFlowsheetCommand;
		private ICommand m_IContextMenuViewInputCommand;
		private ICommand m_IContextMenuViewResultsCommand;

		/// <summary>
		/// Defaults to true. The change callback feeds the new value back through the CLR setter,
		/// so a change made through a binding also raises PropertyChanged and reloads the results.
		/// The inner SetValue stores an equal value, so the dependency property does not call the
		/// callback a second time.
		/// </summary>
		public static readonly DependencyProperty SearchInHierarchiesProperty = DependencyProperty.Register("SearchInHierarchies", typeof(bool), typeof(FindObjectDialog), new UIPropertyMetadata(true, OnSearchInHierarchiesChanged));

		public bool SearchInHierarchies
		{
			get { return (bool)GetValue(SearchInHierarchiesProperty); }
			set
			{
				SetValue(SearchInHierarchiesProperty, value);
				NotifyPropertyChanged("SearchInHierarchies");
			}
		}

		private static void OnSearchInHierarchiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FindObjectDialog).SearchInHierarchies = (bool)e.NewValue;
		}

		public ObservableCollection<HierarchyTreeViewItemViewModel> RootNodes
		{
			get { return m_TreeViewRootNodes; }
			set { m_TreeViewRootNodes = value; }
		}

		/// <summary>
		/// Expected to be one of Simulation, Properties, Flowsheet or PSVFlowsheet. It chooses the
		/// load filters, the settings slot, which commands are enabled and the navigation prefix.
		/// </summary>
		public string Environment { get; set; }

		/// <summary>
		/// When null, PublishFODOpenInPSVEvent, FindSelectedObject and GoToNode return without
		/// acting. IsPropertiesObject and IsPFSObjectVisible read App.ActiveDocument directly, so
		/// App must be set before the tree is built in the Properties and PSVFlowsheet
		/// environments.
		/// </summary>
		public IApwnApplication App { get; set; }

		/// <summary>
		/// An optional dotted path that limits the tree. InitializeTreeView strips its
		/// "Top.appModelV8." prefix and, outside Properties, collapses ".Data." to "." before it
		/// matches paths.
		/// </summary>
		public string LoadScope { get; set; }

		/// <summary>
		/// May hold a relative flowsheet name. In the flowsheet environments, LoadSettings rewrites
		/// it in place to an absolute tree path through GetDecoratedFlowsheetSubject.
		/// </summary>
		public string FlowsheetSubject { get; set; }

		public ICommand IContextMenuFindOnFlowsheetCommand
		{
			get
			{
				// Created lazily and then reused, so RaiseContextMenuCanExecuteChanged always
				// reaches the same DelegateCommand instance.
				if (m_IContextMenuFindOnFlowsheetCommand == null)
				{
					m_IContextMenuFindOnFlowsheetCommand = new DelegateCommand<object>(
						this.ExecuteContextMenuFindOnFlowsheetCommand,
						this.CanExecuteContextMenuFindOnFlowsheetCommand);
				}
				return m_IContextMenuFindOnFlowsheetCommand;
			}
		}

		/// <summary>
		/// The command parameter is the context menu itself. The clicked object is found through
		/// its placement target, and auto-detect then decides between locating it on the flowsheet
		/// and opening its browser form.
		/// </summary>
		void ExecuteContextMenuFindOnFlowsheetCommand(object parameter)
		{
			if (parameter == null)
			{
				return;
			}
			FindObjectDialogContextMenu fodContextMenu = parameter as FindObjectDialogContextMenu;
			if (fodContextMenu == null)
			{
				return;
			}
			m_currentSearchObject = GetSelectedObject(fodContextMenu);
			ViewCurrentObject(ViewType.AutoDetect);
		}

		/// <summary>
		/// Enabled only in the Flowsheet or PSVFlowsheet environments, and only for an object that
		/// IsPFSObject accepts or whose Type is PSVALVE.
		/// </summary>
		bool CanExecuteContextMenuFindOnFlowsheetCommand(object parameter)
		{
			if (parameter == null)
			{
				return false;
			}
			FindObjectDialogContextMenu fodContextMenu = parameter as FindObjectDialogContextMenu;
			if (fodContextMenu == null)
			{
				return false;
			}

			SearchObject so = GetSelectedObject(fodContextMenu);
			if (so == null)
			{
				return false;
			}

			if (Environment != FindObjectDialog.Flowsheet && Environment != FindObjectDialog.PSVFlowsheet)
			{
				return false;
			}

			if (IsPFSObject(so) == false && (IsPSVBlockObject(so.Type) == false))
			{
				return false;
			}

			return true;
		}

		public ICommand IContextMenuViewInputCommand
		{
			get
			{
				if (m_IContextMenuViewInputCommand == null)
				{
					m_IContextMenuViewInputCommand = new DelegateCommand<object>(
						this.ExecuteContextMenuViewInputCommand,
						this.CanExecuteContextMenuViewInputCommand);
				}
				return m_IContextMenuViewInputCommand;
			}
		}

		void ExecuteContextMenuViewInputCommand(object parameter)
		{
			if (parameter == null)
			{
				return;
			}
			FindObjectDialogContextMenu fodContextMenu = parameter as FindObjectDialogContextMenu;
			if (fodContextMenu == null)
			{
				return;
			}
			m_currentSearchObject = GetSelectedObject(fodContextMenu);
			// In a PSV flowsheet the input form is opened by publishing an event with
			// ID_BLOCK_INPUT instead of navigating the browser tree.
			if (Environment == PSVFlowsheet)
			{
				int cmdId = ID_BLOCK_INPUT;
				PublishFODOpenInPSVEvent(cmdId);
				return;
			}
			ViewCurrentObject(ViewType.InputForm);
		}

		/// <summary>
		/// Disabled for PSVALVE objects, whose forms these commands do not handle; any other
		/// resolved object is accepted.
		/// </summary>
		bool CanExecuteContextMenuViewInputCommand(object parameter)
		{
			if (parameter == null)
			{
				return false;
			}
			FindObjectDialogContextMenu fodContextMenu = parameter as FindObjectDialogContextMenu;
			if (fodContextMenu == null)
			{
				return false;
			}
			SearchObject so = GetSelectedObject(fodContextMenu);
			if (so == null)
			{
				return false;
			}
			if (IsPSVBlockObject(so.Type))
			{
				return false;
			}
			return true;
		}

		public ICommand IContextMenuViewResultsCommand
		{
			get
			{
				if (m_IContextMenuViewResultsCommand == null)
				{
					m_IContextMenuViewResultsCommand = new DelegateCommand<object>(
						this.ExecuteContextMenuViewResultsCommand,
						this.CanExecuteContextMenuViewResultsCommand);
				}
				return m_IContextMenuViewResultsCommand;
			}
		}

		void ExecuteContextMenuViewResultsCommand(object parameter)
		{
			if (parameter == null)
			{
				return;
			}
			FindObjectDialogContextMenu fodContextMenu = parameter as FindObjectDialogContextMenu;
			if (fodContextMenu == null)
			{
				return;
			}
			m_currentSearchObject = GetSelectedObject(fodContextMenu);
			if (Environment == PSVFlowsheet)
			{
				int commandID = 0;
					commandID = ID_BLOCK_RESULTS;
					// string.Equals here is ordinal and case-sensitive, so only an exact
					// "HIERARCHY" switches to the results-summary command.
					if (string.Equals(m_currentSearchObject.Type, "HIERARCHY"))
					{
						commandID = ID_RESULTS_SUMMARY;
					}
				PublishFODOpenInPSVEvent(commandID);
				return;
			}
			ViewCurrentObject(ViewType.ResultsForm);
		}

		/// <summary>
		/// Enabled when Status equals the warning or the available results text, or when bit 0x2 of
		/// the numeric StatusCode is clear. For example, StatusCode "5" gives 5 &amp; 2 = 0 and
		/// enables the command, while "3" gives 2 and leaves the decision to Status.
		/// </summary>
		bool CanExecuteContextMenuViewResultsCommand(object parameter)
		{
			if (parameter == null)
			{
				return false;
			}
			FindObjectDialogContextMenu fodContextMenu = parameter as FindObjectDialogContextMenu;
			if (fodContextMenu == null)
			{
				return false;
			}
			SearchObject so = GetSelectedObject(fodContextMenu);
			if (so == null)
			{
				return false;
			}
			if (IsPSVBlockObject(so.Type))
			{
				return false;
			}
			int val = 0x0;
			// If StatusCode does not parse, TryParse leaves val at 0, so the bit test passes and
			// the command is enabled.
			int.TryParse(so.StatusCode, out val);
			if (so.Status == ApwnResources.ResultsWarning || so.Status == ApwnResources.ResultsAvailable || (val & 0x2) == 0x0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Expects m_currentSearchObject to be set, because its fields are read without a check. If
		/// there is no active ValvoTecWindow with a Unity container, the method returns without
		/// closing the dialog.
		/// </summary>
		void PublishFODOpenInPSVEvent(int nCommandId)
		{
			if (App == null)
			{
				return;
			}

			FODOpenFormInPSVEventArgs eventArgs = new FODOpenFormInPSVEventArgs();
			eventArgs.ModelType = m_currentSearchObject.Type;
			eventArgs.CommandID = nCommandId;
			// NavigationPath is Path with leading characters from the character set of "Plant."
			// removed by TrimStart.
			eventArgs.NavigationPath = m_currentSearchObject.Path.TrimStart("Plant.".ToCharArray());
			eventArgs.ObjectName = m_currentSearchObject.FullName;

			ValvoTecWindow activeWin = (this.App as IShellApplication).ActiveWindow as ValvoTecWindow;
			if (activeWin == null || activeWin.UnityContainer == null)
			{
				return;
			}

			// Closing raises Closed, which saves the session settings, before subscribers of the
			// published event run.
			this.Close();
			activeWin.UnityContainer.Resolve<IEventAggregator>().GetEvent<FODOpenFormInPSVEvent>().Publish(eventArgs);
		}

		/// <summary>
		/// Re-queries CanExecute for all three context-menu commands. The casts hold because each
		/// getter always creates a DelegateCommand&lt;object&gt;.
		/// </summary>
		public void RaiseContextMenuCanExecuteChanged()
		{
			((DelegateCommand<object>)IContextMenuFindOnFlowsheetCommand).RaiseCanExecuteChanged();
			((DelegateCommand<object>)IContextMenuViewInputCommand).RaiseCanExecuteChanged();
			((DelegateCommand<object>)IContextMenuViewResultsCommand).RaiseCanExecuteChanged();
		}

		/// <summary>
		/// For a grid cell, returns the SearchObject in its DataContext. For a tree StackPanel,
		/// returns the first loaded object whose Path equals the node's HierarchyScope. Returns
		/// null for any other target, or for a tree node at which no loaded path ends.
		/// </summary>
		SearchObject GetSelectedObject(FindObjectDialogContextMenu fodContextMenu)
		{
			SearchObject so = null;
			if (fodContextMenu.PlacementTarget is DataGridCell)
			{
				DataGridCell pt = fodContextMenu.PlacementTarget as DataGridCell;
				if (pt.DataContext is SearchObject)
				{
					so = pt.DataContext as SearchObject;
				}
			}
			else if (fodContextMenu.PlacementTarget is StackPanel)
			{
				StackPanel pt = fodContextMenu.PlacementTarget as StackPanel;
				if (pt.DataContext is HierarchyTreeViewItemViewModel)
				{
					HierarchyTreeViewItemViewModel treeViewItemVM = pt.DataContext as HierarchyTreeViewItemViewModel;
					so = m_lstSearchObjects.Find(p => p.Path == treeViewItemVM.HierarchyScope);
				}
			}

			return so;
		}

		public FindObjectDialog()
		{
			// Only event wiring happens here. The tree is built later in OnContentRendered, once
			// the window has been shown.
			InitializeComponent();
			SearchBox_Instance.SearchBoxTextChangedEvent += new SearchBox.SearchBoxTextChangedHandler(SearchBox_Instance_SearchBoxTextChangedEvent);
			Loaded += new RoutedEventHandler(FindObjectDialog_Loaded);
			HierarchyTreeView.MouseDoubleClick += new MouseButtonEventHandler(HierarchyTreeView_MouseDoubleClick);
			Closed += new EventHandler(FindObjectDialog_Closed);
		}

		void FindObjectDialog_Loaded(object sender, RoutedEventArgs e)
		{
			// Set on Loaded so that bindings to the commands, RootNodes and SearchInHierarchies
			// resolve against this window. In Properties the hierarchy checkbox is disabled, but
			// its restored value still applies to searches.
			DataContext = this;
			if (Environment == Properties)
			{
				ChkSearchInHierarchies.IsEnabled = false;
			}

			HideWindowMinimumButton();
		}

		private void HideWindowMinimumButton()
		{
		}

		protected override void OnContentRendered(EventArgs e)
		{
			base.OnContentRendered(e);

			//search on treeview is a time consuming operation, will let UI idle

			this.Cursor = Cursors.Wait;
			// The tree is loaded on the UI thread. The wait cursor and the disabled search box
			// cover the time until it is finished.
			SearchBox_Instance.IsEnabled = false;

			InitializeTreeView();

			SearchBox_Instance.IsEnabled = true;
			this.Cursor = Cursors.Arrow;

			// Must follow InitializeTreeView, because LoadSettings searches
			// HierarchyTreeView.Items for the remembered node.
			LoadSettings();

		}

		void SearchBox_Instance_SearchBoxTextChangedEvent(string strNewText)
		{
			// Clearing the box empties the grid but keeps the current scope and tree selection.
			if (string.IsNullOrEmpty(strNewText))
			{
				//Treeview doesn't change, NO need to refresh it 
				m_strSearchText = string.Empty;
				DataGrid_SearchResult.ItemsSource = new List<SearchObject>();
			}
			else
			{
				strNewText = strNewText.Trim();
				// For example, after "B1" the text "b1 " is trimmed and compared ignoring case, so
				// no new search runs.
				if (string.Equals(m_strSearchText, strNewText, StringComparison.OrdinalIgnoreCase))
				{
					return;
				}
				m_strSearchText = strNewText;
				LoadSearchResults();
			}
		}

		/// <summary>
		/// Wildcard match of one name against a filter, case-insensitive because both strings are
		/// upper-cased. '*' matches any run of characters and '?' matches one character. An empty
		/// filter never matches. Example: "B*1" splits into sections "B" and "1", anchored at both
		/// ends; "B21" matches, while "B12" fails because its "1" is not at the end.
		/// </summary>
		private bool MatchFilter(string sName, string sFilter)
		{
			if (string.IsNullOrEmpty(sFilter))
			{
				return false;
			}

			Collection<string> sections = new Collection<string>();
			if (sFilter.Length <= 0)
			{
				sFilter = "*";
			}

			sName = sName.ToUpper();
			sFilter = sFilter.ToUpper();
			int nSecLen = sFilter.Length;
			int i;
			// Splits the filter at '*' into literal sections. Setting i to the next '*' lets the
			// loop increment step past it, so runs of '*' yield no empty sections.
			for (i = 0; i < nSecLen; i++)
			{
				if (sFilter[i] != '*')
				{
					int next = sFilter.IndexOf('*', i);
					if (next > i)
					{
						sections.Add(sFilter.Substring(i, next - i));
						i = next;
					}
					else
					{
						sections.Add(sFilter.Substring(i));
						break;
					}
				}
			}
			// A filter that does not begin with '*' must match at the first character of the name,
			// and one that does not end with '*' must match up to its last character.
			bool bAnchorStart = !(sFilter[0] == '*');
			bool bAnchorEnd = !(sFilter[nSecLen - 1] == '*');

			bool bReturn = true;

			nSecLen = sName.Length;
			int nCurrentSign = 0;
			// Scans the name left to right and consumes the sections in order. A section starting
			// with '?' may begin at any character.
			for (i = 0; (i < nSecLen) && (nCurrentSign < sections.Count); i++)
			{
				if (sections[nCurrentSign][0] == '?' || sName[i] == sections[nCurrentSign][0])
				{
					int nTempSecLen = sections[nCurrentSign].Length;
					//If the last section will exceed the end, it will not match
					if (i + nTempSecLen > nSecLen)
					{
						bReturn = false;
						break;
					}
					int nCurSecindex = 1;
					for (; nCurSecindex < nTempSecLen; nCurSecindex++)
					{
						if (sections[nCurrentSign][nCurSecindex] != '?' && sName[i + nCurSecindex] != sections[nCurrentSign][nCurSecindex])
						{
							break;
						}
					}
					if (nCurSecindex >= nTempSecLen)
					{
						// The last section of an end-anchored filter found before the end of the
						// name is skipped, so the scan looks for a later occurrence that reaches
						// the end.
						if ((nCurrentSign != 0 || bAnchorStart == false) && nCurrentSign == (sections.Count - 1) && bAnchorEnd && i + nTempSecLen < nSecLen)
						{
							continue;
						}
						nCurrentSign++;
						i += nTempSecLen - 1;
					}
					else
					{
						// A partial match of the first section of a start-anchored filter fails at
						// once, because it could only have started at the first character.
						if (nCurrentSign == 0 && bAnchorStart)
						{
							bReturn = false;
							break;
						}
						continue;
					}
				}
				else
				{
					// When the filter is start-anchored, a first character that differs from the
					// first section cannot be skipped.
					if ((i == 0) && bAnchorStart)
					{
						bReturn = false;
						break;
					} continue;
				}
			}

			//The filter has more section than sName has
			if (nCurrentSign < sections.Count)
			{
				return false;
			}
			//The filter is anchored at the end, but the last character of sName isn't at the end of filter
			if (bAnchorEnd && i < nSecLen)
			{
				return false;
			}

			return bReturn;
		}

		/// <summary>
		/// Runs only when both the search text and the scope are non-empty; otherwise the grid
		/// keeps what it shows. Candidates are objects whose Path starts with the scope. Without
		/// wildcards, the last path segment is tested for a case-insensitive substring, an exact
		/// name ranks first, and a case-sensitive match on FullName is the fallback. With '?' or
		/// '*', MatchFilter decides. Results are ordered by rank, then by the number of dots in
		/// FullName, then by FullName length.
		/// </summary>
		void LoadSearchResults()
		{
			if (string.IsNullOrEmpty(m_strSearchText) || string.IsNullOrEmpty(m_strSearchScope))
			{
				return;
			}

			List<SearchObject> lstSearchResults = new List<SearchObject>();
			//Seach with filters "?,*"
			List<SearchOrderObject> lstTempSearchResults = new List<SearchOrderObject>();

			foreach (SearchObject so in m_lstSearchObjects)
			{
				if (so.Path.StartsWith(m_strSearchScope))
				{
					if (!SearchInHierarchies)
					{
						//only search name with different nested levels
						//Those for one object, except it's in the search scope, should be filtered out.
						string strPath = so.Path.Substring(so.Path.IndexOf(m_strSearchScope) + m_strSearchScope.Length);
						// With hierarchy search off, objects inside nested blocks below the scope
						// are dropped. For example, with scope "Plant", "Plant.Blocks.B1" reduces
						// to "B1" and is kept, while "Plant.Blocks.B1.Blocks.B2" reduces to
						// "B1.Blocks.B2" and is skipped. A remainder such as ".Streams.S1" is kept
						// because it starts with a listed group.
						if (strPath.StartsWith(".Blocks."))
						{
							strPath = strPath.Substring(8);
						}
						if ( strPath.Contains(".Blocks." ) || 
							strPath.Contains(".Streams." ) || 
							strPath.Contains( ".Setup." ) ||
							strPath.Contains( ".Flowsheet." ) ||
							strPath.Contains( ".Flowsheeting Options." ) ||
							strPath.Contains( ".Analysis." ) ||
							strPath.Contains( ".Convergence." ) ||
							strPath.Contains( ".Model Analysis Tools." ) ||
							strPath.Contains( ".EO Configuration." ) )
						{
							if (!(strPath.StartsWith( ".Streams." ) ||
								strPath.StartsWith( ".Setup." ) ||
								strPath.StartsWith( ".Flowsheet.") ||
								strPath.StartsWith( ".Flowsheeting Options." ) ||
								strPath.StartsWith( ".Analysis." ) ||
								strPath.StartsWith( ".Convergence." ) ||
								strPath.StartsWith( ".Model Analysis Tools." ) ||
								strPath.Contains( ".EO Configuration." ) ) )
							{
								continue;
							}
						}
					}

					// Only the last path segment is the object's own name for the match; the
					// segments before it are ancestors.
					string szTempPath = so.Path.Substring(so.Path.LastIndexOf(".") + 1);
					if (!m_strSearchText.Contains('?') && !m_strSearchText.Contains('*'))
					{
						//if sTemp is started with searchtext, put it in top of result list
						int nIndex = szTempPath.ToUpper().IndexOf(m_strSearchText.ToUpper());
						if (szTempPath.ToUpper() == m_strSearchText.ToUpper())
						{
							nIndex = -2;
						}
						if (nIndex != -1)
						{
							lstTempSearchResults.Add(new SearchOrderObject() { Index = nIndex, SearchObject = so });
						}
						else
						{
							// A name without the text can still match on FullName. This check is
							// case-sensitive, unlike the name check above.
							if (so.FullName.Contains(m_strSearchText))
							{
								lstTempSearchResults.Add(new SearchOrderObject() { Index = 0, SearchObject = so });
							}
						}
					}
					else
					{
						if (MatchFilter(szTempPath, m_strSearchText))
						{
							lstTempSearchResults.Add(new SearchOrderObject() { Index = 0, SearchObject = so });
						}
					}
				}
			}
			// OrderBy and ThenBy are stable, so objects that tie on all three keys keep their load
			// order.
			foreach (var strTempSearchResult in
				lstTempSearchResults.OrderBy(so => so.Index).
				ThenBy(so => so.SearchObject.FullName.Count(p => p.Equals('.'))).
				ThenBy(so => so.SearchObject.FullName.Length))
			{
				lstSearchResults.Add(strTempSearchResult.SearchObject);
			}

			DataGrid_SearchResult.ItemsSource = lstSearchResults;
		}

		/// <summary>
		/// Builds m_lstSearchObjects and the tree from the full object list. Objects are filtered
		/// by environment and then narrowed to LoadScope, falling back to the nearest ancestor of
		/// LoadScope that contains objects. Each object is first held as a seven-item list: name,
		/// full name, status code, generic type, type, raw key, raw key. The two copies of the key
		/// later become Path and OriginalPath.
		/// </summary>
		void InitializeTreeView()
		{
			m_lstSearchObjects.Clear();

			List<List<string>> lstPaths = new List<List<string>>();
			// Top.appModelV8.Streams -> Streams
			if (!string.IsNullOrEmpty(LoadScope))
			{
				// Top.appModelV8.Streams -> Streams
				LoadScope = LoadScope.Replace("Top.appModelV8.", "");
				if (Environment != Properties)
				{
					//Data group is hidden in Simulation environment.
					LoadScope = LoadScope.Replace(".Data.", ".");
				}
			}
			//
			//ListAll
			Dictionary<string, string> dicPath = HelperFuncs.MMGetListAllObjectsOfaGivenType(Environment == Properties ? 1 : 0);
			m_fodContextMenu = new FindObjectDialogContextMenu(this);
			foreach (var myPair in dicPath)
			{
				List<string> lstPath = new List<string>();

				string[] arrTemp = myPair.Value.Split(';');
				lstPath.Add(arrTemp[0]);
				lstPath.Add(arrTemp[1]);
				lstPath.Add(arrTemp[2]);
				// A six-field value carries both a generic type and a type. A five-field value is
				// a subobject: it gets an empty generic type and takes its fourth field as the
				// type.
				if (arrTemp.Length == 6)
				{
					lstPath.Add(arrTemp[3]);

					// A type of "MAIN", in any case, is replaced by the generic type whenever the
					// generic type is non-empty.
					if (!string.IsNullOrEmpty(arrTemp[3]) && !string.IsNullOrEmpty(arrTemp[4]) &&
						string.Equals(arrTemp[4], "MAIN", StringComparison.OrdinalIgnoreCase))
					{
						arrTemp[4] = arrTemp[3];
					}
					lstPath.Add(arrTemp[4]);
				}
				//Subobject
				else if (arrTemp.Length == 5)
				{
					lstPath.Add(string.Empty);
					lstPath.Add(arrTemp[3]);
				}
				lstPath.Add(myPair.Key);
				lstPath.Add(myPair.Key);

				//Add into lstPaths any objects meet the requirements
				//Properties env
				if (Environment == Properties)
				{
					// In Properties, only objects that IsPropertiesObject accepts are kept, and
					// PSV scenario, tank and valve types are excluded.
					bool bIsPropertyObject = IsPropertiesObject(myPair.Key, lstPath[3]);
					if (!bIsPropertyObject || IsPSVObject(lstPath[4]) )
					{
						continue;
					}
				}
				//Simulation env
				if (Environment == FindObjectDialog.Simulation || Environment == FindObjectDialog.Flowsheet)
				{
					// Simulation and Flowsheet keep objects outside the property groups that
					// IsSimulationObject rejects, and exclude the same PSV types.
					bool bIsSimulationObject = IsSimulationObject(myPair.Key, lstPath[3]);
					if (!bIsSimulationObject || IsPSVObject(lstPath[4]) )
					{
						continue;
					}
				}
				//PSV Env
				if (Environment == FindObjectDialog.PSVFlowsheet)
				{
					// The temporary SearchObject only lets IsPFSObject read the types. In the PSV
					// flowsheet, only flowsheet-kind or PSVALVE objects that are visible in the
					// model are kept.
					SearchObject so = new SearchObject(m_fodContextMenu);
					so.GenericType = lstPath[3];
					so.Type = lstPath[4];
					if (IsPFSObject(so) == false && (IsPSVBlockObject(so.Type) == false) ||
						IsPFSObjectVisible(myPair.Key) == false)
					{
						continue;
					}
				}
				lstPaths.Add(lstPath);
			}
			//
			//Filter with specified Scope
			List<List<string>> newPaths = new List<List<string>>();
			if (!string.IsNullOrEmpty(LoadScope))
			{
				// PATH：Block.B1.Blocks.HCUIP1.Sensitivity
				string s = LoadScope;
				bool bFound = false;
				// Walks up LoadScope one segment at a time until some path lies below it. For
				// example, "Blocks.B1.Blocks.HCUIP1.Sensitivity" tries "Blocks.B1.Blocks.HCUIP1",
				// then "Blocks.B1.Blocks", and so on. If nothing matches and no dot remains, no
				// paths survive.
				while (!bFound)
				{
					foreach (List<string> path in lstPaths)
					{
						//Temperal solution: Get original path
						if (GetAlterantPath(path[5]).StartsWith(s + "."))
						{
							// Matching s + "." prevents "Blocks.B1" from also matching a sibling
							// such as "Blocks.B10".
							bFound = true;
							break;
						}
					}
					if (!bFound)
					{
						//PATH :Data.Data.Blocks.HCUIP1.Sensitivity
						//to see whether "Data.Blocks.HCUIP1"Ancestral node exists [also may be needed to match "Data.Data.Blocks.HCUIP1"]
						if (s.Contains(".") == false)
						{
							break;
						}
						s = s.Substring(0, s.LastIndexOf("."));
					}
				}
				if (bFound)
				{
					string szTempLoadPath = s + ".";
					foreach (List<string> path in lstPaths)
					{
						//Temperal solution: Get original path
						if (GetAlterantPath(path[5]).StartsWith(szTempLoadPath))
						{
							newPaths.Add(new List<string>() { path[0], path[1], path[2], path[3], path[4], path[5], path[6] });
						}
					}
				}
				// Whenever LoadScope is set, the narrowed list replaces the full list, even when
				// it is empty.
				lstPaths.Clear();
				lstPaths = newPaths;
			}

			// An empty list shows a message and leaves both the tree and m_lstSearchObjects empty;
			// LoadSettings still runs afterwards.
			if (lstPaths.Count == 0)
			{
				MessageBox.Show("Find nothing under this scope!", "LanroVex");
				return;
			}
			// Sort the paths
			List<List<string>> temp = new List<List<string>>();
			foreach (List<string> sTemp in lstPaths)
			{
				// Path becomes the dotted display path under a "Plant" root. The untouched key is
				// kept as OriginalPath for GoToNodeEx, IsPFSObjectVisible and
				// GetSubobjectBlockType.
				string sOriginalPath = GetAlterantPath(sTemp[5]);
				//Temperal solution: Get original path
				sOriginalPath = "Plant." + sOriginalPath;
				temp.Add(new List<string>() { sTemp[0], sTemp[1], sTemp[2], sTemp[3], sTemp[4], sOriginalPath, sTemp[6] });
			}
			foreach (List<string> path in temp)
			{
				SearchObject so = new SearchObject(m_fodContextMenu)
				{
					Name = path[0],
					FullName = path[1],
					StatusCode = path[2],
					GenericType = path[3],
					Type = path[4],
					Description = string.Empty,
					Path = path[5],
					OriginalPath = path[6]
				};
				m_lstSearchObjects.Add(so);
			}
			List<string> lstTree = new List<string>();
			foreach (List<string> lstTemp in temp)
			{
				lstTree.Add(lstTemp[5]);
			}
			// lstTree is sorted before the tree is built, because nodes are created in list order
			// and that order becomes the sibling order in the tree.
			StringComparer cp = new StringComparer();
			lstTree.Sort(cp);
			GenerateTreeviewData(lstTree);
		}

		/// <summary>
		/// Converts a raw '!' key to the dotted form used for filtering. A leading "Data!" is
		/// dropped, and outside Properties "!Data!" segments are collapsed. Example:
		/// "Data!Blocks!B1!Data!X" gives "Blocks.B1.X" in Simulation and "Blocks.B1.Data.X" in
		/// Properties.
		/// </summary>
		private string GetAlterantPath(string strPath)
		{
			//!charts!
			//Data!charts!        		Properties
			//				!charts!		Simulation

			if (string.IsNullOrEmpty(strPath))
			{
				return string.Empty;
			}

			if (strPath.StartsWith("Data!"))
			{
				strPath = strPath.Substring(5);
			}
			if (Environment != Properties)
			{
				//Data!charts!        		Properties
				//!charts!		Simulation
				strPath = strPath.Replace("!Data!", "!");
			}
			strPath = strPath.Replace("!", ".");

			return strPath;
		}

		void DataGrid_SearchResult_Click(object sender, RoutedEventArgs e)
		{
			if (DataGrid_SearchResult.SelectedItem == null)
			{
				return;
			}
			// Only clicks that land on a hyperlink inside the grid open the selected object;
			// clicks anywhere else in a row are ignored.
			if (e.OriginalSource is System.Windows.Documents.Hyperlink == false)
			{
				return;
			}
			SearchObject so = DataGrid_SearchResult.SelectedItem as SearchObject;
			if (so == null)
			{
				return;
			}
			m_currentSearchObject = so;
			ViewCurrentObject(ViewType.AutoDetect);
		}

		/// <summary>
		/// Outside the two flowsheet environments this is always false. Inside them, an object is a
		/// flowsheet object when its Type or its GenericType, upper-cased, is one of the seven
		/// listed kinds.
		/// </summary>
		private bool IsPFSObject(SearchObject so)
		{
			if (so == null)
			{
				return false;
			}

			if (Environment != FindObjectDialog.Flowsheet && Environment != FindObjectDialog.PSVFlowsheet)
			{
				return false;
			}

			string strType = so.Type != null ? so.Type.ToUpper() : string.Empty;
			string strGenericType = so.GenericType != null ? so.GenericType.ToUpper() : string.Empty;
			if (strType == "BLOCK" || strType == "STREAM" || strType == "HIERARCHY" ||
				strType == "DESIGN-SPEC" || strType == "CALCULATOR" || strType == "TRANSFER" ||
				strType == "MEASUREMENT" || strGenericType == "BLOCK" || strGenericType == "STREAM" ||
				strGenericType == "HIERARCHY" || strGenericType == "DESIGN-SPEC" ||
				strGenericType == "CALCULATOR" || strGenericType == "TRANSFER" || strGenericType == "MEASUREMENT")
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Turns the raw key into a "Top.appModelV8." dotted path and asks the document's case for
		/// that node through the "HappNode" custom action; MMPFSHelper then decides visibility. For
		/// example, "Data!Blocks!B1" becomes "Top.appModelV8.Blocks.B1". An empty path is not
		/// visible, while a missing document, case or node counts as visible.
		/// </summary>
		private bool IsPFSObjectVisible(string strOriginalPath)
		{
			if (string.IsNullOrEmpty(strOriginalPath))
			{
				return false;
			}

			bool bVisible = true;

			//Find out visibility

			IApwnDocument ad = App.ActiveDocument;
			if (ad != null && ad.Case != null)
			{
				string szTmpPath = strOriginalPath.Replace("!", ".");
				if (szTmpPath.StartsWith("Data."))
				{
					szTmpPath = szTmpPath.Substring(5);
				}
				szTmpPath = "Top.appModelV8." + szTmpPath;

				IHNode tmpHNode = ad.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", new object[] { szTmpPath }) as IHNode;
				if (tmpHNode != null)
				{
					bVisible = MMPFSHelper.IsModelVisible(tmpHNode);
				}
			}

			return bVisible;
		}

		/// <summary>
		/// Rejects paths in several component and property groups. A "Properties." path is rejected
		/// only with one of the listed subgroups or a generic type of "DATA". The tests are
		/// substring tests on the converted path.
		/// </summary>
		private bool IsSimulationObject(string strPath, string strGenericType = "")
		{
			if (string.IsNullOrEmpty(strPath))
			{
				return false;
			}

			strPath = GetAlterantPath(strPath);

			if (strPath.Contains("CONNECT.")				||
				strPath.Contains("Henry-Comps.")			||
				strPath.Contains("Chemistry.")				||
				strPath.Contains("Stream-Attributes.")		||
				strPath.Contains("Assay/Blend.")			||
				(strPath.Contains("Properties.") &&
				(strPath.Contains("Advanced.")				||
				strPath.Contains(".Molecular Structure.")	||
				strPath.Contains("Parameters.")				||
				strPath.Contains("Property Methods.")		||
				strGenericType == "DATA" ) ) )
			{
				return false;
			}

			return true;
		}

		private bool IsPropertiesObject(string strPath, string strGenericType = "")
		{
			if (string.IsNullOrEmpty(strPath))
			{
				return false;
			}
			string strOriginalPath = strPath;
			strPath = GetAlterantPath(strPath);
			// First rejects paths that belong to simulation groups, then applies filters for the
			// document's analysis, estimation or regression mode. The mode checks require
			// App.ActiveDocument to be an ApwnDocument.
			if (strPath.Contains("Blocks.")				||
				strPath.Contains("Streams.")			||
				strPath.Contains("Sensors.")			||
				strPath.Contains("Stream-Class.")		||
				strPath.Contains("STREAM-CLASS.")		||
				strPath.Contains("Comp-Groups.")		||
				strPath.Contains("Comp-Lists.")			||
				strPath.Contains("CONNECT.")			||
				strPath.Contains("EO Configuration.")	||
				strPath.Contains("Model Analysis Tools.")	||
				strPath.Contains("Flowsheeting Options.")	||
				strPath.Contains("Reactions.Reactions.")||
				strPath.Contains("Utilities.")			||
				strPath.Contains("Flowsheet.")			||
				strPath.Contains("Convergence.")		||
				strPath.Contains("Stream-Groups.")
				)
			{
				return false;
			}

			//Filter objects in analysis mode
			var pmas = App.ActiveDocument as ApwnDocument;
			if ((pmas.IsAnalysisMode && !IsPropertiesAnalysisObject(strOriginalPath)))
			{
				return false;
			}

			//Filter objects in estimation mode
			if ((pmas.IsEstimationMode && !IsPropertiesEstimationObject(strOriginalPath)))
			{
				return false;
			}

			//Filter objects in regression mode
			if ((pmas.IsRegressionMode && !IsPropertiesRegressionObject(strOriginalPath)))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Scenario, tank and valve types, compared ignoring case. Objects of these types are
		/// excluded from the Properties, Simulation and Flowsheet lists.
		/// </summary>
		private bool IsPSVObject(string strType)
		{
			//PSV Scenario: do not filter these chemistry objects
			if (string.IsNullOrEmpty(strType))
			{
				return false;
			}
			if (string.Equals(strType, "PSVSCENARIO", StringComparison.OrdinalIgnoreCase) ||
				string.Equals(strType, "PSVTANK", StringComparison.OrdinalIgnoreCase) ||
				string.Equals(strType, "PSVALVE", StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only the valve type counts as a PSV block. Such objects can be found on the flowsheet,
		/// but the input and results commands are disabled for them.
		/// </summary>
		private bool IsPSVBlockObject(string strType)
		{
			if (string.IsNullOrEmpty(strType))
			{
				return false;
			}
			if (string.Equals(strType, "PSVALVE", StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// In analysis mode, only Regression paths are hidden.
		/// </summary>
		private bool IsPropertiesAnalysisObject(string strPath, string strGenericType = "")
		{
			if (string.IsNullOrEmpty(strPath))
			{
				return false;
			}
			strPath = GetAlterantPath(strPath);
			if (strPath.Contains("Regression."))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// In estimation mode, objects in analysis, regression and several property-customisation
		/// groups are hidden.
		/// </summary>
		private bool IsPropertiesEstimationObject(string strPath, string strGenericType = "")
		{
			if (string.IsNullOrEmpty(strPath))
			{
				return false;
			}
			strPath = GetAlterantPath(strPath);
			if (strPath.Contains("Analysis.")			||
				strPath.Contains("Regression.")			||
				strPath.Contains("Prop-Sets.")				||
				strPath.Contains("Chemistry.")				||
				strPath.Contains("User-Property.")			||
				strPath.Contains("CO-Package.")				||
				strPath.Contains("Assay/Blend.")			||
				strPath.Contains("PetroCharacterization.")
				)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Accepts any non-empty path, so regression mode hides nothing beyond the base Properties
		/// filter.
		/// </summary>
		private bool IsPropertiesRegressionObject(string strPath, string strGenericType = "")
		{
			if (string.IsNullOrEmpty(strPath))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Does nothing without a current object. Auto-detect in the flowsheet environments locates
		/// a visible flowsheet or PSV-valve object on the flowsheet unless it is a subobject, and
		/// every other case opens the browser form. The explicit input and results types always
		/// open the browser form. The dialog is closed at the end of every path.
		/// </summary>
		void ViewCurrentObject(ViewType vt)
		{
			if (m_currentSearchObject == null)
			{
				return;
			}
			if (vt == ViewType.AutoDetect)
			{
				if (Environment == Flowsheet || Environment == PSVFlowsheet)
				{
					bool bIsValid = true;

					bool bPFSObj = IsPFSObject(m_currentSearchObject);

					bool bPSVBlockObject = IsPSVBlockObject(m_currentSearchObject.Type);
					if (bPFSObj || bPSVBlockObject)
					{
						// Visibility is checked only for objects that could be located on the
						// flowsheet; an object hidden in the model falls back to its browser form.
						bIsValid = IsPFSObjectVisible(m_currentSearchObject.OriginalPath);
					}

					bool bIsSubobject = string.Equals(m_currentSearchObject.GenericType, "Subobject", StringComparison.OrdinalIgnoreCase);
					if (bIsValid && (bPFSObj || bPSVBlockObject) && !bIsSubobject)
					{
						FindObjectInFlowsheet();
					}
					else
					{
						NavigateToObjectView();
					}
				}
				else
				{
					NavigateToObjectView();
				}
			}
			else
			{
				NavigateToObjectView(vt == ViewType.ResultsForm);
			}

			this.Close();
		}

		void NavigateToObjectView(bool bViewResultsForm = false)
		{
			// Closing first raises Closed, so the session settings are saved before navigation
			// starts.
			this.Close();
			GoToNodeEx(bViewResultsForm);
		}

		/// <summary>
		/// Copies the live search state into the slot for the current environment. An Environment
		/// value that matches no branch saves nothing.
		/// </summary>
		private void SaveSettings()
		{
			try
			{
				if (Environment == FindObjectDialog.Simulation || Environment == Flowsheet)
				{
					//Save the current scope in simulation env
					s_strSimulationSearchScope = m_strSearchScope;
					s_strSimulationLeafNode = m_strLeafNode;
					s_bSimulationSearchInHierarchies = SearchInHierarchies;
					s_strSimulationSearchText = m_strSearchText;
				}
				else if ( Environment == FindObjectDialog.PSVFlowsheet)
				{
					s_strPSVSearchScope = m_strSearchScope;
					s_strPSVLeafNode = m_strLeafNode;
					s_bPSVSearchInHierarchies = SearchInHierarchies;
					s_strPSVSearchText = m_strSearchText;
				}
				else if (Environment == FindObjectDialog.Properties)
				{
					//Save the current scope in properties env
					s_strPropertiesSearchScope = m_strSearchScope;
					s_strPropertiesLeafNode = m_strLeafNode;
					s_bPropertiesSearchInHierarchies = SearchInHierarchies;
					s_strPropertiesSearchText = m_strSearchText;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "LanroVex");
			}
		}

		/// <summary>
		/// Restores the slot for the current environment, fills the search box and reselects the
		/// remembered tree node. Setting SearchInHierarchies here can already trigger a search, but
		/// m_strSearchText still holds the previous value at that point. The explicit reloads below
		/// run only when no node was reselected or the scope is "Plant".
		/// </summary>
		private void LoadSettings()
		{
			try
			{
				if (Environment == FindObjectDialog.Simulation || Environment == Flowsheet)
				{
					//Load the last scope in simulation env
					m_strSearchScope = s_strSimulationSearchScope;
					m_strLeafNode = s_strSimulationLeafNode;
					SearchInHierarchies = s_bSimulationSearchInHierarchies;
					m_strSearchText = s_strSimulationSearchText;
				}
				else if (Environment == FindObjectDialog.PSVFlowsheet)
				{
					m_strSearchScope = s_strPSVSearchScope;
					m_strLeafNode = s_strPSVLeafNode;
					SearchInHierarchies = s_bPSVSearchInHierarchies;
					m_strSearchText = s_strPSVSearchText;
				}
				else if (Environment == FindObjectDialog.Properties)
				{
					//Load the last scope in properties env
					m_strSearchScope = s_strPropertiesSearchScope;
					m_strLeafNode = s_strPropertiesLeafNode;
					SearchInHierarchies = s_bPropertiesSearchInHierarchies;
					m_strSearchText = s_strPropertiesSearchText;
				}

				if (!string.IsNullOrEmpty(m_strSearchText) && !string.IsNullOrEmpty(m_strSearchText.Trim()))
				{
					// m_strSearchText already holds this text. If setting Text raises the search
					// box event, the handler sees equal text and returns, so the search runs only
					// where this method asks for it.
					SearchBox_Instance.SearchTextBox.Text = m_strSearchText;
					SearchBox_Instance.SearchTextBox.Focus();
					SearchBox_Instance.SearchTextBox.CaretIndex = m_strSearchText.Length;
				}

				bool bFoundItemInTreeitems = false;

				if (Environment == Flowsheet || Environment == PSVFlowsheet)
				{
					// In flowsheet environments, the remembered node is reused only while it lies
					// in the flowsheet that is currently open. Otherwise the flowsheet's own node
					// becomes the scope.
					FlowsheetSubject = GetDecoratedFlowsheetSubject();
					if (this.m_strSearchScope == FlowsheetSubject)
					{
						string strToBeFoundPath = this.m_strSearchScope;
						if (!string.IsNullOrEmpty(this.m_strLeafNode))
						{
							strToBeFoundPath = m_strSearchScope + "." + m_strLeafNode;
						}

						foreach (object oTemp in HierarchyTreeView.Items)
						{
							HierarchyTreeViewItemViewModel treeViewItem = oTemp as HierarchyTreeViewItemViewModel;
							FindTreeItem(treeViewItem, strToBeFoundPath, ref bFoundItemInTreeitems);
						}
					}

					//New open FODDlg or not found
					if (!bFoundItemInTreeitems)
					{
						// The scope is reset to the flowsheet subject even if no tree node matches
						// it, so searches still run under that path.
						m_strSearchScope = FlowsheetSubject;
						foreach (object oTemp in HierarchyTreeView.Items)
						{
							HierarchyTreeViewItemViewModel treeViewItem = oTemp as HierarchyTreeViewItemViewModel;
							FindTreeItem(treeViewItem, FlowsheetSubject, ref bFoundItemInTreeitems);
						}
					}

					// Results are reloaded here when no node was found, or when the scope is
					// "Plant".
					if ((bFoundItemInTreeitems == false || m_strSearchScope == "Plant") &&
						!string.IsNullOrEmpty(m_strSearchText))
					{
						LoadSearchResults();
					}
				}
				else
				{
					//Pre-selecte the last node
					if (!string.IsNullOrEmpty(this.m_strSearchScope))
					{
						string strToBeFoundPath = this.m_strSearchScope;
						if (!string.IsNullOrEmpty(this.m_strLeafNode))
						{
							strToBeFoundPath = m_strSearchScope + "." + m_strLeafNode;
						}

						foreach (object oTemp in HierarchyTreeView.Items)
						{
							HierarchyTreeViewItemViewModel treeViewItem = oTemp as HierarchyTreeViewItemViewModel;
							FindTreeItem(treeViewItem, strToBeFoundPath, ref bFoundItemInTreeitems);
						}
					}

					//New open FODDlg or not found
					if (!bFoundItemInTreeitems)
					{
						// A first opening, or a remembered node that is no longer in the tree,
						// falls back to the "Plant" root scope.
						this.m_strSearchScope = "Plant";
					}

					//Plant is a valid scope to search, so previous search results are reloaded for it
					if ((bFoundItemInTreeitems == false) || m_strSearchScope == "Plant")
					{
						// Reloads for the "Plant" scope and for the fallback when no node was
						// found.
						if (!string.IsNullOrEmpty(m_strSearchText))
						{
							LoadSearchResults();
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "LanroVex");
			}
		}

		/// <summary>
		/// Turns a relative flowsheet name into an absolute tree path and writes it back to
		/// FlowsheetSubject. Example: "B1.B2" becomes "Plant.Blocks.B1.Blocks.B2". Values that are
		/// "Plant" or already contain "Blocks." are kept, so repeated calls give the same result,
		/// and an empty value becomes "Plant".
		/// </summary>
		private string GetDecoratedFlowsheetSubject()
		{
			//Modify subject to be the absolute path
			if (!string.IsNullOrEmpty(FlowsheetSubject) && FlowsheetSubject != "Plant" &&
				!FlowsheetSubject.Contains("Blocks."))
			{
				FlowsheetSubject = FlowsheetSubject.Replace(".", ".Blocks.");
				FlowsheetSubject = "Plant.Blocks." + FlowsheetSubject;
			}

			//If Flowsheet's parent object is not assigned or other, simply assign it to "Plant"
			if (string.IsNullOrEmpty(FlowsheetSubject))
			{
				FlowsheetSubject = "Plant";
			}

			return FlowsheetSubject;
		}

		void FindTreeItem(HierarchyTreeViewItemViewModel tivm, string strTreeItemNode, ref bool bFound)
		{
			// A null node or an empty target resets bFound to false.
			if (tivm == null || string.IsNullOrEmpty(strTreeItemNode))
			{
				bFound = false;
				return;
			}

			// Depth-first search by HierarchyScope. On a match, only the direct parent is expanded
			// before the node is selected, and the search stops at the first match.
			if (tivm.HierarchyScope == strTreeItemNode)
			{
				bFound = true;

				if (tivm.Parent != null)
				{
					tivm.Parent.IsExpanded = true;
				}

				tivm.IsSelected = true;

				return;
			}

			if (tivm.Children != null)
			{
				foreach (HierarchyTreeViewItemViewModel item in tivm.Children)
				{
					FindTreeItem(item, strTreeItemNode, ref bFound);

					if (bFound)
					{
						return;
					}
				}
			}
		}

		void FindObjectDialog_Closed(object sender, EventArgs e)
		{
			//Store the settings of the FindObjectDialog and save them in Session Variables
			SaveSettings();
		}

		#region Build the TREEVIEW

		/// <summary>
		/// Each sorted path is split on '.': the first segment is the root and the rest form a
		/// chain below it. For example, "Plant.Blocks.B1" and "Plant.Blocks.B2" share the Plant and
		/// Blocks nodes and add B1 and B2 as siblings.
		/// </summary>
		public void GenerateTreeviewData(List<string> lstTreeView)
		{
			HierarchyTreeViewItemViewModel treeviewRootNode = null;

			foreach (string s in lstTreeView)
			{
				string[] arrStrItemsChain = s.Split('.');
				// generate root nodes
				treeviewRootNode = GenerateRootNodes(arrStrItemsChain[0]);
				// generate iteration nodes
				GenerateIterationNodes(treeviewRootNode, arrStrItemsChain);
			}

			//default select the root node
			if (RootNodes.Count > 0)
			{
				RootNodes[0].IsSelected = true;
			}
		}
		/// <summary>
		/// Returns the existing root whose Name compares equal to strName, or creates and adds a
		/// new root, so each distinct first segment yields one root.
		/// </summary>
		public HierarchyTreeViewItemViewModel GenerateRootNodes(string strName)
		{
			bool bFindResult = false;
			HierarchyTreeViewItemViewModel findNode = null;
			foreach (HierarchyTreeViewItemViewModel ti in RootNodes)
			{
				if (ti.Name.CompareTo(strName) == 0)
				{
					bFindResult = true;
					findNode = ti;
					break;
				}
			}
			if (!bFindResult)
			{
				HierarchyTreeViewItemViewModel tivm = new HierarchyTreeViewItemViewModel(strName, m_fodContextMenu, null);
				m_TreeViewRootNodes.Add(tivm);
				findNode = tivm;
			}
			return findNode;
		}


		/// <summary>
		/// Follows existing children from the second segment onward. At the first segment with no
		/// matching child, it creates that segment and every segment after it as a new chain, then
		/// stops.
		/// </summary>
		public void GenerateIterationNodes(HierarchyTreeViewItemViewModel tvmParent, String[] arrStrItemsChain)
		{
			if (tvmParent == null || arrStrItemsChain == null)
			{
				return;
			}
			HierarchyTreeViewItemViewModel parentNode = tvmParent;
			int nLength = 0;
			int i = 1;
			nLength = arrStrItemsChain.Count();

			while (i < nLength)
			{
				//start with the second item
				HierarchyTreeViewItemViewModel childNode;
				childNode = FindNodeInChildren(parentNode, arrStrItemsChain[i]);
				if (childNode == null)
				{
					//Add new nodes
					for (; i < nLength; i++)
					{
						HierarchyTreeViewItemViewModel tivm = new HierarchyTreeViewItemViewModel(arrStrItemsChain[i], m_fodContextMenu, parentNode);
						parentNode.Children.Add(tivm);
						parentNode = tivm;
					}
					break;
				}
				else
				{
					i++;
					parentNode = childNode;
				}
			}
		}
		private HierarchyTreeViewItemViewModel FindNodeInChildren(HierarchyTreeViewItemViewModel tvmParent, String strName)
		{
			HierarchyTreeViewItemViewModel findNode = null;
			foreach (HierarchyTreeViewItemViewModel tvm in tvmParent.Children)
			{
				if (tvm.Name.CompareTo(strName) == 0)
				{
					findNode = tvm;
					break;
				}
			}
			return findNode;
		}
		#endregion

		/// <summary>
		/// Selecting a node makes its path the scope, and a leaf's parent path becomes the scope,
		/// so selecting a leaf searches among its siblings. Example: leaf "Plant.Blocks.B1" gives
		/// scope "Plant.Blocks" and leaf "B1".
		/// </summary>
		private void HierarchyTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (e.NewValue == null)
			{
				return;
			}
			HierarchyTreeViewItemViewModel tivm = e.NewValue as HierarchyTreeViewItemViewModel;
			if (tivm == null)
			{
				return;
			}
			m_strSearchScope = tivm.HierarchyScope;
			m_strLeafNode = string.Empty;
			if (tivm.IsLeafNode)
			{
				m_strLeafNode = m_strSearchScope.Substring(m_strSearchScope.LastIndexOf(".") + 1);
				m_strSearchScope = m_strSearchScope.Substring(0, m_strSearchScope.LastIndexOf("."));
			}
			LoadSearchResults();
		}

		private void HierarchyTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Only double-clicks on a leaf's text open an object. The object is the first loaded
			// one whose Path equals the node's scope.
			if (e.OriginalSource is TextBlock == false)
			{
				return;
			}
			HierarchyTreeViewItemViewModel tivm = (e.OriginalSource as TextBlock).DataContext as HierarchyTreeViewItemViewModel;
			if (tivm == null)
			{
				return;
			}
			if (tivm.IsLeafNode == false)
			{
				return;
			}
			bool bResult = false;
			foreach (SearchObject so in m_lstSearchObjects)
			{
				if (so.Path == tivm.HierarchyScope)
				{
					m_currentSearchObject = so;
					bResult = true;
					break;
				}
			}
			if (bResult)
			{
				ViewCurrentObject(ViewType.AutoDetect);
			}
		}

		private void FindObjectInFlowsheet()
		{
			FindSelectedObject();
		}

		/// <summary>
		/// Publishes the flowsheet path, the object name and the object class so that a subscriber
		/// can locate the object on a flowsheet. Nothing is published without App, an active
		/// ValvoTecWindow with a Unity container, or a positive class.
		/// </summary>
		private void FindSelectedObject()
		{
			if (m_currentSearchObject == null)
			{
				return;
			}

			if (App == null)
			{
				return;
			}

			string strFlowsheetSubject = RetrieveFlowsheetSubjectFromPath(m_currentSearchObject.Path);

			ValvoTecWindow activeWin = (App as IShellApplication).ActiveWindow as ValvoTecWindow;
			if (activeWin == null || activeWin.UnityContainer == null)
			{
				return;
			}

			string strObjectName = string.Empty;
			int iObjectClass = 0;
			RetrieveCurrentObjectNameAndClass(ref strObjectName, ref iObjectClass);
			if (iObjectClass <= 0)
			{
				return;
			}

			FODFindObjectInFlowsheetEventArgs eventArgs = new FODFindObjectInFlowsheetEventArgs();
			eventArgs.FlowsheetSubject = strFlowsheetSubject;
			eventArgs.ObjectName = strObjectName;
			eventArgs.ObjectClass = iObjectClass;
			activeWin.UnityContainer.Resolve<IEventAggregator>().GetEvent<FODFindObjectInFlowsheetEvent>().Publish(eventArgs);
		}

		/// <summary>
		/// Joins the names that follow each ".Blocks." and are followed by another '.', so only
		/// nested flowsheets are collected. Example: "Plant.Blocks.B1.Blocks.B2.Streams.S1" gives
		/// "B1.B2", while "Plant.Blocks.B1" gives an empty string.
		/// </summary>
		private string RetrieveFlowsheetSubjectFromPath(string strPath)
		{
			string strSubject = string.Empty;

			if (string.IsNullOrEmpty(strPath))
			{
				return string.Empty;
			}

			//Path: Blocks.B2.Streams.B1
			if (strPath.StartsWith("Blocks."))
			{
				// A leading "Blocks." gets a prefix so that the first block is also found by the
				// ".Blocks." search.
				strPath = "Top.appModelV8." + strPath;
			}
			int nIndex = 0;
			int nBlockLen = ".Blocks.".Length;
			for (nIndex = strPath.IndexOf(".Blocks.", 0); nIndex >= 0; nIndex = strPath.IndexOf(".Blocks.", nIndex))
			{
				nIndex += nBlockLen;
				int nSubIndex = strPath.IndexOf('.', nIndex);
				if (nSubIndex != -1)
				{
					if (strSubject != string.Empty)
					{
						strSubject += ".";
					}
					//The string between two relative blocks is the flowsheet tab name
					strSubject += strPath.Substring(nIndex, nSubIndex - nIndex);
				}
			}

			return strSubject;
		}

		/// <summary>
		/// The name is the last Path segment. The class is 2 when Path contains ".Streams." and 1
		/// otherwise, so a current object always yields a positive class.
		/// </summary>
		private void RetrieveCurrentObjectNameAndClass(ref string strObjectName, ref int iObjectClass)
		{
			if (m_currentSearchObject == null)
			{
				return;
			}

			string strPath = m_currentSearchObject.Path;

			//Retrieve object name
			string strTempObjectName = string.Empty;
			if (strPath.Contains("."))
			{
				strTempObjectName = strPath.Substring(strPath.LastIndexOf(".") + 1);
			}
			else
			{
				strTempObjectName = strPath;
			}

			//Retrieve object class
			//0: ALL
			//1: Block
			//2: Stream
			int iTempObjectClass = 0;
			if (m_currentSearchObject.Path.Contains(".Streams."))
			{
				iTempObjectClass = 2;
			}
			else
			{
				iTempObjectClass = 1;
			}

			strObjectName = strTempObjectName;
			iObjectClass = iTempObjectClass;
		}

		/// <summary>
		/// Builds a browser path of the form environment!parent.field from OriginalPath and
		/// navigates to it. Example: "Data!Blocks!B1" in Simulation gives "Simulation!Blocks.B1",
		/// or "Simulation!Blocks.B1.Results" for the results form. Subobject paths and several
		/// stored groups are renamed to the names the browser shows.
		/// </summary>
		void GoToNodeEx(bool bResultsForm = false)
		{
			if (m_currentSearchObject == null)
			{
				return;
			}

			string strparent = string.Empty;
			string strField = string.Empty;

			//Issues: Property Methods in Properties: not found
			//Fix for Analysis Mode/Regression Mode and Chemistry in Properties Env
			string szTempPath = m_currentSearchObject.OriginalPath.Replace("!", ".");
			if (szTempPath.StartsWith("Data."))
			{
				szTempPath = szTempPath.Substring(5);
			}
			// Outside Properties, ".Data." segments are collapsed, as in GetAlterantPath.
			if (this.Environment != Properties)
			{
				//old walk arount:no Data group in Simulation
				szTempPath = szTempPath.Replace(".Data.", ".");
			}

			// The converted path must contain at least one '.'; otherwise Substring(0, -1) throws
			// ArgumentOutOfRangeException.
			strparent = szTempPath.Substring(0, szTempPath.LastIndexOf("."));
			strField = szTempPath.Substring(szTempPath.LastIndexOf(".") + 1);

			// Every environment other than Properties, including PSVFlowsheet, navigates under the
			// Simulation prefix.
			string strEnv = Simulation;
			if (this.Environment == Properties)
			{
				strEnv = Properties;
			}
			else
			{
				strEnv = Simulation;
			}
			string strSubName = string.Empty;

			// For subobjects, the parent is rewritten according to the owning block's type.
			// strSubName is set to "Results" for the tabs that open on a named results subtab.
			if (string.Equals(m_currentSearchObject.GenericType, "Subobject", StringComparison.OrdinalIgnoreCase))
			{
				string strBlockType = GetSubobjectBlockType(m_currentSearchObject.OriginalPath);

				//Retrieve Tab Name
				//For some special subobjects, we need to format the tab parent string
				bool bMatched = false;

				if (string.Equals(strBlockType, "RadFrac", StringComparison.OrdinalIgnoreCase))
				{
					bMatched = true;
					if (strparent.EndsWith(".Hcurves"))
					{
						strparent = strparent.Replace(".Hcurves", ".HCurves");
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Pumparounds"))
					{
						strparent = strparent.Replace(".Pumparounds", ".Configuration.Pumparounds");
						strSubName = "Results";
					}
					//The first Pumaround is under the Pumparounds tab which means the pattern "NAME OF TAB .NAME OF OBJECT"
					strparent = strparent.Replace(".Pumparounds.", ".Configuration.Pumparounds.");
					if (strparent.EndsWith(".Reboiler Hcurves"))
					{
						strparent = strparent.Replace(".Reboiler Hcurves", ".Configuration.Reboiler Hcurves");
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Condenser Hcurves"))
					{
						strparent = strparent.Replace(".Condenser Hcurves", ".Configuration.Condenser Hcurves");
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Design Specs"))
					{
						strparent = strparent.Replace(".Design Specs", ".Specifications.Design Specifications");
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Vary"))
					{
						// ".Vary" is replaced only at the end of the parent, unlike the Replace
						// calls, which act on every occurrence.
						strparent = strparent.Substring(0, strparent.Length - ".Vary".Length) + ".Specifications" + ".Vary";
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Tray Sizing"))
					{
						strparent = strparent.Replace(".Tray Sizing", ".Sizing and Rating.Tray Sizing");
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Tray Rating"))
					{
						strparent = strparent.Replace(".Tray Rating", ".Sizing and Rating.Tray Rating");
					}
					if (strparent.EndsWith(".Pack Sizing"))
					{
						strparent = strparent.Replace(".Pack Sizing", ".Sizing and Rating.Packing Sizing");
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Pack Rating"))
					{
						strparent = strparent.Replace(".Pack Rating", ".Sizing and Rating.Packing Rating");
					}
					if (strparent.EndsWith(".Ports"))
					{
						strparent = strparent.Replace(".Ports", ".EO Modeling.Ports");
					}
				}
				if (string.Equals(strBlockType, "DSTWU", StringComparison.OrdinalIgnoreCase))
				{
					bMatched = true;
					if (strparent.EndsWith(".Ports"))
					{
						strparent = strparent.Replace(".Ports", ".EO Modeling.Ports");
					}
				}
				if (string.Equals(strBlockType, "Distl", StringComparison.OrdinalIgnoreCase))
				{
					bMatched = true;
					if (strparent.EndsWith(".Ports"))
					{
						strparent = strparent.Replace(".Ports", ".EO Modeling.Ports");
					}
				}
				if (string.Equals(strBlockType, "Extract", StringComparison.OrdinalIgnoreCase))
				{
					bMatched = true;
					if (strparent.EndsWith(".Ports"))
					{
						strparent = strparent.Replace(".Ports", ".EO Modeling.Ports");
					}
				}
				if (string.Equals(strBlockType, "MultiFrac", StringComparison.OrdinalIgnoreCase))
				{
					bMatched = true;
					if (strparent.EndsWith(".Connect Streams"))
					{
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Design Specs"))
					{
						strparent = strparent.Replace(".Design Specs", ".Design Specifications");
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Vary"))
					{
						strSubName = "Results";
					}
					if (strparent.EndsWith("Condenser Hcurvers"))
					{
						strSubName = "Results";
					}
					if (strparent.EndsWith("Reboiler Hcurvers"))
					{
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Connect Stream Hcurves"))
					{
						strparent = strparent.Replace(".Connect Stream Hcurves", ".Connect Stream HCurves");
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Tray Sizing"))
					{
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Tray Rating"))
					{
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Pack Sizing"))
					{
						strparent = strparent.Replace(".Pack Sizing", ".Packing Sizing");
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Pack Rating"))
					{
						strparent = strparent.Replace(".Pack Rating", ".Packing Rating");
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Ports"))
					{
						strparent = strparent.Replace(".Ports", ".EO Modeling.Ports");
					}
				}
				if (string.Equals(strBlockType, "SCFrac", StringComparison.OrdinalIgnoreCase))
				{
					bMatched = true;
					if (strparent.EndsWith(".Ports"))
					{
						strparent = strparent.Replace(".Ports", ".EO Modeling.Ports");
					}
				}
				if (string.Equals(strBlockType, "PetroFrac", StringComparison.OrdinalIgnoreCase))
				{
					bMatched = true;
					// For this block type, every listed tab opens on "Results". Three of them are
					// also renamed below.
					if (strparent.EndsWith(".Pumparounds") ||
						strparent.EndsWith(".HCurves", StringComparison.OrdinalIgnoreCase) ||
						strparent.EndsWith(".Reboiler Hcurvers") ||
						strparent.EndsWith(".Tray Sizing") ||
						strparent.EndsWith(".Tray Rating") ||
						strparent.EndsWith(".Pack Sizing") ||
						strparent.EndsWith(".Pack Rating") ||
						strparent.EndsWith(".Design Specs"))
					{
						strSubName = "Results";
					}
					if (strparent.EndsWith(".Design Specs"))
					{
						strparent = strparent.Replace(".Design Specs", ".Design Specifications");
					}
					if (strparent.EndsWith(".Pack Sizing"))
					{
						strparent = strparent.Replace(".Pack Sizing", ".Packing Sizing");
					}
					if (strparent.EndsWith(".Pack Rating"))
					{
						strparent = strparent.Replace(".Pack Rating", ".Packing Rating");
					}
					if (strparent.EndsWith(".Ports"))
					{
						strparent = strparent.Replace(".Ports", ".EO Modeling.Ports");
					}
				}
				if (string.Equals(strBlockType, "ConSep", StringComparison.OrdinalIgnoreCase))
				{
					bMatched = true;
				}
				if (string.Equals(strBlockType, "BatchSep", StringComparison.OrdinalIgnoreCase))
				{
					bMatched = true;
					if (strparent.EndsWith(".Ports"))
					{
						strparent = strparent.Replace(".Ports", ".EO Modeling.Ports");
					}
				}

				// Block types not listed above only get their Hcurves segment recapitalised.
				if (!bMatched && strparent.EndsWith(".Hcurves"))
				{
					strparent = strparent.Replace(".Hcurves", ".HCurves");
				}
			}

			// Maps the stored group paths of the Simulation and Flowsheet environments to browser
			// paths, each by its prefix. PSVFlowsheet matches neither environment and gets none of
			// these mappings.
			if (Environment == Simulation || Environment == Flowsheet) //for simulation
			{
				//store object path: Setup.Stream-Class.Subs-Attr.SOLIDS
				//ui path : Setup.Solids
				string szSetupSolidsPath = "Setup.Stream-Class.Subs-Attr";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Setup.Solids");
				}

				//store object path: Component.Comp-Groups.CONV
				//ui path :Setup.Comp-Groups
				szSetupSolidsPath = "Components.Comp-Groups";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					// Only the matched prefix is replaced: "Components.Comp-Groups.X" becomes
					// "Setup.Comp-Groups.X".
					strparent = "Setup.Comp-Groups" + strparent.Substring(szSetupSolidsPath.Length);
				}

				//store object path: Component.Comp-Lists.!Simple!
				//ui path : Setup.Comp-Lists
				szSetupSolidsPath = "Components.Comp-Lists";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = "Setup.Comp-Lists" + strparent.Substring(szSetupSolidsPath.Length);
				}

				//store object path: Properties.Prop-Sets.VAPORLIQUID
				//ui path : Property Sets.VAPORLIQUID
				szSetupSolidsPath = "Properties.Prop-Sets";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = "Property Sets" + strparent.Substring(szSetupSolidsPath.Length);
				}

				//store object path: Properties.Analysis.AMUB-1
				//ui path : Analysis.AMUB-1
				szSetupSolidsPath = "Properties.Analysis";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = "Analysis" + strparent.Substring(szSetupSolidsPath.Length);
				}

				//store object path: Reactions.Reactions.!1 SOLID!.SIMPLE
				//ui path : Reactions.!1 SOLID!.SIMPLE
				szSetupSolidsPath = "Reactions.Reactions";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = "Reactions" + strparent.Substring(szSetupSolidsPath.Length);
				}
			}

			// Maps stored property group paths to the names used in the Properties browser. Each
			// check sees the result of the ones before it.
			if (Environment == Properties)
			{
				string szSetupSolidsPath = "Properties.Molecular Structure";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Components.Molecular Structure");
				}

				//store object path: Properties.Assay/Blend
				//ui path : Components.Assay/Blend
				szSetupSolidsPath = "Properties.Assay/Blend";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Components.Assay/Blend");
				}

				//Copmonents.Petrocharacterization.Properties.Liquid Enthalpy (Watson)
				//Components.Petro Characterization.Selected Methods.Liquid Enthalpy (Watson)
				//These two patterns should be checked prior to the pattern Components.Petrocharacterization.Properties
				szSetupSolidsPath = "Components.PetroCharacterization.Properties";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Components.Petro Characterization.Selected Methods");
				}
				//store object path: Components.Petro Characterization
				//ui path : Components.Petro Characterization
				szSetupSolidsPath = "Components.PetroCharacterization";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Components.Petro Characterization");
				}
				//Components.Henry-Component.Subs-Attr
				//Components.Henry Comps
				szSetupSolidsPath = "Components.Henry-Comps";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Components.Henry Comps");
				}

				//store object path: Properties.Property Methods
				//ui path : Methods.Property Methods
				szSetupSolidsPath = "Properties.Property Methods";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Methods.Selected Methods");
				}

				//store object path: Properties.Parameters
				//ui path : Methods.Parameters
				szSetupSolidsPath = "Properties.Parameters";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Methods.Parameters");
				}

				// Methods.Routes
				// Properties.Advanced.Routes.Library-Routes.
				szSetupSolidsPath = "Properties.Advanced.Routes";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Methods.Routes");
				}

				// Methods.Tabpoly
				// Properties.Advanced.Tabpoly
				szSetupSolidsPath = "Properties.Advanced.Tabpoly";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Methods.Tabpoly");
				}

				//Reactions.Chemistry
				//ui path : Chemistry
				szSetupSolidsPath = "Reactions.Chemistry";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Chemistry");
				}

				//Properties.Prop-Sets
				//Property Sets
				szSetupSolidsPath = "Properties.Prop-Sets";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Property Sets");
				}

				//Properties.Data
				//Data
				szSetupSolidsPath = "Properties.Data";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Data");
				}

				//Properties.Regression
				//Regression
				szSetupSolidsPath = "Properties.Regression";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Regression");
				}
				//Properties.Estimation
				//Estimation
				szSetupSolidsPath = "Properties.Estimation";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Estimation");
				}
				//Properties.Analysis
				//Analysis
				szSetupSolidsPath = "Properties.Analysis";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Analysis");
				}
				//Properties.Advanced.User-Property
				//Customize.User Properties
				szSetupSolidsPath = "Properties.Advanced.User-Property";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Customize.User Properties");
				}
				//Properties.Advanced.Route
				//Methods.Routes
				szSetupSolidsPath = "Properties.Advanced.Route";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Methods.Routes");
				}
				//Properties.CO-Package
				//Customize.CAPE-OPEN Packages
				szSetupSolidsPath = "Properties.CO-Package";
				if (strparent.StartsWith(szSetupSolidsPath))
				{
					strparent = strparent.Replace(szSetupSolidsPath, "Customize.CAPE-OPEN Packages");
				}
			}

			//Navigate to the proper env
			//If it's the object in Properties, go to Properties
			//Special Case - Instrument design specification form is on simulation
			//But it's a special Design Specification, Resolve this here
			if (strparent.EndsWith("Design-Spec"))
			{
				// These form types live under Simulation even when the search ran in Properties.
				// Design-Spec, Data-Set and Data-Fit segments are also replaced by their browser
				// labels.
				strEnv = Simulation;
				strparent = strparent.Replace("Design-Spec", ApwnResources.BrowserDesignSpec);
			}
			else if (strparent.EndsWith("Sensitivity"))
			{
				strEnv = Simulation;
			}
			else if (strparent.EndsWith("Data-Set"))
			{
				strEnv = Simulation;
				strparent =
					strparent.Replace("Data-Fit", ApwnResources.BrowserDataFit).Replace("Data-Set", ApwnResources.BrowserDataSet);
			}
			else if (strparent.EndsWith("Data-Fit"))
			{
				strEnv = Simulation;
				strparent = strparent.Replace("Data-Fit", ApwnResources.BrowserDataFit);
			}

			// The field is appended after the possibly renamed parent, so only the parent part of
			// the path changes.
			string newPath = strEnv + "!" + strparent + "." + strField;

			//Go to special tabs
			if (bResultsForm)
			{
				// A subobject with a named subtab opens that tab of the node. Otherwise ".Results"
				// is appended, or ".Results Summary" for an exact "HIERARCHY" type.
				if (!string.IsNullOrEmpty(strSubName))
				{
					GoToNode(newPath, strSubName, false);
				}
				else
				{
					string strAppendStr = ".Results";
					if (string.Equals(m_currentSearchObject.Type, "HIERARCHY"))
					{
						//AppendStr change for sequential modular hierarchy block
						strAppendStr = ".Results Summary";
					}
					GoToNode(newPath + strAppendStr);
				}
			}
			else
			{
				GoToNode(newPath);
			}
		}

		/// <summary>
		/// Returns false without App. The callers in this class do not use the result.
		/// </summary>
		private bool GoToNode(string path, string tabName = null, bool useNewTab = false)
		{
			if (App == null)
			{
				return false;
			}

			// ActiveWindow is expected to be an ValvoTecWindow, since the cast result is not
			// checked.
			return ((App as IShellApplication).ActiveWindow as ValvoTecWindow).GotoToNode(path, tabName, useNewTab);
		}

		/// <summary>
		/// Finds the block that owns a subobject. It tries ever shorter '!'-prefixes of the raw key
		/// and returns the Type of the first loaded object with that OriginalPath whose GenericType
		/// is BLOCK. Example: "Data!Blocks!B1!Pumparounds!P1" checks the full key, then
		/// "...!Pumparounds", then "Data!Blocks!B1". An empty string is returned when no prefix
		/// matches.
		/// </summary>
		private string GetSubobjectBlockType(string strSubobjectOriginalPath)
		{
			if (string.IsNullOrEmpty(strSubobjectOriginalPath))
			{
				return string.Empty;
			}

			string[] arrStrTemp = strSubobjectOriginalPath.Split('!');
			//Loop backward from the Index of Count-1 to Index 0
			for (int iindex = arrStrTemp.Length - 1; iindex >= 0; iindex--)
			{
				string strOriginalPath = string.Empty;
				for (int jindex = 0; jindex <= iindex; jindex++)
				{
					strOriginalPath += arrStrTemp[jindex] + "!";
				}
				strOriginalPath = strOriginalPath.TrimEnd('!');

				// The longest prefix is checked first, so the nearest enclosing block wins over
				// any block further up.
				SearchObject soTemp = m_lstSearchObjects.Find(p => p.OriginalPath == strOriginalPath);
				if (soTemp != null && string.Equals(soTemp.GenericType, "BLOCK", StringComparison.OrdinalIgnoreCase))
				{
					return soTemp.Type;
				}
			}

			return string.Empty;
		}
	}
}
