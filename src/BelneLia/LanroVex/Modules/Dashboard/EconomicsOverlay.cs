namespace BelneLia.LanroVex.Modules.Dashboard
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Microsoft.Practices.Unity;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Events;
    using BelneLia.ActivationDashboard.Infrastructure.Contracts;
    using CommonShellAdbApi = BelneLia.Adb.Interfaces;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Infrastructure.Events;
    using BelneLia.LanroVex.Modules.ApwnApplication;
    using BelneLia.LanroVex.Modules.ApwnFlowsheet;
    using BelneLia.EconomicsAnalysis.Overlays;
    using BelneLia.Engineering.FlowsheetOverlay;
    using BelneLia.Adb.Acs; 

    /// <summary>
    /// Ranks unit-operation blocks by a stored category and returns the top ones as cost items for
    /// flowsheet colouring.
    /// </summary>
    public class EconomicsOverlay : IEconomicsOverlay
    {

        /// <summary>
        /// Constructor for the overlay manager with a Unity Container parameter
        /// </summary>
        /// <param name="container">The unity container</param>
        public EconomicsOverlay(IUnityContainer container)
        {
            if (container == null) throw new ArgumentNullException("container");

            _container = container;
            _apwnapp = _container.Resolve<IApwnApplication>();
            // Both fields capture the active document at construction; a later document change is
            // not seen by this instance.
            _shellWindow = (_apwnapp == null) ? null : _apwnapp.ActiveDocument as ValvoTec.ValvoTecWindow;
            _activeDocument = (_apwnapp == null) ? null : _apwnapp.ActiveDocument as ApwnDocument;
            _cfOverlays = new ConditionalFormatting();

            Initialize();

            this.CostUnits = String.Empty;
            this.WeightUnits = String.Empty;
            System.Drawing.Color opColor = System.Drawing.Color.FromArgb(0, 100, 0);     // DarkGreen
            System.Drawing.Color hierColor = System.Drawing.Color.FromArgb(0, 100, 0);     // DarkGreen

            // Packs the colour as bytes B, G, R, 0, so little-endian ToInt32 gives 0x00RRGGBB; for
            // (0, 100, 0) this is 0x006400 = 25600.
            byte[] o = new byte[] { opColor.B, opColor.G, opColor.R, (Byte)0 };
            _opcolor = BitConverter.ToInt32(o, 0);
            byte[] h = new byte[] { hierColor.B, hierColor.G, hierColor.R, (Byte)0 };
            _hiercolor = BitConverter.ToInt32(h, 0);

        }

        #region Members

        private readonly IUnityContainer _container;
        private readonly IApwnApplication _apwnapp;
        private readonly ValvoTec.ValvoTecWindow _shellWindow;
        private readonly ApwnDocument _activeDocument;
        private CommonShellAdbApi.IAdbTop _acsTop;

        // Members of AcsTopRecord
        private AcsTopRecord _acsTopRecord;

        // Member to store list of blocks to be displayed in the overlay. 
        // Arranged according to operating cost, capital cost, installed cost or weight
        private List<EquipmentCostItem> _overlayitems;
        private List<AcsUoBlock> _acsblocks;

        private string _overlayname;

        private readonly int _opcolor;
        private readonly int _hiercolor;

        // Used to sort _acsblocks
        private OverlayComparator _oc;

        private readonly ConditionalFormatting _cfOverlays;
        private bool _isOverlaysDisplayChecked;

        #endregion

        #region Properties

        public string OverlayName
        {
            get
            {
                return _overlayname;
            }

            set
            {
                _overlayname = value;
            }
        }

        private CommonShellAdbApi.IAdbTop AdsTop()
        {
            if (_acsTop == null) return null;

            return _acsTop;
        }

        private AcsTopRecord AdsTopRecord()
        {
            if (_acsTop == null) return null;

            // The record is created lazily once and cached until Uninitialize clears it.
            return _acsTopRecord ?? (_acsTopRecord = new AcsTopRecord(this._acsTop));
        }

        /// <summary>
        /// #EP - Used to display it in the overlay
        /// </summary>
        public string CostUnits { get; set; }

        /// <summary>
        /// #EP - Used to display it in the resulting overlay
        /// </summary>
        public string WeightUnits { get; set; }

        public void SetEENumOverlayItems(int val)
        {
            AcsTopRecord acstop = AdsTopRecord();
            if (acstop == null || acstop.Record == null) return;

            acstop.EENumOverlayItems = val;
        }

        public void SetEEOverlayCategory(string s)
        {
            if (AdsTopRecord() == null) return;

            AdsTopRecord().EEOverlayCategory = s;

        }

        public int GetEENumOverlayItems()
        {
            // Returns -1 when no data share is attached; GetEEOverlayItems then takes n = -1 and
            // adds nothing.
            if (AdsTopRecord() == null) return -1;
            AcsTopRecord acstop = AdsTopRecord();
            int numitems = 3;           // init value

            try
            {
                // A missing or zero count is written back as 3, so the stored value itself changes
                // on first read.
                if (acstop.EENumOverlayItems == null || acstop.EENumOverlayItems == 0)
                {
                    acstop.EENumOverlayItems = 3;      // default value
                }
                numitems = acstop.EENumOverlayItems.GetValueOrDefault(0);
            }
            catch (Exception)
            {
                return numitems;
            }
            return numitems;
        }

        /// <summary>
        /// #EP - Reads EEOverlayCategory value from the AspenDataShare database
        /// </summary>
        public string GetEEOverlayCategory()
        {
            AcsTopRecord acstop = AdsTopRecord();
            if (acstop == null || acstop.Record == null) return null;
            // Returned only if reading or writing the stored category throws; an empty stored
            // value becomes "Operating Cost" instead.
            string category = "Capital Cost";

            try
            {
                if (String.IsNullOrEmpty(acstop.EEOverlayCategory))
                {
                    acstop.EEOverlayCategory = "Operating Cost";   // default /init value
                }

                category = acstop.EEOverlayCategory;
            }

            catch (Exception)
            {
                return category;
            }

            return category;
        }
        #endregion    

        /// <summary>
        /// Method that is invoked by Activation Dashboard Client to get the
        /// cost item values to be colored
        /// </summary>
        public IEnumerable<EquipmentCostItem> OnEEOverlayGetEquipmentCostItems()
        {
            //#EP - Reads AspenDataShare
            ReadAspenDataShareData();
            // The sort is ascending, so the highest-ranked blocks end up at the end of _acsblocks.
            _oc = new OverlayComparator(GetEEOverlayCategory()); // initialize sorted category - read this from the AspenDataShare DB
            _acsblocks.Sort(_oc);
            List<EquipmentCostItem> cstitemList = new List<EquipmentCostItem>();  // The overall EquipmentCostItem list that will be returned to the UO

            //#EP - Retrieves overlay items (block with cost + hierarchy) name from the OverlayManager
            OverlayManager ovm = this._container.Resolve<OverlayManager>();
            // Items are collected once per overlay name, so the returned list can hold entries for
            // several names and repeated hierarchy items.
            foreach (String name in ovm.Names)
            {
                _overlayname = name;  // get overlay name from Overlay manager
                cstitemList.AddRange(this.GetEEOverlayItems());

            }
            return cstitemList;
        }

        /// <summary>
        /// Get cost items for imposing in the UO from blocks to be shown in the overlay
        /// </summary>

        private IEnumerable<EquipmentCostItem> GetEEOverlayItems()
        {
            if (_overlayitems == null) _overlayitems = new List<EquipmentCostItem>();
            else _overlayitems.Clear();

            int nacsblocks = _acsblocks.Count;
            // n is the smaller of the stored count and the block count; for 3 items and 10 blocks,
            // indexes 9, 8 and 7 are used.
            int n = GetEENumOverlayItems() < nacsblocks ? GetEENumOverlayItems() : nacsblocks;

            for (int i = 1; i <= n; i++)
            {
                AcsUoBlock acs = _acsblocks[nacsblocks - i];
                AcsFlowsheet parentfs = acs.Parent;
                AcsBlock parentblock = null;
                // Throws if a block's parent flowsheet has no record, because parentblock stays
                // null.
                if (parentfs.Record != null) parentblock = parentfs.ParentBlock;

                // Top-level blocks, or blocks whose parent ID matches the current overlay name,
                // are coloured directly; others are replaced by their ancestor.
                if (parentblock.Record == null || string.Compare(parentblock.ID, this._overlayname) == 0)
                {
                    EquipmentCostItem it = this.GetBlockCostData(acs);
                    if (it != null)
                    {
                        it.ColorFormat = this._opcolor;

                        this._overlayitems.Add(it);
                    }
                }
                else
                {
                    EquipmentCostItem itr = this.GetHierarchy(acs);        // add parent hierarchy items for every block
                    if (itr != null)
                    {
                        this._overlayitems.Add(itr);
                    }
                }

            }
            return this._overlayitems;
        }

        /// <summary>
        /// Get upper level hierarchy items for unit operation to be shown in the overlay
        /// </summary>
        private EquipmentCostItem GetHierarchy(AcsUoBlock acs)
        {
            // Climbs one level at a time until the grandparent is the top layer or matches the
            // overlay name, and returns that ancestor in the hierarchy colour.
            if (acs == null || acs.Parent == null) return null;

            try
            {
                AcsBlock parentblock = acs.Parent.ParentBlock;
                if (parentblock.Record == null) return null;                 // already at the top layer flowsheet. return null

                AcsUoBlock parentacs = new AcsUoBlock(parentblock.Record);
                AcsFlowsheet grandparentfs = parentblock.Parent;
                AcsBlock grandparentblock = null;
                if (grandparentfs.Record != null) grandparentblock = grandparentfs.ParentBlock;

                if (grandparentblock.Record == null || string.Compare(grandparentblock.ID, this._overlayname) == 0)
                {
                    // at the last level of hierarchy
                    EquipmentCostItem it = this.GetBlockCostData(parentacs);
                    // GetBlockCostData returns null when the ancestor's value is not positive; the
                    // catch then turns the exception into null.
                    it.ColorFormat = this._hiercolor;

                    return it;
                }
                return GetHierarchy(parentacs);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// get data from AspenDataShare on blocks and subflowsheets
        /// </summary>
        private void ReadAspenDataShareData()
        {
            // Rebuilt on every call so the ranking reflects the current data share.
            if (_acsblocks == null) _acsblocks = new List<AcsUoBlock>();
            else _acsblocks.Clear();

            AcsTopRecord acstop = AdsTopRecord();
            if (acstop == null || acstop.Record == null) return;

            this.CostUnits = acstop.EEProjectCurrency;
            this.WeightUnits = acstop.EEWeightUnits;

            AcsFlowsheet rootfs = acstop.Flowsheet;
            if (rootfs.Record == null) return;

            AcsFlowsheet mainfs = new AcsFlowsheet(rootfs.Record);
            // Null parent marks the root; blocks found here keep the root flowsheet as their
            // Parent.
            GetBlocks(mainfs, null);                      // recursive method to get blocks

        }

        /// <summary>
        /// Used by ReadAspenDatashareData for recursively getting blocks
        /// </summary>
        /// <param name="fs"> AspenDataShare flowsheet containing blocks</param>
        private void GetBlocks(AcsFlowsheet fs, AcsBlock parent) // Recursive method to get Blocks in all layers of the flowsheets
        {
            int nacsblocks = fs.Blocks.Length;
            for (int i = 0; i < nacsblocks; i++)
            {
                AcsBlock blk = fs.Blocks.ValueAtLocation(i);
                if (blk == null || blk.Record == null) continue;
                AcsUoBlock uoblk;

                // A block with a "Simulation" sub-flowsheet is treated as a hierarchy container
                // and searched, not ranked itself.
                if (blk.SubFlowsheets != null && blk.SubFlowsheets.FindID("Simulation") != -1)
                {
                    AcsFlowsheet blkfs = blk.SubFlowsheets.ValueAt("Simulation");
                    if (blkfs.Record != null)
                    {
                        AcsBlock blkblk = new AcsBlock(blk.Record);
                        // ParentBlock is set so the blocks inside can later be traced up for
                        // naming and hierarchy lookup.
                        AcsFlowsheet blkblkfs = new AcsFlowsheet(blkfs.Record) { ParentBlock = blkblk };

                        GetBlocks(blkblkfs, blkblk);                    // recursively get blocks for the sub flowsheet
                    }
                }
                else
                {
                    uoblk = new AcsUoBlock(blk.Record);
                    if (uoblk.Record != null)
                    {
                        // Parent must be set because GetBlockCostData and GetHierarchy read it.
                        uoblk.Parent = fs;
                        _acsblocks.Add(uoblk);
                    }
                }
            }
            return;
        }

        #region _Cost Updates

        /// <summary>
        /// Given an AcsUoBlock object get CostRecord from it and then fill EquipmentCostItem UO with this information
        /// </summary>
        /// <param name="rec">AcsBaseRecord object containing CostUoBlock data</param>
        private EquipmentCostItem GetBlockCostData(AcsBaseRecord rec)
        {
            AcsUoBlock acs = new AcsUoBlock(rec.Record);
            if (acs.Record == null) return null;
            string s;

            // check for overlayitems size and if blocks can be accumulated
            if (this._oc != null)
                switch (this._oc.SortCategory())
                {
                    case OverlayDataCategory._opcost:
                        // Blocks with a non-positive value in the sort category are left out; a
                        // null value also compares false and is not dropped here.
                        if (acs.UtilityCost <= 0.0) return null;
                        break;
                    case OverlayDataCategory._capcost:
                        if (acs.EquipmentCost <= 0.0) return null;
                        break;
                    case OverlayDataCategory._installcost:
                        if (acs.InstalledCost <= 0.0) return null;
                        break;
                    case OverlayDataCategory._weight:
                        if (acs.Weight <= 0.0) return null;
                        break;
                }

            EquipmentCostItem it = new EquipmentCostItem();
            s = acs.ID;
            // Blocks inside a hierarchy are named "Parent.Child", which also becomes the Handle
            // used to match the flowsheet unit.
            if (acs.Parent.Record != null && acs.Parent.ParentBlock.Record != null)
                s = acs.Parent.ParentBlock.ID + "." + s;
            it.Unit = s;
            it.Handle = it.Unit;

            // Formatted with the UI culture's "N" pattern, so separators vary by locale; a null
            // value shows as zero.
            it.EquipmentCost = (acs.EquipmentCost ?? 0).ToString("N", CultureInfo.CurrentUICulture);
            it.InstalledCost = (acs.InstalledCost ?? 0).ToString("N", CultureInfo.CurrentUICulture);
            it.InstallWeight = (acs.InstalledWeight ?? 0).ToString("N", CultureInfo.CurrentUICulture);
            it.Weight = (acs.Weight ?? 0).ToString("N", CultureInfo.CurrentUICulture);
            it.OperatingCost = (acs.UtilityCost ?? 0).ToString("N", CultureInfo.CurrentUICulture);
            it.CostUnits = this.CostUnits;
            it.WeightUnits = this.WeightUnits;
            return it;
        }

        #endregion

        /// <summary>
        /// Subscribes to the overlay activation and document closed events
        /// </summary>
        public void Load()
        {
            if (this._container != null)
            {
                this._container.Resolve<IEventAggregator>().GetEvent<OverlayActivationDeactivationEvent>().Subscribe(
                    OnActivationDeactivation);
                this._container.Resolve<IEventAggregator>().GetEvent<DocumentClosedEvent>().Subscribe(
                    OnDocumentClosedEvent);
            }
        }

        public void Unload()
        {
            if (this._container != null)
            {
                this._container.Resolve<IEventAggregator>().GetEvent<OverlayActivationDeactivationEvent>().Unsubscribe(
                    OnActivationDeactivation);
                this._container.Resolve<IEventAggregator>().GetEvent<DocumentClosedEvent>().Unsubscribe(
                    OnDocumentClosedEvent);
            }
        }

        #region Display

        public bool IsOverlaysDisplayChecked
        {
            get
            {
                return _isOverlaysDisplayChecked;
            }
            set
            {
                if (_isOverlaysDisplayChecked != value)
                {
                    _isOverlaysDisplayChecked = value;
                }
            }
        }

        /// <summary>
        /// Display the conditional formatting overlays.
        /// </summary>
        public void DisplayOverlays(bool bDisplay)
        {
            if (_cfOverlays == null || _container == null)
                return;

            IFlyover flyoverProvider = new EEFlyoverProvider(_container);

            if (bDisplay)
            {
                // Turning display on aborts silently when no ApwnDocument was active at
                // construction.
                if (!Initialize()) return;

                _cfOverlays.Load(_container, this);
                // Other overlays hear this activation and turn themselves off; this class ignores
                // its own type in OnActivationDeactivation.
                _container.Resolve<IEventAggregator>().GetEvent<OverlayActivationDeactivationEvent>().Publish(
                    new OverlayActivationDeactivationEventArgs(true, ActivateOverlaysType.ConditionalFormatting));
                _cfOverlays.DisplayFormatting(flyoverProvider, true);
            }
            else
            {
                _cfOverlays.DisplayFormatting(flyoverProvider, false);
                _cfOverlays.Unload();

                // Clears cached data so the next display reads the data share again.
                Uninitialize();
            }

        }

        private void OnActivationDeactivation(OverlayActivationDeactivationEventArgs e)
        {
            // Only activation of a different overlay type switches this overlay off.
            if (e._isActivating
                && e._activeOverlayType != ActivateOverlaysType.ConditionalFormatting)
            {
                IsOverlaysDisplayChecked = false;
                DisplayOverlays(IsOverlaysDisplayChecked);
            }

        }

        public void OnDocumentClosedEvent(DocumentClosedEventArgs e)
        {
            if (IsOverlaysDisplayChecked)
            {
                IsOverlaysDisplayChecked = false;
                DisplayOverlays(IsOverlaysDisplayChecked);
            }
        }

        #endregion

        #region EE Specific Overlay Initialization

        public bool Initialize()
        {
            // If these are not set, then nothing to do
            if (_activeDocument == null) return false;

            // Get SimModel's AspenDataShare instance here.
            if (_acsTop == null) _acsTop = _activeDocument.AspenDataShare;

            // Prepare the list of blocks on the flowsheet
            if (_acsblocks == null) _acsblocks = new List<AcsUoBlock>();

            // Get the AdbTopRecord from AspenDataShare for future use
            if (_acsTop != null && _acsTopRecord == null) _acsTopRecord = new AcsTopRecord(_acsTop);

            if (_overlayitems == null) _overlayitems = new List<EquipmentCostItem>();

            // Clearing the comparator disables category filtering in GetBlockCostData until the
            // next ranking run.
            this._oc = null;

            return true;
        }

        public void Uninitialize()
        {
            _overlayitems = null;
            _acsblocks = null;
            _acsTop = null;
            _acsTopRecord = null;
            this._oc = null;
        }
        #endregion

    }

    /// <summary>
    /// Comparator for overlay blocks
    /// </summary>
    public class OverlayComparator : IComparer<AcsUoBlock>
    {
        /// <summary>
        /// Arranging the UoBlocks based on this value
        /// </summary>
        private readonly OverlayDataCategory _category;

        /// <summary>
        /// Initialize the category value based on the text in the AspenDataShare field
        /// </summary>
        public OverlayComparator(string s)
        {

            // The comparison is exact and culture-sensitive; any other text, including null, falls
            // back to _none.
            if (String.Compare(s, "Operating Cost") == 0) _category = OverlayDataCategory._opcost;
            else if (String.Compare(s, "Capital Cost") == 0) _category = OverlayDataCategory._capcost;
            else if (String.Compare(s, "Installed Cost") == 0) _category = OverlayDataCategory._installcost;
            else if (String.Compare(s, "Weight") == 0) _category = OverlayDataCategory._weight;
            else _category = OverlayDataCategory._none;
        }

        /// <summary>
        /// Retrieve the numeric value of the category
        /// </summary>
        public OverlayDataCategory SortCategory()
        {
            return _category;
        }

        /// <summary>
        /// Comparison of objects in the list.
        /// </summary>
        public int Compare(AcsUoBlock x, AcsUoBlock y)
        {
            // Equal values return 0, so tie order in List.Sort is unspecified but consistent.
            int retval = 1;

            switch (_category)
            {
                case OverlayDataCategory._opcost:
                    // A null value sorts below any other value.
                    retval = Nullable.Compare(x.UtilityCost, y.UtilityCost);
                    break;
                case OverlayDataCategory._capcost:
                    retval = Nullable.Compare(x.EquipmentCost, y.EquipmentCost);
                    break;
                case OverlayDataCategory._installcost:
                    retval = Nullable.Compare(x.InstalledCost, y.InstalledCost);
                    break;
                case OverlayDataCategory._weight:
                    retval = Nullable.Compare(x.Weight, y.Weight);
                    break;
                default:
                    // _none sorts like operating cost, but GetBlockCostData then skips its
                    // zero-value filter.
                    retval = Nullable.Compare(x.UtilityCost, y.UtilityCost);
                    break;
            }

            return retval;
        }
    }

}
