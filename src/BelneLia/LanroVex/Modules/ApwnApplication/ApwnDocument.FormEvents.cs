/*
 * Handles the document's reactions to application events. It publishes screen and display-refresh
 * events, places custom and stream-summary forms onto the matching flowsheet screen, restores
 * embedded files from backup files, and removes its event subscriptions. Refresh messages pass
 * several guards before they refresh all forms and the main windows, and for one hint they also
 * update the run mode read from the provider. The three form-placement handlers follow one
 * pattern: derive a hierarchy path from a node path, show that hierarchy's screen, then on the UI
 * dispatcher insert the form into the flowsheet control whose HierarchyModelPath matches and set
 * the node's EMBEDDED input, saving and restoring three MmgSor values around the node writes.
 * UnloadCxsVeiwModel clears _provider, which turns off the provider branch of OnRefreshMessage
 * from then on.
 */
namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using ValvoTec;
    using ValvoTec.Infrastructure;
    using Aspenbase.Utilities;
    using BelneLia.AspenCxs;
    using BelneLia.AspenCxs.CxsViewModel;
    using BelneLia.AspenCxs.CxsViewModel.CompositeEvents;
    using BelneLia.LanroVex.Happ;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Infrastructure.Events;
    using BelneLia.LanroVex.Modules.ApwnFlowsheet;
    using BelneLia.LanroVex.MMControls.CompositeEvents;
    using BelneLia.LanroVex.UnmanagedWrapper;
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Unity;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>
    /// The LanroVex document.
    /// </summary>
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Detaches each handler named here from the event aggregator so none of them runs against
        /// the document after unload. Each Unsubscribe must name the same handler that was
        /// subscribed, or that handler stays attached.
        /// </summary>
        private void UnloadCxsVeiwModel()
        {
            EventAggregator.GetEvent<UpdateDisplayEvent>().Unsubscribe(OnUpdateDisplayEvent);
            EventAggregator.GetEvent<IsNormalRunEvent>().Unsubscribe(OnIsNormalRunEvent);
            EventAggregator.GetEvent<BirdcageEvent>().Unsubscribe(OnBirdcage);
            EventAggregator.GetEvent<ImportAssayEvent>().Unsubscribe(OnImportAssay);
            EventAggregator.GetEvent<AspenProcessManualEvent>().Unsubscribe(OnAspenProcessManual);
            EventAggregator.GetEvent<LocalUnitsChangedEvent>().Unsubscribe(OnLocalUnitsChanged);
            EventAggregator.GetEvent<RunEvent>().Unsubscribe(OnRunSimulation);
            EventAggregator.GetEvent<CustomFormPlaceOnFlowsheetEvent>().Unsubscribe(OnCustomFormPlaceOnFlowsheetEvent);
            EventAggregator.GetEvent<StreamSummaryFormPlaceOnFlowsheetEvent>().Unsubscribe(OnStreamSummaryFormPlaceOnFlowsheetEvent);
            EventAggregator.GetEvent<ObjectRenameEvent>().Unsubscribe(OnObjectRenameEvent);
            EventAggregator.GetEvent<ObjectDeleteEvent>().Unsubscribe(OnObjectDeleteEvent);
            EventAggregator.GetEvent<RMBObjectSelectedEvent>().Unsubscribe(OnRMBObjectSelectedEvent);
            EventAggregator.GetEvent<PFSContextMenuItemIconRetrieveEvent>().Unsubscribe(OnPFSContextMenuIconRetrieveEvent);
            EventAggregator.GetEvent<PFSContextMenuItemBlockTypeRetrieveEvent>().Unsubscribe(OnPFSContextMenuBlockTypeRetrieveEvent);
            EventAggregator.GetEvent<BatchSetCompletedEvent>().Unsubscribe(OnBatchSetCompleted);
            EventAggregator.GetEvent<HierarchyBlockRenameEvent>().Unsubscribe(OnHierarchyBlockRenameEvent);
            EventAggregator.GetEvent<PSVGetObjectStatusCodeEvent>().Unsubscribe(OnPSVGetObjectStatusCodeEvent);
            EventAggregator.GetEvent<PSVDeleteFromTreeViewEvent>().Unsubscribe(OnPSVDeleteFromTreeViewEvent);
            EventAggregator.GetEvent<MoveSelectionEvent>().Unsubscribe(OnMoveSelectionEvent);
            EventAggregator.GetEvent<FODFindObjectInFlowsheetEvent>().Unsubscribe(OnFODFindObjectInFlowsheetEvent);
            EventAggregator.GetEvent<FODOpenFormInPSVEvent>().Unsubscribe(OnFODOpenFormInPSVEvent);
            EventAggregator.GetEvent<RenameFlowsheetSectionEvent>().Unsubscribe(OnRenameFlowsheetSectionEvent);
            EventAggregator.GetEvent<AddFlowsheetSectionEvent>().Unsubscribe(OnAddFlowsheetSectionEvent);
            EventAggregator.GetEvent<MaterialStreamDefaultLineStyleChangedEvent>().Unsubscribe(OnMaterialStreamDefaultLineStyleChangedEvent);
            EventAggregator.GetEvent<SetDataGridCageEvent>().Unsubscribe(OnSetDataGridCageEvent);
            EventAggregator.GetEvent<DisposeDataGridCageEvent>().Unsubscribe(OnDisposeDataGridCageEvent);
            EventAggregator.GetEvent<SetupDataGridCageEvent>().Unsubscribe(OnSetupDataGridCageEvent);
            EventAggregator.GetEvent<StreamGroupsPriorityReorderEvent>().Unsubscribe(OnStreamGroupsPriorityReorderEvent);
            EventAggregator.GetEvent<ShowPartialFlowsheetCostBlocksEvent>().Unsubscribe(OnShowPartialFlowsheetCostBlocksEvent);
            EventAggregator.GetEvent<IsIPEInstalledRetrieveEvent>().Unsubscribe(OnIsIPEInstalledRetrieveEvent);
            // The ValuesChanged handler is removed only when a watch exists. The field is cleared
            // in either case.
            if (_variableWatch != null)
            {
                _variableWatch.ValuesChanged -= _variableWatch_ValuesChanged;
            }

            // Clearing _provider makes the run-mode step of OnRefreshMessage skip its BatchGet
            // from now on.
            _variableWatch = null;
            _provider = null;
        }

        /// <summary>
        /// Reads a .bkp or .bk$ backup line by line. For each line that starts with "$_FNN_FILE",
        /// it decodes the next line from Base64 into a file of the same name under the local
        /// MergeNNFiles folder. Files that already exist are left untouched, and read, decode and
        /// write errors are swallowed, so a bad entry never stops the caller.
        /// </summary>
        private void RestoreMergeNNFiles(string fileName)
        {
            // Any other extension returns at once. Only the extension is compared, so "case.BKP"
            // also qualifies.
            if (Path.GetExtension(fileName).ToLower().Equals(".bkp", StringComparison.InvariantCultureIgnoreCase) ||
                Path.GetExtension(fileName).ToLower().Equals(".bk$", StringComparison.InvariantCultureIgnoreCase))
            {
                if (File.Exists(fileName))
                {
                    // This outer catch covers opening and reading the backup; a failure there ends
                    // the scan silently.
                    try
                    {
                        using (var streamReader = new StreamReader(fileName))
                        {
                            string input;
                            while ((input = streamReader.ReadLine()) != null)
                            {
                                if (input.StartsWith("$_FNN_FILE"))
                                {
                                    // Skips the 10-character tag and one more character, so
                                    // "$_FNN_FILE C:\x\model.nn" yields "C:\x\model.nn".
                                    string fileName0 = input.Substring(11, input.Length - 11);

                                    var mergeNNFilesPath = Path.Combine(
                                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                        @"BelneLia\AIModeling\MergeNNFiles");

                                    if (!Directory.Exists(mergeNNFilesPath))
                                    {
                                        Directory.CreateDirectory(mergeNNFilesPath);
                                    }
                                    // Only the file name is kept, so every restored file lands
                                    // directly in MergeNNFiles whatever folder the entry names.
                                    fileName0 = Path.Combine(mergeNNFilesPath, Path.GetFileName(fileName0));
                                    // When the target already exists, the payload line is not
                                    // consumed here. The loop then reads it as an ordinary line,
                                    // and it never matches the tag because Base64 text cannot
                                    // contain '$'.
                                    if (!File.Exists(fileName0))
                                    {
                                        try
                                        {
                                            // The payload must be the line right after the tag. A
                                            // missing line (null) or bad Base64 throws, the catch
                                            // below takes it, and that entry is not restored.
                                            input = streamReader.ReadLine();
                                            var contents = Convert.FromBase64String(input);
                                            // Append creates the file here, because the target was
                                            // just found not to exist.
                                            using (var stream = new FileStream(fileName0, FileMode.Append, FileAccess.Write))
                                            {
                                                stream.Write(contents, 0, contents.Length);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Turns a show-form request into a ShowScreenEvent for the form content factory. The
        /// screen subject carries the original arguments and is keyed by the form key.
        /// </summary>
        private void OnShowFormEvent(ShowFormEventArgs eventArgs)
        {
            EventAggregator.GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs
            {
                ScreenFactoryKey = ScreenFactoryKeys.ApwnFormContentFactory,
                ScreenSubject = new ApwnFormScreenSubject
                {
                    ShowFormArgs = eventArgs,
                    Key = eventArgs.FormKey
                }
            });
        }

        /// <summary>
        /// Returns without work while the document is closed or saving, when MMHierClrflag reports
        /// 3 or MMPauseRefresh reports 1, or while the application is opening or creating a
        /// document. Otherwise it refreshes all forms, runs the step for this hint, and then passes
        /// the hint to every main window's UpdateStatus.
        /// </summary>
        private void OnRefreshMessage(int hint)
        {
            if (IsClosed)
            {
                return;
            }

            if (SaveFlag)
            {
                return;
            }

            if (HelperFuncs.MMHierClrflag() == 3 || HelperFuncs.MMPauseRefresh() == 1)
            {
                return;
            }

            var app = Application as ApwnApplication;
            if (app != null && app._inOpenOrNew)
            {
                return;
            }

            // The hint is removed only after the guards pass, so a hint skipped by a guard stays
            // in _refreshPending.
            _refreshPending.Remove(hint);

            // The sender is null here, whereas the public overload passes the document itself.
            UpdateAllForms(new UpdateAllEventArgs(), null);

            if (hint == 102) //Validate case.
            {
                foreach (ValvoTecWindow window in ((ApwnApplication)Application).MainWindows)
                {
                    window.ValidateForms();
                }
            }
            else if (hint == 103) //Save
            {
                SetDocumentFlag(false, "Happ");
            }
            else if (hint == 117 && !SystemEnvironment.IsAspenProperties)
            {
                // With no provider, for example after UnloadCxsVeiwModel, this step is skipped.
                if (_provider != null)
                {
                    try
                    {
                        // A result that is not a string becomes null through "as". A null or empty
                        // mode, or one missing from _eoribDict, leaves the run mode as it is.
                        var mode =
                            _provider.BatchGet("Top.appModelV8.EO Configuration.Solve-Options.Input.MODE", "value") as string;

                        if (!string.IsNullOrEmpty(mode) && _eoribDict != null && _eoribDict.ContainsKey(mode))
                        {
                            var runmode = _eoribDict[mode];

                            if (_runMode != runmode) //Update provider data, but do not update the collection of _runModes
                            {
                                _runMode = runmode;

                                RefreshRunMode(runmode);
                                // IndexOf gives -1 when runmode is not in RunModes, and that index
                                // goes to InitializeRunMode unchanged.
                                var index = RunModes.IndexOf(runmode);
                                if (umwControlPanel != null)
                                {
                                    umwControlPanel.InitializeRunMode(index);
                                }

                                // Raised only when the mode actually changed, so repeating the
                                // hint with the same mode notifies no bindings.
                                RaisePropertyChanged("RunMode");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors from the provider read or the run-mode update are logged, and the
                        // method still goes on to the window status update below.
                        SystemEnvironment.Logger.Log(e.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);
                    }
                }
            }

            // Every hint that passes the guards, including 102 and 103, ends here.
            foreach (ValvoTecWindow window in ((ApwnApplication)Application).MainWindows)
            {
                window.UpdateStatus(hint);
            }
        }

        /// <summary>
        /// Updates all forms.
        /// </summary>
        public void UpdateAllForms()
        {
            UpdateAllForms(new UpdateAllEventArgs(), this);
        }

        /// <summary>
        /// Updates all forms with the specified event arguments.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        /// <param name="sender">The sender's object.</param>
        public void UpdateAllForms(UpdateAllEventArgs args, object sender)
        {
            // _inUpdate blocks re-entry: if an UpdateDisplayEvent handler calls UpdateAllForms
            // during Publish, the nested call returns without publishing.
            if (!_inUpdate)
            {
                _inUpdate = true;

                EventAggregator.GetEvent<UpdateDisplayEvent>().Publish(new UpdateDisplayEventArgs
                {
                    Sender = sender
                });

                _inUpdate = false;
            }
        }

        /// <summary>
        /// Publishes an empty RefreshEDRDataEvent; its subscribers decide what to refresh.
        /// </summary>
        private void UpdateEDRApps()
        {
            EventAggregator.GetEvent<RefreshEDRDataEvent>().Publish(new RefreshEDRDataEventArgs());
        }

        /// <summary>
        /// Updates the status.
        /// </summary>
        /// <param name="sStatus">Status message.</param>
        public void UpdateStatus(string sStatus)
        {
            // Forwards the message unchanged to OnStatusMessage.
            OnStatusMessage(sStatus);
        }

        /// <summary>
        /// Builds a dotted hierarchy path from the names that follow each ".Blocks." in
        /// eventArgs.Path and shows the screen for the hierarchy that should hold the form. Then,
        /// on the dispatcher, it inserts the custom form into the matching flowsheet control and
        /// sets the block's EMBEDDED input, and SHOWASICON when the form is shown as an icon, to 1.
        /// </summary>
        private void OnBirdcage(BirdcageEventArgs eventArgs)
        {
            string sHierPath = string.Empty;
            string strBlockPath = eventArgs.Path;
            // Ends up as the path prefix through the last block name; this is the node that is
            // checked for being a hierarchy.
            string strHappBlockNodePath = string.Empty;

            // iBgn moves past ".Blocks." (8 characters) on each pass, so the next search starts
            // after it. A path with no '.' after the last block name ends that name at the end of
            // the path.
            for (int iBgn = strBlockPath.IndexOf(".Blocks.", 0); iBgn >= 0; iBgn = strBlockPath.IndexOf(".Blocks.", iBgn))
            {
                iBgn += 8;
                int iEnd = strBlockPath.IndexOf('.', iBgn);
                if (iEnd < 0)
                {
                    iEnd = strBlockPath.Length;
                }
                if (sHierPath != string.Empty)
                {
                    sHierPath += ".";
                }
                sHierPath += strBlockPath.Substring(iBgn, iEnd - iBgn);
                strHappBlockNodePath = strBlockPath.Substring(0, iEnd);
            }

            // For example, "Top.appModelV8.Blocks.H1.Blocks.B2.Input" gives sHierPath "H1.B2" and
            // node path "Top.appModelV8.Blocks.H1.Blocks.B2". If B2 is a valid hierarchy, the form
            // goes on "H1.B2"; otherwise the last name is dropped and it goes on "H1". A single
            // name that is not a hierarchy gives the empty path.
            var fIsHierarchyNodePath = false;
            if (!string.IsNullOrEmpty(strHappBlockNodePath))
            {
                // A null result from the HappNode action leaves the flag false, so the last name
                // is trimmed below.
                var happNode = _case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", new object[] { strHappBlockNodePath });
                if (happNode != null)
                {
                    fIsHierarchyNodePath = MMPFSHelper.IsValidHierarchyModel2(happNode as IHNode);
                }
            }
            if (!fIsHierarchyNodePath)
            {
                if (sHierPath.LastIndexOf('.') != -1)
                {
                    sHierPath = sHierPath.Substring(0, sHierPath.LastIndexOf('.'));
                }
                else
                {
                    sHierPath = string.Empty;
                }
            }

            // The screen is requested before the search below, which looks only among the screens
            // already in the active window.
            ShowHierarchyScreen(sHierPath);

            // Invoke runs the action synchronously on the UI thread with sHierPath as sHierName,
            // so this method returns only after the insert and the node writes are done.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action<string>((string sHierName) =>
                {
                    if (((ApwnApplication)Application).ActiveWindow is ValvoTecWindow applicationwindow)
                    {
                        // Only the active window is searched. Every flowsheet screen whose
                        // HierarchyModelPath equals the target receives the form, so two matching
                        // screens would each get one.
                        foreach (ScreenContentControl screen in applicationwindow.SelectScreens(null))
                        {
                            if (screen.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory)
                            {
                                if (((ApwnFlowsheetControl)screen).HierarchyModelPath == sHierName)
                                {
                                    ((ApwnFlowsheetControl)screen).InsertCustomForm(eventArgs.CustomForm, eventArgs.CustomFormImage, eventArgs.MainNodePath, eventArgs.ShowAsIcon);
                                }
                            }
                        }
                    }

                    // Update 'Embedded' attribute
                    int iCompanyNameID = MmgSor.MMinqcpt();
                    // These three values are captured before the node writes and restored at the
                    // end, so this MmgSor state is the same after the action as it was before it.
                    int iBlockID = MmgSor.MMinqpgc();
                    int iHierNameLength = MmgSor.MMinqnec();

                    // Releasing
                    string sBlockPath = eventArgs.MainNodePath;
                    // A node that cannot be resolved (null) is skipped without error.
                    CxsNode node = Case.ResolveNode(sBlockPath + ".Input.EMBEDDED");
                    if (node != null)
                    {
                        node.Value = 1;
                    }
                    if (eventArgs.ShowAsIcon)
                    {
                        CxsNode showNode = Case.ResolveNode(sBlockPath + ".Input.SHOWASICON");
                        if (showNode != null)
                        {
                            showNode.Value = 1;
                        }
                    }

                    // The restore must stay after every node write in this action.
                    MmgSor.MMsetcpt(iCompanyNameID);
                    MmgSor.MMsetpgc(iBlockID);
                    MmgSor.MMsetnec(iHierNameLength);
                }), new object[] { sHierPath });
        }

        /// <summary>
        /// Returns false for an empty path, a path without ".Blocks." or a path containing
        /// ".Streams.", all before the HappNode action is tried. Any exception from the lookup is
        /// logged and yields false. Unlike the handlers, it passes the full path to HappNode
        /// without trimming it to the last block.
        /// </summary>
        private bool IsHierarchyNodePath(string strBlockPath)
        {
            if (string.IsNullOrEmpty(strBlockPath))
            {
                return false;
            }

            if (!strBlockPath.Contains(".Blocks."))
            {
                return false;
            }

            if (strBlockPath.Contains(".Streams."))
            {
                return false;
            }

            var fIsHierarchyNodePath = false;
            try
            {
                var happNode = _case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", new object[] { strBlockPath });
                if (happNode != null)
                {
                    fIsHierarchyNodePath = MMPFSHelper.IsValidHierarchyModel2(happNode as IHNode);
                }
            }
            catch (Exception e)
            {
                SystemEnvironment.Logger.Log(e.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);
            }

            return fIsHierarchyNodePath;
        }

        /// <summary>
        /// Same path derivation and placement as OnBirdcage, except that it starts from
        /// eventArgs.MainNodePath rather than eventArgs.Path. The trace given there applies here
        /// unchanged.
        /// </summary>
        private void OnCustomFormPlaceOnFlowsheetEvent(CustomFormPlaceOnFlowsheetEventArgs eventArgs)
        {
            string sHierPath = string.Empty;
            string strBlockPath = eventArgs.MainNodePath;
            string strHappBlockNodePath = string.Empty;

            for (int iBgn = strBlockPath.IndexOf(".Blocks.", 0); iBgn >= 0; iBgn = strBlockPath.IndexOf(".Blocks.", iBgn))
            {
                iBgn += 8;
                int iEnd = strBlockPath.IndexOf('.', iBgn);
                if (iEnd < 0)
                {
                    iEnd = strBlockPath.Length;
                }
                if (sHierPath != string.Empty)
                {
                    sHierPath += ".";
                }
                sHierPath += strBlockPath.Substring(iBgn, iEnd - iBgn);
                strHappBlockNodePath = strBlockPath.Substring(0, iEnd);
            }

            var fIsHierarchyNodePath = false;
            if (!string.IsNullOrEmpty(strHappBlockNodePath))
            {
                var happNode = _case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", new object[] { strHappBlockNodePath });
                if (happNode != null)
                {
                    fIsHierarchyNodePath = MMPFSHelper.IsValidHierarchyModel2(happNode as IHNode);
                }
            }
            if (!fIsHierarchyNodePath)
            {
                if (sHierPath.LastIndexOf('.') != -1)
                {
                    sHierPath = sHierPath.Substring(0, sHierPath.LastIndexOf('.'));
                }
                else
                {
                    sHierPath = string.Empty;
                }
            }

            ShowHierarchyScreen(sHierPath);

            System.Windows.Application.Current.Dispatcher.Invoke(new Action<string>((string sHierName) =>
                {
                    if (((ApwnApplication)Application).ActiveWindow is ValvoTecWindow applicationwindow)
                    {
                        foreach (ScreenContentControl screen in applicationwindow.SelectScreens(null))
                        {
                            // The cast to ApwnFlowsheetControl is reached only for screens made by
                            // the flowsheet factory, because && stops evaluating early.
                            if (screen.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory &&
                                ((ApwnFlowsheetControl)screen).HierarchyModelPath == sHierName)
                            {
                                ((ApwnFlowsheetControl)screen).InsertCustomForm(eventArgs.CustomForm, eventArgs.CustomFormImage, eventArgs.MainNodePath, eventArgs.ShowAsIcon);
                            }
                        }
                    }

                    // Update 'Embedded' attribute
                    int iCompanyNameID = MmgSor.MMinqcpt();
                    int iBlockID = MmgSor.MMinqpgc();
                    int iHierNameLength = MmgSor.MMinqnec();

                    string sBlockPath = eventArgs.MainNodePath;
                    CxsNode node = Case.ResolveNode(sBlockPath + ".Input.EMBEDDED");
                    if (node != null)
                    {
                        node.Value = 1;
                    }
                    if (eventArgs.ShowAsIcon)
                    {
                        CxsNode showNode = Case.ResolveNode(sBlockPath + ".Input.SHOWASICON");
                        if (showNode != null)
                        {
                            showNode.Value = 1;
                        }
                    }

                    MmgSor.MMsetcpt(iCompanyNameID);
                    MmgSor.MMsetpgc(iBlockID);
                    MmgSor.MMsetnec(iHierNameLength);
                }), new object[] { sHierPath });
        }

        /// <summary>
        /// Null args or an empty MainNodePath end the handler at once. A path ending in
        /// ".Data.Results Summary", other than the top-level "Top.appModelV8.Results Summary", is
        /// trimmed, and its last name is appended to the flowsheet subject, so the form goes onto
        /// that node's own flowsheet.
        /// </summary>
        private void OnStreamSummaryFormPlaceOnFlowsheetEvent(StreamSummaryFormPlaceOnFlowsheetEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(args.MainNodePath))
            {
                return;
            }

            string strMainNodePath = args.MainNodePath;
            bool fResultsSummaryNode = false;
            string strResultsSummaryNode = string.Empty;
            if (!strMainNodePath.Equals("Top.appModelV8.Results Summary") && strMainNodePath.EndsWith(".Data.Results Summary"))
            {
                // "Top.appModelV8.results Summary.Data.Results Summary"
                strMainNodePath = strMainNodePath.Substring(0, strMainNodePath.LastIndexOf(".Data.Results Summary"));
                // For example, "Top.appModelV8.Blocks.RS1.Data.Results Summary" trims to
                // "Top.appModelV8.Blocks.RS1", and strResultsSummaryNode becomes "RS1".
                strResultsSummaryNode = strMainNodePath.Substring(strMainNodePath.LastIndexOf('.') + 1);
                fResultsSummaryNode = true;
            }

            string strFlowsheetPath = UtilitiesHelper.RetrieveFlowshetSubjectFromPath(strMainNodePath);
            if (fResultsSummaryNode)
            {
                if (string.IsNullOrEmpty(strFlowsheetPath))
                {
                    strFlowsheetPath = strResultsSummaryNode;
                }
                else
                {
                    // With subject "H1" and node "RS1" the target is "H1.RS1"; an empty subject
                    // gives just "RS1".
                    strFlowsheetPath = strFlowsheetPath + "." + strResultsSummaryNode;
                }
            }

            ShowHierarchyScreen(strFlowsheetPath);

            System.Windows.Application.Current.Dispatcher.Invoke(new Action<string>((string strHierName) =>
                {
                    if (((ApwnApplication)Application).ActiveWindow is ValvoTecWindow applicationwindow)
                    {
                        foreach (ScreenContentControl screen in applicationwindow.SelectScreens(null))
                        {
                            if (screen.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory)
                            {
                                if (((ApwnFlowsheetControl)screen).HierarchyModelPath == strHierName)
                                {
                                    ((ApwnFlowsheetControl)screen).InsertStreamSummaryForm(args.StreamSummaryForm, args.StreamSummaryFormImage, args.MainNodePath, args.ShowAsIcon);
                                }
                            }
                        }
                    }

                    // Checked inside the action, after the form is inserted, so a null Case skips
                    // only the EMBEDDED write.
                    if (Case == null)
                    {
                        return;
                    }
                    // The top-level results summary still gets its form inserted, but no EMBEDDED
                    // write. The lambda sees the trimmed strMainNodePath, so the write below
                    // targets the owning node rather than the ".Data.Results Summary" path.
                    if (strMainNodePath.Equals("Top.appModelV8.Results Summary"))
                    {
                        return;
                    }
                    int iCompanyNameID = MmgSor.MMinqcpt();
                    int iBlockID = MmgSor.MMinqpgc();
                    int iHierNameLength = MmgSor.MMinqnec();

                    // Releasing
                    CxsNode node = Case.ResolveNode(strMainNodePath + ".Input.EMBEDDED");
                    if (node != null)
                    {
                        node.Value = 1;
                    }

                    MmgSor.MMsetcpt(iCompanyNameID);
                    MmgSor.MMsetpgc(iBlockID);
                    MmgSor.MMsetnec(iHierNameLength);
                }), new object[] { strFlowsheetPath });
        }

        /// <summary>
        /// Called when aspen process manual event is raised.
        /// </summary>
        /// <param name="eventArgs">The Aspen Process Manual Event Args.</param>
        private void OnAspenProcessManual(AspenProcessManualEventArgs eventArgs)
        {
            // Opens the manual dialog for the block type carried by the event.
            DialogAspenProcessManual.Show(eventArgs.BlockType);
        }
    }
}
