/*
 * Hosts a PfsContainer drawing control as the content of a flowsheet screen and keeps it in step
 * with the document's data share and its GDS model. On the inner control's first Loaded event it
 * builds or reuses the document's top Flowsheet and renders this screen's subject flowsheet. It
 * also registers change notifications for the flowsheet's record and each of its blocks, streams
 * and connections, keyed by record GUID in ObjectGuidMap. OnPFSUpdated turns those notifications
 * into MMPFSHelper add and delete calls on RootIAModel and keeps the map and registrations in
 * step. Events raised by the control open hierarchy screens, navigate to blocks and streams, or
 * report zoom, while the inherited zoom, grid, snap, lock, view and print commands are forwarded
 * to the control.
 */
using ValvoTec;
using BelneLia.Adb.Acs;
using BelneLia.Adb.Interfaces;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.ColumnAnalysis.UserInterfaces;
using BelneLia.EquipmentAnalysis.Infrastructure;
using Belnelia.ExchangerDesign.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;
using PfsCtrl;
using pfslib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using Microsoft.Practices.Composite.Events;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    public class ApwnNewFlowsheetControl : ApwnFlowsheetControl
    {
        public static bool NewPFSEnabled = false;

        private PfsContainer.PfsContainer _pfs;
        /// <summary>
        /// Backing property for IsEnableDisplayNewModelLibrary; InitializeScreen sets it to true
        /// for every screen of this type.
        /// </summary>
        public static DependencyProperty IsEnableDisplayNewModelLibraryProperty = DependencyProperty.Register("IsEnableDisplayNewModelLibrary", typeof(bool), typeof(ApwnNewFlowsheetControl), new FrameworkPropertyMetadata((PropertyChangedCallback)null, (CoerceValueCallback)null));

        /// <summary>
        /// Square root of two, so two zoom-in steps double the scale: 1.0 becomes about 1.414, then
        /// 2.0.
        /// </summary>
        private const double ZoomInFactor = 1.4142135623730951;

        /// <summary>
        /// Guards the one-time setup in _pfsctrl_Loaded and lets the overridden screen Loaded
        /// handler pass through to the base; Dispose clears it.
        /// </summary>
        private bool bPFSCtrlLoaded = false;
        /// <summary>
        /// Current page-break display state, flipped on each page-break command and sent to the
        /// control.
        /// </summary>
        private bool bShowPageBreaks = false;
        /// <summary>
        /// Print-preview state handed to PrintPreview as a menu check mark, then flipped after each
        /// call.
        /// </summary>
        private bool bPrintPreviewMode = false;

        /// <summary>
        /// Data-share flowsheet for this screen's subject; its Blocks and Streams lists are read
        /// when notifications are set up and when new items are added.
        /// </summary>
        private AcsFlowsheet _sheet;
        /// <summary>
        /// Maps a record GUID string to what that record represents; OnPFSUpdated ignores GUIDs
        /// missing here, and Dictionary.Add throws if a GUID is added twice.
        /// </summary>
        private Dictionary<string, ItemInfo> ObjectGuidMap;
        /// <summary>
        /// Null before the control has loaded and after Dispose; OnPFSUpdated treats null as a sign
        /// to ignore incoming notifications.
        /// </summary>
        private AcsNotifyRequest PFSNotification;

        /// <summary>
        /// Resolves the screen through Unity so the constructor receives the container, then
        /// initializes it; hides the base factory with the same name.
        /// </summary>
        new public static ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject,
            ScreenState screenState)
        {
            var screen = container.Resolve<ApwnNewFlowsheetControl>();
            screen.InitializeScreen(container, screenSubject, screenState);
            return screen;
        }

        /// <summary>
        /// Fixes the scale limits used by the zoom commands and OnZoomChanged, and marks the screen
        /// as using the new drawing control.
        /// </summary>
        public ApwnNewFlowsheetControl(IUnityContainer container)
            : base(container)
        {
            _bUsingNewPFS = true;

            DefaultScaleLevel = 1.0;
            MinimumScaleLevel = 0.05;
            MaximumScaleLevel = 20.0;

            // With a default of 1.0, this gives 1.0 / 20.0 = 0.05 as the minimum and 1.0 / 0.05 =
            // 20 as the maximum, matching the scale limits.
            ZoomMinimum = (DefaultScaleLevel / MaximumScaleLevel);
            ZoomMaximum = (DefaultScaleLevel / MinimumScaleLevel);
        }

        /// <summary>
        /// Builds the content (a DockPanel holding the PfsContainer) and hooks the control's events
        /// before base initialization runs.
        /// </summary>
        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubjectOpaque,
            ScreenState screenStateOpaque)
        {
            DockPanel dockPanel = new DockPanel();
            Content = dockPanel;

            _pfs = new PfsContainer.PfsContainer();
            _pfs.Name = "PfsContainer";
            dockPanel.Children.Add(_pfs);
            // FlowsheetEvent carries open, navigate and zoom requests from the drawing; Loaded
            // triggers the data-share binding in _pfsctrl_Loaded.
            _pfs.pfsctrl.FlowsheetEvent += _pfsctrl_FlowsheetEvent;
            _pfs.pfsctrl.Loaded += _pfsctrl_Loaded;

            pfs = null;
            IsEnableDisplayNewModelLibrary = true;

            // The overridden handler holds back the base Loaded logic until _pfsctrl_Loaded has
            // finished its setup.
            Loaded += ApwnFlowsheetControl_Loaded;

            base.InitializeScreen(container, screenSubjectOpaque, screenStateOpaque);
        }

        /// <summary>
        /// Unhooks the control's events and drops the container; clearing PFSNotification makes any
        /// later notification callback return at once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _pfs != null)
            {
                _pfs.pfsctrl.FlowsheetEvent -= _pfsctrl_FlowsheetEvent;
                _pfs.pfsctrl.Loaded -= _pfsctrl_Loaded;
                _pfs = null;
                PFSNotification = null;
                bPFSCtrlLoaded = false;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The finalizer passes false, so the managed cleanup guarded by disposing is skipped
        /// there.
        /// </summary>
        ~ApwnNewFlowsheetControl()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs base loading only when there is no drawing control or once it has loaded; a screen
        /// Loaded that arrives earlier is skipped, and _pfsctrl_Loaded calls this again after
        /// setting bPFSCtrlLoaded.
        /// </summary>
        protected override void ApwnFlowsheetControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_pfs == null || bPFSCtrlLoaded)
            {
                base.ApwnFlowsheetControl_Loaded(sender, e);
            }
        }

        /// <summary>
        /// First-load setup for the drawing control: binds the top flowsheet, renders this subject
        /// and registers every existing item for change notifications.
        /// </summary>
        private void _pfsctrl_Loaded(object sender, RoutedEventArgs e)
        {
            // An icon palette that is already open is pointed at this screen's control so that
            // items placed from it land here.
            if (HasActiveNewPalette)
            {
                (((ValvoTecWindow)(Document.Application as IShellApplication).ActiveWindow)
                    .ModelIconPalette as PfsContainer.IconPalette).PFSCtrl = _pfs.pfsctrl;
            }
            // Later Loaded events, for example after the control is re-parented, skip the binding
            // and registration below.
            if (!bPFSCtrlLoaded)
            {
                var apwnDoc = ActiveDocument as ApwnDocument;
                var top = apwnDoc.AspenDataShare;
                // Looks up the data-share flowsheet for FlowsheetSubject; _sheet must be set
                // before the registration loops and before OnPFSUpdated runs.
                _sheet = PFSVDataConverter.GetADSFlowsheet(top, this.FlowsheetSubject);

                // The top Flowsheet is kept on the document, so only the first screen to load
                // builds it and later screens reuse the same object.
                var topSheet = apwnDoc.TopFlowsheet as Flowsheet;

                if (topSheet == null)
                {
                    // When the data share holds no drawing data yet, it is first filled by
                    // converting with no source, so LoadAPlusFlowsheetFromAds has something to
                    // read.
                    if (!PFSVDataConverter.CheckADSForPFSData(top))
                    {
                        // Use empty gds file or APlus archive file to converting.
                        PFSVDataConverter.ConvertPFSVDataToADS(top, null, string.Empty);
                    }

                    // Load new ADS data to pfs.
                    topSheet = _pfs.pfsctrl.Flowsheet;
                    topSheet.LoadAPlusFlowsheetFromAds(top);

                    // Stored for reuse by other screens, by RefreshStreams and by anything that
                    // later calls SaveADS with it.
                    apwnDoc.TopFlowsheet = topSheet;
                }
                else
                {
                    // Reusing the document's object keeps all screens drawing from one in-memory
                    // flowsheet.
                    _pfs.pfsctrl.Flowsheet = topSheet;
                }

                // Finds the nested flowsheet by its dotted full name; if none is found nothing is
                // rendered, but notification setup still runs.
                Flowsheet fs = topSheet.SearchFlowsheetFullName(FlowsheetSubject);
                if (fs != null)
                {
                    _pfs.pfsctrl.RenderAPlusFlowsheet(fs);

                }
                // Must be set before the call below so that the overridden Loaded handler forwards
                // to the base.
                bPFSCtrlLoaded = true;
                this.ApwnFlowsheetControl_Loaded(sender, e);

                // A new map for each load, filled alongside the notification registrations so that
                // every registered GUID can be resolved in OnPFSUpdated.
                ObjectGuidMap = new Dictionary<string, ItemInfo>();

                // All registrations below share this request, and their changes are delivered to
                // OnPFSUpdated.
                PFSNotification = new AcsNotifyRequest(top, OnPFSUpdated);

                // The flowsheet record is registered so that additions to its Blocks and Streams
                // variables are reported.
                PFSNotification.AddNotify(_sheet, _sheet.Record.RecordGuid());
                var si = new ItemInfo(ItemInfoType.Flowsheet, FlowsheetSubject);

                ObjectGuidMap.Add(_sheet.Record.RecordGuid(), si);

                // Each block is registered so its deletion and new inlet or outlet connections are
                // reported.
                for (int i = 0; i < _sheet.Blocks.Length; i++)
                {
                    AcsBlock block = _sheet.Blocks.ValueAtLocation(i);
                    PFSNotification.AddNotify(block, block.Record.RecordGuid());
                    var sbi = new ItemInfo(ItemInfoType.Block, block.ID);
                    ObjectGuidMap.Add(block.Record.RecordGuid(), sbi);
                }

                // Each stream is registered so its deletion is reported.
                for (int i =0; i < _sheet.Streams.Length; i++)
                {
                    AcsStream stream = _sheet.Streams.ValueAtLocation(i);
                    PFSNotification.AddNotify(stream, stream.Record.RecordGuid());
                    var sbi = new ItemInfo(ItemInfoType.Stream, stream.ID);
                    ObjectGuidMap.Add(stream.Record.RecordGuid(), sbi);
                }

                // Connections are reached through each block's inlets and outlets; the stream ID,
                // block ID and port name are stored in the order later passed to DeleteConnection.
                for (int i =0; i < _sheet.Blocks.Length; i++)
                {
                    AcsBlock block = _sheet.Blocks.ValueAtLocation(i);
                    for (int j = 0; j < block.Inlets.Length; j++)
                    {
                        AcsConnection connection = block.Inlets.ValueAtLocation(j);
                        PFSNotification.AddNotify(connection, connection.Record.RecordGuid());
                        var sconni = new ItemInfo(ItemInfoType.Connection, connection.Stream.ID, connection.Block.ID, connection.PortName);
                        ObjectGuidMap.Add(connection.Record.RecordGuid(), sconni);
                    }

                    for (int j = 0; j < block.Outlets.Length; j++)
                    {
                        AcsConnection connection = block.Outlets.ValueAtLocation(j);
                        PFSNotification.AddNotify(connection, connection.Record.RecordGuid());
                        var sconno = new ItemInfo(ItemInfoType.Connection, connection.Stream.ID, connection.Block.ID, connection.PortName);
                        ObjectGuidMap.Add(connection.Record.RecordGuid(), sconno);
                    }
                }
            }
        }

        /// <summary>
        /// Applies data-share changes to the GDS model: new blocks and streams on this flowsheet,
        /// new connections on known blocks, and deletions of known blocks, streams and connections.
        /// </summary>
        void OnPFSUpdated(IAcsNotificationHolder notification)
        {

            // Notifications arriving after the screen has been disposed are ignored.
            if (PFSNotification == null)
                return;

            // An empty batch needs no work.
            if (notification.Notifications == null || notification.Notifications.Count() <= 0)
                return;

            var doc = ActiveDocument as ApwnDocument;
            var fsTop = doc.AspenDataShare;

            foreach (var n in notification.Notifications)
            {
                var change = n.Change;
                var notifyTag = n.notifyTag;
                var desc = change.Description;

                ItemInfo info = null;
                // Notifications whose tag is not in the map are skipped.
                if (ObjectGuidMap.TryGetValue(notifyTag.ToString(), out info))
                {
                    if (info.ItemType == ItemInfoType.Flowsheet)
                    {
                        // Flowsheet changes for any subject other than this screen's are skipped.
                        if (info.ID != FlowsheetSubject)
                        {
                            continue;
                        }
                        if (change.changeType == AcsChangeType.addVariable)
                        {
                            if (change.VariableName == "Blocks")
                            {
                                // The new block is taken to be the last entry of Blocks: with 3
                                // blocks it reads index 2.
                                int blockCnt = _sheet.Blocks.Length;
                                int lastIndex = blockCnt - 1;
                                AcsBlock block = _sheet.Blocks.ValueAtLocation(lastIndex);
                                var blockName = block.ID;
                                var blockType = block.ObjectType();
                                // A leading "AP" is removed from the object type before it is
                                // passed to the GDS model.
                                if (blockType.Substring(0, 2) == "AP")
                                {
                                    blockType = blockType.Substring(2);
                                }

                                // The new block is registered like the ones found at load, so
                                // later deletions and connections on it reach this handler.
                                PFSNotification.AddNotify(block, block.Record.RecordGuid());
                                ObjectGuidMap.Add(block.Record.RecordGuid(), new ItemInfo(ItemInfoType.Block, block.ID));

                                // Add block to GDS
                                MMPFSHelper.AddBlock(RootIAModel, blockType, blockName);
                                // After the model changes, an EOScopeEvent is published, then the
                                // document is marked dirty and the status is refreshed.
                                this.UnityContainer.Resolve<IEventAggregator>().GetEvent<EOScopeEvent>().Publish(new EOScopeEventArgs());
                                SetDirtyFlag();
                                UpdateStatus();
                            }
                            else if (change.VariableName == "Streams")
                            {
                                // Same as the block case: the new stream is the last entry of
                                // Streams.
                                int streamCnt = _sheet.Streams.Length;
                                int lastIndex = streamCnt - 1;
                                AcsStream stream = _sheet.Streams.ValueAtLocation(lastIndex);
                                var streamName = stream.ID;
                                var streamType = stream.ObjectType();
                                if (streamType.Substring(0, 2) == "AP")
                                {
                                    streamType = streamType.Substring(2);
                                }

                                // A trailing "Stream" (6 characters) is also removed, so a type
                                // ending in "Stream" is passed without that suffix.
                                if (streamType.EndsWith("Stream"))
                                {
                                    streamType = streamType.Substring(0, streamType.Length - 6);
                                }

                                PFSNotification.AddNotify(stream, stream.Record.RecordGuid());
                                ObjectGuidMap.Add(stream.Record.RecordGuid(), new ItemInfo(ItemInfoType.Stream, stream.ID));

                                // Add stream to GDS
                                MMPFSHelper.AddStream(RootIAModel, streamType, streamName);
                                this.UnityContainer.Resolve<IEventAggregator>().GetEvent<EOScopeEvent>().Publish(new EOScopeEventArgs());
                                SetDirtyFlag();
                                UpdateStatus();
                            }
                        }
                    }
                    else if (info.ItemType == ItemInfoType.Block || info.ItemType == ItemInfoType.Stream)
                    {
                        // On deletion, the GUID is dropped from the map first, then the item is
                        // removed from the GDS model by the ID stored when it was registered.
                        if (change.changeType == AcsChangeType.deleteVariable || change.changeType == AcsChangeType.deleteRecordCompletely)
                        {
                            ObjectGuidMap.Remove(notifyTag.ToString());

                            if (info.ItemType == ItemInfoType.Block)
                            {
                                MMPFSHelper.DeleteBlock(RootIAModel, info.ID);
                            }
                            else
                            {
                                MMPFSHelper.DeleteStream(RootIAModel, info.ID);
                            }
                        }
                        else if (info.ItemType == ItemInfoType.Block && change.changeType == AcsChangeType.addVariable)
                        {
                            // The notifying record is wrapped as a block to read its connection
                            // lists; the new connection is taken to be the last inlet or outlet.
                            var sh = new AcsBlock(n.Record.Record);
                            AcsConnection connection = null;
                            if (change.VariableName == "Inlets")
                            {
                                int cnt = sh.Inlets.Length;
                                int lastIndex = cnt - 1;
                                connection = sh.Inlets.ValueAtLocation(lastIndex);
                            }
                            else if (change.VariableName == "Outlets")
                            {
                                int cnt = sh.Outlets.Length;
                                int lastIndex = cnt - 1;
                                connection = sh.Outlets.ValueAtLocation(lastIndex);
                            }

                            // Changes to other block variables are ignored, which keeps connection
                            // null out of the calls below.
                            if (change.VariableName == "Inlets" || change.VariableName == "Outlets")
                            {
                                PFSNotification.AddNotify(connection, connection.Record.RecordGuid());
                                ObjectGuidMap.Add(connection.Record.RecordGuid(), new ItemInfo(ItemInfoType.Connection, connection.Stream.ID, sh.ID, connection.PortName));

                                // Add connection to GDS
                                MMPFSHelper.AddConnection(RootIAModel, connection.Stream.ID, sh.ID, connection.PortName);
                            }
                        }
                    }
                    else if (info.ItemType== ItemInfoType.Connection)
                    {
                        // Only deletion matters for connections; the stored stream ID, block ID
                        // and port name identify the connection to remove from the GDS model.
                        if (change.changeType == AcsChangeType.deleteVariable || change.changeType == AcsChangeType.deleteRecordCompletely)
                        {
                            ObjectGuidMap.Remove(notifyTag.ToString());

                            MMPFSHelper.DeleteConnection(RootIAModel, info.ID, info.Info1 as string, info.Info2 as string);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Reloads the component list into the shared top flowsheet, then refreshes stream
        /// properties and redraws the streams; it needs TopFlowsheet and _pfs to be set.
        /// </summary>
        public void RefreshStreams()
        {
            var doc = ActiveDocument as ApwnDocument;
            AcsTopRecord topRecord = new AcsTopRecord(doc.AspenDataShare);
            var flowsheet = doc.TopFlowsheet as Flowsheet;
            flowsheet.LoadComponents(topRecord.ComponentList);
            _pfs.pfsctrl.ReloadStreamProperty();
            _pfs.pfsctrl.UpdateStreams();
        }

        /// <summary>
        /// Takes an object so callers need not use the Flowsheet type; null is skipped.
        /// </summary>
        public static void SaveADS(object topSheet)
        {
            if (topSheet != null)
            {
                (topSheet as Flowsheet).SaveAds();
            }
        }

        /// <summary>
        /// Handles requests raised by the drawing; nothing is done without an ApwnDocument and an
        /// active application window.
        /// </summary>
        void _pfsctrl_FlowsheetEvent(object sender, FlowsheetEventArgs e)
        {
            var doc = ActiveDocument as ApwnDocument;
            if (doc == null)
            {
                return;
            }

            var aw = (Document.Application as IShellApplication).ActiveWindow as ValvoTecWindow;
            if (aw == null)
            {
                return;
            }


            switch (e.Event)
            {
                // The event value is a flowsheet full name, opened in a hierarchy screen.
                case "OpenSubflowsheet":
                    {
                        var flowsheetSubject = e.Value as string;
                        doc.OnShowNewHierarchyScreen(flowsheetSubject);
                    }
                    break;
                // A block whose type is Hierarchy opens as a nested flowsheet; any other block, or
                // a name not found in _sheet, is shown through navigation.
                case "OpenBlock":
                    {
                        var blockName = e.Value;
                        var count = _sheet.Blocks.Length;
                        for (int i = 0; i < count; ++i)
                        {
                            AcsBlock block = _sheet.Blocks.ValueAtLocation(i);
                            if (blockName.CompareTo(block.ID) == 0)
                            {
                                var type = block.ObjectType();
                                if (type.CompareTo("Hierarchy") == 0)
                                {
                                    // The top flowsheet has an empty subject, so block "B2"
                                    // becomes "B2"; under subject "H1" it becomes "H1.B2".
                                    var flowsheetSubject = FlowsheetSubject == string.Empty ? blockName : FlowsheetSubject + "." + blockName;
                                    doc.OnShowNewHierarchyScreen(flowsheetSubject);
                                    return;
                                }
                            }
                        }

                        // The navigation path is the node path of this flowsheet followed by
                        // Blocks and the block name.
                        var navigationNodePath = GetNavigationNodePath() + @"Blocks." + blockName;
                        aw.NavigateTo(NavigationGroupKeys.SimulationGroup, navigationNodePath);
                    }
                    break;
                case "OpenStream":
                    {
                        var navigationNodePath = GetNavigationNodePath() + @"Streams." + e.Value;
                        aw.NavigateTo(NavigationGroupKeys.SimulationGroup, navigationNodePath);
                    }
                    break;
                // The control's scale is rounded to whole percent: 1.234 gives (int)(123.4 + 0.5)
                // = 123, and Zoom becomes 1.230001.
                case "ZoomChanged":
                    // Zoom
                    int nValue = (int)(100 * _pfs.pfsctrl.ScaleFactor + 0.5);
                    // This flag makes OnZoomChanged skip sending the value back to the control, so
                    // the scale is not applied twice.
                    m_bZoomByPFS = true;
                    Zoom = nValue / 100.0 + 0.000001;
                    m_bZoomByPFS = false;
                    break;

            }
        }

        #region print
        public override bool CanPrintPreview { get { return true; } }
        public override bool CanPrint { get { return true; } }
        /// <summary>
        /// Passes the current preview state to the container as a menu check mark and then flips
        /// it, so calls alternate between the two modes.
        /// </summary>
        public override bool DoCustomPrintPreview()
        {
            if (_pfs != null)
            {
                MenuItem menu = new MenuItem();
                menu.IsChecked = bPrintPreviewMode;
                _pfs.PrintPreview(menu, null);
                bPrintPreviewMode = !bPrintPreviewMode;
            }
            return true;
        }
        public override bool DoCustomPrint()
        {
            return true;
        }
        /// <summary>
        /// Opens the container's page setup; returning true tells the caller the request was
        /// handled.
        /// </summary>
        public override bool DoCustomPrintSetup()
        {
            if (_pfs != null)
            {
                _pfs.PageSetup(null, null);
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Carries a user zoom change to the control as a ratio, once the screen has loaded, for
        /// positive values and not while the control itself set Zoom.
        /// </summary>
        protected override void OnZoomChanged(double oldValue, double newValue)
        {
            if (_loadedTimes != 0 && !m_bZoomByPFS && oldValue > 0 && newValue > 0 && _pfs != null)
            {
                // The new value is clamped to 0.05..20 before the ratio is taken, and the clamped
                // value is also what the base receives.
                if (newValue < MinimumScaleLevel)
                {
                    newValue = MinimumScaleLevel;
                }
                if (newValue > MaximumScaleLevel)
                {
                    newValue = MaximumScaleLevel;
                }
                // Relative update: old 1.0, new 2.0 and a scale of 0.5 give 0.5 * 2.0 / 1.0 = 1.0.
                _pfs.pfsctrl.ScaleFactor = _pfs.pfsctrl.ScaleFactor * newValue / oldValue;
            }
            base.OnZoomChanged(oldValue, newValue);
        }

        protected override void InitializeFlowsheetMode()
        {
            base.InitializeFlowsheetMode();
            var doc = Document as ApwnDocument;
            if (doc == null)
            {
                return;
            }
            var activeMode = doc.ActiveMode;
        }

        /// <summary>
        /// Reads the scale setting from the case after the base runs; any nonzero value shows the
        /// scale.
        /// </summary>
        protected override void ExecuteShowScalerCommand(object arg)
        {
            base.ExecuteShowScalerCommand(arg);
            CxsCase activeCase = UnityContainer.Resolve<CxsCase>();
            if (activeCase != null)
            {
                var wParam = (int)activeCase.BatchGet(@"Top.appModelV8.Settings.scale"
                           , "value");
                if (_pfs != null)
                {
                    _pfs.pfsctrl.ToggleScale(wParam == 0 ? false : true);
                }
            }
        }

        /// <summary>
        /// The grid setting combines two flags: 1 is grid only, 2 is snap only and 3 is both, so
        /// snap is on for 2 or 3.
        /// </summary>
        protected override void ExecuteSnapCommand(object arg)
        {
            base.ExecuteSnapCommand(arg);
            CxsCase activeCase = UnityContainer.Resolve<CxsCase>();
            if (activeCase != null)
            {
                var wParam = (int)activeCase.BatchGet(@"Top.appModelV8.Settings.grid"
                           , "value");
                if (_pfs != null)
                {
                    _pfs.pfsctrl.ToggleSnap(wParam == 2 || wParam == 3 ? true : false);
                }
            }
        }

        /// <summary>
        /// The same setting read as in the snap command: the grid is shown for 1 or 3.
        /// </summary>
        protected override void ExecuteGridCommand(object arg)
        {
            base.ExecuteGridCommand(arg);
            CxsCase activeCase = UnityContainer.Resolve<CxsCase>();
            if (activeCase != null)
            {
                var wParam = (int)activeCase.BatchGet(@"Top.appModelV8.Settings.grid"
                           , "value");
                if (_pfs != null)
                {
                    _pfs.pfsctrl.ToggleGrid(wParam == 1 || wParam == 3 ? true : false);
                }
            }
        }

        /// <summary>
        /// Sends the chosen grid size to the control when the grid menu selection changes on the
        /// active screen, unless the options dialog caused it or nothing is selected (-1).
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.Name == "GridMenuSelectedIndex")
            {
                if (!m_bGridResolutionChangedFromOptionDialog && IsActiveScreen())
                {
                    if (_pfs != null && GridMenuSelectedIndex != -1)
                    {
                        _pfs.pfsctrl.GridValue(m_colGridSize[GridMenuSelectedIndex].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Object IDs are shown or hidden to match the menu's check state.
        /// </summary>
        protected override void ExecutePFSSetObjectIDCommand(object parameter)
        {
            if (_pfs != null)
            {
                _pfs.pfsctrl.ViewID(ObjectID.IsChecked);
            }
        }

        /// <summary>
        /// Global data display is set to match the menu's check state.
        /// </summary>
        protected override void ExecutePFSSetGlobalDataCommand(object parameter)
        {
            if (_pfs != null)
            {
                _pfs.pfsctrl.ViewGlobalData(GlobalData.IsChecked);
            }
        }

        /// <summary>
        /// Annotation display is set to match the menu's check state.
        /// </summary>
        protected override void ExecutePFSSetAnnotationCommand(object parameter)
        {
            if (_pfs != null)
            {
                _pfs.pfsctrl.ViewAnnotation(Annotation.IsChecked);
            }
        }

        #region Zoom in/out/full
        /// <summary>
        /// Multiplies the control's scale by the square root of two and caps it: 16 * 1.414 = 22.6
        /// becomes 20.
        /// </summary>
        protected override void ExecuteZoomInCommand()
        {
            if (_pfs != null)
            {
                double nScaleFactor = _pfs.pfsctrl.ScaleFactor * ZoomInFactor;
                if (nScaleFactor > MaximumScaleLevel)
                {
                    nScaleFactor = MaximumScaleLevel;
                }
                _pfs.pfsctrl.ScaleFactor = nScaleFactor;
            }
        }

        /// <summary>
        /// Divides by the same factor and floors at the minimum: 0.06 / 1.414 = 0.042 becomes 0.05.
        /// </summary>
        protected override void ExecuteZoomOutCommand()
        {
            if (_pfs != null)
            {
                double nScaleFactor = _pfs.pfsctrl.ScaleFactor / ZoomInFactor;
                if (nScaleFactor < MinimumScaleLevel)
                {
                    nScaleFactor = MinimumScaleLevel;
                }
                _pfs.pfsctrl.ScaleFactor = nScaleFactor;
            }
        }

        /// <summary>
        /// Fits the whole drawing in the control, then resets the screen's Zoom to 1.0.
        /// </summary>
        protected override void ExecuteZoomToFitCommand()
        {
            if (_pfs != null)
            {
                _pfs.pfsctrl.ZoomFull();
                Zoom = 1.0;
            }
        }
        #endregion
        #region Break
        /// <summary>
        /// Each call flips the page-break display and sends the new state to the control.
        /// </summary>
        protected override void ExecutePageBreakCommand(object parameter)
        {
            if (_pfs != null)
            {
                bShowPageBreaks = !bShowPageBreaks;
                _pfs.pfsctrl.PageBreakView(bShowPageBreaks);
            }
        }

        protected override void ExecuteResetPageBreakCommand(object parameter)
        {
        }
        #endregion

        #region Lock
        /// <summary>
        /// The flowsheet is locked when the lockflowsheet setting is 1 or the document is in Check
        /// mode; a null value compares unequal to 1, so it counts as unlocked.
        /// </summary>
        protected override void RetrieveLockFlowsheetFlag()
        {
            int? lockFlag = 0;
            lockFlag =
                CxsConverter.ValueToInt32(
                    Document.Case.BatchGet(@"Top.appModelV8.Settings.lockflowsheet", "value"));
            UnFlowsheetLock = (lockFlag == 1 ? false : true) && (DocumentActiveMode != ProblemModes.Check);
            if (_pfs != null)
            {
                // The control receives the locked state, the inverse of UnFlowsheetLock.
                _pfs.pfsctrl.LockFlowsheet(!UnFlowsheetLock);
            }

            // Undo and redo are available only while the flowsheet is unlocked.
            base.CanUndo = UnFlowsheetLock;
            base.CanRedo = UnFlowsheetLock;
        }

        /// <summary>
        /// Passes the lock state carried by the event to the control after the base has handled it.
        /// </summary>
        protected override void OnLockFlowsheetEvent(LockFlowsheetEventArgs e)
        {
            base.OnLockFlowsheetEvent(e);
            if (_pfs != null)
            {
                _pfs.pfsctrl.LockFlowsheet(e.LockFlowsheetFlag);
            }
        }
        #endregion

        public bool IsEnableDisplayNewModelLibrary
        {
            get { return (bool)GetValue(IsEnableDisplayNewModelLibraryProperty); }
            set { SetValue(IsEnableDisplayNewModelLibraryProperty, value); }
        }


        private ICommand _openNewModelLibraryCommand;
        /// <summary>
        /// Created on first use and cached; it is bound to F10 and can always run.
        /// </summary>
        public ICommand OpenNewModelLibraryCommand
        {
            get
            {
                if (_openNewModelLibraryCommand == null)
                {
                    _openNewModelLibraryCommand = new ApwnCommand<object>(OpenNewModelLibraryCommand_Execute,
                        OpenNewModelLibraryCommand_CanExecute, this, new KeyGesture(Key.F10));

                }
                return _openNewModelLibraryCommand;
            }
        }

        /// <summary>
        /// Toggles the model icon palette: an open palette is closed and cleared from the window,
        /// otherwise a new one is built and shown.
        /// </summary>
        private void OpenNewModelLibraryCommand_Execute(object parameter)
        {
            var aw = (Document.Application as IShellApplication).ActiveWindow as ValvoTecWindow;
            if (aw == null)
            {
                return;
            }

            var palette = aw.ModelIconPalette as PfsContainer.IconPalette;
            if (palette != null)
            {
                palette.Close();
                aw.ModelIconPalette = null;
            }
            else
            {
                // The palette categories come from the APlusCategory.xml resource embedded in the
                // PfsCtrl assembly, under the name "PfsCtrl.APlusCategory.xml".
                Assembly pfsCtrlAssembly = Assembly.GetAssembly(typeof(PfsCtrl.PfsCtrl));

                const string categoryFile = @"APlusCategory.xml";
                StreamReader reader = new StreamReader(pfsCtrlAssembly.GetManifestResourceStream("PfsCtrl." + categoryFile));

                XmlDocument categoryData = new XmlDocument();
                categoryData.Load(reader);

                // The Closed handler clears the window slot, and LoadCategory ties the palette to
                // this screen's control.
                palette = new PfsContainer.IconPalette();
                palette.Closed += palette_Closed;
                palette.LoadCategory(categoryData, _pfs.pfsctrl);
                palette.Show();
                aw.ModelIconPalette = palette;
            }
        }

        private bool OpenNewModelLibraryCommand_CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// True when the active window holds a model palette; _pfsctrl_Loaded uses it to point an
        /// open palette at a newly loaded control.
        /// </summary>
        public bool HasActiveNewPalette
        {
            get
            {
                var aw = (Document.Application as IShellApplication).ActiveWindow as ValvoTecWindow;
                if (aw == null)
                {
                    return false;
                }
                return aw.ModelIconPalette != null;
            }
        }

        /// <summary>
        /// Clears the window's palette slot when the palette is closed directly, so the next
        /// command opens a new one instead of closing a stale one.
        /// </summary>
        void palette_Closed(object sender, EventArgs e)
        {
            var aw = (Document.Application as IShellApplication).ActiveWindow as ValvoTecWindow;
            if (aw == null)
            {
                return;
            }
            aw.ModelIconPalette = null;
        }
    }
}
