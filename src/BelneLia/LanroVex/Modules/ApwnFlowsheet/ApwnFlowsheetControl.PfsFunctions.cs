/*
 * Connects the embedded flowsheet control held in the pfs field to the rest of the application. It
 * handles the control's events for selection, zoom, settings, double click, OLE verbs, description
 * lookups and block visibility, and refreshes ribbon state and publishes selection events through
 * the event aggregator. It also embeds WPF forms (custom forms and stream summary forms) in the
 * flowsheet and resizes them when their data changes. It passes simulation run state to the
 * control and saves its embedding on save and close. Several handlers share isItemSelected,
 * m_bZoomByPFS, the saved help file and id, and the cached root model, and almost every path
 * returns early or does nothing when pfs is null.
 */
using ValvoTec.Images;
using BelneLia.CydaRa;
using BelneLia.CydaRa.CxsViewModel;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Aosapfs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.IPfsFlowsheetLib;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMForms.CustomForms;
using BelneLia.LanroVex.MMForms.GridForms.StreamReport;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Engineering.FlowsheetOverlay;
using BelneLia.Engineering.GridControls;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using Image = System.Windows.Controls.Image;
using PFS = AxPFSCtrlLib;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    public partial class ApwnFlowsheetControl : ApwnDocumentControl
    {
        #region PFS Functions

        /// <summary>
        /// Returns the navigator path of nodeName under the one selected element, or an empty
        /// string when pfs is null, a multiple block selection is active, nothing is selected, or
        /// the current model type does not qualify.
        /// </summary>
        public string GetSingleSelectedElementPath(string nodeName)
	    {
            string nodePath = string.Empty;
		    if ( null != pfs && (false == pfs.GetMultipleBlockObjectSelected()) && pfs.IsItemSelected())
            {
                object oModel = null;
                int modelType=0, result=0;
                string strmodelName="";
                pfs.GetCurrentModel(ref modelType, ref oModel, ref result);
                // Connected models always qualify; hierarchy models qualify only when the request
                // is for "EO Variables".
                if ((modelType == (int)ModelTypeEnum.CONNECTED_MODEL) || 
                    (nodeName.Equals("EO Variables") && (modelType == (int)ModelTypeEnum.HIERARCHY_MODEL)))
                {
                    NodeHelper nodeHelper = new NodeHelper();
                    nodeHelper.GetCurrentModelInformation((IAModel)oModel, ref nodePath, ref strmodelName);
                    // An empty path from the helper leaves nodePath empty, so the method returns
                    // empty rather than a bare separator plus node name.
                    if ( !string.IsNullOrEmpty(nodePath))
                    {
                        nodePath = PrepareNodeNavPath(nodePath);
                        // Valid hierarchy models get an extra EO tree node segment, so the result
                        // is prepared path, separator, EO node, separator, nodeName; other models
                        // skip the middle segment.
                        if(MMPFSHelper.IsValidHierachyModel((IAModel)oModel))
                        {
                            nodePath = nodePath + CommonConstants.NODEPATH_SEPARATOR + CommonConstants.EO_TreeViewNode;
                        }

                        nodePath = nodePath + CommonConstants.NODEPATH_SEPARATOR;
                        nodePath = nodePath + nodeName;
                    }
                }
            }
            return nodePath;
	    }

        /// <summary>
        /// Runs on every selection change in the control: records the new selection state,
        /// publishes the right-click selection event for a selected item, and refreshes formatting
        /// values and command enablement.
        /// </summary>
        private void pfs_OnSelect(object sender, PFS._DPfsctrlEvents_OnSelectEvent e)
        {
            if (pfs == null)
            {
                return;
            }
            bool bZoomEventMayChange = false;
            bool bCurrItemSelected = pfs.IsItemSelected();
            // A refresh is skipped only when nothing was selected before and nothing is selected
            // now; every other combination, including one selection replacing another, counts as a
            // possible change.
            if (isItemSelected == bCurrItemSelected && bCurrItemSelected == false)
            {
                //do nothing
                bZoomEventMayChange = false;
            }
            else
            {
                bZoomEventMayChange = true;
            }
            // Stored for the comparison made by the next select event.
            isItemSelected = bCurrItemSelected;
            //provide CopyImage to clip function
            IsEnableCopyCommand = isItemSelected;

            if (isItemSelected)
            {
                string nodeNavigatorPath = string.Empty;
                string modelType = string.Empty;
                // Fills the navigator path and model type name for the event's object, and both go
                // out with the object type in the published event.
                GetSingleSelectedElementPathAndModelTypeName(e, out nodeNavigatorPath, out modelType);
                Unity.Resolve<IEventAggregator>().GetEvent<RMBObjectSelectedEvent>().Publish(new RMBObjectSelectedEventArgs((int)e.type, nodeNavigatorPath, modelType));
            }

            // When drawing items or streams were selected and the new state has nothing selected,
            // the item attributes are read again so the ribbon matches the cleared selection.
            if (m_bDrawItemsSelected || m_bStreamsSelected)
            {
                if (!isItemSelected)
                {
                    //The pfs only allow one item handle visible.
                    //When user select multiple items, the items below the Mouse pointer will remain visible. All other items are invisible.
                    //Otherwise, all items will be invisible.
                    GetSelectedItemAttributes();
                }
            }


            // Reloads the font, line and fill controls from the control's current selection, or
            // from defaults when none is selected.
            if (bZoomEventMayChange)
            {
                //if pfs not select any items, set to default
                UpdateFontAlignmentButton();
                UpdateFontSizeValue();
                UpdateFontNameValue();
                UpdateLineColor();
                UpdateLineType();
                UpdateLineWeight();
                UpdateColorFill();
                GetSelectedItemAttributes();

                // Read from the control so the select-mode toggle matches the control after the
                // selection change.
                IsSelectMode = pfs.GetSelectMode();

                // Raising CanExecuteChanged on each command makes its bound ribbon button
                // re-evaluate enablement for the new selection.
                PFSRotateCommand.RaiseCanExecuteChanged();
                PFSFLIPXCommand.RaiseCanExecuteChanged();
                PFSFLIPYCommand.RaiseCanExecuteChanged();
                m_bExecutePfsMission = true;

                IPfsFlowsheetStreamInsertCommand.RaiseCanExecuteChanged();
                IPfsFlowsheetStreamBreakCommand.RaiseCanExecuteChanged();
                IPfsFlowsheetStreamJoinCommand.RaiseCanExecuteChanged();
                IPfsFlowsheetStreamAlignCommand.RaiseCanExecuteChanged();
                IPfsFlowsheetStreamReconnectDestinationCommand.RaiseCanExecuteChanged();
                IPfsFlowsheetStreamReconnectSourceCommand.RaiseCanExecuteChanged();
                IPfsFlowsheetStreamRerouteCommand.RaiseCanExecuteChanged();
                IPfsFlowsheetStreamReconnectCommand.RaiseCanExecuteChanged();
                IPfsHierarchyViewParentCommand.RaiseCanExecuteChanged();
                IPfsHierarchyViewChildCommand.RaiseCanExecuteChanged();
                IPfsHierarchyImportCommand.RaiseCanExecuteChanged();
                IPfsHierarchyExportCommand.RaiseCanExecuteChanged();
                IPfsHierarchyMoveSelectionCommand.RaiseCanExecuteChanged();
                IPfsSendToBackCommand.RaiseCanExecuteChanged();
                IPfsBringToFrontCommand.RaiseCanExecuteChanged();
            }

            // Runs on every select event, whether or not the refresh above ran.
            UpdateAnalysisStatus();
            // Makes WPF requery CanExecute for routed commands, which the RaiseCanExecuteChanged
            // calls above do not reach.
            CommandManager.InvalidateRequerySuggested();
        }

        void pfs_UpdateSettings(object sender, PFS._DPfsctrlEvents_UpdateSettingsEvent e)
        {
            // Zoom is DefaultScaleLevel divided by the control's scale (see pfs_OnZoomChanged), so
            // the largest scale level gives the smallest zoom and the smallest scale level gives
            // the largest.
            ZoomMinimum = DefaultScaleLevel / MaximumScaleLevel;
            ZoomMaximum = DefaultScaleLevel / MinimumScaleLevel;
        }

        //Public methods used by module
        public void SetStopPoint(string blockid, short after)
        {
            // Does nothing when no control exists.
            if (pfs != null)
            {
                pfs.SetStopPoint(blockid, after);
            }
        }

        /// <summary>
        /// Returns the control's current model and its name, type and result code; with no control,
        /// the outputs stay null, 0 and -1 and the return is null.
        /// </summary>
        public IAModel GetCurrentModel(out string modelName, out int modelType, out int result)
        {
            modelName = null;
            modelType = 0;
            result = -1;
            if (pfs != null)
            {
                object obj = null;
                modelName = pfs.GetCurrentModel(ref modelType, ref obj, ref result);
                // The as cast gives null when the returned object is not an IAModel, even though
                // the out values are filled.
                return obj as IAModel;
            }

            return null;
        }

        /// <summary>
        /// Get the root model from PFS
        /// </summary>
        /// <returns></returns>
        public IAModel GetRootModel()
        {
            if (pfs != null)
            {
                // Null when there is no control or its root model is not an IAModel.
                return pfs.GetRootModel() as IAModel;
                
            }
            return null;
        }

        /// <summary>
        /// Copies the birdcage for bead number beadnum through the helper and inserts it in the
        /// control; nothing is inserted when the helper leaves oVar null.
        /// </summary>
        public void InsertBirdcage(int beadnum)
        {
            if (pfs != null)
            {
                object oVar = null;
                MMPFSHelper.CopyBirdcage(beadnum, ref oVar);
                if (oVar != null)
                {
                    // Unboxing to Int64 needs the boxed value to be exactly a long; any other
                    // boxed type throws InvalidCastException.
                    Int64 iTypeVar = (Int64)oVar;
                    pfs.WPFInsertBirdcage(iTypeVar);
                }
            }
        }

        /// <summary>
        /// Embeds a copy of a custom form in the flowsheet, or just focuses the existing one with
        /// the same name.
        /// </summary>
        public void InsertCustomForm(object objCustomForm, object objCustomFormImg, string strMainNodePath, bool bShowAsIcon)
        {
            if (pfs == null)
            {
                return;
            }

            // The form name is the last separator-delimited segment of the node path; with no
            // separator LastIndexOf returns -1 and the whole path is used, so with a '.' separator
            // "Top.Forms.F1" gives "F1".
            string formName = strMainNodePath.Substring(strMainNodePath.LastIndexOf(CommonConstants.NODEPATH_SEPARATOR) + 1);
            //FocusWPFFormType is 1 for CustomForm
            if (1 == pfs.FocusWPFFormIfExists(formName, (int)EmbeddedActiveObjectType.TYPE_FORM))
            {
                // An existing form with this name already has focus, so no duplicate is inserted.
                return;
            }
            CommonShellWindow window;

            IShellApplication application = Unity.Resolve<IShellApplication>();
            // Captured before the new form is built, so the main window can be activated again
            // once insertion is done.
            window = application.ActiveWindow as CommonShellWindow;
            // Create the wcf
            CustomFormControl customForm = new CustomFormControl();
            ((IAXEmbeddedObject)customForm).Loading = true;
            ((IAXEmbeddedObject)customForm).IsPFSObject = true;

            // Set up the wcf
            CustomFormControl customFormControl = objCustomForm as CustomFormControl;
            // objCustomForm must be a CustomFormControl; otherwise the as cast gives null and
            // reading ActiveGridControlIndex on the next line throws.
            customForm.EmbeddedInPFS = true;
            customForm.ActiveGridControlIndex = customFormControl.ActiveGridControlIndex;//Set the active tab of form
            // Sizing comes after Initialize, which gives the new control its node path.
            customForm.Initialize(this.UnityContainer, strMainNodePath);
            customForm.Background = Brushes.White;
            int width = 0;
            int height = 0;
            int result0 = 0;
            int result1 = 0;
            ((IAXEmbeddedObject)customForm).GetContentSize(ref result0, ref result1);
            // Content size is scaled by the current zoom and rounded; 400 by 300 at Zoom 1.5 gives
            // 600 by 450.
            width = (int)Math.Round(result0 * this.Zoom);
            height = (int)Math.Round(result1 * this.Zoom);
            customForm.Width = width;
            customForm.Height = height;

            // Insert it in to the flowsheet
            pfs.InsertWPFForm(customForm, objCustomFormImg, bShowAsIcon, formName, "CustomForm", 0, width, height);


            // Activate the main window
            if (window != null)
            {
                window.Activate();
            }
            ((IAXEmbeddedObject)customForm).Loading = false;
            // GotFocus switches help to the flowsheet context; Unloaded restores the saved help
            // and detaches both handlers.
            customForm.GotFocus += new RoutedEventHandler(src_GotFocus);
            customForm.Unloaded += new RoutedEventHandler(src_Unloaded);
        }

        /// <summary>
        /// Detaches both focus handlers from the unloaded form, then restores the help file and id
        /// saved by the first focus, if an id was saved.
        /// </summary>
        void src_Unloaded(object sender, RoutedEventArgs e)
        {
            CustomFormControl selected = sender as CustomFormControl;
            if (selected == null)
            {
                return;
            }
            selected.Unloaded -= src_Unloaded;
            selected.GotFocus -= src_GotFocus;
            //recover the helpId to the original one for form docking window
            if (savedHelpId.HasValue)
            {
                MMHelp.SetHelpFile(this, savedHelpFile);
                MMHelp.SetHelpId(this, savedHelpId);
            }
        }

        /// <summary>
        /// Saves the control's own help settings only while savedHelpFile is null, so later focus
        /// events do not overwrite them with the flowsheet values set below.
        /// </summary>
        void src_GotFocus(object sender, RoutedEventArgs e)
        {
            //need to set the helpfile,helpId to "flowsheet.chm" & 3
            if (savedHelpFile == null)
            {
                savedHelpFile = MMHelp.GetHelpFile(this);
                savedHelpId = MMHelp.GetHelpId(this);
            }
            MMHelp.SetHelpFile(this, "flowsheet.chm");
            MMHelp.SetHelpId(this, 3);
        }

        /// <summary>
        /// Embeds a new stream report control for a stream summary node, or focuses the existing
        /// one with the same key and type.
        /// </summary>
        public void InsertStreamSummaryForm(object objStreamSummaryForm, object objStreamSummaryFormImage, string strMainNodePath
            , bool bShowAsIcon)
        {
            if (pfs == null)
            {
                return;
            }
            if (objStreamSummaryForm == null)
            {
                return;
            }

            // Must be a StreamReportControl; a null from the as cast makes the reads of its sync
            // flags after Initialize throw.
            StreamReportControl originalStreamReportCtrl = objStreamSummaryForm as StreamReportControl;
            //Get thumbnail image
            Image image = new Image();
            // The built-in stream summary image is what gets passed to the control as the form
            // image.
            image.Source = ImageResources.StreamSummaryFine;

            string strNodePath = strMainNodePath;
            bool bLineModel = false;
            // Paths ending in ".Data.Results Summary", other than the top-level summary, belong to
            // line models; "Top.appModelV8.Blocks.B1.Data.Results Summary" becomes
            // "Top.appModelV8.Blocks.B1".
            if (!strNodePath.Equals("Top.appModelV8.Results Summary") && strNodePath.EndsWith(".Data.Results Summary"))
            {
                strNodePath = strNodePath.Substring(0, strNodePath.LastIndexOf(".Data.Results Summary"));
                bLineModel = true;
            }
            // Non-line models are keyed by the last path segment, or by the whole path when it has
            // no separator.
            string formKey = strNodePath.Contains(CommonConstants.NODEPATH_SEPARATOR) ? strNodePath.Substring(strNodePath.LastIndexOf(CommonConstants.NODEPATH_SEPARATOR) + 1) : strNodePath;
            if (bLineModel)
            {
                //for line model, pfs always use "THISHIERARCHY" as the form key
                formKey = CommonConstants.THISHIERARCHY_KEY;
            }

            // Only the top-level summary path, compared ignoring case, is the top-level form type;
            // the line-model test above compares exactly.
            int formType = strNodePath.Equals("Top.appModelV8.Results Summary", StringComparison.InvariantCultureIgnoreCase) ? (int)EmbeddedActiveObjectType.TYPE_TOP_LEVEL_STREAM_SUMMARY_FORM
                : (int)EmbeddedActiveObjectType.TYPE_STREAM_SUMMARY_FORM;
            //FocusWPFFormType is 2 for StreamReportForm, 3 for TopLevelStreamReportForm
            if (1 == pfs.FocusWPFFormIfExists(formKey, formType))
            {
                return;
            }

            // Loading stays true from here until the control is inserted and the window activated.
            StreamReportControl streamReportCtrl = new StreamReportControl();
            ((IAXEmbeddedObject)streamReportCtrl).Loading = true;
            ((IAXEmbeddedObject)streamReportCtrl).IsPFSObject = true;

            streamReportCtrl.Initialize(this.UnityContainer, strMainNodePath);
            streamReportCtrl.NeedSyncTheUserTemplate = originalStreamReportCtrl.NeedSyncTheUserTemplate;
            streamReportCtrl.NeedSyncStreamGroup = originalStreamReportCtrl.NeedSyncStreamGroup;
            streamReportCtrl.Background = Brushes.White;

            //set width and height
            int width = 0;
            int height = 0;
            int result0 = 0;
            int result1 = 0;
            ((IAXEmbeddedObject)streamReportCtrl).GetContentSize(ref result0, ref result1);
            width = (int)Math.Round(result0 * this.Zoom);
            height = (int)Math.Round(result1 * this.Zoom);
            //After doing WPFInsertForm, the width and height will be overwritten by defaule PI size
            //Keep the real WPF control's hight and width
            streamReportCtrl.Width = width;
            streamReportCtrl.Height = height;

            //Prepare pfs.InsertWPFForm parameters (menu option string and form type)
            int lastDot = strNodePath.LastIndexOf('.');
            string formPath = strNodePath.Substring(0, lastDot);
            int formObjType = 0; //for top
            if(formPath.EndsWith(".Blocks"))
            {
                formObjType = (int)ModelTypeEnum.BLOCK_MODEL;
            }
            else if(formPath.EndsWith(".Streams"))
            {
                formObjType = (int)ModelTypeEnum.STREAM_MODEL;
            }
            // Line-model forms always use object type 0, whatever parent path was found.
            if (bLineModel)
            {
                formObjType = 0;
            }
            // The type string uses an exact, case-sensitive comparison.
            string formTypeString = strNodePath.Equals("Top.appModelV8.Results Summary") ? "TopLevelStreamSummaryForm" : "StreamSummaryForm";
            pfs.InsertWPFForm(streamReportCtrl, image, bShowAsIcon, formKey, formTypeString, formObjType, width, height);

            // Brings the main window back to the front after embedding.
            IShellApplication application = Unity.Resolve<IShellApplication>();
            CommonShellWindow window = application.ActiveWindow as CommonShellWindow;
            if (window != null)
            {
                window.Activate();
            }
            ((IAXEmbeddedObject)streamReportCtrl).Loading = false;
        }

        /// <summary>
        /// Derives the same form key and type as InsertStreamSummaryForm does, so later lookups
        /// find the form under the id it was inserted with.
        /// </summary>
        private void GetStreamSummaryFormIDAndTypeFromPath(string strMainNodePath,out string strID,out int iType)
        {
            strID = string.Empty;
            iType = (int)EmbeddedActiveObjectType.TYPE_STREAM_SUMMARY_FORM;

            // The line-model test matches the insertion code: an exact top-level comparison and
            // the ".Data.Results Summary" suffix.
            string strNodePath = strMainNodePath;
            bool bLineModel = false;
            if (!strNodePath.Equals("Top.appModelV8.Results Summary") && strNodePath.EndsWith(".Data.Results Summary"))
            {
                strNodePath = strNodePath.Substring(0, strNodePath.LastIndexOf(".Data.Results Summary"));
                bLineModel = true;
            }
            strID = strNodePath.Contains(CommonConstants.NODEPATH_SEPARATOR) ? strNodePath.Substring(strNodePath.LastIndexOf(CommonConstants.NODEPATH_SEPARATOR) + 1): strNodePath;
            if (bLineModel)
            {
                strID = CommonConstants.THISHIERARCHY_KEY;
            }
            iType = strNodePath.Equals("Top.appModelV8.Results Summary", StringComparison.InvariantCultureIgnoreCase) ? (int)EmbeddedActiveObjectType.TYPE_TOP_LEVEL_STREAM_SUMMARY_FORM
                : (int)EmbeddedActiveObjectType.TYPE_STREAM_SUMMARY_FORM;
        }

        /// <summary>
        /// When an embedded form's data changes, the control resizes the matching form to its
        /// content; form types other than stream summaries and custom forms are ignored.
        /// </summary>
        private void OnEmbeddedWPFFormDataChangedEvent(EmbeddedWPFFormDataChangedEventArgs args)
        {
            if (this.pfs != null)
            {
                if (args.otype == EmbeddedActiveObjectType.TYPE_STREAM_SUMMARY_FORM)
                {
                    string formId = string.Empty;
                    // Overwritten by the out parameter; the start value only satisfies definite
                    // assignment.
                    int iType = (int)EmbeddedActiveObjectType.TYPE_STREAM_SUMMARY_FORM;
                    GetStreamSummaryFormIDAndTypeFromPath(args.MainNodePath, out formId, out iType);
                    pfs.FitWPFFormToContent(formId, iType); //FormType return value see  IPfsFlowsheet EmbeddedActiveObjectType
                }
                else if (args.otype == EmbeddedActiveObjectType.TYPE_FORM)
                {
                    string strNodePath = args.MainNodePath;
                    // Same last-segment rule used for the form name when the custom form was
                    // inserted.
                    string formId = strNodePath.Substring(strNodePath.LastIndexOf(CommonConstants.NODEPATH_SEPARATOR) + 1);
                    pfs.FitWPFFormToContent(formId, (int)EmbeddedActiveObjectType.TYPE_FORM);
                }
            }
        }

        /// <summary>
        /// Marks a run as active in the control; the completed and failed handlers below both clear
        /// it.
        /// </summary>
        private void OnSimulationRunStartedEvent(SimulationRunStartedEventArgs obj)
        {
            if(this.pfs != null)
            {
                this.pfs.SetSimulationRunState(true);
            }
        }

        /// <summary>
        /// Clears the run state after a normal completion.
        /// </summary>
        private void OnSimulationRunCompletedEvent(SimulationRunCompletedEventArgs obj)
        {
            if(this.pfs != null)
            {
                this.pfs.SetSimulationRunState(false);
            }
        }

        /// <summary>
        /// Clears the run state after a failure as well, so the control does not stay in the
        /// running state.
        /// </summary>
        private void OnSimulationRunFailedEvent(SimulationRunFailedEventArgs obj)
        {
            if (this.pfs != null)
            {
                this.pfs.SetSimulationRunState(false);
            }
        }

        /// <summary>
        /// Passes the settings string to the control unchanged, if one exists.
        /// </summary>
        public void SetSettings(string sSettings)
        {
            if (this.pfs != null)
            {
                this.pfs.SetSettings(sSettings);
            }
        }

        /// <summary>
        /// Answers the control's request for an object's description: maps its '!'-separated path
        /// to a case path, reads the value and sends it back under the object's id.
        /// </summary>
        void pfs_GetObjectDescriptionText(object sender, PFS._DPfsctrlEvents_GetObjectDescriptionTextEvent e)
        {
            string path = string.Empty;
            string description = string.Empty;
            path = e.bstrPath;
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            // A leading "Data!" prefix is not part of the case path, so it is removed.
            if (path.StartsWith("Data!"))
            {
                path = path.Substring("Data!".Length);
            }

            string sCxsPath = string.Empty;
            // Paths with no '!' fall through to the description branch.
            if ((path.LastIndexOf("!")>=0) &&  path.Substring(0, path.LastIndexOf("!") + 1).EndsWith("Streams!"))
            {
                // Every "Streams" is replaced, so "Streams!S1" becomes
                // "Setup.ReportOptions.Stream-Names.Input.TEXT.S1".
                sCxsPath = path.Replace("!", ".").Replace("Streams", "Setup.ReportOptions.Stream-Names.Input.TEXT");
            }
            else if ((path.LastIndexOf("!") >= 0) && path.Substring(0, path.LastIndexOf("!") + 1).EndsWith("Measurement!"))
            {
                // Measurement objects give their name field, for example "X!Measurement!M1"
                // becomes "X.Measurement.M1.Input.NAME".
                sCxsPath = path.Replace("!", ".") + ".Input.NAME";
            }
            else
            {
                // All other objects give their description field, for example "Blocks!B1" becomes
                // "Blocks.B1.Input.DESCRIPTION".
                sCxsPath = path.Replace("!", ".") + ".Input.DESCRIPTION";
            }
            description = CxsConverter.ValueToString(Document.Case.BatchGet("Top.appModelV8." + sCxsPath, "value"));

            if (this.pfs != null)
            {
                string id = string.Empty;
                // The id comes from the original path, after its last '!', or the whole path when
                // there is none.
                id = e.bstrPath.Substring(e.bstrPath.LastIndexOf("!") + 1);
                this.pfs.SetObjectDescriptionText(id, description);
            }
        }

        /// <summary>
        /// When the control is about to show a hidden block of a known type, sets the matching
        /// display setting in the case to 1; other types are ignored and nothing here ever sets 0.
        /// </summary>
        private void pfs_BlockVisibleChanging(object sender, PFS._DPfsctrlEvents_BlockVisibleChangingEvent e)
        {
            string objType = e.bstrType.ToUpper();
            if (objType == "MEASUREMENT")
            {
                Document.Case.BatchSet("Top.appModelV8.Settings.displaymeas", "value", 1);
            }
            else if (objType == "DESIGN-SPEC")
            {
                Document.Case.BatchSet("Top.appModelV8.Settings.displaydesignspecs", "value", 1);
            }
            else if (objType == "CALCULATOR")
            {
                Document.Case.BatchSet("Top.appModelV8.Settings.displaycalcs", "value", 1);
            }
            else if (objType == "TRANSFER")
            {
                Document.Case.BatchSet("Top.appModelV8.Settings.displaytransfers", "value", 1);
            }
        }

        /// <summary>
        /// Only the rotate and flip commands are refreshed, not the wider command set refreshed on
        /// selection.
        /// </summary>
        private void pfs_UpdateFlipRotateStatus(object sender, EventArgs e)
        {
            PFSRotateCommand.RaiseCanExecuteChanged();
            PFSFLIPXCommand.RaiseCanExecuteChanged();
            PFSFLIPYCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only when an overlay container exists, publishes an overlay refresh for the current
        /// hierarchy, or for "$Main" at top level where the path is empty.
        /// </summary>
        void pfs_RefreshOverlay()
        {
            if (overlay_container != null)
            {
                string current_subject = this.HierarchyModelPath;
                if (string.IsNullOrEmpty(current_subject))
                {
                    current_subject = "$Main";
                }
                Unity.Resolve<IEventAggregator>().GetEvent<OverlayRefreshEvent>().Publish(new OverlayRefreshEventArgs(current_subject));
            }
        }

        /// <summary>
        /// Reparents the overlay to whatever window now hosts this control, such as after docking
        /// changes.
        /// </summary>
        void pfs_UpdateWindowDockStatus()
        {
            if (overlay_container != null)
            {
                overlay_container.UpdateParentWindow(System.Windows.Window.GetWindow(this));
            }
        }

        /// <summary>
        /// Converts the control's new scale into the document zoom: 100 times DefaultScaleLevel
        /// over the scale, plus 0.5 and truncated, so DefaultScaleLevel 100 and scale 50 give 200
        /// and Zoom about 2.0.
        /// </summary>
        void pfs_OnZoomChanged(object sender, PFS._DPfsctrlEvents_OnZoomChangedEvent e)
        {
            int nValue = (int)((100 * DefaultScaleLevel) / e.newScale + 0.5);

            // The flag tells OnZoomChanged this change came from the control, so it is not sent
            // back as a new zoom request.
            m_bZoomByPFS = true;
            Zoom = (double)nValue / 100 + 0.000001;
            m_bZoomByPFS = false;
            // Overlay window and content follow each zoom so they stay aligned with the flowsheet.
            pfs_UpdateWindowDockStatus();
            pfs_RefreshOverlay();
            //Update change on model tree toolbar item
            if (pfs != null)
            {
                IsEnableCopyCommand = pfs.IsItemSelected();
            }
        }

        /// <summary>
        /// Sends zoom changes made in the application to the control, as the inverse of
        /// pfs_OnZoomChanged; base handling runs in every case.
        /// </summary>
        protected override void OnZoomChanged(double oldValue, double newValue)
        {
            // Skipped before the first load, for changes the control started itself, and for
            // non-positive values that would divide by zero or go negative.
            if (this._loadedTimes != 0 && !m_bZoomByPFS && oldValue > 0 && newValue > 0)
            {
                if (pfs != null)
                {
                    // Zoom 2 with DefaultScaleLevel 100 asks the control for scale 50.
                    double factor = DefaultScaleLevel / newValue;
                    pfs.ZoomToScale ((float)factor);
                }
            }
            base.OnZoomChanged(oldValue, newValue);
        }

        /// <summary>
        /// After the control leaves insert mode, tells other listeners, refreshes the ribbon and,
        /// in PSV mode, clears the PSV and rupture disk toggles.
        /// </summary>
        void pfs_OnCancelInsertMode(object sender, EventArgs e)
        {
            if (UnityContainer != null)
            {
                Unity.Resolve<IEventAggregator>().GetEvent<FlowsheetCancelInsertModeEvent>().Publish(EventArgs.Empty);
            }
            
            PFSRibbonRaiseCanExecute();

            //blocks and Rupture Disks button should be Unchecked
            if (DocumentActiveMode == ProblemModes.PsvMode)
            {
                this.PSVToggleButtonChecked = false;
                this.RuptureDiskToggleButtonChecked = false;

                //Unount psv control
                this.Unity.Resolve<IPSVMessager>().PSVRefreshUI();
            }
        }

        /// <summary>
        /// Applies the chosen model type under "Data" on the control's root model; a null choice
        /// also puts the control back into select mode.
        /// </summary>
        void OnSelecetedModelTypeChanged(SelecetedModelTypeChangedEventArgs e)
        {
            if (this.pfs != null)
            {
                MMPFSHelper.SetModelTypeChanged("Data", (IAModel)this.pfs.GetRootModel(), e.SelectedModelType);
                if (e.SelectedModelType == null)
                {
                    pfs.SetSelectMode();
                }
            }
        } 

        /// <summary>
        /// Runs only when this flowsheet becomes the active screen; it becomes the last active
        /// flowsheet for all instances.
        /// </summary>
        void OnActiveScreenChanged(ActiveScreenChangedEventArgs e)
        {
            if (e.Screen == this)
            {
                _lastActiveFlowsheet = this;
                
                // Read before the section list and settings reload, so RefreshAfterProcessChange
                // can compare the old batch state with the new.
                bool isOldFlowsheetBatchProcess = IsFlowsheetBatchProcess(Document.Case, FlowsheetSubject);

                this.LoadSectionList();

                InitializeResultsDisplaySettings(); 

                ((ApwnDocument)this.Document).CurrentFlowsheetPath = FlowsheetSubject;

                RefreshAfterProcessChange(isOldFlowsheetBatchProcess);
            }
        }

        /// <summary>
        /// This will be called before closing a flowsheet or saving a document.
        /// </summary>
        public void BeforeSaveOrClose()
        {
            // With _noSave set, neither the embedding save nor the clear runs.
            if (!_noSave)
            {
                // SaveEmbedded is first called with null; only a true result leads to fetching the
                // embedding data from the case and saving again with it, and otherwise the
                // embedding for this subject is cleared.
                if (pfs != null && pfs.SaveEmbedded(null))
                {
                    object pfsData = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "GetPFSEmbedding", new object[] { this.FlowsheetSubject });
                    pfs.SaveEmbedded(pfsData);
                }
                else
                {
                    Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "ClearPFSEmbedding", new object[] { this.FlowsheetSubject });
                }
            }
        }

        /// <summary>
        /// Sets the RUNID symbol to the case file name minus its last extension and redraws;
        /// "Plant.v2.apw" gives "Plant.v2", and a name without a dot is used whole.
        /// </summary>
        public void AfterSaveAs()
        {
            string sRunId = Document.Case.CaseFileName;
            //remove tail: ".appx" or ".apw" or others
            if (sRunId.Contains("."))
            {
                int nLastDot = sRunId.LastIndexOf(".");
                sRunId = sRunId.Substring(0, nLastDot);
            }
            //set symbol
            if (pfs != null)
            {
                pfs.SetSymbol("RUNID", sRunId);
                pfs.OnViewUpdate(HINT_PFS_REDRAW, null);
            }
        }

        /// <summary>
        /// When this screen closes, saves its flowsheet into the document unless _noSave is set,
        /// and then always disposes the control.
        /// </summary>
        void OnScreenClosed(ScreenClosedEventArgs e)
        {
            if (e.Screen == this)
            {
                if (Document != null && !_noSave)
                {
                    // Embedded forms are cleared and the lock reset before the embedding is saved.
                    if (this.pfs != null)
                    {
                        this.pfs.ClearEmbeddedWPFForms();
                        ResetSimulationFlowsheetLock();
                    }

                    BeforeSaveOrClose();
                    // Runs after BeforeSaveOrClose, so the document copy includes the embedding
                    // just saved or cleared.
                    Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "SavePFSToDoc", new object[] { this.FlowsheetSubject });
                    if(pfs != null)
                    {
                        MMPFSHelper.SaveHierarchyModelPFSVData(pfs, this.FlowsheetSubject);
                    }
                }
                Dispose();
            }
        }

        /// <summary>
        /// Gets the MM.Document as an IApwnDocument.
        /// </summary>
        public IApwnDocument Document
        {
            // Null when the active document is not an IApwnDocument.
            get { return this.ActiveDocument as IApwnDocument; }
        }

        /// <summary>
        /// Lazily finds and caches the model this flowsheet shows: the document root at top level,
        /// or the hierarchy model at GetModelNodePath when FlowsheetSubject is set.
        /// </summary>
        public IAModel RootIAModel
        {
            get
            {
                if (_hierRootModel == null)
                {
                    // The document must be an ApwnDocument, or the as cast gives null and reading
                    // RootModel throws.
                    IAModel m = (Document as ApwnDocument).RootModel;
                    if (!string.IsNullOrEmpty(FlowsheetSubject))
                    {
                        Object rootModel = null;
                        MMPFSHelper.GetHierarchyModel(GetModelNodePath(), m, ref rootModel);
                        // A null lookup result is not cached as found, so the lookup runs again on
                        // the next read.
                        _hierRootModel = rootModel as IAModel;
                    }
                    else
                    {
                        _hierRootModel = m;
                    }
                }
                return _hierRootModel;
            }
        }

        /// <summary>
        /// Runs an OLE verb on the clicked object: publishes it as selected, clears the node cache
        /// before edit verbs, runs the verb, then releases the COM references.
        /// </summary>
        void pfs_DoOleVerb(object sender, PFS._DPfsctrlEvents_DoOleVerbEvent e)
        {
            int nCurSelectType = 0;
            string currentModelType = string.Empty;
            object owner = null;
            int n = 0;
            // pfs is used without a null check here, so this handler depends on the control
            // existing.
            string modelName = pfs.GetCurrentModel(ref nCurSelectType, ref owner, ref n);
            string currModelPath = modelName;
            // Inside a hierarchy the object name is prefixed with the subject and separator, so
            // subject "H1" and model "B1" give "H1" separator "B1".
            if (!string.IsNullOrEmpty(this.FlowsheetSubject))
            {
                currModelPath = this.FlowsheetSubject + CommonConstants.NODEPATH_SEPARATOR + modelName;
            }

            string nodeNavigatorPath = string.Empty;
            if (null != owner)
            {
                NodeHelper nodeHelper = new NodeHelper();
                nodeHelper.GetCurrentModelInformation((IAModel)owner, ref nodeNavigatorPath, ref currentModelType);
                if (!string.IsNullOrEmpty(nodeNavigatorPath))
                {
                    nodeNavigatorPath = PrepareNodeNavPath(nodeNavigatorPath);
                }
                nodeHelper.Dispose();
            }

            Unity.Resolve<IEventAggregator>().GetEvent<ObjectSelectedEvent>().Publish(new ObjectSelectedEventArgs() { ModelType = currentModelType, ObjectName = currModelPath, ObjectType = nCurSelectType, ObjectNavigatorPath = nodeNavigatorPath });

            // Static field, so the subject is shared by every flowsheet instance.
            m_staticStrOleVerbSubject = this.FlowsheetSubject;
            // Exceptions from the cache clear, the verb or the status update are ignored, so the
            // COM releases below always run.
            try
            {
                if (e.nID == (int)PFSObjectMenu.VERB_EDITBLOCK || e.nID == (int)PFSObjectMenu.VERB_EDITSTREAM)
                {
                    //Clear the Node cache when launch a UserInterface
                    CxsDataProvider provider = Unity.Resolve<CxsDataProvider>();
                    if (provider != null)
                    {
                        provider.InvokeAction("Top.appModelV8.Custom Actions", "ClearNodeCache");
                    }
                }
                ((ApwnFlowsheetControl.IOleObject)e.pOleObj).DoVerb((uint)e.nID, 0, null, 0, 0, 0);
                // Both edit verbs update status afterwards, and only the block edit verb also
                // clears the control's history.
                if (e.nID == (int)PFSObjectMenu.VERB_EDITBLOCK || e.nID == (int)PFSObjectMenu.VERB_EDITSTREAM)
                {
                    if (e.nID == (int)PFSObjectMenu.VERB_EDITBLOCK)
                    {
                        pfs.ClearHistory();
                    }

                    UpdateStatus();
                }
            }
            catch (Exception)
            {
            }
            // Releases the model reference returned by GetCurrentModel and the object passed in
            // the event once the verb is done.
            if (owner != null)
            {
                Marshal.ReleaseComObject(owner);
            }
            Marshal.ReleaseComObject(e.pOleObj);

        }

        /// <summary>
        /// Opens the hierarchy screen for subject through the document.
        /// </summary>
        void ShowHierarchyScreen(string subject)
        {
            this.Document.ShowHierarchyScreen(subject);
        }

        private void pfs_OnDoubleClick(object sender, PFS._DPfsctrlEvents_OnDoubleClickEvent e)
        {
            // Only a double click on the HOT_BCK hit type opens the flowsheet options dialog;
            // other hits are ignored.
            if (e.type == (int)PFSObjectMenu.HOT_BCK)
            {
                LanuchFlowsheetOptionDialog();
            }
        }
        #endregion
    }
}
