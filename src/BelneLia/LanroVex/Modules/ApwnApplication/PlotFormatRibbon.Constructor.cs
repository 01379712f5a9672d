/*
 * Holds the construction and setup half of a WPF ribbon tab that edits the formatting of a linked
 * plot control. The constructor fills shared lists of font names, the size strings 6 to 30 and
 * twelve marker image brushes. SetPlotToFormat then links the plot and subscribes to its flip
 * event, and Unloaded removes that subscription. On the first Loaded event, the edit boxes are
 * bound to the DoubleLimit objects and every font and size combo is filled, with the plot's events
 * switched off during that setup. SetPlotToFormat must run before that first load, or the
 * plot-dependent steps in Loaded are skipped.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Ribbon;
using System.ComponentModel;
using System.Drawing.Text;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Localization.WpfPlotWizards;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for PlotFormatRibbon.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Big number class and function def in plot format")]

    public partial class PlotFormatRibbon : RibbonTabItem
    {
        /// <summary>
        /// Inclusive bounds for InitializedSizeList, which produces 25 entries, "6" through "30".
        /// </summary>
        private const int ifontSizeMin6 = 6;
        private const int ifontSizeMax30 = 30;
        /// <summary>
        /// One instance of each list is assigned as ItemsSource to six combos, so every font combo
        /// and every size combo shows the same list.
        /// </summary>
        private List<string> fontList { get; set; }
        private List<string> sizeList { get; set; }

        private bool bfOrgnlAxisValues = false;
        private bool resetRangeForEstExpPlot = false;
        /// <summary>
        /// True: PlotFormatMenuTab created, otherwise, false;
        /// </summary>
        public bool bIsCreated { get; set; }
        public int iPlotType { get; set; }
        public int iSelection { get; set; }

        /// <summary>
        /// Twelve brushes in list order Marker6 to Marker10, then Marker1 to Marker5, then Marker11
        /// and Marker12. A brush's index is its position in the list, not its file number: index 0
        /// is Marker6 and index 5 is Marker1.
        /// </summary>
        public List<ImageBrush> markerPickerList = new List<ImageBrush>();

        /// <summary>
        /// Appends without clearing the list, so a second call would add twelve duplicate brushes;
        /// only the constructor calls it here.
        /// </summary>
        private void CreateMarkerPickerList()
        {
            // Pack URI prefix built from this assembly's FullName; each icon file name below is
            // appended to it.
            string imageSourcePath = "pack://application:,,,/" + typeof(PlotFormatRibbon).Assembly.FullName + ";component/Modules/TormedorApplication/Icons/";

            // A new brush is created for each entry, so the list holds twelve distinct ImageBrush
            // objects even though the variable is reused.
            ImageBrush imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker6.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);

            imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker7.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);

            imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker8.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);

            imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker9.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);

            imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker10.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);

            imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker1.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);

            imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker2.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);

            imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker3.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);

            imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker4.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);

            imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker5.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);

            imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker11.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);

            imageBrush = new ImageBrush();
            imageBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSourcePath + "Marker12.ico", UriKind.RelativeOrAbsolute));
            markerPickerList.Add(imageBrush);
        }

        /// <summary>
        /// Only sets up lists and defaults; no plot is linked yet, so all plot-dependent work waits
        /// for SetPlotToFormat and the first Loaded event.
        /// </summary>
        public PlotFormatRibbon()
        {
            this.InitializeComponent();
            InitializeFontList();
            InitializedSizeList();
            CreateMarkerPickerList();
            // -1 marks that no plot type has been assigned yet.
            iPlotType = -1;
            iSelection = 0;
            this.bIsCreated = false;
            isVarLineTabInit = false;
        }

        /// <summary>
        /// Public limit objects that become the DataContext of the X and Y range edit boxes in
        /// PlotFormat_Loaded.
        /// </summary>
        public DoubleLimit mDXMinLimitU = new DoubleLimit();
        public DoubleLimit mDXMaxLimitU = new DoubleLimit();
        public DoubleLimit mDYMinLimitU = new DoubleLimit();
        public DoubleLimit mDYMaxLimitU = new DoubleLimit();

        private double mdXaxisMinU = 0.0;
        private double mdXaxisMaxU;
        private double mdYaxisMinU = 0.0;
        private double mdYaxisMaxU;
        private short miTextFontColor = 0;
        private short miTextDirection = 0;
        private short iAnnoFontSize;

        private short miLineColor = 0;
        private short miLineWidth;
        private short miLineStyle = 0;
        private short miLineMarker;
        private short miAxisLabelColor = 0;
        private short miAxisScaleColor = 0;

        /// <summary>
        /// Stays null until SetPlotToFormat is called; Loaded checks for null before each use.
        /// </summary>
        private AxPFSPlotLib.AxPfsplot _plot;
        private bool isTextTabInit = false;
        private bool isTitleTabInit = false;
        private bool isLegendTabInit = false;
        private bool isVarLineTabInit = false;
        private bool isdAxisLabelTabInit = false;
        private bool isAxisScaleTabInit = false;

        /// <summary>
        /// DataContext objects for the axis scale min, max, grid interval and exponent boxes,
        /// assigned in PlotFormat_Loaded.
        /// </summary>
        public DoubleLimit mDAxisMinLimit = new DoubleLimit();
        public DoubleLimit mDAxisMaxLimit = new DoubleLimit();
        public DoubleLimit mDGridInterval = new DoubleLimit();
        public DoubleLimit mDScaleExponent = new DoubleLimit();
        
        private double mdAxisMin = 0.0;
        private double mdAxisMax = 0.0;
        private double mdGridInterval;
        private short miScaleExponent = 0;
        /// <summary>
        /// Both are set on first load, to a 90-pixel width and a zero width.
        /// </summary>
        private GridLength glXamlAxisScaleCol5;
        private GridLength glTriangleAxisScaleCol5;
        private  double dTriangleFontAxisScaleGroupWidth = 590.0;
        private double dTriangleAxisScaleGrid1Width = 404.0;

        private bool IsFocusFlag;
        private bool bXAxisRangeModified;
        private bool bYAxisRangeModified;
        private bool bSelectedAxisRangeModified;

        /// <summary>
        /// The pickers are created with fixed names when the ribbon is constructed, before any plot
        /// is linked.
        /// </summary>
        private PlotColorPicker mPlotPicker = new PlotColorPicker() { Name = "UserControlPlotTextColor" };
        private MarkerTypePicker mPlotLineMarkerPicker = new MarkerTypePicker() { Name = "UserControlPlotLineMarker" };
        private PlotColorPicker mPlotAxisLabelColorPicker = new PlotColorPicker() { Name = "UserControlPlotAxisLabelColor" };
        private PlotColorPicker mPlotAxisScaleColorPicker = new PlotColorPicker() { Name = "UserControlPlotAxisScaleColor" };

        /// <summary>
        /// WPF can raise Loaded again each time the tab re-enters the visual tree. The bIsCreated
        /// guard makes the binding and group setup run once, while UpdateExportPlotInfoGroup runs
        /// on every load.
        /// </summary>
        private void PlotFormat_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.bIsCreated == false)
            {
                if ( null != _plot)
                {
                    // Event firing is switched off while the boxes, combos and groups are
                    // initialised, so that setup does not raise plot events. It is switched back
                    // on once setup ends.
                    _plot.EnableFireEvent(false);
                }

                XAxisMinTextEditBoxU.DataContext = mDXMinLimitU;
                XAxisMaxTextEditBoxU.DataContext = mDXMaxLimitU;
                YAxisMinTextEditBoxU.DataContext = mDYMinLimitU;
                YAxisMaxTextEditBoxU.DataContext = mDYMaxLimitU;
                AxisScaleMinTextEditBox.DataContext = mDAxisMinLimit;
                AxisScaleMaxTextEditBox.DataContext = mDAxisMaxLimit;
                GridIntervalTextEditBoxAS.DataContext = mDGridInterval;
                AxisScaleExponentTextEditBox.DataContext = mDScaleExponent;

                GridLengthConverter gridLengthConverter = new GridLengthConverter();
                // ConvertFromInvariantString turns "90" into a 90-pixel GridLength and "0" into a
                // zero-width one.
                glXamlAxisScaleCol5 = (GridLength)gridLengthConverter.ConvertFromInvariantString("90");
                glTriangleAxisScaleCol5 = (GridLength)gridLengthConverter.ConvertFromInvariantString("0");

                InitPlotIvents();
                BindAllFontCombo();
                BindAllSizeCombo();
                InitialFormatGroupsVisualization();
                InitializeFontUnselectedGroup();
                if (null != _plot)
                {
                    _plot.EnableFireEvent(true);
                }
                // Set before EnableSquarePlotU, so later loads skip this whole block even if no
                // plot was linked at this point.
                this.bIsCreated = true;
                if ( null != _plot)
                {
                    // EnableSquarePlotU reads _plot.Title and _plot.nvariables directly, so it may
                    // only run with a linked plot.
                    EnableSquarePlotU();
                }
            }

            // Outside the first-load guard, so it runs on every Loaded event.
            UpdateExportPlotInfoGroup();
        }

        /// <summary>
        /// The flip handler is attached only by SetPlotToFormat. After this runs, FlipCoordinatesU
        /// no longer follows the plot until SetPlotToFormat is called again.
        /// </summary>
        private void PlotFormat_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_plot != null)
            {
                // Removing a new delegate for the same method and target detaches the one added in
                // SetPlotToFormat.
                _plot.FlippedFlagChanged -= new AxPFSPlotLib._DPfsplotEvents_FlippedFlagChangedEventHandler(_plot_FlippedFlagChanged);
            }
        }

        private void InitializeFontList()
        {
            fontList = new List<string>();
            // Adds each family's Name in the order FontNameList.Families returns them.
            foreach (System.Drawing.FontFamily item in FontNameList.Families)
            {
                fontList.Add(item.Name);
            }
        }

        private void InitializedSizeList()
        {
            sizeList = new List<string>();
            // Example: i goes 6, 7, …, 30, adding the strings "6" to "30".
            for (int i = ifontSizeMin6; i <= ifontSizeMax30; i++)
            {
                sizeList.Add(i.ToString());
            }
        }

        private void BindAllFontCombo()
        {

            FontListComboU.ItemsSource = fontList;
            TitleFontListCombo.ItemsSource = fontList;
            AxisLabelFontListCombo.ItemsSource = fontList;
            AxisScaleFontListCombo.ItemsSource = fontList;
            LegendFontListCombo.ItemsSource = fontList;
            TextFontListCombo.ItemsSource = fontList;
        }

        private void BindAllSizeCombo()
        {
            FontSizeComboU.ItemsSource = sizeList;
            TitleFontSizeCombo.ItemsSource = sizeList;
            AxisLabelFontSizeCombo.ItemsSource = sizeList;
            AxisScaleFontSizeCombo.ItemsSource = sizeList;
            LegendFontSizeCombo.ItemsSource = sizeList;
            TextFontSizeCombo.ItemsSource = sizeList;
        }


        /// <summary>
        /// Link to plot.
        /// </summary>
        /// <param name="plot"></param>
        public void SetPlotToFormat(AxPFSPlotLib.AxPfsplot plot)
        {
            // Same as the two-argument overload with updateAxis true: the plot's axis is always
            // updated here.
            _plot = plot;
            _plot.UpdateAxis();
            _plot.Focus();
            // This subscription keeps FlipCoordinatesU in step with the plot; PlotFormat_Unloaded
            // removes it.
            _plot.FlippedFlagChanged += new AxPFSPlotLib._DPfsplotEvents_FlippedFlagChangedEventHandler(_plot_FlippedFlagChanged);
        }

        public void SetPlotToFormat(AxPFSPlotLib.AxPfsplot plot, bool updateAxis)
        {
            _plot = plot;

            // True refreshes the axis through UpdateAxis. False calls ApplySettingByUserFlag
            // instead, and the axis is not updated.
            if (updateAxis)
            {
                _plot.UpdateAxis();
            }
            else
            {
                _plot.ApplySettingByUserFlag();
            }

            _plot.Focus();
            _plot.FlippedFlagChanged += new AxPFSPlotLib._DPfsplotEvents_FlippedFlagChangedEventHandler(_plot_FlippedFlagChanged);
        }

        private void EnableSquarePlotU()
        {
            // For estimate versus Exp plot, SquarePlot need to be disabled if multiple estimate/exp data sets are present
            if (_plot.Title.Equals(WpfPLRegressionResources.EstvsExp) && _plot.nvariables > 1)
            {
                SquarePlotU.IsEnabled = false;
            }
            else
            {
                SquarePlotU.IsEnabled = true;
            }
        }

        private void _plot_FlippedFlagChanged(object sender, AxPFSPlotLib._DPfsplotEvents_FlippedFlagChangedEvent e)
        {
            // Copies the plot's flip state into the checkbox whenever the plot reports a change.
            FlipCoordinatesU.IsChecked = e.bFlipped;
        }

        /// <summary>
        /// Maps indexes 0 to 15 to fixed colors. Any other value, including negatives, gives
        /// Transparent. For example, 3 yields ARGB(255, 255, 64, 128) and 16 yields Transparent.
        /// </summary>
        private Color GetLineColorFromIndex(int iLineColor)
        {
            Color tcTemp;
            switch (iLineColor)
            {
                case 0:
                    tcTemp = Colors.Black;
                    break;
                case 1:
                    tcTemp = Colors.Navy;
                    break;
                case 2:
                    tcTemp = Colors.Green;
                    break;
                case 3:
                    tcTemp = Color.FromArgb(255, 255, 64, 128);
                    break;
                case 4:
                    tcTemp = Color.FromArgb(255, 192, 64, 192);
                    break;
                case 5:
                    tcTemp = Colors.Gray;
                    break;
                case 6:
                    tcTemp = Color.FromArgb(255, 32, 160, 160);
                    break;
                case 7:
                    tcTemp = Color.FromArgb(255, 192, 192, 192);
                    break;
                case 8:
                    tcTemp = Color.FromArgb(255, 192, 192, 0);
                    break;
                case 9:
                    tcTemp = Colors.Blue;
                    break;
                case 10:
                    tcTemp = Colors.Lime;
                    break;
                case 11:
                    tcTemp = Colors.Red;
                    break;
                case 12:
                    tcTemp = Colors.Magenta;
                    break;
                case 13:
                    tcTemp = Color.FromArgb(255, 224, 224, 224);
                    break;
                case 14:
                    tcTemp = Colors.Aqua;
                    break;
                case 15:
                    tcTemp = Colors.Yellow;
                    break;
                default:
                    tcTemp = Colors.Transparent;
                    break;
            }
            return tcTemp;
        }
    }

}
