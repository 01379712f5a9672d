using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.Visualisation.CommonShell;
using ValvoTec;
using ValvoTec.Infrastructure;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    /// <summary>
    /// Interaction logic for SpecChemPlotScreen.xaml
    /// </summary>
    public partial class SpecChemPlotScreen : ScreenDocumentControl, IPrintSupport
    {
        #region Properties and Data Members

        /// <summary>
        /// Gives outside code access to the plot control that the XAML creates.
        /// </summary>
        public SpecChemPlotControl SpecChemPlotControl
        {
            get { return scpc; }
        }

        /// <summary>
        /// "This IsPlotRecordScreen is true if the plot's data is from a PlotRecord in Freeze folder of the data model(temp property).
        /// </summary>
        private bool IsPlotRecordScreen
        {
            get
            {
                // A non-blank unique id marks a plot backed by a saved plot record.
                return !String.IsNullOrWhiteSpace(scpc.UniqueId);
            }
        }

        #endregion

        #region Constructor

        public SpecChemPlotScreen()
        {
            InitializeComponent();

            // Enable docking.
            AllowDocking = true;
            RequiredContextualTabs.Add("SpecChemPlotRibbonGroupAddIn");

            // Bind zoom stuff to the spec chem plot.
            this.SetBinding(ScreenContentControl.ZoomMinimumProperty, scpc, SpecChemPlotControl.MinimumZoomFactorProperty.Name);
            this.SetBinding(ScreenContentControl.ZoomMaximumProperty, scpc, SpecChemPlotControl.MaximumZoomFactorProperty.Name);
            this.SetBinding(ScreenContentControl.ZoomProperty, scpc, SpecChemPlotControl.ZoomFactorProperty.Name, BindingMode.TwoWay);
            this.SetBinding(ScreenContentControl.ZoomEnabledProperty, scpc, SpecChemPlotControl.IsZoomableProperty.Name);
            this.SetBinding(ScreenContentControl.ZoomToFitCommandProperty, scpc, "ContextMenuHelper.ZoomToFitCommand");
            // Handlers are attached before InitializeScreen sets UniqueId, so they also run during
            // initialization; the handler returns early until ScreenSubject is set.
            scpc.UniqueIdChanged += scpc_UniqueIdChanged;
            // Subscribe to the screen SpecChemPlotControl's IsPlotRecordUnSaved changed event to update screen header and fire modifed dirty event.
            scpc.IsPlotRecordUnSavedChanged += scpc_IsPlotRecordUnSavedChanged;
        }
        #endregion
        #region IScreenContentControl

        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            SpecChemPlotScreenSubject subject = screenSubject as SpecChemPlotScreenSubject;
            if (subject == null)
            {
                return;
            }
            scpc.Mode = subject.PlotMode;
            scpc.UniqueId = subject.UniqueId;
            scpc.IsPreDefinedPlot = subject.IsBatchSepDefPlots;
            scpc.IsPreDefinedControllersPlot = subject.IsControllerspDefPlots;
            scpc.NodePath = subject.NodePath;
            scpc.IsBatchSep = subject.IsBatchSep;
            scpc.IsBuiltInBatchSepPlot = subject.IsBuiltInBatchSepPlot;
            scpc.Initialize(container);

            // Add variables (or initial data for profile plots).
            if (subject.PlotMode == SpecChemPlotMode.StripChart)
            {
                foreach (SpecChemPlotVariable variable in subject.InitialVariables)
                {
                    scpc.AddVariable(variable);
                }
            }
            else
            {
                if (subject.ProfilePlotContent != null)
                {
                    scpc.ProfilePlotData = new SpecChemProfilePlotData(subject.ProfilePlotContent);
                }
            }

            // Restore settrings.
            SpecChemPlotScreenState stateData = screenState as SpecChemPlotScreenState;
            if (stateData != null)
            {
                SpecChemPlotPersistence.RestoreSettings(scpc, stateData.PlotSettings);
            }

            //after the screen is re-opened, need to process the queued plot update based on the operation in FreezeArea or DataArea.
            if (IsPlotRecordScreen)
            {
                if (subject.IsBatchSep)
                {
                    scpc.UpdateCxsPathUsingUniqueId();
                }
                else
                {
                    ProcessQueuedPlotUpdates(container);
                }
            }

            // If this plot is pointing to a persistent PlotRecord, use the plot record's title for the plot title. Otherwise,
            // this is a temporary, unsaved plot, but the saved settings might have a plot title, so make sure that we use that
            // in the dirty-bits control.
            if (!String.IsNullOrWhiteSpace(subject.UniqueId))
            {
                // Runs before the title fallbacks below, so a live plot record's title wins over a
                // title stored in the subject.
                string plotTitle = SpecChemPlotScreenHelper.GetPlotTitleForPlotRecord(container, subject.UniqueId, subject.IsBatchSep);

                // The plot record may have been deleted, so we only use the plot record's title if the plot record still exists.
                if (!string.IsNullOrEmpty(plotTitle))
                {
                    subject.PlotTitle = plotTitle;
                }
            }

            // If plot title is missing, set it.
            if (!String.IsNullOrEmpty(subject.PlotTitle))
            {
                scpc.plotControl.PlotData.PlotTitle = subject.PlotTitle;

            }
            if (String.IsNullOrEmpty(scpc.plotControl.PlotData.PlotTitle))
            {

                if (subject.TabTitle != null)
                {
                    scpc.plotControl.PlotData.PlotTitle = subject.TabTitle;
                }
                else
                {
                    scpc.plotControl.PlotData.PlotTitle = GenerateScreenTitle(container);
                }
            }

            //Update screen header.
            UpdateScreenHeader(subject);

            // Generate plot hierarchy context string
            if (String.IsNullOrWhiteSpace(scpc.HierarchyContext))
            {
                scpc.HierarchyContext = SpecChemPlotScreenHelper.GenerateContextHierarchy(container, subject.UniqueId);
            }

            // Subscribe to events.
            SubscribeToEvents(container, subject.IsBatchSep);

            base.InitializeScreen(container, screenSubject, screenState);

            // A BatchSep plot that is not built in is saved as a plot record straight away. This
            // runs after base initialization so the screen is fully set up first.
            if (subject.IsBatchSep && !subject.IsBuiltInBatchSepPlot)
            {
                scpc.ContextMenuHelper?.SavePlotRecordCommand?.Execute(null);
            }
        }

        

        public override bool CanReplaceScreen()
        {
            return false;
        }

        public override ScreenState SaveState()
        {
            SpecChemPlotScreenState state = new SpecChemPlotScreenState();
            state.PlotSettings = SpecChemPlotPersistence.SaveSettings(scpc);
            return state;
        }
        /// <summary>
        /// Handle the ScreenDocumentControl Closed event (Unsubscribe events and close the plot control)
        /// </summary>
        /// <param name="args"></param>
        protected override void OnClosed(EventArgs args)
        {
            UnsubscribeEvents();
            scpc.OnClosed();

            base.OnClosed(args);
        }

        private string GenerateScreenTitle(IUnityContainer container)
        {
           
            IShellMainWindow window = container.Resolve<IShellApplication>().ActiveWindow;

            string titlePrefix;
            if (scpc.Mode == SpecChemPlotMode.StripChart)
            {
                titlePrefix = ApwnResources.SpecChemScreen_Title_StripChart;
            }
            else
            {
                titlePrefix = ApwnResources.SpecChemScreen_Title_ProfilePlot;
            }

            // Generate a title of the form "xx Plot 1", where xx = "Profile" or "Strip Chart" depending on the
            // type of plot we're generating (and it's localized). If that title exists, then increment the
            // number until we hit a title that doesn't exist. Make sure we don't blow our wig here in case
            // there is some other screen open that has a header like "Strip Chart" or "Strip Chart 2".
            for (int x = 1; x < int.MaxValue; x++)
            {
                string title = string.Format("{0} {1}", titlePrefix, x);
                if (window.FindScreen(screen => String.Equals(screen.Header, title, StringComparison.CurrentCultureIgnoreCase)) == null)
                {
                    return title;
                }
            }

            // If we get here, it's safe enough to just pick the type.
            return titlePrefix;
        }

        /// <summary>
        /// When retrieving a plot from freezearea, processed the queued plot update based on the operations in DataArea
        /// </summary>
        /// <param name="container"></param>
        private void ProcessQueuedPlotUpdates(IUnityContainer container)
        {
            if (container == null)
            {
                return;
            }
            ApwnApplication.ApwnApplication pApwnApplication = container.Resolve<IShellApplication>() as ApwnApplication.ApwnApplication;
            if (pApwnApplication == null)
            {
                return;
            }
            ValvoTecWindow pValvoTecWindow = pApwnApplication.ActiveWindow as ValvoTecWindow;
            if (pValvoTecWindow == null || pValvoTecWindow.BatchPlotUpdateBacklog == null)
            {
                return;
            }
            // The backlog is assumed to start in simulation mode until an
            // ActiveModeChangedEventArg entry says otherwise.
            bool bCurrentInSimulationMode = true;
            // Takes a snapshot of the backlog so that handlers run below cannot change the list
            // while it is being walked. The backlog is only read here and never cleared.
            List<Object> batchPlotUpdateBacklogList = pValvoTecWindow.BatchPlotUpdateBacklog.ToList();
            int iMoveSelectionEventArgsNum = 0;
            int iHandledEventNum = 0;
            // Backlog items are matched by type name, not by type, so the count here and the
            // switch below must use the same name strings.
            IEnumerable<Object> eMoveSelectionEventArgs = batchPlotUpdateBacklogList.Where(p => p.GetType().Name.Equals("MoveSelectionEventArgs"));
            if (eMoveSelectionEventArgs != null)
            {
                iMoveSelectionEventArgsNum = eMoveSelectionEventArgs.Count();
            }
            // iterate through all the backlogs
            foreach (Object backlogEvent in batchPlotUpdateBacklogList)
            {
                if (backlogEvent == null)
                {
                    continue;
                }
                switch (backlogEvent.GetType().Name)
                {
                    case "MoveSelectionEventArgs":
                        iHandledEventNum++;
                        // The screen header is updated first; the plot control then applies the
                        // same move to its own data.
                        OnMoveSelectionEvent(backlogEvent as MoveSelectionEventArgs);
                        scpc.OnMoveSelectionEvent(backlogEvent as MoveSelectionEventArgs);
                        break;
                    case "ObjectRenameEventArgs":
                        OnObjectRenameEvent(backlogEvent as ObjectRenameEventArgs);
                        scpc.OnObjectRenameEvent(backlogEvent as ObjectRenameEventArgs);
                        break;
                    case "ObjectDeleteEventArgs":
                        // A delete is applied only once every move recorded before it has been
                        // handled and only while the last mode change seen left the problem in
                        // simulation mode. With two moves in the backlog, a delete that comes
                        // after only one of them is skipped, and so is any delete after a switch
                        // out of simulation mode.
                        if (!bCurrentInSimulationMode || iHandledEventNum != iMoveSelectionEventArgsNum)
                        {
                            continue;
                        }
                        scpc.OnObjectDeleteEvent(backlogEvent as ObjectDeleteEventArgs);
                        break;
                    // Only records the mode; later deletes in the backlog read it.
                    case "ActiveModeChangedEventArg":
                        ActiveModeChangedEventArg ActiveModeChangedEventArgs = backlogEvent as ActiveModeChangedEventArg;
                        bCurrentInSimulationMode = ActiveModeChangedEventArgs.NewMode == ProblemModes.Simulation;
                        break;
                    default:
                        continue;
                }
            }
        }
        private void OnMoveSelectionEvent(MoveSelectionEventArgs args)
        {
            if ( args == null || args.MovedBlocks == null)
            {
                return;
            }
            List<String> oldNodePathList = args.MovedBlocks.Keys.ToList();
            foreach (string oldNodePath in oldNodePathList)
            {
                if (String.IsNullOrWhiteSpace(oldNodePath))
                {
                    continue;
                }
                // Each moved block is handled as a rename from its simple name to the same name
                // under the target hierarchy. An empty target keeps the bare simple name.
                string oldSimpleName = CxsPathHelper.GetPlotNodeSimplePath(oldNodePath);
                string newNodePath = String.IsNullOrEmpty(args.TargetHierarchy) ? oldSimpleName : args.TargetHierarchy + "." + oldSimpleName;
                OnObjectRenameEvent(new ObjectRenameEventArgs("BrowserNode", oldSimpleName,newNodePath, null));
            }
            List<string> oldStreamNodePathList = args.MovedStreams.ToList();
            foreach (var oldStreamNodePath in oldStreamNodePathList)
            {
                if (String.IsNullOrWhiteSpace(oldStreamNodePath))
                {
                    continue;
                }
                // Only the last dotted segment of a stream path is kept before the target
                // hierarchy is added.
                string oldSimpleName = CxsPathHelper.GetPlotNodeSimplePath(oldStreamNodePath).Split('.').Last();
                string newNodePath = String.IsNullOrEmpty(args.TargetHierarchy) ? oldSimpleName : args.TargetHierarchy + "." + oldSimpleName;
                OnObjectRenameEvent(new ObjectRenameEventArgs("BrowserNode", oldSimpleName, newNodePath, null));
            }
        }

        /// <summary>
        /// Call when active redisplay window changed between plot screens in freezearea and user rename plot screen tab title
        /// </summary>
        /// <param name="args"></param>
        private void OnObjectRenameEvent(ObjectRenameEventArgs args)
        {
            // Handles only browser-node renames on screens whose subject is a
            // SpecChemPlotScreenSubject. A persisted plot rebuilds its tab title from the new
            // unique id, while a temporary plot edits its existing title text.
            if (UnityContainer != null && string.Equals(args.ObjectType, "BrowserNode", StringComparison.InvariantCultureIgnoreCase)
                && ScreenSubject != null && ScreenSubject is SpecChemPlotScreenSubject)
            {
                // Only update the title bar, never the document title
                SpecChemPlotScreenSubject subject = ScreenSubject as SpecChemPlotScreenSubject;
                if (!String.IsNullOrWhiteSpace(subject.UniqueId))
                {
                    ResetUniqueId(subject, args.OldName, args.NewName);
                    subject.TabTitle = SpecChemPlotScreenHelper.CreateScreenHeader(subject.UniqueId);
                }
                else
                {
                    ResetNotPersistentPlotTabTitle(args, subject);
                }
                UpdateScreenHeader(subject);
            }
        }

        /// <summary>
        /// If the plot is based on persititent record, we need change uniqueid to where the new path node located.
        /// Or if the new path node contains the plot, use the provided new node name replace the old node name.
        /// Or the old node name is contained in the plot context and the old node name is toppath node of the plot context, 
        /// we need use the new node name to replace it.
        /// For example, if the rule name(contextPath) is R1, the user renames R1 to stream_rule, we need change R1 to stream_rule 
        /// in the plot context.
        /// </summary>
        /// <param name="subject">This is the SpecChemPlotScreenSubject subject which should update the uniqueid when user renames a node that contained in the plot</param>
        /// <param name="oldSimpleName">This is the old path which user want to rename</param>
        /// <param name="newSimpleName">This is the new path which user want to rename</param>
        private void ResetUniqueId(SpecChemPlotScreenSubject subject, string oldSimpleName, string newSimpleName)
        {
            string newUniqueId;
            string oldUniqueId = subject.UniqueId;
            string plotSimpleUniqueId = CxsPathHelper.GetPlotNodeSimplePath(subject.UniqueId);
            string ObjectsimpleName = CxsPathHelper.GetPlotNodeSimplePath(oldSimpleName);

            // Exact match: the renamed node is the plotted node itself, so only the last dotted
            // segment of the unique id is swapped. For example, "Top.x.B1" renamed to "A.B2"
            // becomes "Top.x.B2".
            if (plotSimpleUniqueId.Equals(ObjectsimpleName, StringComparison.InvariantCultureIgnoreCase) && newSimpleName != null)
            {              
                string[] uniqueIdSplitArray = oldUniqueId.Split('.');
                string newTopNodeName = newSimpleName.Split('.').Last();
                uniqueIdSplitArray[uniqueIdSplitArray.Length - 1] = newTopNodeName;
                newUniqueId = string.Join(".", uniqueIdSplitArray);
            }
            else if (plotSimpleUniqueId.StartsWith(ObjectsimpleName, StringComparison.InvariantCultureIgnoreCase))
            {
                var oldPlotContextPath = CxsPathHelper.EnsurePrefix(oldSimpleName);
                var newPlotContextPath = CxsPathHelper.EnsurePrefix(newSimpleName);
                if (String.IsNullOrWhiteSpace(newPlotContextPath) || String.IsNullOrWhiteSpace(newPlotContextPath))
                {
                    return;
                }

                Regex oldpatten = new Regex(oldPlotContextPath);
                newUniqueId = oldpatten.Replace(oldUniqueId, newPlotContextPath, 1);
            }
            else
            {
                return;
            }
            if (String.IsNullOrWhiteSpace(newUniqueId))
            {
                return;
            }
            // Setting scpc.UniqueId raises UniqueIdChanged, which rewrites the tab title and the
            // header again.
            scpc.UniqueId = subject.UniqueId = newUniqueId;
        }
        /// <summary>
        /// Reset the plot tab title when active redisplay window changed in simulation mode
        /// and user rename a block or controller or sub-flowsheet,the title should be changed too
        /// if the title is generated according to the node path, 
        /// for example, "Block.B1.Plot1" or "R-1.Plot1"
        /// If TabTitle is not null and different from PlotData.PlotTitle, this means that for instance the user has some title
        /// different from the default one created when the screen was opened (plot data title).Then, when we change the
        /// the current environment , the tab title should keep the user changes (don't use replace generic method)
        /// Tab index: 1,2,3...
        /// Screen header: Plot
        /// PlotData.PlotTitle: "Temperature Profiles in R-1 {Plot 1}" 
        /// TabTitle: "test" 
        /// TabTitle != PlotData.PlotTitle
        /// </summary>
        /// <param name="args">ObjectRenameEventArgs this has the new node name when user rename the node</param>
        /// <param name="subject">This is the SpecChemPlotScreenSubject subject which should update the title when user renames a node that contained in the plot</param>
        private void ResetNotPersistentPlotTabTitle(ObjectRenameEventArgs args, SpecChemPlotScreenSubject subject)
        {
            var titleChanged = false;
            // A tab title that differs from the plot title was set by the user. The tab title is
            // still edited, but the plot title is left as it is.
            if (!string.IsNullOrEmpty(subject.TabTitle) && !subject.TabTitle.Equals(scpc.plotControl.PlotData.PlotTitle))
            {
                titleChanged = true;
            }
            // feed plot screen's old context.path, use this api to get all generate plot screen contextpath, and batch update them when context path changed
            ApwnApplication.ApwnFormScreenSubject argsSubject = args.Data as ApwnApplication.ApwnFormScreenSubject;
            if (argsSubject != null)
            {
                string oldSimpleName = CxsPathHelper.GetPlotNodeSimplePath(args.OldName);
                string newSimpleName = CxsPathHelper.GetPlotNodeSimplePath(args.NewName);
                int nameIndex = subject.TabTitle.IndexOf(oldSimpleName);
                if (nameIndex < 0)
                {
                    // If the tab title not contains old name, just return.
                    return;
                }
                // The character right after the old name must be a path separator ('.', ':' or a
                // full-width colon); otherwise a name that is only part of a longer segment is
                // left alone.
                int decimalPointIndex = nameIndex + oldSimpleName.Length;
                string separatorSymbol = decimalPointIndex < subject.TabTitle.Length ? subject.TabTitle.Substring(decimalPointIndex, 1) : string.Empty;
                if (!separatorSymbol.Equals(".") && !separatorSymbol.Equals(":") && !separatorSymbol.Equals("："))
                {
                    //If the TabTitle is "Sensitivity.S-1.Test", oldSimpleName is "S-1", this replace method will recognize segment "S-1" 
                    //in the TabTitle to new name which leads to a wrong title.
                    //this method will avoid this case.
                    return;
                }
                string oldContexPathToShow = CxsPathHelper.GetPlotNodeSimplePath(argsSubject.PlotwizardRule.ContextPath) + separatorSymbol;
                string newContexPathToShow = newSimpleName + separatorSymbol;

                //If this plot has title, but mismatches with the old pathlevel1;but matches with the new pathlevel1, the tabTitle should not be changed in this 
                //method. This case may occur, when the plot is open in "shifract1", we navigate to the same node under a new sim name, so the new pathlevel1 will
                //not be equal to the oldpathlevel1, however, the oldpathlevel1 and the new pathlevel1 are essentially the same selection, ie. block b1, both sim will report its path 
                //with block b1, so if we allow change the tabtitle event under a matched sim, it will navigate to a not correct path
                if (!oldContexPathToShow.Equals(newContexPathToShow))
                {
                    return;
                }
                string old_contexPathToShow = oldSimpleName + separatorSymbol;
                string new_contexPathToShow = newSimpleName + separatorSymbol;
                //This is where the plot tab title match the old major path, after renaming the same path in plot, need change the tab title '
                //and update the topodel title to maintain the 2 titles the same
                subject.TabTitle = subject.TabTitle.Replace(old_contexPathToShow, new_contexPathToShow);

                //set node path to the new path, otherwise the node path is out of date after a rename and it will cause a "bad path" across a specfic code path
                scpc.NodePath = ModifyTheNodePath(oldSimpleName, newSimpleName, scpc.NodePath);

                //need update the titlebar and topdel title if the tabtitle was not changed from the system generated title.
                if (!titleChanged)
                {
                    scpc.plotControl.PlotData.PlotTitle = subject.TabTitle;
                    subject.PlotTitle = subject.TabTitle;
                }
            }
            else
            {
                if (!args.OldName.Equals(args.NewName))
                {
                    // if current plot title using unniqueid, and oldname and newname are not exactly the same,the uniqueid should be updated correctlly 
                    subject.TabTitle = subject.TabTitle.Replace(args.OldName, args.NewName);
                }
                else
                {
                    // This is the case in which the node is renamed from "S-1" to "S-1", so the hierarchical path no changed,
                    // we will use the node to improve the plot title closed.
                    string OldTitlePath = string.Format(" {0}.", args.OldName);
                    subject.TabTitle = subject.TabTitle.Replace(OldTitlePath, " ");
                }
            }
        }
        /// <summary>
        /// Replace the renamed node split path from the whole node path of the plot
        /// </summary>
        /// <param name="oldSimpleName">The old node split path</param>
        /// <param name="newSimpleName">The new node split path</param>
        /// <param name="oldNodePath">The whole node path of the plot</param>
        /// <returns></returns>
        private string ModifyTheNodePath(string oldSimpleName, string newSimpleName, string oldNodePath)
        {
            if (string.IsNullOrEmpty(oldNodePath))
            {
                return null;
            }
            string nodePath = string.Empty;
            int replaceIndex = 0; //the item index needs replace
            // Finds the first dotted segment where the old and new names differ. That segment's
            // position is then looked up among the '!' parts of the node path, not counting the
            // folder names Blocks, Data and Controllers.
            string[] oldNameArray = oldSimpleName.Split('.');
            string[] newNameArray = newSimpleName.Split('.');
            for (int i = 0; i < newNameArray.Length; i++)
            {
                if (!oldNameArray[i].Equals(newNameArray[i]))
                {
                    replaceIndex = i;
                    break;
                }
            }
            string[] oldNodePathArray = oldNodePath.Split('!');
            List<string> nodeInFolderIndicator = new List<string>() { "Blocks", "Data", "Controllers" };//those nodes are in folder under top node
            int itemIndex = -1;
            for (int j = 0; j < oldNodePathArray.Length; j++)
            {
                if (!nodeInFolderIndicator.Contains(oldNodePathArray[j]))
                {
                    itemIndex++;
                    if (replaceIndex == itemIndex)
                    {
                        oldNodePathArray[j] = newNameArray[replaceIndex];
                        break;
                    }
                }
            }
            foreach (var oldPathItem in oldNodePathArray)
            {
                nodePath = nodePath + "!" + oldPathItem;
            }
            // Joins with '!' and drops the leading separator. An empty input returns null.
            return nodePath.Substring(1);
        }
        // The delete node close spec chem screen logic just like page view logic, it response to delete event and close the screen
        // when the delete event was executed. For block and controller, and the earth, there are some nodes that was deleted cannot capture delete event in freezearea, 
        // those node will be checked in simulation mode, but the result was same as delete node logic
        private void OnObjectDeleteEvent(ObjectDeleteEventArgs args)
        {
            if (UnityContainer != null && args.ObjectType == "BrowserNode")
            {
                // If the user deletes the object being plotted, close the plot screen.
                // Don't do this if it's a built-in plot; this happens when the plot data is bound to a specchem plot
                // for BatchSep and the batch node gets deleted.
                bool isDeleteObjectUsedByThisScreen = !string.IsNullOrWhiteSpace(scpc.UniqueId) && !scpc.IsBuiltInBatchSepPlot;
                if (isDeleteObjectUsedByThisScreen && !SpecChemPlotScreenHelper.IsNodePathExisting(UnityContainer, scpc.UniqueId))
                {
                    CloseMe();
                }
                // The stored node path is checked separately from the unique id, so a plot can
                // close because either one no longer resolves.
                if (!string.IsNullOrEmpty(scpc.NodePath) && !args.Name.Equals(@"_bad_path") && !scpc.IsBuiltInBatchSepPlot)
                {
                    string nodePath = ConvertNodePath(scpc.NodePath);
                    if (!SpecChemPlotScreenHelper.IsNodePathExisting(UnityContainer, nodePath))
                    {
                        CloseMe();
                    }
                }
            }
        }
        /// <summary>
        /// Convert a "!"-separated node path (without its first five characters) to a uniqueid under "Top.appModelV8."
        /// </summary>
        /// <param name="nodePath"></param>
        /// <returns></returns>
        private string ConvertNodePath(string nodePath)
        {
            try
            {
                // Drops the first five characters of the node path, changes '!' into '.', and adds
                // the "Top.appModelV8." prefix. A path shorter than five characters is returned as
                // it is.
                string newPath = nodePath.Substring(5);
                newPath = newPath.Replace("!", ".");
                newPath = "Top.appModelV8." + newPath;
                return newPath;
            }
            catch
            {
                return nodePath;
            }

        }
        /// <summary>
        /// When the display is updated by anything other than the rename dialog, close a plot record screen
        /// whose unique id is no longer in the batch process (unless the plot belongs to BatchSep).
        /// </summary>
        /// <param name="args">The display update arguments; the sender identifies the source of the update</param>
        private void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            if (SystemEnvironment.IsSwitchingEnvironment)
            {
                return;//In switchingEnv, the nodePath will become "bad_path", which will close the plot screen.
            }
            // Updates coming from the rename-child dialog are ignored, so that a rename in
            // progress does not close the plot.
            if (args.Sender == null || !args.Sender.ToString().Equals("MMViewModel.ShowRenameChildDialog", StringComparison.CurrentCultureIgnoreCase))
            {
                if (!string.IsNullOrWhiteSpace(scpc.UniqueId))
                {
                    var subject = ScreenSubject as SpecChemPlotScreenSubject;
                    // BatchSep plots stay open. Any other plot record closes once its unique id is
                    // no longer part of the batch process.
                    if ((subject != null && subject.IsBatchSep) || SpecChemPlotScreenHelper.IsStillInBatchProcess(UnityContainer, scpc.UniqueId))
                    {
                        return;
                    }
                    else
                    {
                        CloseMe();
                    }
                }
            }
        }
        private void CloseMe()
        {
            if (UnityContainer != null)
            {
                
                // Closing goes through the active shell window, which in turn raises OnClosed and
                // unsubscribes this screen's events.
                IShellMainWindow window = UnityContainer.Resolve<IShellApplication>().ActiveWindow;
                if (window != null)
                {
                    window.CloseScreen(this);
                }
            }
        }

        //When new uniqueid change, it means that the plot was screen changed. also it may caused by node rename triggered from ResetUniqueId method above
        private void scpc_UniqueIdChanged(object sender, EventArgs args)
        {
            SpecChemPlotScreenSubject subject = ScreenSubject as SpecChemPlotScreenSubject;
            // Can't really store tab title for non-SpecChemPlotScreenSubject subjects.
            if (subject == null)
            {
                return;
            }

            // When closing this screen, a PlotRecord is selected in the browser so
            // SpecChemPlotScreenHelper will return tab title and this screen will reopen
            if (scpc.IsBatchSep)
            {
                // For BatchSep plots this cast assumes that UniqueIdChanged always passes
                // ValueChangedEventArgs.
                var uniqueIdChangedEventArgs = (ValueChangedEventArgs)args;
                string screenHeader;
                if (!scpc.IsBuiltInBatchSepPlot)
                {
                    screenHeader = SpecChemPlotScreenHelper.CreateScreenHeader(uniqueIdChangedEventArgs.NewValue);
                }
                else
                {
                    // Note: RunTimeLoadDashboard also makes changes to uniqueId
                    // This logic checks to see if the past uniqueId appears in the tabtitle and then replaces
                    // the tabtitle so the new tabtitle that now has a different uniqueid, is shown
                    var oldUniquePath = CxsPathHelper.GetBatchSepHierarchyPath(uniqueIdChangedEventArgs.OldValue);
                    var newUniquePath = CxsPathHelper.GetBatchSepHierarchyPath(uniqueIdChangedEventArgs.NewValue);
                    screenHeader = subject.TabTitle.Replace(oldUniquePath, newUniquePath);
                }
                subject.TabTitle = screenHeader;
            }
            else
            {
                subject.TabTitle = RetrievePeristentTitle(scpc.UniqueId);
            }
            // Keeps the subject's unique id in step with the control so that saved state and later
            // renames see the new id.
            subject.UniqueId = scpc.UniqueId;
            UpdateScreenHeader(subject);
        }

        /// <summary>
        /// If a plot has been saved as a persistent record, then it will have a unique id (a .CXS path that points to it in the Freeze folder). This method will retrieve
        /// the title that was saved for a persistent plot record.
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        private string RetrievePeristentTitle(string uniqueId)
        {
            // A plot counts as a plot record if it is a BatchSep plot that is not built in, or a
            // non-BatchSep plot with a unique id. Any other plot gets a null title, so the header
            // falls back to the plot title.
            var identifyPlotRecordPlot = scpc.IsBatchSep && !scpc.IsBuiltInBatchSepPlot || !scpc.IsBatchSep && !string.IsNullOrWhiteSpace(uniqueId);
            if (UnityContainer != null && identifyPlotRecordPlot)
            {
                return SpecChemPlotScreenHelper.GetPlotTitleForPlotRecord(UnityContainer, uniqueId, scpc.IsBatchSep);
            }
            return null;
        }

        //If IsPlotRecordUnSaved changed, it means the spec chem plot control is changed and new internal data need to re-save to the plot screen. 
        private void scpc_IsPlotRecordUnSavedChanged(object sender, EventArgs e)
        {
            // Update screen header.
            UpdateScreenHeader(this.ScreenSubject as SpecChemPlotScreenSubject);
            // Fire IsDocumentDirty event if the plot record internal data changed.
            if (scpc.IsPlotRecordUnSaved)
            {
                SetDocumentDirtyFlag();
            }
        }
        /// <summary>
        /// This method is called when a plot screen  title and dirty bit need to change.
        /// For example: The plot screen have been zoomout or zoomin and save all, the title will not with * representing the zoom data canbe saved.
        /// Another example is: The plot screen is closing, the plot title will changed to a default title from the uniqueid's last simplename, 
        /// For exmpale: if the uniqueId is "Top.appModelV8.Engine.Plot2","Plot2" is the screen title.
        /// This method is why we can see the plot screen title was changed from long path title to default last simplename title when closing.
        /// </summary>
        /// <param name="subject"></param>
        private void UpdateScreenHeader(SpecChemPlotScreenSubject subject)
        {
            if (subject != null)
            {
                var header = String.IsNullOrWhiteSpace(subject.TabTitle)
                    ? scpc.plotControl.PlotData.PlotTitle
                    : subject.TabTitle;
                // A trailing "*" marks unsaved plot record changes. An empty tab title falls back
                // to the plot title.
                Header = scpc.IsPlotRecordUnSaved ? header + "*" : header;
            }
        }
        /// <summary>
        /// Fire dirty bit on because preset internal data has been changed
        /// </summary>
        private void SetDocumentDirtyFlag()
        {
            if (UnityContainer != null)
            {
                // Publishes through the shared event aggregator with the source "SpecChemPlot".
                // Nothing is published if the container is not set.
                UnityContainer.Resolve<IEventAggregator>().GetEvent<SetDocumentDirtyEvent>().Publish(new SetDocumentDirtyEventArg
                {
                    DirtyFlag = false,
                    Source = "SpecChemPlot"
                });

            }
        }
        #endregion

        #region IPrintSupport

        bool IPrintSupport.CanPrint
        {
            get { return scpc.plotControl.Printer.CanPrint; }
        }

        bool IPrintSupport.CanPrintPreview
        {
            get { return scpc.plotControl.Printer.CanPrintPreview; }
        }

        IEnumerable<FrameworkElement> IPrintSupport.GeneratePrintPages(Size availablePrintSize)
        {
            return scpc.plotControl.Printer.GeneratePrintPages(availablePrintSize);
        }

        bool IPrintSupport.DoCustomPrintPreview()
        {
            return scpc.plotControl.Printer.DoCustomPrintPreview();
        }

        bool IPrintSupport.DoCustomPrint()
        {
            return scpc.plotControl.Printer.DoCustomPrint();
        }

        bool IPrintSupport.DoCustomPrintSetup()
        {
            return scpc.plotControl.Printer.DoCustomPrintSetup();
        }

        #endregion

        #region Events
        private void SubscribeToEvents(IUnityContainer pContainer, bool pIsBatchSep)
        {
            //The dependency injection container. Do not pass a null container.
            var eventAggregator = pContainer.Resolve<IEventAggregator>();
            // Move and rename events are not subscribed for BatchSep plots. UnsubscribeEvents must
            // follow the same rule by checking scpc.IsBatchSep.
            if(!pIsBatchSep)
            {
                eventAggregator.GetEvent<MoveSelectionEvent>().Subscribe(OnMoveSelectionEvent);
                eventAggregator.GetEvent<ObjectRenameEvent>().Subscribe(OnObjectRenameEvent);
            }          
            eventAggregator.GetEvent<ObjectDeleteEvent>().Subscribe(OnObjectDeleteEvent);

            // Display updates are used to close the screen when its plot record is no longer available.
            eventAggregator.GetEvent<UpdateDisplayEvent>().Subscribe(OnUpdateDisplayEvent);
        }

        private void UnsubscribeEvents()
        {
            var eventAggregator = base.EventAggregator;
            if (eventAggregator != null)
            {
                if (!scpc.IsBatchSep)
                {
                    eventAggregator.GetEvent<MoveSelectionEvent>().Unsubscribe(OnMoveSelectionEvent);
                    eventAggregator.GetEvent<ObjectRenameEvent>().Unsubscribe(OnObjectRenameEvent);
                }              
                eventAggregator.GetEvent<ObjectDeleteEvent>().Unsubscribe(OnObjectDeleteEvent);
                eventAggregator.GetEvent<UpdateDisplayEvent>().Unsubscribe(OnUpdateDisplayEvent);
            }
        }
        #endregion
    }
}
