/*
 * Hosts the control panel screen: a run-sequence tree, a message log with a convergence panel
 * docked to its right, and EO (equation-oriented) mode buttons, all bound to one ApwnDocument and
 * one view model. User actions on the tree become solver actions sent through
 * ActiveApwnDocument.Case.Solver.InvokeAction or CxsCase.InvokeAction. The right-click handler on
 * the tree computes a set of boolean resources and the parentItem field, and the stop-point menu
 * handlers read both afterwards. A 100 ms dispatcher timer, started on first load and stopped in
 * OnClosing, polls the EO options while the document is in EO mode. Size, expand and collapse
 * handlers keep the message area and convergence panel widths in step.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Printing;
using System.Windows.Media;
using System.Threading;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;
using ValvoTec;
using LanroVex.Modules.ApwnSimulation;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnSimulation;
using BelneLia.Visualisation.CommonShell;

using BelneLia.LanroVex.WpfSimdll;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.MMControls;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Localization;
using System.ComponentModel;

using Microsoft.Practices.Unity;
using Infragistics.Windows.Ribbon;

using BelneLia.WpfControls.Engineering;
using Infragistics.Windows.DataPresenter;

namespace LanroVex.Modules.ApwnSimulation
{
	public partial class ControlPanelView : ApwnDocumentControl
	{
		#region  public Properties
		#region
		/// <summary>
		/// Commands object resolved from the container in the constructor; the F9 shortcut and the
		/// stop-point and move-to menu handlers run its commands.
		/// </summary>
		public ApwnSimulationCommands SimulationCommands
		{
			get { return (ApwnSimulationCommands)GetValue(
			SimulationCommandsProperty); }
			set { SetValue(SimulationCommandsProperty, value); }
		}
		/// <summary>
		/// Document this panel reflects; its sim events are subscribed in the constructor and
		/// unsubscribed in OnClosing.
		/// </summary>
		public ApwnDocument ActiveApwnDocument
		{
			get { return (ApwnDocument)GetValue(ActiveApwnDocumentProperty); }
			set { SetValue(ActiveApwnDocumentProperty, value); }
		}
		#endregion

		public static DependencyProperty SimulationCommandsProperty = DependencyProperty.Register("SimulationCommands", typeof(ApwnSimulationCommands), typeof(ControlPanelView));
		public static DependencyProperty ActiveApwnDocumentProperty = DependencyProperty.Register("ActiveApwnDocument",
			typeof(ApwnDocument),
			typeof(ControlPanelView));
		#endregion

		#region  private Members

		/// <summary>
		/// Container kept so CxsCase can be resolved on each stop-level read or change instead of
		/// being cached.
		/// </summary>
		private readonly IUnityContainer _container;
		/// <summary>
		/// Shell window used for navigation and help; every use null-checks it.
		/// </summary>
		private ValvoTecWindow winShell = null;
		SynchronizationContext _SyncContext;
		/// <summary>
		/// Cleared by SimStarted and set again by SimStoped or SolutionRefresh; UpdateEOSyncStatus
		/// reads EO status only while it is true.
		/// </summary>
		private bool bGetEOStatus = true;
		internal ConvergencePanel _convergencePanel;
		/// <summary>
		/// Separates the first Loaded event, which does one-time setup, from later ones, which only
		/// restart the updater.
		/// </summary>
		private bool _hasLoaded;
		/// <summary>
		/// Shortcut table that OnKeyDown scans; filled by SetShortcutFunction on first load.
		/// </summary>
		private readonly Dictionary<KeyGesture, RoutedEventHandler> m_dicGests = new Dictionary<KeyGesture, RoutedEventHandler>();
		/// <summary>
		/// Indexed by node type in mnuReport_Click: types 1 through 14 are replaced by the entry at
		/// that index, while 0 and types of 15 or more pass unchanged.
		/// </summary>
		private int[] BlockTypeTransform = new int[] { 0, 1, 2, 3, 4, 5, 0, 6, 7, 8, 9, 10, 11, 12, 21 };
		/// <summary>
		/// Polls EO options every 100 ms; the tick handler is detached in OnClosing.
		/// </summary>
		private readonly DispatcherTimer dispTimer = new DispatcherTimer();

		#endregion

		#region  Constructor
		///
		/// Initializes a new instance of the ControlPanelView class
		///
		public ControlPanelView(IUnityContainer container, IApwnApplication application, IApwnDocument document)
		{
			// The constructor may assume the container, application and document are the concrete
			// Apwn types, because it dereferences the casts without checks.
			_container = container;

			// The static DialogDriver gets the UI thread's synchronization context, captured on
			// the thread that builds this view.
			DialogDriver.SyncContext = SynchronizationContext.Current;
			var simulationCommands = container.Resolve<IApwnSimulationCommands>();
			this.SimulationCommands = simulationCommands as ApwnSimulationCommands;

			ActiveApwnDocument = document as ApwnDocument;
			var apwnApplication = application as ApwnApplication;
			// winShell is null if the first main window is not an ValvoTecWindow.
			winShell = apwnApplication.MainWindows[0] as ValvoTecWindow;

			// Named elements such as dpMessage, expSequence and btnSetStopPoints exist only after
			// InitializeComponent, so every line that touches them comes after it.
			this.InitializeComponent();
			// The convergence panel is built in code and docked right in dpMessage, leaving the
			// remaining width to the message area.
			_convergencePanel = new ConvergencePanel(container);
			this.dpMessage.Children.Add(_convergencePanel);
			DockPanel.SetDock(_convergencePanel, Dock.Right);
			// The sequence expander starts in the state saved in application settings; its expand
			// and collapse handlers write it back.
			this.expSequence.IsExpanded = SystemEnvironment.ApplicationSettings.SequenceViewShown;

			this.Loaded += new RoutedEventHandler(ControlPanelView_Loaded);
			this.Unloaded += new RoutedEventHandler(ControlPanelView_Unloaded);
			Header = ApwnResources.ControlPanel;

			// Under the Properties variant the stop-points button is collapsed.
			if (SystemEnvironment.IsAspenProperties)
			{
				this.btnSetStopPoints.Visibility = Visibility.Collapsed;
			}

			// These three handlers drive bGetEOStatus; OnClosing removes them so the document
			// holds no reference to a closed view.
			ActiveApwnDocument.SimStarted += OnSimStartes;
			ActiveApwnDocument.SimStoped += OnSimStoped;
			ActiveApwnDocument.SolutionRefresh += OnSolutionRefresh;

			// Sync and results status are read once at construction when EO options exist; after
			// that the timer and the document events keep them current.
			if (ActiveApwnDocument.eoOptions != null)
			{
				UpdateEOSyncStatus();
				ResultsStatus = ActiveApwnDocument.eoOptions.UpdateResultStatus();
			}
			// The sequence and options expanders are shown only when the document is not in
			// Simulation mode.
			expSequence.Visibility = expOptions.Visibility = ActiveApwnDocument.ActiveMode == ProblemModes.Simulation ? Visibility.Collapsed : Visibility.Visible;

			this.SetValue(MMHelp.HelpFileProperty, SystemEnvironment.IsAspenProperties ? "apr-ug1.chm" : "userguide1.chm");

			// Only the interval is set here; the timer starts on first load.
			dispTimer.Tick += dispatcherTimer_Tick;
			dispTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);

			// These size handlers keep the message area widths in step with their containers.
			this.gridMessage.SizeChanged += gridMessage_SizeChanged;
			this.dpMessage.SizeChanged += dpMessage_SizeChanged;
			this.resizableMsg.SizeChanged += resizableMsg_SizeChanged;
		}

		private void gridMessage_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Fills the grid minus dpMessage's horizontal margins, e.g. grid 900 with margins 5
			// and 5 gives 890.
			this.dpMessage.Width = gridMessage.ActualWidth - dpMessage.Margin.Left - dpMessage.Margin.Right;
		}

		/// <summary>
		/// Keeps the message pane's share of the width when the control is resized, and shows or
		/// hides the convergence panel to match the view model.
		/// </summary>
		private void ControlPanelView_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			var vm = ViewModel as ApwnControlViewModel;
			if (vm != null)
			{
				if(vm.IsConvergencePaneExpanded)
				{
					if (this.expMessage.IsExpanded)
					{
						// Scales the message width by the resize ratio: previous 500, new 800 and
						// message 200 give 200 / 500 * 800 = 320; a previous width of zero is
						// skipped to avoid dividing by it.
						double prviousWidth = e.PreviousSize.Width;
						if (prviousWidth > 0)
						{
							double newWidth = e.NewSize.Width;
							double refWidth = resizableMsg.ActualWidth / prviousWidth * newWidth;
							resizableMsg.Width = refWidth;
							resizableMsg.IsResizeEnable = true;
						}
					}

				}
				else if (this.expMessage.IsExpanded)
				{
					// With the convergence pane hidden, the message takes the whole dock panel and
					// cannot be resized.
					resizableMsg.Width = dpMessage.ActualWidth;
					resizableMsg.IsResizeEnable = false;
				}

				if (!vm.IsConvergencePaneExpanded) 
				{
					if (_convergencePanel != null) 
					{
						_convergencePanel.Visibility = Visibility.Collapsed;
					}
				}
				else
				{
					if(_convergencePanel != null)
						_convergencePanel.Visibility = Visibility.Visible;
				}
			}
        }

		/// <summary>
		/// Works like ControlPanelView_SizeChanged, but reacts to dpMessage resizing and refuses a
		/// scaled width that is not less than dpMessage's actual width.
		/// </summary>
		private void dpMessage_SizeChanged(object sender, SizeChangedEventArgs e)
		{
            var vm = ViewModel as ApwnControlViewModel;
            if (vm != null)
            {
                if (vm.IsConvergencePaneExpanded && this.expMessage.IsExpanded)
                {
                    double prviousWidth = e.PreviousSize.Width;
                    if (prviousWidth > 0)
                    {
                        double newWidth = e.NewSize.Width;
                        double refWidth = resizableMsg.ActualWidth / prviousWidth * newWidth;
                        // A width at or above the dock panel's would leave no room for the
                        // convergence panel, so such a result is dropped and the old width kept.
                        if (refWidth < dpMessage.ActualWidth)
                        {
                            resizableMsg.Width = refWidth;
                            resizableMsg.IsResizeEnable = true;
                        }
                    }

                }
                else if (this.expMessage.IsExpanded)
                {
                    resizableMsg.Width = dpMessage.ActualWidth;
                    resizableMsg.IsResizeEnable = false;
                }

                if (!vm.IsConvergencePaneExpanded)
                {
                    if (_convergencePanel != null)
                    {
                        _convergencePanel.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    if (_convergencePanel != null)
                        _convergencePanel.Visibility = Visibility.Visible;
                }
            }
        }

		/// <summary>
		/// Records the user's latest message width while expanded, so expMessage_Expanded can
		/// restore it.
		/// </summary>
		private void resizableMsg_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if(this.expMessage.IsExpanded)
			{
				resizableMsg.Tag = e.NewSize.Width;
            }
		}


		/// <summary>
		/// While a run is in progress, EO status is not polled.
		/// </summary>
		private void OnSimStartes(int rcode)
		{
			bGetEOStatus = false;
		}

		/// <summary>
		/// Refreshes status first, then reopens polling for later timer ticks.
		/// </summary>
		private void OnSimStoped()
		{
			UpdateEOSyncStatus();
			bGetEOStatus = true;
		}

		private void OnSolutionRefresh()
		{
			UpdateEOSyncStatus();
			bGetEOStatus = true;
		}

		#endregion

		#region  Public station

		/// <summary>
		/// Factory the shell calls: resolving through the container lets Unity inject ViewModel
		/// before the saved screen state is applied.
		/// </summary>
		public static ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
		{
			var plotsView = container.Resolve<ControlPanelView>();
			plotsView.InitializeScreen(container, screenSubject, screenState);
			return plotsView;
		}

		/// <summary>
		/// Restores the convergence pane flag and panel state from a ControlPanelScreenState; other
		/// state types skip this and go straight to the base call.
		/// </summary>
		public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubjectOpaque, ScreenState screenStateOpaque)
		{
            var screenState = screenStateOpaque as ControlPanelScreenState;
            var vm = ViewModel as ApwnControlViewModel;
            if (screenState != null)
            {
                if (vm != null)
                {
                    vm.IsConvergencePaneExpanded = screenState.IsConvergencePaneExpanded;
                }
                if (_convergencePanel != null)
                {
                    _convergencePanel.RestoreState(screenState);
                }
            }
            base.InitializeScreen(container, screenSubjectOpaque, screenStateOpaque);
		}

		/// <summary>
		/// Teardown order: stop the timer so no tick runs against an unloaded view model, unload
		/// the view model, drop the DataContext, then detach from document and timer events.
		/// </summary>
		protected override void OnClosing(CancelEventArgs args)
		{
			dispTimer.Stop();
			ViewModel.Unload(this);

			if (this.DataContext != null)
				this.DataContext = null;

			ActiveApwnDocument.SimStarted -= OnSimStartes;
			ActiveApwnDocument.SimStoped -= OnSimStoped;
			ActiveApwnDocument.SolutionRefresh -= OnSolutionRefresh;

			dispTimer.Tick -= dispatcherTimer_Tick;
			base.OnClosing(args);
		}

		/// <summary>
		/// Pairs with the Loaded handler: the updater stops while the view is out of the visual
		/// tree and restarts when it is loaded again.
		/// </summary>
		private void ControlPanelView_Unloaded(object sender, RoutedEventArgs e)
		{
			var vm = ViewModel as ApwnControlViewModel;
			if (vm != null)
			{
				vm.StopControlPanelUpdater();
			}
		}

		/// <summary>
		/// The first Loaded event does one-time setup; later ones, such as after being re-hosted,
		/// only restart the updater that Unloaded stopped.
		/// </summary>
		private void ControlPanelView_Loaded(object sender, RoutedEventArgs e)
		{
			if (_hasLoaded)
			{
				var vm = ViewModel as ApwnControlViewModel;
				if (vm != null)
				{
					vm.StartControlPanelUpdater();
				}
			}
			else
			{
				// Injected view model gets its Load call once, here, and Unload once, in
				// OnClosing.
				ViewModel.Load(this);
				_hasLoaded = true;
				_SyncContext = SynchronizationContext.Current;

				// Polling starts only after the view model is loaded, because the tick reads its
				// simIsRunning flag.
				dispTimer.Start();
				ApplyZoom(this.Zoom);
				SetShortcutFunction();
				if (this.DataContext == null)
					this.DataContext = ViewModel;

                // Initial message width: two fifths of the dock panel when the convergence pane is
                // shown, e.g. 1000 gives 400; otherwise the full width with resizing off.
                var vm = ViewModel as ApwnControlViewModel;
                if (vm != null && vm.IsConvergencePaneExpanded)
                {
                    if (this.expMessage.IsExpanded)
                    {
                        resizableMsg.Width = dpMessage.ActualWidth/5 *2;
                        resizableMsg.IsResizeEnable = true;
                    }
                }
                else if (this.expMessage.IsExpanded)
                {
                    resizableMsg.Width = dpMessage.ActualWidth;
                    resizableMsg.IsResizeEnable = false;
                }
                // Same width rule as gridMessage_SizeChanged, applied once because that handler
                // may not have fired yet.
                dpMessage.Width = gridMessage.ActualWidth - dpMessage.Margin.Left - dpMessage.Margin.Right;
            }
		}

		protected override void OnClosed(EventArgs eventArgs)
		{
			base.OnClosed(eventArgs);
		}

		/// <summary>
		/// Runs every 100 ms on the UI thread, but only for EO mode outside the Properties variant,
		/// where eoOptions is dereferenced without a null check.
		/// </summary>
		private void dispatcherTimer_Tick(object sender, EventArgs e)
		{
			if (!SystemEnvironment.IsAspenProperties && ActiveApwnDocument != null && ActiveApwnDocument.ActiveMode == ProblemModes.EO)
			{
				IsAbortEnable = ActiveApwnDocument.eoOptions.IsAbortEnable();
				IsCloseEnable = ActiveApwnDocument.eoOptions.IsCloseEnable();
				IsNoCreepEnable = ActiveApwnDocument.eoOptions.IsNoCreepEnable();

				var vm = ViewModel as ApwnControlViewModel;
				// Sync status is refreshed only while the view model reports no run, so polling
				// stays idle mid-run.
				if (vm != null && !vm.simIsRunning)
				{
					UpdateEOSyncStatus();
				}
			}
		}

		/// <summary>
		/// Reads sync and results status only when polling is allowed, EO options exist and the
		/// document says no sim is running; otherwise both values keep their last setting.
		/// </summary>
		public void UpdateEOSyncStatus()
		{
			if (bGetEOStatus && ActiveApwnDocument.eoOptions != null &&  ActiveApwnDocument.IsSimNotRunning)
			{
				SynchStatus = ActiveApwnDocument.eoOptions.UpdateSynchStatus();
				ResultsStatus = ActiveApwnDocument.eoOptions.UpdateResultStatus();
			}
		}
		#endregion
		#region  Private Method
		#region

		/// <summary>
		/// Unity fills this property after construction because of the Dependency attribute, so the
		/// constructor runs before ViewModel is set.
		/// </summary>
		[Dependency]
		public IApwnSimulationViewModel ViewModel
		{
			get { return GetValue(ViewModelProperty) as IApwnSimulationViewModel; }
			set { SetValue(ViewModelProperty, value); }
		}

		public static DependencyProperty ViewModelProperty =
			DependencyProperty.Register("ViewModel",
										typeof(IApwnSimulationViewModel),
										typeof(ControlPanelView),
										new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));


		/// <summary>
		/// When a view model is injected, it gets a back reference to this view, becomes the
		/// DataContext, and receives command-line key-up events; a null new value changes nothing.
		/// </summary>
		private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			if (args.NewValue != null)
			{
				var control = d as ControlPanelView;
				var vm = args.NewValue as ApwnControlViewModel;
				vm.View = control;
				control.DataContext = args.NewValue;

            control.tbCommandLine.PreviewKeyUp += vm.tbCommandLine_PreviewKeyUp;
			}
		}


		#endregion
		/// <summary>
		/// Reinitialise menu: a type-0 node with empty text asks for confirmation and then
		/// reinitialises everything; any other node reinitialises just that item.
		/// </summary>
		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			var node = sequenceView.SelectedItem as ApwnControlSequenceNode;
			if (node != null)
			{
				// The return below runs whether the user chose OK or Cancel, so the per-item path
				// never follows a whole-case prompt.
				if (node.NodeType == 0 && node.Text == string.Empty)
				{
					if (MMMessageBox.Show(Window.GetWindow(this),
										Reinit.GetPrompt(),
										MMVersionHelper.MVGetI18nProductNameM(),
										MMMessageBoxButton.OKCancel,
										MMMessageBoxImage.Question,
										false,
										Convert.ToUInt32(1), "apwn.chm", -1) == MMMessageBoxResult.OK)
					{
						ActiveApwnDocument.Case.Solver.InvokeAction("Initialize");
					}
					return;
				}

				// Arguments are a kind tag and the node text: node type 2 is sent as
				// "Convergence", every other type as "Block".
				object[] lArgs = null;
				switch (node.NodeType)
				{
					case 2:
						lArgs = new object[2];
						lArgs[0] = "Convergence";
						break;
					default:
						lArgs = new object[2];
						lArgs[0] = "Block";
						break;
				}
				lArgs[1] = node.Text;
				ActiveApwnDocument.Case.Solver.InvokeAction("Initialize", lArgs);
			}
		}

		#region
		/// <summary>
		/// Clears before adding so repeated calls do not accumulate entries: F9 opens the
		/// stop-point command and Ctrl+F9 moves to the selected node.
		/// </summary>
		private void SetShortcutFunction()
		{
			m_dicGests.Clear();
			m_dicGests.Add(new KeyGesture(Key.F9), menuStopPointDlg_Click);
			m_dicGests.Add(new KeyGesture(Key.F9, ModifierKeys.Control), mnuMoveTo_Click);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			foreach (var gest in m_dicGests.Keys)
			{
				// KeyGesture.Matches compares modifiers exactly, so a plain F9 and Ctrl+F9 pick
				// different entries.
				if (gest.Matches(null, e))
				{
					m_dicGests[gest](this, e);
					e.Handled = true;
				}
			}
			// The base handler still runs after a matched shortcut, even though the event is
			// marked handled.
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Sends MoveTo with the selected node's text; with no selection it does nothing.
		/// </summary>
		private void mnuMoveTo_Click(object sender, RoutedEventArgs e)
		{
			var node = sequenceView.SelectedItem as ApwnControlSequenceNode;
			if (node != null)
				ActiveApwnDocument.Case.Solver.InvokeAction("MoveTo", node.Text);
		}

		/// <summary>
		/// This and the other flags below live in the control's Resources under the same key name;
		/// the getter unboxes, so the key must already hold a bool before it is read.
		/// </summary>
		protected bool AllowMoveTo
		{
			get { return (bool)Resources["AllowMoveTo"]; }
			set { Resources["AllowMoveTo"] = value; }
		}

		protected bool AllowReinit
		{
			get { return (bool)Resources["AllowReinit"]; }
			set { Resources["AllowReinit"] = value; }
		}

		protected bool HasStop
		{
			get { return (bool)Resources["HasStop"]; }
			set { Resources["HasStop"] = value; }
		}

		protected bool StopedBefore
		{
			get { return (bool)Resources["StopedBefore"]; }
			set { Resources["StopedBefore"] = value; }
		}

		protected bool StopedAfter
		{
			get { return (bool)Resources["StopedAfter"]; }
			set { Resources["StopedAfter"] = value; }
		}

		protected bool HasInput
		{
			get { return (bool)Resources["HasInput"]; }
			set { Resources["HasInput"] = value; }
		}

		protected bool HasResult
		{
			get { return (bool)Resources["HasResult"]; }
			set { Resources["HasResult"] = value; }
		}

		/// <summary>
		/// Toggles a stop point before the selected node, using StopedBefore and parentItem as left
		/// by the last right-click in the sequence tree, so that handler must run first.
		/// </summary>
		private void mnuSPBefore_Click(object sender, RoutedEventArgs e)
		{
			var node = sequenceView.SelectedItem as ApwnControlSequenceNode;
			if (node != null)
			{
				if (StopedBefore == true)
				{
					ApwnControlSequenceNode lastNode = null;
					// A top-level node leaves parentItem null, so lastNode stays null and the
					// final branch removes the stop by the node's own text.
					if (parentItem != null)
					{
						int index = parentItem.Items.IndexOf(node);

						if (index > 0)
						{
							lastNode = parentItem.Items[index - 1] as ApwnControlSequenceNode;
						}
					}

					// A previous sibling whose last child has type 0x63 holds the stop, so that
					// child's source is removed with 2.
					if (lastNode != null && lastNode.Sequence != null && lastNode.Sequence.Count > 0 && lastNode.Sequence[lastNode.Sequence.Count - 1].NodeType == 0x63)
					{
						ActiveApwnDocument.Case.Solver.InvokeAction("RemoveStopPoint", lastNode.Sequence[lastNode.Sequence.Count - 1]._OrignSource, 2);
					}
					else if (lastNode != null && lastNode._OrignSource != node.Text && !string.IsNullOrEmpty(lastNode._OrignSource))
					{
						// Otherwise a previous sibling that names a different, non-empty source is
						// itself the stop and is removed with 2.
						ActiveApwnDocument.Case.Solver.InvokeAction("RemoveStopPoint", lastNode._OrignSource, 2);
					}
					else
					{
						ActiveApwnDocument.Case.Solver.InvokeAction("RemoveStopPoint", node.Text, 1);
					}
				}
				else
				{
					// Adding a stop sends the node text, its type and 1 for the before side.
					ActiveApwnDocument.Case.Solver.InvokeAction("StopPoint", node.Text, node.NodeType, 1);
				}			
			
			}
		}

		/// <summary>
		/// Mirror of mnuSPBefore_Click for the after side, with 1 and 2 swapped; it also looks past
		/// the end of the node's own sequence to the first node of the next sequence.
		/// </summary>
		private void mnuSPAfter_Click(object sender, RoutedEventArgs e)
		{
			var node = sequenceView.SelectedItem as ApwnControlSequenceNode;
			if (node != null)
			{
				if (StopedAfter == true)
				{
					ApwnControlSequenceNode followNode = null;
					ApwnControlSequenceNode sequenceFollowNode = null;

					if (parentItem != null)
					{
						int index = parentItem.Items.IndexOf(node);

						if (index < parentItem.Items.Count - 1)
						{
							followNode = parentItem.Items[index + 1] as ApwnControlSequenceNode;
						}

						// The grandparent tree item holds the sequences; the entry after the
						// parent's node is the next sequence's head.
						var mainSequence = MyVisualHelper.TryFindParent<TreeViewItem>(parentItem);
						if (mainSequence != null)
						{
							int sequenceIndex = mainSequence.Items.IndexOf(parentItem.DataContext as ApwnControlSequenceNode) + 1;
							if (sequenceIndex < mainSequence.Items.Count)
							{
								sequenceFollowNode = mainSequence.Items[sequenceIndex] as ApwnControlSequenceNode;
							}
						}
					}

					// A stop recorded as the node's own first child, with a different non-empty
					// source, is removed first.
					if (node.Sequence != null && node.Sequence.Count > 0 && node.Sequence[0].NodeType == 0x63 && !string.IsNullOrEmpty(node.Sequence[0]._OrignSource) && node.Text != node.Sequence[0]._OrignSource)
					{
						ActiveApwnDocument.Case.Solver.InvokeAction("RemoveStopPoint", node.Sequence[0]._OrignSource, 1);
					}
					else if (followNode != null && followNode._OrignSource != node.Text && !string.IsNullOrEmpty(followNode._OrignSource))
					{
						ActiveApwnDocument.Case.Solver.InvokeAction("RemoveStopPoint", followNode._OrignSource, 1);
					}
					else if (sequenceFollowNode != null && sequenceFollowNode.NodeType == 0x63)
					{						
						ActiveApwnDocument.Case.Solver.InvokeAction("RemoveStopPoint", sequenceFollowNode._OrignSource, 1);
					}
					else
					{
						// When no neighbour holds the stop, it is removed by the node's own text
						// with 2.
						ActiveApwnDocument.Case.Solver.InvokeAction("RemoveStopPoint", node.Text, 2);
					}
				}
				else
				{
					ActiveApwnDocument.Case.Solver.InvokeAction("StopPoint", node.Text, node.NodeType, 2);
				}
            }
		}

		/// <summary>
		/// Set by the right-click handler and read by the stop-point handlers; null means the
		/// clicked item was top-level or nothing was hit.
		/// </summary>
		private TreeViewItem parentItem = null;

		/// <summary>
		/// Computes the context-menu resource flags for the tree item under the cursor and selects
		/// it; while a sim runs the event is marked handled and no state changes.
		/// </summary>
		private void sequenceView_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			var vm = ViewModel as ApwnControlViewModel;
			if (vm != null && vm.simIsRunning)
			{
				e.Handled = true;
				return;
			}
			// Cleared first so a click on empty space cannot leave a stale parent for later menu
			// handlers.
			parentItem = null;

			var item = MyVisualHelper.TryFindFromPoint<TreeViewItem>(sequenceView, e.GetPosition(sequenceView));
			if (item != null)
			{
				var node = item.DataContext as ApwnControlSequenceNode;
				// Nodes of type 0x63 with empty text get no menu: the event is marked handled and
				// selection is unchanged.
				if (string.IsNullOrEmpty(node.Text) && node.NodeType == 0x63)
				{
					e.Handled = true;
					return;
				}
				item.IsSelected = true;

				AllowMoveTo = true;
				// Move-to is switched off when SimHelper returns 1 for the node and its text does
				// not contain ".$BASVR".
				if (SimHelper.SimIsBlockInBatchHierarchyM(node.Text) == 1 && node.Text.IndexOf(".$BASVR") == -1)
				{ 
					AllowMoveTo = false;
				}

				// Stop-level flags are re-read from the case on each right-click, which also
				// clears any flag set by the stop-level menu handlers.
				CheckStopOnStatus();
				// Type 0 nodes have no stop, input or result entries, and move-to only makes sense
				// when they have children.
				if (node.NodeType == 0)
				{
					HasInput = HasResult = false;
					HasStop = false;
					StopedAfter = StopedBefore = false;
                    if (node.Sequence == null || node.Sequence.Count <= 0)
						AllowMoveTo = false;
				}
				else
				{
					HasStop = true;
					// Input and result entries share one availability check.
					HasInput = HasResult = IDHelper.GetBlockStatus(node.NodeType, node.Text);
					if (node.NodeType == 1 || node.NodeType == 2)
						AllowReinit = true;
					else
						AllowReinit = false;

					parentItem = MyVisualHelper.TryFindParent<TreeViewItem>(item);
					int indexOfItem = 0;
					int indexOfItemCount = 0;
					// Siblings come from the parent tree item, or from the tree's root items when
					// there is none.
					if(parentItem != null)
					{
						indexOfItem = parentItem.Items.IndexOf(node);
						indexOfItemCount = parentItem.Items.Count;
					}
					else
					{
						indexOfItem = sequenceView.Items.IndexOf(node);
						indexOfItemCount = sequenceView.Items.Count;
					}


					// StopedBefore is true when the previous sibling's last child has type 0x63,
					// or when the previous sibling itself has that type; the first item always
					// gets false.
					if (indexOfItem > 0)
					{
						ApwnControlSequenceNode itBefore = parentItem == null ? sequenceView.Items[indexOfItem - 1] as ApwnControlSequenceNode : parentItem.Items[indexOfItem - 1] as ApwnControlSequenceNode;
						if(itBefore != null && itBefore.Sequence!=null && itBefore.Sequence.Count >0 && itBefore.Sequence[itBefore.Sequence.Count - 1].NodeType == 0x63)
                            StopedBefore = true;
						else if (itBefore.NodeType != 0x63 )
							StopedBefore = false;
						else
							StopedBefore = true;
                    }
					else
						StopedBefore = false;

					// A node with children decides StopedAfter from its first child alone and
					// returns without checking later siblings.
					if (node != null && node.Sequence != null && node.Sequence.Count > 0)
					{
						StopedAfter = node.Sequence[0].NodeType == 0x63;
						return;
					}
					// The last child of a sequence falls through to the head of the next sequence;
					// if that is missing or not type 0x63, StopedAfter is false.
					if (indexOfItem < indexOfItemCount - 1)
					{
						ApwnControlSequenceNode itAfter = parentItem == null ? sequenceView.Items[indexOfItem + 1] as ApwnControlSequenceNode : parentItem.Items[indexOfItem + 1] as ApwnControlSequenceNode;
						StopedAfter = itAfter.NodeType == 0x63;
					}
					else
					{
						ApwnControlSequenceNode mainNode = null;
						if(parentItem != null)
						{
							var mainSequence = MyVisualHelper.TryFindParent<TreeViewItem>(parentItem);
							if (mainSequence != null)
							{
								int sequenceIndex = mainSequence.Items.IndexOf(parentItem.DataContext as ApwnControlSequenceNode) + 1;
								if (sequenceIndex < mainSequence.Items.Count)
								{
									mainNode = mainSequence.Items[sequenceIndex] as ApwnControlSequenceNode;
								}
							}
						}

                        if (mainNode != null && mainNode.NodeType == 0x63)
                            StopedAfter = true;
                        else
                            StopedAfter = false;
					}
				}
			}
		}

		/// <summary>
		/// Empty node text opens the simulation reports dialog; otherwise the node's report is
		/// requested by name and translated type.
		/// </summary>
		private void mnuReport_Click(object sender, RoutedEventArgs e)
		{
			var node = sequenceView.SelectedItem as ApwnControlSequenceNode;
			if (node != null)
			{
				if (node.Text == string.Empty)
				{
					DialogDriver dialogDriver = new DialogDriver();
					dialogDriver.ShowSimReportsDlg(Window.GetWindow(this), UnityContainer);
				}
				else
				{
					int type = node.NodeType;
					//Convert RESULT3 table file ID to Hydrualics block file IDs so that we can use 
					//PPGETRPT to extract the desired report
					if ((type > 0) && (type < BlockTypeTransform.Length))
					{
						// Example: node type 14 reads index 14, while type 0 is left as 0.
						type = BlockTypeTransform[type];
					}
					// IsSimNotRunning is false while DisplayReport runs and reset to true
					// afterwards; UpdateEOSyncStatus checks this flag.
					ActiveApwnDocument.IsSimNotRunning = false;//reset this filed
					ActiveApwnDocument.Case.Solver.InvokeAction("DisplayReport", node.Text, type);
					ActiveApwnDocument.IsSimNotRunning = true;
				}
			}
		}

		/// <summary>
		/// The selected item is captured at click time as state, and the navigation is posted to
		/// the current synchronization context so it runs after this handler returns.
		/// </summary>
		private void mnuInput_Click(object sender, RoutedEventArgs e)
		{
			SynchronizationContext.Current.Post(delegate(object state)
			{
				var node = state as ApwnControlSequenceNode;
				if (node != null)
				{
					string path = IDHelper.GetBlockPath(node.NodeType, node.Text);
					if (!string.IsNullOrEmpty(path))
					{
						// Every "Data!" is removed and remaining '!' separators become '.', e.g.
						// "Data!A!B" becomes "A.B"; an empty path skips navigation.
						path = path.Replace("Data!", "");
						path = path.Replace('!', '.');
						winShell?.NavigateTo("Simulation", path);
					}
				}
			}, sequenceView.SelectedItem);
		}

		/// <summary>
		/// Same path conversion as mnuInput_Click, with ".Results" appended, so "Data!A!B" becomes
		/// "A.B.Results".
		/// </summary>
		private void mnuResult_Click(object sender, RoutedEventArgs e)
		{
			SynchronizationContext.Current.Post(delegate(object state)
			{
				var node = state as ApwnControlSequenceNode;
				if (node != null)
				{
					string path = IDHelper.GetBlockPath(node.NodeType, node.Text);
					if (!string.IsNullOrEmpty(path))
					{
						path = path.Replace("Data!", "");
						path = path.Replace('!', '.');
						path += ".Results";
						winShell?.NavigateTo("Simulation", path);
					}
				}
			}, sequenceView.SelectedItem);
		}

        /// <summary>
        /// Status texts and enable flags below are dependency properties for XAML binding; the
        /// constructor, the timer and UpdateEOSyncStatus write them.
        /// </summary>
        public string ResultsStatus
        {
            get { return (string)GetValue(ResultsStatusProperty); }
            set { SetValue(ResultsStatusProperty, value); }
        }

        public string SynchStatus
        {
            get { return (string)GetValue(SynchStatusProperty); }
            set { SetValue(SynchStatusProperty, value); }
        }

        public bool IsAbortEnable
        {
            get { return (bool)GetValue(IsAbortEnableProperty); }
            set { SetValue(IsAbortEnableProperty, value); }
        }

        public bool IsCloseEnable
        {
            get { return (bool)GetValue(IsCloseEnableEnableProperty); }
            set { SetValue(IsCloseEnableEnableProperty, value); }
        }

        public bool IsNoCreepEnable
        {
            get { return (bool)GetValue(IsNoCreepEnableProperty); }
            set { SetValue(IsNoCreepEnableProperty, value); }
        }

        public bool IsPresolveUseEnable
        {
            get { return (bool)GetValue(IsPresolveUseEnableProperty); }
            set { SetValue(IsPresolveUseEnableProperty, value); }
        }

        public bool IsPostsolveUseEnable
        {
            get { return (bool)GetValue(IsPostsolveUseEnableProperty); }
            set { SetValue(IsPostsolveUseEnableProperty, value); }
        }

        public static DependencyProperty ResultsStatusProperty = DependencyProperty.Register("ResultsStatus", typeof(string), typeof(ControlPanelView));
        public static DependencyProperty SynchStatusProperty = DependencyProperty.Register("SynchStatus", typeof(string), typeof(ControlPanelView));
        public static DependencyProperty IsAbortEnableProperty = DependencyProperty.Register("IsAbortEnable", typeof(bool), typeof(ControlPanelView));
        /// <summary>
        /// Registered under the name "IsCloseEnable"; the IsCloseEnable property reads and writes
        /// through this field.
        /// </summary>
        public static DependencyProperty IsCloseEnableEnableProperty = DependencyProperty.Register("IsCloseEnable", typeof(bool), typeof(ControlPanelView));
        public static DependencyProperty IsNoCreepEnableProperty = DependencyProperty.Register("IsNoCreepEnable", typeof(bool), typeof(ControlPanelView));
        public static DependencyProperty IsPresolveUseEnableProperty = DependencyProperty.Register("IsPresolveUseEnable", typeof(bool), typeof(ControlPanelView));
        public static DependencyProperty IsPostsolveUseEnableProperty = DependencyProperty.Register("IsPostsolveUseEnable", typeof(bool), typeof(ControlPanelView));

        /// <summary>
        /// The three EO buttons call the matching EO options method directly; eoOptions must not be
        /// null.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			ActiveApwnDocument.eoOptions.EOOptionsClose();
		}

		private void btnNoCreep_Click(object sender, RoutedEventArgs e)
		{
			ActiveApwnDocument.eoOptions.EOOptionsNoCreep();
		}

		private void btnAbort_Click(object sender, RoutedEventArgs e)
		{
			ActiveApwnDocument.eoOptions.EOOptionsAbort();
		}


		/// <summary>
		/// Target of the F9 shortcut and the stop-point menu; the command runs with a null
		/// parameter.
		/// </summary>
		private void menuStopPointDlg_Click(object sender, RoutedEventArgs e)
		{
			SimulationCommands.StopPointCommand.Execute(null);
		}

		private void menuMoveToDlg_Click(object sender, RoutedEventArgs e)
		{
			SimulationCommands.MoveToCommand.Execute(null);
		}

		/// <summary>
		/// One of four mutually exclusive stop-level flags, kept in Resources and set together by
		/// CheckStopOnStatus.
		/// </summary>
		protected bool StopOnNo
		{
			get { return (bool)Resources["StopOnNo"]; }
			set { Resources["StopOnNo"] = value; }
		}

		protected bool StopOnWarn
		{
			get { return (bool)Resources["StopOnWarn"]; }
			set { Resources["StopOnWarn"] = value; }
		}

		protected bool StopOnError
		{
			get { return (bool)Resources["StopOnError"]; }
			set { Resources["StopOnError"] = value; }
		}

		protected bool StopOnSever
		{
			get { return (bool)Resources["StopOnSever"]; }
			set { Resources["StopOnSever"] = value; }
		}

		/// <summary>
		/// Reads the solver's stop error level and sets exactly one of the four stop flags: 2 for
		/// warnings, 3 for errors, 4 for severe, anything else for none.
		/// </summary>
		private void CheckStopOnStatus()
		{
			var cxsCase = _container.Resolve<CxsCase>();
			int result = 1;
			var stopErrorLevel = cxsCase.BatchGet("Top.Solver.StopPointErrorLevel", "value");
			if (stopErrorLevel != null)
			{
				// TryParse writes 0 on failure, so a value that is non-null but unparsable, or not
				// a string, also lands in the default branch: "5" and "x" both set StopOnNo.
				int.TryParse(stopErrorLevel as string, out result);
			}

			StopOnSever = StopOnError = StopOnWarn = StopOnNo = false;
			switch (result)
			{
				case 2:
					StopOnWarn = true;
					break;
				case 3:
					StopOnError = true;
					break;
				case 4:
					StopOnSever = true;
					break;
				default:
					StopOnNo = true;
					break;
			}
		}

		/// <summary>
		/// Each stop-level handler acts only when its own flag is off: it sets that flag, then
		/// sends the new level 1 to 4 to the solver; the other flags stay as they are until the
		/// next right-click re-reads the level.
		/// </summary>
		private void mnuStopNo_Click(object sender, RoutedEventArgs e)
		{
			if (StopOnNo == false)
			{
				StopOnNo = true;
				var cxsCase = _container.Resolve<CxsCase>();
				cxsCase.InvokeAction("Top.Solver", "ReSetStopErrorLevel", 1);
			}
		}

		private void mnuStopWarn_Click(object sender, RoutedEventArgs e)
		{
			if (StopOnWarn == false)
			{
				StopOnWarn = true;
				var cxsCase = _container.Resolve<CxsCase>();
				cxsCase.InvokeAction("Top.Solver", "ReSetStopErrorLevel", 2);
			}
		}

		private void munStopError_Click(object sender, RoutedEventArgs e)
		{
			if (StopOnError == false)
			{
				StopOnError = true;
				var cxsCase = _container.Resolve<CxsCase>();
				cxsCase.InvokeAction("Top.Solver", "ReSetStopErrorLevel", 3);
			}
		}

		private void mnuStopSever_Click(object sender, RoutedEventArgs e)
		{
			if (StopOnSever == false)
			{
				StopOnSever = true;
				var cxsCase = _container.Resolve<CxsCase>();
				cxsCase.InvokeAction("Top.Solver", "ReSetStopErrorLevel", 4);
			}
		}

		/// <summary>
		/// Opens a help topic in the shell when the shell window exists; otherwise the click does
		/// nothing.
		/// </summary>
		private void mnuTroubleshooting_Click(object sender, RoutedEventArgs e)
		{
			string filename = "apwn.chm";
			int dwData = 36;
			if (winShell != null)
			{
				winShell.OnShowHtmlHelp(filename, dwData);
			}
		}
		#endregion
		#region

		/// <summary>
		/// The InvokePostSolve attached property
		/// </summary>
		public static readonly DependencyProperty InvokePostSolveProperty = DependencyProperty.RegisterAttached("InvokePostSolve", typeof(bool), typeof(ApwnControlViewModel), new PropertyMetadata(false));

		/// <summary>
		/// The InvokePreSolve attached property
		/// </summary>
		public static readonly DependencyProperty InvokePreSolveProperty = DependencyProperty.RegisterAttached("InvokePreSolve", typeof(bool), typeof(ApwnControlViewModel), new PropertyMetadata(false));

		/// <summary>
		/// Reads and writes the EO postsolve setting directly; the getter yields false when the
		/// document or options are null, but the setter needs both.
		/// </summary>
		public bool InvokePostSolve
		{
			get
			{
				return ActiveApwnDocument?.eoOptions?.IsPostsolveUseEnable() ?? false;
			}
			set
			{
				ActiveApwnDocument.eoOptions.SetPostsolveUseEnable(value);
			}
		}

		public bool InvokePreSolve
		{
			get
			{
				return ActiveApwnDocument?.eoOptions?.IsPresolveUseEnable() ?? false;
            }
			set
			{
				ActiveApwnDocument.eoOptions.SetPresolveUseEnable(value);
			}
		}
		#endregion

		//zoom
		#region
		protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
		{
			// Ctrl plus wheel zooms by 1.25 in and 0.8 out, which cancel exactly: 1.0 * 1.25 * 0.8
			// = 1.0; the event is not marked handled, so the base still scrolls.
			if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl))
			{
				if (e.Delta > 0)
				{
					this.Zoom *= 1.25;
				}
				else
				{
					this.Zoom *= 0.8;
				}
			}
			base.OnPreviewMouseWheel(e);
		}

		protected override void OnZoomChanged(double oldValue, double newValue)
		{
			ApplyZoom(newValue);
			base.OnZoomChanged(oldValue, newValue);
		}

		/// <summary>
		/// Zoom is a layout transform, so surrounding layout reflows; an existing ScaleTransform is
		/// reused and any other transform type is replaced.
		/// </summary>
		private void ApplyZoom(double zoomFactor)
		{
			ScaleTransform scale = this.LayoutTransform as ScaleTransform;
			if (scale == null)
			{
				this.LayoutTransform = new ScaleTransform(zoomFactor, zoomFactor);
			}
			else
			{
				scale.ScaleX = scale.ScaleY = zoomFactor;
			}
		}
		#endregion
		//copy and print
		#region
		private bool CanCopy
		{
			// Drives the Copy menu item's enabled state; set on right-click from whether the
			// message view has a selection.
			get { return (bool)Resources["CanCopy"]; }
			set { Resources["CanCopy"] = value; }
		}

		/// <summary>
		/// Copies only the plain text of the current selection through ClipboardWrapper.
		/// </summary>
		private void menuCopy_Click(object sender, RoutedEventArgs e)
		{
			ClipboardWrapper.SetText(messageView.Selection.Text);
		}

		private void menuSelectAll_Click(object sender, RoutedEventArgs e)
		{
			messageView.SelectAll();
		}

		private void menuPrint_Click(object sender, RoutedEventArgs e)
		{
			// Prints the message log as plain text: the selection if there is one, else the whole
			// log.
			var pDlg = new PrintDialog();
			pDlg.UserPageRangeEnabled = true;
			pDlg.MinPage = 1;

			try
			{
				if (pDlg.ShowDialog() == true)
				{
					// A new off-screen RichTextBox receives the text, so the on-screen view keeps
					// its layout and paging.
					var rtbDoc = new RichTextBox();
					var doc2 = new TextRange(rtbDoc.Document.ContentStart, rtbDoc.Document.ContentEnd);

					using (MemoryStream ms = new MemoryStream())
					{
						TextRange documentRange = new TextRange(messageView.Document.ContentStart, messageView.Document.ContentEnd);
						if (!string.IsNullOrEmpty(messageView.Selection.Text))
						{
							documentRange = messageView.Selection;
						}
						// Text is round-tripped through a memory stream in DataFormats.Text, so
						// formatting is lost; the Seek rewinds the stream before Load reads it.
						documentRange.Save(ms, DataFormats.Text);
						ms.Seek(0, SeekOrigin.Begin);

						doc2.Load(ms, DataFormats.Text);

						IDocumentPaginatorSource idpSource = rtbDoc.Document;

						var queue = pDlg.PrintQueue;
						PageImageableArea pia = queue.GetPrintCapabilities().PageImageableArea;
						var printTicket = queue.UserPrintTicket;
						if (pia != null)
						{
							// Page size comes from the ticket's media size, and each margin is at
							// least the printer's non-imageable border: width 816, origin 24 and
							// extent 768 give a right margin of max(816 - 792, current right) = 24
							// or more.
							idpSource.DocumentPaginator.PageSize = new Size((double)printTicket.PageMediaSize.Width, (double)printTicket.PageMediaSize.Height);

							Thickness margin = rtbDoc.Document.PagePadding;
							rtbDoc.Document.PagePadding = new Thickness(
							   Math.Max(pia.OriginWidth, margin.Left),
							   Math.Max(pia.OriginHeight, margin.Top),
							   Math.Max((double)printTicket.PageMediaSize.Width - (pia.OriginWidth + pia.ExtentWidth), margin.Right),
							   Math.Max((double)printTicket.PageMediaSize.Height - (pia.OriginHeight + pia.ExtentHeight), margin.Bottom));

							// An infinite column width keeps the flow document to a single column
							// across the page.
							rtbDoc.Document.ColumnWidth = double.PositiveInfinity;
						}
						pDlg.PrintDocument(idpSource.DocumentPaginator, ApwnResources.CtrlPanelMsgPrintDes);
					}
				}
			}
			catch (Exception)
			{
			}
			// Focus returns to the message view whether printing finished, was cancelled or threw.
			messageView.Focus();
		}


		private void messageView_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			CanCopy = !messageView.Selection.IsEmpty;
		}

		/// <summary>
		/// Ctrl+C in the message view is routed through menuCopy_Click and marked handled, so
		/// copying uses ClipboardWrapper instead of the box's default copy.
		/// </summary>
		private void messageView_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.C && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
			{
				menuCopy_Click(null, null);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Lets the view model copy the selection the same way as the menu and Ctrl+C.
		/// </summary>
		public void CopySelectedMessage()
		{
			menuCopy_Click(null, null);
		}
		#endregion

		#region
		//SequenceView
		private void expSequence_Expanded(object sender, RoutedEventArgs e)
		{
			// Restores the width saved on collapse; before the first collapse Tag is null and the
			// width is left alone.
			if (resizableBd.Tag != null)
			{
				resizableBd.Width = (double)resizableBd.Tag;
				resizableBd.IsResizeEnable = true;
			}

			// Settings are saved only when the stored value actually changes.
			bool bChange = SystemEnvironment.ApplicationSettings.SequenceViewShown ? false : true;
			if(bChange)
			{
				SystemEnvironment.ApplicationSettings.SequenceViewShown = true;
				SystemEnvironment.ApplicationSettings.Save();
			}
		}

		private void expSequence_Collapsed(object sender, RoutedEventArgs e)
		{
			// Saves the current width in Tag and sets Width to NaN so the collapsed expander sizes
			// to content and cannot be resized.
			resizableBd.Tag = resizableBd.ActualWidth;
			resizableBd.Width = double.NaN;
			resizableBd.IsResizeEnable = false;

			bool bChange = SystemEnvironment.ApplicationSettings.SequenceViewShown ? true : false;
			if(bChange)
			{
				SystemEnvironment.ApplicationSettings.SequenceViewShown = false;
				SystemEnvironment.ApplicationSettings.Save();
			}
		}

		//Message
		private void expMessage_Expanded(object sender, RoutedEventArgs e)
		{
			var vm = ViewModel as ApwnControlViewModel;
			if (vm != null)
			{
				// With the convergence pane shown, the saved width is reused only if it still fits
				// inside dpMessage; otherwise two fifths of the dock panel is used, e.g. 1000
				// gives 400.
				if (vm.IsConvergencePaneExpanded)
				{
					if (resizableMsg.Tag != null && ((double)resizableMsg.Tag) < dpMessage.ActualWidth)
					{
						resizableMsg.Width = (double)resizableMsg.Tag;
					}
					else
					{
						resizableMsg.Width = (double)(dpMessage.ActualWidth / 5) *2;
					}
					resizableMsg.IsResizeEnable = true;
				}
				else
				{
					resizableMsg.Width = dpMessage.ActualWidth;
					resizableMsg.IsResizeEnable = false;
				}
			}

			bool bChange = SystemEnvironment.ApplicationSettings.SequenceViewShown ? false : true;
			if(bChange)
			{
				SystemEnvironment.ApplicationSettings.SequenceViewShown = true;
				SystemEnvironment.ApplicationSettings.Save();
			}
			// Saved width is cleared once used; resizableMsg_SizeChanged or the next collapse
			// writes a fresh one.
			resizableMsg.Tag = null;
		}

		private void expMessage_Collapsed(object sender, RoutedEventArgs e)
		{
			// Remembers the width for the next expand, then lets the collapsed expander size to
			// content.
			resizableMsg.Tag = resizableMsg.ActualWidth;
			resizableMsg.Width = double.NaN;
			resizableMsg.IsResizeEnable = false;

			var vm = ViewModel as ApwnControlViewModel;
			if (vm != null)
			{
				if(!vm.IsConvergencePaneExpanded)
				{
					if (_convergencePanel != null)
					{
						_convergencePanel.Visibility = Visibility.Collapsed;
					}
				}
				else
				{
					if(_convergencePanel != null)
						_convergencePanel.Visibility = Visibility.Visible;
				}
			}

			bool bChange = SystemEnvironment.ApplicationSettings.SequenceViewShown ? true : false;
			if(bChange)
			{
				SystemEnvironment.ApplicationSettings.SequenceViewShown = false;
				SystemEnvironment.ApplicationSettings.Save();
			}
		}
		#endregion

		/// <summary>
		/// These methods pass straight through to the convergence panel for the view model's use.
		/// </summary>
		public void ZoomFullConvergencePanel()
		{
			_convergencePanel.ZoomFull();
		}

		public void RefreshConvergencePanel()
		{
			_convergencePanel.Refresh(true);
		}

		public void ResetConvergencePanel()
		{
			_convergencePanel.Reset();
		}

		public void RemoveAllItemsFromWatchList()
		{
			_convergencePanel.RemoveAllItemsFromWatchList();
		}

		/// <summary>
		/// New watch-list items always get red, 0, 3.0 and null as their remaining arguments.
		/// </summary>
		public void AddItemToGridWatchList( string obj, int objtype)
		{
			_convergencePanel.AddItemToGridWatchList(obj, objtype, Colors.Red, 0, 3d, null);
		}

		public void UpdateDisplay()
		{
			_convergencePanel.UpdateDisplay();
		}

		/// <summary>
		/// Counterpart of InitializeScreen: saves the pane flag and the convergence panel state
		/// into one ControlPanelScreenState; the view model must be an ApwnControlViewModel here.
		/// </summary>
		public override ScreenState SaveState()
		{
			
			ControlPanelScreenState screenState = new ControlPanelScreenState();

			var vm =  ViewModel as ApwnControlViewModel;
			screenState.IsConvergencePaneExpanded = vm.IsConvergencePaneExpanded;

			_convergencePanel.SaveState(screenState);

			return screenState;
		}

		#endregion

		#region ApwnDocumentControl
		#region Public  Method
		/// <summary>
		/// Gets whether the control panel supports printing.
		/// </summary>
		public override Boolean CanPrint
		{
			// Printing is supported through DoCustomPrint, while print preview is not.
			get
			{
				return true;
			}
		}
		public override Boolean CanPrintPreview
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Prints the control panel fitted to the printable area of the selected printer.
		/// </summary>
		/// <returns>bool.</returns>
		public override Boolean DoCustomPrint()
		{
			// Configure the dialog box
			PrintDialog printDlg = new PrintDialog();

			if (printDlg.ShowDialog().GetValueOrDefault())
			{
				// Determine the size of the Visual to print - Make sure it fits on the printed page
				Size sz = new Size(
						printDlg.PrintableAreaWidth, printDlg.PrintableAreaHeight);

				// Prepare the Visual to be printed
				this.Measure(sz);
				// Lays the control out at the printer's printable size, offset 5 units from the
				// top-left; InvalidateMeasure afterwards makes it lay out again for the screen.
				this.Arrange(new Rect(5, 5, sz.Width, sz.Height));

				// Print the visual
				printDlg.PrintVisual(this, null);

				// Release the Visual
				this.InvalidateMeasure();
			}
			// Returns true whether the user printed or cancelled.
			return true;
		}
		#endregion
		#endregion
	}
}
