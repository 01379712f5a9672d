/*
 * Sets up the time-plot format ribbon tab. The constructor builds the installed font name list,
 * the 6 to 30 font size list and twelve marker image brushes. The first Loaded event binds those
 * lists to six font and six size combo boxes, sets DoubleLimit objects as the data context of the
 * axis limit text boxes, and runs the remaining group setup. SetPlotToFormat stores a plot control
 * in _plot, then either refreshes its axes or applies its user-flag settings, focuses it and
 * subscribes to its flip event so the FlipCoordinatesU check box follows the plot; Unloaded
 * removes that subscription.
 */
using BelneLia.LanroVex.MMControls;
using AxPFSPlotLib;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Ribbon;
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Windows;
using System.Windows.Media;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for TimePlotFormatRibbon.xaml
    /// </summary>
    public partial class TimePlotFormatRibbon : RibbonTabItem
    {
        /// <summary>
        /// The plot control being formatted; it is null until SetPlotToFormat is called and is
        /// replaced by each later call.
        /// </summary>
        private AxPfsplot _plot;

        private bool isTextTabInit,
                     isTitleTabInit,
                     isLegendTabInit,
                     isVarLineTabInit,
                     isdAxisLabelTabInit,
                     isAxisScaleTabInit;

        /// <summary>
        /// Both bounds are inclusive, so InitializedSizeList yields the 25 strings "6" through
        /// "30".
        /// </summary>
        private const Int32 ifontSizeMin6 = 6;
        private const Int32 ifontSizeMax30 = 30;

        /// <summary>
        /// Static, so the installed font collection is created once and shared by every ribbon
        /// instance; each instance copies its family names into fontList.
        /// </summary>
        private static InstalledFontCollection FontNameList = new InstalledFontCollection();
        private Boolean bfOrgnlAxisValues = false;
        /// <summary>
        /// One list instance becomes the ItemsSource of all six font combo boxes, so they all show
        /// the same entries; sizeList is shared the same way by the six size combo boxes.
        /// </summary>
        private List<String> fontList { get; set; }
        private List<String> sizeList { get; set; }

        /// <summary>
        /// Set to true at the end of the first Loaded pass; while it is false, the next Loaded
        /// event runs the one-time setup.
        /// </summary>
        public bool bIsCreated { get; set; }
        public int iPlotType { get; set; }
        public int iSelection { get; set; }

        private short miTextFontColor;
        private short miTextDirection;
        private short iAnnoFontSize;
        private short miLineColor;
        private short miLineWidth;
        private short miLineStyle;
        private short miLineMarker;
        private short miAxisLabelColor;
        private short miAxisScaleColor;

        private Double mdAxisMin;
        private Double mdAxisMax;
        private Double mdGridInterval;

        private GridLength glXamlAxisScaleCol5;
        private GridLength glTriangleAxisScaleCol5;

        private bool IsFocusFlag;
        private bool bXAxisRangeModified;
        private bool bYAxisRangeModified;
        private bool bSelectedAxisRangeModified;

        private Double dTriangleFontAxisScaleGroupWidth = 590d;
        private Double dTriangleAxisScaleGrid1Width = 404d;

        /// <summary>
        /// Filled once by CreateMarkerPickerList with twelve brushes; it is public, so other code
        /// reads it directly.
        /// </summary>
        public List<ImageBrush> markerPickerList = new List<ImageBrush>();

        /// <summary>
        /// These DoubleLimit instances become the DataContext of the axis minimum, axis maximum and
        /// grid interval text boxes in PlotFormat_Loaded, so those boxes bind to them and not to
        /// the double fields below.
        /// </summary>
        public TimePlotFormatRibbon.DoubleLimit mDXMinLimitU = new TimePlotFormatRibbon.DoubleLimit();
        public TimePlotFormatRibbon.DoubleLimit mDXMaxLimitU = new TimePlotFormatRibbon.DoubleLimit();
        public TimePlotFormatRibbon.DoubleLimit mDYMinLimitU = new TimePlotFormatRibbon.DoubleLimit();
        public TimePlotFormatRibbon.DoubleLimit mDYMaxLimitU = new TimePlotFormatRibbon.DoubleLimit();

        public TimePlotFormatRibbon.DoubleLimit mDAxisMinLimit = new TimePlotFormatRibbon.DoubleLimit();
        public TimePlotFormatRibbon.DoubleLimit mDAxisMaxLimit = new TimePlotFormatRibbon.DoubleLimit();
        public TimePlotFormatRibbon.DoubleLimit mDGridInterval = new TimePlotFormatRibbon.DoubleLimit();
        private Double mdXaxisMinU;

        private Double mdXaxisMaxU;

        // U-units:
        private Double mdYaxisMinU;

        private Double mdYaxisMaxU;

        /// <summary>
        /// The picker controls are built by field initializers, which run before the constructor
        /// body; each one gets a fixed Name.
        /// </summary>
        PlotColorPicker mPlotPicker = new PlotColorPicker()
        {
            Name = "UserControlPlotTextColor"
        };

        // Plot Line marker picker user control
        MarkerTypePicker mPlotLineMarkerPicker = new MarkerTypePicker()
        {
            Name = "UserControlPlotLineMarker"
        };
        PlotColorPicker mPlotAxisLabelColorPicker = new PlotColorPicker()
        {
            Name = "UserControlPlotAxisLabelColor"
        };
        PlotColorPicker mPlotAxisScaleColorPicker = new PlotColorPicker()
        {
            Name = "UserControlPlotAxisScaleColor"
        };

        /// <summary>
        /// Constructor
        /// </summary>
        public TimePlotFormatRibbon()
        {
            // InitializeComponent must run first so the named XAML elements exist; the lists built
            // next are only bound to the combo boxes later, in PlotFormat_Loaded.
            InitializeComponent();
            InitializeFontList();
            InitializedSizeList();
            CreateMarkerPickerList();

            // With bIsCreated false, the first Loaded event performs the full setup; iPlotType
            // starts at -1 and iSelection at 0.
            this.iPlotType = -1;
            this.iSelection = 0;
            this.bIsCreated = false;
            this.isVarLineTabInit = false;
        }

        private void PlotFormat_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded again whenever the tab re-enters the visual tree; the flag
            // limits setup to the first load, while UpdateExportPlotInfoGroup below runs on every
            // load.
            if (!bIsCreated)
            {
                if (_plot != null)
                {
                    // Plot events are switched off for the whole setup and switched back on at the
                    // end; if _plot is still null, setup runs without either call.
                    _plot.EnableFireEvent(false);
                }
                
                // initialized all the axis text box
                XAxisMinTextEditBoxU.DataContext = mDXMinLimitU;
                XAxisMaxTextEditBoxU.DataContext = mDXMaxLimitU;

                YAxisMinTextEditBoxU.DataContext = mDYMinLimitU;
                YAxisMaxTextEditBoxU.DataContext = mDYMaxLimitU;

                AxisScaleMinTextEditBox.DataContext = this.mDAxisMinLimit;
                AxisScaleMaxTextEditBox.DataContext = this.mDAxisMaxLimit;
                GridIntervalTextEditBoxAS.DataContext = this.mDGridInterval;

                // Axis Scale Column width
                GridLengthConverter converter = new GridLengthConverter();
                // ConvertFromInvariantString turns "90" into an absolute GridLength of 90 and "0"
                // into a zero-width one; both are kept in fields for the axis scale column layout.
                this.glXamlAxisScaleCol5 = (GridLength)converter
                    .ConvertFromInvariantString("90");
                this.glTriangleAxisScaleCol5 = (GridLength)converter
                    .ConvertFromInvariantString("0");

                InitPlotIvents();

                BindAllFontCombo();
                BindAllSizeCombo();

                // The group visibility and font group setup run only after all twelve combo boxes
                // have their items sources.
                this.InitialFormatGroupsVisualization();
                this.InitializeFontUnselectedGroup();

                // set _plot to enable fire event. check the status of format dialog will call back plot's value
                // if _plot part's variable is not null.
                if (_plot != null)
                {
                    _plot.EnableFireEvent(true);
                }

                // Set only after events are re-enabled, so a later Loaded skips the whole block
                // above.
                this.bIsCreated = true;
            }

            // Check if there were changes in active Session and update ribbon buttons
            UpdateExportPlotInfoGroup();
        }

        private void PlotFormat_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_plot != null)
            {
                // A new delegate for the same method and target compares equal to the one added in
                // SetPlotToFormat, so this removes that subscription.
                _plot.FlippedFlagChanged -= new _DPfsplotEvents_FlippedFlagChangedEventHandler(_plot_FlippedFlagChanged);
            }
        }

        private void InitializeFontList()
        {
            this.fontList = new List<String>();
            // Family names are added in the collection's enumeration order, with no filtering of
            // duplicates.
            foreach (System.Drawing.FontFamily family in FontNameList.Families)
            {
                this.fontList.Add(family.Name);
            }
        }

        private void InitializedSizeList()
        {
            this.sizeList = new List<String>();
            // The loop runs from 6 to 30 inclusive and stores each size as text, so the combo box
            // items are strings, not numbers.
            for (int i = TimePlotFormatRibbon.ifontSizeMin6; 
                    i <= TimePlotFormatRibbon.ifontSizeMax30; i++ )
            {
                this.sizeList.Add(i.ToString());
            }
        }

        private void BindAllFontCombo()
        {
            this.FontListComboU.ItemsSource = this.fontList;
            this.TitleFontListCombo.ItemsSource = this.fontList;
            this.AxisLabelFontListCombo.ItemsSource = this.fontList;
            this.AxisScaleFontListCombo.ItemsSource = this.fontList;
            this.LegendFontListCombo.ItemsSource = this.fontList;
            this.TextFontListCombo.ItemsSource = this.fontList;
        }

        private void BindAllSizeCombo()
        {
            this.FontSizeComboU.ItemsSource = this.sizeList;
            this.TitleFontSizeCombo.ItemsSource = this.sizeList;
            this.AxisLabelFontSizeCombo.ItemsSource = this.sizeList;
            this.AxisScaleFontSizeCombo.ItemsSource = this.sizeList;
            this.LegendFontSizeCombo.ItemsSource = this.sizeList;
            this.TextFontSizeCombo.ItemsSource = this.sizeList;
        }

        private void CreateMarkerPickerList()
        {
            // Pack URI prefix into the assembly that holds the PlotFormatRibbon type, pointing at
            // its icon folder; each marker file name is appended to it.
            String sPath = "pack://application:,,,/" + typeof(PlotFormatRibbon).Assembly.FullName + ";component/Modules/TormedorApplication/Icons/";
            // Set up Icon Picker for Line markers
            ImageBrush ib1 = new ImageBrush();
            // The markers are added in the order 6, 7, 8, 9, 10, 1, 2, 3, 4, 5, 11, 12, so
            // position 0 in markerPickerList holds Marker6 and position 5 holds Marker1.
            ib1.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker6.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib1);
            // -
            ImageBrush ib2 = new ImageBrush();
            ib2.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker7.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib2);
            // -
            ImageBrush ib3 = new ImageBrush();
            ib3.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker8.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib3);
            // -
            ImageBrush ib4 = new ImageBrush();
            ib4.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker9.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib4);
            // -
            ImageBrush ib5 = new ImageBrush();
            ib5.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker10.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib5);
            // -
            ImageBrush ib6 = new ImageBrush();
            ib6.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker1.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib6);

            ImageBrush ib7 = new ImageBrush();
            ib7.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker2.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib7);
            // -
            ImageBrush ib8 = new ImageBrush();
            ib8.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker3.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib8);
            // -
            ImageBrush ib9 = new ImageBrush();
            ib9.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker4.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib9);
            // -
            ImageBrush ib10 = new ImageBrush();
            ib10.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker5.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib10);
            // -
            ImageBrush ib11 = new ImageBrush();
            ib11.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker11.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib11);

            ImageBrush ib12 = new ImageBrush();
            ib12.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(sPath + "Marker12.ico", UriKind.RelativeOrAbsolute));
            this.markerPickerList.Add(ib12);
        }

        /// <summary>
        /// This overload always refreshes the axes with UpdateAxis before it focuses the plot and
        /// subscribes to its flip event.
        /// </summary>
        public void SetPlotToFormat(AxPfsplot plot)
        {
            _plot = plot;

            _plot.UpdateAxis();

            this._plot.Focus();
            this._plot.FlippedFlagChanged += new _DPfsplotEvents_FlippedFlagChangedEventHandler(_plot_FlippedFlagChanged);
        }
        /// <summary>
        /// Behaves like the single-argument overload when updateAxis is true; when it is false,
        /// ApplySettingByUserFlag is called instead of UpdateAxis.
        /// </summary>
        public void SetPlotToFormat(AxPfsplot plot,bool updateAxis)
        {
            _plot = plot;

            if (updateAxis)
            {
                _plot.UpdateAxis();
            }
            else
            {
                _plot.ApplySettingByUserFlag();
            }

            this._plot.Focus();
            this._plot.FlippedFlagChanged += new _DPfsplotEvents_FlippedFlagChangedEventHandler(_plot_FlippedFlagChanged);
        }

        private void _plot_FlippedFlagChanged(object sender, _DPfsplotEvents_FlippedFlagChangedEvent e)
        {
            // Copies the plot's flipped state into the check box; for example, e.bFlipped set to
            // true checks FlipCoordinatesU.
            this.FlipCoordinatesU.IsChecked = e.bFlipped;
        }

        #region Axis Tabs General Functions
        /// <summary>
        /// Indexes 0 to 15 map to fixed colors; any other value, including negatives and 16, falls
        /// to the default case and yields Transparent. For example, 3 gives the opaque color with
        /// red 255, green 64 and blue 128.
        /// </summary>
        private Color GetLineColorFromIndex(Int32 iLineColor)
        {
            Color selectedColor = new Color();
            // Match the index to the color and set the previewer to the selected color
            switch (iLineColor)
            {
                case 0:
                    selectedColor = Colors.Black;
                    break;
                case 1:
                    selectedColor = Colors.Navy;
                    break;
                case 2:
                    selectedColor = Colors.Green;
                    break;
                case 3:
                    // Colors with no named constant are built with FromArgb, and alpha 255 makes
                    // them fully opaque.
                    selectedColor = Color.FromArgb(255, 255, 64, 128);
                    break;
                case 4:
                    selectedColor = Color.FromArgb(255, 192, 64, 192);
                    break;
                case 5:
                    selectedColor = Colors.Gray;
                    break;
                case 6:
                    selectedColor = Color.FromArgb(255, 32, 160, 160);
                    break;
                case 7:
                    selectedColor = Color.FromArgb(255, 192, 192, 192);
                    break;
                case 8:
                    selectedColor = Color.FromArgb(255, 192, 192, 0);
                    break;
                case 9:
                    selectedColor = Colors.Blue;
                    break;
                case 10:
                    selectedColor = Colors.Lime;
                    break;
                case 11:
                    selectedColor = Colors.Red;
                    break;
                case 12:
                    selectedColor = Colors.Magenta;
                    break;
                case 13:
                    selectedColor = Color.FromArgb(255, 224, 224, 224);
                    break;
                case 14:
                    selectedColor = Colors.Aqua;
                    break;
                case 15:
                    selectedColor = Colors.Yellow;
                    break;
                default:
                    selectedColor = Colors.Transparent;
                    break;

            }
            return selectedColor;
        }

        #endregion
    }
}
