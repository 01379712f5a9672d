/*
 * Backs the flowsheet options dialog. The constructor reads display, labelling, line-style, grid,
 * unit-set and six custom-variable settings from the current CxsCase into option holders,
 * adjusting some values on the way: decimal symbols in formats, 0-based widths, clipped styles and
 * split grid bits. Bound properties edit those holders, check names and numeric formats, and set
 * Changed; the line-style editor is one shared set of holders that LINETYPE swaps in and out of
 * the five per-line-type holders. Once Changed is set and the checked custom variables have
 * distinct shapes, SaveValues writes back only the holders marked changed, undoing the load-time
 * adjustments, publishes grid and material-line events, then rewrites the custom-variable strings.
 * When those variables differ from the snapshot taken at load, it also pushes the prop sets,
 * switches on interactive loading in the solver and calls Run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Presentation.Commands;

using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.MMControls;
using System.Collections.ObjectModel;
using System.Linq;
using BelneLia.LanroVex.Infrastructure.Events;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using System.Text;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.TormedorDialogs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Each setting lives in an IntegerOption, StringOption, DoubleOption or BrushOption. Its
    /// changed flag decides whether SaveValues writes it. The flag is set through SetValue(value,
    /// true) in the bound setters and, for the line-style holders, carried across by
    /// UpdateLineTypes and AssignLineTypes.
    /// </summary>
    public class FlowsheetDialogViewModel : MMViewModel, optionChildViewModel
    {
        #region Data Members
        /// <summary>
        /// Dialog-wide dirty flag behind Changed. SaveValues returns at once while it is false, so
        /// an edit to a holder that does not also set Changed is not saved.
        /// </summary>
        private bool m_changed;

        //global dialog data
        private IntegerOption m_unitOperationsQW, m_streamTemp, m_streamPres, m_streamVfrac, m_streamQW, m_streamMoleFlow, m_streamMassFlow, m_streamVolFlow,
                              m_globalShowCalcError, m_globalShowDisabled, m_globalShowCalcWarning, m_autoBlockId, m_showBlockId, m_autoStreamId, m_showStreamId, m_autoPlacement,
                              m_materialColor, m_materialStyle, m_materialWidth,
                              m_heatColor, m_heatStyle, m_heatWidth,
                              m_workColor, m_workStyle, m_workWidth,
                              m_connectionsColor, m_connectionsStyle, m_connectionsWidth,
                              m_measurementsColor, m_measurementsStyle, m_measurementsWidth,
                              m_displayCalcs, m_displayTransfers, m_displayMeas, m_displayDesignSpecs, m_displayCalcCons, m_displayMeasCons, m_displayOtherCons,
                              m_3DOn, m_scale, m_snapToGrid, m_showGrid, m_scrollStep;
        /// <summary>
        /// The eight display-format strings here hold the local decimal symbol in place of '.'. It
        /// is swapped in on load and swapped back on save; prefixes, terminator ids and the label
        /// font string are kept as read.
        /// </summary>
        private StringOption m_unitOperationsQWFormat, m_streamTempFormat, m_streamPresFormat, m_streamVfracFormat, m_streamQWFormat, m_streamMoleFlowFormat, m_streamMassFlowFormat, m_streamVolFlowFormat,
                             m_blockPrefix, m_streamPrefix, m_materialTermid, m_heatTermid, m_workTermid, m_labelFont;
        /// <summary>
        /// Label scale, placement and zoom are the only double-valued settings; zoom falls back to
        /// 2 on load when it lies outside 1..10.
        /// </summary>
        private DoubleOption m_labelScale, m_placement, m_zoomFactor;
        //line dialog data
        private Collection<string> m_lineType_oplist;
        /// <summary>
        /// Shared line editor: these hold the values of whichever line type LINETYPE selects. They
        /// reach the per-type holders only through UpdateLineTypes, which runs before each type
        /// switch and at the start of SaveValues.
        /// </summary>
        private IntegerOption m_lineType, m_lineColor, m_lineStyle, m_lineWidth;
        private StringOption m_lineTerminator;
        private BrushOption m_lineColorBackground;
        /// <summary>
        /// Used only to call SMSetGlobalPropsetM after the custom variables change.
        /// </summary>
        private SmgeHelper _smgeHelper;

        //unit sets dialog data
        private Collection<string> m_unitsSet_oplist;
        /// <summary>
        /// Position of the current unit set in m_unitsSet_oplist, or -1 when GLOBDATASET matches
        /// none of them; SaveValues writes only an index that is in range.
        /// </summary>
        private IntegerOption m_unitsSetIndex;

        //grid size
        private Collection<double> m_colGridSize;
        /// <summary>
        /// Starts at -1 and is set on load to the list position of the stored resolution, which
        /// stays -1 when the value matches no entry exactly.
        /// </summary>
        private IntegerOption m_iGridSizeIndex;

        //new variable dialog
        private readonly ObservableCollection<string> m_propSets;
        private StringOption m_propSet_1, m_propSet_2, m_propSet_3, m_propSet_4, m_propSet_5, m_propSet_6;
        /// <summary>
        /// The lists built in SetupCustomVariablesList hold slot i+1 at index i. Loading, the
        /// snapshot and IsChanged all loop over them by index.
        /// </summary>
        private List<StringOption> m_lstPropSet;
        private StringOption m_custFormat_1, m_custFormat_2, m_custFormat_3, m_custFormat_4, m_custFormat_5, m_custFormat_6;
        private List<StringOption> m_lstCustomFormat;
        private IntegerOption m_custChecked_1, m_custChecked_2, m_custChecked_3, m_custChecked_4, m_custChecked_5, m_custChecked_6;
        private List<IntegerOption> m_lstCustomChecked;
        private StringOption m_custLabel_1, m_custLabel_2, m_custLabel_3, m_custLabel_4, m_custLabel_5, m_custLabel_6;
        private List<StringOption> m_lstCustomLabel;

        /// <summary>
        /// Snapshot of the six custom-variable slots as they stood after loading. IsChanged
        /// compares the current holders with these lists position by position.
        /// </summary>
        private List<string> _oldLstCustomShape = new List<string>();
        private List<string> _oldLstCustomColor = new List<string>();
        private List<string> _oldLstCustomLabel = new List<string>();
        private List<int> _oldLstCustomChecked = new List<int>();
        private List<string> _oldLstCustomFormat = new List<string>();
        private List<string> _oldLstPropSet = new List<string>();

        /// <summary>
        /// Sixteen colour choices. A colour's position is the number stored in the custom-variable
        /// string, so 0 is Black and 15 is the hex code at the end.
        /// </summary>
        private readonly List<string> _colors = new List<string>(){"Black","Navy","Green","Teal","Maroon","Purple","Olive","Silver","Gray","Blue","Lime","Aqua","Red","Fuchsia","Yellow","#EBEBEB"};
        public List<string> Colors { get { return _colors; } }
        /// <summary>
        /// Two-way maps built by SetupCustomColorsAndShapesDictionary: name to 0..15 for saving,
        /// and 0..15 back to name for loading.
        /// </summary>
        private readonly Dictionary<string, int> m_dicColorsStringToInt = new Dictionary<string, int>();
        private readonly Dictionary<int, string> m_dicColorsIntToString = new Dictionary<int, string>();
        /// <summary>
        /// Shape maps use the numbers 6..11, the list position plus 6, so a shape number never
        /// equals a colour number.
        /// </summary>
        private readonly Dictionary<string, int> m_dicShapesStringToInt = new Dictionary<string, int>();
        private readonly Dictionary<int, string> m_dicShapesIntToString = new Dictionary<int, string>();

        /// <summary>
        /// Selected colour name for each slot, or null for none, which is saved as -1.
        /// </summary>
        private StringOption m_custColor1, m_custColor2, m_custColor3, m_custColor4, m_custColor5, m_custColor6;
        private List<StringOption> m_lstCustomColor;

        /// <summary>
        /// Six shape outlines, each a list of x,y points inside a 55 by 16 box. The outline string
        /// itself is both the selected value and the map key.
        /// </summary>
        private readonly List<string> _points = new List<string>(){"0,8 5,0 55,0 55,16 5,16","0,0 50,0 55,8 50,16 0,16","55,16 0,16 5,0 50,0","0,0 55,0 50,16 5,16","0,8 0,16 55,16 55,0 5,0","0,0 0,16 50,16 55,8 55,0"};
        public List<string> Points { get { return _points; } }
        /// <summary>
        /// Selected outline for each slot, or null for none; CheckColorsAndShapes requires these to
        /// differ across the checked slots.
        /// </summary>
        private StringOption m_custShape1, m_custShape2, m_custShape3, m_custShape4, m_custShape5, m_custShape6;
        private List<StringOption> m_lstCustomShape;

        #endregion

        /// <summary>
        /// Creates every holder first, so the properties work even when the case reads are skipped.
        /// It then loads from the CxsCase resolved from the container, and ends by clearing
        /// Changed, because some of the loading goes through setters that set it.
        /// </summary>
        public FlowsheetDialogViewModel(IUnityContainer container)
        {
            m_unitOperationsQW = new IntegerOption();
            m_unitOperationsQWFormat = new StringOption();
            m_streamTemp = new IntegerOption();
            m_streamTempFormat = new StringOption();
            m_streamPres = new IntegerOption();
            m_streamPresFormat = new StringOption();
            m_streamVfrac = new IntegerOption();
            m_streamVfracFormat = new StringOption();
            m_streamQW = new IntegerOption();
            m_streamQWFormat = new StringOption();
            m_streamMoleFlow = new IntegerOption();
            m_streamMoleFlowFormat = new StringOption();
            m_streamMassFlow = new IntegerOption();
            m_streamMassFlowFormat = new StringOption();
            m_streamVolFlow = new IntegerOption();
            m_streamVolFlowFormat = new StringOption();

            m_globalShowCalcError = new IntegerOption();
            m_globalShowDisabled = new IntegerOption();
            m_globalShowCalcWarning = new IntegerOption();

            m_autoBlockId = new IntegerOption();
            m_showBlockId = new IntegerOption();
            m_blockPrefix = new StringOption();
            m_autoStreamId = new IntegerOption();
            m_showStreamId = new IntegerOption();
            m_streamPrefix = new StringOption();
            m_labelFont = new StringOption();
            m_autoPlacement = new IntegerOption();
            m_labelScale = new DoubleOption();
            m_placement = new DoubleOption();

            m_materialColor = new IntegerOption();
            m_materialTermid = new StringOption();
            m_materialStyle = new IntegerOption();
            m_materialWidth = new IntegerOption();

            m_heatColor = new IntegerOption();
            m_heatTermid = new StringOption();
            m_heatStyle = new IntegerOption();
            m_heatWidth = new IntegerOption();

            m_workColor = new IntegerOption();
            m_workTermid = new StringOption();
            m_workStyle = new IntegerOption();
            m_workWidth = new IntegerOption();

            m_connectionsColor = new IntegerOption();
            m_connectionsStyle = new IntegerOption();
            m_connectionsWidth = new IntegerOption();

            m_measurementsColor = new IntegerOption();
            m_measurementsStyle = new IntegerOption();
            m_measurementsWidth = new IntegerOption();

            m_displayCalcs = new IntegerOption();
            m_displayTransfers = new IntegerOption();
            m_displayMeas = new IntegerOption();
            m_displayDesignSpecs = new IntegerOption();
            m_displayCalcCons = new IntegerOption();
            m_displayMeasCons = new IntegerOption();
            m_displayOtherCons = new IntegerOption();

            m_3DOn = new IntegerOption();
            m_scale = new IntegerOption();
            m_snapToGrid = new IntegerOption();
            m_showGrid = new IntegerOption();
            m_zoomFactor = new DoubleOption();
            m_scrollStep = new IntegerOption();

            m_lineType = new IntegerOption();
            m_lineColor = new IntegerOption();
            m_lineStyle = new IntegerOption();
            m_lineWidth = new IntegerOption();
            m_lineTerminator = new StringOption();
            m_lineColorBackground = new BrushOption();

            m_unitsSetIndex = new IntegerOption();

            // -1 keeps the grid-size selection empty until the stored resolution is looked up.
            m_iGridSizeIndex = new IntegerOption(-1);

            m_propSets = new ObservableCollection<string>();
            m_propSet_1 = new StringOption();
            m_propSet_2 = new StringOption();
            m_propSet_3 = new StringOption();
            m_propSet_4 = new StringOption();
            m_propSet_5 = new StringOption();
            m_propSet_6 = new StringOption();
            m_lstPropSet = new List<StringOption>();

            // Each custom slot starts with the format %.2f and a localized Custom1..Custom6 label.
            // These stay whenever the stored string has no usable field for them.
            m_custFormat_1 = new StringOption("%.2f");
            m_custFormat_2 = new StringOption("%.2f");
            m_custFormat_3 = new StringOption("%.2f");
            m_custFormat_4 = new StringOption("%.2f");
            m_custFormat_5 = new StringOption("%.2f");
            m_custFormat_6 = new StringOption("%.2f");
            m_lstCustomFormat = new List<StringOption>();

            m_custChecked_1 = new IntegerOption();
            m_custChecked_2 = new IntegerOption();
            m_custChecked_3 = new IntegerOption();
            m_custChecked_4 = new IntegerOption();
            m_custChecked_5 = new IntegerOption();
            m_custChecked_6 = new IntegerOption();
            m_lstCustomChecked = new List<IntegerOption>();

            m_custLabel_1 = new StringOption(ApwnResources.Custom1);
            m_custLabel_2 = new StringOption(ApwnResources.Custom2);
            m_custLabel_3 = new StringOption(ApwnResources.Custom3);
            m_custLabel_4 = new StringOption(ApwnResources.Custom4);
            m_custLabel_5 = new StringOption(ApwnResources.Custom5);
            m_custLabel_6 = new StringOption(ApwnResources.Custom6);
            m_lstCustomLabel = new List<StringOption>();

            m_custColor1 = new StringOption();
            m_custColor2 = new StringOption();
            m_custColor3 = new StringOption();
            m_custColor4 = new StringOption();
            m_custColor5 = new StringOption();
            m_custColor6 = new StringOption();
            m_lstCustomColor = new List<StringOption>();

            m_custShape1 = new StringOption();
            m_custShape2 = new StringOption();
            m_custShape3 = new StringOption();
            m_custShape4 = new StringOption();
            m_custShape5 = new StringOption();
            m_custShape6 = new StringOption();
            m_lstCustomShape = new List<StringOption>();
            _smgeHelper = new SmgeHelper();

            // Stored before any case access; every later resolve of the case, the event aggregator
            // and the data provider goes through this container.
            this.UnityContainer = container;

            // Resolved once for loading; SaveValues and SetPropSet resolve the case again from the
            // container.
            CxsCase currCase = UnityContainer.Resolve<CxsCase>();

            // When this environment flag is set, none of the reads below run. The option lists and
            // grid sizes built here stay null, the custom-variable snapshot lists stay empty, and
            // only the holder defaults apply.
            if (!SystemEnvironment.IsAspenProperties)
            {
                // Numeric settings are read with a direct cast of the BatchGet result, so a null
                // or differently typed result throws from the constructor. String settings go
                // through GetStringValue instead, which catches the failure.
                m_unitOperationsQW.value = (int)currCase.BatchGet("Top.appModelV8.Settings.globalqw", "value");
                string qwformat = GetStringValue(currCase, "Top.appModelV8.Settings.qwformat");
                // Replaces '.' with the local decimal symbol, so in a comma culture the user sees
                // and edits %,2f. SaveValues swaps it back. An empty string is passed through
                // unchanged.
                if (!String.IsNullOrEmpty(qwformat)) qwformat = qwformat.Replace(".", GetSystemDecimalSymbol());
                m_unitOperationsQWFormat.value = qwformat;

                m_streamTemp.value = (int)currCase.BatchGet("Top.appModelV8.Settings.globaltemp", "value");
                string tempformat = GetStringValue(currCase, "Top.appModelV8.Settings.tempformat");
                if (!String.IsNullOrEmpty(tempformat)) tempformat = tempformat.Replace(".", GetSystemDecimalSymbol());
                m_streamTempFormat.value = tempformat;

                m_streamPres.value = (int)currCase.BatchGet("Top.appModelV8.Settings.globalpres", "value");
                string presformat = GetStringValue(currCase, "Top.appModelV8.Settings.presformat");
                if (!String.IsNullOrEmpty(presformat)) presformat = presformat.Replace(".", GetSystemDecimalSymbol());
                m_streamPresFormat.value = presformat;

                m_streamVfrac.value = (int)currCase.BatchGet("Top.appModelV8.Settings.globalvfrac", "value");
                string vfracformat = GetStringValue(currCase, "Top.appModelV8.Settings.vfracformat");
                if (!String.IsNullOrEmpty(vfracformat)) vfracformat = vfracformat.Replace(".", GetSystemDecimalSymbol());
                m_streamVfracFormat.value = vfracformat;

                m_streamQW.value = (int)currCase.BatchGet("Top.appModelV8.Settings.globalstrmqw", "value");
                string qwstrmformat = GetStringValue(currCase, "Top.appModelV8.Settings.strmqwformat");
                if (!String.IsNullOrEmpty(qwstrmformat)) qwstrmformat = qwstrmformat.Replace(".", GetSystemDecimalSymbol());
                m_streamQWFormat.value = qwstrmformat;

                m_streamMoleFlow.value = (int)currCase.BatchGet("Top.appModelV8.Settings.globalmflow", "value");
                string mflowformat = GetStringValue(currCase, "Top.appModelV8.Settings.mflowformat");
                if (!String.IsNullOrEmpty(mflowformat)) mflowformat = mflowformat.Replace(".", GetSystemDecimalSymbol());
                m_streamMoleFlowFormat.value = mflowformat;

                m_streamMassFlow.value = (int)currCase.BatchGet("Top.appModelV8.Settings.globalflow", "value");
                string flowformat = GetStringValue(currCase, "Top.appModelV8.Settings.flowformat");
                if (!String.IsNullOrEmpty(flowformat)) flowformat = flowformat.Replace(".", GetSystemDecimalSymbol());
                m_streamMassFlowFormat.value = flowformat;

                m_streamVolFlow.value = (int)currCase.BatchGet("Top.appModelV8.Settings.globalvflow", "value");
                string vflowformat = GetStringValue(currCase, "Top.appModelV8.Settings.vflowformat");
                if (!String.IsNullOrEmpty(vflowformat)) vflowformat = vflowformat.Replace(".", GetSystemDecimalSymbol());
                m_streamVolFlowFormat.value = vflowformat;

                m_globalShowCalcError.value = (int)currCase.BatchGet("Top.appModelV8.Settings.globalshowcalcerror", "value");
                m_globalShowDisabled.value = (int)currCase.BatchGet("Top.appModelV8.Settings.globalshowdisabled", "value");
                m_globalShowCalcWarning.value = (int)currCase.BatchGet("Top.appModelV8.Settings.globalshowcalcwarning", "value");

                // Set through the property, not the holder, so the holder is marked changed and
                // Changed is set. The same holds for BLOCKPREFIX, AUTOSTREAMID and STREAMPREFIX
                // below. The final Changed = false clears only the dialog flag, not these holder
                // flags.
                AUTOBLOCKID = (int)currCase.BatchGet("Top.appModelV8.Settings.autoblockid", "value");
                m_showBlockId.value = (int)currCase.BatchGet("Top.appModelV8.Settings.showblockid", "value");

                // BLOCKPREFIX checks the stored value with IsValidName. An invalid prefix shows
                // the error box during construction and is not stored.
                BLOCKPREFIX = GetStringValue(currCase, "Top.appModelV8.Settings.blockprefix");
                AUTOSTREAMID = (int)currCase.BatchGet("Top.appModelV8.Settings.autostreamid", "value");
                m_showStreamId.value = (int)currCase.BatchGet("Top.appModelV8.Settings.showstreamid", "value");
                STREAMPREFIX = GetStringValue(currCase, "Top.appModelV8.Settings.streamprefix");
                m_labelFont.value = GetStringValue(currCase, "Top.appModelV8.Settings.labelfont");
                m_autoPlacement.value = (int)currCase.BatchGet("Top.appModelV8.Settings.autoplacement", "value");

                m_labelScale.value = (double)currCase.BatchGet("Top.appModelV8.Settings.labelscale", "value");
                m_placement.value = (double)currCase.BatchGet("Top.appModelV8.Settings.placement", "value");

                m_materialColor.value = (int)currCase.BatchGet("Top.appModelV8.Settings.material_color", "value");

                m_materialTermid.value = GetStringValue(currCase, "Top.appModelV8.Settings.material_termid");
                m_materialStyle.value = (int)currCase.BatchGet("Top.appModelV8.Settings.material_style", "value");
                // Widths are kept 0-based: the case value minus 1, so a case width of 1 becomes 0.
                // SaveValues adds the 1 back.
                m_materialWidth.value = (int)currCase.BatchGet("Top.appModelV8.Settings.material_width", "value") - 1;

                m_heatColor.value = (int)currCase.BatchGet("Top.appModelV8.Settings.heat_color", "value");
                m_heatTermid.value = GetStringValue(currCase, "Top.appModelV8.Settings.heat_termid");
                m_heatStyle.value = (int)currCase.BatchGet("Top.appModelV8.Settings.heat_style", "value");
                m_heatWidth.value = (int)currCase.BatchGet("Top.appModelV8.Settings.heat_width", "value") - 1;

                m_workColor.value = (int)currCase.BatchGet("Top.appModelV8.Settings.work_color", "value");
                m_workTermid.value = GetStringValue(currCase, "Top.appModelV8.Settings.work_termid");
                m_workStyle.value = (int)currCase.BatchGet("Top.appModelV8.Settings.work_style", "value");
                m_workWidth.value = (int)currCase.BatchGet("Top.appModelV8.Settings.work_width", "value") - 1;

                m_connectionsColor.value = (int)currCase.BatchGet("Top.appModelV8.Settings.connections_color", "value");
                m_connectionsStyle.value = (int)currCase.BatchGet("Top.appModelV8.Settings.connections_style", "value");
                m_connectionsWidth.value = (int)currCase.BatchGet("Top.appModelV8.Settings.connections_width", "value") - 1;

                m_measurementsColor.value = (int)currCase.BatchGet("Top.appModelV8.Settings.measurements_color", "value");
                m_measurementsStyle.value = (int)currCase.BatchGet("Top.appModelV8.Settings.measurements_style", "value");
                // The measurements width is kept as read, without the minus 1, and SaveValues
                // writes it back without adding 1.
                m_measurementsWidth.value = (int)currCase.BatchGet("Top.appModelV8.Settings.measurements_width", "value");

                m_displayCalcs.value = (int)currCase.BatchGet("Top.appModelV8.Settings.displaycalcs", "value");
                m_displayTransfers.value = (int)currCase.BatchGet("Top.appModelV8.Settings.displaytransfers", "value");
                m_displayMeas.value = (int)currCase.BatchGet("Top.appModelV8.Settings.displaymeas", "value");
                m_displayDesignSpecs.value = (int)currCase.BatchGet("Top.appModelV8.Settings.displaydesignspecs", "value");
                m_displayCalcCons.value = (int)currCase.BatchGet("Top.appModelV8.Settings.displaycalccons", "value");
                m_displayMeasCons.value = (int)currCase.BatchGet("Top.appModelV8.Settings.displaymeascons", "value");
                m_displayOtherCons.value = (int)currCase.BatchGet("Top.appModelV8.Settings.displayothercons", "value");

                // clipStyle runs after all five styles are read and maps each into 0..4.
                m_materialStyle.value = clipStyle(m_materialStyle.value);
                m_heatStyle.value = clipStyle(m_heatStyle.value);
                m_workStyle.value = clipStyle(m_workStyle.value);
                m_connectionsStyle.value = clipStyle(m_connectionsStyle.value);
                m_measurementsStyle.value = clipStyle(m_measurementsStyle.value);

                // Clipping runs on the already shifted widths. A case width of 6 becomes 5 and is
                // clipped to 0, and a case width of 0 becomes -1 and is also clipped to 0.
                m_materialWidth.value = clipWidth(m_materialWidth.value);
                m_heatWidth.value = clipWidth(m_heatWidth.value);
                m_workWidth.value = clipWidth(m_workWidth.value);
                m_connectionsWidth.value = clipWidth(m_connectionsWidth.value);
                m_measurementsWidth.value = clipWidth(m_measurementsWidth.value);

                m_3DOn.value = (int)currCase.BatchGet("Top.appModelV8.Settings.3DOn", "value");
                m_scale.value = (int)currCase.BatchGet("Top.appModelV8.Settings.scale", "value");

                // The grid setting packs two flags: 1 is show grid and 2 is snap to grid, so 3
                // means both. Any other value leaves both holders as they were constructed.
                int grid = (int)currCase.BatchGet("Top.appModelV8.Settings.grid", "value");
                switch (grid)
                {
                    case 0: m_showGrid.value = 0; m_snapToGrid.value = 0; break;
                    case 1: m_showGrid.value = 1; m_snapToGrid.value = 0; break;
                    case 2: m_showGrid.value = 0; m_snapToGrid.value = 1; break;
                    case 3: m_showGrid.value = 1; m_snapToGrid.value = 1; break;
                }
                // IndexOf compares doubles exactly, so the case must hold one of these exact
                // values; 0.05 gives index 4, and 0.04 gives -1.
                m_colGridSize = new Collection<double>();
                m_colGridSize.Add(1);
                m_colGridSize.Add(0.5);
                m_colGridSize.Add(0.2);
                m_colGridSize.Add(0.1);
                m_colGridSize.Add(0.05);
                m_colGridSize.Add(0.025);
                m_colGridSize.Add(0.0125);
                double gridResolution = (double)currCase.BatchGet("Top.appModelV8.Settings.gridresolution", "value");
                m_iGridSizeIndex.value = m_colGridSize.IndexOf(gridResolution);
                m_zoomFactor.value = (double)currCase.BatchGet("Top.appModelV8.Settings.zoomfactor", "value");
                // A stored zoom of 0 or 12 shows as 2.
                if (m_zoomFactor.value < 1 || m_zoomFactor.value > 10)
                {
                    m_zoomFactor.value = 2;
                }
                m_scrollStep.value = (int)currCase.BatchGet("Top.appModelV8.Settings.scrollstep", "value");
                // The scroll step falls back to 2 in the same way when it lies outside 1..100.
                if (m_scrollStep.value < 1 || m_scrollStep.value > 100)
                {
                    m_scrollStep.value = 2;
                }

                // This order must match the case numbers used by UpdateLineTypes and
                // AssignLineTypes.
                m_lineType_oplist = new Collection<string>();
                m_lineType_oplist.Add(ApwDlgRes.MaterialStream);
                m_lineType_oplist.Add(ApwDlgRes.HeatStream);
                m_lineType_oplist.Add(ApwDlgRes.WorkStream);
                m_lineType_oplist.Add(ApwDlgRes.Connections);
                m_lineType_oplist.Add(ApwDlgRes.Measurements);

                // The line editor starts on material streams, so its holders are loaded straight
                // from the material values and the terminator is enabled.
                m_lineType.value = 0;// material stream is the default line
                m_lineColor.value = m_materialColor.value;
                m_lineStyle.value = m_materialStyle.value;
                m_lineWidth.value = m_materialWidth.value;
                m_terminatorEnabled = true;
                m_lineTerminator.value = m_materialTermid.value;

                // child_count bounds the loop over child_ids; GLOBDATASET names the unit set in
                // use.
                int unitsSetCount = (int)currCase.BatchGet("Top.appModelV8.Setup.Units-Sets", "child_count");
                string[] unitsSets = CxsConverter.ValueToStringArray(currCase.BatchGet("Top.appModelV8.Setup.Units-Sets", "child_ids"));
                String currentUnitSet = GetStringValue(currCase, "Top.appModelV8.Setup.Global.Input.GLOBDATASET");

                m_unitsSet_oplist = new Collection<string>();
                m_unitsSetIndex.value = -1;
                for (int i = 0; i < unitsSetCount; i++)
                {
                    m_unitsSet_oplist.Add(unitsSets[i]);
                    // Ordinal equality. If the name appears more than once the last match wins; if
                    // it never appears the index stays -1.
                    if (unitsSets[i].Equals(currentUnitSet)) m_unitsSetIndex.value = i;
                }


                //Now get the list of property sets 
                Collection<string> PropSetNames = CxsConverter.ValueToStringCollection(currCase.BatchGet("Top.appModelV8.Properties.Prop-Sets", "child_ids"));

                // A null name collection leaves PropSets holding only the New entry.
                if (PropSetNames != null)
                {
                    foreach (string s in PropSetNames)
                    {
                        m_propSets.Add(s);
                    }
                }
                // New goes last here; SetPropSet inserts later names at their position among the
                // real names.
                m_propSets.Add(ApwDlgRes.New);

                // Both setups must come before GetUserDefinedGlobalStreamsData, which fills the
                // slot lists and looks numbers up in the maps.
                SetupCustomColorsAndShapesDictionary();

                SetupCustomVariablesList();

                GetUserDefinedGlobalStreamsData(currCase);
            }
            // Clears the flag raised by the setters used during loading. Setting Changed to false
            // raises no notification.
            Changed = false;
        }

        /// <summary>
        /// Builds the maps from list positions. Dictionary.Add throws on a repeated key, so this
        /// runs once per instance.
        /// </summary>
        private void SetupCustomColorsAndShapesDictionary()
        {
            // Colours map to their own position: Black is 0, Teal 3, and the hex code 15.
            for (int i = 0; i < _colors.Count; i++)
            {
                m_dicColorsStringToInt.Add(_colors[i], i);
                m_dicColorsIntToString.Add(i,_colors[i]);
            }
            for(int i = 0; i < _points.Count; i++)
            {
                // Shapes map to their position plus 6: the first outline is 6 and the last is 11.
                m_dicShapesStringToInt.Add(_points[i], i + 6);
                m_dicShapesIntToString.Add(i + 6, _points[i]);
            }
        }

        /// <summary>
        /// Puts the six numbered holders of each kind into their list in slot order, so the
        /// index-based loops reach the right fields.
        /// </summary>
        private void SetupCustomVariablesList()
        {
            m_lstCustomChecked.Add(m_custChecked_1);
            m_lstCustomChecked.Add(m_custChecked_2);
            m_lstCustomChecked.Add(m_custChecked_3);
            m_lstCustomChecked.Add(m_custChecked_4);
            m_lstCustomChecked.Add(m_custChecked_5);
            m_lstCustomChecked.Add(m_custChecked_6);

            m_lstCustomLabel.Add(m_custLabel_1);
            m_lstCustomLabel.Add(m_custLabel_2);
            m_lstCustomLabel.Add(m_custLabel_3);
            m_lstCustomLabel.Add(m_custLabel_4);
            m_lstCustomLabel.Add(m_custLabel_5);
            m_lstCustomLabel.Add(m_custLabel_6);

            m_lstPropSet.Add(m_propSet_1);
            m_lstPropSet.Add(m_propSet_2);
            m_lstPropSet.Add(m_propSet_3);
            m_lstPropSet.Add(m_propSet_4);
            m_lstPropSet.Add(m_propSet_5);
            m_lstPropSet.Add(m_propSet_6);

            m_lstCustomFormat.Add(m_custFormat_1);
            m_lstCustomFormat.Add(m_custFormat_2);
            m_lstCustomFormat.Add(m_custFormat_3);
            m_lstCustomFormat.Add(m_custFormat_4);
            m_lstCustomFormat.Add(m_custFormat_5);
            m_lstCustomFormat.Add(m_custFormat_6);

            m_lstCustomColor.Add(m_custColor1);
            m_lstCustomColor.Add(m_custColor2);
            m_lstCustomColor.Add(m_custColor3);
            m_lstCustomColor.Add(m_custColor4);
            m_lstCustomColor.Add(m_custColor5);
            m_lstCustomColor.Add(m_custColor6);

            m_lstCustomShape.Add(m_custShape1);
            m_lstCustomShape.Add(m_custShape2);
            m_lstCustomShape.Add(m_custShape3);
            m_lstCustomShape.Add(m_custShape4);
            m_lstCustomShape.Add(m_custShape5);
            m_lstCustomShape.Add(m_custShape6);
        }

        /// <summary>
        /// Formats 0.1 in the current culture and strips the digits, leaving only the separator:
        /// "0.1" gives "." and "0,1" gives ",".
        /// </summary>
        private string GetSystemDecimalSymbol()
        {
            return (0.1).ToString().Replace("0", String.Empty).Replace("1", String.Empty);
        }

        /// <summary>
        /// Parses the six customglobaldatapropsetN strings, written by SaveGlobalStreamsData in the
        /// form "1 | Custom1 | PS1 | %.2f | 3 | 8", into the slot holders. It then snapshots the
        /// holders into the _old lists for IsChanged. Any exception ends the method silently,
        /// leaving the holders as far as they had got and the snapshot untaken.
        /// </summary>
        private void GetUserDefinedGlobalStreamsData(CxsCase currCase)
        {
            try
            {
                // One batch of six requests for slots 1..6 in order, so values[k] belongs to slot
                // k+1.
                CxsBatchRequest[] requests = new CxsBatchRequest[6];
                for (int i = 0; i < 6; i++)
                {
                    requests[i] = new CxsBatchRequest("Top.appModelV8.Settings.customglobaldatapropset" + (i + 1), "value");
                }
                object[] values = currCase.BatchGet(requests);
                // Any result other than exactly six values skips parsing, and every slot keeps its
                // defaults, which are still snapshotted below.
                if (values != null && values.Length == 6)
                {
                    for (int i = 1; i <= 6; i++)
                    {
                        string value = values[i - 1] as string;
                        if (!String.IsNullOrEmpty(value))
                        {
                            // Splitting on '|' keeps the spaces around each bar: "1 ", " Custom1
                            // ", " PS1 ", " %.2f ", " 3 ", " 8". A label or prop set that contains
                            // '|' gives more than six parts, and that whole slot is skipped.
                            string[] values1 = value.Split(new char[] { '|' });
                            if (values1 != null && values1.Length == 6)
                            {
                                // The first field must be one character plus a space: "1 " checks
                                // the slot, and any other character unchecks it.
                                if (!String.IsNullOrEmpty(values1[0]) && values1[0].Length == 2 && values1[0].EndsWith(" ", StringComparison.Ordinal))
                                {
                                    bool isChecked = values1[0].Substring(0, 1) == "1";
                                    m_lstCustomChecked[i - 1].value = isChecked ? 1 : 0;
                                }

                                // The middle fields need a space on each side and more than two
                                // characters in all. The padding is removed, and "*" stands for no
                                // value, which is stored as null.
                                if (!String.IsNullOrEmpty(values1[1]) && values1[1].Length > 2 && values1[1].EndsWith(" ", StringComparison.Ordinal) && values1[1].StartsWith(" ", StringComparison.Ordinal))
                                {
                                    // " Custom1 " becomes Custom1. A field of exactly two spaces
                                    // fails the length test, and the default label stays.
                                    string label = values1[1].Substring(1, values1[1].Length - 2);
                                    m_lstCustomLabel[i - 1].value = label == "*" ? null : label;
                                }

                                if (!String.IsNullOrEmpty(values1[2]) && values1[2].Length > 2 && values1[2].EndsWith(" ", StringComparison.Ordinal) && values1[2].StartsWith(" ", StringComparison.Ordinal))
                                {
                                    string propSet = values1[2].Substring(1, values1[2].Length - 2);
                                    m_lstPropSet[i - 1].value = propSet == "*" ? null : propSet;
                                }

                                if (!String.IsNullOrEmpty(values1[3]) && values1[3].Length > 2 && values1[3].EndsWith(" ", StringComparison.Ordinal) && values1[3].StartsWith(" ", StringComparison.Ordinal))
                                {
                                    string format = values1[3].Substring(1, values1[3].Length - 2);
                                    // The stored format uses '.'; it is shown with the local
                                    // symbol, as the global formats are.
                                    if (!String.IsNullOrEmpty(format)) format = format.Replace(".", GetSystemDecimalSymbol());
                                    m_lstCustomFormat[i - 1].value = format == "*" ? null : format;
                                }

                                if (!String.IsNullOrEmpty(values1[4]) && values1[4].Length > 2 && values1[4].EndsWith(" ", StringComparison.Ordinal) && values1[4].StartsWith(" ", StringComparison.Ordinal))
                                {
                                    // A colour field of " 3 " yields "3", which maps to Teal, the
                                    // fourth entry of _colors.
                                    string color = values1[4].Substring(1, values1[4].Length - 2);
                                    int colorInd = -1;
                                    // "-1" means no colour: colorInd stays -1, the lookup fails
                                    // and the slot gets null.
                                    if (string.CompareOrdinal(color, "-1") != 0)
                                    {                                    
                                        // A field that fails to parse leaves colorInd at 0, so it
                                        // maps to the first colour rather than to none. A number
                                        // outside 0..15 gives no colour, like "-1".
                                        Int32.TryParse(color, out colorInd);
                                    }
                                    m_lstCustomColor[i - 1].value = m_dicColorsIntToString.TryGetValue(colorInd, out string colorName) ? colorName : null;
                                }

                                // The shape is the last field, so it has only a leading space. A
                                // number outside 6..11 gives no shape, like "-1".
                                if (!String.IsNullOrEmpty(values1[5]) && values1[5].Length >= 2 && values1[5].StartsWith(" ", StringComparison.Ordinal))
                                {
                                    // Everything after the leading space is parsed: " 8" gives 8,
                                    // which maps to the third outline because shape numbers start
                                    // at 6.
                                    string shape = values1[5].Substring(1);
                                    int shapeInd = -1;
                                    if (string.CompareOrdinal(shape, "-1") != 0)
                                    {
                                        Int32.TryParse(shape, out shapeInd);
                                    }
                                    m_lstCustomShape[i - 1].value = m_dicShapesIntToString.TryGetValue(shapeInd, out string shapeName) ? shapeName : null;
                                }
                            }
                        }
                    }

                }

                // The snapshot is taken after parsing. A slot whose fields were skipped is
                // snapshotted with its defaults, so IsChanged measures edits against what the
                // dialog showed on opening.
                _oldLstCustomChecked.AddRange(m_lstCustomChecked.Select(temp => temp.value));
                _oldLstCustomLabel.AddRange(m_lstCustomLabel.Select(temp => temp.value));
                _oldLstPropSet.AddRange(m_lstPropSet.Select(temp => temp.value));
                _oldLstCustomFormat.AddRange(m_lstCustomFormat.Select(temp => temp.value));
                _oldLstCustomColor.AddRange(m_lstCustomColor.Select(temp => temp.value));
                _oldLstCustomShape.AddRange(m_lstCustomShape.Select(temp => temp.value));
            }
            catch
            { }
        }

        #region helper methods
        /// <summary>
        /// Reads a string setting. Any exception, including the cast failing on a non-string
        /// result, gives "", while a null result passes through as null.
        /// </summary>
        private string GetStringValue(CxsCase currentCase, string s)
        {
            try
            {
                return (string)currentCase.BatchGet(s, "value");
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Values 983041..983045 are shifted down to 0..4, so 983043 gives 2. Anything then outside
        /// 0..4, including 983040 and 983046, becomes 0.
        /// </summary>
        private int clipStyle(int style)
        {
            if (style > 983040 && style < 983046) style -= 983041;
            if (style < 0 || style > 4) style = 0;
            return style;
        }

        /// <summary>
        /// Keeps a 0-based width in 0..4; any other value becomes 0.
        /// </summary>
        private int clipWidth(int width)
        {
            if (width < 0 || width > 4) width = 0;
            return width;
        }

        /// <summary>
        /// Copies the shared line editor into the holders of the given line type, passing each
        /// editor holder's changed flag along so that SaveValues sees the edit. Types 3 and 4 have
        /// no terminator, so none is copied for them. A number outside 0..4 copies nothing.
        /// </summary>
        private void UpdateLineTypes(int linetype)
        {
            switch (linetype)
            {
                case 0:
                    m_materialColor.SetValue(LineColor, m_lineColor.changed);
                    m_materialStyle.SetValue(LINESTYLE, m_lineStyle.changed);
                    m_materialWidth.SetValue(LINEWIDTH, m_lineWidth.changed);

                    m_materialTermid.SetValue(TERMINATORTEXT, m_lineTerminator.changed);
                    break;
                case 1:
                    m_heatColor.SetValue(LineColor, m_lineColor.changed);
                    m_heatStyle.SetValue(LINESTYLE, m_lineStyle.changed);
                    m_heatWidth.SetValue(LINEWIDTH, m_lineWidth.changed);

                    m_heatTermid.SetValue(TERMINATORTEXT, m_lineTerminator.changed);
                    break;
                case 2:
                    m_workColor.SetValue(LineColor, m_lineColor.changed);
                    m_workStyle.SetValue(LINESTYLE, m_lineStyle.changed);
                    m_workWidth.SetValue(LINEWIDTH, m_lineWidth.changed);

                    m_workTermid.SetValue(TERMINATORTEXT, m_lineTerminator.changed);
                    break;
                case 3:
                    m_connectionsColor.SetValue(LineColor, m_lineColor.changed);
                    m_connectionsStyle.SetValue(LINESTYLE, m_lineStyle.changed);
                    m_connectionsWidth.SetValue(LINEWIDTH, m_lineWidth.changed);
                    break;
                case 4:
                    m_measurementsColor.SetValue(LineColor, m_lineColor.changed);
                    m_measurementsStyle.SetValue(LINESTYLE, m_lineStyle.changed);
                    m_measurementsWidth.SetValue(LINEWIDTH, m_lineWidth.changed);
                    break;
            }
        }

        /// <summary>
        /// The reverse of UpdateLineTypes: loads the given type's values and changed flags into the
        /// shared editor and sets whether the terminator field is enabled.
        /// </summary>
        private void AssignLineTypes(int linetype)
        {
            switch (linetype)
            {
                case 0:
                    m_lineColor.SetValue(m_materialColor.value, m_materialColor.changed);
                    m_lineStyle.SetValue(m_materialStyle.value, m_materialStyle.changed);
                    m_lineWidth.SetValue(m_materialWidth.value, m_materialWidth.changed);
                    m_terminatorEnabled = true;
                    m_lineTerminator.SetValue(m_materialTermid.value, m_materialTermid.changed);
                    break;
                case 1:
                    m_lineColor.SetValue(m_heatColor.value, m_heatColor.changed);
                    m_lineStyle.SetValue(m_heatStyle.value, m_heatStyle.changed);
                    m_lineWidth.SetValue(m_heatWidth.value, m_heatWidth.changed);
                    m_terminatorEnabled = true;
                    m_lineTerminator.SetValue(m_heatTermid.value, m_heatTermid.changed);
                    break;
                case 2:
                    m_lineColor.SetValue(m_workColor.value, m_workColor.changed);
                    m_lineStyle.SetValue(m_workStyle.value, m_workStyle.changed);
                    m_lineWidth.SetValue(m_workWidth.value, m_workWidth.changed);
                    m_terminatorEnabled = true;
                    m_lineTerminator.SetValue(m_workTermid.value, m_workTermid.changed);
                    break;
                case 3:
                    m_lineColor.SetValue(m_connectionsColor.value, m_connectionsColor.changed);
                    m_lineStyle.SetValue(m_connectionsStyle.value, m_connectionsStyle.changed);
                    m_lineWidth.SetValue(m_connectionsWidth.value, m_connectionsWidth.changed);
                    // Connections and measurements have no terminator: the field is disabled and
                    // its value cleared directly rather than through SetValue. UpdateLineTypes
                    // never copies a terminator back for these types.
                    m_terminatorEnabled = false;
                    m_lineTerminator.value = null;
                    break;
                case 4:
                    m_lineColor.SetValue(m_measurementsColor.value, m_measurementsColor.changed);
                    m_lineStyle.SetValue(m_measurementsStyle.value, m_measurementsStyle.changed);
                    m_lineWidth.SetValue(m_measurementsWidth.value, m_measurementsWidth.changed);
                    m_terminatorEnabled = false;
                    m_lineTerminator.value = null;
                    break;
            }
        }

        /// <summary>
        /// Checks a block or stream prefix. Null or empty passes. Otherwise the first character
        /// must be a letter or digit, every character must be a letter, digit or one of $ , : + -,
        /// and none may lie above 127. On failure it shows an error box naming the value and
        /// returns false. "B-1" passes and "-B" fails on its first character.
        /// </summary>
        private bool IsValidName(String newValue)
        {
            bool isValid = true;
            if (newValue != null && newValue.Length > 0)
            {
                if (!Char.IsLetterOrDigit(newValue[0]))
                {
                    isValid = false;
                }
                else
                {
                    // Validator
                    foreach (char element in newValue)
                    {
                        // Every character is checked even after a failure, so one message covers
                        // the whole value.
                        if (!(Char.IsLetterOrDigit(element) || (element == '$') || (element == ',') || (element == ':') || (element == '+') || (element == '-')))
                        {
                            isValid = false;
                        }
                    }

                    if (!(string.IsNullOrEmpty(newValue)))
                    {
                        // Char.IsLetterOrDigit accepts non-ASCII letters such as accented ones, so
                        // this second test rejects any character above 127.
                        if (Regex.IsMatch(newValue, @"[^\u0000-\u007F]"))
                        {
                            isValid = false;
                        }
                    }
                }
            }

            if (!isValid)
            {
                var result = MMMessageBox.Show(string.Format(ApwnResources.NotValidID, newValue), ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
            }
            return isValid;
        }

        /// <summary>
        /// Checks a C-style numeric format and returns it untrimmed, or returns null after showing
        /// an error box. A bare %e, %E, %f, %g or %G passes. Otherwise the trimmed text must start
        /// with %, end in e, E, f, g or G, and the part between must parse as a number from -20 to
        /// 20.
        /// </summary>
        private String OKFormat(string format)
        {
            String retval = null;
            if (format != null)
            {
                String temptrim = format.Trim();
                if (!string.IsNullOrWhiteSpace(temptrim) && temptrim.StartsWith("%"))
                {
                    // Only f is matched case-sensitively, so %F fails both this test and the next.
                    if (temptrim.Equals("%e", StringComparison.CurrentCultureIgnoreCase) ||
                        temptrim.Equals("%f") ||
                        temptrim.Equals("%g", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return format;
                    }
                    else if (temptrim.EndsWith("e", StringComparison.CurrentCultureIgnoreCase) ||
                        temptrim.EndsWith("f") ||
                        temptrim.EndsWith("g", StringComparison.CurrentCultureIgnoreCase))
                    {
                        try
                        {
                            double number = System.Convert.ToDouble(temptrim.Substring(1, temptrim.Length - 2));
                            if (number <= 20 && number >= -20)
                            {
                                retval = format;
                            }
                        }
                        catch { }
                    }
                }
            }
            // A null format also reaches this message, shown with an empty value.
            if (retval == null)
            {
                var result = MMMessageBox.Show(string.Format(ApwnResources.NotValidFormat, format), ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
            }
            return retval;
        }
        #endregion

        #region COMMANDS

        #region CommandLabelFont

        DelegateCommand<object> _commandLabelFont;

        public ICommand CommandLabelFont
        {
            get
            {
                if (_commandLabelFont == null)
                {
                    _commandLabelFont = new DelegateCommand<object>(ExecuteCommandLabelFont);
                }
                return _commandLabelFont;
            }
        }

        /// <summary>
        /// Opens the Windows Forms font dialog on the current label font. Any result other than
        /// Cancel stores the chosen font through LABELFONT, which marks it changed and notifies the
        /// view.
        /// </summary>
        private void ExecuteCommandLabelFont(object arg)
        {
            System.Windows.Forms.FontDialog fdlg = new System.Windows.Forms.FontDialog();
            fdlg.Font = FontConverter.GetFont(LABELFONT);
            fdlg.ShowEffects = false;
            fdlg.AllowScriptChange = true;
            if (fdlg.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                LABELFONT = FontConverter.GetFontString(fdlg.Font);
            }
        }
        #endregion
        #endregion
        #region properties

        public ObservableCollection<string> PropSets
        {
            get { return m_propSets; }
        }

        /// <summary>
        /// Set while SetPropSet inserts a new name into m_propSets. Setter calls that arrive during
        /// the insert only re-announce their property later and are not treated as a choice.
        /// </summary>
        private bool _suppressChange;

        /// <summary>
        /// Handles a change in one prop set drop-down. Picking New opens
        /// SearchPhysicalPropertiesDialog: on OK the created name is inserted into PropSets at its
        /// place in the case's refreshed list, stored in the slot and announced, and UpdateDisplay
        /// runs; on cancel the old value is put back and announced later. Any other value is stored
        /// and Changed set. propset is the holder's value field, passed by ref so this writes it
        /// directly.
        /// </summary>
        private void SetPropSet(string value, ref string propset, string name, string oldValue)
        {
            if (_suppressChange)
            {
                // Deferred with BeginInvoke so the view re-reads the property after the current
                // binding update has finished.
                Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate()
                {
                    OnPropertyChanged(name);
                }, null);
            }
            else
            {
                if (value == ApwDlgRes.New)
                {
                    // Owner is the window that holds this view model's View, so the search dialog
                    // opens over the flowsheet dialog.
                    var vw = new SearchPhysicalPropertiesDialog { Owner = System.Windows.Window.GetWindow(this.View as System.Windows.DependencyObject) };
                    bool? bRes = vw.ShowDialog();

                    if (bRes.HasValue && bRes.Value)
                    {
                        _suppressChange = true;

                        // Re-reads the case's prop set names, which now include the one the search
                        // dialog created.
                        var propsets = CxsConverter.ValueToStringCollection(UnityContainer.Resolve<CxsCase>().BatchGet("Top.appModelV8.Properties.Prop-Sets", "child_ids"));
                        if (propsets != null)
                        {
                            // With PropSets [A, C, New] and a refreshed list [A, B, C], B is
                            // inserted at 1, giving [A, B, C, New].
                            m_propSets.Insert(propsets.IndexOf(vw.PropSetName), vw.PropSetName);
                        }

                        _suppressChange = false;

                        // Written after the insert, so the drop-down's value is a name that is
                        // already in PropSets.
                        propset = vw.PropSetName;
                        Changed = true;
                        OnPropertyChanged(name);
                        UpdateDisplay(null);
                    }
                    else
                    {
                        // Cancel restores the value held before the setter's SetValue call.
                        propset = oldValue;
                        Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate()
                        {
                            OnPropertyChanged(name);
                        }, null);
                    }
                }
                else
                {
                    propset = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// The setter first stores the value with SetValue(value, true), marking the holder
        /// changed, and then lets SetPropSet set the final value: the created name, the old value,
        /// or the value itself.
        /// </summary>
        public String PropSet1
        {
            get { return this.m_propSet_1.value; }
            set
            {
                if (value != this.m_propSet_1.value)
                {
                    string oldValue = m_propSet_1.value;
                    m_propSet_1.SetValue(value, true);
                    SetPropSet(value, ref this.m_propSet_1.value, "PropSet1", oldValue);
                }
            }
        }

        public String PropSet2
        {
            get { return this.m_propSet_2.value; }
            set
            {
                if (value != this.m_propSet_2.value)
                {
                    string oldValue = m_propSet_2.value;
                    m_propSet_2.SetValue(value, true);
                    SetPropSet(value, ref this.m_propSet_2.value, "PropSet2", oldValue);
                }
            }
        }

        public String PropSet3
        {
            get { return this.m_propSet_3.value; }
            set
            {
                if (value != this.m_propSet_3.value)
                {
                    string oldValue = m_propSet_3.value;
                    m_propSet_3.SetValue(value, true);
                    SetPropSet(value, ref this.m_propSet_3.value, "PropSet3", oldValue);
                }
            }
        }
        public String PropSet4
        {
            get { return this.m_propSet_4.value; }
            set
            {
                if (value != this.m_propSet_4.value)
                {
                    string oldValue = m_propSet_4.value;
                    m_propSet_4.SetValue(value, true);
                    SetPropSet(value, ref this.m_propSet_4.value, "PropSet4", oldValue);
                }
            }
        }
        public String PropSet5
        {
            get { return this.m_propSet_5.value; }
            set
            {
                if (value != this.m_propSet_5.value)
                {
                    string oldValue = m_propSet_5.value;
                    m_propSet_5.SetValue(value, true);
                    SetPropSet(value, ref this.m_propSet_5.value, "PropSet5", oldValue);
                }
            }
        }
        public String PropSet6
        {
            get { return this.m_propSet_6.value; }
            set
            {
                if (value != this.m_propSet_6.value)
                {
                    string oldValue = m_propSet_6.value;
                    m_propSet_6.SetValue(value, true);
                    SetPropSet(value, ref this.m_propSet_6.value, "PropSet6", oldValue);
                }
            }
        }

        //custom formats
        public String CustFormat1
        {
            get { return this.m_custFormat_1.value; }
            set
            {
                // A format that fails OKFormat is not stored, and the slot keeps its previous
                // format.
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    this.m_custFormat_1.SetValue(toValue, true);
                    Changed = true;
                }
            }
        }

        public String CustFormat2
        {
            get { return this.m_custFormat_2.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    this.m_custFormat_2.SetValue(toValue, true);
                    Changed = true;
                }
            }
        }

        public String CustFormat3
        {
            get { return this.m_custFormat_3.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    this.m_custFormat_3.SetValue(toValue, true);
                    Changed = true;
                }
            }
        }
        public String CustFormat4
        {
            get { return this.m_custFormat_4.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    this.m_custFormat_4.SetValue(toValue, true);
                    Changed = true;
                }
            }
        }
        public String CustFormat5
        {
            get { return this.m_custFormat_5.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    this.m_custFormat_5.SetValue(toValue, true);
                    Changed = true;
                }
            }
        }
        public String CustFormat6
        {
            get { return this.m_custFormat_6.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    this.m_custFormat_6.SetValue(toValue, true);
                    Changed = true;
                }
            }
        }

        //custom checked options
        public bool CustChecked1
        {
            get { return this.m_custChecked_1.value == 1; }
            set
            {
                // Compared as 1 or 0, so setting the same state again leaves the holder and
                // Changed untouched.
                if ((value ? 1 : 0) != m_custChecked_1.value)
                {
                    this.m_custChecked_1.SetValue((value) ? 1 : 0, true);
                    Changed = true;
                }
            }
        }

        public bool CustChecked2
        {
            get { return this.m_custChecked_2.value == 1; }
            set
            {
                if ((value ? 1 : 0) != m_custChecked_2.value)
                {
                    this.m_custChecked_2.SetValue((value) ? 1 : 0, true);
                    Changed = true;
                }
            }
        }

        public bool CustChecked3
        {
            get { return this.m_custChecked_3.value == 1; }
            set
            {
                if ((value ? 1 : 0) != m_custChecked_3.value)
                {
                    this.m_custChecked_3.SetValue((value) ? 1 : 0, true);
                    Changed = true;
                }
            }
        }
        public bool CustChecked4
        {
            get { return this.m_custChecked_4.value == 1; }
            set
            {
                if ((value ? 1 : 0) != m_custChecked_4.value)
                {
                    this.m_custChecked_4.SetValue((value) ? 1 : 0, true);
                    Changed = true;
                }
            }
        }
        public bool CustChecked5
        {
            get { return this.m_custChecked_5.value == 1; }
            set
            {
                if ((value ? 1 : 0) != m_custChecked_5.value)
                {
                    this.m_custChecked_5.SetValue((value) ? 1 : 0, true);
                    Changed = true;
                }
            }
        }

        public bool CustChecked6
        {
            get { return this.m_custChecked_6.value == 1; }
            set
            {
                if ((value ? 1 : 0) != m_custChecked_6.value)
                {
                    this.m_custChecked_6.SetValue((value) ? 1 : 0, true);
                    Changed = true;
                }
            }
        }

        //custom labels
        public String CustLabel1
        {
            get { return m_custLabel_1.value; }
            set
            {
                // Only a different value marks the slot changed. Whether the solver reruns on save
                // is decided by IsChanged, not by this flag.
                if (value != m_custLabel_1.value)
                {
                    m_custLabel_1.SetValue(value, true);
                    Changed = true;
                }
            }
        }
        public String CustLabel2
        {
            get { return m_custLabel_2.value; }
            set
            {
                if (value != m_custLabel_2.value)
                {
                    m_custLabel_2.SetValue(value, true);
                    Changed = true;
                }
            }
        }
        public String CustLabel3
        {
            get { return m_custLabel_3.value; }
            set
            {
                if (value != m_custLabel_3.value)
                {
                    m_custLabel_3.SetValue(value, true);
                    Changed = true;
                }
            }
        }
        public String CustLabel4
        {
            get { return m_custLabel_4.value; }
            set
            {
                if (value != m_custLabel_4.value)
                {
                    m_custLabel_4.SetValue(value, true);
                    Changed = true;
                }
            }
        }
        public String CustLabel5
        {
            get { return m_custLabel_5.value; }
            set
            {
                if (value != m_custLabel_5.value)
                {
                    m_custLabel_5.SetValue(value, true);
                    Changed = true;
                }
            }
        }
        public String CustLabel6
        {
            get { return m_custLabel_6.value; }
            set
            {
                if (value != m_custLabel_6.value)
                {
                    m_custLabel_6.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Holds a colour name from Colors, or null. SaveGlobalStreamsData looks the name up in the
        /// colour map to get its number.
        /// </summary>
        public String CustomColor1
        {
            get { return m_custColor1.value; }
            set
            {
                if (value != m_custColor1.value)
                {
                    m_custColor1.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        public String CustomColor2
        {
            get { return m_custColor2.value; }
            set
            {
                if (value != m_custColor2.value)
                {
                    m_custColor2.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        public String CustomColor3
        {
            get { return m_custColor3.value; }
            set
            {
                if (value != m_custColor3.value)
                {
                    m_custColor3.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        public String CustomColor4
        {
            get { return m_custColor4.value; }
            set
            {
                if (value != m_custColor4.value)
                {
                    m_custColor4.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        public String CustomColor5
        {
            get { return m_custColor5.value; }
            set
            {
                if (value != m_custColor5.value)
                {
                    m_custColor5.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        public String CustomColor6
        {
            get { return m_custColor6.value; }
            set
            {
                if (value != m_custColor6.value)
                {
                    m_custColor6.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Holds one of the Points outlines, or null. The string is the map key that
        /// SaveGlobalStreamsData turns into a number from 6 to 11.
        /// </summary>
        public String CustomShape1
        {
            get { return m_custShape1.value; }
            set
            {
                if (value != m_custShape1.value)
                {
                    m_custShape1.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        public String CustomShape2
        {
            get { return m_custShape2.value; }
            set
            {
                if (value != m_custShape2.value)
                {
                    m_custShape2.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        public String CustomShape3
        {
            get { return m_custShape3.value; }
            set
            {
                if (value != m_custShape3.value)
                {
                    m_custShape3.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        public String CustomShape4
        {
            get { return m_custShape4.value; }
            set
            {
                if (value != m_custShape4.value)
                {
                    m_custShape4.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        public String CustomShape5
        {
            get { return m_custShape5.value; }
            set
            {
                if (value != m_custShape5.value)
                {
                    m_custShape5.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        public String CustomShape6
        {
            get { return m_custShape6.value; }
            set
            {
                if (value != m_custShape6.value)
                {
                    m_custShape6.SetValue(value, true);
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Null when the constructor skipped the case reads.
        /// </summary>
        public Collection<string> UNITSETS
        {
            get
            {
                return m_unitsSet_oplist;
            }
        }

        /// <summary>
        /// SetValue(value, true) runs even for the current index, so choosing the same set again
        /// still marks it. SaveValues writes the index only when it is in range.
        /// </summary>
        public int UNITSET
        {
            get { return m_unitsSetIndex.value; }
            set
            {
                m_unitsSetIndex.SetValue(value, true);
                Changed = true;
            }

        }
        /// <summary>
        /// The display toggles are stored as read from the case and written back as set, with no
        /// range check.
        /// </summary>
        public int DISPLAYCALCS
        {
            get { return m_displayCalcs.value; }
            set
            {
                m_displayCalcs.SetValue(value, true);
                Changed = true;
            }
        }
        public int DISPLAYTRANS
        {
            get { return m_displayTransfers.value; }
            set
            {
                m_displayTransfers.SetValue(value, true);
                Changed = true;
            }
        }
        public int DISPLAYMEAS
        {
            get { return m_displayMeas.value; }
            set
            {
                m_displayMeas.SetValue(value, true);
                Changed = true;
            }
        }
        public int DISPLAYDS
        {
            get { return m_displayDesignSpecs.value; }
            set
            {
                m_displayDesignSpecs.SetValue(value, true);
                Changed = true;
            }
        }
        public int DISPLAYCALCCONS
        {
            get { return m_displayCalcCons.value; }
            set
            {
                m_displayCalcCons.SetValue(value, true);
                Changed = true;
            }
        }
        public int DISPLAYMEASCONS
        {
            get { return m_displayMeasCons.value; }
            set
            {
                m_displayMeasCons.SetValue(value, true);
                Changed = true;
            }
        }
        public int DISPLAYOTHERCONS
        {
            get { return m_displayOtherCons.value; }
            set
            {
                m_displayOtherCons.SetValue(value, true);
                Changed = true;
            }
        }

        public int UNITOPERATIONSQW  // equiv to GLOBALQW
        {
            get { return m_unitOperationsQW.value; }
            set
            {
                m_unitOperationsQW.SetValue(value, true);
                Changed = true;
            }
        }

        public String UNITOPERATIONSQWFORMAT
        {
            get { return m_unitOperationsQWFormat.value; }
            set
            {
                // An invalid format leaves the holder unchanged.
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    m_unitOperationsQWFormat.SetValue(toValue, true);
                    Changed = true;
                }
                else
                {
                    // The notification makes the bound field re-read the property and show the
                    // stored format again instead of the rejected text.
                    OnPropertyChanged("UNITOPERATIONSQWFORMAT");
                    return;
                }
            }
        }

        public int STREAMTEMP
        {
            get { return m_streamTemp.value; }
            set
            {
                m_streamTemp.SetValue(value, true);
                Changed = true;
            }
        }

        public String STREAMTEMPFORMAT
        {
            get { return m_streamTempFormat.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    m_streamTempFormat.SetValue(toValue, true);
                    Changed = true;
                }
                else
                {
                    OnPropertyChanged("STREAMTEMPFORMAT");
                    return;
                }
            }
        }
        public int STREAMPRES
        {
            get { return m_streamPres.value; }
            set
            {
                m_streamPres.SetValue(value, true);
                Changed = true;
            }
        }

        public string STREAMPRESFORMAT
        {
            get { return m_streamPresFormat.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    m_streamPresFormat.SetValue(toValue, true);
                    Changed = true;
                }
                else
                {
                    OnPropertyChanged("STREAMPRESFORMAT");
                    return;
                }
            }
        }

        public int STREAMVFRAC
        {
            get { return m_streamVfrac.value; }
            set
            {
                m_streamVfrac.SetValue(value, true);
                Changed = true;
            }
        }

        public String STREAMVFRACFORMAT
        {
            get { return m_streamVfracFormat.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    m_streamVfracFormat.SetValue(toValue, true);
                    Changed = true;
                }
                else
                {
                    OnPropertyChanged("STREAMVFRACFORMAT");
                    return;
                }
            }
        }

        public int STREAMQW
        {
            get { return m_streamQW.value; }
            set
            {
                m_streamQW.SetValue(value, true);
                Changed = true;
            }
        }

        public String STREAMQWFORMAT
        {
            get { return m_streamQWFormat.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    m_streamQWFormat.SetValue(toValue, true);
                    Changed = true;
                }
                else
                {
                    OnPropertyChanged("STREAMQWFORMAT");
                    return;
                }
            }
        }

        public int STREAMMOLEFLOW
        {
            get { return m_streamMoleFlow.value; }
            set
            {
                m_streamMoleFlow.SetValue(value, true);
                Changed = true;
            }
        }
        public String STREAMMOLEFLOWFORMAT
        {
            get { return m_streamMoleFlowFormat.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    m_streamMoleFlowFormat.SetValue(toValue, true);
                    Changed = true;
                }
                else
                {
                    OnPropertyChanged("STREAMMOLEFLOWFORMAT");
                    return;
                }
            }
        }
        public int STREAMMASSFLOW
        {
            get { return m_streamMassFlow.value; }
            set
            {
                m_streamMassFlow.SetValue(value, true);
                Changed = true;
            }
        }
        public String STREAMMASSFLOWFORMAT
        {
            get { return m_streamMassFlowFormat.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    m_streamMassFlowFormat.SetValue(toValue, true);
                    Changed = true;
                }
                else
                {
                    OnPropertyChanged("STREAMMASSFLOWFORMAT");
                    return;
                }
            }
        }
        public int STREAMVOLFLOW
        {
            get { return m_streamVolFlow.value; }
            set
            {
                m_streamVolFlow.SetValue(value, true);
                Changed = true;
            }
        }
        public String STREAMVOLFLOWFORMAT
        {
            get { return m_streamVolFlowFormat.value; }
            set
            {
                String toValue = OKFormat(value);
                if (toValue != null)
                {
                    m_streamVolFlowFormat.SetValue(toValue, true);
                    Changed = true;
                }
                else
                {
                    OnPropertyChanged("STREAMVOLFLOWFORMAT");
                    return;
                }
            }
        }
        public int GLOBALSHOWCALCERROR
        {
            get { return m_globalShowCalcError.value; }
            set
            {
                m_globalShowCalcError.SetValue(value, true);
                Changed = true;
            }
        }
        public int GLOBALSHOWDISABLED
        {
            get { return m_globalShowDisabled.value; }
            set
            {
                m_globalShowDisabled.SetValue(value, true);
                Changed = true;
            }
        }
        public int GLOBALSHOWCALCWARNING
        {
            get { return m_globalShowCalcWarning.value; }
            set
            {
                m_globalShowCalcWarning.SetValue(value, true);
                Changed = true;
            }
        }
        public int AUTOBLOCKID
        {
            get { return m_autoBlockId.value; }
            set
            {
                m_autoBlockId.SetValue(value, true);
                Changed = true;
                // Raises its own notification, which most setters here do not.
                OnPropertyChanged("AUTOBLOCKID");
            }
        }
        public int SHOWBLOCKID
        {
            get { return m_showBlockId.value; }
            set
            {
                m_showBlockId.SetValue(value, true);
                Changed = true;
            }
        }

        public String BLOCKPREFIX
        {
            get { return m_blockPrefix.value; }
            set
            {
                // A prefix that fails IsValidName is not stored, and the user has already seen the
                // error box.
                if (IsValidName(value))
                {
                    m_blockPrefix.SetValue(value, true);
                    Changed = true;
                }
                else
                {

                    // Makes the bound field show the stored prefix again.
                    OnPropertyChanged("BLOCKPREFIX");
                    return;
                }
            }
        }
        public int AUTOSTREAMID
        {
            get { return m_autoStreamId.value; }
            set
            {
                m_autoStreamId.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("AUTOSTREAMID");
            }
        }
        public int SHOWSTREAMID
        {
            get { return m_showStreamId.value; }
            set
            {
                m_showStreamId.SetValue(value, true);
                Changed = true;
            }
        }
        public String STREAMPREFIX
        {
            get { return m_streamPrefix.value; }
            set
            {
                if (IsValidName(value))
                {
                    m_streamPrefix.SetValue(value, true);
                    Changed = true;
                    // Notifies on success as well as on failure.
                    OnPropertyChanged("STREAMPREFIX");
                }
                else
                {
                    OnPropertyChanged("STREAMPREFIX");
                    return;
                }
            }
        }
        /// <summary>
        /// Holds the font as the string FontConverter produces; ExecuteCommandLabelFont sets it
        /// through this property.
        /// </summary>
        public String LABELFONT
        {
            get { return m_labelFont.value; }
            set
            {
                m_labelFont.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("LABELFONT");
            }
        }
        public int AUTOPLACEMENT
        {
            get { return 1; }
            set
            {
            }
        }
        public double LABELSCALE
        {
            get { return m_labelScale.value; }
            set
            {
                m_labelScale.SetValue(value, true);
                Changed = true;
            }
        }
        public double PLACEMENT
        {
            get { return m_placement.value; }
            set
            {
                m_placement.SetValue(value, true);
                Changed = true;
            }
        }

        /// <summary>
        /// COLOR, STYLE, WIDTH and TERMID are second names for the same line-editor holders as
        /// LineColor, LINESTYLE, LINEWIDTH and TERMINATORTEXT.
        /// </summary>
        public int COLOR
        {
            get { return m_lineColor.value; }
            set
            {
                m_lineColor.SetValue(value, true);
                Changed = true;
            }
        }
        public String TERMID
        {
            get { return m_lineTerminator.value; }
            set
            {
                m_lineTerminator.SetValue(value, true);
                Changed = true;
            }
        }
        public int STYLE
        {
            get { return m_lineStyle.value; }
            set
            {
                m_lineStyle.SetValue(value, true);
                Changed = true;
            }
        }
        public int WIDTH
        {
            get { return m_lineWidth.value; }
            set
            {
                m_lineWidth.SetValue(value, true);
                Changed = true;
            }
        }
        public int THREEDON
        {
            get { return m_3DOn.value; }
            set
            {
                m_3DOn.SetValue(value, true);
                Changed = true;
            }
        }
        public int SCALE
        {
            get { return m_scale.value; }
            set
            {
                m_scale.SetValue(value, true);
                Changed = true;
            }
        }
        public int SNAPTOGRID
        {
            get { return m_snapToGrid.value; }
            set
            {
                m_snapToGrid.SetValue(value, true);
                Changed = true;
            }
        }
        public int SHOWGRID
        {
            get { return m_showGrid.value; }
            set
            {
                m_showGrid.SetValue(value, true);
                Changed = true;
            }
        }
        public double ZOOMFACTOR
        {
            get { return m_zoomFactor.value; }
            set
            {
                m_zoomFactor.SetValue(value, true);
                Changed = true;
            }
        }
        public int SCROLLSTEP
        {
            get { return m_scrollStep.value; }
            set
            {
                m_scrollStep.SetValue(value, true);
                Changed = true;
            }
        }

        /// <summary>
        /// Switching type first saves the editor into the old type, then loads the new type, then
        /// announces the editor properties so the view refreshes. Editing the colour on heat (1)
        /// and switching to work (2) leaves the edit in the heat holder with its changed flag, and
        /// the editor shows work's values. Changed is not set here; the edits themselves set it.
        /// </summary>
        public int LINETYPE
        {
            get { return m_lineType.value; }
            set
            {
                UpdateLineTypes(m_lineType.value);
                m_lineType.SetValue(value, true);
                // Reads the holder back rather than using value, so the type loaded is the one
                // just stored.
                AssignLineTypes(m_lineType.value);

                OnPropertyChanged("LineColor");
                OnPropertyChanged("LINESTYLE");
                OnPropertyChanged("LINEWIDTH");
                OnPropertyChanged("TERMINATORENABLED");
                OnPropertyChanged("TERMINATORTEXT");
            }
        }

        public int LineColor
        {
            get { return m_lineColor.value; }
            set
            {
                m_lineColor.SetValue(value, true);
                Changed = true;
            }
        }

        public int LINESTYLE
        {
            get { return m_lineStyle.value; }
            set
            {
                m_lineStyle.SetValue(value, true);
                Changed = true;
            }
        }
        public int LINEWIDTH
        {
            get { return m_lineWidth.value; }
            set
            {
                m_lineWidth.SetValue(value, true);
                Changed = true;
            }
        }
        public String TERMINATORTEXT
        {
            get { return m_lineTerminator.value; }
            set
            {
                m_lineTerminator.SetValue(value, true);
                Changed = true;
            }
        }


        /// <summary>
        /// Set by AssignLineTypes: true for types 0..2 and false for 3 and 4. The setter raises no
        /// notification, so LINETYPE announces TERMINATORENABLED itself.
        /// </summary>
        private bool m_terminatorEnabled;
        public bool TERMINATORENABLED
        {
            // The Line Terminator is enabled only for material, heat, and work streams
            get { return m_terminatorEnabled; }
            set { m_terminatorEnabled = value; }
        }

        public Collection<String> LINETYPEVALUES
        {
            get { return this.m_lineType_oplist; }
        }

        /// <summary>
        /// Null when the constructor skipped the case reads.
        /// </summary>
        public Collection<double> GRIDSIZES
        {
            get { return this.m_colGridSize; }
        }

        /// <summary>
        /// Index into GRIDSIZES; SaveValues writes the size at this index, not the index itself.
        /// </summary>
        public int GRIDSIZEINDEX
        {
            get { return m_iGridSizeIndex.value; }
            set
            {
                m_iGridSizeIndex.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("GRIDSIZEINDEX");
            }
        }
        /// <summary>
        /// Notifies only when set to true; setting it to false is silent.
        /// </summary>
        public bool Changed
        {
            get
            {
                return m_changed;
            }
            set
            {
                m_changed = value;
                if (m_changed)
                {
                    OnPropertyChanged("Changed");
                }
            }
        }
        #endregion

        #region MMViewModel members
        public String HelpFile
        {
            get
            {
                return "userguide1.chm";
            }
        }


        /// <summary>
        /// With the dialog view present, fails while any of the four numeric boxes has a null
        /// Value; without that view it passes.
        /// </summary>
        public bool ValidateRequiredValue()
        {
            bool retVal = true;
            FlowsheetDialog dlg = this.View as FlowsheetDialog;
            if (dlg != null)
            {
                retVal = dlg.txtBlockSpacingFactor.Value != null &&

                    dlg.txtLabelSizeScaleFactor.Value != null &&
                    dlg.txtZoomScaleFactor.Value != null &&
                    dlg.txtScrollStepSize.Value != null;
            }
            return retVal;
        }


        /// <summary>
        /// Writes edited settings back to the case. It returns true with nothing written when
        /// Changed is false, and false, with Changed still set, when CheckColorsAndShapes rejects
        /// the custom variables. Otherwise each holder is written only if its changed flag is set,
        /// with the load-time adjustments undone; events are then published and
        /// SaveGlobalStreamsData runs.
        /// </summary>
        public bool SaveValues()
        {
            if (!Changed) return true;
            if (!CheckColorsAndShapes()) return false;


            // Editor edits reach the per-type holders only on a type switch; this copies the edits
            // for the type on show so that they are saved too.
            UpdateLineTypes(m_lineType.value);

            CxsCase currCase = UnityContainer.Resolve<CxsCase>();
            if (m_unitOperationsQW.changed) currCase.BatchSet("Top.appModelV8.Settings.globalqw", "value", m_unitOperationsQW.GetValue());
            if (m_unitOperationsQWFormat.changed)
            {
                string temp = m_unitOperationsQWFormat.GetValue();
                // Turns the local decimal symbol back into '.', so %,2f becomes %.2f. An empty
                // format is not written.
                if (!String.IsNullOrEmpty(temp)) currCase.BatchSet("Top.appModelV8.Settings.qwformat", "value", temp.Replace(GetSystemDecimalSymbol(), "."));
            }

            if (m_streamTemp.changed) currCase.BatchSet("Top.appModelV8.Settings.globaltemp", "value", m_streamTemp.GetValue());
            if (m_streamTempFormat.changed)
            {
                string temp = m_streamTempFormat.GetValue();
                if (!String.IsNullOrEmpty(temp)) currCase.BatchSet("Top.appModelV8.Settings.tempformat", "value", temp.Replace(GetSystemDecimalSymbol(), "."));
            }

            if (m_streamPres.changed) currCase.BatchSet("Top.appModelV8.Settings.globalpres", "value", m_streamPres.GetValue());
            if (m_streamPresFormat.changed)
            {
                string temp = m_streamPresFormat.GetValue();
                if (!String.IsNullOrEmpty(temp)) currCase.BatchSet("Top.appModelV8.Settings.presformat", "value", temp.Replace(GetSystemDecimalSymbol(), "."));
            }

            if (m_streamVfrac.changed) currCase.BatchSet("Top.appModelV8.Settings.globalvfrac", "value", m_streamVfrac.GetValue());
            if (m_streamVfracFormat.changed)
            {
                string temp = m_streamVfracFormat.GetValue();
                if (!String.IsNullOrEmpty(temp)) currCase.BatchSet("Top.appModelV8.Settings.vfracformat", "value", temp.Replace(GetSystemDecimalSymbol(), "."));
            }

            if (m_streamQW.changed) currCase.BatchSet("Top.appModelV8.Settings.globalstrmqw", "value", m_streamQW.GetValue());
            if (m_streamQWFormat.changed)
            {
                string temp = m_streamQWFormat.GetValue();
                if (!String.IsNullOrEmpty(temp)) currCase.BatchSet("Top.appModelV8.Settings.strmqwformat", "value", temp.Replace(GetSystemDecimalSymbol(), "."));
            }

            if (m_streamMoleFlow.changed) currCase.BatchSet("Top.appModelV8.Settings.globalmflow", "value", m_streamMoleFlow.GetValue());
            if (m_streamMoleFlowFormat.changed)
            {
                string temp = m_streamMoleFlowFormat.GetValue();
                if (!String.IsNullOrEmpty(temp)) currCase.BatchSet("Top.appModelV8.Settings.mflowformat", "value", temp.Replace(GetSystemDecimalSymbol(), "."));
            }

            if (m_streamMassFlow.changed) currCase.BatchSet("Top.appModelV8.Settings.globalflow", "value", m_streamMassFlow.GetValue());
            if (m_streamMassFlowFormat.changed)
            {
                string temp = m_streamMassFlowFormat.GetValue();
                if (!String.IsNullOrEmpty(temp)) currCase.BatchSet("Top.appModelV8.Settings.flowformat", "value", temp.Replace(GetSystemDecimalSymbol(), "."));
            }

            if (m_streamVolFlow.changed) currCase.BatchSet("Top.appModelV8.Settings.globalvflow", "value", m_streamVolFlow.GetValue());
            if (m_streamVolFlowFormat.changed)
            {
                string temp = m_streamVolFlowFormat.GetValue();
                if (!String.IsNullOrEmpty(temp)) currCase.BatchSet("Top.appModelV8.Settings.vflowformat", "value", temp.Replace(GetSystemDecimalSymbol(), "."));
            }

            if (m_globalShowCalcError.changed) currCase.BatchSet("Top.appModelV8.Settings.globalshowcalcerror", "value", m_globalShowCalcError.GetValue());
            if (m_globalShowDisabled.changed) currCase.BatchSet("Top.appModelV8.Settings.globalshowdisabled", "value", m_globalShowDisabled.GetValue());
            if (m_globalShowCalcWarning.changed) currCase.BatchSet("Top.appModelV8.Settings.globalshowcalcwarning", "value", m_globalShowCalcWarning.GetValue());
            if (m_autoBlockId.changed) currCase.BatchSet("Top.appModelV8.Settings.autoblockid", "value", m_autoBlockId.GetValue());
            if (m_showBlockId.changed) currCase.BatchSet("Top.appModelV8.Settings.showblockid", "value", m_showBlockId.GetValue());
            if (m_blockPrefix.changed) currCase.BatchSet("Top.appModelV8.Settings.blockprefix", "value", m_blockPrefix.GetValue());
            if (m_autoStreamId.changed) currCase.BatchSet("Top.appModelV8.Settings.autostreamid", "value", m_autoStreamId.GetValue());
            if (m_showStreamId.changed) currCase.BatchSet("Top.appModelV8.Settings.showstreamid", "value", m_showStreamId.GetValue());
            // The stream prefix and the material terminator are written only when not null as well
            // as changed.
            if (m_streamPrefix.value != null && m_streamPrefix.changed) currCase.BatchSet("Top.appModelV8.Settings.streamprefix", "value", m_streamPrefix.GetValue());
            if (m_labelFont.changed) currCase.BatchSet("Top.appModelV8.Settings.labelfont", "value", m_labelFont.GetValue());
            if (m_autoPlacement.changed) currCase.BatchSet("Top.appModelV8.Settings.autoplacement", "value", m_autoPlacement.GetValue());
            if (m_labelScale.changed) currCase.BatchSet("Top.appModelV8.Settings.labelscale", "value", m_labelScale.GetValue());
            if (m_placement.changed) currCase.BatchSet("Top.appModelV8.Settings.placement", "value", m_placement.GetValue());

            if (m_materialColor.changed) currCase.BatchSet("Top.appModelV8.Settings.material_color", "value", m_materialColor.GetValue());
            if (m_materialTermid.value != null && m_materialTermid.changed) currCase.BatchSet("Top.appModelV8.Settings.material_termid", "value", m_materialTermid.GetValue());
            if (m_materialStyle.changed) currCase.BatchSet("Top.appModelV8.Settings.material_style", "value", m_materialStyle.GetValue());
            // The width holders are 0-based; adding 1 restores the case's numbering, so a
            // selection of 0 writes 1.
            if (m_materialWidth.changed) currCase.BatchSet("Top.appModelV8.Settings.material_width", "value", m_materialWidth.GetValue() + 1);

            if (m_heatColor.changed) currCase.BatchSet("Top.appModelV8.Settings.heat_color", "value", m_heatColor.GetValue());
            if (m_heatTermid.changed) currCase.BatchSet("Top.appModelV8.Settings.heat_termid", "value", m_heatTermid.GetValue());
            if (m_heatStyle.changed) currCase.BatchSet("Top.appModelV8.Settings.heat_style", "value", m_heatStyle.GetValue());
            if (m_heatWidth.changed) currCase.BatchSet("Top.appModelV8.Settings.heat_width", "value", m_heatWidth.GetValue() + 1);

            if (m_workColor.changed) currCase.BatchSet("Top.appModelV8.Settings.work_color", "value", m_workColor.GetValue());
            if (m_workTermid.changed) currCase.BatchSet("Top.appModelV8.Settings.work_termid", "value", m_workTermid.GetValue());
            if (m_workStyle.changed) currCase.BatchSet("Top.appModelV8.Settings.work_style", "value", m_workStyle.GetValue());
            if (m_workWidth.changed) currCase.BatchSet("Top.appModelV8.Settings.work_width", "value", m_workWidth.GetValue() + 1);

            if (m_connectionsColor.changed) currCase.BatchSet("Top.appModelV8.Settings.connections_color", "value", m_connectionsColor.GetValue());
            if (m_connectionsStyle.changed) currCase.BatchSet("Top.appModelV8.Settings.connections_style", "value", m_connectionsStyle.GetValue());
            if (m_connectionsWidth.changed) currCase.BatchSet("Top.appModelV8.Settings.connections_width", "value", m_connectionsWidth.GetValue() + 1);

            if (m_measurementsColor.changed) currCase.BatchSet("Top.appModelV8.Settings.measurements_color", "value", m_measurementsColor.GetValue());
            if (m_measurementsStyle.changed) currCase.BatchSet("Top.appModelV8.Settings.measurements_style", "value", m_measurementsStyle.GetValue());
            // The measurements width is written without adding 1, matching how it was read.
            if (m_measurementsWidth.changed) currCase.BatchSet("Top.appModelV8.Settings.measurements_width", "value", m_measurementsWidth.GetValue());

            if (m_displayCalcs.changed) currCase.BatchSet("Top.appModelV8.Settings.displaycalcs", "value", m_displayCalcs.GetValue());
            if (m_displayTransfers.changed) currCase.BatchSet("Top.appModelV8.Settings.displaytransfers", "value", m_displayTransfers.GetValue());
            if (m_displayMeas.changed) currCase.BatchSet("Top.appModelV8.Settings.displaymeas", "value", m_displayMeas.GetValue());
            if (m_displayDesignSpecs.changed) currCase.BatchSet("Top.appModelV8.Settings.displaydesignspecs", "value", m_displayDesignSpecs.GetValue());
            if (m_displayCalcCons.changed) currCase.BatchSet("Top.appModelV8.Settings.displaycalccons", "value", m_displayCalcCons.GetValue());
            if (m_displayMeasCons.changed) currCase.BatchSet("Top.appModelV8.Settings.displaymeascons", "value", m_displayMeasCons.GetValue());
            if (m_displayOtherCons.changed) currCase.BatchSet("Top.appModelV8.Settings.displayothercons", "value", m_displayOtherCons.GetValue());

            if (m_3DOn.changed) currCase.BatchSet("Top.appModelV8.Settings.3DOn", "value", m_3DOn.GetValue());
            if (m_scale.changed) currCase.BatchSet("Top.appModelV8.Settings.scale", "value", m_scale.value);

            // Writes the resolution itself: index 2 writes 0.2.
            if (m_iGridSizeIndex.changed) currCase.BatchSet("Top.appModelV8.Settings.gridresolution", "value", m_colGridSize[GRIDSIZEINDEX]);

            // Re-packs the two flags, show as 1 and snap as 2: both on writes 3, and snap alone
            // writes 2.
            if (m_showGrid.changed || m_snapToGrid.changed)
            {
                int grid = 0;
                if (m_showGrid.value == 1) grid = 1;
                if (m_snapToGrid.value == 1) grid += 2;
                currCase.BatchSet("Top.appModelV8.Settings.grid", "value", grid);
            }

            if (m_zoomFactor.changed) currCase.BatchSet("Top.appModelV8.Settings.zoomfactor", "value", m_zoomFactor.GetValue());
            if (m_scrollStep.changed) currCase.BatchSet("Top.appModelV8.Settings.scrollstep", "value", m_scrollStep.GetValue());

            if (m_unitsSetIndex.changed)
            {
                if (m_unitsSetIndex.value >= 0 && m_unitsSetIndex.value < m_unitsSet_oplist.Count)
                {
                    // The three MmgSor values are read before GLOBDATASET is set and written back
                    // right after, so changing the unit set leaves them as they were.
                    int nco = MmgSor.MMinqcpt();
                    int npg = MmgSor.MMinqpgc();
                    int nec = MmgSor.MMinqnec();

                    currCase.BatchSet("Top.appModelV8.Setup.Global.Input.GLOBDATASET", "value", m_unitsSet_oplist[m_unitsSetIndex.GetValue()]);

                    MmgSor.MMsetcpt(nco);
                    MmgSor.MMsetpgc(npg);
                    MmgSor.MMsetnec(nec);
                }
            }

            // The dialog flag is cleared before the events are published; the grid and material
            // holder flags are cleared only after publishing.
            Changed = false;
            // One grid event covers show, scale, snap and resolution; those four flags are then
            // reset so a later save does not publish again for them.
            if (m_showGrid.changed || m_scale.changed || m_snapToGrid.changed || m_iGridSizeIndex.changed)
            {
                IEventAggregator ea = UnityContainer.Resolve<IEventAggregator>();
                ea.GetEvent<GridSettingsChangedEvent>().Publish(new GridSettingsChangedEventArgs());
                m_showGrid.changed = false;
                m_scale.changed = false;
                m_snapToGrid.changed = false;
                m_iGridSizeIndex.changed = false;
            }

            // Material colour, style and width get their own event; the material terminator is not
            // part of it.
            if (m_materialColor.changed || m_materialStyle.changed || m_materialWidth.changed)
            {
                IEventAggregator ea = UnityContainer.Resolve<IEventAggregator>();
                ea.GetEvent<MaterialStreamDefaultLineStyleChangedEvent>().Publish(new MaterialStreamDefaultLineStyleChangedEventArgs());
                m_materialColor.changed = false;
                m_materialStyle.changed = false;
                m_materialWidth.changed = false;
            }

            // Runs on every save that gets this far, whatever else changed.
            SaveGlobalStreamsData(currCase);

            return true;
        }

        /// <summary>
        /// Rewrites all six customglobaldatapropsetN strings and builds the active prop set list
        /// from the checked slots. Only when IsChanged finds a difference from the load snapshot
        /// does it push the prop sets, enable partial results, run, and publish
        /// FlowsheetCustomPropSetChangedEvent.
        /// </summary>
        private void SaveGlobalStreamsData(CxsCase currentCase)
        {
            List<string> propSets = new List<string>();

            string value = string.Empty;

            // custom defined variable 1
            value = CustChecked1 ? "1" : "0";
            // Fields are joined by " | ", and empty values are written as "*", which the loader
            // reads back as null.
            value = value + " | " + (!string.IsNullOrEmpty(CustLabel1) ? CustLabel1 : "*");
            value = value + " | " + (!string.IsNullOrEmpty(PropSet1) ? PropSet1 : "*");
            // The format goes back to '.' before storing, the reverse of the swap done on loading.
            value = value + " | " + (!string.IsNullOrEmpty(CustFormat1) ? CustFormat1.Replace(GetSystemDecimalSymbol(), ".") : "*");
            // Colour and shape are stored by number, with -1 for none: Teal writes 3 and the third
            // outline writes 8.
            value = value + " | " + (!string.IsNullOrEmpty(CustomColor1) ? m_dicColorsStringToInt[CustomColor1].ToString() : "-1");
            value = value + " | " + (!string.IsNullOrEmpty(CustomShape1) ? m_dicShapesStringToInt[CustomShape1].ToString() : "-1");
            currentCase.BatchSet("Top.appModelV8.Settings.customglobaldatapropset1", "value", value);
            // custom defined variable 2
            value = CustChecked2 ? "1" : "0";
            value = value + " | " + (!string.IsNullOrEmpty(CustLabel2) ? CustLabel2 : "*");
            value = value + " | " + (!string.IsNullOrEmpty(PropSet2) ? PropSet2 : "*");
            value = value + " | " + (!string.IsNullOrEmpty(CustFormat2) ? CustFormat2.Replace(GetSystemDecimalSymbol(), ".") : "*");
            value = value + " | " + (!string.IsNullOrEmpty(CustomColor2) ? m_dicColorsStringToInt[CustomColor2].ToString() : "-1");
            value = value + " | " + (!string.IsNullOrEmpty(CustomShape2) ? m_dicShapesStringToInt[CustomShape2].ToString() : "-1");
            currentCase.BatchSet("Top.appModelV8.Settings.customglobaldatapropset2", "value", value);
            // custom defined variable 3
            value = CustChecked3 ? "1" : "0";
            value = value + " | " + (!string.IsNullOrEmpty(CustLabel3) ? CustLabel3 : "*");
            value = value + " | " + (!string.IsNullOrEmpty(PropSet3) ? PropSet3 : "*");
            value = value + " | " + (!string.IsNullOrEmpty(CustFormat3) ? CustFormat3.Replace(GetSystemDecimalSymbol(), ".") : "*");
            value = value + " | " + (!string.IsNullOrEmpty(CustomColor3) ? m_dicColorsStringToInt[CustomColor3].ToString() : "-1");
            value = value + " | " + (!string.IsNullOrEmpty(CustomShape3) ? m_dicShapesStringToInt[CustomShape3].ToString() : "-1");
            currentCase.BatchSet("Top.appModelV8.Settings.customglobaldatapropset3", "value", value);
            // custom defined variable 4
            value = CustChecked4 ? "1" : "0";
            value = value + " | " + (!string.IsNullOrEmpty(CustLabel4) ? CustLabel4 : "*");
            value = value + " | " + (!string.IsNullOrEmpty(PropSet4) ? PropSet4 : "*");
            value = value + " | " + (!string.IsNullOrEmpty(CustFormat4) ? CustFormat4.Replace(GetSystemDecimalSymbol(), ".") : "*");
            value = value + " | " + (!string.IsNullOrEmpty(CustomColor4) ? m_dicColorsStringToInt[CustomColor4].ToString() : "-1");
            value = value + " | " + (!string.IsNullOrEmpty(CustomShape4) ? m_dicShapesStringToInt[CustomShape4].ToString() : "-1");
            currentCase.BatchSet("Top.appModelV8.Settings.customglobaldatapropset4", "value", value);
            // custom defined variable 5
            value = CustChecked5 ? "1" : "0";
            value = value + " | " + (!string.IsNullOrEmpty(CustLabel5) ? CustLabel5 : "*");
            value = value + " | " + (!string.IsNullOrEmpty(PropSet5) ? PropSet5 : "*");
            value = value + " | " + (!string.IsNullOrEmpty(CustFormat5) ? CustFormat5.Replace(GetSystemDecimalSymbol(), ".") : "*");
            value = value + " | " + (!string.IsNullOrEmpty(CustomColor5) ? m_dicColorsStringToInt[CustomColor5].ToString() : "-1");
            value = value + " | " + (!string.IsNullOrEmpty(CustomShape5) ? m_dicShapesStringToInt[CustomShape5].ToString() : "-1");
            currentCase.BatchSet("Top.appModelV8.Settings.customglobaldatapropset5", "value", value);
            // custom defined variable 6
            value = CustChecked6 ? "1" : "0";
            value = value + " | " + (!string.IsNullOrEmpty(CustLabel6) ? CustLabel6 : "*");
            value = value + " | " + (!string.IsNullOrEmpty(PropSet6) ? PropSet6 : "*");
            value = value + " | " + (!string.IsNullOrEmpty(CustFormat6) ? CustFormat6.Replace(GetSystemDecimalSymbol(), ".") : "*");
            value = value + " | " + (!string.IsNullOrEmpty(CustomColor6) ? m_dicColorsStringToInt[CustomColor6].ToString() : "-1");
            value = value + " | " + (!string.IsNullOrEmpty(CustomShape6) ? m_dicShapesStringToInt[CustomShape6].ToString() : "-1");
            currentCase.BatchSet("Top.appModelV8.Settings.customglobaldatapropset6", "value", value);



            // Only checked slots with a prop set contribute, in slot order; the same prop set in
            // two slots is listed twice.
            if (CustChecked1 && !String.IsNullOrEmpty(PropSet1))
                propSets.Add(PropSet1);
            if (CustChecked2 && !String.IsNullOrEmpty(PropSet2))
                propSets.Add(PropSet2);
            if (CustChecked3 && !String.IsNullOrEmpty(PropSet3))
                propSets.Add(PropSet3);
            if (CustChecked4 && !String.IsNullOrEmpty(PropSet4))
                propSets.Add(PropSet4);
            if (CustChecked5 && !String.IsNullOrEmpty(PropSet5))
                propSets.Add(PropSet5);
            if (CustChecked6 && !String.IsNullOrEmpty(PropSet6))
                propSets.Add(PropSet6);
            // Space-separated: slots 1 and 3 checked with PS1 and PS3 give "PS1 PS3", and no
            // checked slot gives an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (string item in propSets)
            {
                if (sb.Length == 0)
                    sb.Append(item);
                else
                    sb.Append(" " + item);
            }
            currentCase.BatchSet("Top.appModelV8.Settings.activeuserpropglobdata", "value", sb.ToString());
            // The strings above are written even when this test is false.
            if (IsChanged())
            {
                // Runs in order: the prop sets are pushed first, partial results are enabled next,
                // then the run, and the event is published only after the run.
                _smgeHelper.SMSetGlobalPropsetM();
                EnablePartialResults();
                Run();

                var ea = Microsoft.Practices.Unity.UnityContainerExtensions.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>(UnityContainer);  //refresh ALL
                ea.GetEvent<FlowsheetCustomPropSetChangedEvent>().Publish(new FlowsheetCustomPropSetChangedEventArgs());  //after run

                m_custChecked_1.changed = false;
                m_custLabel_1.changed = false;
                m_custFormat_1.changed = false;
                m_custColor1.changed = false;
                m_custShape1.changed = false;

                m_custChecked_2.changed = false;
                m_custLabel_2.changed = false;
                m_custFormat_2.changed = false;
                m_custColor2.changed = false;
                m_custShape2.changed = false;

                m_custChecked_3.changed = false;
                m_custLabel_3.changed = false;
                m_custFormat_3.changed = false;
                m_custColor3.changed = false;
                m_custShape3.changed = false;

                m_custChecked_4.changed = false;
                m_custLabel_4.changed = false;
                m_custFormat_4.changed = false;
                m_custColor4.changed = false;
                m_custShape4.changed = false;

                m_custChecked_5.changed = false;
                m_custLabel_5.changed = false;
                m_custFormat_5.changed = false;
                m_custColor5.changed = false;
                m_custShape5.changed = false;

                m_custChecked_6.changed = false;
                m_custLabel_6.changed = false;
                m_custFormat_6.changed = false;
                m_custColor6.changed = false;
                m_custShape6.changed = false;
            }
        }

        /// <summary>
        /// enable the interval result.
        /// </summary>
        private void EnablePartialResults()
        {
            // Reads Top.Solver.InteractivelyLoad and, if it is 0 or null, sets it to 1 without a
            // refresh. A CxsException from either call is ignored.
            try
            {
                CxsDataProvider cxsVM = UnityContainer.Resolve<CxsDataProvider>();
                if (CxsConverter.ValueToInt32(cxsVM.BatchGet("Top." + "Solver" + "." + "InteractivelyLoad", "value")).GetValueOrDefault() == 0)
                {
                    CxsBatchRequestData req = new CxsBatchRequestData();
                    req.AddRequest("Top." + "Solver" + "." + "InteractivelyLoad", "value", null, 1);
                    cxsVM.BatchSetNoRefresh(req);
                }
            }
            catch (CxsException)
            {
            }
        }

        /// <summary>
        /// A slot counts as changed when its checked state differs from the snapshot, or when it is
        /// checked and any of its label, prop set, format, colour or shape differs. Edits to a slot
        /// that stays unchecked do not count. The strings are compared by value with !=.
        /// </summary>
        private bool IsChanged()
        {
            for (int i = 0; i < 6; i++)
            {
                if (_oldLstCustomChecked[i] != m_lstCustomChecked[i].value ||
                    (m_lstCustomChecked[i].value == 1 &&
                    (_oldLstCustomLabel[i] != m_lstCustomLabel[i].value ||
                    _oldLstPropSet[i] != m_lstPropSet[i].value ||
                    _oldLstCustomFormat[i] != m_lstCustomFormat[i].value ||
                    _oldLstCustomColor[i] != m_lstCustomColor[i].value ||
                    _oldLstCustomShape[i] != m_lstCustomShape[i].value)
                    ))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads CustCheckedN and CustomShapeN through reflection for slots 1..6, collects the
        /// shapes of the checked slots and fails when any two are equal, nulls included. Slots 1
        /// and 2 checked with no shape give one distinct value out of two and fail; a failure shows
        /// a warning.
        /// </summary>
        private bool CheckColorsAndShapes()
        {
            List<string> shapes = new List<string>();
            int countOfShapes = 0;
            for (int i = 1; i <= 6; i++)
            {
                // Relies on the property names CustChecked1..6 and CustomShape1..6; renaming any
                // of them breaks this lookup.
                object temp = GetType().GetProperty("CustChecked" + i).GetValue(this, null);
                bool isChecked;
                // The boxed bool is read back through its text, "True" or "False".
                if (temp != null && Boolean.TryParse(temp.ToString(), out isChecked))
                {
                    if (isChecked)
                    {
                        countOfShapes++;
                        shapes.Add(GetType().GetProperty("CustomShape" + i).GetValue(this, null) as string);
                    }
                }
            }
            if (!(shapes.Distinct().Count() == countOfShapes))
            {
                var result = MMMessageBox.Show(ApwDlgRes.FlowsheetDialog_SymbolShouldBeUnique, SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                return false;//display message and not close
            }
            return true;
        }

        #endregion
    }
}
