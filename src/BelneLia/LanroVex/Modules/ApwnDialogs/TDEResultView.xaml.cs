/*
 * Shows thermodynamic result data for one pure component or for a binary or ternary mixture, and
 * offers built-in plots for it through a ribbon gallery. The first Loaded event reads the screen
 * subject once, picks the pure or mixture grid, sets tdeResultType and loads the property list or
 * tree nodes through TDEDialogHelp. To plot, NumberofBuiltInPlots loads a plot-wizard assembly and
 * creates the manager whose type name matches _wizardPlotProgId. It appends the plot inputs to
 * _AllDataArray and fills _plotTypes. AddPlotWizardGallery turns those types into gallery items,
 * and a click publishes a ShowScreenEvent carrying _AllDataArray, so the count call must come
 * before the gallery is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Ribbon.Events;
using Infragistics.Windows.Controls;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using System.Windows.Threading;
using ValvoTec.Infrastructure;
using ValvoTec;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.Controls.Plot;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Happ;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for TDEResultView.xaml
    /// </summary>
    public partial class TDEResultView : ApwnDocumentControl, System.ComponentModel.INotifyPropertyChanged, IRibbonEmbeddable
    {
        #region Private Methods

        /// <summary>
        /// Runs on each Loaded event. The grid settings are reapplied every time, while the bLoaded
        /// flag keeps the mode setup to the first pass. If SAPara or its grid is missing, the
        /// handler returns before anything else, so the one-time setup is also skipped on that
        /// pass.
        /// </summary>
        void TDEResultView_Loaded(object sender, RoutedEventArgs e)
        {
            if (SAPara == null || SAPara.DataGrid == null)
            {
                return;
            }
            SAPara.doNotMoveCell = true;
            // Deferred scrolling with scroll tips moves the rows only when the thumb is released.
            // Lazy container generation creates record containers only as records come into view,
            // which keeps large result grids responsive.
            SAPara.DataGrid.ScrollingMode = ScrollingMode.DeferredWithScrollTips;
            if (SAPara != null && SAPara.DataGrid != null)
                 SAPara.DataGrid.RecordContainerGenerationMode = ItemContainerGenerationMode.LazyLoad;

            // bLoaded is set before the work is done, so if the setup below throws, it is not
            // retried on a later Loaded event.
            if (!bLoaded)
            {
                // The screen subject must be a TDEResultViewScreenSubject. Any other type makes
                // the cast yield null, and the ShowType read below then throws.
                var screenSubject = this.ScreenSubject as TDEResultViewScreenSubject;
                bLoaded = true;
                // The first subject name goes only into the pure property-list header. The mixture
                // path instead checks the third name to choose ternary.
                string sOption = screenSubject.TDEResultViewName1;
                if (screenSubject.ShowType == TDEResultShow.PURESHOW)
                {
                    // tdeResultType is 1 for pure, 2 for binary and 3 for ternary.
                    // CollectSavableProperties passes it to every TDEDialogHelp data-set lookup,
                    // so it has to be set before that runs.
                    tdeResultType = 1;
                    grdPure.Visibility = Visibility.Visible;
                    grdMixture.Visibility = Visibility.Collapsed;
                    PureListProperties = SortPropList(TDEDialogHelp.GetPurePropertiesList(), _StrAll);
                    // Builds one empty NISTPurePropValue per listed property, keyed by the
                    // property name, so that values for each property can be found by name later.
                    for (int i = 0; i < PureListProperties.Count; i++)
                    {
                        NISTPurePropValue NISTPurePropValues = new NISTPurePropValue();
                        NISTPurePropValues.PropName = PureListProperties[i];
                        myPropSortedList.Add(PureListProperties[i], NISTPurePropValues);
                    }
                    // Selects the first entry of the sorted list. The list must not be empty,
                    // because the collection indexer throws on index 0 of an empty list.
                    PureSelectedProperty = PureListProperties[0];
                    PureTabPara.IsSelected = true;
                    Header = ApwDlgRes.TEDResultView_Header_Pure;
                    GBPurePropList.Header = string.Format(ApwDlgRes.TDEResultView_PurePropListHeader, sOption);
                    GetTDEVersion();
                }
                // The pure and mixture cases are two separate checks. A ShowType that is neither
                // leaves both grids as the XAML declares them, and bLoaded stays true, so the
                // choice is never made again.
                if (screenSubject.ShowType == TDEResultShow.MIXSHOW)
                {
                    grdPure.Visibility = Visibility.Collapsed;
                    grdMixture.Visibility = Visibility.Visible;
                    bool bTest = false;
                    MixtureHeader = ApwDlgRes.TDEResultView_MMTabItem_ExperimentalData;

                    // A non-empty third name means a ternary mixture. An empty or null third name
                    // falls through to the binary case.
                    if (!String.IsNullOrEmpty(screenSubject.TDEResultViewName3))
                    {
                        tdeResultType = 3;
                        TestTabVisibility = Visibility.Collapsed;
                        btnRegressBinary.Visibility = Visibility.Collapsed;
                        Header = ApwDlgRes.TEDResultView_Header_Ternary;
                        // In the ternary case, the test tab and the binary regression button are
                        // hidden and only the mixture tree is loaded, so AllTestTreeNodes is left
                        // as it was.
                        AllMixTreeNodes = TDEDialogHelp.LoadMixTureTreeNodesDataForTernary(bTest);
                        BuildFieldsForMixtureSummary();
                    }
                    else
                    {
                        tdeResultType = 2;
                        Header = ApwDlgRes.TEDResultView_Header_Binary;
                        AllMixTreeNodes = TDEDialogHelp.LoadMixTureTreeNodesData(bTest);
                        // The summary fields are built after AllMixTreeNodes is assigned, in both
                        // branches.
                        BuildFieldsForMixtureSummary();
                        // The same loader is called again with bTest set to true to fill the
                        // test-tree nodes. This second tree exists only for binary results.
                        bTest = true;
                        AllTestTreeNodes = TDEDialogHelp.LoadMixTureTreeNodesData(bTest);
                        
                    }
                    GetTDEVersion();
                }
        }
            
    }
        /// <summary>
        /// Walks the tree three levels below the first root node and looks up each leaf's data-set
        /// type. For leaves whose type is in the fixed list, it records name-to-short-name in
        /// _SavableMixPropSortedList and the name in _PropSortedList, then sorts the name list
        /// once. A null tree returns at once. A non-null but empty tree fails on index 0.
        /// </summary>
        void CollectSavableProperties()
        {
            if (AllMixTreeNodes == null)
                return;
            int n1 = AllMixTreeNodes[0].Children.Count;
            for (int i = 0; i < n1; i++)
            {
                int n2 = AllMixTreeNodes[0].Children[i].Children.Count;
                for (int k = 0; k < n2; k++)
                {
                    int n3 = AllMixTreeNodes[0].Children[i].Children[k].Children.Count;
                    for (int j = 0; j < n3; j++)
                    {
                        string nodeName = AllMixTreeNodes[0].Children[i].Children[k].Children[j].Name;
                        string nodeType;
                        int nPropNameCount;
                        int nUnitCount;
                        string sType;
                        bool blegalData = false;
                        // retrieve data set for plotting
                        TDEDialogHelp.RetrieveSingleDataSet(nodeName, tdeResultType, out nodeType, out nPropNameCount, out nUnitCount, out sType, out blegalData);

                        // These are exact, case-sensitive matches against the type string that
                        // RetrieveSingleDataSet returns. A leaf of any other type, or one with an
                        // empty type, is skipped entirely.
                        if (nodeType == "Binary VLE" || nodeType == "Density" || nodeType == "Viscosity"
                            || nodeType == "Thermal conductivity" || nodeType == "Surface tension" 
                            || nodeType == "Heat capacity at constant pressure"
                            || nodeType == "Excess enthalpy"
                            || nodeType == "Binary LLE" || nodeType == "Azeotropic data"
                            || nodeType == "Ternary VLE" || nodeType == "Ternary LLE")
                        {
                            string nodeNameShort;
                            TDEDialogHelp.RetrieveSingleDataSetNodeNameShort(nodeName, tdeResultType, out nodeNameShort);
                            // The containment checks let a leaf name that occurs under several
                            // branches be recorded only once, instead of calling Add twice with
                            // the same key.
                            if (!_SavableMixPropSortedList.ContainsKey(nodeName))
                            {
                                _SavableMixPropSortedList.Add(nodeName, nodeNameShort);
                            }
                            if (!_PropSortedList.Contains(nodeName))
                            {
                                _PropSortedList.Add(nodeName);
                            }                           
                        }
                    }
                }
            }
            // Sorting once after the walk gives an order that does not depend on the order of the
            // tree.
            _PropSortedList.Sort();
        }
        /// <summary>
        /// A static factory for the screen framework. When a saved layout is restored before any
        /// instance of this view has been created (the static _hasInitialized is still false), it
        /// returns null, so no screen is built for it. After the first creation, later calls,
        /// including restores, always produce a new view.
        /// </summary>
        public static ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            var mainWindow = System.Windows.Application.Current.MainWindow;
            if (screenState != null && (screenState.IsRestoreFromSavedLayout && !_hasInitialized))
            {
                //We are going to rely on the ConversationComplete event to 
                //re-launch the screen if desired.
                return null;
            }

            // Resolving through the container lets it supply the view's dependencies before the
            // base screen initialisation runs.
            var newView = container.Resolve<TDEResultView>();
            newView.InitializeScreen(container, screenSubject, screenState);
            _hasInitialized = true;

            return newView;
        }


        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubjectOpaque, ScreenState screenStateOpaque)
        {
            base.InitializeScreen(container, screenSubjectOpaque, screenStateOpaque);
            }


        /// <summary>
        /// On each resize, makes sure the external APED library is loaded and its functions are
        /// initialised before passing the new size on. Any exception from loading or resizing is
        /// swallowed, so a failure here never interrupts layout.
        /// </summary>
        void TDEResultPageView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double height = TDEResultPageView.ActualHeight;
            double width = TDEResultPageView.ActualWidth;
            try
            {
                if (!TDEDialogHelp.IsAPEDdllSetUp())
                {
                    TDEDialogHelp.LoadAPED();
                    TDEDialogHelp.InitAPEDFunctions();
                }
                TDEDialogHelp.TDEResizeForm(width, height);
            }
            catch
            { }
        }
        /// <summary>
        /// Sets PlotType by counting, over entries 1 to n-1, how many points belong to runs of
        /// near-equal temperature (within 0.001) and near-equal value (within 0.1). Each point is
        /// compared with the first point of its run. A temperature of zero or less, or a negative
        /// value, counts as missing. expTemp must be at least as long as expValues. An empty list
        /// leaves both counts at zero, so PlotType becomes 0.
        /// </summary>
        void CheckVLEDataPlotType(ArrayList expValues, ArrayList expTemp)
        {
            double sTempTolerance = 0.001;
            double sValueTolerance = 0.1;
            int NumberTotalSets = expValues.Count;
            int fixTempCount = 0;
            int fixTempDataCount = 0;
            bool fixTemp = true;
            bool hasTemp = false;
            bool hasValue = false;
            for (int i = 1; i < NumberTotalSets; i++)
            {
                //Data set contains at least one temperature value
                if (System.Convert.ToDouble(expTemp[i]) > 0)
                {
                    // For example, with temperatures 300, 300, 300, 310: i=1 matches index 0, so
                    // the first match adds 2 (the reference and the point), giving 2; i=2 adds 1,
                    // giving 3; i=3 differs, so index 3 becomes the new reference. The result is
                    // fixTempDataCount = 3.
                    if (Math.Abs(System.Convert.ToDouble(expTemp[fixTempCount]) - System.Convert.ToDouble(expTemp[i])) < sTempTolerance)  //data contains the same temperature
                    {
                        if (fixTemp) //Plot data with at least one constant temperature
                        {
                            fixTemp = false;
                            fixTempDataCount++;
                        }
                        fixTempDataCount++;
                    }
                    else    //Consider if there are two points with similar temperature, do not guarantee the tolerance is calculated between two points, e.g., 0.99,  0.95,  0.90
                    {       //The point index to be used for comparison is from the last point where the temperature was changed and it needs to keep track of this index, 0.95
                        fixTempCount = i;
                        fixTemp = true;
                    }
                    hasTemp = true;
                }
            }
            
            // The same run counting is done for the values. hasValue records only whether some
            // entry after index 0 is present.
            int fixValueCount = 0;
            int fixValueDataCount = 0;
            bool fixValue = true;
            for (int i = 1; i < NumberTotalSets; i++)
            {
                //Data set contains at least one value
                if (System.Convert.ToDouble(expValues[i]) >= 0)
                {
                    if (Math.Abs(System.Convert.ToDouble(expValues[fixValueCount]) - System.Convert.ToDouble(expValues[i])) < sValueTolerance)  //data contains the same value
                    {
                        if (fixValue)
                        {
                            fixValue = false;
                            fixValueDataCount++;
                        }
                        fixValueDataCount++;
                    }
                    else
                    {
                        fixValueCount = i;
                        fixValue = true;
                    }
                    hasValue = true;
                }
            }
            // If neither quantity ever repeats, no constant-condition plot applies.
            if ((fixTempDataCount == 0) && (fixValueDataCount == 0))
            {
                PlotType = 0;
                return;
            }
            // More temperature matches than value matches gives type 2, but only if some value was
            // present. Equal counts fall through to type 0 at the end.
            if ((fixTempDataCount > fixValueDataCount) && (hasValue == true))
            {
                PlotType = 2;
                return;
            }
            if ((fixTempDataCount < fixValueDataCount) && (hasTemp == true))  //Fix temp
            {
                PlotType = 1;
                return;
            }
            PlotType = 0;
            return;
        }
        /// <summary>
        /// Uses the run counting of CheckVLEDataPlotType for temperature (0.001), pressure (0.1)
        /// and composition x1 (0.01), then sets PlotType to either 3 or 0. Index 0 of each list is
        /// read in the decision, so at least one entry is required. Here too a temperature of zero
        /// counts as missing, while a pressure or composition of zero counts.
        /// </summary>
        void CheckPropDataPlotType(ArrayList expPres, ArrayList expTemp, ArrayList expX1)
        {
            double sTempTolerance = 0.001;
            double sPressTolerance = 0.1;
            double sXTolerance = 0.01;
            int NumberTotalSets = expPres.Count;   //get more precise number of data points

            int fixTempCount = 0;
            int fixTempDataCount = 0;
            bool fixTemp = true;
            for (int i = 1; i < NumberTotalSets; i++)
            {
                //Data set contains at least one temperature value
                if (System.Convert.ToDouble(expTemp[i]) > 0)
                {
                    if (Math.Abs(System.Convert.ToDouble(expTemp[fixTempCount]) - System.Convert.ToDouble(expTemp[i])) < sTempTolerance)  //data contains the same temperature
                    {
                        if (fixTemp) //Plot data with at least one constant temperature
                        {
                            fixTemp = false;
                            fixTempDataCount++;
                        }
                        fixTempDataCount++;
                    }
                    else    //Consider if there are two points with similar temperature, do not guarantee the tolerance is calculated between two points, e.g., 0.99,  0.95,  0.90
                    {       //The point index to be used for comparison is from the last point where the temperature was changed and it needs to keep track of this index, 0.95
                        fixTempCount = i;
                        fixTemp = true;
                    }
                }
            }

            int fixPressCount = 0;
            int fixPressDataCount = 0;
            bool fixPress = true;
            for (int i = 1; i < NumberTotalSets; i++)
            {
                //Data set contains at least one value
                if (System.Convert.ToDouble(expPres[i]) >= 0)
                {
                    if (Math.Abs(System.Convert.ToDouble(expPres[fixPressCount]) - System.Convert.ToDouble(expPres[i])) < sPressTolerance)  //data contains the same pressure
                    {
                        if (fixPress)
                        {
                            fixPress = false;
                            fixPressDataCount++;
                        }
                        fixPressDataCount++;
                    }
                    else
                    {
                        fixPressCount = i;
                        fixPress = true;
                    }
                }
            }

            int fixXCount = 0;
            int fixXDataCount = 0;
            bool fixX = true;
            for (int i = 1; i < NumberTotalSets; i++)
            {
                //Data set contains at least one value
                if (System.Convert.ToDouble(expX1[i]) >= 0)
                {
                    if (Math.Abs(System.Convert.ToDouble(expX1[fixXCount]) - System.Convert.ToDouble(expX1[i])) < sXTolerance)  //data contains the same composition
                    {
                        if (fixX)
                        {
                            fixX = false;
                            fixXDataCount++;
                        }
                        fixXDataCount++;
                    }
                    else
                    {
                        fixXCount = i;
                        fixX = true;
                    }
                }
            }
            // Every point after the first matched the run reference in x1, so the composition is
            // treated as fixed. For example, 4 entries all within 0.01 give fixXDataCount = 4 =
            // NumberTotalSets.
            if ((fixXDataCount == NumberTotalSets) && System.Convert.ToDouble(expX1[0]) >= 0)
            {
                PlotType = 3;
                return;
            }
            // A negative first composition means there is no composition data, so no type-3 plot
            // is chosen.
            if (System.Convert.ToDouble(expX1[0]) < 0)
            {
                PlotType = 0;
                return;
            }
            // The composition repeats at least as often as the pressure, and the first temperature
            // is missing. Pressure and composition alone then decide type 3.
            if (fixXDataCount <= fixPressDataCount && System.Convert.ToDouble(expTemp[0]) < 0)
            {
                PlotType = 3;
                return;
            }
            // The mirror case: the composition repeats at least as often as the temperature, and
            // the first pressure is missing.
            if (fixXDataCount <= fixTempDataCount && System.Convert.ToDouble(expPres[0]) < 0)
            {
                PlotType = 3;
                return;
            }
            // With all three present, type 3 needs the composition to repeat at least as often as
            // both temperature and pressure. For example, counts x=4, P=3, T=4 fail this test and
            // give 0.
            if (fixXDataCount <= fixPressDataCount && fixXDataCount <= fixTempDataCount)
            {
                PlotType = 3;
                return;                
            }
            PlotType = 0;
            return;
        }

        /// <summary>
        /// Counts the available plots, which also fills _plotTypes, _curRibbonMgr and
        /// _AllDataArray. It then adds the gallery to a fresh ribbon form and hands that form's
        /// first-tab groups to the main window's ribbon. The view is both source and destination,
        /// so its own groups replace what it showed before.
        /// </summary>
        void BuildPlottingRibbon(ArrayList expValues, ArrayList expX1, ArrayList expTemp, ArrayList expPres, 
            string PropNameIdx, string PropUnit, string propertyName)
        {
            int nTempPlots = NumberofBuiltInPlots(expValues, expX1, expTemp, expPres, PropNameIdx, PropUnit, propertyName);            

            ApwnFormPlottingRibbon xamRibbonForm = new ApwnFormPlottingRibbon();
            AddPlotWizardGallery(xamRibbonForm, nTempPlots); 

            // Collect and embed ribbon features;
            TargetEmbeddedRibbonTab = "Home";
            // The list is cleared before the new groups are added, so repeated calls do not pile
            // up groups. IRibbonEmbeddable.RibbonGroups returns this same list.
            _embeddedRibbonGroups.Clear();
            _embeddedRibbonGroups.AddRange(xamRibbonForm.Tabs[0].RibbonGroups);

            var source = this as ScreenContentControl;
            var dest = this as ScreenContentControl;

            var mainWindow = Application.Current.MainWindow;
            // If the main window has no ribbon, the groups are still collected but not shown until
            // another update embeds them.
            var ribbon = BelneLia.Visualisation.Controls.Support.Utilities.GetDescendantFromType(mainWindow, typeof(XamRibbon), false) as XamRibbon;
            if (ribbon != null)
            { 
                RibbonEmbedHelper.UpdateEmbeddedRibbon(source as IRibbonEmbeddable, dest as IRibbonEmbeddable, ribbon);
            }

        }

        /// <summary>
        /// Loads the plot-wizard assembly from the common directory and creates the manager whose
        /// full type name equals _wizardPlotProgId, ignoring case. It gives the manager the plot
        /// inputs and returns how many plot types it supports. A missing file returns 0. Other load
        /// errors are not caught here. If no type matches, the result is 0, and _plotwizardMgrList
        /// is left holding a single null entry.
        /// </summary>
        public int NumberofBuiltInPlots(ArrayList expValues, ArrayList expX1, ArrayList expTemp, ArrayList expPres, 
            string PropNameIdx, string PropUnit, string propertyName)
        {
            int returnVal;
            returnVal = 0;

            const string dllName = "WpfPLDataNIST.dll";
            _commonPlotWizardDirectory = System.IO.Path.Combine(ApwnApplication.ApwnApplication.CommonXeq, "WpfPlotWizards");

            string targetFile = _commonPlotWizardDirectory + "\\" + dllName;

            Assembly assem = null;
            try
            {
                assem = Assembly.LoadFile(targetFile);
            }
            catch (FileNotFoundException)
            {
            }

            if (assem == null)
                return 0;

            _curRibbonMgr = null;
            foreach (Type type in assem.GetTypes())
            {
                if (string.Compare(type.FullName.ToString(), _wizardPlotProgId, true) == 0)
                {
                    {
                        try
                        {
                            // GetConstructor returns null when the type has no parameterless
                            // constructor. Invoke on that null throws NullReferenceException,
                            // which is caught, so the manager stays null and this type adds
                            // nothing.
                            ConstructorInfo myCons =
                                type.GetConstructor(new Type[] { });
                            _curRibbonMgr = (IRibbonPlotWizardMgr)myCons.Invoke(null);
                        }
                        catch (System.NullReferenceException)
                        {
                        }

                        if (_curRibbonMgr != null)
                        {
                            // The order of these ten entries is the contract with OnItemSelected,
                            // which reads positions 4, 5, 6, 8 and 9 by index. Inserting or
                            // reordering entries here shifts those reads.
                            _AllDataArray.Add(expValues);
                            _AllDataArray.Add(expX1);
                            _AllDataArray.Add(expTemp);
                            _AllDataArray.Add(expPres);
                            _AllDataArray.Add(_myComponentName);
                            _AllDataArray.Add(_myComponentName2);
                            _AllDataArray.Add(PropNameIdx);
                            _AllDataArray.Add(PropUnit);
                            _AllDataArray.Add(propertyName);
                            _AllDataArray.Add(PlotTypeFlag);

                            object objAllDataToPlot = _AllDataArray;
                            //assign plot generator
                            if (_AllDataArray != null)
                            {
                                object pPlotGeneratorTemp = null;
                                // Creates the plot generator from a registered COM class by its
                                // CLSID and passes it by reference to the manager together with
                                // the data. The cast to CHWizardPlot throws if the created object
                                // does not implement that interface.
                                pPlotGeneratorTemp = (CHWizardPlot)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("25471305-53D0-4CDC-A7BB-2AD070019BAB")));
                                _curRibbonMgr.SetContext(objAllDataToPlot, ref pPlotGeneratorTemp);
                                _plotTypes = new List<string>();
                                // The manager fills _plotTypes with the names of the plot types it
                                // supports. Each name later serves as a gallery item key and as
                                // the PlotID of the plot screen.
                                _curRibbonMgr.SupportedPlotTypes(ref _plotTypes);

                                returnVal = _plotTypes.Count;
                            }
                        }
                    }
                }
            }

            // The manager list is reset to just the current manager, so the second branch of
            // AddPlotWizardGallery sees only this manager.
            _plotwizardMgrList.Clear();
            _plotwizardMgrList.Add(_curRibbonMgr);
            return returnVal;
        }

        /// <summary>
        /// Adds a gallery menu to the first group of the first tab, only when plots were counted
        /// and _plotTypes is non-empty. Each item's Key is a plot-type name and its Tag is the
        /// manager that owns it, which OnItemSelected needs. The first group receives a separator
        /// and then the menu, in that order.
        /// </summary>
        void AddPlotWizardGallery(XamRibbon targetRibbon, int nPlots)
        {
            RibbonGroup oPlottingRibbonGroup = targetRibbon.Tabs[0].RibbonGroups[0];

            if (nPlots > 0)
            {
                MenuTool menuTool = new MenuTool();
                menuTool.ShouldDisplayGalleryPreview = true;

                RibbonGroup.SetMaximumSize(menuTool,
                           RibbonToolSizingMode.ImageAndTextLarge);
                GalleryTool gallery = new GalleryTool();
                GalleryItemSettings settings = new GalleryItemSettings();
                settings.TextPlacement = TextPlacement.BelowImage;
                settings.HorizontalTextAlignment = TextAlignment.Center;
                settings.TextDisplayMode = GalleryItemTextDisplayMode.Always;

                // Gallery setting
                gallery.ItemSettings = settings;
                gallery.Caption = "BuiltInPlots";
                gallery.MaxPreviewColumns = 2;
                gallery.ItemBehavior = GalleryToolItemBehavior.Button;
                gallery.ItemClicked += new EventHandler<GalleryItemEventArgs>(BuiltInPlotsGallery_ItemClicked);

                // When a plot-wizard rule exists with no ProgIds, items come from _plotTypes
                // through _curRibbonMgr. Otherwise, including when _plotWizardRule is null, each
                // manager in _plotwizardMgrList is asked for its own types.
                int nCountPlotTypes = _plotTypes.Count;
                if (nCountPlotTypes > 0)
                {
                    //Add builtin plots
                    if (_plotWizardRule != null && _plotWizardRule.ProgId.Count <= 0)
                    {
                        if ((_curRibbonMgr != null) && (_plotTypes.Count > 0))
                        {
                            for (int i = 0; i < nCountPlotTypes; i++)
                            {
                                IRibbonPlotWizardType curPlotType = null;
                                _curRibbonMgr.GetPlotType(_plotTypes[i], ref curPlotType);

                                if (curPlotType != null)
                                {
                                    GalleryItem item = new GalleryItem();

                                    ImageSource imageSourceFirst = ConvertImagetoBitmapSource(curPlotType.ImageIcon);

                                    item.Image = ConvertImagetoBitmapSource(curPlotType.ImageIcon);

                                    // i is the plot-type index, so if the first type yields no
                                    // plot-type object, the menu gets no icon or caption from this
                                    // loop.
                                    if (i == 0)
                                    {
                                        //first item is also gallery icon
                                        menuTool.LargeImage = imageSourceFirst;
                                        menuTool.SmallImage = imageSourceFirst;
                                        menuTool.Caption = _plotTypes[i];
                                    }
                                    item.Text = curPlotType.TooltipHeaderForRibbonItem;
                                    item.Key = _plotTypes[i];
                                    item.Tag = _curRibbonMgr;

                                    XamRibbonScreenTip xamRibbonScreenTip1 = new XamRibbonScreenTip();
                                    xamRibbonScreenTip1.Header = curPlotType.TooltipHeaderForRibbonItem;
                                    xamRibbonScreenTip1.Content = curPlotType.TooltipContentForRibbonItem;
                                    xamRibbonScreenTip1.FooterSeparatorVisibility = Visibility.Hidden;
                                    ToolTipService.SetToolTip(item, xamRibbonScreenTip1);

                                    gallery.Items.Add(item);
                                }
                            }
                        }
                    }
                    else //If there are compiled plot wizards, load from those
                    {
                        // Items built from compiled wizards never set the menu's icon or caption,
                        // unlike the branch above.
                        for (int iManager = 0; iManager < _plotwizardMgrList.Count; iManager++)
                        {
                            List<string> wizardPlotTypes = new List<string>();
                            _plotwizardMgrList[iManager].SupportedPlotTypes(ref wizardPlotTypes);
                            if (wizardPlotTypes.Count > 0)
                            {
                                //Add builtin plots
                                foreach (string plotType in wizardPlotTypes)
                                {
                                    IRibbonPlotWizardType curPlotType = null;
                                    _plotwizardMgrList[iManager].GetPlotType(plotType, ref curPlotType);

                                    if (curPlotType != null)
                                    {
                                        GalleryItem item = new GalleryItem();

                                        ImageSource imageSource2 = ConvertImagetoBitmapSource(curPlotType.ImageIcon);

                                        item.Image = ConvertImagetoBitmapSource(curPlotType.ImageIcon);
                                        item.Text = curPlotType.TooltipHeaderForRibbonItem;
                                        item.Key = plotType;
                                        item.Tag = _plotwizardMgrList[iManager];

                                        XamRibbonScreenTip xamRibbonScreenTip1 = new XamRibbonScreenTip();
                                        xamRibbonScreenTip1.Header = curPlotType.TooltipHeaderForRibbonItem;
                                        xamRibbonScreenTip1.Content = curPlotType.TooltipContentForRibbonItem;
                                        xamRibbonScreenTip1.FooterSeparatorVisibility = Visibility.Hidden;

                                        ToolTipService.SetToolTip(item, xamRibbonScreenTip1);

                                        gallery.Items.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    menuTool.Items.Add(gallery);

                    // The separator goes in before the menu, so the group reads: existing tools,
                    // separator, plot menu.
                    AddSeparatorToolAfterAdhocPlotItem(targetRibbon);

                    oPlottingRibbonGroup.Items.Add(menuTool);
                }
            }
        }

        void RemovePlotWizardGallery()
        {
            // Remove the embedded ribbon
            var source = this as ScreenContentControl;
            // A null destination tells the ribbon helper to take this view's embedded groups out
            // of the main ribbon without adding any new ones.
            var mainWindow = Application.Current.MainWindow;
            var ribbon = BelneLia.Visualisation.Controls.Support.Utilities.GetDescendantFromType(mainWindow, typeof(XamRibbon), false) as XamRibbon;
            if (ribbon != null)
            {
                RibbonEmbedHelper.UpdateEmbeddedRibbon(source as IRibbonEmbeddable, null, ribbon);
            }

        }

        /// <summary>
        /// Gallery clicks go straight to OnItemSelected, which holds all the handling.
        /// </summary>
        private void BuiltInPlotsGallery_ItemClicked(object sender, GalleryItemEventArgs e)
        {
            OnItemSelected(sender, e);
        }

        /// <summary>
        /// Handles what happens when an item is clicked on
        /// </summary>
        void OnItemSelected(object sender, GalleryItemEventArgs e)
        {
            Console.WriteLine("Selected item text is: {0}", e.Item.Text);

            // Returns only when there is neither a manager list nor a current manager. Items
            // without a manager Tag are rejected next.
            if (_plotwizardMgrList.Count <= 0 && _curRibbonMgr == null)
                return;

            if (e.Item.Tag == null)
                return;

            // Reads the positions set by NumberofBuiltInPlots: 6 is the property index name, 4 and
            // 5 are the component names, 8 is the property name and 9 is the plot-type flag. The
            // (int) unboxing throws if the flag is not stored as an int.
            string pName0 = _AllDataArray[6] as string;
            string comp1 = _AllDataArray[4] as string;
            string comp2 = _AllDataArray[5] as string;
            string pName1 = _AllDataArray[8] as string;
            int PlotTypeFlag = (int)_AllDataArray[9];
            // With flag 1, property "P", components "A"/"B" and item text "T", the title is "P,
            // A/B: T - Plot (prop)". Flag 0 drops the second component and the suffix in brackets.
            // Flags above 1 use the consistency-test subtitle. Negative flags keep the default
            // title.
            string sPlotTitle = pName0 + ", " + comp1 + "/" + comp2 + ": " + e.Item.Text + " - " + ApwnResources.Plot + " (" + pName1 + ")";
            if (PlotTypeFlag == 0)
            {
                 sPlotTitle = pName0 + ", " + comp1 + ": " + e.Item.Text + " - " + ApwnResources.Plot;                
            }
            else if (PlotTypeFlag > 1)
            {
                sPlotTitle = ApwnResources.Nist_TDE_Consistency_Test_Plot_SubTitle + ", " + comp1 + "/" + comp2 + ": " + e.Item.Text + " - " + ApwnResources.Plot;
            }

            // Opens the plot-wizard screen in a new tab on the right. The clicked plot type, the
            // wizard path and ID, and the whole data array go along in the screen subject.
            IEventAggregator pEventAggregator = UnityContainer.Resolve<IEventAggregator>();
            pEventAggregator.GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs
            {
                ScreenFactoryKey = ScreenFactoryKeys.ApwnPlotWizardScreenFactory,
                InitialLocation = ScreenLocation.MainTabControlRight,
                ScreenSubject = new ApwnPfsPlotWizardScreenSubject 
                        { 
                            PlotID = e.Item.Key,
                            Title = sPlotTitle,
                            PlotWizardPath = _scurPlotwizardPath,
                            RibbonPlotMgrID = _wizardPlotProgId,                            
                            PlotData = _AllDataArray
                        },
                CreateNewTab = true
            });
        }

        /// <summary>
        /// Converts a drawing image into a WPF image source by saving it as BMP into a memory
        /// stream and loading a BitmapImage from a copy of those bytes. The image must be a Bitmap:
        /// for any other image type the as cast yields null and Save throws.
        /// </summary>
        public ImageSource ConvertImagetoBitmapSource(System.Drawing.Image imgBmp)
        {
            MemoryStream ms = new MemoryStream();
            (imgBmp as System.Drawing.Bitmap).Save(ms, ImageFormat.Bmp);
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            // The byte copy is given to the BitmapImage as its stream source, so the image does
            // not depend on the first stream after this point.
            bi.StreamSource = new MemoryStream(ms.ToArray());
            bi.EndInit();

            return bi;
        }

        /// <summary>
        /// Appends a separator at the end of the first group of the first tab. It runs just before
        /// the plot menu is added.
        /// </summary>
        private void AddSeparatorToolAfterAdhocPlotItem(XamRibbon targetRibbon)
        {
            RibbonGroup oPlottingRibbonGroup = targetRibbon.Tabs[0].RibbonGroups[0];
            SeparatorTool separatorTool = new SeparatorTool();

            oPlottingRibbonGroup.Items.Add(separatorTool);
        }

        #endregion Private Methods

        #region Public Properties
        /// <summary>
        /// Set to "Home" each time the plotting ribbon is built, and returned through
        /// IRibbonEmbeddable as the tab that receives the embedded groups.
        /// </summary>
        public string TargetEmbeddedRibbonTab { get; private set; }
        #endregion Public Properties

        #region IRibbonEmbeddable Implementation

        string IRibbonEmbeddable.TargetRibbonTab
        {
            get
            {
                return this.TargetEmbeddedRibbonTab;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so the ribbon helper sees whatever the last
        /// BuildPlottingRibbon call put into it.
        /// </summary>
        IEnumerable<RibbonGroup> IRibbonEmbeddable.RibbonGroups
        {
            get
            {
                return _embeddedRibbonGroups;
            }
        }

        #endregion IRibbonEmbeddable Implementation

        #region Pure

        /// <summary>
        /// The list of the property names for Pure tab
        /// </summary>
        public ObservableCollection<string> PureListProperties
        {
            get
            {
                return _PureListProperties;
            }

            set
            {
                // The change notice is raised only when a different collection is assigned.
                // Changes inside the same collection raise the collection's own events, not this
                // one.
                if (value != _PureListProperties)
                {
                    _PureListProperties = value;
                    OnPropertyChanged("PureListProperties");
                }
            }
        }

        /// <summary>
        /// Backed by the list box's SelectedValue, not by a field. It returns null when nothing is
        /// selected, and setting it selects the entry with that value.
        /// </summary>
        public string PureSelectedProperty
        {
            get
            {
                if (PurePropList.SelectedValue == null)
                {
                    return null;
                }

                return PurePropList.SelectedValue.ToString();
            }
            set
            {
                PurePropList.SelectedValue = value;
            }
        }


        /// <summary>
        /// Set the visibility of tabs, if more than one properties are selected,
        /// or all properties of the reference are selected, 
        /// only Correlation parameter tab is visible. 
        /// If one property is selected, four tabs has different visibility
        /// </summary>
        void SetPureTabVisibility()
        {
            // The parameter tab is selected first in every case, so a tab that is hidden below is
            // never left as the selected tab.
            PureTabPara.IsSelected = true;
            // Exactly one selected property enables the per-tab checks. Any other count, including
            // zero, takes the else branch, which hides the data, value and result tabs.
            if (_mySelectedPureProps.Count == 1)
            {
                if (PureSelectedProperty == _StrAll)
                {
                    PureTabData.Visibility = Visibility.Collapsed;
                    PureTabValue.Visibility = Visibility.Collapsed;
                    PureTabResult.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // if it is NULL, no need to make it visible
                        if (PureSelectedProperty != null)
                        {
                        bool bPara, bData, bValue, bResult;
                        int size;
                        // TDEDialogHelp is asked once per tab, with codes 1 to 4 for parameter,
                        // data, value and result. The size output is overwritten by each call and
                        // is not used.
                        bPara = TDEDialogHelp.CheckPureTabAvalilable(PureSelectedProperty, 1, out size);
                        bData = TDEDialogHelp.CheckPureTabAvalilable(PureSelectedProperty, 2, out size);
                        bValue = TDEDialogHelp.CheckPureTabAvalilable(PureSelectedProperty, 3, out size);
                        bResult = TDEDialogHelp.CheckPureTabAvalilable(PureSelectedProperty, 4, out size);

                        if (bPara)
                        { PureTabPara.Visibility = Visibility.Visible; }
                        else
                        { PureTabPara.Visibility = Visibility.Collapsed; }

                        if (bData)
                        { PureTabData.Visibility = Visibility.Visible; }
                        else
                        { PureTabData.Visibility = Visibility.Collapsed; }

                        if (bValue)
                        { PureTabValue.Visibility = Visibility.Visible; }
                        else
                        { PureTabValue.Visibility = Visibility.Collapsed; }

                        if (bResult)
                        { PureTabResult.Visibility = Visibility.Visible; }
                        else
                        { PureTabResult.Visibility = Visibility.Collapsed; }
                    }
                    else
                    {
                        // With one entry selected but no value selected in the list, the data,
                        // value and result tabs are all shown, and the parameter tab's visibility
                        // is left unchanged.
                        PureTabData.Visibility = Visibility.Visible;
                        PureTabValue.Visibility = Visibility.Visible;
                        PureTabResult.Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                PureTabPara.IsSelected = true;
                PureTabData.Visibility = Visibility.Collapsed;
                PureTabValue.Visibility = Visibility.Collapsed;
                PureTabResult.Visibility = Visibility.Collapsed;
            }
        }
        #endregion Pure
    }
}
