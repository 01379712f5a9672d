#pragma warning disable 1591

namespace BelneLia.LanroVex.Modules.ApwnApplication {
    
    
    /// <summary>
    /// TimePlotFormatRibbon
    /// </summary>
    public partial class TimePlotFormatRibbon : Infragistics.Windows.Ribbon.RibbonTabItem, System.Windows.Markup.IComponentConnector {
        
        internal BelneLia.LanroVex.Modules.ApwnApplication.TimePlotFormatRibbon Plot;
        
        
        #line 18 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup FontUGroup;
        
        #line default
        #line hidden
        
        
        #line 40 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool ObjListComboU;
        
        #line default
        #line hidden
        
        
        #line 46 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool FontListComboU;
        
        #line default
        #line hidden
        
        
        #line 58 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonTool AddText;
        
        #line default
        #line hidden
        
        
        #line 76 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool FontSizeComboU;
        
        #line default
        #line hidden
        
        
        #line 97 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonGroup GroupFontButtonsU;
        
        #line default
        #line hidden
        
        
        #line 116 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool BoldU;
        
        #line default
        #line hidden
        
        
        #line 122 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool ItalicU;
        
        #line default
        #line hidden
        
        
        #line 128 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool UnderScoreU;
        
        #line default
        #line hidden
        
        
        #line 136 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup AxisUGroup;
        
        #line default
        #line hidden
        
        
        #line 157 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Editors.XamTextEditor XAxisMinTextEditBoxU;
        
        #line default
        #line hidden
        
        
        #line 168 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblXYAxisMinU;
        
        #line default
        #line hidden
        
        
        #line 171 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblXYAxisMaxU;
        
        #line default
        #line hidden
        
        
        #line 173 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblScaleXYU;
        
        #line default
        #line hidden
        
        
        #line 176 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblYAxisMinU;
        
        #line default
        #line hidden
        
        
        #line 181 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Editors.XamTextEditor YAxisMinTextEditBoxU;
        
        #line default
        #line hidden
        
        
        #line 184 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblXAxisMinU;
        
        #line default
        #line hidden
        
        
        #line 188 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Editors.XamTextEditor XAxisMaxTextEditBoxU;
        
        #line default
        #line hidden
        
        
        #line 192 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Editors.XamTextEditor YAxisMaxTextEditBoxU;
        
        #line default
        #line hidden
        
        
        #line 200 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool XScaleListComboU;
        
        #line default
        #line hidden
        
        
        #line 209 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool YScaleListComboU;
        
        #line default
        #line hidden
        
        
        #line 225 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonTool btnYAxisMapU;
        
        #line default
        #line hidden
        
        
        #line 231 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup GridUGroup;
        
        #line default
        #line hidden
        
        
        #line 242 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool label7;
        
        #line default
        #line hidden
        
        
        #line 248 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool label8;
        
        #line default
        #line hidden
        
        
        #line 254 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool TypeListComboU;
        
        #line default
        #line hidden
        
        
        #line 261 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool TypeListComboUT;
        
        #line default
        #line hidden
        
        
        #line 266 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool DisplayListComboU;
        
        #line default
        #line hidden
        
        
        #line 274 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool FlipCoordinatesU;
        
        #line default
        #line hidden
        
        
        #line 280 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool SquarePlotU;
        
        #line default
        #line hidden
        
        
        #line 286 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool ZeroLineU;
        
        #line default
        #line hidden
        
        
        #line 292 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool DiagonalLineU;
        
        #line default
        #line hidden
        
        
        #line 301 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup MarkerUGroup;
        
        #line default
        #line hidden
        
        
        #line 312 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblMarkerSizeU;
        
        #line default
        #line hidden
        
        
        #line 321 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblMarkerIntervalU;
        
        #line default
        #line hidden
        
        
        #line 348 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Editors.XamMaskedEditor SizeSpinU;
        
        #line default
        #line hidden
        
        
        #line 358 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Editors.XamMaskedEditor IntervalSpinU;
        
        #line default
        #line hidden
        
        
        #line 367 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup DisplayUGroup;
        
        #line default
        #line hidden
        
        
        #line 373 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool DispTitle;
        
        #line default
        #line hidden
        
        
        #line 383 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool DispLegend;
        
        #line default
        #line hidden
        
        
        #line 393 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool DispTracker;
        
        #line default
        #line hidden
        
        
        #line 401 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.MenuTool AxisLabelsMenu;
        
        #line default
        #line hidden
        
        
        #line 402 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToolMenuItem DispXaxisLabel;
        
        #line default
        #line hidden
        
        
        #line 403 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToolMenuItem YaxisLabelsSubMenu;
        
        #line default
        #line hidden
        
        
        #line 420 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.MenuTool VarLinesMenu;
        
        #line default
        #line hidden
        
        
        #line 421 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToolMenuItem VarLinesItem;
        
        #line default
        #line hidden
        
        
        #line 431 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup PlotUGroup;
        
        #line default
        #line hidden
        
        
        #line 442 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonTool EditLegendU;
        
        #line default
        #line hidden
        
        internal Infragistics.Windows.Ribbon.CheckBoxTool AutoUpdateU;
        
        
        #line 462 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup FontTitleGroup;
        
        #line default
        #line hidden
        
        
        #line 466 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool TitleFontListCombo;
        
        #line default
        #line hidden
        
        
        #line 475 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool TitleFontSizeCombo;
        
        #line default
        #line hidden
        
        
        #line 498 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonGroup TitleGroupFontButtons;
        
        #line default
        #line hidden
        
        
        #line 504 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool TitleBoldBtn;
        
        #line default
        #line hidden
        
        
        #line 510 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool TitleItalicBtn;
        
        #line default
        #line hidden
        
        
        #line 516 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool TitleUndescoreBtn;
        
