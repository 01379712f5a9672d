/*
 * Builds the plot gallery in the first group of the ribbon's first tab and turns clicks on its
 * items into plot screens or dialogs. AddPlotWizardGallery picks, from the current node type and
 * the wizard ProgId, which sources feed the gallery: ad hoc custom and parametric plots, ACM
 * plots, the sensitivity surface plot, the ADS custom plot, plot types offered by wizard managers,
 * and stored BatchSep plots. Each GalleryItem carries a Key and a Tag that OnItemClicked later
 * compares to choose its branch. The _ACMPlotType and _SensitivitySurfacePlotType fields are set
 * while the gallery is built and read again on every click, so the gallery must be built before
 * clicks are handled. The remaining helpers read BatchSep paths, settings and the active tab to
 * support those branches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using Microsoft.Practices.Unity;
using Infragistics.Windows.Ribbon;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Markup;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.AspenCxs;
using System.Windows.Input;
using System.Threading;
using BelneLia.LanroVex.Localization;
using WpfPlotWizards = BelneLia.LanroVex.Localization.WpfPlotWizards;
using System.Windows.Media.Imaging;
using BelneLia.AspenCxs.CxsViewModel;
using ValvoTec.Images;
using System.ComponentModel;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using BelneLia.LanroVex.Happ;
using System.Windows.Documents;
using BelneLia.WpfControls.Engineering;
using LanroVex.Modules.ApwnBrowser;
using System.Text;
using BelneLia.Adb.AdsAccessor;
using Point = System.Windows.Point;
using System.Windows.Controls.Primitives;

namespace BelneLia.LanroVex.Modules.ApwnApplication {
    /// <summary>
    /// Host a set of forms in a tabbed document form.  This container is only 
    /// available when the application is in "forms" layout mode.  
    /// </summary>
    public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable, ITabPageScreen, IFormedScreenInfo,
        IAdbTopProvider, IUnityContainerHost, ISimulatorStatusReceiver {

        /////
        ///// Add in all plot wizards to the ribbon gallery
        private void AddPlotWizardGallery(XamRibbon targetRibbon, int nPlots, bool Use_Cached_Supported_Plot_Types = false) {
            // Only the first tab and its first group are used, so the ribbon must already hold at
            // least one tab with one group.
            RibbonTabItem tabItemViewMaster = targetRibbon.Tabs[0];
            RibbonGroup group = tabItemViewMaster.RibbonGroups[0];
            //...added to check the BatchSep node type to allow for creating a new plot...//
            int nPlotsToUseForAdhocPlots, nACMPlotTypes, nSensPlotTypes;
            int bUseAdsAdhocPlot_MethodFlag = 0;
            // Both tests are case-insensitive substring matches. When both hold, stored BatchSep
            // plots replace the ad hoc, ACM and sensitivity entries, and the group gets a fixed
            // Id.
            bool bUsePersistentBatchSepPlots = _sCurrentnodeType.IndexOf("BatchSep", StringComparison.OrdinalIgnoreCase) > -1
                && _wizardPlotProgId.IndexOf("WpfPLBatchSep.RibbonPlotWizardMgr", StringComparison.OrdinalIgnoreCase) > -1;

            if (bUsePersistentBatchSepPlots)
            {
                nPlotsToUseForAdhocPlots = 0;
                nACMPlotTypes = 0;
                nSensPlotTypes = 0;
                group.Id = "BatchSepPlotsRibbon";
            }
            else
            {
                nPlotsToUseForAdhocPlots = NumberofAdhocPlots();
                nACMPlotTypes = NumberOfACMPlots();
                nSensPlotTypes = NumberOfSensitivityPlots();
            }

            // This is an exact, case-sensitive match. The dryer batch manager swaps the plain ad
            // hoc items for the single ADS custom item added further down.
            if (_wizardPlotProgId.Equals("WpfPLDryerBatch.RibbonPlotWizardMgr"))
            {
                bUseAdsAdhocPlot_MethodFlag = 1;
                nPlotsToUseForAdhocPlots = 0;
            }

            var nPlotsFromWiz = _plotTypes.Count;
            // These two flags stay set after this method returns. GetAdhocPlotGalleryItem and
            // OnItemClicked read them, so a later rebuild with different counts changes how
            // existing clicks are routed.
            _ACMPlotType = (nACMPlotTypes > 0);
            _SensitivitySurfacePlotType = (nSensPlotTypes > 0);

            // The group gets a gallery when any source can contribute. With none, the else branch
            // hides the group but still leaves it taking up layout space.
            if (nPlots > 0 || nPlotsToUseForAdhocPlots > 0 || nACMPlotTypes > 0 || _SensitivitySurfacePlotType) {
                MenuTool plotGalleryMenuTool = new MenuTool();
                plotGalleryMenuTool.ShouldDisplayGalleryPreview = true;

                RibbonGroup.SetMaximumSize(plotGalleryMenuTool, RibbonToolSizingMode.ImageAndTextLarge);

                var BuiltInPlotsGallery = new GalleryTool();
                BuiltInPlotsGallery.ItemSettings = new GalleryItemSettings
                {
                    TextPlacement = TextPlacement.Below,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextDisplayMode = GalleryItemTextDisplayMode.WhenActiveOrHot,
                };
                BuiltInPlotsGallery.Caption = "BuiltInPlots";
                BuiltInPlotsGallery.MaxPreviewColumns = 2;
                BuiltInPlotsGallery.ItemBehavior = GalleryToolItemBehavior.Button;
                BuiltInPlotsGallery.ItemClicked += BuiltInPlotsGallery_ItemClicked;
                (BuiltInPlotsGallery.Items
                    as System.Collections.Specialized.INotifyCollectionChanged).CollectionChanged += delegate (object sd, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
                        var gItemCollection = sd as GalleryItemCollection;
                        if (gItemCollection != null) {
                            if (gItemCollection.Count == 0) {
                                group.Visibility = Visibility.Collapsed;
                            }
                            else {
                                group.Visibility = Visibility.Visible;
                            }
                        }
                    };
                // Sets the starting visibility from the current count, because the handler above
                // runs only when the collection changes.
                if (BuiltInPlotsGallery.Items.Count == 0) {
                    group.Visibility = Visibility.Collapsed;
                }
                else {
                    group.Visibility = Visibility.Visible;
                }

                // Plain ad hoc items are added here only when the wizard reports no plot types of
                // its own and the ProgId is none of the three listed managers. In that case every
                // entry of _adhocPlotTypes becomes an item, in order.
                if (nPlotsToUseForAdhocPlots > 0 && nPlotsFromWiz <= 0 && _wizardPlotProgId != "WpfPLBATCHSEP.RibbonPlotWizardMgr" && _wizardPlotProgId != "WpfHYBSENSOR.RibbonPlotWizardMgr" && _wizardPlotProgId != "WpfHYBMODEL.RibbonPlotWizardMgr") { //Adhoc plots for other then Batchsep . Batchsep setting must be avilable to use ad hoc plots.
                    for (int i = 0; i < _adhocPlotTypes.Count(); i++) {
                        GetAdhocPlotGalleryItem(BuiltInPlotsGallery, i);
                    }
                }

                if (nACMPlotTypes > 0) {
                    // Each pass adds one item taken from _ACMPlotList at position i. This works
                    // because _ACMPlotType is already true, which sends GetAdhocPlotGalleryItem
                    // into its ACM branch.
                    for (int i = 0; i < nACMPlotTypes; i++) {
                        GetAdhocPlotGalleryItem(BuiltInPlotsGallery, i);
                    }

                }

                if (bUseAdsAdhocPlot_MethodFlag > 0) {
                    GetAdsAdhocPlotGalleryItem(BuiltInPlotsGallery, 0);
                }

                // If ACM plots are also present, GetAdhocPlotGalleryItem takes its ACM branch for
                // this call, but the tooltip still uses the sensitivity text.
                if (_SensitivitySurfacePlotType) {
                    GetAdhocPlotGalleryItem(BuiltInPlotsGallery, 0, PlotType.SensitivitySurface);
                }

                if (nPlotsFromWiz > 0) {
                    bool bSuppressCustom = false;
                    bool bSupressParametric = false;
                    // Suppression flags come from the active page's plot behaviour. Both stay
                    // false when there is no active page or no behaviour.
                    var activePage = this.ActivePage;
                    if (activePage != null && activePage.PlotBehavior != null) {
                        bSuppressCustom = activePage.PlotBehavior.SuppressCustom;
                        bSupressParametric = activePage.PlotBehavior.SuppressParametric;
                    }

                    bool includeAdhoc = false;
                    bool includeParametric = false;
                    // A rule that parses to null falls into the else branch, just like a rule that
                    // lists ProgIds. Only a non-null rule with an empty ProgId list uses the
                    // single current manager.
                    _plotWizardRule = ApwnPlotwizardRule.FromString(sPlotWzRule);
                    if (_plotWizardRule != null && _plotWizardRule.ProgId.Count <= 0) {
                        if (_curRibbonMgr != null) {
                            if (_plotTypes.Count > 0) {
                                for (int index = 0; index < nPlotsFromWiz; index++) {
                                    IRibbonPlotWizardType plotType = null;
                                    _curRibbonMgr.GetPlotType(_plotTypes[index], ref plotType);

                                    if (plotType != null) {
                                        // The custom item is inserted once, just before the first
                                        // valid wizard item, and the parametric item once, just
                                        // after it. For wizard types A, B and C the gallery order
                                        // becomes Custom, A, Parametric, B, C.
                                        if (nPlotsToUseForAdhocPlots > 0 && !includeAdhoc && !bSuppressCustom) {
                                            GetAdhocPlotGalleryItem(BuiltInPlotsGallery, 0);
                                            includeAdhoc = true;
                                        }

                                        GalleryItem item = new GalleryItem();
                                        BitmapSource img = ConvertImagetoBitmapSource(plotType.ImageIcon);
                                        item.Image = ConvertImagetoBitmapSource(plotType.ImageIcon);
                                        // The first plot type also sets the menu tool's large and
                                        // small image and its caption. The caption is the raw type
                                        // key, not the tooltip header.
                                        if (index == 0) {
                                            plotGalleryMenuTool.LargeImage = img;
                                            plotGalleryMenuTool.SmallImage = img;
                                            plotGalleryMenuTool.Caption = _plotTypes[index];
                                        }
                                        item.Text = plotType.TooltipHeaderForRibbonItem;
                                        item.Key = _plotTypes[index];
                                        // Tagging the item with its manager sends a click to the
                                        // final branch of OnItemClicked, which passes the tag's
                                        // string form on to ShowPlotWizardScreen.
                                        item.Tag = _curRibbonMgr;
                                        // A screen tip is attached only when a header exists, so
                                        // items without one show no tooltip.
                                        if (!string.IsNullOrEmpty(plotType.TooltipHeaderForRibbonItem)) {
                                            XamRibbonScreenTip screenTip = new XamRibbonScreenTip();
                                            screenTip.Header = plotType.TooltipHeaderForRibbonItem;
                                            screenTip.Content = plotType.TooltipContentForRibbonItem;
                                            screenTip.FooterSeparatorVisibility = Visibility.Hidden;
                                            ToolTipService.SetToolTip(item, screenTip);
                                        }
                                        BuiltInPlotsGallery.Items.Add(item);

                                        if (nPlotsToUseForAdhocPlots > 0 && !includeParametric && !bSupressParametric && _wizardPlotProgId != "WpfPLBATCHSEP.RibbonPlotWizardMgr") {
                                            GetAdhocPlotGalleryItem(BuiltInPlotsGallery, 1);
                                            includeParametric = true;
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else {
                        // The shared _plotTypes field is replaced for each manager. After the loop
                        // it holds only the last manager's list.
                        for (int i = 0; i < _plotwizardMgrList.Count; ++i) {
                            if (Use_Cached_Supported_Plot_Types) {
                                // The cached lists are indexed in step with _plotwizardMgrList, so
                                // position i must belong to the same manager in both.
                                _plotTypes = supportedTypeListByManager[i];
                                FilterBuiltInPlotTypes();
                            }
                            else {
                                // Here the manager itself fills _plotTypes through the ref
                                // argument.
                                _plotwizardMgrList[i].SupportedPlotTypes(ref _plotTypes);
                            }

                            if (_plotTypes.Count > 0) {
                                foreach (var curPlotType in _plotTypes) {
                                    IRibbonPlotWizardType plotType = null;
                                    _plotwizardMgrList[i].GetPlotType(curPlotType, ref plotType);

                                    if (plotType != null) {
                                        if (nPlotsToUseForAdhocPlots > 0 && !includeAdhoc && !bSuppressCustom) {
                                            GetAdhocPlotGalleryItem(BuiltInPlotsGallery, 0);
                                            includeAdhoc = true;
                                        }

                                        // Keys already present are skipped. When two managers
                                        // offer the same type, the first manager keeps the item
                                        // and its Tag.
                                        if (BuiltInPlotsGallery.Items.ContainsKey(curPlotType) == false) {
                                            GalleryItem item = new GalleryItem();
                                            BitmapSource img = ConvertImagetoBitmapSource(plotType.ImageIcon);
                                            item.Image = ConvertImagetoBitmapSource(plotType.ImageIcon);
                                            item.Text = plotType.TooltipHeaderForRibbonItem;
                                            item.Key = curPlotType;
                                            item.Tag = _plotwizardMgrList[i];
                                            if (!string.IsNullOrEmpty(plotType.TooltipHeaderForRibbonItem)) {
                                                XamRibbonScreenTip screenTip = new XamRibbonScreenTip();
                                                screenTip.Header = plotType.TooltipHeaderForRibbonItem;
                                                screenTip.Content = plotType.TooltipContentForRibbonItem;
                                                screenTip.FooterSeparatorVisibility = Visibility.Hidden;
                                                ToolTipService.SetToolTip(item, screenTip);
                                            }
                                            BuiltInPlotsGallery.Items.Add(item);
                                        }

                                        // In this branch the parametric item is also held back
                                        // when custom plots are suppressed.
                                        if (nPlotsToUseForAdhocPlots > 0 && !includeParametric && !bSupressParametric && !bSuppressCustom && _wizardPlotProgId != "WpfPLBATCHSEP.RibbonPlotWizardMgr") {
                                            GetAdhocPlotGalleryItem(BuiltInPlotsGallery, 1);
                                            includeParametric = true;
                                        }

                                    }
                                }
                            }

                        }


                    }

                }

                plotGalleryMenuTool.Items.Add(BuiltInPlotsGallery);

                // The menu tool always becomes the group's first item.
                group.Items.Insert(0, plotGalleryMenuTool);
                if (nPlotsToUseForAdhocPlots <= 0) {
                    // With no ad hoc plots, the item that sat first before this insert, now at
                    // position 1, is removed.
                    if (group.Items.Count > 1) {
                        group.Items.RemoveAt(1);
                    }
                }

                // Stored BatchSep plots are appended after the menu tool is in place. Their keys
                // and tags are plot IDs.
                if (bUsePersistentBatchSepPlots)
                {
                    AddPersistentBatchSepPlots(BuiltInPlotsGallery);
                    return;
                }
            }
            else { //No plots supported to be displayed - hide the Plots group
                group.Visibility = Visibility.Hidden;
            }
        }

        public void AddPersistentBatchSepPlots(GalleryTool galleryTool)
        {
            // A null gallery adds nothing and raises no error.
            if (galleryTool == null)
            {
                return;
            }
            var plotsInfo = GetPersistentBatchSepPlotsInfo();

            foreach (var plotInfo in plotsInfo)
            {
                // An ID already used as a key is skipped, so calling this again does not add
                // duplicates.
                if (!galleryTool.Items.Any(r => r.Key == plotInfo.ID))
                {
                    // The plot ID serves as key, tag and visible text, and all these items share
                    // the strip chart image. The title and description appear only in the screen
                    // tip.
                    var newPlotItem = new GalleryItem
                    {
                        Image = ImageResources.StripChart32,
                        Key = plotInfo.ID,
                        Tag = plotInfo.ID,
                        Text = plotInfo.ID
                    };
                    var screenTip = new XamRibbonScreenTip
                    {
                        Header = plotInfo.Title,
                        Content = plotInfo.Description,
                        FooterSeparatorVisibility = Visibility.Hidden
                    };
                    ToolTipService.SetToolTip(newPlotItem, screenTip);
                    galleryTool.Items.Add(newPlotItem);
                }
            }
        }

        private List<BatchSepPlotInfo> GetPersistentBatchSepPlotsInfo()
        {
            var plotsInfo = new List<BatchSepPlotInfo>();
            // If the case cannot be resolved to an object, an empty list is returned and no items
            // are added.
            CxsCase cxsCase = UnityContainer.Resolve<CxsCase>();
            if (cxsCase == null)
            {
                return plotsInfo;
            }
            var oHNode = _curoHnode;
            var batchsepPlotsDir = SpecChemPlotScreenHelper.GetContextBatchSepPlotsPath(UnityContainer, oHNode as IHNode);
            // The plots folder lists its children as one string of IDs. A missing or empty value
            // yields no plots.
            var childIds = cxsCase.BatchGet(batchsepPlotsDir, "child_ids") as string;
            if (!string.IsNullOrEmpty(childIds))
            {
                // Split with no arguments splits on whitespace, so "P1 P2" gives two IDs. Runs of
                // several separators produce empty entries.
                var plotsIds = childIds.Split();
                foreach (var curId in plotsIds)
                {
                    var curDir = batchsepPlotsDir + "." + curId;
                    // For ID P1 in folder D, the title is read from "D.P1.Input.TITLE.P1", and the
                    // description from the matching PLOTDESC path.
                    var titlePath = curDir + "." + "Input.TITLE." + curId;
                    var title = cxsCase.BatchGet(titlePath, "value") as string;
                    var descPath = curDir + "." + "Input.PLOTDESC." + curId;
                    var description = cxsCase.BatchGet(descPath, "value") as string;
                    // A blank description falls back to the default strip chart text. A blank
                    // title is stored as it is.
                    if (string.IsNullOrEmpty(description))
                    {
                        description = ApwnResources.StripChartDefaultDescription;
                    }
                    plotsInfo.Add(new BatchSepPlotInfo(curId, title, description));
                }
            }
            return plotsInfo;
        }

        // Build a custom plot or parameter plot gallery item
        private void GetAdsAdhocPlotGalleryItem(GalleryTool BuiltInPlotsGallery, int index, PlotType? plotType = null)
        {
            GalleryItem item = new GalleryItem();
            // Index 0 picks the custom resources and any other index picks the parametric ones.
            // The same test chooses the screen tip content below.
            string tooltipHeader = (index == 0) ? WpfPlotWizards.WpfAdhocPlotResources.TooltipHeaderForRibbonItem_Custom : WpfPlotWizards.WpfAdhocPlotResources.TooltipHeaderForRibbonItem_Parametric;
            item.Text = tooltipHeader;
            item.Key = _adhocPlotTypes[index];
            // The "ADS" prefix makes this tag differ from the plain ad hoc tag that shares the
            // key. That difference is how OnItemClicked sends the click to the ADS dialog path.
            item.Tag = "ADS" + _adhocPlotTypes[index];
            // index must be valid for both _adhocPlotTypes and _images.
            item.Image = _images[index];
            XamRibbonScreenTip screenTip = new XamRibbonScreenTip();
            screenTip.Header = tooltipHeader;
            screenTip.Content = (index == 0) ? BelneLia.LanroVex.Localization.WpfPlotWizards.WpfAdhocPlotResources.TooltipContentForRibbonItem_Custom : BelneLia.LanroVex.Localization.WpfPlotWizards.WpfAdhocPlotResources.TooltipContentForRibbonItem_Parametric;
            screenTip.FooterSeparatorVisibility = Visibility.Hidden;
            ToolTipService.SetToolTip(item, screenTip);
            BuiltInPlotsGallery.Items.Add(item);
        }

        // Build a custom plot or parameter plot gallery item
        private void GetAdhocPlotGalleryItem(GalleryTool BuiltInPlotsGallery, int index, PlotType? plotType = null)
        {
            GalleryItem item = new GalleryItem();

            // ACM is checked first. While _ACMPlotType is set, every call lands here, whatever
            // plotType asks for.
            if (_ACMPlotType) {
                string tooltipHeader = _ACMPlotList[index];
                item.Text = tooltipHeader;
                item.Key = _ACMPlotList[index];
                item.Tag = _ACMPlotList[index];
                // The dimension-specific image is used only when the two lists have the same
                // length. It is looked up through _ACMimages with the dimension entry as key.
                // Otherwise the first generic image is shown.
                if (_ACMPlotList.Count == _ACMPDimPlotList.Count) {
                    item.Image = _ACMimages[_ACMPDimPlotList[index]];
                }
                else {
                    item.Image = _images[0];
                }
                // Resetting index to 0 makes the screen tip below show the custom content for
                // every ACM item.
                index = 0;
            }
            else if (_SensitivitySurfacePlotType && plotType == PlotType.SensitivitySurface)
            {
                string tooltipHeader = WpfPlotWizards.WpfAdhocPlotResources.TooltipHeaderForRibbonItem_3DSurface; 
                item.Text = tooltipHeader;
                // The localized header serves as key and tag as well as text.
                item.Key = tooltipHeader;
                item.Tag = tooltipHeader;
                item.Image = ImageResources.PlotIcons3DPNG;
            }
            else
            {
                // This branch supplies both ad hoc kinds: index 0 is custom and index 1 is
                // parametric, matching the entries of _adhocPlotTypes.
                string tooltipHeader = (index == 0) ? WpfPlotWizards.WpfAdhocPlotResources.TooltipHeaderForRibbonItem_Custom : WpfPlotWizards.WpfAdhocPlotResources.TooltipHeaderForRibbonItem_Parametric;
                item.Text = tooltipHeader;
                item.Key = _adhocPlotTypes[index];
                item.Tag = _adhocPlotTypes[index];
                item.Image = _images[index];
            }

            // The tooltip test repeats the sensitivity condition, so an ACM-built item requested
            // as SensitivitySurface still gets the sensitivity text.
            if (_SensitivitySurfacePlotType && plotType == PlotType.SensitivitySurface)
            {
                XamRibbonScreenTip screenTip = new XamRibbonScreenTip();
                screenTip.Header = item.Text;
                screenTip.Content = BelneLia.LanroVex.Localization.WpfPlotWizards.WpfAdhocPlotResources.TooltipContentForRibbonItem_Sensitivity;
                screenTip.FooterSeparatorVisibility = Visibility.Hidden;
                ToolTipService.SetToolTip(item, screenTip);
            }
            else
            {
                XamRibbonScreenTip screenTip = new XamRibbonScreenTip();
                screenTip.Header = item.Text;
                screenTip.Content = (index == 0) ? BelneLia.LanroVex.Localization.WpfPlotWizards.WpfAdhocPlotResources.TooltipContentForRibbonItem_Custom : BelneLia.LanroVex.Localization.WpfPlotWizards.WpfAdhocPlotResources.TooltipContentForRibbonItem_Parametric;
                screenTip.FooterSeparatorVisibility = Visibility.Hidden;
                ToolTipService.SetToolTip(item, screenTip);
            }

            BuiltInPlotsGallery.Items.Add(item);
        }

        void BuiltInPlotsGallery_ItemClicked(object sender, Infragistics.Windows.Ribbon.Events.GalleryItemEventArgs e)
        {
            // Exceptions from building or showing a plot stop here. They are logged and shown to
            // the user instead of reaching the ribbon.
            try
            {
                OnItemClicked(e.Item);
            }
            catch (Exception ex)
            {
                LogAndDisplayErrorMessage(ex, true);
            }
            // The event is marked handled on both the success and the failure path.
            e.Handled = true;
        }

        private void LogAndDisplayErrorMessage(Exception e, bool bDisplayMessageOnException)
        {
            // {1} inserts a newline between fields, giving one labelled line each for message,
            // source and stack trace.
            var logMessage = string.Format("Unhandled Exception{1}Exception Message: {0}{1}Excetion Source: {2}{1}StackTrace: {3}",
                e.Message, Environment.NewLine, e.Source, e.StackTrace);
            SystemEnvironment.Logger.Log(logMessage, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);

            // A message box appears only when the logger is a DebugLogger with a file path, so
            // that the message can point the user to the log file.
            var logger = SystemEnvironment.Logger as SystemEnvironment.DebugLogger;
            if (bDisplayMessageOnException && logger != null && logger.FilePath != null)
            {
                MMMessageBox.Show(
                    string.Format(ApwnResources.PlotUnhandledException, logger.FilePath),
                    ApwnResources.LanroVex, MMMessageBoxButton.OK,
                    MMMessageBoxImage.Error);
            }
        }

        /////
        ///// Item selected handler
        /////
        private void OnItemSelected(object sender, Infragistics.Windows.Ribbon.Events.GalleryItemEventArgs e)
        {
            // Ignore
        }
        /// <summary>
        /// For "BATCH SEP" it returns "Batch Sep" under an English culture. A null argument throws
        /// at ToLower.
        /// </summary>
        private string ConvertNametoMixedCase(String sText)
        {
            // Uses the TextInfo of the current culture.
            var myTI = Thread.CurrentThread.CurrentCulture.TextInfo;

            // Returns a string with the first character of each word in uppercase and the rest in lowercase.
            string sRetText;

            // Lowering first matters because ToTitleCase leaves words that are entirely upper case
            // unchanged.
            sRetText = myTI.ToTitleCase(sText.ToLower());
            return sRetText;
        }
        private void OnItemClicked(Infragistics.Windows.Ribbon.GalleryItem item)
        {
            Console.WriteLine("Selected item text is: {0}", item.Text);
            // Regular plots wizard plots
            if (_ACMPlotType) {
                ShowACMPlotScreen(item.Tag.ToString());
            }
            else if (_SensitivitySurfacePlotType && item.Tag.ToString() == WpfPlotWizards.WpfPLSensitivityResources.ResourceManager.GetString("TooltipHeaderForRibbonItem_SensitivitySurfacePlot")) {
                ShowSensitivitySurfacePlotScreen();
            }
            else if (item.Tag.ToString() == "ADS" + _adhocPlotTypes[0]) { //Dryer Custom and Parametric uses a new Ads Accessor object model methods to create plots.
                bool bDlgResult = false;
                object Plot = null;
                DisplayAdsAdhocBatchSepDialog(ref bDlgResult, ref Plot);
                if (bDlgResult == false) {
                    return;
                }
                ShowAdsAdhocPlotScreen(Plot, WpfPlotWizards.WpfPLDryerResources.Custom);
            }
            else if (item.Tag.ToString() == _adhocPlotTypes[0]) {
                // The plain custom item opens the BatchSep dialog on profile and time result tabs.
                // On any other tab it creates a generic custom plot.
                var batchPlotProfileType = GetAdhocPlotType();
                if (batchPlotProfileType == _sProfilePlot || batchPlotProfileType == _sTimePlot) {
                    var newNode = false;

                    // newNode is false at this point, so the dialog path always runs for profile
                    // and time tabs.
                    if (!newNode) {
                        var bNewPlot = false; var sBatchSepSettings = "";
                        DisplayAdhocBatchSepDialog(newNode, ref bNewPlot, ref sBatchSepSettings);
                        // Empty settings, for example from a cancelled dialog, create no plot.
                        if (!string.IsNullOrEmpty(sBatchSepSettings)) {
                            if (batchPlotProfileType == _sProfilePlot) {
                                CreateAdHocBatchSepProfilePlot(ref sBatchSepSettings);
                            }
                            if (batchPlotProfileType == _sTimePlot) {
                                CreateAdHocBatchSepTimePlot(ref sBatchSepSettings);
                            }
                        }
                        return;
                    }
                }
                else
                {
                    AdhocPlot(false); //Batchsep Custom.
                }
            }
            else if (item.Tag.ToString() == _adhocPlotTypes[1]) {
                AdhocPlot(true);
            }
            // Handle plot wizard plots
            else {
                // Wizard items need a manager: either the manager list is non-empty or a current
                // manager is set.
                if (_plotwizardMgrList.Count <= 0 && _curRibbonMgr == null)
                    return;

                //exit if no tag is defined
                if (item.Tag == null)
                    return;
                // Key and text identify the plot type, and the tag's string form names the manager
                // that supplies it.
                ShowPlotWizardScreen(item.Key, item.Text, item.Tag.ToString());

            }
        }
        private void CreateAdHocBatchSepProfilePlot(ref string sBatchSepSettings) {
            var sID = _sCurrentNodeName;
            var scxspath = _scurcxsPath;
            var sstagePath = scxspath + ".Input.NSTAGE";

            //get the current number of stages.
            var provider = UnityContainer.Resolve<CxsDataProvider>();
            // The stage count is read from the node's NSTAGE input. TryParse leaves inputnstage at
            // 0 when the value is missing or not an integer.
            var nstageValue = provider.BatchGet(sstagePath, "value");
            var getnstage = CxsConverter.ValueToString(nstageValue);
            int inputnstage;
            int.TryParse(getnstage, out inputnstage);

            // These locals receive the parsed settings from BatchSepStateParser through ref
            // parameters. Their starting values are what remains when the parser does not fill a
            // field.
            var sBatchSepDetails = string.Empty; var sSelectedStreams = new List<string>();
            var sCylinderProfileSpec = string.Empty; var iSelectedStageProfile = -1;

            var sSelectedTimePoint = string.Empty;
            var sSelectedTopProduct = new List<string>(); var sSelectedFinalProduct = new List<string>();
            var sTimeProfileSpec = string.Empty; var sSelectedSubStream = string.Empty;
            var sSelectedTopStreamAtTime = new List<string>(); var sSelectedEndProductAtTime = new List<string>();
            string sTimeHoldUp = null;
            //parse the batchSepSettings string.
            BelneLia.LanroVex.Modules.SpecChemPlot.SpecChemPlotScreenHelper.BatchSepStateParser(
             sBatchSepSettings, ref sBatchSepDetails, ref sSelectedStreams, ref sCylinderProfileSpec,
             ref iSelectedStageProfile, ref sSelectedTimePoint, ref sSelectedTopProduct, ref sSelectedFinalProduct,
            ref sTimeProfileSpec, ref sSelectedSubStream, ref sSelectedTopStreamAtTime, ref sSelectedEndProductAtTime,
            ref sTimeHoldUp);
            // Opens an accessor on the active document's top node.
            var adb3 = new Accessor(MmgSor.GetActiveDocAdbTop());
        }

        private void CreateAdHocBatchSepTimePlot(ref string sBatchSepSettings) {
            var sID = _sCurrentNodeName;
            var scxspath = _scurcxsPath;
            var sstagePath = scxspath + ".Input.NSTAGE";

            //get the current number of stages.
            var provider = UnityContainer.Resolve<CxsDataProvider>();
            // Same stage-count read as in the profile path, with 0 when parsing fails.
            var nstageValue = provider.BatchGet(sstagePath, "value");
            var getnstage = CxsConverter.ValueToString(nstageValue);
            int inputnstage;
            int.TryParse(getnstage, out inputnstage);

            // Receives the same set of parsed fields as the profile path, starting from the same
            // defaults.
            var sBatchSepDetails = string.Empty; var sSelectedStreams = new List<string>();
            var sCylinderProfileSpec = string.Empty; var iSelectedStageProfile = -1;

            var sSelectedTimePoint = string.Empty;
            var sSelectedTopProduct = new List<string>(); var sSelectedFinalProduct = new List<string>();
            var sTimeProfileSpec = string.Empty; var sSelectedSubStream = string.Empty;
            var sSelectedTopStreamAtTime = new List<string>(); var sSelectedEndProductAtTime = new List<string>();
            string sTimeHoldUp = null;

            //parse the batchSepSettings string.
            BelneLia.LanroVex.Modules.SpecChemPlot.SpecChemPlotScreenHelper.BatchSepStateParser(
             sBatchSepSettings, ref sBatchSepDetails, ref sSelectedStreams,
             ref sCylinderProfileSpec, ref iSelectedStageProfile,
             ref sSelectedTimePoint, ref sSelectedTopProduct, ref sSelectedFinalProduct,
            ref sTimeProfileSpec, ref sSelectedSubStream, ref sSelectedTopStreamAtTime, ref sSelectedEndProductAtTime,
            ref sTimeHoldUp);
        }

        //this gets the current tabpage  + decides if it is a custom+parametric batchsep prfoile plot or timehistory plot
        private string GetAdhocPlotType() {
            // An empty result means the active tab is neither a BatchSep profile screen nor a
            // BatchSep time-profile screen.
            string sProfileType = "";
            var cont = this.Content as MMTabTemplate;
            if (cont != null) {
                var tabStrip = cont.Content as MMTabStrip;
                if (tabStrip != null) {
                    var tabitem = tabStrip.ActiveTab;
                    if (tabitem != null) {
                        // Only the type name of the active page is used. Upper-casing it and every
                        // marker makes the substring tests case-insensitive.
                        sProfileType = ((MMTabPage)tabitem.Content).GetType().ToString();
                        sProfileType = sProfileType.ToUpper();

                        var BatchSepScreenProfile = "MMForms.Blocks.BatchSep.MMBatchSep_";
                        BatchSepScreenProfile = BatchSepScreenProfile.ToUpper();

                        var BatchSepChartProfile = "_AdsProfileResults_";
                        BatchSepChartProfile = BatchSepChartProfile.ToUpper();

                        var BatchSepTimeTimeProfile = "_AdsTimeProfiles_";
                        BatchSepTimeTimeProfile = BatchSepTimeTimeProfile.ToUpper();

                        // The type name must contain the BatchSep screen prefix and also one of
                        // the two result markers. The profile marker is tested before the time
                        // marker.
                        if (sProfileType.Contains(BatchSepScreenProfile) && sProfileType.Contains(BatchSepChartProfile)) {
                            sProfileType = _sProfilePlot;
                        }
                        else if (sProfileType.Contains(BatchSepScreenProfile) && sProfileType.Contains(BatchSepTimeTimeProfile)) {
                            sProfileType = _sTimePlot;
                        }
                        else {
                            sProfileType = "";
                        }

                        return sProfileType;
                    }
                }
            }
            return sProfileType;
        }
        private void DisplayAdsAdhocBatchSepDialog(ref bool bDlgResult, ref object bPlot) {
            // Resolution errors are swallowed. When resolution throws, the field keeps its earlier
            // value, which may be null.
            try {
                _curRibbonAdsAdhocPlotMgr = BelneLia.LanroVex.PlotWizardsManager.ResolveAdsAdhocPlotMgr(UnityContainer, "WpfAdsAdhocPlot.RibbonAdsAdhocPlotMgr");
            }
            catch (Exception) {
            }

            // With no manager, no dialog is shown and bDlgResult stays at the caller's value.
            // OnItemClicked passes false, so it returns without a plot.
            if (_curRibbonAdsAdhocPlotMgr != null) {
                _curRibbonAdsAdhocPlotMgr.DisplayDialog(_curCxsNode, UnityContainer, ref bDlgResult, ref bPlot);
            }
        }
    }
}
