/*
 * Connects a ribbon to one 3D plot control so the user can change the fonts, font sizes, scene
 * rotation, per-axis data ranges and title and legend visibility of the plot's selected frame.
 * SetPlot3DToFormat must supply the plot and a RibbonState before the Loaded handler runs. That
 * handler runs once: it fills the ribbon controls from the plot, restores any saved RibbonState,
 * and then sets bIsCreated, which most event handlers check before writing back to the plot. The
 * mq field holds the rotation last applied or read by the ribbon, and comparing it with the scene
 * tells the mouse handlers a drag has turned the plot. The bfXM, bfYM and bfZM flags are raised
 * while code writes the angle editors, so the editors' change handlers skip those writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Ribbon;
using BelneLia.Visualisation.Controls.Plot;
using System.Windows.Media.Media3D;
using System.Windows.Input;
using System.Windows.Controls;
using System.Globalization;
using System.Resources;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public partial class Plot3DFormatRibbon
    {
        /// <summary>
        /// Names of the installed font families, filled once in the constructor. It is the font
        /// combo's item source and the list used to test whether a plot font is installed, by exact
        /// string match.
        /// </summary>
        private List<string> fontList
        {
            get;
            set;
        }
        /// <summary>
        /// Font sizes offered by the size combo, as the strings "6" to "30". Legend and title sizes
        /// are shown only when their text matches one of these entries exactly.
        /// </summary>
        private List<string> sizeList
        {
            get;
            set;
        }


        /// <summary>
        /// Static, so every ribbon instance shares one enumeration of the machine's System.Drawing
        /// font families, read by InitializeFontList.
        /// </summary>
        static InstalledFontCollection FontNameList = new System.Drawing.Text.InstalledFontCollection();
        /// <summary>
        /// Fallback font name shown in the font combo when a plot font is not in fontList. It must
        /// name the same family as defaultFontFamily so that the combo text matches the font
        /// applied to the axes.
        /// </summary>
        private string sDefaultFontFamily = "Segoe UI";
        /// <summary>
        /// Fallback WPF font applied to the axis titles or labels when their current family is not
        /// installed.
        /// </summary>
        private System.Windows.Media.FontFamily defaultFontFamily = new System.Windows.Media.FontFamily("Segoe UI");
        /// <summary>
        /// False until the Loaded handler has finished setup. Handlers that write to the plot
        /// return early while it is false, so control events raised during InitializeComponent, the
        /// group setup or SetRibbonState change nothing.
        /// </summary>
        public bool bIsCreated
        {
            get;
            set;
        }

        /// <summary>
        /// Must be set through SetPlot3DToFormat before the ribbon loads; nearly every method reads
        /// the plot through it.
        /// </summary>
        private PlotCtrl _plot3D; //The plot3D being formatted. 
        /// <summary>
        /// Lower bound, inclusive, of the generated size list.
        /// </summary>
        private const Int32 ifontSizeMin6 = 6; //Minimum viable font size
        /// <summary>
        /// Upper bound, inclusive; together with the minimum it gives 25 sizes.
        /// </summary>
        private const Int32 ifontSizeMax30 = 30; //Maximum viable font size

        /// <summary>
        /// Axis range bounds read from the plot when the matching axis group is initialised, X, Y
        /// and Z in turn.
        /// </summary>
        private Double mdXLowLimitInit;
        private Double mdXUpperLimitInit;
        private Double mdYLowLimitInit;
        private Double mdYUpperLimitInit;
        private Double mdZLowLimitInit;
        private Double mdZUpperLimitInit;

        /// <summary>
        /// Read in SetRibbonState, so it must be set before the Loaded handler runs.
        /// </summary>
        private RibbonState mRibbonState; //Persistence for Ribbon State

        /// <summary>
        /// Compared exactly with the scene's current rotation to find out whether mouse dragging
        /// has changed it since the ribbon last wrote or read it.
        /// </summary>
        private Quaternion mq; //Current quaternion defining the orientation of the plot


        /// <summary>
        /// Returns the plot3D's PlotCtrl
        /// </summary>
        /// <returns></returns>
        public PlotCtrl GetRibbonPlotCtrl()
        {
            return _plot3D;
        }

        /// <summary>
        /// Set the PlotCtrl
        /// </summary>
        /// <param name="plot3D"></param>
        /// <param name="RState"></param>
        public void SetPlot3DToFormat(PlotCtrl plot3D, RibbonState RState)
        {
            // Both values are stored as given. The Loaded handler dereferences both, so this call
            // must come before the ribbon loads.
            _plot3D = plot3D;
            mRibbonState = RState;
        }
        /// <summary>
        /// Set Ribbon state
        /// </summary>
        /// <param name="RState"></param>
        public void SetPlot3DRibbonState(RibbonState RState)
        {
            // Replaces only the saved state; nothing is applied until SetRibbonState runs.
            mRibbonState = RState;
        }
        /// <summary>
        /// Set state of ribbon buttons only if the state of ribbon has been saved
        /// </summary>
        public void SetRibbonState()
        {
            // When bfSave is false nothing is restored, and the controls keep the values the
            // Initialize groups read from the plot.
            if (mRibbonState.bfSave)
            {
                // The checked state is set here while bIsCreated is still false during load, so
                // the Checked and Unchecked handlers return early; that is why the editors are
                // enabled or disabled by hand below.
                cbSetLimitU3DXN.IsChecked = mRibbonState.bfCSetLimitX;
                if (cbSetLimitU3DXN.IsChecked == true)
                {
                    XAxisLowLimitTextEditBoxU3DN.IsEnabled = true;
                    XAxisUpperLimitTextEditBoxU3DN.IsEnabled = true;
                }
                else
                {
                    XAxisLowLimitTextEditBoxU3DN.IsEnabled = false;
                    XAxisUpperLimitTextEditBoxU3DN.IsEnabled = false;
                }
                // "g6" keeps six significant digits in the current culture, so for example
                // 1234567.0 is shown as 1.23457E+06.
                XAxisLowLimitTextEditBoxU3DN.Value = mRibbonState.dLowLimitX.ToString("g6", CultureInfo.CurrentCulture);
                XAxisUpperLimitTextEditBoxU3DN.Value = mRibbonState.dUpperLimitX.ToString("g6", CultureInfo.CurrentCulture);
                IPlot plot = _plot3D.Plot;               
		        // The saved X limits are applied to the axis whether or not the limit checkbox is
		        // checked.
		        plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.X).DataRange.SetAbsolute(mRibbonState.dLowLimitX, mRibbonState.dUpperLimitX, true);

                // Same steps as for X: checkbox, editor enabling, editor text, then the saved Y
                // range applied to the axis.
                cbSetLimitU3DYN.IsChecked = mRibbonState.bfCSetLimitY;
                if (cbSetLimitU3DYN.IsChecked == true)
                {
                    YAxisLowLimitTextEditBoxU3DN.IsEnabled = true;
                    YAxisUpperLimitTextEditBoxU3DN.IsEnabled = true;
                }
                else
                {
                    YAxisLowLimitTextEditBoxU3DN.IsEnabled = false;
                    YAxisUpperLimitTextEditBoxU3DN.IsEnabled = false;
                }
                YAxisLowLimitTextEditBoxU3DN.Value = mRibbonState.dLowLimitY.ToString("g6", CultureInfo.CurrentCulture);
                YAxisUpperLimitTextEditBoxU3DN.Value = mRibbonState.dUpperLimitY.ToString("g6", CultureInfo.CurrentCulture);                
		        plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Y).DataRange.SetAbsolute(mRibbonState.dLowLimitY, mRibbonState.dUpperLimitY, true);

                // Same steps for the Z axis.
                cbSetLimitU3DZN.IsChecked = mRibbonState.bfCSetLimitZ;
                if (cbSetLimitU3DZN.IsChecked == true)
                {
                    ZAxisLowLimitTextEditBoxU3DN.IsEnabled = true;
                    ZAxisUpperLimitTextEditBoxU3DN.IsEnabled = true;
                }
                else
                {
                    ZAxisLowLimitTextEditBoxU3DN.IsEnabled = false;
                    ZAxisUpperLimitTextEditBoxU3DN.IsEnabled = false;
                }
                ZAxisLowLimitTextEditBoxU3DN.Value = mRibbonState.dLowLimitZ.ToString("g6", CultureInfo.CurrentCulture);
                ZAxisUpperLimitTextEditBoxU3DN.Value = mRibbonState.dUpperLimitZ.ToString("g6", CultureInfo.CurrentCulture);
		        plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Z).DataRange.SetAbsolute(mRibbonState.dLowLimitZ, mRibbonState.dUpperLimitZ, true);

                // Recording the position in mLastGraphTitlePosition gives cbTitleS3DN_Checked a
                // position to restore later.
                cbTitleS3DN.IsChecked = mRibbonState.bfCTitle;
                if (cbTitleS3DN.IsChecked == true)
                {
                    plot.SelectedFrame.GraphLayout.TitlePosition = mDefaultGraphTitlePosition;
                    mLastGraphTitlePosition = mDefaultGraphTitlePosition;
                }
                else
                {
                    plot.SelectedFrame.GraphLayout.TitlePosition = GraphTitlePosition.None; 
                    mLastGraphTitlePosition = GraphTitlePosition.None;
                }
                // When the legend is shown, mLastGraphLegendPosition is left as it was. When it is
                // hidden, WindowHidden is stored, so a later Checked falls back to the default
                // position.
                cbLegendS3DN.IsChecked = mRibbonState.bfCLegend;
                if (cbLegendS3DN.IsChecked == true)
                {
                    plot.SelectedFrame.GraphLayout.LegendPosition = mDefaultGraphLegendPosition; 
                }
                else
                {
                    plot.SelectedFrame.GraphLayout.LegendPosition = GraphElementPosition.WindowHidden; 
                    mLastGraphLegendPosition = GraphElementPosition.WindowHidden;
                }
                // Only the checkbox is restored; its handlers have no effect beyond the bIsCreated
                // check.
                cbAutoUpdateU3D.IsChecked = mRibbonState.bfCAutoupdate;
                // One redraw after every restored setting.
                _plot3D.Refresh();
            }
        }

        /// <summary>
        /// Ribbon without plot ctrl initial.
        /// </summary>
        public Plot3DFormatRibbon()
        {
            // Creates the XAML-defined controls. Any events they raise here are ignored because of
            // the bIsCreated check below.
            InitializeComponent();
            // The lists are built before loading so the Loaded handler can bind them as item
            // sources.
            InitializeFontList();
            InitializedSizeList();
            // Handlers stay inactive until PlotFormat3D_Loaded finishes.
            bIsCreated = false;
        }

        /// <summary>
        /// Ribbon without plot ctrl load
        /// </summary>
        private void PlotFormat3D_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded more than once, for example when the ribbon is re-attached; the
            // flag limits setup and the MouseMove subscription to the first time.
            if (!bIsCreated)
            {
                if (_plot3D != null)
                {
                    // The plot is disabled for the duration of the setup and enabled again after
                    // the groups are filled.
                    _plot3D.IsEnabled = false;
                }
                // Only MouseMove is subscribed in code; it keeps the rotation editors in step with
                // a scene drag.
                _plot3D.MouseMove += new MouseEventHandler(Plot_MouseMove);
                BindFontCombo();
                BindSizeCombo();
                // The font group reads the object chosen in ObjListComboU3D, so that combo must
                // already hold a numeric Value.
                InitializeFontUnselectedGroup();
                // Reads the scene rotation into mq and the three angle editors.
                InitializeRotationdGroup();
                InitializeXAxisGroup();
                InitializeYAxisGroup();
                InitializeZAxisGroup();                 
                // Sets default title and legend positions on the plot; SetRibbonState runs
                // afterwards so any saved state overrides them.
                InitializeShowGroup();
                if (_plot3D != null)
                {
                    _plot3D.IsEnabled = true;
                }
                // Runs while bIsCreated is still false, so the checkbox changes it makes do not
                // re-run their handlers.
                SetRibbonState();
                // From here on, control events write to the plot.
                bIsCreated = true;
            }
        }

        /// <summary>
        /// Get the fonts that are on the machine
        /// </summary>
        private void InitializeFontList()
        {
            // A new list each call; the family order is the order the collection returns them in.
            fontList = new List<string>();
            foreach (System.Drawing.FontFamily family in FontNameList.Families)
            {
                fontList.Add(family.Name);
            }
        }
        /// <summary>
        /// Set the selectable font sizes
        /// </summary>
        private void InitializedSizeList()
        {
            sizeList = new List<string>();
            // Whole numbers only, written without padding, so they match the text of int.ToString
            // used elsewhere.
            for (int i = ifontSizeMin6; i <= ifontSizeMax30; i++)
            {
                sizeList.Add(i.ToString());
            }
        }

        /// <summary>
        /// Bind each item in fontlist to the combotool
        /// </summary>
        private void BindFontCombo()
        {
            // The list is assigned directly; List<string> raises no change notifications, so later
            // edits to fontList do not reach the combo.
            FontListComboU3D.ItemsSource = fontList;
        }
        /// <summary>
        /// Bind each item in sizelist to the combotool.
        /// </summary>
        private void BindSizeCombo()
        {
            FontSizeComboU3D.ItemsSource = sizeList;
        }

        #region Font Group Methods
        /// <summary>
        /// Initialize the font group when unselected objects mode.
        /// </summary>
        private void InitializeFontUnselectedGroup()
        {
            // Reads ObjListComboU3D.Value as an object code (0 title, 1 axis label, 2 axis values,
            // 3 legend, 4 axis title) and sets the font and size combos from the plot. For axis
            // fonts the X axis stands for all three axes. Int32.Parse throws if Value is null or
            // not numeric.
            String diplayText = ObjListComboU3D.DisplayText;
            Int32 iObjType = Int32.Parse(ObjListComboU3D.Value.ToString());
            IPlot plot = _plot3D.Plot;           
            IGraphLayout gLayout = plot.SelectedFrame.GraphLayout;           
		    IGraphAxis xAxis = plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.X);
            IGraphAxis yAxis = plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Y);
            IGraphAxis zAxis = plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Z);
            IGraphAxes graphAxes = plot.SelectedFrame.GraphLayout.Graph.Axes;

            // Axis titles: the X axis title font decides the combo text. If that family is not
            // installed, all three axes get the default font.
            if (iObjType == 4)//Axis title
            {
                FontSizeComboU3D.Visibility = Visibility.Visible;
                // The family's ToString text must equal an installed family name exactly; a family
                // string listing several fonts will not match.
                string sTitleFontFamily = xAxis.TitleFontFamily.ToString();
                int nFindIndex = fontList.FindIndex(item => item == sTitleFontFamily);
                FontListComboU3D.IsEnabled = true;
                if (nFindIndex != -1)
                    FontListComboU3D.Text = sTitleFontFamily;
                else
                {
                    FontListComboU3D.Text = sDefaultFontFamily;
                    xAxis.TitleFontFamily = defaultFontFamily;
                    yAxis.TitleFontFamily = defaultFontFamily;
                    zAxis.TitleFontFamily = defaultFontFamily;
                }

                // The cast truncates, so 11.7 shows as 11. A result of -1 is handled as having no
                // size: 12 is shown and AxesFontScaling is reset to 1. Other sizes are shown even
                // when outside the 6 to 30 list.
                int iTitleFontSize = (int)xAxis.TitleFontSize;
                if (iTitleFontSize != -1)
                    FontSizeComboU3D.Text = iTitleFontSize.ToString();
                else
                {
                    int iTitleDefaultFontSize = 12;
                    FontSizeComboU3D.Text = iTitleDefaultFontSize.ToString();
                    graphAxes.AxesFontScaling = 1;
                }

            }
            // Axis labels use the same steps as axis titles, with label fonts and a fallback size
            // of 10.
            if (iObjType == 1)//Axis label
            {
                FontSizeComboU3D.Visibility = Visibility.Visible;
                string sLabelFontFamily = xAxis.LabelFontFamily.ToString();
                int nFindIndex = fontList.FindIndex(item => item == sLabelFontFamily);
                FontListComboU3D.IsEnabled = true;
                if (nFindIndex != -1)
                    FontListComboU3D.Text = sLabelFontFamily;
                else
                {
                    FontListComboU3D.Text = sDefaultFontFamily;
                    xAxis.LabelFontFamily = defaultFontFamily ;
                    yAxis.LabelFontFamily = defaultFontFamily ;
                    zAxis.LabelFontFamily = defaultFontFamily ;
                }

                int iLabelFontSize = (int)xAxis.LabelFontSize;
                if (iLabelFontSize != -1)
                    FontSizeComboU3D.Text = iLabelFontSize.ToString();
                else
                {
                    int iLabelDefaultFontSize = 10;
                    FontSizeComboU3D.Text = iLabelDefaultFontSize.ToString();
                    graphAxes.AxesFontScaling = 1;
                }
            }
            // Axis values have no font family of their own here: the font combo is disabled and
            // shows the default name in both branches. If the label font is not installed, the
            // label font of all three axes is still reset to the default.
            if (iObjType == 2)//Axis values
            {
                FontSizeComboU3D.Visibility = Visibility.Visible;
                string sLabelFontFamily = xAxis.LabelFontFamily.ToString();
                int nFindIndex = fontList.FindIndex(item => item == sLabelFontFamily);
                FontListComboU3D.IsEnabled = false;
                if (nFindIndex != -1)
                    FontListComboU3D.Text = sDefaultFontFamily;
                else
                {
                    FontListComboU3D.Text = sDefaultFontFamily;
                    xAxis.LabelFontFamily = defaultFontFamily;
                    yAxis.LabelFontFamily = defaultFontFamily;
                    zAxis.LabelFontFamily = defaultFontFamily;
                }
                
                // The size shown is the axis font scaling times 10, truncated: a scaling of 1.2
                // gives 12 and 0.85 gives 8. The -1 branch is reached only for a scaling in (-0.2,
                // -0.1].
                int iValueFontSize = (int)((graphAxes.AxesFontScaling) * 10);
                if (iValueFontSize != -1)
                    FontSizeComboU3D.Text = iValueFontSize.ToString();
                else
                {
                    int iValueDefaultFontSize = 10;
                    FontSizeComboU3D.Text = iValueDefaultFontSize.ToString();
                    graphAxes.AxesFontScaling = 1;
                }
            }
            // The legend size text is checked against sizeList, so "10" is shown as it is and a
            // size such as 40 falls back to 12. An uninstalled legend font changes only the combo
            // text, not the plot.
            if (iObjType == 3)//Legend
            {
                FontSizeComboU3D.Visibility = Visibility.Visible;
                string sLegendFontSize = gLayout.LegendPointSize.ToString(CultureInfo.CurrentCulture);
                // int.Parse requires the culture-formatted size to be a whole number.
                int iLegendFontSize = int.Parse(sLegendFontSize);
                string sLegendFontFamily = gLayout.LegendFontFamily.ToString();
                int nFindIndex = fontList.FindIndex(item => item == sLegendFontFamily);
                FontListComboU3D.IsEnabled = true;
                if (nFindIndex != -1)
                    FontListComboU3D.Text = sLegendFontFamily;
                else
                    FontListComboU3D.Text = sDefaultFontFamily;

                int iListFindIndex = sizeList.FindIndex(item => item == sLegendFontSize);
                if (iListFindIndex != -1)
                    FontSizeComboU3D.Text = sLegendFontSize;
                else
                {
                    int iLegendDefaultFontSize = 12;
                    FontSizeComboU3D.Text = iLegendDefaultFontSize.ToString();
                }
            }
            // Graph title: the same steps as for the legend, using the title font and size, with a
            // fallback size of 16.
            if (iObjType == 0)//Title
            {
                FontSizeComboU3D.Visibility = Visibility.Visible;
                String sTitle = gLayout.Graph.Title;
                string sTitleFontSize = gLayout.TitlePointSize.ToString(CultureInfo.CurrentCulture);
                int iTitleFontSize = int.Parse(sTitleFontSize);
                string sTitleFontFamily = gLayout.TitleFontFamily.ToString();
                int nFindIndex = fontList.FindIndex(item => item == sTitleFontFamily);
                FontListComboU3D.IsEnabled = true;
                if (nFindIndex != -1)
                    FontListComboU3D.Text = sTitleFontFamily;
                else
                    FontListComboU3D.Text = sDefaultFontFamily;

                int iListFindIndex = sizeList.FindIndex(item => item == sTitleFontSize);
                if (iListFindIndex != -1)
                    FontSizeComboU3D.Text = sTitleFontSize;
                else
                {
                    int iTitleDefaultFontSize = 16;
                    FontSizeComboU3D.Text = iTitleDefaultFontSize.ToString();
                }
            }
        }
        /// <summary>
        /// Set font combotool on ibject combotool selection.
        /// </summary>
        private void ObjListComboU3D_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Ignored during setup; afterwards the font combos are refilled for the newly chosen
            // object.
            if (!bIsCreated)
            {
                return;
            }
            InitializeFontUnselectedGroup();
        }
        /// <summary>
        /// Set object's font on fontlist change.
        /// </summary>
        private void FontListComboU3D_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
            {
                return;
            }
            // Applies the font combo's text as a new WPF font family to the objects chosen by the
            // same numeric codes as InitializeFontUnselectedGroup.
            String diplayText = ObjListComboU3D.DisplayText;
            Int32 iObjType = Int32.Parse(ObjListComboU3D.Value.ToString());
            IPlot plot = _plot3D.Plot;
            IGraphLayout gLayout = plot.SelectedFrame.GraphLayout;
            IGraphAxis zAxis = plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Z);
            IGraphAxis xAxis = plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.X);
            IGraphAxis yAxis = plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Y);
            // The family is created from the combo's text, which for list picks is an installed
            // family name.
            System.Windows.Media.FontFamily fType = new System.Windows.Media.FontFamily(FontListComboU3D.Text);

            // The axis title font goes to all three axes together.
            if (iObjType == 4)//Axis title
            {
                xAxis.TitleFontFamily = fType;
                yAxis.TitleFontFamily = fType;
                zAxis.TitleFontFamily = fType;
            }

            if (iObjType == 1)//Axis label
            {
                xAxis.LabelFontFamily = fType;    
                yAxis.LabelFontFamily = fType;
                zAxis.LabelFontFamily =fType;
            }

            //No need for code to handle font to Axis values since the fonts is disabled

            if (iObjType == 3)//Legend
            {
                gLayout.LegendFontFamily = fType;
            }

            // Code 2, axis values, is not handled, because the font combo is disabled for it.
            if (iObjType == 0)//Title
            {
                gLayout.TitleFontFamily = fType;
            }
            // Without a redraw the new font would not show until the plot next repaints.
            _plot3D.Refresh();
        }

        /// <summary>
        /// Set object's font on fontlist size change.
        /// </summary>
        private void FontSizeComboU3D_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
            {
                return;
            }
            // Applies the size combo's number to the chosen object using the same object codes.
            String diplayText = ObjListComboU3D.DisplayText;
            Int32 iObjType = Int32.Parse(ObjListComboU3D.Value.ToString());
            IPlot plot = _plot3D.Plot;
            IGraphLayout gLayout = plot.SelectedFrame.GraphLayout;
            IGraphAxis zAxis = plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Z);
            IGraphAxis xAxis = plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.X);
            IGraphAxis yAxis = plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Y);
            IGraphAxes graphAxes = plot.SelectedFrame.GraphLayout.Graph.Axes;
            // The combo text must parse as a whole number, which every sizeList entry does.
            int iItemFontSize = int.Parse(FontSizeComboU3D.Text);

            if (iObjType == 4)//Axis title
            {
                xAxis.TitleFontSize = iItemFontSize;
                yAxis.TitleFontSize = iItemFontSize;
                zAxis.TitleFontSize = iItemFontSize;
            }

            if (iObjType == 1)//Axis label
            {
                xAxis.LabelFontSize = iItemFontSize;
                yAxis.LabelFontSize = iItemFontSize;
                zAxis.LabelFontSize = iItemFontSize;
            }

            if (iObjType == 2)//Axis values
            {
                // The inverse of the mapping in InitializeFontUnselectedGroup: size 12 gives a
                // scaling of 1.2. The 10d keeps the division in floating point, since 12 / 10 in
                // integers would be 1.
                graphAxes.AxesFontScaling = iItemFontSize / 10d;
            }

            if (iObjType == 3)//Legend
            {
                gLayout.LegendPointSize = iItemFontSize;
            }

            if (iObjType == 0)//Title
            {
                gLayout.TitlePointSize = iItemFontSize;
            }

            // Invalidates the plot's rendering, then refreshes it so the new size is drawn.
            _plot3D.InvalidateVisual();
            _plot3D.Refresh();
        }

        #endregion
        #region Rotation Group Methods
        /// <summary>
        /// Initialise the rotation group. 
        /// </summary>
        private void InitializeRotationdGroup()
        {
            // Copies the scene rotation into mq and the three angle editors. This runs during load
            // while bIsCreated is false, so the editors' change handlers ignore these writes.
            IPlot plot = _plot3D.Plot;
            IGraphLayout3D gLayout = plot.SelectedFrame.GraphLayout as IGraphLayout3D;
            AxisAngleRotation3D rot = gLayout.SceneRotation;
            IPlotFrame frame = plot.SelectedFrame as IPlotFrame;
            
            // The WPF Quaternion constructor takes the angle in degrees, which matches
            // AxisAngleRotation3D.Angle.
            Quaternion q = new Quaternion(rot.Axis, rot.Angle);
            mq = q;

            int iX, iY, iZ;                       
            GetEulerAnglesFromQuaternion(ref q, out iX, out iY, out iZ);
            // The Euler outputs are crossed over on purpose. A 90 degree turn about X comes out of
            // GetEulerAnglesFromQuaternion as iZ = 90, a turn about Y as iX, and a turn about Z as
            // iY, so X gets iZ, Y gets iX and Z gets iY.
            XAxisRotationUEditor3DN.Value = iZ;
            YAxisRotationUEditor3DN.Value = iX;
            ZAxisRotationUEditor3DN.Value = iY;
            // The flags are cleared because the handlers returned early on bIsCreated and never
            // consumed them.
            bfXM = false;
            bfYM = false;
            bfZM = false;
        }
        /// <summary>
        /// Set X rotation editor box value changed flag.
        /// </summary>
        private void XAxisRotationUEditor3DN_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The X editor changed. A step of 0 or ±1, such as one spinner click, turns the scene
            // by that step about (1,0,0) from its current state. A larger change, such as typing
            // 30 to 45, rebuilds the whole orientation from all three editor values. A change to
            // null puts the previous value back as text.
            if (!bIsCreated)
            {
                return;
            }

            // A write made by code that raised bfXM is consumed here once, so it does not rotate
            // the scene again.
            if (bfXM)
            {
                bfXM = false;
                return;
            }

            if (e.OldValue != null)
            {
                // The unboxing casts require the editor values to be boxed ints.
                int oldValue = (int)e.OldValue;
                if (e.NewValue != null)
                {
                    int degree = (int)e.NewValue - (int)e.OldValue;
                    if (Math.Abs(degree) > 1)
                    {
                        Int32 iX = (int)XAxisRotationUEditor3DN.Value;
                        Int32 iY = (int)YAxisRotationUEditor3DN.Value;
                        Int32 iZ = (int)ZAxisRotationUEditor3DN.Value;
                        Quaternion qzyx = new Quaternion();
                        // Absolute rebuild: the X, Y and Z editor values are composed into one
                        // rotation and written to the scene's axis-angle.
                        CreateQuaternionZYX(ref qzyx, iX, iY, iZ);
                        IGraphLayout3D gLayout = _plot3D.Plot.SelectedFrame.GraphLayout as IGraphLayout3D;
                        gLayout.SceneRotation.Angle = qzyx.Angle;
                        gLayout.SceneRotation.Axis = qzyx.Axis;
                        mq = qzyx;
                        _plot3D.Refresh();


                        // When all three angles are 0 the layout's ResetView runs after the
                        // refresh.
                        if (iX == 0 && iY == 0 && iZ == 0)
                        {
                            gLayout.ResetView();
                        }
                    }
                    else
                    {
                        // Incremental step: a rotation of (new - old) degrees about the X axis is
                        // passed to RotatePlot, and mq is then read back from the resulting scene
                        // rotation.
                        Quaternion q = new Quaternion(new Vector3D(1, 0, 0), (int)e.NewValue - (int)e.OldValue);
                        IPlot plot = _plot3D.Plot;
                        IPlotFrame frame = plot.SelectedFrame;
                        _plot3D.RotatePlot(frame, q);
                        IGraphLayout3D gLayout = _plot3D.Plot.SelectedFrame.GraphLayout as IGraphLayout3D;
                        AxisAngleRotation3D rot = gLayout.SceneRotation;
                        Quaternion q2 = new Quaternion(rot.Axis, rot.Angle);
                        mq = q2;
                        _plot3D.Refresh();
                    }
                }
                else
                {
                    // Only the text is restored; the editor's Value stays null.
                    XAxisRotationUEditor3DN.Text = oldValue.ToString();
                }
            }
        }
        /// <summary>
        /// Set Y rotation editor box value changed flag.
        /// </summary>
        private void YAxisRotationUEditor3DN_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Same logic as the X handler, but with bfYM and steps about the Y axis (0,1,0).
            if (!bIsCreated)
            {
                return;
            }

            if (bfYM)
            {
                bfYM = false;
                return;
            }

            if (e.OldValue != null)
            {
                int oldValue = (int)e.OldValue;
                if (e.NewValue != null)
                {
                    int degree = (int)e.NewValue - (int)e.OldValue;
                    if (Math.Abs(degree) > 1)
                    {
                        Int32 iX = (int)XAxisRotationUEditor3DN.Value;
                        Int32 iY = (int)YAxisRotationUEditor3DN.Value;
                        Int32 iZ = (int)ZAxisRotationUEditor3DN.Value;
                        Quaternion qzyx = new Quaternion();
                        CreateQuaternionZYX(ref qzyx, iX, iY, iZ);
                        IGraphLayout3D gLayout = _plot3D.Plot.SelectedFrame.GraphLayout as IGraphLayout3D;
                        gLayout.SceneRotation.Angle = qzyx.Angle;
                        gLayout.SceneRotation.Axis = qzyx.Axis;
                        mq = qzyx;
                        _plot3D.Refresh();

                        if (iX == 0 && iY == 0 && iZ == 0)
                        {
                            gLayout.ResetView();
                        
                        }

                    }
                    else
                    {
                        // A 1 degree step about (0,1,0), applied relative to the current scene.
                        Quaternion q = new Quaternion(new Vector3D(0, 1, 0), (int)e.NewValue - (int)e.OldValue);
                        IPlot plot = _plot3D.Plot;
                        IPlotFrame frame = plot.SelectedFrame;
                        _plot3D.RotatePlot(frame, q);
                        IGraphLayout3D gLayout = _plot3D.Plot.SelectedFrame.GraphLayout as IGraphLayout3D;
                        AxisAngleRotation3D rot = gLayout.SceneRotation;
                        Quaternion q2 = new Quaternion(rot.Axis, rot.Angle);
                        mq = q2;
                        _plot3D.Refresh();
                    }
                }
                else
                {
                    YAxisRotationUEditor3DN.Text = oldValue.ToString();
                }
            }
        }
        /// <summary>
        /// Set Z rotation editor box value changed flag.
        /// </summary>
        private void ZAxisRotationUEditor3DN_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Same logic as the X handler, but with bfZM and steps about the Z axis (0,0,1).
            if (!bIsCreated)
            {
                return;
            }

            if (bfZM)
            {
                bfZM = false;
                return;
            }

            if (e.OldValue != null)
            {
                int oldValue = (int)e.OldValue;
                if (e.NewValue != null)
                {
                    int degree = (int)e.NewValue - (int)e.OldValue;
                    if (Math.Abs(degree) > 1)
                    {
                        Int32 iX = (int)XAxisRotationUEditor3DN.Value;
                        Int32 iY = (int)YAxisRotationUEditor3DN.Value;
                        Int32 iZ = (int)ZAxisRotationUEditor3DN.Value;
                        Quaternion qzyx = new Quaternion();
                        CreateQuaternionZYX(ref qzyx, iX, iY, iZ);
                        IPlot plot3D = _plot3D.Plot;
                        IGraphLayout3D gLayout = plot3D.SelectedFrame.GraphLayout as IGraphLayout3D;
                        gLayout.SceneRotation.Angle = qzyx.Angle;
                        gLayout.SceneRotation.Axis = qzyx.Axis;
                        mq = qzyx;
                        _plot3D.Refresh();
                        if (iX == 0 && iY == 0 && iZ == 0)
                        {
                            gLayout.ResetView();
                        }
                    }
                    else
                    {
                        // A 1 degree step about (0,0,1), applied relative to the current scene.
                        Quaternion q = new Quaternion(new Vector3D(0, 0, 1), (int)e.NewValue - (int)e.OldValue);
                        IPlot plot = _plot3D.Plot;
                        IPlotFrame frame = plot.SelectedFrame;
                        _plot3D.RotatePlot(frame, q);
                        IGraphLayout3D gLayout = _plot3D.Plot.SelectedFrame.GraphLayout as IGraphLayout3D;
                        AxisAngleRotation3D rot = gLayout.SceneRotation;
                        Quaternion q2 = new Quaternion(rot.Axis, rot.Angle);
                        mq = q2;
                        _plot3D.Refresh();
                    }
                }
                else
                {
                    ZAxisRotationUEditor3DN.Text = oldValue.ToString();
                }
            }
        }

        /// <summary>
        /// Builds one rotation from three angles in degrees, in the product order qz * qy * qx, and
        /// overwrites qzyx. For example, (0, 0, 0) gives the identity and (90, 0, 0) a 90 degree
        /// turn about X. GetPlotAnglesFromQuaternion uses the same product order, so its search
        /// matches rotations built here.
        /// </summary>
        public void CreateQuaternionZYX(ref Quaternion qzyx, int iX, int iY, int iZ)
        {
            Quaternion qx = new Quaternion(new Vector3D(1, 0, 0), iX);
            Quaternion qy = new Quaternion(new Vector3D(0, 1, 0), iY);
            Quaternion qz = new Quaternion(new Vector3D(0, 0, 1), iZ);
            qzyx = qz * qy * qx;
        }

        /// <summary>
        /// Get new angles and uses them to set rotation, if movement has happened.
        /// </summary>
        private void GetSetAnglesAfterMouseMovement()
        {
            // After a drag, if the scene rotation differs from mq, the search below finds
            // whole-degree angles. The scene is snapped to the matching rotation qR, and the
            // editors receive iX, iY and iZ directly. If no match is found, the scene, the editors
            // and mq are left unchanged.
            IPlot plot = _plot3D.Plot;
            IGraphLayout3D gLayout = plot.SelectedFrame.GraphLayout as IGraphLayout3D;
            AxisAngleRotation3D rot = gLayout.SceneRotation;
            IPlotFrame frame = plot.SelectedFrame as IPlotFrame;

            //Get quaternion out of plot rotation
            Quaternion q = new Quaternion(rot.Axis, rot.Angle);
            if (mq != q)
            {
                //Get new angles from quaternions. If retrieved in a comprehensable range, set rotation.
                int iX = 0, iY = 0, iZ = 0;
                Quaternion qR = new Quaternion();
                if (GetPlotAnglesFromQuaternion(ref q, out iX, out iY, out iZ, ref qR))
                {
                    // The flags make the editors' change handlers skip these three writes instead
                    // of rotating the scene a second time.
                    bfXM = true;
                    bfYM = true;
                    bfZM = true;
                    gLayout.SceneRotation.Angle = qR.Angle;
                    gLayout.SceneRotation.Axis = qR.Axis;
                    XAxisRotationUEditor3DN.Value = iX;
                    YAxisRotationUEditor3DN.Value = iY;
                    ZAxisRotationUEditor3DN.Value = iZ;
                    mq = qR;
                    bfXM = false;
                    bfYM = false;
                    bfZM = false;
                    _plot3D.Refresh();
                }
            }
        }
        /// <summary>
        /// Gives the iX, iY and iZ from the quaternion. If it is able to make it valid quaternion q is retruned.
        /// From q it is also possible to find the angles of q. 
        /// If the euler angles can be represented in [0, 360] true is return  else false. q is get intialized
        /// </summary>
        /// <param name="q"></param>
        /// <param name="iX"></param>
        /// <param name="iY"></param>
        /// <param name="iZ"></param>
        /// <returns></returns>
        public bool GetPlotAnglesFromQuaternion(ref Quaternion q, out int iX, out int iY, out int iZ, ref Quaternion qR)
        {
            // A brute-force search through every (i, j, k) from 0 to 360 degrees, up to 361³
            // (about 47 million) products, stopping at the first one in i, j, k order whose four
            // components are each within 0.01 of q. A 1 degree change moves a component by about
            // 0.0087, so neighbouring angles can also match. Only a same-sign match counts, even
            // though -q is the same rotation. If nothing matches, false is returned and qR holds
            // the last product tried.
            bool bIsValid = false;// thisis used only for a valid return
            iX = iY = iZ = 0;
            Quaternion qx = new Quaternion();
            Quaternion qy = new Quaternion();
            Quaternion qz = new Quaternion();
            Vector3D vx = new Vector3D(1, 0, 0);
            Vector3D vy = new Vector3D(0, 1, 0);
            Vector3D vz = new Vector3D(0, 0, 1);
            for (int i = 0; i <= 360; i++)
            {
                // These break checks keep the found triple and qR from being overwritten by later
                // iterations.
                if (bIsValid) break;
                qx = new Quaternion(vx, i);
                for (int j = 0; j <= 360; j++)
                {
                    if (bIsValid) break;
                    qy = new Quaternion(vy, j);
                    for (int k = 0; k <= 360; k++)
                    {
                        qz = new Quaternion(vz, k);
                        qR = qz * qy * qx;
                        if (Math.Abs(qR.W - q.W) < 0.01 && Math.Abs(qR.X - q.X) < 0.01 && Math.Abs(qR.Y - q.Y) < 0.01 && Math.Abs(qR.Z - q.Z) < 0.01)
                        {
                            iX = i;
                            iY = j;
                            iZ = k;
                            bIsValid = true;
                        }
                        if (bIsValid) break;
                    }
                }
            }
            return bIsValid;
        }

        /// <summary>
        /// Runs only when the left button is up and the control is in scene-drag mode. Marking the
        /// event handled stops it from being routed further.
        /// </summary>
        private void Plot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released && ((PlotCtrl)sender).DragMode == PlotCtrl.MouseDragMode.PlotScene)
            {
                GetSetAnglesAfterMouseMovement();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handle scenerelated preview mouse left button up. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Plot_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
       {
            // Does the same sync as Plot_MouseLeftButtonUp without marking the event handled. If
            // both run for one release, the second compares the scene with the mq the first one
            // stored.
            if (e.LeftButton == MouseButtonState.Released && ((PlotCtrl)sender).DragMode == PlotCtrl.MouseDragMode.PlotScene)
            {
                GetSetAnglesAfterMouseMovement();
            }
        }
        /// <summary>
        /// Handle mousemove during scenerelated left mousebutton dragg.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Plot_MouseMove(object sender, MouseEventArgs e)
        {
            
            // During a scene drag, the changed rotation is turned into Euler angles with the
            // closed-form conversion, which is much cheaper than the search. The editors are
            // written with the crossed mapping, and the scene is rebuilt from those whole-degree
            // values, so the drag snaps to whole degrees as it moves.
            if (e.LeftButton == MouseButtonState.Pressed && ((PlotCtrl)sender).DragMode == PlotCtrl.MouseDragMode.PlotScene)
            {
                IPlot plot = _plot3D.Plot;
                IGraphLayout3D gLayout = plot.SelectedFrame.GraphLayout as IGraphLayout3D;
                AxisAngleRotation3D rot = gLayout.SceneRotation;
                IPlotFrame frame = plot.SelectedFrame as IPlotFrame;
                Quaternion q = new Quaternion(rot.Axis, rot.Angle);
                if (mq != q)
                {
                    int iX, iY, iZ;
                    GetEulerAnglesFromQuaternion(ref q, out iX, out iY, out iZ);
                    bfXM = true;
                    bfYM = true;
                    bfZM = true;
                    XAxisRotationUEditor3DN.Value = iZ;
                    // Both Value and Text are set, so the editor shows the new number while the
                    // drag is still in progress.
                    XAxisRotationUEditor3DN.Text = iZ.ToString();
                    YAxisRotationUEditor3DN.Value = iX;
                    YAxisRotationUEditor3DN.Text = iX.ToString();
                    ZAxisRotationUEditor3DN.Value = iY;
                    ZAxisRotationUEditor3DN.Text = iY.ToString();
                    bfXM = false;
                    bfYM = false;
                    bfZM = false;
                    Quaternion qzyx = new Quaternion();
                    // The arguments (iZ, iX, iY) are the X, Y and Z editor values, the same order
                    // the ValueChanged handlers pass, so the scene matches what the editors show.
                    CreateQuaternionZYX(ref qzyx, iZ, iX, iY);

                    gLayout.SceneRotation.Angle = qzyx.Angle;
                    gLayout.SceneRotation.Axis = qzyx.Axis;
                    mq = qzyx;
                    _plot3D.Refresh();
                }
                // The plot is redrawn on every drag move, changed or not.
                _plot3D.Refresh();
            }
        }

        /// <summary>
        /// Get Euler angles from q.
        /// </summary>
        /// <param name="q"></param>
        /// <param name="igX"></param>
        /// <param name="igY"></param>
        /// <param name="igZ"></param>
        public void GetEulerAnglesFromQuaternion(ref Quaternion q, out int igX, out int igY, out int igZ)
        {
            // Converts q to three angles in whole degrees from 0 to 359. Worked example: a 90
            // degree turn about X, q = (0.7071, 0, 0, 0.7071), gives test = 0 and the general
            // branch, with dZ = atan2(1, 0) = 90°, dX = asin(0) = 0 and dY = atan2(0, 1) = 0.
            igX = igY = igZ = 0;
            double dX, dY, dZ;
            double x = q.X;
            double y = q.Y;
            double z = q.Z;
            double w = q.W;
            // This value measures how close the rotation is to gimbal lock. Near ±0.5 the general
            // formulas lose one degree of freedom, so the pole branches fix one angle at ±90
            // degrees and put all the remaining rotation into dZ.
            double test = w * y - x * z;
            // Singularity test
            if (test > 0 && Math.Abs(test - 0.5) < 1e-4)// north pole
            {
                // A 90 degree turn about Y, q = (0, 0.7071, 0, 0.7071), gives test = 0.5 and lands
                // here: dX = 90°, dY = 0, dZ = 2·atan2(0, 0.7071) = 0.
                dX = (Math.PI / 2);
                dY = 0;
                dZ = 2 * Math.Atan2(x, w);
            }
            else if (test < 0 && Math.Abs(-test - 0.5) < 1e-4)// south pole
            {
                // In the opposite pole, dX is -90°, which the wrap below turns into 270.
                dX = -Math.PI / 2;
                dY = 0;
                dZ = 2 * Math.Atan2(x, w);
            }
            else
            {
                //General solution
                dZ = Math.Atan2(2 * x * w + 2 * y * z, 1 - 2 * x * x - 2 * y * y);
                double sgj = 2 * y * w - 2 * x * z;
                // Clamping to ±90° keeps Math.Asin inside its domain when rounding pushes sgj just
                // beyond ±1.
                if (Math.Abs(sgj) < 1)
                    dX = Math.Asin(sgj);
                else
                {
                    if (sgj >= 1)
                        dX = Math.PI / 2;
                    else
                        dX = -Math.PI / 2;
                }
                dY = Math.Atan2(2 * z * w + 2 * x * y, 1 - 2 * y * y - 2 * z * z);
            }
            //pitch is about x-axis, yaw is about y-axis and roll is about z-axis
            double pi2 = Math.PI * 2;
            double dTom = 360 / pi2;
            // Negative angles are wrapped into [0, 2π), so -30° becomes 330.
            if (dX < 0) dX += pi2;
            if (dY < 0) dY += pi2;
            if (dZ < 0) dZ += pi2;
            double dX360 = dX * dTom;
            double dY360 = dY * dTom;
            double dZ360 = dZ * dTom;
            igX = (int)dX360;
            igY = (int)dY360;
            igZ = (int)dZ360;
            // Rounds half up: 44.5 becomes 45 and 44.4 stays 44.
            if (Math.Abs(dX360 - igX) >= 0.5)
                igX = igX + 1;
            if (Math.Abs(dY360 - igY) >= 0.5)
                igY = igY + 1;
            if (Math.Abs(dZ360 - igZ) >= 0.5)
                igZ = igZ + 1;
            // 359.6 rounds to 360 and is wrapped to 0, keeping every result in 0 to 359.
            if (igX >= 360) igX = 0;
            if (igY >= 360) igY = 0;
            if (igZ >= 360) igZ = 0;
        }
        #endregion
        #region X-axis Group Methods
        /// <summary>
        /// Initialize the X axe group.
        /// </summary>
        private void InitializeXAxisGroup()
        {
            // The editors are disabled only when the checkbox is exactly false; a null
            // (indeterminate) state leaves them enabled.
            if (cbSetLimitU3DXN.IsChecked == false)
            {
                XAxisLowLimitTextEditBoxU3DN.IsEnabled = false;
                XAxisUpperLimitTextEditBoxU3DN.IsEnabled = false;
            }
            else
            {
                XAxisLowLimitTextEditBoxU3DN.IsEnabled = true;
                XAxisUpperLimitTextEditBoxU3DN.IsEnabled = true;
            }
            IGraphAxis axis = _plot3D.Plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.X);
            // Reads the axis's current range. Both Minimum and Maximum must have values, because
            // .Value on an empty nullable throws.
            mdXLowLimitInit = axis.DataRange.Minimum.Value;
            mdXUpperLimitInit = axis.DataRange.Maximum.Value;
            XAxisLowLimitTextEditBoxU3DN.Value = mdXLowLimitInit.ToString("g6", CultureInfo.CurrentCulture);
            XAxisUpperLimitTextEditBoxU3DN.Value = mdXUpperLimitInit.ToString("g6", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Set X axe low utilzation on X axe low utilization is checked.
        /// </summary>
        private void cbSetLimitU3DXN_Checked(object sender, RoutedEventArgs e)
        {
            // Only enables the limit editors; the axis range is not changed here.
            if (!bIsCreated)
            {
                return;
            }
            XAxisLowLimitTextEditBoxU3DN.IsEnabled = true;
            XAxisUpperLimitTextEditBoxU3DN.IsEnabled = true;
        }

        /// <summary>
        /// Set X axe limit utilization on X axe limit utilization is uncheked.
        /// </summary>
        private void cbSetLimitU3DXN_Unchecked(object sender, RoutedEventArgs e)
        {
            // Only disables the editors; the limits already applied stay on the axis.
            if (!bIsCreated)
            {
                return;
            }
            XAxisLowLimitTextEditBoxU3DN.IsEnabled = false;
            XAxisUpperLimitTextEditBoxU3DN.IsEnabled = false;
        }

        /// <summary> 
        /// Checks if the added low lmit to x-axe is valid. If valid the text is updated in the  
        /// graph otwerwise it is replaced by the lower limit.
        /// </summary>
        private void XAxisLowLimitTextEditBoxU3DN_LostFocus(object sender, RoutedEventArgs e)
        {
            // Applies the typed lower limit against the axis's current upper limit. If the text
            // cannot be parsed, the current lower limit is used, so the range is unchanged. If the
            // new value is above the upper limit the two swap: with range [0, 10], typing 15 gives
            // [10, 15], and the old lower limit 0 is dropped.
            if (!bIsCreated)
            {
                return;
            }
            IGraphAxis axis = _plot3D.Plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.X);
            double low = axis.DataRange.Minimum.Value;
            double up = axis.DataRange.Maximum.Value;
            double curr;
            try
            {
                string str = XAxisLowLimitTextEditBoxU3DN.Text;

                curr = Convert.ToDouble(str);
            }
            catch (Exception)
            {
                curr = low;// if not valid (Convert.ToDouble(str) is false) then curr = low (initial)
            }
            if (curr <= up)
            {
                XAxisLowLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(curr, up, true);
            }
            else
            {
                XAxisLowLimitTextEditBoxU3DN.Value = up.ToString("g6", CultureInfo.CurrentCulture);
                XAxisUpperLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(up, curr, true);
            }
            _plot3D.Refresh();
        }

                /// <summary> 
                /// Checks if the added upper lmit to x-axe is valid. If valid the text is updated in the  
                /// graph otwerwise it is replacedwith the upper limit.
                /// </summary>
                private void XAxisUpperLimitTextEditBoxU3DN_LostFocus(object sender, RoutedEventArgs e)
        {
            // Mirror of the lower-limit handler. With range [0, 10], typing 4 gives [0, 4], and
            // typing -5 swaps to [-5, 0], dropping the old upper limit 10. Unparsable text keeps
            // the current upper limit.
            if (!bIsCreated)
            {
                return;
            }
            IGraphAxis axis = _plot3D.Plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.X);
            double low = axis.DataRange.Minimum.Value;
            double up = axis.DataRange.Maximum.Value;
            double curr;
            try
            {
                string str = XAxisUpperLimitTextEditBoxU3DN.Text;
                curr = Convert.ToDouble(str);
            }
            catch (Exception)
            {
                curr = up;
            }
            if (low <= curr)
            {
                XAxisUpperLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(low, curr, true);
            }
            else
            {
                XAxisLowLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                XAxisUpperLimitTextEditBoxU3DN.Value = low.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(curr, low, true);
            }
            _plot3D.Refresh();
        }
        #endregion

        #region Y-axis Group Methods
        /// <summary>
        /// Initialize the Y axe group.
        /// </summary>
        private void InitializeYAxisGroup()
        {
            // Same as the X group, for the Y axis.
            if (cbSetLimitU3DYN.IsChecked == false)
            {
                YAxisLowLimitTextEditBoxU3DN.IsEnabled = false;
                YAxisUpperLimitTextEditBoxU3DN.IsEnabled = false;
            }
            else
            {
                YAxisLowLimitTextEditBoxU3DN.IsEnabled = true;
                YAxisUpperLimitTextEditBoxU3DN.IsEnabled = true;
            }
            IGraphAxis axis = _plot3D.Plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Y);
            mdYLowLimitInit = axis.DataRange.Minimum.Value;
            mdYUpperLimitInit = axis.DataRange.Maximum.Value;
            YAxisLowLimitTextEditBoxU3DN.Value = mdYLowLimitInit.ToString("g6", CultureInfo.CurrentCulture);
            YAxisUpperLimitTextEditBoxU3DN.Value = mdYUpperLimitInit.ToString("g6", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Set Y axe limit utilization on Y axe limit utilization is checked.
        /// </summary>
        private void cbSetLimitU3DYN_Checked(object sender, RoutedEventArgs e)
        {
            // Only enables the Y limit editors.
            if (!bIsCreated)
            {
                return;
            }
            YAxisLowLimitTextEditBoxU3DN.IsEnabled = true;
            YAxisUpperLimitTextEditBoxU3DN.IsEnabled = true;
        }
        
        /// <summary>
        /// Set Y axe imit utilization on Y axe limit utilization is unchecked.
        /// </summary>
        private void cbSetLimitU3DYN_Unchecked(object sender, RoutedEventArgs e)
        {
            // Only disables the Y limit editors; the applied range stays.
            if (!bIsCreated)
            {
                return;
            }
            YAxisLowLimitTextEditBoxU3DN.IsEnabled = false;
            YAxisUpperLimitTextEditBoxU3DN.IsEnabled = false;
        }

        /// <summary> 
        /// Checks if the added low lmit to y-axe is valid. If valid the text is updated in the  
        /// graph otwerwise it is replacedwith the lower limit.
        /// </summary>
        private void YAxisLowLimitTextEditBoxU3DN_LostFocus(object sender, RoutedEventArgs e)
        {
            // Y-axis version of the lower-limit rule: parse, fall back to the current lower limit,
            // and swap if the value is above the upper limit.
            if (!bIsCreated)
            {
                return;
            }
            IGraphAxis axis = _plot3D.Plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Y);
            double low = axis.DataRange.Minimum.Value;
            double up = axis.DataRange.Maximum.Value;
            double curr;
            try
            {
                string str = YAxisLowLimitTextEditBoxU3DN.Text;
                curr = Convert.ToDouble(str);
            }
            catch (Exception)
            {
                curr = low;
            }
            if (curr <= up)
            {
                YAxisLowLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(curr, up, true);
            }
            else
            {
                YAxisLowLimitTextEditBoxU3DN.Value = up.ToString("g6", CultureInfo.CurrentCulture);
                YAxisUpperLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(up, curr, true);
            }
            _plot3D.Refresh();
        }

        /// <summary> 
        /// Checks if the added upper lmit to y-axe is valid. If valid the text is updated in the  
        /// graph otwerwise it is replaced by the upper limit.
        /// </summary>
        private void YAxisUpperLimitTextEditBoxU3DN_LostFocus(object sender, RoutedEventArgs e)
        {
            // Y-axis version of the upper-limit rule: parse, fall back to the current upper limit,
            // and swap if the value is below the lower limit.
            if (!bIsCreated)
            {
                return;
            }
            IGraphAxis axis = _plot3D.Plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Y);
            double low = axis.DataRange.Minimum.Value;
            double up = axis.DataRange.Maximum.Value;
            double curr;
            try
            {
                string str = YAxisUpperLimitTextEditBoxU3DN.Text;
                curr = Convert.ToDouble(str);
            }
            catch (Exception)
            {
                curr = up;
            }
            if (low <= curr)
            {
                YAxisUpperLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(low, curr, true);
            }
            else
            {
                YAxisLowLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                YAxisUpperLimitTextEditBoxU3DN.Value = low.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(curr, low, true);
            }
            _plot3D.Refresh();
        }
        #endregion
        #region Z-axis Group Methods

        /// <summary>
        /// Initialize the Z axe group
        /// </summary>
        private void InitializeZAxisGroup()
        {
            // Same as the X group, for the Z axis.
            if (cbSetLimitU3DZN.IsChecked == false)
            {
                ZAxisLowLimitTextEditBoxU3DN.IsEnabled = false;
                ZAxisUpperLimitTextEditBoxU3DN.IsEnabled = false;
            }
            else
            {
                ZAxisLowLimitTextEditBoxU3DN.IsEnabled = true;
                ZAxisUpperLimitTextEditBoxU3DN.IsEnabled = true;
            }
            IGraphAxis axis = _plot3D.Plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Z);
            mdZLowLimitInit = axis.DataRange.Minimum.Value;
            mdZUpperLimitInit = axis.DataRange.Maximum.Value;
            ZAxisLowLimitTextEditBoxU3DN.Value = mdZLowLimitInit.ToString("g6", CultureInfo.CurrentCulture);
            ZAxisUpperLimitTextEditBoxU3DN.Value = mdZUpperLimitInit.ToString("g6", CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Enable Z-axe Low_Upper editbox when CheckBox checked
        /// </summary>
        private void cbSetLimitU3DZN_Checked(object sender, RoutedEventArgs e)
        {
            // Only enables the Z limit editors.
            if (!bIsCreated)
            {
                return;
            }
            ZAxisLowLimitTextEditBoxU3DN.IsEnabled = true;
            ZAxisUpperLimitTextEditBoxU3DN.IsEnabled = true;
        }
        
        /// <summary>
        /// Disable Z-axe Low_Upper editbox when CheckBox users unchecked.
        /// </summary>
        private void cbSetLimitU3DZN_Unchecked(object sender, RoutedEventArgs e)
        {
            // Only disables the Z limit editors; the applied range stays.
            if (!bIsCreated)
            {
                return;
            }
            ZAxisLowLimitTextEditBoxU3DN.IsEnabled = false;
            ZAxisUpperLimitTextEditBoxU3DN.IsEnabled = false;
        }
        
        /// <summary> 
        /// Checks if the added low lmit to z-axe is valid. If valid the text is updated in the  
        /// graph otwerwise it is replacedwith the lower limit.
        /// </summary>
        private void ZAxisLowLimitTextEditBoxU3DN_LostFocus(object sender, RoutedEventArgs e)
        {
            // Z-axis version of the lower-limit rule, with the same fallback and swap.
            if (!bIsCreated)
            {
                return;
            }
            IGraphAxis axis = _plot3D.Plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Z);
            double low = axis.DataRange.Minimum.Value;
            double up = axis.DataRange.Maximum.Value;
            double curr;
            try
            {
                string str = ZAxisLowLimitTextEditBoxU3DN.Text;
                curr = Convert.ToDouble(str);
            }
            catch (Exception)
            {
                curr = low;
            }
            if (curr <= up)
            {
                ZAxisLowLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(curr, up, true);
            }
            else
            {
                ZAxisLowLimitTextEditBoxU3DN.Value = up.ToString("g6", CultureInfo.CurrentCulture);
                ZAxisUpperLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(up, curr, true);
            }
            _plot3D.Refresh();
        }

        /// <summary> 
        /// Checks if the added upper lmit to z-axe is valid. If valid the text is updated in the  
        /// graph otwerwise it is replacedwith the upper limit.
        /// </summary>
        private void ZAxisUpperLimitTextEditBoxU3DN_LostFocus(object sender, RoutedEventArgs e)
        {
            // Z-axis version of the upper-limit rule, with the same fallback and swap.
            if (!bIsCreated)
            {
                return;
            }
            IGraphAxis axis = _plot3D.Plot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Z);
            double low = axis.DataRange.Minimum.Value;
            double up = axis.DataRange.Maximum.Value;
            double curr;
            try
            {
                string str = ZAxisUpperLimitTextEditBoxU3DN.Text;
                curr = Convert.ToDouble(str);
            }
            catch (Exception)
            {
                curr = up;
            }
            if (low <= curr)
            {
                ZAxisUpperLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(low, curr, true);
            }
            else
            {
                ZAxisLowLimitTextEditBoxU3DN.Value = curr.ToString("g6", CultureInfo.CurrentCulture);
                ZAxisUpperLimitTextEditBoxU3DN.Value = low.ToString("g6", CultureInfo.CurrentCulture);
                axis.DataRange.SetAbsolute(curr, low, true);
            }
            _plot3D.Refresh();
        }
        #endregion
        #region Show Group Methods


        /// <summary>
        /// Initialize the show group.
        /// </summary>
        private void InitializeShowGroup()
        {
            // Whatever positions the plot had on load are replaced by the same values as
            // mDefaultGraphTitlePosition and mDefaultGraphLegendPosition. The mLast fields are not
            // updated here.
            IPlot plot = _plot3D.Plot;
            plot.SelectedFrame.GraphLayout.TitlePosition = GraphTitlePosition.Legacy;
            plot.SelectedFrame.GraphLayout.LegendPosition = GraphElementPosition.Right | GraphElementPosition.Top;                        
        }


        /// <summary>
        /// mLastGraphTitlePosition is assigned only in SetRibbonState, so the position restored
        /// here is the one that method last recorded, or the field's default if it never ran with
        /// saved state.
        /// </summary>
        private void cbTitleS3DN_Checked(object sender, RoutedEventArgs e)
        {
            //When user had hidden the title previously, the title position will still be GraphTitlePosition.None.
            //IsChecked property for cbTitleS is not changed in the position changed event, so the click event is not lost. Display the last position used.            
            if (!bIsCreated)
            {
                return;
            }
            IPlot plot = _plot3D.Plot;
            if (mLastGraphTitlePosition == GraphTitlePosition.None)//if never shown
                plot.SelectedFrame.GraphLayout.TitlePosition = mDefaultGraphTitlePosition;
            else
                plot.SelectedFrame.GraphLayout.TitlePosition = mLastGraphTitlePosition;
            _plot3D.Refresh();
        }

        /// <summary>
        /// Hides the title without recording the current position, so Checked can only restore what
        /// SetRibbonState recorded or the default.
        /// </summary>
        private void cbTitleS3DN_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
            {
                return;
            }
            _plot3D.Plot.SelectedFrame.GraphLayout.TitlePosition = GraphTitlePosition.None;
            _plot3D.Refresh();
        }

        /// <summary>
        /// A stored position that is hidden or None cannot be shown again, so the default Right |
        /// Top is used and also remembered.
        /// </summary>
        private void cbLegendS3DN_Checked(object sender, RoutedEventArgs e)
        {
            //IsChecked property for cbLegendS is not changed in the position changed event, so the click event is not lost. Display the last position used. 
            if (!bIsCreated)
            {
                return;
            }
            IPlot plot = _plot3D.Plot;
            if (mLastGraphLegendPosition.HasFlag(GraphElementPosition.WindowHidden) || mLastGraphLegendPosition == GraphElementPosition.None)
            {
                plot.SelectedFrame.GraphLayout.LegendPosition = mDefaultGraphLegendPosition;
                mLastGraphLegendPosition = mDefaultGraphLegendPosition;
            }
            else
            {
                plot.SelectedFrame.GraphLayout.LegendPosition = mLastGraphLegendPosition;
            }
            _plot3D.Refresh();
        }

        /// <summary>
        /// The visible position is saved before the WindowHidden flag is OR-ed onto it, so Checked
        /// can restore the exact position. If the legend is already hidden, nothing is saved.
        /// </summary>
        private void cbLegendS3DN_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
            {
                return;
            }
            IPlot plot = _plot3D.Plot;
            if (!plot.SelectedFrame.GraphLayout.LegendPosition.HasFlag(GraphElementPosition.WindowHidden))
            {
                mLastGraphLegendPosition = plot.SelectedFrame.GraphLayout.LegendPosition;
                plot.SelectedFrame.GraphLayout.LegendPosition = plot.SelectedFrame.GraphLayout.LegendPosition | GraphElementPosition.WindowHidden;
            }
            _plot3D.Refresh();
        }
        #endregion


        #region X-axis group Methods
        /// <summary>
        /// Show X-axis group property dialog.
        /// </summary>
        private void XAxisPropertyBtn_Click(object sender, RoutedEventArgs e)
        {
            // Opens the modal axis properties dialog for axis index 0, 1 or 2 (X, Y or Z). The
            // ribbon does not redraw the plot after it closes.
            Plot3DAxesPropertiesDlg propertyDlg = new Plot3DAxesPropertiesDlg(_plot3D, 0);
            propertyDlg.ShowDialog();
        }
        #endregion

        #region Y-axis group Methods
        private void YAxisPropertyBtn_Click(object sender, RoutedEventArgs e)
        {
            Plot3DAxesPropertiesDlg propertyDlg = new Plot3DAxesPropertiesDlg(_plot3D, 1);
            propertyDlg.ShowDialog();
        }
        #endregion

        #region Z-axis group Methods
        private void ZAxisPropertyBtn_Click(object sender, RoutedEventArgs e)
        {
            Plot3DAxesPropertiesDlg propertyDlg = new Plot3DAxesPropertiesDlg(_plot3D, 2);
            propertyDlg.ShowDialog();
        }
        #endregion

        #region PreRotationsMenu3D methods
        /// <summary>
        /// Rebuilds the preset menu each time it opens. Each item's header is the preset text,
        /// which the click handler parses, and its tag is the preset's index as a string.
        /// </summary>
        private void CreatePreRotationsMenu3DMenu()
        {
            PreRotationsMenu3DN.Items.Clear();
            int i, iCntOfPreRotaions;
            iCntOfPreRotaions = msPreDefRotations.Length;
            for (i = 0; i < iCntOfPreRotaions; i++)
            {
                string sFullRotaion = msPreDefRotations[i];
                var mtoolitem = new ToolMenuItem();
                mtoolitem.Header = sFullRotaion;
                // With more than one preset the menu stays open after a click.
                mtoolitem.StaysOpenOnClick = (iCntOfPreRotaions > 1) ? true : false;
                mtoolitem.Tag = i.ToString();
                mtoolitem.Click += new RoutedEventHandler(this.OnClickPreRotationsMenu3DItem);
                PreRotationsMenu3DN.Items.Add(mtoolitem);
            }
        }

        /// <summary>
        /// Preset angles in degrees for the X, Y and Z editors. Each entry must stay in the form
        /// "(x, y, z)" with integers, because OnClickPreRotationsMenu3DItem parses the header text.
        /// </summary>
        private string[] msPreDefRotations = new string[]
        {
            "(0, 0, 0)", // center
            "(45, 0, 0)",// ponit left
            "(90, 0, 0)",// point bottom
            "(270, 0, 0)",//point up
            "(0, 315, 0)", //XZ - plane
            "(45, 315, 0)" //point XZ-plane
        };
        
        private void OnClickPreRotationsMenu3DItem(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
            {
                return;
            }
            // For example, "(45, 315, 0)" becomes " 45, 315, 0 " once the parentheses are replaced
            // by spaces, splits into three parts, and trims to 45, 315 and 0.
            string[] iStringArray = ((string)((ToolMenuItem)sender).Header).Replace('(', ' ').Replace(')', ' ').Split(',');
            int iXrotation = System.Convert.ToInt32(iStringArray[0].Trim());
            int iYrotation = System.Convert.ToInt32(iStringArray[1].Trim());
            int iZrotation = System.Convert.ToInt32(iStringArray[2].Trim());
            // These writes are not guarded by bfXM, bfYM or bfZM, so any that change a value also
            // run that editor's ValueChanged handler. The absolute rotation below is applied after
            // them.
            XAxisRotationUEditor3DN.Value = iXrotation;
            YAxisRotationUEditor3DN.Value = iYrotation;
            ZAxisRotationUEditor3DN.Value = iZrotation;

            Quaternion qzyx = new Quaternion();
            CreateQuaternionZYX(ref qzyx, iXrotation, iYrotation, iZrotation);
            IGraphLayout3D gLayout = _plot3D.Plot.SelectedFrame.GraphLayout as IGraphLayout3D;
            gLayout.SceneRotation.Angle = qzyx.Angle;
            gLayout.SceneRotation.Axis = qzyx.Axis;
            mq = qzyx;
            _plot3D.Refresh();
            // The (0, 0, 0) preset also resets the layout's view after the rotation is applied.
            if (iXrotation == 0 && iYrotation == 0 && iZrotation == 0)
            {
                gLayout.ResetView();
            }
            // The menu is disabled after a pick; the Closed and Opened handlers enable it again.
            PreRotationsMenu3DN.IsEnabled = false;
        }

        private void PreRotationsMenu3DInit()
        {
            // BeginInit and EndInit wrap the rebuild of the items.
            PreRotationsMenu3DN.BeginInit();
            CreatePreRotationsMenu3DMenu();
            PreRotationsMenu3DN.EndInit();
            PreRotationsMenu3DN.IsEnabled = true;
        }
        private void PreRotationsMenu3DN_Opened(object sender, RoutedEventArgs e)
        {
            PreRotationsMenu3DInit();
        }

        /// <summary>
        /// When the menu closes, it is enabled again, the plot is redrawn and keyboard focus is
        /// returned to the plot.
        /// </summary>
        private void PreRotationsMenu3DN_Closed(object sender, RoutedEventArgs e)
        {
            PreRotationsMenu3DN.IsEnabled = true;
            _plot3D.Refresh();
            _plot3D.Focus();
            e.Handled = true;
        }       

        #endregion

        /// <summary>
        /// Only the bIsCreated check; toggling auto update has no further effect in these handlers.
        /// </summary>
        private void cbAutoUpdateU3D_Checked(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
            {
                return;
            }
        }

        private void cbAutoUpdateU3D_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
            {
                return;
            }
        }

        private void PlotFormat3D_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        #region Global Plot3d Format Ribbon Variables
        /// <summary>
        /// Last shown title and legend positions, used by the Checked handlers to restore
        /// visibility. WindowHidden or None in the legend field means there is no position to
        /// restore.
        /// </summary>
        public GraphTitlePosition mLastGraphTitlePosition;
        public GraphElementPosition mLastGraphLegendPosition;
        /// <summary>
        /// Positions used when there is nothing usable to restore; the legend default is a
        /// combination of flags.
        /// </summary>
        public GraphTitlePosition mDefaultGraphTitlePosition = GraphTitlePosition.Legacy;
        public GraphElementPosition mDefaultGraphLegendPosition = GraphElementPosition.Right | GraphElementPosition.Top;

        /// <summary>
        /// Raised by code just before it writes the matching rotation editor, so that editor's
        /// ValueChanged handler clears the flag and skips one change.
        /// </summary>
        bool bfXM, bfYM, bfZM;
        #endregion
    }
}
