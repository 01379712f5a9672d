/*
 * Builds the plotting ribbon for the node a form shows, tears the form down when it closes or
 * unloads, and routes next-input navigation to whatever content it hosts. BuildPlottingRibbon
 * reads the "main" path from _eventArgs and queries node data through CxsDataProvider. It then
 * picks a plot wizard rule, which the navigator node and a Dryer batch setting can override, and
 * creates a fresh ribbon and plot list. The fields it sets (_sCurrentnodeType, _scurcxsPath,
 * sPlotWzRule, _plotWizardRule) are what later calls compare against and use. OnClosed and the
 * Unloaded handler share one teardown sequence on Content, and OnClosed also unsubscribes events
 * and copies the shared parameters out before disposing _formContainer. NextHit, IsIncomplete and
 * DumpViewModel check for an MMTabTemplate first, then an MMTabPage.
 */
using LanroVex.Modules.ApwnBrowser;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.Visualisation.CommonShell;
using ValvoTec;
using BelneLia.AspenCxs;
using BelneLia.Engineering.GridControls.Internal;
using IronPython.Runtime;
using Microsoft.Practices.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Windows.Ribbon;
using System.Windows.Markup;
using Microsoft.Practices.Composite.Events;
using Microsoft.Scripting.Hosting;
using BelneLia.WpfControls.Engineering;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable, IFormedScreenInfo, IAdbTopProvider, ITabPageScreen, IUnityContainerHost, ISimulatorStatusReceiver
    {
        #region Initialize Ribbon Content

        private void BuildPlottingRibbon(bool refreshAnyway = false)
        {
            // The timing block is closed in the finally, so the early return and any exception
            // still end it.
            TimingDebugger.BeingTimingBlock("ApwnFormContentHost.BuildPlottingRibbon");
            try
            {
                // Without a document and case nothing is built and every ribbon field keeps its
                // earlier value.
                if (_document == null || _document.Case == null)
                    return;

                IDictionary<string, object> parameters = _eventArgs.Parameters;

                // The ribbon is only built when the form was opened with a "main" parameter
                // holding the node path.
                if (parameters.ContainsKey("main"))
                {
                    CxsDataProvider dataProvider = UnityContainer.Resolve<CxsDataProvider>();

                    _scurcxsPath = parameters["main"].ToString();

                    // Type and id are read for the node itself, and type for its parent block,
                    // because the Dryer check below accepts either one.
                    string nodetype = CxsConverter.ValueToString(dataProvider.BatchGet(_scurcxsPath, "type", null));
                    string nodename = CxsConverter.ValueToString(dataProvider.BatchGet(_scurcxsPath, "id", null));

                    string parentPath = GetParentBlockPath(_scurcxsPath);
                    string parrentNodeType = CxsConverter.ValueToString(dataProvider.BatchGet(parentPath, "type", null));

                    /*Getting the Data Provider & resolving the 'main' property as current path */

                    if (refreshAnyway || !string.Equals(_sCurrentnodeType, nodetype, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        /*Resolving & getting current nodetype into context*/
                                        _curCxsNode = _document.Case.ResolveNode(_scurcxsPath);
                                        // The rebuild runs only when refreshAnyway is set or the
                                        // node type differs case-insensitively from the stored
                                        // one. Storing the type here is what makes a later call
                                        // for another node of the same type skip the whole rebuild
                                        // and keep the existing ribbon.
                                        _sCurrentnodeType = nodetype;

                        string SUMMARY = "HIERARCHY";
                        // Only nodes whose container_type equals "HIERARCHY", ignoring case, take
                        // the container and path route; all others use the plain id as the display
                        // name.
                        if (String.Compare(CxsConverter.ValueToString(dataProvider.BatchGet(_scurcxsPath, "container_type", null)), SUMMARY, true) == 0)
                        {
                            string containerName = CxsConverter.ValueToString(dataProvider.BatchGet(_scurcxsPath, "container", null));
                            string categoryName = CxsConverter.ValueToString(dataProvider.BatchGet(_scurcxsPath, "container_category", null));
                            string blockPath = CxsConverter.ValueToString(dataProvider.BatchGet(_scurcxsPath, "path", null));
                            string strBlock = "BLOCK";
                            // For a BLOCK container the name is rebuilt from the block path, so
                            // nested blocks show as a dotted chain instead of a bare id.
                            if (String.Compare(categoryName, strBlock, true) == 0)
                            {                               
                                string CXP_BLOCKS_FOLDER_NAME = "Blocks.";
                                string BLOCKS_FOLDER_NAME = "Blocks";
                                var remainPath = blockPath;
                                List<String> vecPath = new List<string>();
                                int idx;
                                // Each pass takes the last "Blocks." segment, keeps the name right
                                // after it and cuts the path there. For example,
                                // "Data.Blocks.A.Data.Blocks.B.Data" collects B and then A, and
                                // stops when no further "Blocks." occurs past index 0.
                                while ((idx = remainPath.LastIndexOf(CXP_BLOCKS_FOLDER_NAME)) > 0)
                                {
                                    var items = remainPath.Substring(idx).Split('.');
                                    if (items.Length >= 2 && String.Compare(items[0], BLOCKS_FOLDER_NAME, true) == 0)
                                    {
                                        vecPath.Add(items[1]);
                                    }
                                    remainPath = remainPath.Substring(0, idx);
                                }
                                int count = vecPath.Count;
                                String path = "";
                                int index = 0;
                                // The names were collected innermost first, so they are joined in
                                // reverse with dots between them. For [B, A] this gives "A.B".
                                for (int i = 0; i < count; i++)
                                {
                                    index = count - i - 1;
                                    path += vecPath[index];
                                    if(index > 0)
                                        path += ".";
                                }
                                _sCurrentNodeName = path;
                            }
                            else
                            {                               
                                _sCurrentNodeName = nodename;
                            }
                        }
                        else
                        {                            
                            _sCurrentNodeName = nodename;
                        }  
                        // This parsed rule is only a starting value; the navigator node lookup
                        // below replaces it when a matching node is found.
                        _plotWizardRule = ApwnPlotwizardRule.FromString(sPlotWzRule);                                              
                        
                        var subj = base.ScreenSubject as ApwnFormScreenSubject;
                        var shellWindwo = (ActiveDocument.Application as IShellApplication).ActiveWindow as ValvoTecWindow;
                        if(shellWindwo != null && shellWindwo.NavigatorBar != null && shellWindwo.NavigatorBar.NavigatorViews != null)
                        {
                            // The navigator view is matched by the screen subject's
                            // NavigationGroupKey, ignoring case, and only a TreeNavigatorView with
                            // an ApwnNavigatorViewModel is searched.
                            var blockView = shellWindwo.NavigatorBar.NavigatorViews.FirstOrDefault(x => string.Equals(x.Key, subj.NavigationGroupKey, StringComparison.InvariantCultureIgnoreCase)) as TreeNavigatorView;
                            if (blockView != null && blockView.ViewModel != null)
                            {
                                var apwnViewModel = blockView.ViewModel as ApwnNavigatorViewModel;
                                if(apwnViewModel != null)
                                {
                                    var apwnNode = apwnViewModel.FindNode(subj);
                                    if(apwnNode != null)
                                    {
                                          // The navigator node's rule wins, and sPlotWzRule is
                                          // kept in step with it so the comparison with
                                          // lastPlotWzRule below sees the final text.
                                          _plotWizardRule = apwnNode.GetPlotwizardRule();
                                          sPlotWzRule = _plotWizardRule.ToString();
                                          // This match is case-sensitive and applies when the node
                                          // itself or its parent block is a Dryer. BATCH_OP is
                                          // read from whichever of the two is the Dryer.
                                          if (nodetype.Equals("Dryer") || parrentNodeType.Equals("Dryer"))
                                          {
                                              string batchOP=String.Empty;
                                              if (nodetype.Equals("Dryer"))
                                              {
                                                  batchOP = CxsConverter.ValueToString(dataProvider.BatchGet(_scurcxsPath + ".Input.BATCH_OP", "value", null));
                                              }
                                              else
                                              {
                                                  batchOP = CxsConverter.ValueToString(dataProvider.BatchGet(parentPath + ".Input.BATCH_OP", "value", null));
                                              }
                                              if (batchOP != null && batchOP.Equals("YES"))
                                              {
                                                  // Batch operation keeps the rule entries at indices
                                                  // 0 and 1. Any other BATCH_OP value, including an
                                                  // empty one, keeps indices 1 and 2. The rule object
                                                  // is then re-parsed from the trimmed text.
                                                  sPlotWzRule = ApwnPlotwizardRule.GetIndexPlotWzRule(sPlotWzRule, new int[] { 0, 1 });
                                                  _plotWizardRule = ApwnPlotwizardRule.FromString(sPlotWzRule);
                                              }
                                              else
                                              {
                                                  sPlotWzRule = ApwnPlotwizardRule.GetIndexPlotWzRule(sPlotWzRule, new int[] { 1, 2 });
                                                  _plotWizardRule = ApwnPlotwizardRule.FromString(sPlotWzRule);
                                              }
                                          }
                                    }
                                }
                            }
                        }
                        // The first rule seen is only recorded. A later, different rule sets
                        // isChangedRule as well, and nothing in this method clears it again.
                        if (lastPlotWzRule != sPlotWzRule)
                        {
                            if (string.IsNullOrEmpty(lastPlotWzRule))
                            {
                                lastPlotWzRule = sPlotWzRule;
                            }
                            else
                            {
                                lastPlotWzRule = sPlotWzRule;
                                isChangedRule = true;
                            }                           
                        }

                        // A rule with at least one ProgId supplies both the context path and the
                        // first ProgId.
                        if (_plotWizardRule != null && _plotWizardRule.ProgId.Count > 0)
                        {
                            _scurPlotwizardPath = _plotWizardRule.ContextPath;
                            _wizardPlotProgId = _plotWizardRule.ProgId[0];
                        }
                        else
                        {
                            // Hierarchy(Summary) node, we need to generate plot for the blocks under it
                            int pos = _scurcxsPath.IndexOf(".Subobjects.", StringComparison.CurrentCultureIgnoreCase);
                            // Without a usable rule, a path such as "X.Subobjects.Y" is cut back
                            // to "X", and the type and node are re-read for that owning node.
                            if (pos != -1)
                            {
                                _scurcxsPath = _scurcxsPath.Substring(0, pos);
                                nodetype = CxsConverter.ValueToString(dataProvider.BatchGet(_scurcxsPath, "type",null));
                                _sCurrentnodeType = nodetype;
                                _curCxsNode = _document.Case.ResolveNode(_scurcxsPath);
                            }

                            _scurPlotwizardPath = _scurcxsPath;
                            // The wizard ProgId is built from the upper-cased type. For example,
                            // type "Flash" gives "WpfPLFLASH.RibbonPlotWizardMgr".
                            _wizardPlotProgId = "WpfPL" + nodetype.ToUpper() + ".RibbonPlotWizardMgr";                            
                        }
                       

                        int ncnts = NumberofBuiltInPlots();
                        // Each rebuild creates a new ribbon, and the embedded groups are replaced
                        // with those of its first tab, so groups from the previous ribbon are
                        // dropped.
                        _ribbon = new ApwnFormPlottingRibbon();
                                              
                        AddPlotWizardGallery(_ribbon, ncnts,true);
                        _embeddedRibbonGroups.Clear();
                        _embeddedRibbonGroups.AddRange(_ribbon.Tabs[0].RibbonGroups);
                       
                        _AddCurveGallery = _ribbon.AddCurveGalleryTool;
                        // move getting plot list earlier to avoid having to reprocess shared parameters when using plot wizard form.
                        try
                        {
                            // Any exception from fetching the plot list is swallowed, so the
                            // ribbon and the add-curve state are still set up even when _plotTypes
                            // could not be filled.
                            GetPlotList();
                        }
                        catch
                        {

                        }
                        AddCurveEnable();
                        var acreenSubject = base.ScreenSubject as ApwnFormScreenSubject;
                        // Only an "Analysis" form whose subject carries a rule opens a plot
                        // automatically: the first plot type, shown floating, and only if its name
                        // is not empty.
                        if (acreenSubject != null && acreenSubject.PlotwizardRule != null
                            && string.Equals(acreenSubject.ShowFormArgs.FormKey, "Analysis"))
                        {
                            if(_plotTypes.Count > 0)
                            {
                                string plotName = _plotTypes[0];
                                if(!string.IsNullOrEmpty(plotName))
                                {
                                    _showPlotAsFloat = true;
                                    ShowPlotWizardScreen(plotName, plotName);                                   
                                }
                            }
                        }
                        

                    }
                }
            }
            finally
            {
                TimingDebugger.EndTimingBlock();
            }
        }

        private void _statusWatch_ValuesChanged(object sender, EventArgs e)
        {
            // Every value change reported by the status watch re-runs the tab disabling update.
            UpdateTabDisabled();
        }

        private void UpdateTabDisabled()
        {
        }

        #endregion

        #region Close Event and key command
        protected override void OnClosed(EventArgs args)
        {
            // Session settings are saved first, while Content and the form container still exist.
            SaveSessionSettings();
            var uc = base.UnityContainer;

            //Unsubscribe from the store unload event.
            if (_unLoadHandler)
            {
                // The Unloaded handler is only removed when _unLoadHandler marks that it was
                // attached.
                this.Unloaded -= ApwnFormContentHost_Unloaded;
            }

            this.Loaded -= ApwnFormContentHost_Loaded;
          
            //Unsubscribe from the status handler.

            if (_document != null && _document.Case != null)
            {
                _document.Case.Message -= Case_Message;
            }
            ///Eliminates the subscription to the receiver event to avoid the memory leak.
            var eventAggregator = uc.Resolve<IEventAggregator>();
            // Each aggregator subscription of this form is removed here, since the aggregator
            // would otherwise keep calling into a closed form.
            eventAggregator.GetEvent<StoreValueEvent>().Unsubscribe(OnContainerStoreValueEvent);
            eventAggregator.GetEvent<ObjectRenameEvent>().Unsubscribe(OnObjectRenameEvent);
            eventAggregator.GetEvent<ObjectRenamedAnywhereEvent>().Unsubscribe(this.OnObjectRenamedAnywhereEvent);
            eventAggregator.GetEvent<ObjectDeletedAnywhereEvent>().Unsubscribe(OnObjectDeletedAnywhereEvent);
            eventAggregator.GetEvent<ObjectDeleteEvent>().Unsubscribe(OnObjectDeleteEvent);           
            eventAggregator.GetEvent<UpdateAddCurveEvent>().Unsubscribe(OnUpdateAddCurve);           
            eventAggregator.GetEvent<GetDocumentActiveModeEvent>().Unsubscribe(OnGetDocumentActiveModeEvent);
            this.DetachContextualRibbonTabsChanged();

            // The view model is disposed, the tab template warned and the container notified
            // before Content is cleared. A content object that implements several of these types
            // gets each call in this order.
            var vmDisposable =  this.Content as IViewModelDisposable;
            if (vmDisposable != null)
            {
                vmDisposable.DisposeViewModel();
            }
            var tabTemplate =  this.Content as MMTabTemplate;
            if (tabTemplate != null)
            {
                tabTemplate.AboutToClose();
            }
            var viewModelContainer =  this.Content as MMViewModelContainer;
            if (viewModelContainer != null)
            {
                viewModelContainer.OnClosed();
            }
    
            this.Content = null;
            if (_statusWatch != null)
            {
                // The status watch is unloaded before the reference is dropped, so its
                // ValuesChanged no longer reaches UpdateTabDisabled.
                _statusWatch.Unload();
            }
            _statusWatch = null;

            if (_formContainer != null)
            {
                //save shared params on current form
                var shareParam = _formContainer.Resolve<CxvSharedParameters>();
                // _savedParameters always gets a new collection here, and it stays empty when no
                // shared parameters resolve.
                _savedParameters = new CxvParameterCollection();
                if (shareParam != null)
                {
                    foreach (CxvParameter item in shareParam.Parameters)
                    {
                        // Name and value are copied into new parameter objects, so the saved set
                        // does not depend on objects owned by the container disposed next.
                        _savedParameters.Add(new CxvParameter { Name = item.Name, Value = item.Value });
                    }
                }
                _formContainer.Dispose();
                _formContainer = null;
            }
        }

        private void ApwnFormContentHost_Unloaded(object sender, RoutedEventArgs e)
        {
            //When the form is being unloaded perform cleanups before closing
            //if not CloseContentOnUnload, we don't want to close and rebuilt the form to avoid new shared parameters passed to the form
            if (_eventArgs != null)
            {
                // The teardown matches the one in OnClosed, but it does not unsubscribe events or
                // dispose the form container.
                if (_eventArgs.CloseContentOnUnload == true)
                {
                    var vmDisposable = this.Content as IViewModelDisposable;
                    if (vmDisposable != null)
                    {
                        vmDisposable.DisposeViewModel();
                    }
                    var tabTemplate = this.Content as MMTabTemplate;
                    if (tabTemplate != null)
                    {
                        tabTemplate.AboutToClose();
                    }
                    var viewModelContainer = this.Content as MMViewModelContainer;
                    if (viewModelContainer != null)
                    {
                        viewModelContainer.OnClosed();
                    }

                    this.Content = null;
                }
            }
        }

        #endregion
        #region Key Handling
        /// <summary>
        /// The setter is private, so only this class assigns the key.
        /// </summary>
        public string FormKey
        {
            get;
            private set;
        }
        public string GetCurrentNodeType()
        {
            return _sCurrentnodeType;
        }
        public string DumpViewModel()
        {
            // An empty string comes back when Content is neither a tab template nor a tab page.
            string text = string.Empty;
            MMTabTemplate tabTemplate = this.Content as MMTabTemplate;
            if (tabTemplate != null)
            {
                text = tabTemplate.DumpViewModel();
            }
            else
            {
                MMTabPage tabPage = this.Content as MMTabPage;
                if (tabPage != null)
                {
                    text = tabPage.DumpViewModel();
                }
            }
            return text;
        }
        private void NextInput_Executed(object sender, RoutedEventArgs arg)
        {
            // Tell all interested parties to store any changes
            UnityContainer.Resolve<IEventAggregator>().GetEvent<StoreValueEvent>().Publish(new StoreValueEventArgs());

            // Pending edits are stored first through StoreValueEvent so the move is based on
            // committed values. The routed event is marked handled only when NextHit found a
            // target, meaning a result other than -1.
            if (NextHit(true) != -1)
                arg.Handled = true;
        }

        private void NextInput_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // When the host is disabled or results-only, CanExecute is left at its default, so the
            // command stays unavailable.
            if (IsEnabled && !_isResultsOnly)
            {
                e.CanExecute = IsIncomplete();
            }
        }

        public int NextHit(bool showMessages)
        {
            // The result stays -1 when Content is neither a tab template nor a tab page.
            int nRetVal = -1;
            string strMessage;

            MMTabTemplate tabTemplate = this.Content as MMTabTemplate;
            if (tabTemplate != null)
            {
                nRetVal = tabTemplate.NextHit(out strMessage);
                // A result of 0 with a message shows the completion status dialog, but only when
                // the caller asked for messages.
                if (nRetVal == 0 && strMessage != null && showMessages)
                    OnShowMessageDialog(strMessage, VariableExplorerResources.strCompletionStatus);
            }
            else
            {
                MMTabPage tabPage = this.Content as MMTabPage;
                if (tabPage != null)
                {
                    nRetVal = tabPage.NextHit(out strMessage);
                    if (nRetVal == 0 && strMessage != null && showMessages)
                        OnShowMessageDialog(strMessage, VariableExplorerResources.strCompletionStatus);
                }
            }

            return nRetVal;
        }

        public bool IsIncomplete()
        {
            // Hosts with other content report false, so the next-input command stays disabled for
            // them.
            bool retVal = false;
            MMTabTemplate tabTemplate = this.Content as MMTabTemplate;
            if (tabTemplate != null)
            {
                retVal = tabTemplate.IsIncomplete();
            }
            else
            {
                MMTabPage tabPage = this.Content as MMTabPage;
                if (tabPage != null)
                {
                    retVal = tabPage.CheckComplete().GetValueOrDefault(true); //return true if null.
                }
            }

            return retVal;
        }

        #endregion
    }
}