        #line default
        #line hidden
        
        
        #line 527 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool HideTitleCheckBox;
        
        #line default
        #line hidden
        
        
        #line 537 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup FontAxisLabelGroup;
        
        #line default
        #line hidden
        
        
        #line 544 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool AxisLabelFontListCombo;
        
        #line default
        #line hidden
        
        
        #line 553 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool AxisLabelFontSizeCombo;
        
        #line default
        #line hidden
        
        
        #line 562 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblAxisLabelColorP;
        
        #line default
        #line hidden
        
        
        #line 565 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool CmbPlotAxisLabelColorPicker;
        
        #line default
        #line hidden
        
        
        #line 590 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonGroup AxisLabelGroupFontButtons;
        
        #line default
        #line hidden
        
        
        #line 595 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool AxisLabelBoldBtn;
        
        #line default
        #line hidden
        
        
        #line 600 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool AxisLabelItalicBtn;
        
        #line default
        #line hidden
        
        
        #line 605 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool AxisLabelUnderscoreBtn;
        
        #line default
        #line hidden
        
        
        #line 616 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool HideAxisLabelCheckBox;
        
        #line default
        #line hidden
        
        
        #line 626 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup FontAxisScaleGroup;
        
        #line default
        #line hidden
        
        
        #line 634 "..\..\TimePlotFormatRibbon.xaml"
        internal System.Windows.Controls.Grid AxisScaleGrid1;
        
        #line default
        #line hidden
        
        
        #line 640 "..\..\TimePlotFormatRibbon.xaml"
        internal System.Windows.Controls.ColumnDefinition AxisScaleCol5;
        
        #line default
        #line hidden
        
        
        #line 650 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool AxisScaleFontListCombo;
        
        #line default
        #line hidden
        
        
        #line 662 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool AxisScaleFontSizeCombo;
        
        #line default
        #line hidden
        
        
        #line 673 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblAxisScaleColorP;
        
        #line default
        #line hidden
        
        
        #line 677 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool CmbPlotAxisScaleColorPicker;
        
        #line default
        #line hidden
        
        
        #line 705 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonGroup AxisScaleGroupFontButtons;
        
        #line default
        #line hidden
        
        
        #line 713 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool AxisScaleBoldBtn;
        
        #line default
        #line hidden
        
        
        #line 721 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool AxisScaleItalicBtn;
        
        #line default
        #line hidden
        
        
        #line 729 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool AxisScaleIUnderscoreBtn;
        
        #line default
        #line hidden
        
        
        #line 743 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblAxisScaleMin;
        
        #line default
        #line hidden
        
        
        #line 744 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblAxisScaleMax;
        
        #line default
        #line hidden
        
        
        #line 745 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Editors.XamTextEditor AxisScaleMinTextEditBox;
        
        #line default
        #line hidden
        
        
        #line 746 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Editors.XamTextEditor AxisScaleMaxTextEditBox;
        
        #line default
        #line hidden
        
        
        #line 747 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblAxisScaleAS;
        
        #line default
        #line hidden
        
        
        #line 752 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool AxisScaleCombo;
        
        #line default
        #line hidden
        
        
        #line 758 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonTool ResetAxisScaleBtn;
        
        #line default
        #line hidden
        
        
        #line 763 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool AxisScaleVarDescendsCheckBox;
        
        #line default
        #line hidden
        
        
        #line 773 "..\..\TimePlotFormatRibbon.xaml"
        internal System.Windows.Controls.Grid AxisScaleGrid2;
        
        #line default
        #line hidden
        
        
        #line 778 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblGridIntervalAS;
        
        #line default
        #line hidden
        
        
        #line 782 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Editors.XamTextEditor GridIntervalTextEditBoxAS;
        
        #line default
        #line hidden
        
        
        #line 787 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool AxisScaleLockCheckBox;
        
        #line default
        #line hidden
        
        
        #line 797 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup FontLegendGroup;
        
        #line default
        #line hidden
        
        
        #line 801 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool LegendFontListCombo;
        
        #line default
        #line hidden
        
        
        #line 810 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool LegendFontSizeCombo;
        
        #line default
        #line hidden
        
        
        #line 825 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonGroup LegendGroupFontButtons;
        
        #line default
        #line hidden
        
        
        #line 830 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool BoldLegnd;
        
        #line default
        #line hidden
        
        
        #line 835 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool ItalicLegend;
        
        #line default
        #line hidden
        
        
        #line 840 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool UnderscoreLegend;
        
        #line default
        #line hidden
        
        
        #line 849 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool HideLegendCheckBox;
        
        #line default
        #line hidden
        
        
        #line 856 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonTool EditLegend;
        
        #line default
        #line hidden
        
        
        #line 871 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup FontVarLineGroup;
        
        #line default
        #line hidden
        
        
        #line 875 "..\..\TimePlotFormatRibbon.xaml"
        internal System.Windows.Controls.Grid nVarLineGrid0;
        
        #line default
        #line hidden
        
        
        #line 879 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblVarLineDisplay;
        
        #line default
        #line hidden
        
        
        #line 882 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool DisplayListComboVarLine;
        
        #line default
        #line hidden
        
        
        #line 892 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.MenuTool MTLine;
        
        #line default
        #line hidden
        
        
        #line 893 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToolMenuItem TMIColorPicker;
        
        #line default
        #line hidden
        
        
        #line 917 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.MenuTool MTWeight;
        
        #line default
        #line hidden
        
        
        #line 949 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.MenuTool MTStyle;
        
        #line default
        #line hidden
        
        
        #line 966 "..\..\TimePlotFormatRibbon.xaml"
        internal System.Windows.Controls.Canvas VarLinePreview;
        
        #line default
        #line hidden
        
        
        #line 968 "..\..\TimePlotFormatRibbon.xaml"
        internal System.Windows.Shapes.Line VarLine;
        
