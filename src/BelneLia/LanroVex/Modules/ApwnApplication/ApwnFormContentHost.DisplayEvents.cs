/*
 * Bridges display-related events to screens, dialogs, navigation and data-cache refreshes for the
 * form host. Display requests are either published as ShowScreenEvent/NavigateToEvent on the event
 * aggregator or shown directly as owned WPF dialogs. Update-display events are coalesced: one
 * dispatcher call is queued at a time, and batch-set requests gathered in between are kept in
 * requestsSinceLastCacheUpdate. When the queued call runs, it refreshes the data cache either
 * fully or selectively, then publishes ViewUpdateDisplayEvent. The pane names for plot wizards are
 * kept in static state, so they are shared across all host instances.
 */
using LanroVex.Modules.ApwnBrowser;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.Visualisation.CommonShell;
using ValvoTec;
using ValvoTec.Infrastructure;
using ValvoTec.Modules.ApwnDialogs;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    ///     Represents the content host used by the ApwnDocumentWindow.
    /// </summary>
    public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable
    {
        private void OnDisplayPlotWizardEventWrapper(DisplayPlotWizardEventArgs args)
        {
            // Defers the real handler to the dispatcher at DataBind priority, so the handler runs
            // on the UI thread even if the event was raised elsewhere, and runs after the current
            // call returns.
            Dispatcher.BeginInvoke(new Action(() => OnDisplayPlotWizardEvent(args)), DispatcherPriority.DataBind);
        }

        private void OnDisplayPlotWizardEvent(DisplayPlotWizardEventArgs args)
        {
            // A plot wizard screen is only published while auto update is checked; otherwise only
            // the activation step below runs.
            if (IsAutoUpdateChecked)
            {
                if (SystemEnvironment.IsMmgIniKeyOpen("UseNewPlotScreen"))
                {
                    // This return also skips the queued activation at the end of the method.
                    return;
                }

                ShowScreenEventArgs showEventArgs = new ShowScreenEventArgs
                {
                    ScreenFactoryKey = ScreenFactoryKeys.ApwnPlotWizardScreenFactory,
                    InitialLocation = ScreenLocation.DocumentContentHost,
                    ScreenSubject = new ApwnPfsPlotWizardScreenSubject
                    {
                        PlotID = args.PlotType,
                        TagID = args.TagID,
                        Title = args.Title,
                        PlotWizardPath = args.NodePath,
                        RibbonPlotMgrID = args.WizardPlotProgId,
                        PersistXML = args.PersistXML,
                        PlotData = null
                    },
                    CreateNewTab = true
                };

                // A pane name is only assigned when DeleteDuplicate is explicitly true and a tag
                // is given. The same tag then maps to the same pane, so a repeated request targets
                // the existing pane instead of an unnamed new one.
                if (args.DeleteDuplicate != null && args.DeleteDuplicate.Value && args.TagID != null)
                {
                    showEventArgs.PaneName = GetPlotWizardPaneName(args.TagID);
                }

                this.UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>()
                    .Publish(showEventArgs);
            }

            // Queued at Background priority, below the DataBind and Normal priorities. Work
            // started by the publish above can therefore run before the screen for the tag is
            // activated. Activation is attempted even when no screen was published.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                SetActiveAnalysisPlotWizardScreenGivenTagID(args.TagID);
            }),
            DispatcherPriority.Background);
        }

        /// <summary>
        /// Maps a tag ID to a stable pane name using the static _plotWizardPaneNames dictionary. A
        /// null or whitespace tag always gets the shared default name. An unseen tag gets the
        /// current value of _plotWizardPaneNameIndex as its suffix, then the index is incremented.
        /// A tag that was seen before returns its stored name, so names persist for the life of the
        /// process.
        /// </summary>
        private static string GetPlotWizardPaneName(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return "Pane_ApwnPfsPlotWizardScreen_Default";
            }

            string tabName;
            if (!_plotWizardPaneNames.TryGetValue(text, out tabName))
            {
                tabName = string.Format("Pane_ApwnPfsPlotWizardScreen_{0}",_plotWizardPaneNameIndex++);
                _plotWizardPaneNames[text] = tabName;
            }

            return tabName;
        }

        private void OnDisplayFormEvent(DisplayFormEventArgs args)
        {
            // Plot wizard forms are not shown modally: they are published as a form screen in a
            // tab beside the active one, carrying a rule that names the ribbon plot wizard
            // manager.
            if (args.DisplayMode == DisplayFormMode.PlotWizard)
            {
                ApwnPlotwizardRule plotWizardRule = new ApwnPlotwizardRule(
                new List<string>
                {
                    "WpfPLANALYSIS.RibbonPlotWizardMgr"
                });

                // The 'main' parameter is read with the indexer, so this branch requires that key
                // to be present in args.Parameters.
                var path = args.Parameters["main"].ToString();

                if (!string.IsNullOrEmpty(path))
                {
                    // Work around the casing of the analysis model path
                    path = path.Replace("appmodelV8", "appModelV8");
                    plotWizardRule.ContextPath = path;
                }

                var showFormArgs = new ShowFormEventArgs(args.Parameters)
                                       {
                                           FormProgId = args.FormProgId,
                                           FormKey = "Analysis",
                                           FormType = args.FormType,
                                           Header = args.ShortName,
                                       };
                // The method returns after publishing, so none of the modal-form steps below apply
                // to plot wizard forms.
                this.UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(
                    new ShowScreenEventArgs
                    {
                        ScreenFactoryKey = ScreenFactoryKeys.ApwnFormContentFactory,
                        ScreenSubject = new ApwnFormScreenSubject
                        {
                            ShowFormArgs = showFormArgs,
                            PlotwizardRule = plotWizardRule
                        },
                        CreateNewTab = false,
                        CreateNewWindow = false,
                        InitialLocation = ScreenLocation.NewTabBesideActiveTab,
                    });
                return;
            }

            var modalForm = UnityContainer.Resolve<ApwnModalForm>();

            // Not all clients set up an explicit 'main' or 'id' parameter in the form event parameters.
            // However, all forms are expected to be listening to processes which use the 'main' and 'id' parameters,
            // such as suspend/resume during solver execution. We'll add the 'main' and 'id' parameters from the shared parameters,
            // if they were not explicitly set by the client.
            var sharedParameters = _formContainer.Resolve<CxvSharedParameters>();
            // Parameters the client already supplied win. A shared value is only copied in when it
            // exists and the key is absent.
            foreach (string parameterToPreserveFromFlowsheet in new string[] { "main", "id" })
            {
                var parameter = sharedParameters.Parameters.Find(parameterToPreserveFromFlowsheet);
                if (parameter != null && !args.Parameters.ContainsKey(parameterToPreserveFromFlowsheet))
                {
                    args.Parameters[parameterToPreserveFromFlowsheet] = parameter.Value;
                }
            }

            // Initialize decides whether the form is shown at all. If it returns false, nothing is
            // displayed and no owner is set.
            if (!modalForm.Initialize(_document, args))
            {
                return;
            }

            modalForm.Owner = Window.GetWindow(this);
            modalForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // In modal mode, a scripting shell gets a non-blocking Show so the script is not
            // halted. Interactive use gets a blocking ShowDialog.
            if (args.IsRunInModalMode)
            {
                if (UnityContainer.Resolve<ValvoTecWindow>().IsScripting)
                    modalForm.Show();
                else
                    modalForm.ShowDialog();
            }
            else
            {
                modalForm.Show();
            }
        }

        private void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            if (IsContextValid())
            {
                OnUpdateDisplayEventSelective(args);
            }
        }

        /// <summary>
        /// The context is valid when a container and form arguments exist, and either the form is
        /// an optimization result or the main node at PathKey still exists. Updates for forms whose
        /// node was removed are therefore dropped.
        /// </summary>
        private bool IsContextValid()
        {
            var screenSubject = ScreenSubject as ApwnFormScreenSubject;
            return UnityContainer != null &&
                   screenSubject != null &&
                   screenSubject.ShowFormArgs != null &&
                   (IsOptimizationResult() || IsMainNodeExisting(UnityContainer, screenSubject.ShowFormArgs.PathKey));
        }

        private bool IsOptimizationResult()
        {
            // Both substrings must appear in FormKey. For example, "Model Analysis
            // Tools.Optimization.O1.Results" qualifies, while a key with only the optimization
            // part does not.
            if (FormKey.Contains("Model Analysis Tools.Optimization") && FormKey.Contains(".Results"))
            {
                return true;
            }

            return false;
        }

        private void OnUpdateDisplayEventSelective(UpdateDisplayEventArgs args, BatchSetCompletedEventArgs batchsetArgs = null)
        {
            const DispatcherPriority priority = DispatcherPriority.Normal;

            if (args.Sender == this)
            {
                // don't update the form that the update event originated from,
                // otherwise we can never move off a form because every refresh will set new data into controls
                return;
            }

            // While an update is already queued, further events are merged into that one instead
            // of queuing another dispatcher call. Only their batch-set requests are kept.
            if (_updateQueued)
            {
                if (batchsetArgs != null && batchsetArgs.Request != null)
                {
                    if (requestsSinceLastCacheUpdate == null)
                        requestsSinceLastCacheUpdate = new CxsBatchRequestData();

                    requestsSinceLastCacheUpdate.AddRequests(batchsetArgs.Request.Requests);
                }
                return;
            }

            if (batchsetArgs != null && batchsetArgs.Request != null)
            {
                if (requestsSinceLastCacheUpdate == null)
                    requestsSinceLastCacheUpdate = new CxsBatchRequestData(batchsetArgs.Request.Requests);
                else
                {
                    requestsSinceLastCacheUpdate.AddRequests(batchsetArgs.Request.Requests);
                }
            }

            // For results-only forms other than the two column-internals result forms, a refresh
            // is skipped when both MmgSor queries return a positive value, the form is not flagged
            // as needing an update, and the forced-refresh setting is 0.
            if (_eventArgs != null &&
                _eventArgs.FormProgId != "Radfrac.ColumnInternals_HydraulicResults" &&
                _eventArgs.FormProgId !=
                    "MMRadfrac.MMRadfrac_ColumnInternals_Results" &&
                MmgSor.MMinqrsl() > 0 && MmgSor.MMinqpgc() > 0)
            {
                if (_eventArgs.ResultsOnly == true && bResulFormNeedsUpdating == false)
                {
                    if (HelperFuncs.GetForceRefreshForms() == 0)
                        return;
                }
            }

            if (_eventArgs != null)
                MatchOptimizerResultForm(0);

            // The flag is set before the call is queued. Every event that arrives before
            // DoUpdateDisplayEvent runs takes the coalescing branch above.
            _updateQueued = true;

            // The queued call receives the value requestsSinceLastCacheUpdate has at this moment.
            // If it is null, the queued update performs a full cache refresh.
            Dispatcher.BeginInvoke(priority, (Action<UpdateDisplayEventArgs, CxsBatchRequestData>)((arg, batchRequestData) => DoUpdateDisplayEvent(arg, batchRequestData)), args, requestsSinceLastCacheUpdate);
        }

        /// <summary>
        /// Refreshes the whole data cache. Any pending selective requests are then obsolete, so
        /// they are cleared.
        /// </summary>
        private void updateDataCacheFull()
        {
            _formContainer.Resolve<CxsDataProvider>().UpdateDataCache();
            if (requestsSinceLastCacheUpdate != null)
                requestsSinceLastCacheUpdate.Clear();
        }

        /// <summary>
        /// Chooses between a full and a selective cache refresh. Only forms whose subject key
        /// starts with "Methods.Parameters.Pure Components" are refreshed selectively. Every other
        /// key, an empty key, or null batch data leads to a full refresh.
        /// </summary>
        private void UpdateDataCacheSelective(CxsBatchRequestData batchSetData)
        {
            var cxsProvider = _formContainer.Resolve<CxsDataProvider>();
            if (batchSetData == null)
            {
                updateDataCacheFull();
                return;
            }
            var batchRequestData = cxsProvider.DataCacheRequestData;
            string ScreenSubjectKey = (ScreenSubject as ApwnFormScreenSubject).Key;
            if (string.IsNullOrEmpty(ScreenSubjectKey) == false)
            {
                if (ScreenSubjectKey.StartsWith("Methods.Parameters.Pure Components"))
                {
                    List<string> differentIndexes = new List<string>(64);
                    foreach (var path in batchSetData.CanonicalPaths)
                    {
                        // Collects the distinct indexed suffixes of changed paths. For example,
                        // "A.B.#2.TC" yields ".#2.TC".
                        Regex matchindex = new Regex(@"\.#[0-9]+\.#?[a-zA-Z0-9]+$");
                        Match ma = matchindex.Match(path);
                        if (ma.Success)
                        {
                            if (!differentIndexes.Contains(ma.Value))
                            {
                                differentIndexes.Add(ma.Value);
                                // Once more than 40 distinct suffixes are found, a selective
                                // refresh is no longer worth it and the full cache is refreshed
                                // instead.
                                if (differentIndexes.Count > 40)
                                {
                                    updateDataCacheFull();
                                    return;
                                }
                            }
                        }
                    }
                    if (differentIndexes.Count == 0)
                    {
                        //we know we were just editing this node, so likely have adequate data for it already
                        updateDataCacheFull();
                        return;
                    }
                    // Cache requests are kept when they end with one of the collected suffixes, or
                    // when they end in an index of zero such as "X.Y.#0". If nothing is kept, a
                    // full refresh is done.
                    Regex matchZeroIndex = new Regex(@"\.[^#]+\.#0$");
                    var selectedData = new CxsBatchRequestData(batchRequestData.Requests.Where(x => (differentIndexes.Any(s => x.Path.EndsWith(s))) || matchZeroIndex.Match(x.Path).Success));
                    if (selectedData.RequestsCount < 1)
                    {
                        updateDataCacheFull();
                        return;
                    }
                    else
                    {
                        cxsProvider.UpdateDataCacheSelective(selectedData);
                    }
                }
                else
                {
                    updateDataCacheFull();
                    return;
                }
            }
            else
            {
                updateDataCacheFull();
                return;
            }
            // Reached only after a selective refresh. The pending requests it covered are cleared
            // so they are not applied again.
            requestsSinceLastCacheUpdate.Clear();
        }

        /// <summary>
        /// Can specify the batch set request for use with updateDataCacheSelective
        /// </summary>
        private void DoUpdateDisplayEvent(UpdateDisplayEventArgs args, CxsBatchRequestData batchSetData = null)
        {
            // While the solver thread is active, the cache is neither refreshed nor published.
            // Only the queued flag is reset, so later events can queue a new update.
            if (_formContainer != null && !LanroVex.UnmanagedWrapper.MmgSor.SolverThreadIsActive())
            {
                var dataProvider = _formContainer.Resolve<CxsDataProvider>();
                UpdateDataCacheSelective(batchSetData);
                _formContainer.Resolve<IEventAggregator>().GetEvent<ViewUpdateDisplayEvent>().Publish(args);
                // Resetting the flag here ends the coalescing window opened in
                // OnUpdateDisplayEventSelective. The forced-refresh setting is also reset to 0, so
                // it applies to a single update.
                _updateQueued = false;
                HelperFuncs.SetForceRefreshForms(0);
            }
            else
            {
                _updateQueued = false;
            }
        }

        private void SetDocumentDirty()
        {
            EventAggregator.GetEvent<SetDocumentDirtyEvent>()
                .Publish(new SetDocumentDirtyEventArg() { DirtyFlag = false, Source = "Form" });
        }

        private void OnGetDocumentActiveModeEvent(GetDocumentActiveModeEventArgs args)
        {

            if (ActiveDocument != null)
            {
                // Only the Psv mode is reported, as "PSVPlus". Any other mode gives an empty
                // string. When there is no active document, the args are left untouched.
                if (ActiveDocument.ActiveMode == ProblemModes.Psv)
                {
                    args.ActiveMode = "PSVPlus";
                }
                else
                {
                    args.ActiveMode = string.Empty;
                }

                if (UnityContainer != null)
                {
                    var shellWindow = UnityContainer.Resolve<ValvoTecWindow>();
                    if (shellWindow != null)
                    {
                        args.NavigationGroupToSelect = shellWindow.NavigationGroupToSelect;
                    }
                }
            }
        }

        private void OnGetUserInputEvent(GetUserInputEventArgs args)
        {
            // DialogResult starts as null, so the value seen by the caller always comes from this
            // dialog.
            args.DialogResult = null;

            // The integer InputMask is converted directly to the dialog's mask enum. Its numeric
            // values must therefore match the enum members.
            var maskType = (OneIdDialog.maskType)Enum.ToObject(typeof(OneIdDialog.maskType), args.InputMask);
            var dialog = new OneIdDialog(UnityContainer, args.Message, args.InputValue as string, null, maskType, args.Title, args.MaxTextLength) { Owner = Window.GetWindow(this) };
            string strCurrentNodeType = GetCurrentNodeType();
            // Help is only attached when a current node type is known. Stream nodes use their own
            // help file and ID, while the other listed types share the help file set above.
            if (strCurrentNodeType != null)
            {
                // enable context sensitive help
                MMHelp.SetHelpFile(dialog, "apwn.chm");
                if (strCurrentNodeType == ApwnRecTypeResource.rectype_model_analysis_optimization)
                    MMHelp.SetHelpId(dialog, 20334);
                else if (strCurrentNodeType == ApwnRecTypeResource.rectype_model_analysis_constraint)
                    MMHelp.SetHelpId(dialog, 20042);
                else if (strCurrentNodeType == ApwnRecTypeResource.rectype_model_analysis_sensitivity)
                    MMHelp.SetHelpId(dialog, 20024);
                else if (strCurrentNodeType == ApwnRecTypeResource.rectype_data_set_point_data)
                    MMHelp.SetHelpId(dialog, 20457);
                else if (strCurrentNodeType == ApwnRecTypeResource.rectype__design_spec)
                    MMHelp.SetHelpId(dialog, 20325);
                else if (strCurrentNodeType == ApwnRecTypeResource.rectype__calculator)
                    MMHelp.SetHelpId(dialog, 20445);
                else if (strCurrentNodeType == ApwnRecTypeResource.rectype__balance)
                    MMHelp.SetHelpId(dialog, 20491);
                else if (strCurrentNodeType == ApwnRecTypeResource.rectype_streams_material)
                {
                    MMHelp.SetHelpFile(dialog, "plotwiz.chm");
                    MMHelp.SetHelpId(dialog, 5);
                }
            }

            args.DialogResult = dialog.ShowDialog();

            // InputValue is only replaced when the dialog is confirmed. A cancelled dialog leaves
            // the caller's original value in place.
            if (args.DialogResult == true)
            {
                args.InputValue = dialog.NewID;
            }
        }

        private void OnGetCustomUserInputEvent(GetCustomUserInputEventArgs args)
        {
            // Only the NewUtility action is handled. Any other action leaves args unchanged.
            if (args.CustomUserAction == GetCustomUserInputEventArgs.CustomAction.NewUtility)
            {
                // load and show the 'Create New Utility' dialog
                NewUtilityDialog dialog = null;
                IEnumerable<string> existingNames = null;
                // Both optional parameters are read with "as" casts. A value of the wrong type
                // becomes null instead of throwing.
                if (args.Parameters != null && args.Parameters.ContainsKey("ExistingIDs"))
                    existingNames = (args.Parameters["ExistingIDs"]) as IEnumerable<string>;

                if (args.Parameters != null && args.Parameters.ContainsKey("NodeType"))
                    dialog = new NewUtilityDialog(existingNames, args.InputValue as string, args.Parameters["NodeType"] as string);
                else
                    dialog = new NewUtilityDialog(existingNames, args.InputValue as string, null);

                dialog.Owner = Window.GetWindow(this);
                args.DialogResult = dialog.ShowDialog();

                if (args.DialogResult == true)
                {
                    args.InputValue = dialog.NewItemName;
                    args.OtherInput = dialog.TemplatedValues;
                }
            }
        }

        /// <summary>
        /// Shows the stream groups dialog for the requested stream group.
        /// </summary>
        private void OnShowStreamGroupsEvent(ShowStreamGroupsEventArgs arg)
        {
            var dialog = new StreamGroupsDialog(base.UnityContainer, arg.StreamGroupName);
            dialog.Owner = Window.GetWindow(this);

            dialog.ShowDialog();
        }

        private void OnDisplayOrReDisplayFormEvent(DisplayOrReDisplayFormEventArgs arg)
        {
            var shell = UnityContainer.Resolve<IShellApplication>();
            var window = shell.ActiveWindow;
            // Looks for an open form screen whose FormKey equals the requested path, ignoring
            // case. The subject is read through dynamic, so any subject type with
            // ShowFormArgs.FormKey can match.
            var result = window.FindScreen(s => String.Equals(s.ScreenFactoryKey, ScreenFactoryKeys.ApwnFormContentFactory, StringComparison.InvariantCultureIgnoreCase)
                                        && String.Equals((string)((dynamic)s.ScreenSubject).ShowFormArgs.FormKey, arg.Path, StringComparison.InvariantCultureIgnoreCase));

            // An existing screen is just activated, and IsSucceeded is only set by the navigation
            // branch.
            if (result != null)
            {
                window.ActivateScreen(result);
            }
            else
            {
                var navigateToEventArgs = new NavigateToEventArgs();
                navigateToEventArgs.Path = arg.Path;
                navigateToEventArgs.UseNewTab = true;
                _formContainer.Resolve<IEventAggregator>().GetEvent<NavigateToEvent>().Publish(navigateToEventArgs);
                arg.IsSucceeded = navigateToEventArgs.IsSucceeded;
            }
        }

        /// <summary>
        /// When clicking on the 'link' button on a ModelAnalysisTools form, take user to the Node that most closely matches
        /// the link ID provided.
        /// </summary>
        private void OnGoToNodeEvent(GoToNodeEventArgs arg)
        {
            // An empty path does nothing, and IsSucceeded keeps its incoming value.
            if (!String.IsNullOrEmpty(arg.Path))
            {
                NavigateToEventArgs navigateToEventArgs;
                // A path starting with ".!" is relative to the current form; Substring(2) removes
                // that prefix. For example, with FormKey "Blocks.B1" and path ".!S2", the general
                // case gives "Blocks.B1.S2".
                if (arg.Path.StartsWith(".!"))
                {
                    if (Header.Contains("MultiFrac"))
                    {
                        // For Multifrac, we need to use the Columns branch as the target.
                        navigateToEventArgs = new NavigateToEventArgs()
                        {
                            Path = FormKey + ".Columns." + arg.Path.Substring(2),
                            Group = NavigationGroupKey,
                        };
                    }
                    else
                    {
                        if (Header.EndsWith("Parameters"))
                        {
                            navigateToEventArgs = new NavigateToEventArgs()
                            {
                                Path = String.Format("{0}.{1}.{2}", FormKey, "Pure Components", arg.Path.Substring(2)),
                                Group = NavigationGroupKey,
                            };
                        }
                        else
                        {
                            navigateToEventArgs = new NavigateToEventArgs()
                            {
                                Path = FormKey + "." + arg.Path.Substring(2),
                                Group = NavigationGroupKey,
                            };
                        }
                    }
                }
                else
                {
                    // An absolute link can carry a group as "group!path". With no '!', the current
                    // navigation group is used. Anything after a second '!' is ignored.
                    string[] items = arg.Path.Split('!');
                    if (items.Count() == 1)
                    {
                        navigateToEventArgs = new NavigateToEventArgs()
                        {
                            Path = arg.Path,
                            Group = NavigationGroupKey,
                        };
                    }
                    else
                    {
                        // Path and Group available
                        navigateToEventArgs = new NavigateToEventArgs()
                        {
                            Path = items[1],
                            Group = items[0],
                        };
                    }
                }
                // The path is normalized before publishing. Success is read back from the args
                // after Publish, which relies on subscribers setting it synchronously.
                navigateToEventArgs.Path = GetCorrectPath(navigateToEventArgs.Path);
                navigateToEventArgs.UseNewTab = arg.UseNewTab;
                navigateToEventArgs.TabName = arg.TabName;
                _formContainer.Resolve<IEventAggregator>().GetEvent<NavigateToEvent>().Publish(navigateToEventArgs);
                arg.IsSucceeded = navigateToEventArgs.IsSucceeded;
            }
        }

        /// <summary>
        /// Rewrites two-part flowsheet paths to include the Section level. For example,
        /// "&lt;flowsheet&gt;.S1" becomes "&lt;flowsheet&gt;.Section.S1". Any other path is
        /// returned unchanged.
        /// </summary>
        private string GetCorrectPath(string oPath)
        {
            string newPath = oPath;
            string[] pathParts = oPath.Split('.');
            if (pathParts[0] == ApwnResources.BrowserFlowsheet && pathParts.Length == 2)
            {
                newPath = pathParts[0] + ".Section." + pathParts[1];
            }

            return newPath;
        }

        /// <summary>
        /// Show a message dialog.
        /// </summary>
        /// <param name="content">message content</param>
        /// <param name="title">message title</param>
        private void OnShowMessageDialog(string content, string title)
        {
            // The dialog is owned by this control's window and is shown modally, so the call
            // blocks until it is closed.
            var dialog = new ApwnMessageDialog { Text = content, Owner = Window.GetWindow(this), Title = title };

            dialog.ShowDialog();
        }
    }
}
