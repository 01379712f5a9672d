/*
 * Connects a flowsheet document screen to the embedded flowsheet control `pfs`. Notifications from
 * that control (file drops, edits, closing, cancelled stream insertion) are relayed to the Unity
 * event aggregator, the document's dirty state and the ribbon commands. The control and its OCX
 * are exposed only while the new-PFS flag is off. Model and navigation paths are built from the
 * dot-separated flowsheet subject, and an empty subject means the root flowsheet. The constructor
 * reads `UnityContainer` right after assigning it, so the container must be passed in. Font size
 * and name lists are parsed from `<Item>`-tagged strings returned by `pfs`, and the control's
 * current selection is then mapped back into them.
 */
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMForms.CustomForms;
using BelneLia.ColumnAnalysis.UserInterfaces;
using BelneLia.Engineering.FlowsheetOverlay;
using BelneLia.Visualisation.CommonShell;
using AxPFSCtrlLib;
using Infragistics.Windows.DataPresenter;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms.Integration;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    public partial class ApwnFlowsheetControl : ApwnDocumentControl, IDisposable, INotifyPropertyChanged
    {
        #region Properties

        private void pfs_OnDropFiles(object sender, _DPfsctrlEvents_OnDropFilesEvent e)
        {
            // Several dropped paths arrive as one string from the control.
            String files = e.varFiles;

            // An empty or null drop publishes nothing.
            if (string.IsNullOrEmpty(files))
            {
                return;
            }

            // BeginInvoke queues DoDropFiles on the dispatcher, so the publish runs after this
            // control event handler has returned.
            Dispatcher.BeginInvoke(new Action<String>(DoDropFiles), files);
        }

        private void DoDropFiles(String files)
        {
            // Splitting only on '\n' without RemoveEmptyEntries means "a.bkp\nb.bkp\n" yields
            // three entries, the last one empty.
            var fileArr = files.Split(new[] { '\n' });

            UnityContainer.Resolve<IEventAggregator>().GetEvent<FileDropEvent>().
                Publish(new FileDropEventArg() { DropFiles = fileArr });
        }

        private void OnUpdateDisplayEvent(UpdateDisplayEventArgs arg)
        {
            if (pfs != null)
            {
                // Refreshes the embedded forms' data before redrawing the annotations; does
                // nothing while no control is loaded.
                pfs.EmbeddedWPFFormUpdateData();

                pfs.UpdateAnnotationsOnFlowSheet();
            }
        }

        private void OnCloseFormEvent(CloseFormEventArgs args)
        {
            // Closes this screen through the shell's active window, resolved fresh on each close
            // request.
            var app = UnityContainer.Resolve<IShellApplication>();
            var mainwindow = app.ActiveWindow as CommonShellWindow;
            mainwindow.CloseScreen(this);
        }

        private void pfs_OnCancelLibBarHalfStreamInsertMode(object sender, EventArgs e)
        {
            // Leaves insert mode, then asks every stream, hierarchy and ordering command to
            // re-query CanExecute so the ribbon buttons re-enable. Each command property must hold
            // a DelegateCommand<object>, or the cast throws InvalidCastException.
            if (m_bExecutePfsMission)
            {
                m_bExecutePfsMission = false;
            }
            ((DelegateCommand<object>)IPfsFlowsheetStreamInsertCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsFlowsheetStreamBreakCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsFlowsheetStreamJoinCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsFlowsheetStreamAlignCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsFlowsheetStreamReconnectDestinationCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsFlowsheetStreamReconnectSourceCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsFlowsheetStreamRerouteCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsFlowsheetStreamReconnectCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsHierarchyViewParentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsHierarchyViewChildCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsHierarchyImportCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsHierarchyExportCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsHierarchyMoveSelectionCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsSendToBackCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsBringToFrontCommand).RaiseCanExecuteChanged();
        }

        public bool IsRootLevel
        {
            get
            {
                // The FlowsheetSubject getter turns null into empty, so both an unset and an empty
                // subject count as root.
                return string.IsNullOrEmpty(FlowsheetSubject);
            }
        }

        /// <summary>
        /// This owns an OCX.
        /// </summary>
        public object PFSOCX
        {
            get
            {
                // Returns null when the new PFS is in use or no control exists yet; callers must
                // accept null.
                if (_bUsingNewPFS || pfs == null)
                {
                    return null;
                }
                return pfs.GetOcx();
            }
        }

        /// <summary>
        /// This owns an OCX.
        /// </summary>
        public object PFS
        {
            get
            {
                // Unlike PFSOCX this does not check pfs, so it can still return null when the old
                // control is not created.
                if (_bUsingNewPFS)
                {
                    return null;
                }
                return pfs;
            }
        }

        public string FlowsheetSubject
        {
            get
            {
                // Normalises null to empty so string comparisons on the subject never see null.
                if (string.IsNullOrEmpty(_subject))
                {
                    return string.Empty;
                }
                return _subject;
            }
            private set
            {
                // Null is stored as empty, and the result is mirrored into the document's
                // CurrentFlowsheetPath only when Document is an ApwnDocument.
                if (value == null)
                {
                    _subject = string.Empty;
                }
                else
                {
                    _subject = value;
                }
                var doc = Document as ApwnDocument;
                if (doc != null)
                    doc.CurrentFlowsheetPath = _subject;
            }
        }

        public bool CanUndo
        {
            // Backed by a dependency property, so bindings on the undo button follow changes.
            get { return (bool)GetValue(CanUndoProperty); }
            set { SetValue(CanUndoProperty, value); }
        }

        public bool CanRedo
        {
            get { return (bool)GetValue(CanRedoProperty); }
            set { SetValue(CanRedoProperty, value); }
        }

        public bool UseWaitCursor
        {
            get
            {
                return useWaitCursor;
            }
            set
            {
                // Acts only on a real change. With pfs null the flag is still stored, but neither
                // the cursor nor IsEnabled changes.
                if (useWaitCursor != value)
                {
                    useWaitCursor = value;
                    if (pfs != null)
                    {
                        if (useWaitCursor)
                        {
                            // The stop cursor is set before the control is disabled and cleared
                            // only after it is re-enabled.
                            pfs.SetStopCursor();
                            this.IsEnabled = false;
                        }
                        else
                        {
                            this.IsEnabled = true;
                            pfs.ClearStopCursor();
                        }
                    }
                }
            }
        }

        public string HierarchyModelPath
        {
            get
            {
                // Same value as FlowsheetSubject; empty at the root.
                return FlowsheetSubject;
            }
        }

        public override bool CanPrintPreview
        {
            get
            {
                return true;
            }
        }

        public override bool CanPrint
        {
            get
            {
                return true;
            }
        }

        #endregion

        public override bool DoCustomPrintPreview()
        {
            if (pfs != null)
            {
                // Printing is delegated to the control's own menu command. True is returned even
                // without a control, so the caller treats the request as handled either way.
                pfs.InvokeMenuItem(ID_PFS_PRINT_PREVIEW);
            }
            return true;
        }

        public override bool DoCustomPrint()
        {
            if (pfs != null)
            {
                pfs.InvokeMenuItem(ID_PFS_PRINT);
            }
            return true;
        }

        public override bool DoCustomPrintSetup()
        {
            if (pfs != null)
            {
                pfs.InvokeMenuItem(ID_PFS_PAGE_SETUP);
            }
            return true;
        }

        public ApwnFlowsheetControl(IUnityContainer container)
        {
            // Assigned first, because the following lines resolve CxsCase and the event aggregator
            // from it.
            UnityContainer = container;

            overlay_container = new FlowSheetTransparentOverlay();
            InitializeComponent();

            var cxsCase = UnityContainer.Resolve<CxsCase>();
            if (cxsCase != null)
            {
                // Subscribes to case messages only when the container returns a case.
                cxsCase.Message += new EventHandler<CxsMessageEventArgs>(cxsCase_Message);
            }

            this.Header = Localization.ApwnResources.Flowsheet;
            this.ContextualRibbons.Add(this.ribbonFlowsheet);

            // Handlers here and below stay subscribed on the shared aggregator for the life of the
            // subscription.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<SelecetedModelTypeChangedEvent>().Subscribe(
                this.OnSelecetedModelTypeChanged);
            // any PFSControl which is closed return a control of ScreenContentControl which is
            // a base class of ApwnFlowsheetControl
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ScreenClosedEvent>().Subscribe(this.OnScreenClosed);

            // The zoom bounds are inverse ratios: a larger maximum scale gives a smaller
            // ZoomMinimum, and a smaller minimum scale gives a larger ZoomMaximum.
            this.ZoomMinimum = DefaultScaleLevel / MaximumScaleLevel;
            this.ZoomMaximum = DefaultScaleLevel / MinimumScaleLevel;

            this.Closed += ApwnFlowsheetControl_Closed;

            UnityContainer.Resolve<IEventAggregator>().GetEvent<ActiveScreenChangedEvent>().Subscribe(OnActiveScreenChanged);

            this.ZoomToFitCommand = new ApwnCommand(ExecuteZoomToFitCommand);

            // The CanExecute result is discarded; only the call with the checkbox state happens
            // here.
            CurrentSelectionOnlyCommand.CanExecute(currentSelectionOnlyCheckBox.IsChecked);

            UnityContainer.Resolve<IEventAggregator>().GetEvent<PFSUpdateAnimateFlagEvent>().Subscribe(OnUpdateAnimateFlag);
        }

        /// <summary>
        /// Ensure that the Modify tab is selected
        /// </summary>
        public void EnsureModifyTabSelected()
        {
            // Selects the Build tab only if it exists and is not already selected.
            if (Build != null && !Build.IsSelected)
            {
                Build.IsSelected = true;
            }
        }

        void ApwnFlowsheetControl_Closed(object sender, EventArgs e)
        {
            // Hides the shared window only when it is showing this flowsheet's subject, so a
            // window belonging to another open flowsheet stays visible.
            if (FlowsheetSubject == ptew.FlowSheetSubject)
            {
                ptew.Hide(true);
            }
            this.pfs.CloseEmbeddedItems();
            // Other listeners learn which subject's screen closed; the overlay is detached
            // afterwards.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetScreenCloseEvent>().Publish(
                new FlowsheetScreenCloseEventArgs(FlowsheetSubject));
            overlay_container.Flowsheet = null;
        }

        private void UpdateStreamResultsEvent(StreamResultsEventArgs e)
        {
            // Reloads every display option from its initial getter whenever stream results change.
            Temperature = GetInitialTemperature();
            IconsWith3D = GetInitial3DIcon();
            DutyPower = GetInitialDutyPower();
            VaporFraction = GetInitialVaporFraction();
            Pressure = GetInitialPressure();
            MassFlowRate = GetInitialMassFlowRateOption();
            MoleFlowRate = GetInitialMoleFlowRateOption();
            VolumeFlowRate = GetInitialVolumeFlowRateOption();
        }

        private void OnUpdatedSelectedPFSObjectEvent(UpdatedSelectedPFSObjectEventArgs e)
        {
            UpdateAnalysisStatus();
        }

        private void OnUpdatedACMModelDOFEvent(UpdateACMModelDOFEventArg e)
        {
            DrawACMDOFIndicators();
        }

        private void pfs_Modified(object sender, EventArgs e)
        {
            // After each edit, in this order: notify scope listeners, mark the document dirty,
            // rebuild the undo/redo list, refresh the font and alignment toggles, the status and
            // the ribbon, then reset the degree-of-freedom indicators.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<EOScopeEvent>().Publish(new EOScopeEventArgs());

            SetDirtyFlag();
            GetUndoRedoObservableList();
            UpdateFontAlignmentButton();
            UpdateStatus();
            PFSRibbonRaiseCanExecute();
            DrawACMDOFIndicators();
        }

        private void pfs_ManageViewChanged(object sender, EventArgs e)
        {
            LoadBookmarkList();
        }

        private void DrawACMDOFIndicators()
        {
            if (pfs != null)
            {
                pfs.ResetDOFIndicators();
            }
        }

        /// <summary>
        /// This typically returns "Data"
        /// </summary>
        private string GetModelNodePath()
        {
            // Each subject segment adds a Blocks level, so "B1.B2" gives
            // "Data\Blocks\B1\Data\Blocks\B2\Data".
            string strModelNodePath = "Data";

            if (!IsRootLevel)
            {
                string[] strArrSubject = FlowsheetSubject.Split(new char[] { '.' });
                foreach (string strBlock in strArrSubject)
                {
                    strModelNodePath += @"\Blocks\" + strBlock + @"\Data";
                }
            }

            return strModelNodePath;
        }

        public string GetCxsModelNodePath()
        {
            // Same nesting with dots: "B1.B2" gives
            // "Top.appModelV8.Blocks.B1.Data.Blocks.B2.Data"; root gives "Top.appModelV8".
            string strModelNodePath = "Top.appModelV8";

            if (!IsRootLevel)
            {
                string[] strArrSubject = FlowsheetSubject.Split(new char[] { '.' });
                foreach (string strBlock in strArrSubject)
                {
                    strModelNodePath += ".Blocks." + strBlock + ".Data";
                }
            }

            return strModelNodePath;
        }

        public static string GetCxsModelNodePath(string path)
        {
            string strModelNodePath = "Top.appModelV8";

            // Only the empty string counts as root here; a null path reaches Split and throws
            // NullReferenceException.
            if (path != "")
            {
                string[] strArrSubject = path.Split(new char[] { '.' });
                foreach (string strBlock in strArrSubject)
                {
                    strModelNodePath += ".Blocks." + strBlock + ".Data";
                }
            }

            return strModelNodePath;
        }

        public string GetNavigationNodePath()
        {
            string strModelNodePath = "";

            if (!IsRootLevel)
            {
                string[] strArrSubject = FlowsheetSubject.Split(new char[] { '.' });
                foreach (string strBlock in strArrSubject)
                {
                    // The value is replaced on each pass, so only the last segment remains:
                    // "B1.B2" gives "Blocks.B2.", and root gives "".
                    strModelNodePath = "Blocks." + strBlock + ".";
                }
            }

            return strModelNodePath;
        }

        private List<string> GetDataItemList(string dataItemString)
        {
            // "<Item>a</Item><Item>b</Item>" splits into "<Item>a" and "b</Item>", and the tags
            // are stripped from the ends to give "a" and "b". A single item has both tags removed
            // from the same entry; an empty string gives an empty list.
            List<string> lstItem = new List<string>(dataItemString.Split(new string[] { "</Item><Item>" }, StringSplitOptions.RemoveEmptyEntries));
            if (lstItem.Count > 0)
            {
                lstItem[0] = lstItem[0].Replace("<Item>", string.Empty);
                lstItem[lstItem.Count - 1] = lstItem[lstItem.Count - 1].Replace("</Item>", string.Empty);
            }

            return lstItem;
        }

        private void CreateFontSizeList()
        {
            if (pfs != null)
            {
                // The combo box is bound to the freshly parsed list before the current size is
                // selected in it.
                FontSizeList = GetDataItemList(pfs.GetFontSizeList());
                nIconSizeCombo.ItemsSource = FontSizeList;
                UpdateFontSizeValue();
            }
        }

        private void UpdateFontSizeValue()
        {
            if (pfs == null)
            {
                return;
            }

            int iSelIndex = pfs.GetFontSizeCurIndex();
            // Clamps the control's index into the list, for example 7 becomes 4 for five sizes.
            // FontSizeList needs at least one entry, otherwise the index becomes -1.
            if (iSelIndex < 0)
            {
                iSelIndex = 0;
            }
            else if (iSelIndex >= FontSizeList.Count)
            {
                iSelIndex = FontSizeList.Count - 1;
            }

            // The flag is false only during this assignment, so code that checks it can tell this
            // refresh from a user's choice.
            m_bFontSizeCanChange = false;

            FontSizeValue = FontSizeList[iSelIndex];

            m_bFontSizeCanChange = true;
        }

        #region Font Name

        private void CreateFontNameList()
        {
            if (pfs == null)
            {
                return;
            }

            // The list is reused and cleared rather than replaced.
            if (FontNameList == null)
            {
                FontNameList = new List<string>();
            }
            FontNameList.Clear();

            foreach (var s in GetDataItemList(pfs.GetFontNameList()))
            {
                // Windows lists vertical-writing font variants with a leading '@'; they are left
                // out of the menu.
                if (s.StartsWith("@"))
                {
                    continue;
                }

                FontNameList.Add(s);
            }
            // Sorted after filtering, so indexes match the displayed alphabetical order.
            FontNameList.Sort();

            UpdateFontNameValue();
        }

        private void UpdateFontNameValue()
        {
            if (pfs == null)
            {
                return;
            }

            // A font name that is not in the list falls back to index 0, the first name
            // alphabetically. FontNameList must be non-empty for the lookup below.
            int iSelIndex = 0;
            string strFont = string.Empty;

            strFont = pfs.GetFontName();
            for (int iIndex = 0; iIndex < FontNameList.Count; iIndex++)
            {
                if (FontNameList[iIndex] == strFont)
                {
                    iSelIndex = iIndex;
                    break;
                }
            }

            if (iSelIndex >= 0)
            {
                FontNameValue = FontNameList[iSelIndex];
            }
        }

        #endregion

        private void UpdateFontAlignmentButton()
        {
            // Re-reads all six bold, italic, underline and alignment toggles from the control's
            // current selection.
            UpdateFontBold();
            UpdateFontItalic();
            UpdateFontUnderScore();
            UpdateAlignLeft();
            UpdateAlignCenter();
            UpdateAlignRight();
        }
    }
}
