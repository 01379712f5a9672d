/*
 * Builds the equipment cost items shown as an economics overlay on the active document's
 * flowsheet, and switches that overlay on and off. DisplayOverlaysInternal calls Initialize to
 * bind the document's data-share top record, then passes this object to a ConditionalFormatting
 * instance. OnEEOverlayGetEquipmentCostItems reloads every unit-operation block recursively and
 * sorts them with an OverlayComparator on the chosen category. For each overlay name it keeps the
 * highest-ranked blocks, replacing nested blocks by a qualifying ancestor. Fields hold the top
 * record, block list and comparator between calls until Uninitialize clears them, and Load
 * subscribes to events that turn this overlay off.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Composite.Events;
using BelneLia.Engineering.FlowsheetOverlay;
using BelneLia.EconomicsAnalysis.Overlays;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.Adb.Acs;
using BelneLia.Adb.Interfaces;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using ValvoTec;
using System.Drawing;

namespace BelneLia.LanroVex.Modules.ActivationDashboard
{
    /// <summary>
    /// Holds the economics overlay state for the application's active document.
    /// </summary>
    public class EconomicsOverlay : IEconomicsOverlay
    {
        #region Ctor
        /// <summary>
        /// The application is resolved once. The active document is read again on every access
        /// through _activeDocument, so later calls follow document changes.
        /// </summary>
        public EconomicsOverlay(IUnityContainer container)
        {
            if (container == null) throw new System.ArgumentNullException("container");

            _container = container;
            _apwnapp = _container.Resolve<IApwnApplication>();
            _shellWindow = _apwnapp == null ? null : _apwnapp.ActiveDocument as ValvoTecWindow;
            _cfOverlays = new ConditionalFormatting();
            // Called before the unit strings are set; it returns false and leaves the data handle
            // unset when no document is active.
            Initialize();
            CostUnits = String.Empty;
            WeightUnits = String.Empty;
            Color opColor = Color.FromArgb(0, 100, 0);
            Color hierColor = Color.FromArgb(0, 100, 0);  // dark green
            // Packs the colour bytes as B, G, R, 0 into an int. On a little-endian machine this
            // gives 0x00RRGGBB, so Color.FromArgb(0, 100, 0) becomes 100 << 8 = 25600.
            _opcolor = BitConverter.ToInt32(new byte[] { opColor.B, opColor.G, opColor.R, 0 }, 0);
            _hiercolor = BitConverter.ToInt32(new byte[] { hierColor.B, hierColor.G, hierColor.R, 0 }, 0);
        }

        #endregion

        #region Public Members

        public string OverlayName { get { return _overlayname; } set { _overlayname = value; } }

        /// <summary>
        /// Returns the cached top object, which stays null until Initialize finds an active
        /// document.
        /// </summary>
        private IAdbTop AdsTop()
        {
            return _acsTop;
        }

        /// <summary>
        /// Lazily wraps _acsTop once and reuses the wrapper. Initialize can also create it, and it
        /// lasts until Uninitialize. With no top bound, this returns null and every caller bails
        /// out.
        /// </summary>
        private AcsTopRecord AdsTopRecord()
        {
            if (_acsTop == null)
            {
                return null;
            }

            if (_acsTopRecord == null)
            {
                _acsTopRecord = new AcsTopRecord(_acsTop);
            }

            return _acsTopRecord;
        }

        public string CostUnits { get; set; }
        public string WeightUnits { get; set; }

        /// <summary>
        /// The value is written only when both the wrapper and its underlying record exist;
        /// otherwise the call does nothing.
        /// </summary>
        public void SetEENumOverlayItems(int val)
        {
            AcsTopRecord tr = AdsTopRecord();
            if (tr == null || tr.Record == null)
            {
                return;
            }

            tr.EENumOverlayItems = val;
        }

        /// <summary>
        /// Only the wrapper is checked here, not tr.Record.
        /// </summary>
        public void SetEEOverlayCategory(string s)
        {
            AcsTopRecord tr = AdsTopRecord();
            if (tr == null)
            {
                return;
            }

            tr.EEOverlayCategory = s;
        }

        /// <summary>
        /// Get number of top sorted items to overlay
        /// </summary>
        /// <returns></returns>
        public int GetEENumOverlayItems()
        {
            // Returns -1 when no top is bound. GetEEOverlayItems then takes -1 as its display
            // count, and its loop runs zero times.
            AcsTopRecord tr = AdsTopRecord();
            if (tr == null)
            {
                return -1;
            }

            // A stored 0 or missing count is replaced by 3 and written back, so the first read
            // persists the default. If reading or writing the record throws, 3 is returned.
            int val = 3;
            try
            {
                if (tr.EENumOverlayItems == 0 || !tr.EENumOverlayItems.HasValue)
                {
                    tr.EENumOverlayItems = 3;
                }
                val = tr.EENumOverlayItems.GetValueOrDefault(0);
            }
            catch (Exception)
            {
                return val;
            }

            return val;
        }


        /// <summary>
        /// Get criteria for top overlay items
        /// </summary>
        /// <returns></returns>
        public string GetEEOverlayCategory()
        {
            // Returns null without a record. OverlayComparator then maps null to the _none
            // category.
            AcsTopRecord tr = AdsTopRecord();
            if (tr == null || tr.Record == null)
            {
                return null;
            }

            // "Capital Cost" is returned only if record access throws. An empty stored category is
            // replaced by "Operating Cost" and written back, making that the effective default.
            string strOverlayCategory = "Capital Cost";  // set capital as default
            try
            {
                if (string.IsNullOrEmpty(tr.EEOverlayCategory))
                {
                    tr.EEOverlayCategory = "Operating Cost";

                }
                strOverlayCategory = tr.EEOverlayCategory;
            }
            catch (Exception)
            {
                return strOverlayCategory;
            }

            return strOverlayCategory;
        }

        /// <summary>
        /// Get block cost data plus hierarchy blocks for overlay
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EquipmentCostItem> OnEEOverlayGetEquipmentCostItems()
        {
            // Reloads blocks first so _acsblocks matches the current flowsheet, then sorts
            // ascending. The highest values end up last, where GetEEOverlayItems reads them.
            ReadAspenDataShareData();
            _oc = new OverlayComparator(GetEEOverlayCategory());
            _acsblocks.Sort(_oc);

            List<EquipmentCostItem> ocil = new List<EquipmentCostItem>();
            // _overlayname is shared state read by GetEEOverlayItems and GetHierarchy, so it must
            // be set before each call. GetEEOverlayItems returns the same list every time and
            // clears it on entry. AddRange copies its items out first, so the results for every
            // name are kept.
            var strnamelist = _container.Resolve<OverlayManager>().Names;
            foreach (string strname in strnamelist)
            {
                _overlayname = strname;
                ocil.AddRange(GetEEOverlayItems());
            }

            return ocil;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Get block cost data plus hierarchy blocks for overlay
        /// </summary>
        /// <returns></returns>
        private IEnumerable<EquipmentCostItem> GetEEOverlayItems()
        {
            // Reuses one list across calls instead of allocating a new one each time.
            if (_overlayitems == null)
            {
                _overlayitems = new List<EquipmentCostItem>();
            }
            else
            {
                _overlayitems.Clear();
            }

            int itotalrecords = _acsblocks.Count;
            // Takes the smaller of the stored count and the block count. For example, with 10
            // sorted blocks and a count of 3, i = 1..3 reads indices 9, 8 and 7, the three largest
            // values.
            int idisplayrecords = GetEENumOverlayItems() < itotalrecords ? GetEENumOverlayItems() : itotalrecords;
            EquipmentCostItem oci = null;
            for (int i = 1; i <= idisplayrecords; i++)
            {
                AcsUoBlock blk = _acsblocks[itotalrecords - i];
                // if parent is root, output each block on separate line
                AcsFlowsheet fs = blk.Parent;
                AcsBlock fsparent = null;
                // fsparent is assigned only when the block's flowsheet has a record.
                if (fs.Record != null)
                {
                    fsparent = fs.ParentBlock;
                }
                // The block itself is reported in the operating colour in two cases: its
                // flowsheet's parent block has no record, or that block's ID equals the current
                // overlay name. Otherwise the block is represented by an ancestor found by
                // GetHierarchy.
                if (fsparent.Record == null || string.Compare(fsparent.ID, _overlayname) == 0)
                {
                    oci = GetBlockCostData(blk);
                    // A null result means the block has no positive value in the sort category, so
                    // fewer items than the count may be shown.
                    if (oci != null)
                    {
                        oci.ColorFormat = _opcolor;
                        _overlayitems.Add(oci);
                    }
                }
                else
                {
                    // Several top blocks under the same ancestor each add that ancestor, since
                    // nothing removes duplicates.
                    oci = GetHierarchy(blk);
                    if (oci != null)
                    {
                        _overlayitems.Add(oci);
                    }
                }
            }

            return _overlayitems;
        }

        /// <summary>
        /// Get additional hierarchy items to viusalize non-overlay parents
        /// </summary>
        /// <param name="acs"></param>
        /// <returns></returns>
        private EquipmentCostItem GetHierarchy(AcsUoBlock acs)
        {
            // Climbs from a block to the block containing it, applying the same rule as
            // GetEEOverlayItems one level up.
            if (acs == null || acs.Parent == null)
            {
                return null;
            }

            try
            {
                AcsBlock parent = acs.Parent.ParentBlock;  // block containing acs
                if (parent.Record == null)
                {
                    return null;
                }
                // Re-wraps the container's record as a unit-operation block so its cost fields can
                // be read.
                AcsUoBlock pblk = new AcsUoBlock(parent.Record);
                AcsFlowsheet parentfs = parent.Parent;
                AcsBlock fsparentblk = null;
                if (parentfs.Record != null)
                {
                    fsparentblk = parentfs.ParentBlock;
                }
                // Stops at an ancestor whose own flowsheet has no parent block record, or whose
                // parent block is the current overlay. That ancestor gets the hierarchy colour;
                // otherwise the climb continues one more level.
                if (fsparentblk.Record == null || string.Compare(fsparentblk.ID, _overlayname) == 0)
                {
                    EquipmentCostItem oci = GetBlockCostData(pblk);
                    oci.ColorFormat = _hiercolor;
                    return oci;
                }
                else
                {
                    return GetHierarchy(pblk);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Store block cost data plus hierarchy blocks for overlay
        /// </summary>
        /// <returns></returns>
        private void ReadAspenDataShareData()
        {
            // Clearing on each call keeps repeated reads from accumulating blocks.
            if (_acsblocks == null)
            {
                _acsblocks = new List<AcsUoBlock>();
            }
            else
            {
                _acsblocks.Clear();
            }

            AcsTopRecord tr = AdsTopRecord();
            if (tr == null || tr.Record == null)
            {
                return;
            }

            // Units are copied here and stamped onto every item by GetBlockCostData, so this must
            // run before items are built.
            CostUnits = tr.EEProjectCurrency;
            WeightUnits = tr.EEWeightUnits;
            AcsFlowsheet flow = tr.Flowsheet;
            if (flow.Record == null)
            {
                return;
            }

            // Blocks are collected starting from the top-level flowsheet with no parent block.
            AcsFlowsheet fs = new AcsFlowsheet(flow.Record);
            GetBlocks(fs, null);
        }

        /// <summary>
        /// Recursive method for getting AcsBlocks
        /// </summary>
        /// <param name="fs"></param>
        private void GetBlocks(AcsFlowsheet fs, AcsBlock parent)
        {
            // Walks the flowsheet's blocks by position and skips entries without a record.
            int iend = fs.Blocks.Length;
            for (int i = 0; i < iend; i++)
            {
                AcsBlock blk = fs.Blocks.ValueAtLocation(i);
                if (blk == null || blk.Record == null)
                {
                    continue;
                }

                // A block with a "Simulation" subflowsheet is a container. Its subflowsheet is
                // walked with ParentBlock set to this block, so nested blocks can find it, and the
                // container itself is not added to the list.
                if (blk.SubFlowsheets != null && blk.SubFlowsheets.FindID("Simulation") != -1)
                {
                    AcsFlowsheet fssim = blk.SubFlowsheets.ValueAt("Simulation");
                    if (fssim.Record == null)
                    {
                        continue;
                    }

                    AcsBlock parsim = new AcsBlock(blk.Record);
                    AcsFlowsheet fsSim = new AcsFlowsheet(fssim.Record) { ParentBlock = parsim };

                    GetBlocks(fsSim, parsim);
                    continue;
                }

                AcsUoBlock cblk = new AcsUoBlock(blk.Record);
                if (cblk.Record == null)
                {
                    continue;
                }
                // Setting Parent lets GetEEOverlayItems, GetHierarchy and GetBlockCostData climb
                // from the block to its flowsheet and container.
                cblk.Parent = fs;
                _acsblocks.Add(cblk);
            }
        }

        /// <summary>
        /// Get blockid, cost, installcost, weight, and utility cost
        /// </summary>
        /// <param name="rec"></param>
        /// <returns></returns>
        private EquipmentCostItem GetBlockCostData(AcsBaseRecord rec)
        {
            // Re-wraps the record so this works both for collected blocks and for hierarchy
            // ancestors passed in by GetHierarchy.
            AcsUoBlock blk = new AcsUoBlock(rec.Record);
            if (blk.Record == null)
            {
                return null;
            }

            // Excludes blocks whose value in the sorted category is zero or negative. A null value
            // makes the lifted <= comparison false, so the block passes the filter and shows 0.
            // With no comparator or the _none category, nothing is filtered.
            if (_oc != null)
            {
                OverlayDataCategory oct = _oc.SortCategory();
                switch (oct)
                {
                    case OverlayDataCategory._opcost:
                        if (blk.UtilityCost <= 0)
                        {
                            return null;
                        }
                        break;
                    case OverlayDataCategory._capcost:
                        if (blk.EquipmentCost <= 0)
                        {
                            return null;
                        }
                        break;
                    case OverlayDataCategory._installcost:
                        if (blk.InstalledCost <= 0)
                        {
                            return null;
                        }
                        break;
                    case OverlayDataCategory._weight:
                        if (blk.Weight <= 0)
                        {
                            return null;
                        }
                        break;
                    default:
                        break;
                }
            }

            EquipmentCostItem oci = new EquipmentCostItem();

            // The label is prefixed with the containing block's ID, so block B1 inside container H
            // is labelled "H.B1".
            string strBlock = blk.ID;
            if (blk.Parent.Record != null && blk.Parent.ParentBlock.Record != null)
            {
                strBlock = blk.Parent.ParentBlock.ID + '.' + strBlock;
            }
            oci.Unit = strBlock;
            oci.Handle = oci.Unit;
            double val = blk.EquipmentCost.GetValueOrDefault(0);

            // Each value uses the "N" format in the UI culture, so 1234.5 shows as "1,234.50"
            // under en-US. Missing values show as zero.
            oci.EquipmentCost = val.ToString("N", System.Globalization.CultureInfo.CurrentUICulture);
            val = blk.InstalledCost.GetValueOrDefault(0);
            oci.InstalledCost = val.ToString("N", System.Globalization.CultureInfo.CurrentUICulture);
            val = blk.InstalledWeight.GetValueOrDefault(0);
            oci.InstallWeight = val.ToString("N", System.Globalization.CultureInfo.CurrentUICulture);
            val = blk.Weight.GetValueOrDefault(0);
            oci.Weight = val.ToString("N", System.Globalization.CultureInfo.CurrentUICulture);
            val = blk.UtilityCost.GetValueOrDefault(0);
            oci.OperatingCost = val.ToString("N", System.Globalization.CultureInfo.CurrentUICulture);

            oci.CostUnits = CostUnits;
            oci.WeightUnits = WeightUnits;
            return oci;
        }

        /// <summary>
        /// Subscribe to Activation/Deactivation event
        /// </summary>
        public void Load()
        {
            // Both subscriptions are removed in Unload, so the two calls should be paired.
            if (_container != null)
            {
                _container.Resolve<IEventAggregator>()
                    .GetEvent<OverlayActivationDeactivationEvent>()
                    .Subscribe(OnActivationDeactivation);
                _container.Resolve<IEventAggregator>()
                    .GetEvent<DocumentClosedEvent>()
                    .Subscribe(OnDocumentClosedEvent);
            }
        }

        /// <summary>
        /// Unsubscribe to Activation/Deactivation event
        /// </summary>
        public void Unload()
        {
            if (_container != null)
            {
                _container.Resolve<IEventAggregator>()
                    .GetEvent<OverlayActivationDeactivationEvent>()
                    .Unsubscribe(OnActivationDeactivation);
                _container.Resolve<IEventAggregator>()
                    .GetEvent<DocumentClosedEvent>()
                    .Unsubscribe(OnDocumentClosedEvent);
            }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// The setter only stores the flag; callers must call DisplayOverlays themselves to change
        /// what is shown.
        /// </summary>
        public bool IsOverlaysDisplayChecked
        {
            get
            {
                return _isOverlaysDisplayChecked;
            }
            set
            {
                if (_isOverlaysDisplayChecked != value)
                    _isOverlaysDisplayChecked = value;
            }
        }

        /// <summary>
        /// Public calls always publish on deactivation, unlike the event-driven path.
        /// </summary>
        public void DisplayOverlays(bool bDisplay)
        {
            DisplayOverlaysInternal(bDisplay);
        }

        #endregion

        #region Privates

        /// <summary>
        /// bOnOverlayActivationDeactivation is true when reacting to another overlay's activation.
        /// It suppresses publishing a deactivation event from inside the event handler.
        /// </summary>
        private void DisplayOverlaysInternal(bool bDisplay, bool bOnOverlayActivationDeactivation = false)
        {
            if (_cfOverlays == null || _container == null)
                return;

            // A new flyover provider is built on every call.
            BelneLia.Engineering.FlowsheetOverlay.IFlyover flyoverProvider = new EEFlyoverProvider(_container);
            if (bDisplay)
            {
                // With no active document, nothing is shown and no event is published.
                if (!Initialize())
                    return;

                // The formatting is loaded before the activation event is published and before it
                // is displayed. This object's own handler ignores the event because its type is
                // Economics.
                _cfOverlays.Load(_container, (IEconomicsOverlay)this);

                // Notify ActiveListener
                _container.Resolve<IEventAggregator>().GetEvent<OverlayActivationDeactivationEvent>().Publish(
                    new OverlayActivationDeactivationEventArgs(true, ActivateOverlaysType.Economics));

                _cfOverlays.DisplayFormatting(flyoverProvider, bDisplay);
            }
            else
            {
                // Notify ActiveListener
                if (!bOnOverlayActivationDeactivation)
                {
                    _container.Resolve<IEventAggregator>().GetEvent<OverlayActivationDeactivationEvent>().Publish(
                        new OverlayActivationDeactivationEventArgs(false, ActivateOverlaysType.Economics));
                }

                // The formatting is hidden before it is unloaded. Uninitialize then drops the
                // cached data, so the next display binds to whichever document is active then.
                _cfOverlays.DisplayFormatting(flyoverProvider, bDisplay);
                _cfOverlays.Unload();
                Uninitialize();
            }
        }

        /// <summary>
        /// Only the activation of another overlay type turns this one off; deactivation events are
        /// ignored.
        /// </summary>
        private void OnActivationDeactivation(OverlayActivationDeactivationEventArgs e)
        {
            if (e._isActivating)
            {
                if (e._activeOverlayType != ActivateOverlaysType.Economics)
                {
                    IsOverlaysDisplayChecked = false;
                    DisplayOverlaysInternal(IsOverlaysDisplayChecked, true);
                }
            }
        }

        /// <summary>
        /// Acts only when the overlay is shown. It goes through DisplayOverlays, so a deactivation
        /// event is published.
        /// </summary>
        public void OnDocumentClosedEvent(DocumentClosedEventArgs e)
        {
            if (IsOverlaysDisplayChecked)
            {
                IsOverlaysDisplayChecked = false;
                DisplayOverlays(IsOverlaysDisplayChecked);
            }
        }

        /// <summary>
        /// Returns false without an active document. The top is bound only if it is unset, so it
        /// stays tied to the first bound document until Uninitialize.
        /// </summary>
        public bool Initialize()
        {
            if (_activeDocument == null)
            {
                return false;
            }

            if (_acsTop == null)
            {
                _acsTop = _activeDocument.AspenDataShare;
            }

            if (_acsblocks == null)
            {
                _acsblocks = new List<AcsUoBlock>();
            }

            if (_acsTop != null && _acsTopRecord == null)
            {
                _acsTopRecord = new AcsTopRecord(_acsTop);
            }

            if (_overlayitems == null)
            {
                _overlayitems = new List<EquipmentCostItem>();

            }

            // Clearing the comparator stops GetBlockCostData from filtering until
            // OnEEOverlayGetEquipmentCostItems builds a new comparator.
            _oc = null;
            return true;
        }

        /// <summary>
        /// Drops all cached data so a later Initialize rebinds from scratch.
        /// </summary>
        public void Uninitialize()
        {
            _overlayitems = null;
            _acsblocks = null;
            _acsTop = null;
            _acsTopRecord = null;
            _oc = null;
        }

        private readonly IUnityContainer _container;
        private readonly IApwnApplication _apwnapp;
        private readonly ValvoTecWindow _shellWindow;
        private ApwnDocument _activeDocument { get { return _apwnapp == null ? null : _apwnapp.ActiveDocument as ApwnDocument; } }
        private IAdbTop _acsTop;
        private AcsTopRecord _acsTopRecord;
        private List<EquipmentCostItem> _overlayitems;
        private List<AcsUoBlock> _acsblocks;
        /// <summary>
        /// Reassigned for each overlay name in OnEEOverlayGetEquipmentCostItems.
        /// </summary>
        private string _overlayname;
        private readonly int _opcolor;
        private readonly int _hiercolor;
        private OverlayComparator _oc;
        private ConditionalFormatting _cfOverlays;
        private bool _isOverlaysDisplayChecked;

        #endregion
    }

    /// <summary>
    /// Maps a category string to a field to sort blocks by. The match is exact and case-sensitive;
    /// any other text, including null, gives _none.
    /// </summary>
    public class OverlayComparator : IComparer<AcsUoBlock>
    {

        public OverlayComparator(string s)
        {
            if (string.Compare(s, "Operating Cost") == 0)
            {
                _category = OverlayDataCategory._opcost;
            }
            else if (string.Compare(s, "Capital Cost") == 0)
            {
                _category = OverlayDataCategory._capcost;
            }
            else if (string.Compare(s, "Installed Cost") == 0)
            {
                _category = OverlayDataCategory._installcost;
            }
            else if (string.Compare(s, "Weight") == 0)
            {
                _category = OverlayDataCategory._weight;
            }
            else
            {
                _category = OverlayDataCategory._none;
            }
        }

        public OverlayDataCategory SortCategory()
        {
            return _category;
        }

        /// <summary>
        /// Equal values give 0. A missing value sorts before any present value. An unknown
        /// category sorts by utility cost.
        /// </summary>
        public int Compare(AcsUoBlock x, AcsUoBlock y)
        {
            // Nullable.Compare ranks null below every value. Sorting ascending therefore puts
            // blocks with missing values first and the largest values last.
            int icompare = 1;

            switch (_category)
            {
                case OverlayDataCategory._opcost:
                    icompare = Nullable.Compare(x.UtilityCost, y.UtilityCost);
                    break;
                case OverlayDataCategory._capcost:
                    icompare = Nullable.Compare(x.EquipmentCost, y.EquipmentCost);
                    break;
                case OverlayDataCategory._installcost:
                    icompare = Nullable.Compare(x.InstalledCost, y.InstalledCost);
                    break;
                case OverlayDataCategory._weight:
                    icompare = Nullable.Compare(x.Weight, y.Weight);
                    break;
                default:
                    icompare = Nullable.Compare(x.UtilityCost, y.UtilityCost);
                    break;
            }
            return icompare;
        }

        private readonly OverlayDataCategory _category;
    }

}
