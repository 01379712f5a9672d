// Stand-in for the maker's data-base records library (BelneLia.Adb.Acs): typed records of the
// simulation's and the cost data base (flowsheet, blocks, streams and their drawing data). The
// records keep what is set on them; no data base is behind them, so a top record has no flowsheet.
using System;
using System.Collections.Generic;
using BelneLia.Adb.Interfaces;
using System.Linq;

namespace BelneLia.Adb.Acs
{
    public partial class AcsBaseRecord
    {
        public AcsBaseRecord()
        {
        }

        public AcsBaseRecord(IAdbTop top)
        {
            Top = top;
        }

        public IAdbTop Top { get; private set; }

        public string ID { get; set; }

        /// <summary>The data-base record behind this one; null while no data base is behind it.</summary>
        public AcsBaseRecord Record { get { return Top != null ? this : null; } }

        private readonly string _recordGuid = System.Guid.NewGuid().ToString();

        /// <summary>The record's unique id in the data base.</summary>
        public string RecordGuid()
        {
            return _recordGuid;
        }
    }

    /// <summary>A keyed list of records, read by position.</summary>
    public partial class AcsRecordList<T>
    {
        private readonly List<KeyValuePair<string, T>> _items = new List<KeyValuePair<string, T>>();

        public int Length
        {
            get { return _items.Count; }
        }

        public T ValueAtLocation(int index)
        {
            return _items[index].Value;
        }

        public string IDAtLocation(int index)
        {
            return _items[index].Key;
        }

        public void Append(string id, T value)
        {
            _items.Add(new KeyValuePair<string, T>(id, value));
        }

        public void RemoveAtLocation(int index)
        {
            _items.RemoveAt(index);
        }

        /// <summary>The location of the record with the id; -1 when there is none.</summary>
        public int FindID(string id)
        {
            return _items.FindIndex(item => item.Key == id);
        }

        /// <summary>The record with the id; null when there is none.</summary>
        public T ValueAt(string id)
        {
            int index = FindID(id);
            return index < 0 ? default(T) : _items[index].Value;
        }