        #line default
        #line hidden
        
        
        #line 979 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.SeparatorTool VarLineSep1;
        
        #line default
        #line hidden
        
        
        #line 984 "..\..\TimePlotFormatRibbon.xaml"
        internal System.Windows.Controls.Grid nVarLineGrid1;
        
        #line default
        #line hidden
        
        
        #line 988 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblMarkerType;
        
        #line default
        #line hidden
        
        
        #line 989 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblMarkerSize;
        
        #line default
        #line hidden
        
        
        #line 990 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblInterval;
        
        #line default
        #line hidden
        
        
        #line 999 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblLineMarkerP;
        
        #line default
        #line hidden
        
        
        #line 1002 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool CmbPlotLineMarkerPicker;
        
        #line default
        #line hidden
        
        
        #line 1019 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Editors.XamMaskedEditor SizeMarkerSpinL;
        
        #line default
        #line hidden
        
        
        #line 1026 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Editors.XamMaskedEditor IntervalMarkerSpinL;
        
        #line default
        #line hidden
        
        
        #line 1037 "..\..\TimePlotFormatRibbon.xaml"
        internal System.Windows.Controls.Grid nVarLineGrid2;
        
        #line default
        #line hidden
        
        
        #line 1051 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.CheckBoxTool HideVarLineCheckBox;
        
        #line default
        #line hidden
        
        
        #line 1062 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup FontAnnoTextGroup;
        
        #line default
        #line hidden
        
        
        #line 1069 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool TextFontListCombo;
        
        #line default
        #line hidden
        
        
        #line 1078 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool TextFontSizeCombo;
        
        #line default
        #line hidden
        
        
        #line 1087 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblTextColor;
        
        #line default
        #line hidden
        
        
        #line 1090 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool CmbPlotTextColorPicker;
        
        #line default
        #line hidden
        
        
        #line 1115 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonGroup TextGroupFontButtons;
        
        #line default
        #line hidden
        
        
        #line 1121 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool BoldAnno;
        
        #line default
        #line hidden
        
        
        #line 1127 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool ItalicAnno;
        
        #line default
        #line hidden
        
        
        #line 1133 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ToggleButtonTool UnderscoreAnno;
        
        #line default
        #line hidden
        
        
        #line 1142 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblAlignment;
        
        #line default
        #line hidden
        
        
        #line 1150 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblDirection;
        
        #line default
        #line hidden
        
        
        #line 1155 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool AlignmentCombo;
        
        #line default
        #line hidden
        
        
        #line 1162 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblAttachment;
        
        #line default
        #line hidden
        
        
        #line 1163 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.LabelTool lblArrow;
        
        #line default
        #line hidden
        
        
        #line 1164 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool AttachmentCombo;
        
        #line default
        #line hidden
        
        
        #line 1174 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ComboEditorTool ArrowCombo;
        
        #line default
        #line hidden
        
        
        #line 1186 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonTool DirArrowLeft;
        
        #line default
        #line hidden
        
        
        #line 1195 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonTool DirArrowUp;
        
        #line default
        #line hidden
        
        
        #line 1205 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonTool DirArrowRight;
        
        #line default
        #line hidden
        
        
        #line 1213 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonTool DirArrowDown;
        
        #line default
        #line hidden
        
        
        #line 1269 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup TernaryUGroup;
        
        #line default
        #line hidden
        
        
        #line 1288 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RadioButtonTool nTernaryBtn1Triangular;
        
        #line default
        #line hidden
        
        
        #line 1295 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RadioButtonTool nTernaryBtn2Cartesian;
        
        #line default
        #line hidden
        
        
        #line 1308 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.RibbonGroup ExportPlotInfoGroup;
        
        #line default
        #line hidden
        
        
        #line 1323 "..\..\TimePlotFormatRibbon.xaml"
        internal Infragistics.Windows.Ribbon.ButtonTool ExportPlotInfoButtonTool;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ValvoTec;component/timeplotformatribbon.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\TimePlotFormatRibbon.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Plot = ((BelneLia.LanroVex.Modules.ApwnApplication.TimePlotFormatRibbon)(target));
            
            #line 15 "..\..\TimePlotFormatRibbon.xaml"
            this.Plot.Loaded += new System.Windows.RoutedEventHandler(this.PlotFormat_Loaded);
            
            #line default
            #line hidden
            
            #line 16 "..\..\TimePlotFormatRibbon.xaml"
            this.Plot.Unloaded += new System.Windows.RoutedEventHandler(this.PlotFormat_Unloaded);
            
