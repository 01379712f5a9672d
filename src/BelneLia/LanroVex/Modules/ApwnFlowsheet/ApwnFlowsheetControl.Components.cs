/*
 * Builds the flowsheet document control's ribbon and layout in code, and forwards some canvas
 * input to the pfs object. InitializeComponent creates a two-row grid with the ribbon on top and a
 * DockPanel below. It fills the Build and Format tabs, stores each tool in a field and wires its
 * click, open or value-change events to handlers in the other parts of this partial class. The
 * dependency properties registered here hold the ribbon's toggle and text state, and the font name
 * and size combos bind to two of them two-way. ForwardArrowKeysToCanvas turns arrow and Apps keys
 * into numeric codes for pfs.KeyDown, and ZoomTo converts a zoom factor into the scale value that
 * pfs.ZoomToScale takes.
 */
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.WpfControls.Engineering;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
	/// <summary>
	/// ApwnFlowsheetControl 的交互逻辑
	/// </summary>
	public partial class ApwnFlowsheetControl : ApwnDocumentControl, IDisposable, INotifyPropertyChanged
	{
    /// <summary>
    /// These fields hold the ribbon tools and layout parts that InitializeComponent creates, so
    /// that handlers elsewhere in the class can reach them. Each one stays null until
    /// InitializeComponent has run.
    /// </summary>
    internal Grid Grid_2;
    internal XamRibbon ribbonFlowsheet;
    internal RibbonTabItem Build;
    internal RibbonGroup RGFlowsheet;
    internal ButtonTool rbRotate;
    internal RibbonGroup RGUnitOperations;
    internal MenuTool MTUnitOperations;
    internal RibbonGroup RGStreamResults;
    internal ToolMenuItem ObjectID;
    internal ToolMenuItem GlobalData;
    internal ToolMenuItem Annotation;
    internal ToolMenuItem OLEObjects;
    internal ToolMenuItem DisplayCalculators;
    internal ToolMenuItem DisplayDesignSpecs;
    internal ToolMenuItem DisplayTransfers;
    internal ToolMenuItem DisplayMeasures;
    internal ToolMenuItem DisplayCalcConnections;
    internal ToolMenuItem DisplayMeasureConnections;
    internal ToolMenuItem DisplayOtherConnections;
    internal ComboEditorTool CmbSection;
    internal CheckBoxTool currentSelectionOnlyCheckBox;
    internal RibbonTabItem Format;
    internal RibbonGroup RGFont;
    internal ButtonGroup buttonGroupFonts;
    internal ButtonTool bEnargeFontR;
    internal ButtonTool bShrinkFontR;
    internal ComboEditorTool nIconSizeCombo;
    internal XPickerComboBox CmbTextColorPicker;
    internal RibbonGroup RGShapes;
    internal RibbonGroup RGStyles;
    internal MenuTool MTFill;
    internal ToolMenuItem TMIFillColorPicker;
    internal ToolMenuItem TMIFillNoFill;
    internal MenuTool MTLine;
    internal ToolMenuItem TMIColorPicker;
    internal MenuTool MTWeight;
    internal MenuTool MTStyle;
    internal ToolMenuItem TMIOutline;
    internal ToolMenuItem TMIDefault;
    internal RibbonGroup RGArrange;
    internal DockPanel panel;

    /// <summary>
    /// Being static, this reference is shared by every instance of the control rather than held per
    /// document.
    /// </summary>
    private static ApwnFlowsheetControl _lastActiveFlowsheet = null;
    private static readonly Guid ConnectionPointGuid = new Guid("B196B284-BAB4-101A-B69C-00AA00341D07");

    /// <summary>
    /// Each of these properties is registered once on the control type, so WPF bindings and the
    /// ribbon tools can read and set its value on any instance. Most use a
    /// FrameworkPropertyMetadata with no default value and no change callback.
    /// </summary>
    public static DependencyProperty DocumentActiveModeProperty = DependencyProperty.Register("DocumentActiveMode", typeof(ProblemModes), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty CanUndoProperty = DependencyProperty.Register("CanUndo", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty CanRedoProperty = DependencyProperty.Register("CanRedo", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty IsEnableDisplayModelLibraryProperty = DependencyProperty.Register("IsEnableDisplayModelLibrary", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty FontBoldProperty = DependencyProperty.Register("FontBold", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty FontItalicProperty = DependencyProperty.Register("FontItalic", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty FontUnderScoreProperty = DependencyProperty.Register("FontUnderScore", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty AlignLeftProperty = DependencyProperty.Register("AlignLeft", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty AlignCenterProperty = DependencyProperty.Register("AlignCenter", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty AlignRightProperty = DependencyProperty.Register("AlignRight", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    /// <summary>
    /// nIconSizeCombo binds its text two-way to FontSizeValue, so typing in the combo and setting
    /// this property update each other.
    /// </summary>
    public static DependencyProperty FontSizeValueProperty = DependencyProperty.Register("FontSizeValue", typeof(string), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    /// <summary>
    /// This property is registered under the name FontColorValue, which differs from its field
    /// name. It is the only one here with a change callback: FontColorPropertyChanged runs whenever
    /// the value changes, and it starts as an empty string.
    /// </summary>
    public static DependencyProperty FontColorProperty = DependencyProperty.Register("FontColorValue", typeof(string), typeof(ApwnFlowsheetControl), new PropertyMetadata("", FontColorPropertyChanged));
    /// <summary>
    /// fontNameCombo binds its text two-way to FontNameValue in InitializeComponent.
    /// </summary>
    public static DependencyProperty FontNameValueProperty = DependencyProperty.Register("FontNameValue", typeof(string), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty LineMenuActiveProperty = DependencyProperty.Register("LineMenuActive", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty FillMenuActiveProperty = DependencyProperty.Register("FillMenuActive", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty LineUseDefaultProperty = DependencyProperty.Register("LineUseDefault", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty LineUseDefaultCheckedProperty = DependencyProperty.Register("LineUseDefaultChecked", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty LineOutlineProperty = DependencyProperty.Register("LineOutline", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty LineOutlineCheckedProperty = DependencyProperty.Register("LineOutlineChecked", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty NoFillCheckedProperty = DependencyProperty.Register("NoFillChecked", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty IsEnableDisplayAidsProperty = DependencyProperty.Register("IsEnableDisplayAids", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty IsShowScalerProperty = DependencyProperty.Register("IsShowScaler", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty IsSnapToGridProperty = DependencyProperty.Register("IsSnapToGrid", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty IsGridProperty = DependencyProperty.Register("IsGrid", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty IsSelectModeProperty = DependencyProperty.Register("IsSelectMode", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty GridMenuSelectedIndexProperty = DependencyProperty.Register("GridMenuSelectedIndex", typeof(int), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty TemperatureProperty = DependencyProperty.Register("Temperature", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty GlobalShowCalcErrorProperty = DependencyProperty.Register("GlobalShowCalcError", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty GlobalShowCalcWarningProperty = DependencyProperty.Register("GlobalShowCalcWarning", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty GlobalShowDisabledProperty = DependencyProperty.Register("GlobalShowDisabled", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty PressureProperty = DependencyProperty.Register("Pressure", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty VaporFractionProperty = DependencyProperty.Register("VaporFraction", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty MassFlowRateProperty = DependencyProperty.Register("MassFlowRate", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty MoleFlowRateProperty = DependencyProperty.Register("MoleFlowRate", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty VolumeFlowRateProperty = DependencyProperty.Register("VolumeFlowRate", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty IconsWith3DProperty = DependencyProperty.Register("IconsWith3D", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty DutyPowerProperty = DependencyProperty.Register("DutyPower", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty IsEnableCopyCommandProperty = DependencyProperty.Register("IsEnableCopyCommand", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty IsEnablePanProperty = DependencyProperty.Register("IsEnablePan", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty IsEnablePageBreakCommandProperty = DependencyProperty.Register("IsEnablePageBreakCommand", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    /// <summary>
    /// This property is registered without metadata, so it has no default collection and is null
    /// until something assigns one.
    /// </summary>
    public static readonly DependencyProperty TextColorItemsProperty = DependencyProperty.Register("TextColorItems", typeof(ObservableCollection<UIElement>), typeof(ApwnFlowsheetControl));
    public static DependencyProperty ShowAllCheckProperty = DependencyProperty.Register("ShowAllCheck", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));
    public static DependencyProperty UnFlowsheetLockProperty = DependencyProperty.Register("UnFlowsheetLock", typeof(bool), typeof(ApwnFlowsheetControl), new FrameworkPropertyMetadata(null, null));

    private static string m_staticStrOleVerbSubject = string.Empty;

    /// <summary>
    /// Builds the whole visual tree in code. Row 0 of Grid_2 is Auto-sized and holds the ribbon;
    /// row 1 takes the remaining height and holds the DockPanel. Content is assigned only at the
    /// end, after every tool has been built and wired. FontNameList is replaced with a new empty
    /// list before it becomes the font combo's ItemsSource. The No Fill item shares
    /// TMIFillColorPicker_Click with the fill colour picker, and its checkbox has its own click
    /// handler. The weight and style submenus each get five items tagged 0 to 4, so their shared
    /// PreviewMouseDown handlers can tell which item was pressed.
    /// </summary>
    private void InitializeComponent()
    {
      Grid_2 = new Grid();
      Grid_2.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
      Grid_2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

      ribbonFlowsheet = new XamRibbon();
      Grid.SetRow(ribbonFlowsheet, 0);
      Grid_2.Children.Add(ribbonFlowsheet);

      // Build tab
      Build = new RibbonTabItem();
      Build.Name = "Build";
      ribbonFlowsheet.Tabs.Add(Build);

      RGFlowsheet = new RibbonGroup();
      rbRotate = new ButtonTool();
      rbRotate.Command = PFSRotateCommand;
      RGFlowsheet.Items.Add(rbRotate);
      Build.RibbonGroups.Add(RGFlowsheet);

      RGUnitOperations = new RibbonGroup();
      MenuTool unitOperationsMenu = new MenuTool();
      MTUnitOperations = unitOperationsMenu;
      unitOperationsMenu.Opened += MenuTool_Opened;
      RGUnitOperations.Items.Add(unitOperationsMenu);
      Build.RibbonGroups.Add(RGUnitOperations);

      RGStreamResults = new RibbonGroup();
      MenuTool displayOptionsMenu = new MenuTool();
      displayOptionsMenu.Opened += MenuTool_Opened;

      ObjectID = new ToolMenuItem();
      ObjectID.Click += ObjectID_Click;
      displayOptionsMenu.Items.Add(ObjectID);

      GlobalData = new ToolMenuItem();
      GlobalData.Click += GlobalData_Click;
      displayOptionsMenu.Items.Add(GlobalData);

      Annotation = new ToolMenuItem();
      Annotation.Click += Annotation_Click;
      displayOptionsMenu.Items.Add(Annotation);

      OLEObjects = new ToolMenuItem();
      OLEObjects.Click += OLEObjects_Click;
      displayOptionsMenu.Items.Add(OLEObjects);

      DisplayCalculators = new ToolMenuItem();
      DisplayCalculators.Click += DisplayCalculators_Click;
      displayOptionsMenu.Items.Add(DisplayCalculators);

      DisplayDesignSpecs = new ToolMenuItem();
      DisplayDesignSpecs.Click += DisplayDesignSpecs_Click;
      displayOptionsMenu.Items.Add(DisplayDesignSpecs);

      DisplayTransfers = new ToolMenuItem();
      DisplayTransfers.Click += DisplayTransfers_Click;
      displayOptionsMenu.Items.Add(DisplayTransfers);

      DisplayMeasures = new ToolMenuItem();
      DisplayMeasures.Click += DisplayMeasures_Click;
      displayOptionsMenu.Items.Add(DisplayMeasures);

      DisplayCalcConnections = new ToolMenuItem();
      DisplayCalcConnections.Click += DisplayCalcConnections_Click;
      displayOptionsMenu.Items.Add(DisplayCalcConnections);

      DisplayMeasureConnections = new ToolMenuItem();
      DisplayMeasureConnections.Click += DisplayMeasureConnections_Click;
      displayOptionsMenu.Items.Add(DisplayMeasureConnections);

      DisplayOtherConnections = new ToolMenuItem();
      DisplayOtherConnections.Click += DisplayOtherConnections_Click;
      displayOptionsMenu.Items.Add(DisplayOtherConnections);

      RGStreamResults.Items.Add(displayOptionsMenu);

      CmbSection = new ComboEditorTool();
      CmbSection.ValueChanged += ComboEditorTool_ValueChanged;
      RGStreamResults.Items.Add(CmbSection);

      currentSelectionOnlyCheckBox = new CheckBoxTool();
      currentSelectionOnlyCheckBox.Command = CurrentSelectionOnlyCommand;
      RGStreamResults.Items.Add(currentSelectionOnlyCheckBox);
      Build.RibbonGroups.Add(RGStreamResults);

      // Format tab
      Format = new RibbonTabItem();
      Format.Name = "Format";
      ribbonFlowsheet.Tabs.Add(Format);

      RGFont = new RibbonGroup();
      ComboEditorTool fontNameCombo = new ComboEditorTool();
      FontNameList = new List<string>();
      fontNameCombo.ItemsSource = FontNameList;
      fontNameCombo.SetBinding(TextBox.TextProperty, new Binding("FontNameValue") { Source = this, Mode = BindingMode.TwoWay });
      fontNameCombo.SelectedItemChanged += fontName_SelectedItemChanged;
      RGFont.Items.Add(fontNameCombo);

      buttonGroupFonts = new ButtonGroup();
      bEnargeFontR = new ButtonTool();
      bEnargeFontR.Click += bEnargeFontR_Click;
      buttonGroupFonts.Items.Add(bEnargeFontR);
      bShrinkFontR = new ButtonTool();
      bShrinkFontR.Click += bShrinkFontR_Click;
      buttonGroupFonts.Items.Add(bShrinkFontR);
      RGFont.Items.Add(buttonGroupFonts);

      nIconSizeCombo = new ComboEditorTool();
      nIconSizeCombo.SetBinding(TextBox.TextProperty, new Binding("FontSizeValue") { Source = this, Mode = BindingMode.TwoWay });
      nIconSizeCombo.SelectedItemChanged += fontSize_SelectedItemChanged;
      RGFont.Items.Add(nIconSizeCombo);

      CmbTextColorPicker = new XPickerComboBox();
      CmbTextColorPicker.SelectedItemChanged += CmbTextColorPicker_SelectedItemChanged;
      CmbTextColorPicker.DropDownOpened += CmbTextColorPicker_DropDownOpened;
      RGFont.Items.Add(CmbTextColorPicker);
      Format.RibbonGroups.Add(RGFont);

      RGShapes = new RibbonGroup();
      Format.RibbonGroups.Add(RGShapes);

      RGStyles = new RibbonGroup();

      MTFill = new MenuTool();
      MTFill.Opening += MTFill_Opening;
      TMIFillColorPicker = new ToolMenuItem();
      TMIFillColorPicker.Name = "TMIFillColorPicker";
      TMIFillColorPicker.Template = ColorPickerTemplate("FillColorPicker");
      TMIFillColorPicker.Click += TMIFillColorPicker_Click;
      MTFill.Items.Add(TMIFillColorPicker);
      MTFill.Items.Add(new Separator());
      TMIFillNoFill = new ToolMenuItem();
      TMIFillNoFill.Click += TMIFillColorPicker_Click;
      CheckBoxTool noFillCheckBox = new CheckBoxTool();
      noFillCheckBox.Click += CheckBoxNoFill_Click;
      TMIFillNoFill.Header = noFillCheckBox;
      MTFill.Items.Add(TMIFillNoFill);
      RGStyles.Items.Add(MTFill);

      MTLine = new MenuTool();
      MTLine.Opening += MTLine_Opening;
      TMIColorPicker = new ToolMenuItem();
      TMIColorPicker.Name = "TMIColorPicker";
      TMIColorPicker.Template = ColorPickerTemplate("LineColorPicker");
      TMIColorPicker.Click += MTLineToolMenuItem_Click;
      MTLine.Items.Add(TMIColorPicker);
      MTLine.Items.Add(new Separator());

      MTWeight = new MenuTool();
      MTWeight.Opened += MTWeight_Opened;
      for (int i = 0; i < 5; i++)
      {
        ToolMenuItem weightItem = new ToolMenuItem();
        weightItem.Tag = i;
        weightItem.PreviewMouseDown += LineWeightToolMenuItem_PreviewMouseDown;
        MTWeight.Items.Add(weightItem);
      }
      MTLine.Items.Add(MTWeight);

      MTStyle = new MenuTool();
      MTStyle.Opened += MTStyle_Opened;
      for (int i = 0; i < 5; i++)
      {
        ToolMenuItem styleItem = new ToolMenuItem();
        styleItem.Tag = i;
        styleItem.PreviewMouseDown += LineStyleToolMenuItem_PreviewMouseDown;
        MTStyle.Items.Add(styleItem);
      }
      MTLine.Items.Add(MTStyle);
      MTLine.Items.Add(new Separator());

      TMIOutline = new ToolMenuItem();
      CheckBox outlineCheckBox = new CheckBox();
      outlineCheckBox.Click += ChkOutline_Click;
      TMIOutline.Header = outlineCheckBox;
      MTLine.Items.Add(TMIOutline);

      TMIDefault = new ToolMenuItem();
      CheckBox useDefaultCheckBox = new CheckBox();
      useDefaultCheckBox.Click += ChkUseDefault_Click;
      TMIDefault.Header = useDefaultCheckBox;
      MTLine.Items.Add(TMIDefault);

      RGStyles.Items.Add(MTLine);
      Format.RibbonGroups.Add(RGStyles);

      RGArrange = new RibbonGroup();
      Format.RibbonGroups.Add(RGArrange);

      panel = new DockPanel();
      Grid.SetRow(panel, 1);
      Grid_2.Children.Add(panel);

      Content = Grid_2;
    }

    /// <summary>
    /// The template of a colour menu item: the item is the colour picker, found by its name.
    /// </summary>
    private static ControlTemplate ColorPickerTemplate(string pickerName)
    {
      // The template's visual tree is a single TextColorPicker, so the picker replaces the menu
      // item's normal look entirely. For example, the fill item gets a picker named
      // "FillColorPicker".
      return new ControlTemplate(typeof(ToolMenuItem)) { VisualTree = new FrameworkElementFactory(typeof(TextColorPicker), pickerName) };
    }

    /// <summary>
    /// Handles key presses so that the up, down, left, right and Apps keys reach the canvas through
    /// pfs rather than the focused WPF element. All other keys pass through untouched.
    /// </summary>
    void ForwardArrowKeysToCanvas(object o, KeyEventArgs e)
    {
      if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Apps)
      {
        // Marking the event handled keeps WPF from also processing these keys, for example moving
        // focus between ribbon tools.
        e.Handled = true;
        // The outer if admits only the five keys listed in the switch, so num is always replaced
        // before the call, and 0 is never sent.
        int num = 0;
        switch (e.Key)
        {
          case Key.Apps:
            num = 93;
            break;
          case Key.Up:
            num = 38;
            break;
          case Key.Right:
            num = 39;
            break;
          case Key.Down:
            num = 40;
            break;
          case Key.Left:
            num = 37;
            break;
        }
        // Each key is sent with the fixed arguments 1 and 0 after its code. For example, Key.Left
        // sends 37.
        pfs.KeyDown(num, 1, 0);
      }
    }

    /// <summary>
    /// Zooms the canvas so its zoom factor becomes z. The scale sent is DefaultScaleLevel divided
    /// by z, so a larger z gives a smaller scale value. For example, a DefaultScaleLevel of 1.0 and
    /// z of 2 send 0.5f.
    /// </summary>
    private void ZoomTo(double z)
    { 
      // The scale is sent only when the current Zoom differs from z, so asking for the zoom
      // already in effect makes no call to pfs.
      if (Zoom != z)
      pfs.ZoomToScale((float)(DefaultScaleLevel / z));
    }
  }
}