        /// <summary>The record with the number as its id; null when there is none.</summary>
        public T ValueAt(int id)
        {
            return ValueAt(id.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>The top record of a data base.</summary>
    /// <summary>The column-analysis part of a column block's record.</summary>
    public partial class AcsColumn
    {
        public AcsColumn(AcsBaseRecord record)
        {
            Record = record;
        }

        public AcsBaseRecord Record { get; private set; }

        public void RenameCAResult(string oldName, string newName) { }

        public void RenameCAOptionSection(string section, string oldName, string newName) { }
    }

    public partial class AcsTopRecord : AcsBaseRecord
    {
        public AcsTopRecord(object topRecord)
        {
            var record = topRecord as AcsTopRecord;
            Flowsheet = record == null ? null : record.Flowsheet;
        }

        public AcsFlowsheet Flowsheet { get; set; }

        public AcsTopRecord(IAdbTop top)
        {
            Top = top;
        }

        public IAdbTop Top { get; private set; }

        /// <summary>Whether the safety environment's data was transferred; false without a data base.</summary>
        public bool AbeSeTransfer { get; set; }

        /// <summary>Whether the simulation's data was transferred; false without a data base.</summary>
        public bool AbeSimTransfer { get; set; }

        private UnitConverter _unitsConverter;

        public string EEProjectCurrency { get; set; }
        public string EEUtilityCostUnit { get; set; }
        public string EEWeightUnits { get; set; }

        /// <summary>Keeps the converter the record's unit values go through.</summary>
        public void SetUnitsConverter(UnitConverter converter) { _unitsConverter = converter; }

        /// <summary>How many of the costliest blocks the economics overlay shows; kept as set.</summary>
        public int? EENumOverlayItems { get; set; }

        /// <summary>What the economics overlay ranks blocks by ("Operating Cost", ...); kept as set.</summary>
        public string EEOverlayCategory { get; set; }

        public int? EENumberofEvaluationErrors { get; set; }

        /// <summary>The cost of each utility of the case by its id; none without a data base.</summary>
        public AcsRecordList<double> Utilities { get; set; }

        /// <summary>The components of the case; none without a data base.</summary>
        public object ComponentList { get; set; }
    }

    public partial class AcsFlowsheet : AcsBaseRecord
    {
        public AcsFlowsheet()
        {
            Blocks = new AcsRecordList<AcsBlock>();
            Streams = new AcsRecordList<AcsStream>();
        }

        public AcsRecordList<AcsBlock> Blocks { get; private set; }

        public AcsRecordList<AcsStream> Streams { get; private set; }

        /// <summary>The simulation block at the path; the stand-in reads no simulation data base, so none.</summary>
        public AcsBlock SimulationBlockFromPath(string path)
        {
            return null;
        }

        /// <summary>A flowsheet over the same record.</summary>
        public AcsFlowsheet(AcsBaseRecord record) : base(record == null ? null : record.Top)
        {
            var flowsheet = record as AcsFlowsheet;
            Blocks = flowsheet != null ? flowsheet.Blocks : new AcsRecordList<AcsBlock>();
            Streams = flowsheet != null ? flowsheet.Streams : new AcsRecordList<AcsStream>();
            ParentBlock = flowsheet != null ? flowsheet.ParentBlock : null;
            ID = record == null ? null : record.ID;
        }

        /// <summary>The block whose sub-flowsheet this is; kept as set.</summary>
        public AcsBlock ParentBlock { get; set; }

        private readonly AcsRecordList<AcsSensitivity> _sensitivity = new AcsRecordList<AcsSensitivity>();

        /// <summary>The flowsheet's sensitivity studies by name.</summary>
        public AcsRecordList<AcsSensitivity> Sensitivity { get { return _sensitivity; } }
    }

    public partial class AcsBlock : AcsBaseRecord
    {
        public AcsBlock()
        {
            SubFlowsheets = new AcsRecordList<AcsFlowsheet>();
            PfsBlock = new AcsPfsBlock();
        }

        public string ModelType { get; set; }

        public AcsRecordList<AcsFlowsheet> SubFlowsheets { get; private set; }

        public AcsPfsBlock PfsBlock { get; set; }

        public string ObjectType()
        {
            return ModelType;
        }

        /// <summary>A block over the same record.</summary>
        public AcsBlock(AcsBaseRecord record) : base(record == null ? null : record.Top)
        {
            var block = record as AcsBlock;
            SubFlowsheets = block != null ? block.SubFlowsheets : new AcsRecordList<AcsFlowsheet>();
            PfsBlock = block != null ? block.PfsBlock : new AcsPfsBlock();
            ModelType = block != null ? block.ModelType : null;
            Parent = block != null ? block.Parent : null;
            ID = record == null ? null : record.ID;
        }

        /// <summary>The flowsheet that holds the block; kept as set.</summary>
        public AcsFlowsheet Parent { get; set; }

        private AcsRecordList<AcsConnection> _inlets;
        private AcsRecordList<AcsConnection> _outlets;

        public AcsRecordList<AcsConnection> Inlets
        {
            get { return _inlets ?? (_inlets = new AcsRecordList<AcsConnection>()); }
        }

        public AcsRecordList<AcsConnection> Outlets
        {
            get { return _outlets ?? (_outlets = new AcsRecordList<AcsConnection>()); }
        }
    }

    /// <summary>One end of a stream: the record it connects to and the port there.</summary>
    public partial class AcsStreamEnd
    {
        public AcsBaseRecord Record { get; set; }

        public string PortName { get; set; }
    }

    public partial class AcsStream : AcsBaseRecord
    {
        public AcsStream()
        {
            Source = new AcsStreamEnd();
            Destination = new AcsStreamEnd();
            PfsStream = new AcsPfsStream();
        }

        public AcsStreamEnd Source { get; private set; }

        public AcsStreamEnd Destination { get; private set; }

        public AcsPfsStream PfsStream { get; set; }

        public string ModelType { get; set; }

        public string ObjectType()
        {
            return ModelType;
        }
    }

    public partial class AcsCoordinate : AcsBaseRecord
    {
        public AcsCoordinate(IAdbTop top) : base(top)
        {
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public partial class AcsIcon : AcsBaseRecord
    {
        public AcsIcon(IAdbTop top) : base(top)
        {
        }

        public string ModelName { get; set; }

        public string IconName { get; set; }

        public string IconDefinition { get; set; }

        public double ScaleX { get; set; }

        public double ScaleY { get; set; }

        public int Modifier { get; set; }
    }

    public partial class AcsRoute : AcsBaseRecord
    {
        public AcsRoute(IAdbTop top) : base(top)
        {
            Points = new AcsRecordList<AcsCoordinate>();
        }

        public AcsRecordList<AcsCoordinate> Points { get; private set; }
    }

    public partial class AcsPfsConnection : AcsBaseRecord
    {
        public AcsPfsConnection(IAdbTop top) : base(top)
        {
        }

        public string IconPort { get; set; }

        public string Direction { get; set; }

        public AcsCoordinate Offset { get; set; }
    }

    /// <summary>The drawing of a block; Record is the drawing's record, null while it has none.</summary>
    public partial class AcsPfsBlock : AcsBaseRecord
    {
        public AcsPfsBlock()
        {
        }

        public AcsPfsBlock(IAdbTop top) : base(top)
        {
            Record = this;
        }

        public AcsBaseRecord Record { get; private set; }

        public AcsCoordinate Position { get; set; }

        public AcsCoordinate LabelPosition { get; set; }

        public AcsIcon Icon { get; set; }
    }

    /// <summary>The drawing of a stream; Record is the drawing's record, null while it has none.</summary>
    public partial class AcsPfsStream : AcsBaseRecord
    {
        public AcsPfsStream()
        {
        }

        public AcsPfsStream(IAdbTop top) : base(top)
        {
            Record = this;
        }

        public AcsBaseRecord Record { get; private set; }

        public AcsCoordinate Position { get; set; }

        public AcsCoordinate LabelPosition { get; set; }

        public AcsIcon Icon { get; set; }

        public AcsRoute Route { get; set; }

        public AcsPfsConnection SourcePort { get; set; }

        public AcsPfsConnection SinkPort { get; set; }
    }

    /// <summary>A change of a record the data base reports.</summary>
    public partial interface IAcsChange
    {
        string Description { get; }

        AcsChangeType changeType { get; }

        /// <summary>The variable of the record that changed ("Blocks", "Streams", "Inlets", ...).</summary>
        string VariableName { get; }
    }

    public partial interface IAcsNotification
    {
        IAcsChange Change { get; }

        object notifyTag { get; }

        /// <summary>The record the change was reported on.</summary>
        AcsBaseRecord Record { get; }
    }

    public partial interface IAcsNotificationHolder
    {
        IEnumerable<IAcsNotification> Notifications { get; }
    }

    /// <summary>Asks the data base to report changes of records to a callback; the stand-in data base reports none.</summary>
    public partial class AcsNotifyRequest
    {
        private readonly Action<IAcsNotificationHolder> _callback;
        private readonly List<KeyValuePair<AcsBaseRecord, object>> _records = new List<KeyValuePair<AcsBaseRecord, object>>();

        public AcsNotifyRequest(IAdbTop top, Action<IAcsNotificationHolder> callback)
        {
            _callback = callback;
        }

        public void AddNotify(AcsBaseRecord record, object tag)
        {
            _records.Add(new KeyValuePair<AcsBaseRecord, object>(record, tag));
        }
    }
    /// <summary>The cost results of a unit-operation block's record; no data base here, so none are known.</summary>
    public partial class AcsUoBlock : AcsBaseRecord
    {
        public AcsUoBlock(AcsBaseRecord record) : base(record == null ? null : record.Top)
        {
            Record = record;
            if (record != null)
            {
                ID = record.ID;
                var block = record as AcsBlock;
                var uoBlock = record as AcsUoBlock;
                Parent = block != null ? block.Parent : uoBlock != null ? uoBlock.Parent : null;
            }
        }

        public AcsBaseRecord Record { get; private set; }
        public bool? IsEEEvaluated { get { return null; } }
        public double? EquipmentCost { get { return null; } }
        public double? InstalledCost { get { return null; } }
        public double? InstalledWeight { get { return null; } }
        public double? Weight { get { return null; } }
        public double? UtilityCost { get { return null; } }

        /// <summary>The flowsheet that holds the block; kept as set.</summary>
        public AcsFlowsheet Parent { get; set; }

        /// <summary>The cost of each utility the block uses by the utility's id; none without a data base.</summary>
        public AcsRecordList<double> Utilitydata { get; set; }
    }

    /// <summary>The cost results of one project equipment record; no data base here, so none are known.</summary>
    public partial class AcsProjectEquipment
    {
        public AcsProjectEquipment(AcsBaseRecord record)
        {
            Record = record;
        }

        public AcsBaseRecord Record { get; private set; }
        public string UserTag { get { return null; } }
        public string SizingErrors { get { return null; } }
        public string EvaluationErrors { get { return null; } }
        public double? EquipmentCost { get { return null; } }
        public double? InstalledCost { get { return null; } }
        public double? InstalledWeight { get { return null; } }
        public double? Weight { get { return null; } }
        public double? UtilityCost { get { return null; } }
    }
    /// <summary>Converts a value between two units of one unit row.</summary>
    public delegate int UnitConverter(int unitsRow, double valueFrom, string unitsFrom, string unitsTo, out double valueTo);

    public partial class AcsSensitivity : AcsBaseRecord
    {
        private readonly AcsRecordList<AcsSensitivityColumnHeaders> _columnHeaders = new AcsRecordList<AcsSensitivityColumnHeaders>();

        private readonly AcsRecordList<AcsSensitivityRow> _rows = new AcsRecordList<AcsSensitivityRow>();

        /// <summary>The headers of the result columns by column number.</summary>
        public AcsRecordList<AcsSensitivityColumnHeaders> columnHeaders { get { return _columnHeaders; } }

        /// <summary>The result rows by row number.</summary>
        public AcsRecordList<AcsSensitivityRow> rows { get { return _rows; } }
    }

    public partial class AcsSensitivityColumnHeaders
    {
        public string line1 { get; set; }

        public string line2 { get; set; }

        public string line3 { get; set; }

        public string line4 { get; set; }

        public string line5 { get; set; }

        public string line6 { get; set; }

        public string line7 { get; set; }
    }

    /// <summary>One result row of a sensitivity study: its values by column number.</summary>
    public partial class AcsSensitivityRow
    {
        private readonly AcsRecordList<object> _values = new AcsRecordList<object>();

        public AcsRecordList<object> values { get { return _values; } }
    }
    /// <summary>The kinds of change the data base reports on a record.</summary>
    public enum AcsChangeType
    {
        addVariable,
        deleteVariable,
        deleteRecordCompletely
    }

    /// <summary>A stream's connection to a port of a block.</summary>
    public partial class AcsConnection : AcsBaseRecord
    {
        public AcsStream Stream { get; set; }

        public AcsBlock Block { get; set; }

        public string PortName { get; set; }
    }
}