            #line default
            #line hidden
            return;
            case 2:
            this.FontUGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 3:
            this.ObjListComboU = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 40 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.ObjListComboU)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.ObjListComboU_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 4:
            this.FontListComboU = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 51 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.FontListComboU)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.FontListComboU_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 5:
            this.AddText = ((Infragistics.Windows.Ribbon.ButtonTool)(target));
            
            #line 69 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.AddText)).Click += new System.Windows.RoutedEventHandler(this.AddText_Click);
            
            #line default
            #line hidden
            return;
            case 6:
            this.FontSizeComboU = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 88 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.FontSizeComboU)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.FontSizeComboU_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 7:
            this.GroupFontButtonsU = ((Infragistics.Windows.Ribbon.ButtonGroup)(target));
            return;
            case 8:
            this.BoldU = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 117 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.BoldU)).Click += new System.Windows.RoutedEventHandler(this.BoldU_Click);
            
            #line default
            #line hidden
            return;
            case 9:
            this.ItalicU = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 123 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.ItalicU)).Click += new System.Windows.RoutedEventHandler(this.ItalicU_Click);
            
            #line default
            #line hidden
            return;
            case 10:
            this.UnderScoreU = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 129 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.UnderScoreU)).Click += new System.Windows.RoutedEventHandler(this.UnderScoreU_Click);
            
            #line default
            #line hidden
            return;
            case 11:
            this.AxisUGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 12:
            this.XAxisMinTextEditBoxU = ((Infragistics.Windows.Editors.XamTextEditor)(target));
            
            #line 157 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.XAxisMinTextEditBoxU)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.XAxisMinTextEditBoxU_PreviewKeyDown);
            
            #line default
            #line hidden
            
            #line 158 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.XAxisMinTextEditBoxU)).LostFocus += new System.Windows.RoutedEventHandler(this.XAxisMinTextEditBoxU_LostFocus);
            
            #line default
            #line hidden
            return;
            case 13:
            this.lblXYAxisMinU = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 14:
            this.lblXYAxisMaxU = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 15:
            this.lblScaleXYU = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 16:
            this.lblYAxisMinU = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 17:
            this.YAxisMinTextEditBoxU = ((Infragistics.Windows.Editors.XamTextEditor)(target));
            
            #line 181 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.YAxisMinTextEditBoxU)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.YAxisMinTextEditBoxU_PreviewKeyDown);
            
            #line default
            #line hidden
            
            #line 182 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.YAxisMinTextEditBoxU)).LostFocus += new System.Windows.RoutedEventHandler(this.YAxisMinTextEditBoxU_LostFocus);
            
            #line default
            #line hidden
            return;
            case 18:
            this.lblXAxisMinU = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 19:
            this.XAxisMaxTextEditBoxU = ((Infragistics.Windows.Editors.XamTextEditor)(target));
            
            #line 189 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.XAxisMaxTextEditBoxU)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.XAxisMaxTextEditBoxU_PreviewKeyDown);
            
            #line default
            #line hidden
            
            #line 190 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.XAxisMaxTextEditBoxU)).LostFocus += new System.Windows.RoutedEventHandler(this.XAxisMaxTextEditBoxU_LostFocus);
            
            #line default
            #line hidden
            return;
            case 20:
            this.YAxisMaxTextEditBoxU = ((Infragistics.Windows.Editors.XamTextEditor)(target));
            
            #line 193 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.YAxisMaxTextEditBoxU)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.YAxisMaxTextEditBoxU_PreviewKeyDown);
            
            #line default
            #line hidden
            
            #line 194 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.YAxisMaxTextEditBoxU)).LostFocus += new System.Windows.RoutedEventHandler(this.YAxisMaxTextEditBoxU_LostFocus);
            
            #line default
            #line hidden
            return;
            case 21:
            this.XScaleListComboU = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 200 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.XScaleListComboU)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.XScaleListComboU_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 22:
            this.YScaleListComboU = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 211 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.YScaleListComboU)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.YScaleListComboU_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 23:
            this.btnYAxisMapU = ((Infragistics.Windows.Ribbon.ButtonTool)(target));
            
            #line 227 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.btnYAxisMapU)).Click += new System.Windows.RoutedEventHandler(this.btnYAxisMapU_Click);
            
            #line default
            #line hidden
            return;
            case 24:
            this.GridUGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 25:
            this.label7 = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 26:
            this.label8 = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 27:
            this.TypeListComboU = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 254 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.TypeListComboU)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.TypeListComboU_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 28:
            this.TypeListComboUT = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 262 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.TypeListComboUT)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.TypeListComboU_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 29:
            this.DisplayListComboU = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 268 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.DisplayListComboU)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.DisplayListComboU_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 30:
            this.FlipCoordinatesU = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 274 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.FlipCoordinatesU)).Click += new System.Windows.RoutedEventHandler(this.FlipCoordinatesU_Click);
            
            #line default
            #line hidden
            return;
            case 31:
            this.SquarePlotU = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 280 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.SquarePlotU)).Click += new System.Windows.RoutedEventHandler(this.SquarePlotU_Click);
            
            #line default
            #line hidden
            return;
            case 32:
            this.ZeroLineU = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 286 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.ZeroLineU)).Click += new System.Windows.RoutedEventHandler(this.ZeroLineU_Click);
            
            #line default
            #line hidden
            return;
            case 33:
            this.DiagonalLineU = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 292 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.DiagonalLineU)).Click += new System.Windows.RoutedEventHandler(this.DiagonalLineU_Click);
            
            #line default
            #line hidden
            return;
            case 34:
            this.MarkerUGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 35:
            this.lblMarkerSizeU = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 36:
            this.lblMarkerIntervalU = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 37:
            this.SizeSpinU = ((Infragistics.Windows.Editors.XamMaskedEditor)(target));
            
            #line 348 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.ValueEditor)(this.SizeSpinU)).ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.SizeSpinU_ValueChanged);
            
            #line default
            #line hidden
            return;
            case 38:
            this.IntervalSpinU = ((Infragistics.Windows.Editors.XamMaskedEditor)(target));
            
            #line 359 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.ValueEditor)(this.IntervalSpinU)).ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.IntervalSpinU_ValueChanged);
            
            #line default
            #line hidden
            return;
            case 39:
            this.DisplayUGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 40:
            this.DispTitle = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 374 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.DispTitle)).Click += new System.Windows.RoutedEventHandler(this.DispTitle_Click);
            
            #line default
            #line hidden
            return;
            case 41:
            this.DispLegend = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 384 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.DispLegend)).Click += new System.Windows.RoutedEventHandler(this.DispLegend_Click);
            
            #line default
            #line hidden
            return;
            case 42:
            this.DispTracker = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 394 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.DispTracker)).Click += new System.Windows.RoutedEventHandler(this.DispTracker_Click);
            
            #line default
            #line hidden
            return;
            case 43:
            this.AxisLabelsMenu = ((Infragistics.Windows.Ribbon.MenuTool)(target));
            
            #line 401 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.MenuToolBase)(this.AxisLabelsMenu)).Opened += new System.Windows.RoutedEventHandler(this.AxisLabels_Opened);
            
            #line default
            #line hidden
            
            #line 401 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.MenuToolBase)(this.AxisLabelsMenu)).Closed += new System.Windows.RoutedEventHandler(this.AxisLabels_Closed);
            
            #line default
            #line hidden
            return;
            case 44:
            this.DispXaxisLabel = ((Infragistics.Windows.Ribbon.ToolMenuItem)(target));
            
            #line 402 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.MenuItem)(this.DispXaxisLabel)).Click += new System.Windows.RoutedEventHandler(this.DispXaxisLabel_Click);
            
            #line default
            #line hidden
            return;
            case 45:
            this.YaxisLabelsSubMenu = ((Infragistics.Windows.Ribbon.ToolMenuItem)(target));
            return;
            case 46:
            this.VarLinesMenu = ((Infragistics.Windows.Ribbon.MenuTool)(target));
            
            #line 420 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.MenuToolBase)(this.VarLinesMenu)).Opened += new System.Windows.RoutedEventHandler(this.VarLines_Opened);
            
            #line default
            #line hidden
            
            #line 420 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.MenuToolBase)(this.VarLinesMenu)).Closed += new System.Windows.RoutedEventHandler(this.VarLines_Closed);
            
            #line default
            #line hidden
            return;
            case 47:
            this.VarLinesItem = ((Infragistics.Windows.Ribbon.ToolMenuItem)(target));
            
            #line 421 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.MenuItem)(this.VarLinesItem)).Click += new System.Windows.RoutedEventHandler(this.DispXaxisLabel_Click);
            
            #line default
            #line hidden
            return;
            case 48:
            this.PlotUGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 49:
            this.EditLegendU = ((Infragistics.Windows.Ribbon.ButtonTool)(target));
            
            #line 442 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.EditLegendU)).Click += new System.Windows.RoutedEventHandler(this.EditLegendU_Click_U);
            
            #line default
            #line hidden
            return;
            case 50:
            this.AutoUpdateU = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 455 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.AutoUpdateU)).Click += new System.Windows.RoutedEventHandler(this.AutoUpdateU_Click);
            
            #line default
            #line hidden
            return;
            case 51:
            this.FontTitleGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 52:
            this.TitleFontListCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 466 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.TitleFontListCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.TitleFontListCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 53:
            this.TitleFontSizeCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 485 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.TitleFontSizeCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.TitleFontSizeCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 54:
            this.TitleGroupFontButtons = ((Infragistics.Windows.Ribbon.ButtonGroup)(target));
            return;
            case 55:
            this.TitleBoldBtn = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 508 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.TitleBoldBtn)).Click += new System.Windows.RoutedEventHandler(this.TitleBoldBtn_Click);
            
            #line default
            #line hidden
            return;
            case 56:
            this.TitleItalicBtn = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 514 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.TitleItalicBtn)).Click += new System.Windows.RoutedEventHandler(this.TitleItalicBtn_Click);
            
            #line default
            #line hidden
            return;
            case 57:
            this.TitleUndescoreBtn = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 520 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.TitleUndescoreBtn)).Click += new System.Windows.RoutedEventHandler(this.TitleUndescoreBtn_Click);
            
            #line default
            #line hidden
            return;
            case 58:
            this.HideTitleCheckBox = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 528 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ToggleButton)(this.HideTitleCheckBox)).Checked += new System.Windows.RoutedEventHandler(this.HideTitleCheckBox_Checked);
            
            #line default
            #line hidden
            return;
            case 59:
            this.FontAxisLabelGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 60:
            this.AxisLabelFontListCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 551 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.AxisLabelFontListCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.AxisLabelFontListCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 61:
            this.AxisLabelFontSizeCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 561 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.AxisLabelFontSizeCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.AxisLabelFontSizeCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 62:
            this.lblAxisLabelColorP = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 63:
            this.CmbPlotAxisLabelColorPicker = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 567 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.FrameworkElement)(this.CmbPlotAxisLabelColorPicker)).Loaded += new System.Windows.RoutedEventHandler(this.CmbPlotAxisLabelColorPicker_Loaded);
            
            #line default
            #line hidden
            
            #line 568 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotAxisLabelColorPicker)).DropDownOpened += new System.EventHandler<System.Windows.RoutedEventArgs>(this.CmbPlotAxisLabelColorPicker_DropDownOpened);
            
            #line default
            #line hidden
            
            #line 569 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotAxisLabelColorPicker)).DropDownClosed += new System.EventHandler<System.Windows.RoutedEventArgs>(this.CmbPlotAxisLabelColorPicker_DropDownClosed);
            
            #line default
            #line hidden
            
            #line 570 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotAxisLabelColorPicker)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.CmbPlotAxisLabelColorPicker_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 64:
            this.AxisLabelGroupFontButtons = ((Infragistics.Windows.Ribbon.ButtonGroup)(target));
            return;
            case 65:
            this.AxisLabelBoldBtn = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 597 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.AxisLabelBoldBtn)).Click += new System.Windows.RoutedEventHandler(this.AxisLabelBoldBtn_Click);
            
            #line default
            #line hidden
            return;
            case 66:
            this.AxisLabelItalicBtn = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 602 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.AxisLabelItalicBtn)).Click += new System.Windows.RoutedEventHandler(this.AxisLabelItalicBtn_Click);
            
            #line default
            #line hidden
            return;
            case 67:
            this.AxisLabelUnderscoreBtn = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 607 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.AxisLabelUnderscoreBtn)).Click += new System.Windows.RoutedEventHandler(this.AxisLabelUnderscoreBtn_Click);
            
            #line default
            #line hidden
            return;
            case 68:
            this.HideAxisLabelCheckBox = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 617 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ToggleButton)(this.HideAxisLabelCheckBox)).Checked += new System.Windows.RoutedEventHandler(this.HideAxisLabelCheckBox_Checked);
            
            #line default
            #line hidden
            return;
            case 69:
            this.FontAxisScaleGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 70:
            this.AxisScaleGrid1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 71:
            this.AxisScaleCol5 = ((System.Windows.Controls.ColumnDefinition)(target));
            return;
            case 72:
            this.AxisScaleFontListCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 653 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.AxisScaleFontListCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.AxisScaleFontListCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 73:
            this.AxisScaleFontSizeCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 663 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.AxisScaleFontSizeCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.AxisScaleFontSizeCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 74:
            this.lblAxisScaleColorP = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 75:
            this.CmbPlotAxisScaleColorPicker = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 678 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.FrameworkElement)(this.CmbPlotAxisScaleColorPicker)).Loaded += new System.Windows.RoutedEventHandler(this.CmbPlotAxisScaleColorPicker_Loaded);
            
            #line default
            #line hidden
            
            #line 679 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotAxisScaleColorPicker)).DropDownOpened += new System.EventHandler<System.Windows.RoutedEventArgs>(this.CmbPlotAxisScaleColorPicker_DropDownOpened);
            
            #line default
            #line hidden
            
            #line 680 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotAxisScaleColorPicker)).DropDownClosed += new System.EventHandler<System.Windows.RoutedEventArgs>(this.CmbPlotAxisScaleColorPicker_DropDownClosed);
            
            #line default
            #line hidden
            
            #line 681 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotAxisScaleColorPicker)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.CmbPlotAxisScaleColorPicker_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 76:
            this.AxisScaleGroupFontButtons = ((Infragistics.Windows.Ribbon.ButtonGroup)(target));
            return;
            case 77:
            this.AxisScaleBoldBtn = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 714 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.AxisScaleBoldBtn)).Click += new System.Windows.RoutedEventHandler(this.AxisScaleBoldBtn_Click);
            
            #line default
            #line hidden
            return;
            case 78:
            this.AxisScaleItalicBtn = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 722 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.AxisScaleItalicBtn)).Click += new System.Windows.RoutedEventHandler(this.AxisScaleItalicBtn_Click);
            
            #line default
            #line hidden
            return;
            case 79:
            this.AxisScaleIUnderscoreBtn = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 730 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.AxisScaleIUnderscoreBtn)).Click += new System.Windows.RoutedEventHandler(this.AxisScaleIUnderscoreBtn_Click);
            
            #line default
            #line hidden
            return;
            case 80:
            this.lblAxisScaleMin = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 81:
            this.lblAxisScaleMax = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 82:
            this.AxisScaleMinTextEditBox = ((Infragistics.Windows.Editors.XamTextEditor)(target));
            
            #line 745 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.AxisScaleMinTextEditBox)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.AxisScaleMinTextEditBox_PreviewKeyDown);
            
            #line default
            #line hidden
            
            #line 746 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.AxisScaleMinTextEditBox)).LostFocus += new System.Windows.RoutedEventHandler(this.AxisScaleMinTextEditBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 83:
            this.AxisScaleMaxTextEditBox = ((Infragistics.Windows.Editors.XamTextEditor)(target));
            
            #line 754 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.AxisScaleMaxTextEditBox)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.AxisScaleMaxTextEditBox_PreviewKeyDown);
            
            #line default
            #line hidden
            
            #line 755 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.AxisScaleMaxTextEditBox)).LostFocus += new System.Windows.RoutedEventHandler(this.AxisScaleMaxTextEditBox_LostFocus);
            
            #line default
            #line hidden
            return;
            case 84:
            this.lblAxisScaleAS = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 85:
            this.AxisScaleCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 752 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.AxisScaleCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.AxisScaleCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 86:
            this.ResetAxisScaleBtn = ((Infragistics.Windows.Ribbon.ButtonTool)(target));
            
            #line 761 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.ResetAxisScaleBtn)).Click += new System.Windows.RoutedEventHandler(this.ResetAxisScaleBtn_Click);
            
            #line default
            #line hidden
            return;
            case 87:
            this.AxisScaleVarDescendsCheckBox = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 764 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.AxisScaleVarDescendsCheckBox)).Click += new System.Windows.RoutedEventHandler(this.AxisScaleVarDescendsCheckBox_Click);
            
            #line default
            #line hidden
            return;
            case 88:
            this.AxisScaleGrid2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 89:
            this.lblGridIntervalAS = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 90:
            this.GridIntervalTextEditBoxAS = ((Infragistics.Windows.Editors.XamTextEditor)(target));
            
            #line 782 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.GridIntervalTextEditBoxAS)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.GridIntervalTextEditBoxAS_PreviewKeyDown);
            
            #line default
            #line hidden
            
            #line 783 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.UIElement)(this.GridIntervalTextEditBoxAS)).LostFocus += new System.Windows.RoutedEventHandler(this.GridIntervalTextEditBoxAS_LostFocus);
            
            #line default
            #line hidden
            return;
            case 91:
            this.AxisScaleLockCheckBox = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 788 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.AxisScaleLockCheckBox)).Click += new System.Windows.RoutedEventHandler(this.AxisScaleLockCheckBox_Click);
            
            #line default
            #line hidden
            return;
            case 92:
            this.FontLegendGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 93:
            this.LegendFontListCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 803 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.LegendFontListCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.LegendFontListCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 94:
            this.LegendFontSizeCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 812 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.LegendFontSizeCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.LegendFontSizeCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 95:
            this.LegendGroupFontButtons = ((Infragistics.Windows.Ribbon.ButtonGroup)(target));
            return;
            case 96:
            this.BoldLegnd = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 831 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.BoldLegnd)).Click += new System.Windows.RoutedEventHandler(this.BoldLegnd_Click);
            
            #line default
            #line hidden
            return;
            case 97:
            this.ItalicLegend = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 836 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.ItalicLegend)).Click += new System.Windows.RoutedEventHandler(this.ItalicLegend_Click);
            
            #line default
            #line hidden
            return;
            case 98:
            this.UnderscoreLegend = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 841 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.UnderscoreLegend)).Click += new System.Windows.RoutedEventHandler(this.UnderscoreLegend_Click);
            
            #line default
            #line hidden
            return;
            case 99:
            this.HideLegendCheckBox = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 850 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ToggleButton)(this.HideLegendCheckBox)).Checked += new System.Windows.RoutedEventHandler(this.HideLegendCheckBox_Checked);
            
            #line default
            #line hidden
            return;
            case 100:
            this.EditLegend = ((Infragistics.Windows.Ribbon.ButtonTool)(target));
            
            #line 858 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.EditLegend)).Click += new System.Windows.RoutedEventHandler(this.EditLegend_Click_L);
            
            #line default
            #line hidden
            return;
            case 101:
            this.FontVarLineGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 102:
            this.nVarLineGrid0 = ((System.Windows.Controls.Grid)(target));
            return;
            case 103:
            this.lblVarLineDisplay = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 104:
            this.DisplayListComboVarLine = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 885 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.DisplayListComboVarLine)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.DisplayListComboVarLine_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 105:
            this.MTLine = ((Infragistics.Windows.Ribbon.MenuTool)(target));
            
            #line 892 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.MenuToolBase)(this.MTLine)).Opening += new System.EventHandler<Infragistics.Windows.Ribbon.Events.ToolOpeningEventArgs>(this.MTLine_Opening);
            
            #line default
            #line hidden
            return;
            case 106:
            this.TMIColorPicker = ((Infragistics.Windows.Ribbon.ToolMenuItem)(target));
            
            #line 895 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.MenuItem)(this.TMIColorPicker)).Click += new System.Windows.RoutedEventHandler(this.MTLineToolMenuItem_Click);
            
            #line default
            #line hidden
            return;
            case 107:
            this.MTWeight = ((Infragistics.Windows.Ribbon.MenuTool)(target));
            
            #line 917 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.MenuToolBase)(this.MTWeight)).Opened += new System.Windows.RoutedEventHandler(this.MTWeight_Opened);
            
            #line default
            #line hidden
            return;
            case 108:
            
            #line 919 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.ToolMenuItem)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LineWeightToolMenuItem_PreviewMouseDown);
            
            #line default
            #line hidden
            return;
            case 109:
            
            #line 926 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.ToolMenuItem)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LineWeightToolMenuItem_PreviewMouseDown);
            
            #line default
            #line hidden
            return;
            case 110:
            
            #line 933 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.ToolMenuItem)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LineWeightToolMenuItem_PreviewMouseDown);
            
            #line default
            #line hidden
            return;
            case 111:
            
            #line 940 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.ToolMenuItem)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LineWeightToolMenuItem_PreviewMouseDown);
            
            #line default
            #line hidden
            return;
            case 112:
            
            #line 947 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.ToolMenuItem)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LineWeightToolMenuItem_PreviewMouseDown);
            
            #line default
            #line hidden
            return;
            case 113:
            this.MTStyle = ((Infragistics.Windows.Ribbon.MenuTool)(target));
            
            #line 951 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.MenuToolBase)(this.MTStyle)).Opened += new System.Windows.RoutedEventHandler(this.MTStyle_Opened);
            
            #line default
            #line hidden
            return;
            case 114:
            
            #line 954 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.ToolMenuItem)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LineStyleToolMenuItem_PreviewMouseDown);
            
            #line default
            #line hidden
            return;
            case 115:
            
            #line 957 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.ToolMenuItem)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LineStyleToolMenuItem_PreviewMouseDown);
            
            #line default
            #line hidden
            return;
            case 116:
            
            #line 960 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.ToolMenuItem)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LineStyleToolMenuItem_PreviewMouseDown);
            
            #line default
            #line hidden
            return;
            case 117:
            
            #line 963 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.ToolMenuItem)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LineStyleToolMenuItem_PreviewMouseDown);
            
            #line default
            #line hidden
            return;
            case 118:
            
            #line 966 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Ribbon.ToolMenuItem)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LineStyleToolMenuItem_PreviewMouseDown);
            
            #line default
            #line hidden
            return;
            case 119:
            this.VarLinePreview = ((System.Windows.Controls.Canvas)(target));
            return;
            case 120:
            this.VarLine = ((System.Windows.Shapes.Line)(target));
            return;
            case 121:
            this.VarLineSep1 = ((Infragistics.Windows.Ribbon.SeparatorTool)(target));
            return;
            case 122:
            this.nVarLineGrid1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 123:
            this.lblMarkerType = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 124:
            this.lblMarkerSize = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 125:
            this.lblInterval = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 126:
            this.lblLineMarkerP = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 127:
            this.CmbPlotLineMarkerPicker = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 1007 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.FrameworkElement)(this.CmbPlotLineMarkerPicker)).Loaded += new System.Windows.RoutedEventHandler(this.CmbPlotLineMarkerPicker_Loaded);
            
            #line default
            #line hidden
            
            #line 1008 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotLineMarkerPicker)).DropDownOpened += new System.EventHandler<System.Windows.RoutedEventArgs>(this.CmbPlotLineMarkerPicker_DropDownOpened);
            
            #line default
            #line hidden
            
            #line 1009 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotLineMarkerPicker)).DropDownClosed += new System.EventHandler<System.Windows.RoutedEventArgs>(this.CmbPlotLineMarkerPicker_DropDownClosed);
            
            #line default
            #line hidden
            
            #line 1010 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotLineMarkerPicker)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.CmbPlotLineMarkerPicker_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 128:
            this.SizeMarkerSpinL = ((Infragistics.Windows.Editors.XamMaskedEditor)(target));
            
            #line 1020 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.ValueEditor)(this.SizeMarkerSpinL)).ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.SizeMarkerSpinL_ValueChanged);
            
            #line default
            #line hidden
            return;
            case 129:
            this.IntervalMarkerSpinL = ((Infragistics.Windows.Editors.XamMaskedEditor)(target));
            
            #line 1032 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.ValueEditor)(this.IntervalMarkerSpinL)).ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.IntervalMarkerSpinL_ValueChanged);
            
            #line default
            #line hidden
            return;
            case 130:
            this.nVarLineGrid2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 131:
            this.HideVarLineCheckBox = ((Infragistics.Windows.Ribbon.CheckBoxTool)(target));
            
            #line 1051 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ToggleButton)(this.HideVarLineCheckBox)).Checked += new System.Windows.RoutedEventHandler(this.HideVarLineCheckBox_Checked);
            
            #line default
            #line hidden
            return;
            case 132:
            this.FontAnnoTextGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 133:
            this.TextFontListCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 1070 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.TextFontListCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.TextFontListCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 134:
            this.TextFontSizeCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 1079 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.TextFontSizeCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.TextFontSizeCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 135:
            this.lblTextColor = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 136:
            this.CmbPlotTextColorPicker = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 1093 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.FrameworkElement)(this.CmbPlotTextColorPicker)).Loaded += new System.Windows.RoutedEventHandler(this.CmbPlotTextColorPicker_Loaded);
            
            #line default
            #line hidden
            
            #line 1094 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotTextColorPicker)).DropDownOpened += new System.EventHandler<System.Windows.RoutedEventArgs>(this.CmbPlotTextColorPicker_DropDownOpened);
            
            #line default
            #line hidden
            
            #line 1095 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotTextColorPicker)).DropDownClosed += new System.EventHandler<System.Windows.RoutedEventArgs>(this.CmbPlotTextColorPicker_DropDownClosed);
            
            #line default
            #line hidden
            
            #line 1096 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.CmbPlotTextColorPicker)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.CmbPlotTextColorPicker_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 137:
            this.TextGroupFontButtons = ((Infragistics.Windows.Ribbon.ButtonGroup)(target));
            return;
            case 138:
            this.BoldAnno = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 1123 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.BoldAnno)).Click += new System.Windows.RoutedEventHandler(this.BoldAnno_Click);
            
            #line default
            #line hidden
            return;
            case 139:
            this.ItalicAnno = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 1128 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.ItalicAnno)).Click += new System.Windows.RoutedEventHandler(this.ItalicAnno_Click);
            
            #line default
            #line hidden
            return;
            case 140:
            this.UnderscoreAnno = ((Infragistics.Windows.Ribbon.ToggleButtonTool)(target));
            
            #line 1133 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.UnderscoreAnno)).Click += new System.Windows.RoutedEventHandler(this.UnderscoreAnno_Click);
            
            #line default
            #line hidden
            return;
            case 141:
            this.lblAlignment = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 142:
            this.lblDirection = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 143:
            this.AlignmentCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 1156 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.AlignmentCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.AlignmentCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 144:
            this.lblAttachment = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 145:
            this.lblArrow = ((Infragistics.Windows.Ribbon.LabelTool)(target));
            return;
            case 146:
            this.AttachmentCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 1165 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.AttachmentCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.AttachmentCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 147:
            this.ArrowCombo = ((Infragistics.Windows.Ribbon.ComboEditorTool)(target));
            
            #line 1175 "..\..\TimePlotFormatRibbon.xaml"
            ((Infragistics.Windows.Editors.XamComboEditor)(this.ArrowCombo)).SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.ArrowCombo_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 148:
            this.DirArrowLeft = ((Infragistics.Windows.Ribbon.ButtonTool)(target));
            
            #line 1188 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.DirArrowLeft)).Click += new System.Windows.RoutedEventHandler(this.DirArrowLeft_Click);
            
            #line default
            #line hidden
            return;
            case 149:
            this.DirArrowUp = ((Infragistics.Windows.Ribbon.ButtonTool)(target));
            
            #line 1197 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.DirArrowUp)).Click += new System.Windows.RoutedEventHandler(this.DirArrowUp_Click);
            
            #line default
            #line hidden
            return;
            case 150:
            this.DirArrowRight = ((Infragistics.Windows.Ribbon.ButtonTool)(target));
            
            #line 1206 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.DirArrowRight)).Click += new System.Windows.RoutedEventHandler(this.DirArrowRight_Click);
            
            #line default
            #line hidden
            return;
            case 151:
            this.DirArrowDown = ((Infragistics.Windows.Ribbon.ButtonTool)(target));
            
            #line 1215 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.DirArrowDown)).Click += new System.Windows.RoutedEventHandler(this.DirArrowDown_Click);
            
            #line default
            #line hidden
            return;
            case 152:
            this.TernaryUGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 153:
            this.nTernaryBtn1Triangular = ((Infragistics.Windows.Ribbon.RadioButtonTool)(target));
            
            #line 1297 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.nTernaryBtn1Triangular)).Click += new System.Windows.RoutedEventHandler(this.RadioButtonTool_TernaryBtn1_Click);
            
            #line default
            #line hidden
            return;
            case 154:
            this.nTernaryBtn2Cartesian = ((Infragistics.Windows.Ribbon.RadioButtonTool)(target));
            
            #line 1305 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.nTernaryBtn2Cartesian)).Click += new System.Windows.RoutedEventHandler(this.RadioButtonTool_TernaryBtn2_Click);
            
            #line default
            #line hidden
            return;
            case 155:
            this.ExportPlotInfoGroup = ((Infragistics.Windows.Ribbon.RibbonGroup)(target));
            return;
            case 156:
            this.ExportPlotInfoButtonTool = ((Infragistics.Windows.Ribbon.ButtonTool)(target));
            
            #line 1325 "..\..\TimePlotFormatRibbon.xaml"
            ((System.Windows.Controls.Primitives.ButtonBase)(this.ExportPlotInfoButtonTool)).Click += new System.Windows.RoutedEventHandler(this.ExportPlotInfoButtonTool_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
