/*
 * Builds the plot-format ribbon tab's control tree in code. InitializeComponent creates each
 * group's tools and hooks each one to a handler defined elsewhere in the partial class. It places
 * the tools into their group with AddItems, or into auto-width Grid columns with AddToGrid, then
 * adds the groups to RibbonGroups in the order they show on the tab. The fields keep the named
 * tools for later reads and writes by handlers; they stay null until InitializeComponent has run,
 * so it must be called before anything touches them.
 */
namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    using Infragistics.Windows.Editors;
    using Infragistics.Windows.Ribbon;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Shapes;

    public partial class PlotFormatRibbon : RibbonTabItem
    {
        /// <summary>
        /// Set to this at the start of InitializeComponent, so it is just a second reference to the
        /// tab; the tab's own Loaded and Unloaded handlers are hooked through it.
        /// </summary>
        internal PlotFormatRibbon Plot;

        internal RibbonGroup FontUGroup;
        internal ComboEditorTool ObjListComboU;
        internal ComboEditorTool FontListComboU;
        internal ButtonTool AddText;
        internal ComboEditorTool FontSizeComboU;
        internal ButtonGroup GroupFontButtonsU;
        internal ToggleButtonTool BoldU;
        internal ToggleButtonTool ItalicU;
        internal ToggleButtonTool UnderScoreU;

        /// <summary>
        /// Each of the four axis text editors is hooked to both PreviewKeyDown and LostFocus, so a
        /// value can be taken either on a key press or when focus leaves.
        /// </summary>
        internal RibbonGroup AxisUGroup;
        internal XamTextEditor XAxisMinTextEditBoxU;
        internal LabelTool lblXYAxisMinU;
        internal LabelTool lblXYAxisMaxU;
        internal LabelTool lblScaleXYU;
        internal LabelTool lblYAxisMinU;
        internal XamTextEditor YAxisMinTextEditBoxU;
        internal LabelTool lblXAxisMinU;
        internal XamTextEditor XAxisMaxTextEditBoxU;
        internal XamTextEditor YAxisMaxTextEditBoxU;
        internal ComboEditorTool XScaleListComboU;
        internal ComboEditorTool YScaleListComboU;
        internal ButtonTool btnYAxisMapU;

        /// <summary>
        /// TypeListComboU and TypeListComboUT are both wired to TypeListComboU_SelectedItemChanged,
        /// so that handler runs for either combo.
        /// </summary>
        internal RibbonGroup GridUGroup;
        internal LabelTool label7;
        internal LabelTool label8;
        internal ComboEditorTool TypeListComboU;
        internal ComboEditorTool TypeListComboUT;
        internal ComboEditorTool DisplayListComboU;
        internal CheckBoxTool FlipCoordinatesU;
        internal CheckBoxTool SquarePlotU;
        internal CheckBoxTool ZeroLineU;
        internal CheckBoxTool DiagonalLineU;

        internal RibbonGroup MarkerUGroup;
        internal LabelTool lblMarkerSizeU;
        internal LabelTool lblMarkerIntervalU;
        /// <summary>
        /// These masked editors report changes through ValueChanged rather than a click or
        /// selection event.
        /// </summary>
        internal XamMaskedEditor SizeSpinU;
        internal XamMaskedEditor IntervalSpinU;

        internal RibbonGroup DisplayUGroup;
        internal CheckBoxTool DispTitle;
        internal CheckBoxTool DispLegend;
        internal CheckBoxTool DispTracker;
        /// <summary>
        /// AxisLabelsMenu holds DispXaxisLabel and YaxisLabelsSubMenu, and only DispXaxisLabel gets
        /// a Click handler here; VarLinesMenu's one item, VarLinesItem, is also wired to
        /// DispXaxisLabel_Click.
        /// </summary>
        internal MenuTool AxisLabelsMenu;
        internal ToolMenuItem DispXaxisLabel;
        internal ToolMenuItem YaxisLabelsSubMenu;
        internal MenuTool VarLinesMenu;
        internal ToolMenuItem VarLinesItem;

        internal RibbonGroup PlotUGroup;
        internal ButtonTool EditLegendU;
        internal CheckBoxTool AutoUpdateU;

        internal RibbonGroup FontTitleGroup;
        internal ComboEditorTool TitleFontListCombo;
        internal ComboEditorTool TitleFontSizeCombo;
        internal ButtonGroup TitleGroupFontButtons;
        internal ToggleButtonTool TitleBoldBtn;
        internal ToggleButtonTool TitleItalicBtn;
        internal ToggleButtonTool TitleUndescoreBtn;
        internal CheckBoxTool HideTitleCheckBox;

        internal RibbonGroup FontAxisLabelGroup;
        internal ComboEditorTool AxisLabelFontListCombo;
        internal ComboEditorTool AxisLabelFontSizeCombo;
        internal LabelTool lblAxisLabelColorP;
        internal ComboEditorTool CmbPlotAxisLabelColorPicker;
        internal ButtonGroup AxisLabelGroupFontButtons;
        internal ToggleButtonTool AxisLabelBoldBtn;
        internal ToggleButtonTool AxisLabelItalicBtn;
        internal ToggleButtonTool AxisLabelUnderscoreBtn;
        internal CheckBoxTool HideAxisLabelCheckBox;

        internal RibbonGroup FontAxisScaleGroup;
        internal Grid AxisScaleGrid1;
        /// <summary>
        /// Holds the column returned when lblAxisScaleMin is added, which is the sixth AddToGrid
        /// call on AxisScaleGrid1 and so column index 5, after the font list, size, colour label,
        /// colour picker and font buttons.
        /// </summary>
        internal ColumnDefinition AxisScaleCol5;
        internal ComboEditorTool AxisScaleFontListCombo;
        internal ComboEditorTool AxisScaleFontSizeCombo;
        internal LabelTool lblAxisScaleColorP;
        internal ComboEditorTool CmbPlotAxisScaleColorPicker;
        internal ButtonGroup AxisScaleGroupFontButtons;
        internal ToggleButtonTool AxisScaleBoldBtn;
        internal ToggleButtonTool AxisScaleItalicBtn;
        internal ToggleButtonTool AxisScaleIUnderscoreBtn;
        internal LabelTool lblAxisScaleMin;
        internal LabelTool lblAxisScaleMax;
        internal XamTextEditor AxisScaleMinTextEditBox;
        internal XamTextEditor AxisScaleMaxTextEditBox;
        internal LabelTool lblAxisScaleAS;
        internal ComboEditorTool AxisScaleCombo;
        internal ButtonTool ResetAxisScaleBtn;
        internal CheckBoxTool AxisScaleVarDescendsCheckBox;
        internal LabelTool lblAxisScaleExponent;
        internal XamTextEditor AxisScaleExponentTextEditBox;
        internal Grid AxisScaleGrid2;
        internal LabelTool lblGridIntervalAS;
        internal XamTextEditor GridIntervalTextEditBoxAS;
        internal CheckBoxTool AxisScaleLockCheckBox;

        internal RibbonGroup FontLegendGroup;
        internal ComboEditorTool LegendFontListCombo;
        internal ComboEditorTool LegendFontSizeCombo;
        internal ButtonGroup LegendGroupFontButtons;
        internal ToggleButtonTool BoldLegnd;
        internal ToggleButtonTool ItalicLegend;
        internal ToggleButtonTool UnderscoreLegend;
        internal CheckBoxTool HideLegendCheckBox;
        internal ButtonTool EditLegend;

        internal RibbonGroup FontVarLineGroup;
        /// <summary>
        /// Three grids stacked in the variable-line group, each holding its children one per
        /// auto-width column in a single row.
        /// </summary>
        internal Grid nVarLineGrid0;
        internal LabelTool lblVarLineDisplay;
        internal ComboEditorTool DisplayListComboVarLine;
        /// <summary>
        /// MTLine holds only TMIColorPicker, whose template renders a PlotColorPicker named
        /// LineColorPicker in place of the usual menu item.
        /// </summary>
        internal MenuTool MTLine;
        internal ToolMenuItem TMIColorPicker;
        /// <summary>
        /// TLine holds MTWeight and MTStyle, each filled with five unnamed items created in loops;
        /// those items are not kept in fields, so their handlers must reach them through the sender
        /// or the menu's Items.
        /// </summary>
        internal MenuTool TLine;
        internal MenuTool MTWeight;
        internal MenuTool MTStyle;
        /// <summary>
        /// The canvas contains only VarLine.
        /// </summary>
        internal Canvas VarLinePreview;
        internal Line VarLine;
        internal SeparatorTool VarLineSep1;
        internal Grid nVarLineGrid1;
        internal LabelTool lblMarkerType;
        internal LabelTool lblMarkerSize;
        internal LabelTool lblInterval;
        internal LabelTool lblLineMarkerP;
        internal ComboEditorTool CmbPlotLineMarkerPicker;
        internal XamMaskedEditor SizeMarkerSpinL;
        internal XamMaskedEditor IntervalMarkerSpinL;
        internal Grid nVarLineGrid2;
        internal CheckBoxTool HideVarLineCheckBox;

        internal RibbonGroup FontAnnoTextGroup;
        internal ComboEditorTool TextFontListCombo;
        internal ComboEditorTool TextFontSizeCombo;
        internal LabelTool lblTextColor;
        internal ComboEditorTool CmbPlotTextColorPicker;
        internal ButtonGroup TextGroupFontButtons;
        internal ToggleButtonTool BoldAnno;
        internal ToggleButtonTool ItalicAnno;
        internal ToggleButtonTool UnderscoreAnno;
        internal LabelTool lblAlignment;
        internal LabelTool lblDirection;
        internal ComboEditorTool AlignmentCombo;
        internal LabelTool lblAttachment;
        internal LabelTool lblArrow;
        internal ComboEditorTool AttachmentCombo;
        internal ComboEditorTool ArrowCombo;
        internal ButtonTool DirArrowLeft;
        internal ButtonTool DirArrowUp;
        internal ButtonTool DirArrowRight;
        internal ButtonTool DirArrowDown;

        internal RibbonGroup TernaryUGroup;
        internal RadioButtonTool nTernaryBtn1Triangular;
        internal RadioButtonTool nTernaryBtn2Cartesian;

        internal RibbonGroup ExportPlotInfoGroup;
        internal ButtonTool ExportPlotInfoButtonTool;

        /// <summary>
        /// Tools within a group appear in the order they are passed to AddItems or AddToGrid. Each
        /// call builds new instances and adds a full new set of groups to RibbonGroups, so calling
        /// it a second time would duplicate every group on the tab.
        /// </summary>
        public void InitializeComponent()
        {
            Plot = this;
            Plot.Loaded += PlotFormat_Loaded;
            Plot.Unloaded += PlotFormat_Unloaded;

            // Font group
            FontUGroup = new RibbonGroup();
            ObjListComboU = new ComboEditorTool();
            ObjListComboU.SelectedItemChanged += ObjListComboU_SelectedItemChanged;
            FontListComboU = new ComboEditorTool();
            FontListComboU.SelectedItemChanged += FontListComboU_SelectedItemChanged;
            AddText = new ButtonTool();
            AddText.Click += AddText_Click;
            FontSizeComboU = new ComboEditorTool();
            FontSizeComboU.SelectedItemChanged += FontSizeComboU_SelectedItemChanged;
            GroupFontButtonsU = new ButtonGroup();
            BoldU = new ToggleButtonTool();
            BoldU.Click += BoldU_Click;
            ItalicU = new ToggleButtonTool();
            ItalicU.Click += ItalicU_Click;
            UnderScoreU = new ToggleButtonTool();
            UnderScoreU.Click += UnderScoreU_Click;
            AddItems(GroupFontButtonsU, BoldU, ItalicU, UnderScoreU);
            AddItems(FontUGroup, ObjListComboU, FontListComboU, AddText, FontSizeComboU, GroupFontButtonsU);
            RibbonGroups.Add(FontUGroup);

            // Axis group
            AxisUGroup = new RibbonGroup();
            XAxisMinTextEditBoxU = new XamTextEditor();
            XAxisMinTextEditBoxU.PreviewKeyDown += XAxisMinTextEditBoxU_PreviewKeyDown;
            XAxisMinTextEditBoxU.LostFocus += XAxisMinTextEditBoxU_LostFocus;
            lblXYAxisMinU = new LabelTool();
            lblXYAxisMaxU = new LabelTool();
            lblScaleXYU = new LabelTool();
            lblYAxisMinU = new LabelTool();
            YAxisMinTextEditBoxU = new XamTextEditor();
            YAxisMinTextEditBoxU.PreviewKeyDown += YAxisMinTextEditBoxU_PreviewKeyDown;
            YAxisMinTextEditBoxU.LostFocus += YAxisMinTextEditBoxU_LostFocus;
            lblXAxisMinU = new LabelTool();
            XAxisMaxTextEditBoxU = new XamTextEditor();
            XAxisMaxTextEditBoxU.PreviewKeyDown += XAxisMaxTextEditBoxU_PreviewKeyDown;
            XAxisMaxTextEditBoxU.LostFocus += XAxisMaxTextEditBoxU_LostFocus;
            YAxisMaxTextEditBoxU = new XamTextEditor();
            YAxisMaxTextEditBoxU.PreviewKeyDown += YAxisMaxTextEditBoxU_PreviewKeyDown;
            YAxisMaxTextEditBoxU.LostFocus += YAxisMaxTextEditBoxU_LostFocus;
            XScaleListComboU = new ComboEditorTool();
            XScaleListComboU.SelectedItemChanged += XScaleListComboU_SelectedItemChanged;
            YScaleListComboU = new ComboEditorTool();
            YScaleListComboU.SelectedItemChanged += YScaleListComboU_SelectedItemChanged;
            btnYAxisMapU = new ButtonTool();
            btnYAxisMapU.Click += btnYAxisMapU_Click;
            AddItems(AxisUGroup, XAxisMinTextEditBoxU, lblXYAxisMinU, lblXYAxisMaxU, lblScaleXYU, lblYAxisMinU,
                YAxisMinTextEditBoxU, lblXAxisMinU, XAxisMaxTextEditBoxU, YAxisMaxTextEditBoxU,
                XScaleListComboU, YScaleListComboU, btnYAxisMapU);
            RibbonGroups.Add(AxisUGroup);

            // Grid group
            GridUGroup = new RibbonGroup();
            label7 = new LabelTool();
            label8 = new LabelTool();
            TypeListComboU = new ComboEditorTool();
            TypeListComboU.SelectedItemChanged += TypeListComboU_SelectedItemChanged;
            TypeListComboUT = new ComboEditorTool();
            TypeListComboUT.SelectedItemChanged += TypeListComboU_SelectedItemChanged;
            DisplayListComboU = new ComboEditorTool();
            DisplayListComboU.DropDownClosed += DisplayListComboU_DropDownClosed;
            DisplayListComboU.DropDownOpened += DisplayListComboU_DropDownOpened;
            DisplayListComboU.SelectedItemChanged += DisplayListComboU_SelectedItemChanged;
            FlipCoordinatesU = new CheckBoxTool();
            FlipCoordinatesU.Click += FlipCoordinatesU_Click;
            SquarePlotU = new CheckBoxTool();
            SquarePlotU.Click += SquarePlotU_Click;
            ZeroLineU = new CheckBoxTool();
            ZeroLineU.Click += ZeroLineU_Click;
            DiagonalLineU = new CheckBoxTool();
            DiagonalLineU.Click += DiagonalLineU_Click;
            AddItems(GridUGroup, label7, label8, TypeListComboU, TypeListComboUT, DisplayListComboU,
                FlipCoordinatesU, SquarePlotU, ZeroLineU, DiagonalLineU);
            RibbonGroups.Add(GridUGroup);

            // Marker group
            MarkerUGroup = new RibbonGroup();
            lblMarkerSizeU = new LabelTool();
            lblMarkerIntervalU = new LabelTool();
            SizeSpinU = new XamMaskedEditor();
            SizeSpinU.ValueChanged += SizeSpinU_ValueChanged;
            IntervalSpinU = new XamMaskedEditor();
            IntervalSpinU.ValueChanged += IntervalSpinU_ValueChanged;
            AddItems(MarkerUGroup, lblMarkerSizeU, lblMarkerIntervalU, SizeSpinU, IntervalSpinU);
            RibbonGroups.Add(MarkerUGroup);

            // Display group
            DisplayUGroup = new RibbonGroup();
            DispTitle = new CheckBoxTool();
            DispTitle.Click += DispTitle_Click;
            DispLegend = new CheckBoxTool();
            DispLegend.Click += DispLegend_Click;
            DispTracker = new CheckBoxTool();
            DispTracker.Click += DispTracker_Click;
            AxisLabelsMenu = new MenuTool();
            AxisLabelsMenu.Opened += AxisLabels_Opened;
            AxisLabelsMenu.Closed += AxisLabels_Closed;
            DispXaxisLabel = new ToolMenuItem();
            DispXaxisLabel.Click += DispXaxisLabel_Click;
            YaxisLabelsSubMenu = new ToolMenuItem();
            AddItems(AxisLabelsMenu, DispXaxisLabel, YaxisLabelsSubMenu);
            VarLinesMenu = new MenuTool();
            VarLinesMenu.Opened += VarLines_Opened;
            VarLinesMenu.Closed += VarLines_Closed;
            VarLinesItem = new ToolMenuItem();
            VarLinesItem.Click += DispXaxisLabel_Click;
            AddItems(VarLinesMenu, VarLinesItem);
            AddItems(DisplayUGroup, DispTitle, DispLegend, DispTracker, AxisLabelsMenu, VarLinesMenu);
            RibbonGroups.Add(DisplayUGroup);

            // Plot group
            PlotUGroup = new RibbonGroup();
            EditLegendU = new ButtonTool();
            EditLegendU.Click += EditLegendU_Click_U;
            AutoUpdateU = new CheckBoxTool();
            AutoUpdateU.Click += AutoUpdateU_Click;
            AddItems(PlotUGroup, EditLegendU, AutoUpdateU);
            RibbonGroups.Add(PlotUGroup);

            // Title font group
            FontTitleGroup = new RibbonGroup();
            TitleFontListCombo = new ComboEditorTool();
            TitleFontListCombo.SelectedItemChanged += TitleFontListCombo_SelectedItemChanged;
            TitleFontSizeCombo = new ComboEditorTool();
            TitleFontSizeCombo.SelectedItemChanged += TitleFontSizeCombo_SelectedItemChanged;
            TitleGroupFontButtons = new ButtonGroup();
            TitleBoldBtn = new ToggleButtonTool();
            TitleBoldBtn.Click += TitleBoldBtn_Click;
            TitleItalicBtn = new ToggleButtonTool();
            TitleItalicBtn.Click += TitleItalicBtn_Click;
            TitleUndescoreBtn = new ToggleButtonTool();
            TitleUndescoreBtn.Click += TitleUndescoreBtn_Click;
            AddItems(TitleGroupFontButtons, TitleBoldBtn, TitleItalicBtn, TitleUndescoreBtn);
            HideTitleCheckBox = new CheckBoxTool();
            HideTitleCheckBox.Checked += HideTitleCheckBox_Checked;
            AddItems(FontTitleGroup, TitleFontListCombo, TitleFontSizeCombo, TitleGroupFontButtons, HideTitleCheckBox);
            RibbonGroups.Add(FontTitleGroup);

            // Axis label font group
            FontAxisLabelGroup = new RibbonGroup();
            AxisLabelFontListCombo = new ComboEditorTool();
            AxisLabelFontListCombo.SelectedItemChanged += AxisLabelFontListCombo_SelectedItemChanged;
            AxisLabelFontSizeCombo = new ComboEditorTool();
            AxisLabelFontSizeCombo.SelectedItemChanged += AxisLabelFontSizeCombo_SelectedItemChanged;
            lblAxisLabelColorP = new LabelTool();
            CmbPlotAxisLabelColorPicker = new ComboEditorTool();
            CmbPlotAxisLabelColorPicker.Loaded += CmbPlotAxisLabelColorPicker_Loaded;
            CmbPlotAxisLabelColorPicker.DropDownOpened += CmbPlotAxisLabelColorPicker_DropDownOpened;
            CmbPlotAxisLabelColorPicker.DropDownClosed += CmbPlotAxisLabelColorPicker_DropDownClosed;
            CmbPlotAxisLabelColorPicker.SelectedItemChanged += CmbPlotAxisLabelColorPicker_SelectedItemChanged;
            AxisLabelGroupFontButtons = new ButtonGroup();
            AxisLabelBoldBtn = new ToggleButtonTool();
            AxisLabelBoldBtn.Click += AxisLabelBoldBtn_Click;
            AxisLabelItalicBtn = new ToggleButtonTool();
            AxisLabelItalicBtn.Click += AxisLabelItalicBtn_Click;
            AxisLabelUnderscoreBtn = new ToggleButtonTool();
            AxisLabelUnderscoreBtn.Click += AxisLabelUnderscoreBtn_Click;
            AddItems(AxisLabelGroupFontButtons, AxisLabelBoldBtn, AxisLabelItalicBtn, AxisLabelUnderscoreBtn);
            HideAxisLabelCheckBox = new CheckBoxTool();
            HideAxisLabelCheckBox.Checked += HideAxisLabelCheckBox_Checked;
            AddItems(FontAxisLabelGroup, AxisLabelFontListCombo, AxisLabelFontSizeCombo, lblAxisLabelColorP,
                CmbPlotAxisLabelColorPicker, AxisLabelGroupFontButtons, HideAxisLabelCheckBox);
            RibbonGroups.Add(FontAxisLabelGroup);

            // Axis scale font group
            FontAxisScaleGroup = new RibbonGroup();
            AxisScaleGrid1 = new Grid();
            AxisScaleFontListCombo = new ComboEditorTool();
            AxisScaleFontListCombo.SelectedItemChanged += AxisScaleFontListCombo_SelectedItemChanged;
            AxisScaleFontSizeCombo = new ComboEditorTool();
            AxisScaleFontSizeCombo.SelectedItemChanged += AxisScaleFontSizeCombo_SelectedItemChanged;
            lblAxisScaleColorP = new LabelTool();
            CmbPlotAxisScaleColorPicker = new ComboEditorTool();
            CmbPlotAxisScaleColorPicker.Loaded += CmbPlotAxisScaleColorPicker_Loaded;
            CmbPlotAxisScaleColorPicker.DropDownOpened += CmbPlotAxisScaleColorPicker_DropDownOpened;
            CmbPlotAxisScaleColorPicker.DropDownClosed += CmbPlotAxisScaleColorPicker_DropDownClosed;
            CmbPlotAxisScaleColorPicker.SelectedItemChanged += CmbPlotAxisScaleColorPicker_SelectedItemChanged;
            AxisScaleGroupFontButtons = new ButtonGroup();
            AxisScaleBoldBtn = new ToggleButtonTool();
            AxisScaleBoldBtn.Click += AxisScaleBoldBtn_Click;
            AxisScaleItalicBtn = new ToggleButtonTool();
            AxisScaleItalicBtn.Click += AxisScaleItalicBtn_Click;
            AxisScaleIUnderscoreBtn = new ToggleButtonTool();
            AxisScaleIUnderscoreBtn.Click += AxisScaleIUnderscoreBtn_Click;
            AddItems(AxisScaleGroupFontButtons, AxisScaleBoldBtn, AxisScaleItalicBtn, AxisScaleIUnderscoreBtn);
            lblAxisScaleMin = new LabelTool();
            lblAxisScaleMax = new LabelTool();
            AxisScaleMinTextEditBox = new XamTextEditor();
            AxisScaleMinTextEditBox.PreviewKeyDown += AxisScaleMinTextEditBox_PreviewKeyDown;
            AxisScaleMinTextEditBox.LostFocus += AxisScaleMinTextEditBox_LostFocus;
            AxisScaleMaxTextEditBox = new XamTextEditor();
            AxisScaleMaxTextEditBox.PreviewKeyDown += AxisScaleMaxTextEditBox_PreviewKeyDown;
            AxisScaleMaxTextEditBox.LostFocus += AxisScaleMaxTextEditBox_LostFocus;
            lblAxisScaleAS = new LabelTool();
            AxisScaleCombo = new ComboEditorTool();
            AxisScaleCombo.SelectedItemChanged += AxisScaleCombo_SelectedItemChanged;
            ResetAxisScaleBtn = new ButtonTool();
            ResetAxisScaleBtn.Click += ResetAxisScaleBtn_Click;
            AxisScaleVarDescendsCheckBox = new CheckBoxTool();
            AxisScaleVarDescendsCheckBox.Click += AxisScaleVarDescendsCheckBox_Click;
            lblAxisScaleExponent = new LabelTool();
            AxisScaleExponentTextEditBox = new XamTextEditor();
            AxisScaleExponentTextEditBox.PreviewKeyDown += AxisScaleExponentTextEditBox_PreviewKeyDown;
            AxisScaleExponentTextEditBox.LostFocus += AxisScaleExponentTextEditBox_LostFocus;
            AddToGrid(AxisScaleGrid1, AxisScaleFontListCombo);
            AddToGrid(AxisScaleGrid1, AxisScaleFontSizeCombo);
            AddToGrid(AxisScaleGrid1, lblAxisScaleColorP);
            AddToGrid(AxisScaleGrid1, CmbPlotAxisScaleColorPicker);
            AddToGrid(AxisScaleGrid1, AxisScaleGroupFontButtons);
            AxisScaleCol5 = AddToGrid(AxisScaleGrid1, lblAxisScaleMin);
            AddToGrid(AxisScaleGrid1, lblAxisScaleMax);
            AddToGrid(AxisScaleGrid1, AxisScaleMinTextEditBox);
            AddToGrid(AxisScaleGrid1, AxisScaleMaxTextEditBox);
            AddToGrid(AxisScaleGrid1, lblAxisScaleAS);
            AddToGrid(AxisScaleGrid1, AxisScaleCombo);
            AddToGrid(AxisScaleGrid1, ResetAxisScaleBtn);
            AddToGrid(AxisScaleGrid1, AxisScaleVarDescendsCheckBox);
            AddToGrid(AxisScaleGrid1, lblAxisScaleExponent);
            AddToGrid(AxisScaleGrid1, AxisScaleExponentTextEditBox);
            AxisScaleGrid2 = new Grid();
            lblGridIntervalAS = new LabelTool();
            GridIntervalTextEditBoxAS = new XamTextEditor();
            GridIntervalTextEditBoxAS.PreviewKeyDown += GridIntervalTextEditBoxAS_PreviewKeyDown;
            GridIntervalTextEditBoxAS.LostFocus += GridIntervalTextEditBoxAS_LostFocus;
            AxisScaleLockCheckBox = new CheckBoxTool();
            AxisScaleLockCheckBox.Click += AxisScaleLockCheckBox_Click;
            AddToGrid(AxisScaleGrid2, lblGridIntervalAS);
            AddToGrid(AxisScaleGrid2, GridIntervalTextEditBoxAS);
            AddToGrid(AxisScaleGrid2, AxisScaleLockCheckBox);
            AddItems(FontAxisScaleGroup, AxisScaleGrid1, AxisScaleGrid2);
            RibbonGroups.Add(FontAxisScaleGroup);

            // Legend font group
            FontLegendGroup = new RibbonGroup();
            LegendFontListCombo = new ComboEditorTool();
            LegendFontListCombo.SelectedItemChanged += LegendFontListCombo_SelectedItemChanged;
            LegendFontSizeCombo = new ComboEditorTool();
            LegendFontSizeCombo.SelectedItemChanged += LegendFontSizeCombo_SelectedItemChanged;
            LegendGroupFontButtons = new ButtonGroup();
            BoldLegnd = new ToggleButtonTool();
            BoldLegnd.Click += BoldLegnd_Click;
            ItalicLegend = new ToggleButtonTool();
            ItalicLegend.Click += ItalicLegend_Click;
            UnderscoreLegend = new ToggleButtonTool();
            UnderscoreLegend.Click += UnderscoreLegend_Click;
            AddItems(LegendGroupFontButtons, BoldLegnd, ItalicLegend, UnderscoreLegend);
            HideLegendCheckBox = new CheckBoxTool();
            HideLegendCheckBox.Checked += HideLegendCheckBox_Checked;
            EditLegend = new ButtonTool();
            EditLegend.Click += EditLegend_Click_L;
            AddItems(FontLegendGroup, LegendFontListCombo, LegendFontSizeCombo, LegendGroupFontButtons,
                HideLegendCheckBox, EditLegend);
            RibbonGroups.Add(FontLegendGroup);

            // Variable line group
            FontVarLineGroup = new RibbonGroup();
            nVarLineGrid0 = new Grid();
            lblVarLineDisplay = new LabelTool();
            DisplayListComboVarLine = new ComboEditorTool();
            DisplayListComboVarLine.SelectedItemChanged += DisplayListComboVarLine_SelectedItemChanged;
            MTLine = new MenuTool();
            TMIColorPicker = new ToolMenuItem();
            TMIColorPicker.Name = "TMIColorPicker";
            TMIColorPicker.Template = new ControlTemplate(typeof(ToolMenuItem)) { VisualTree = new FrameworkElementFactory(typeof(PlotColorPicker), "LineColorPicker") };
            TMIColorPicker.Click += MTLineToolMenuItem_Click;
            AddItems(MTLine, TMIColorPicker);
            TLine = new MenuTool();
            TLine.Opening += MTLine_Opening;
            MTWeight = new MenuTool();
            MTWeight.Opened += MTWeight_Opened;
            for (int i = 0; i < 5; i++)
            {
                ToolMenuItem weightItem = new ToolMenuItem();
                weightItem.PreviewMouseDown += LineWeightToolMenuItem_PreviewMouseDown;
                MTWeight.Items.Add(weightItem);
            }
            MTStyle = new MenuTool();
            MTStyle.Opened += MTStyle_Opened;
            for (int i = 0; i < 5; i++)
            {
                ToolMenuItem styleItem = new ToolMenuItem();
                styleItem.PreviewMouseDown += LineStyleToolMenuItem_PreviewMouseDown;
                MTStyle.Items.Add(styleItem);
            }
            AddItems(TLine, MTWeight, MTStyle);
            VarLinePreview = new Canvas();
            VarLine = new Line();
            VarLinePreview.Children.Add(VarLine);
            VarLineSep1 = new SeparatorTool();
            AddToGrid(nVarLineGrid0, lblVarLineDisplay);
            AddToGrid(nVarLineGrid0, DisplayListComboVarLine);
            AddToGrid(nVarLineGrid0, MTLine);
            AddToGrid(nVarLineGrid0, TLine);
            AddToGrid(nVarLineGrid0, VarLinePreview);
            AddToGrid(nVarLineGrid0, VarLineSep1);
            nVarLineGrid1 = new Grid();
            lblMarkerType = new LabelTool();
            lblMarkerSize = new LabelTool();
            lblInterval = new LabelTool();
            lblLineMarkerP = new LabelTool();
            CmbPlotLineMarkerPicker = new ComboEditorTool();
            CmbPlotLineMarkerPicker.Loaded += CmbPlotLineMarkerPicker_Loaded;
            CmbPlotLineMarkerPicker.DropDownOpened += CmbPlotLineMarkerPicker_DropDownOpened;
            CmbPlotLineMarkerPicker.DropDownClosed += CmbPlotLineMarkerPicker_DropDownClosed;
            CmbPlotLineMarkerPicker.SelectedItemChanged += CmbPlotLineMarkerPicker_SelectedItemChanged;
            SizeMarkerSpinL = new XamMaskedEditor();
            SizeMarkerSpinL.ValueChanged += SizeMarkerSpinL_ValueChanged;
            IntervalMarkerSpinL = new XamMaskedEditor();
            IntervalMarkerSpinL.ValueChanged += IntervalMarkerSpinL_ValueChanged;
            AddToGrid(nVarLineGrid1, lblMarkerType);
            AddToGrid(nVarLineGrid1, lblMarkerSize);
            AddToGrid(nVarLineGrid1, lblInterval);
            AddToGrid(nVarLineGrid1, lblLineMarkerP);
            AddToGrid(nVarLineGrid1, CmbPlotLineMarkerPicker);
            AddToGrid(nVarLineGrid1, SizeMarkerSpinL);
            AddToGrid(nVarLineGrid1, IntervalMarkerSpinL);
            nVarLineGrid2 = new Grid();
            HideVarLineCheckBox = new CheckBoxTool();
            HideVarLineCheckBox.Checked += HideVarLineCheckBox_Checked;
            AddToGrid(nVarLineGrid2, HideVarLineCheckBox);
            AddItems(FontVarLineGroup, nVarLineGrid0, nVarLineGrid1, nVarLineGrid2);
            RibbonGroups.Add(FontVarLineGroup);

            // Annotation text group
            FontAnnoTextGroup = new RibbonGroup();
            TextFontListCombo = new ComboEditorTool();
            TextFontListCombo.SelectedItemChanged += TextFontListCombo_SelectedItemChanged;
            TextFontSizeCombo = new ComboEditorTool();
            TextFontSizeCombo.SelectedItemChanged += TextFontSizeCombo_SelectedItemChanged;
            lblTextColor = new LabelTool();
            CmbPlotTextColorPicker = new ComboEditorTool();
            CmbPlotTextColorPicker.Loaded += CmbPlotTextColorPicker_Loaded;
            CmbPlotTextColorPicker.DropDownOpened += CmbPlotTextColorPicker_DropDownOpened;
            CmbPlotTextColorPicker.DropDownClosed += CmbPlotTextColorPicker_DropDownClosed;
            CmbPlotTextColorPicker.SelectedItemChanged += CmbPlotTextColorPicker_SelectedItemChanged;
            TextGroupFontButtons = new ButtonGroup();
            BoldAnno = new ToggleButtonTool();
            BoldAnno.Click += BoldAnno_Click;
            ItalicAnno = new ToggleButtonTool();
            ItalicAnno.Click += ItalicAnno_Click;
            UnderscoreAnno = new ToggleButtonTool();
            UnderscoreAnno.Click += UnderscoreAnno_Click;
            AddItems(TextGroupFontButtons, BoldAnno, ItalicAnno, UnderscoreAnno);
            lblAlignment = new LabelTool();
            lblDirection = new LabelTool();
            AlignmentCombo = new ComboEditorTool();
            AlignmentCombo.SelectedItemChanged += AlignmentCombo_SelectedItemChanged;
            lblAttachment = new LabelTool();
            lblArrow = new LabelTool();
            AttachmentCombo = new ComboEditorTool();
            AttachmentCombo.SelectedItemChanged += AttachmentCombo_SelectedItemChanged;
            ArrowCombo = new ComboEditorTool();
            ArrowCombo.SelectedItemChanged += ArrowCombo_SelectedItemChanged;
            DirArrowLeft = new ButtonTool();
            DirArrowLeft.Click += DirArrowLeft_Click;
            DirArrowUp = new ButtonTool();
            DirArrowUp.Click += DirArrowUp_Click;
            DirArrowRight = new ButtonTool();
            DirArrowRight.Click += DirArrowRight_Click;
            DirArrowDown = new ButtonTool();
            DirArrowDown.Click += DirArrowDown_Click;
            AddItems(FontAnnoTextGroup, TextFontListCombo, TextFontSizeCombo, lblTextColor, CmbPlotTextColorPicker,
                TextGroupFontButtons, lblAlignment, lblDirection, AlignmentCombo, lblAttachment, lblArrow,
                AttachmentCombo, ArrowCombo, DirArrowLeft, DirArrowUp, DirArrowRight, DirArrowDown);
            RibbonGroups.Add(FontAnnoTextGroup);

            // Ternary group
            TernaryUGroup = new RibbonGroup();
            nTernaryBtn1Triangular = new RadioButtonTool();
            nTernaryBtn1Triangular.Click += RadioButtonTool_TernaryBtn1_Click;
            nTernaryBtn2Cartesian = new RadioButtonTool();
            nTernaryBtn2Cartesian.Click += RadioButtonTool_TernaryBtn2_Click;
            AddItems(TernaryUGroup, nTernaryBtn1Triangular, nTernaryBtn2Cartesian);
            RibbonGroups.Add(TernaryUGroup);

            // Export group
            ExportPlotInfoGroup = new RibbonGroup();
            ExportPlotInfoButtonTool = new ButtonTool();
            ExportPlotInfoButtonTool.Click += ExportPlotInfoButtonTool_Click;
            AddItems(ExportPlotInfoGroup, ExportPlotInfoButtonTool);
            RibbonGroups.Add(ExportPlotInfoGroup);
        }

        /// <summary>
        /// Appends each item to owner.Items in argument order; with no items, nothing is added.
        /// </summary>
        private static void AddItems(ItemsControl owner, params object[] items)
        {
            foreach (object item in items)
            {
                owner.Items.Add(item);
            }
        }

        /// <summary>
        /// Each call appends one Auto-width column and puts the element in it, so the nth call on a
        /// grid uses column n-1. For example, the third call on nVarLineGrid0 places MTLine in
        /// column 2. No rows are defined, so all the children share one row.
        /// </summary>
        private static ColumnDefinition AddToGrid(Grid grid, UIElement element)
        {
            ColumnDefinition column = new ColumnDefinition { Width = GridLength.Auto };
            grid.ColumnDefinitions.Add(column);
            // The column index is read after the Add, so Count - 1 is the index of the column just
            // created.
            Grid.SetColumn(element, grid.ColumnDefinitions.Count - 1);
            grid.Children.Add(element);
            // The column is returned so a caller can keep it and change its width later, as done
            // with AxisScaleCol5.
            return column;
        }
    }
}
