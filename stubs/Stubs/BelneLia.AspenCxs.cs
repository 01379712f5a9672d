// Stand-in for the maker's case data access library (BelneLia.AspenCxs): the shared data
// provider, batch requests and value conversions the program uses, and the case as a plain store
// of values (new cases start at the settings of CaseDefaults.txt) with a solver that has nothing
// to calculate.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneLia.AspenCxs.CxsViewModel;
using Microsoft.Practices.Unity;

namespace BelneLia.AspenCxs
{
    using System;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Collections.Generic;

    /// <summary>One read or write of a case variable.</summary>
    public partial class CxsBatchRequest
    {
        public CxsBatchRequest(string path, string type, string units)
            : this(path, type, units, null)
        {
        }

        public CxsBatchRequest(string path, string type, string units, object value)
        {
            Path = path;
            Type = type;
            Units = units;
            Value = value;
        }

        public string Path { get; private set; }

        public string Type { get; private set; }

        public string Units { get; private set; }

        public object Value { get; private set; }

        public string Attribute { get; private set; }

        public CxsBatchRequest(string path, string type)
            : this(path, type, null, null)
        {
        }
    }

    /// <summary>A list of requests sent to the case in one batch.</summary>
    public partial class CxsBatchRequestData
    {
        private readonly List<CxsBatchRequest> _requests = new List<CxsBatchRequest>();

        public CxsBatchRequestData()
        {
        }

        public CxsBatchRequestData(IEnumerable<CxsBatchRequest> requests)
        {
            _requests.AddRange(requests);
        }

        public IList<CxsBatchRequest> Requests
        {
            get { return _requests; }
        }

        public void AddRequest(CxsBatchRequest request)
        {
            _requests.Add(request);
        }

        public void AddRequest(string path, string type, string units = null, object value = null)
        {
            _requests.Add(new CxsBatchRequest(path, type, units, value));
        }

        public int RequestsCount
        {
            get { return _requests.Count; }
        }

        /// <summary>The paths of the requests.</summary>
        public IEnumerable<string> CanonicalPaths
        {
            get { return _requests.Select(r => r.Path); }
        }

        public void AddRequests(IEnumerable<CxsBatchRequest> requests)
        {
            _requests.AddRange(requests);
        }

        public void Clear()
        {
            _requests.Clear();
        }

        /// <summary>The dotted path that all the requests' paths start with; empty where they share none.</summary>
        public string CommonBasePath
        {
            get
            {
                if (_requests.Count == 0)
                    return string.Empty;
                string[] common = _requests[0].Path.Split('.');
                int length = common.Length;
                foreach (var request in _requests)
                {
                    string[] parts = request.Path.Split('.');
                    int i = 0;
                    while (i < length && i < parts.Length && parts[i] == common[i])
                        i++;
                    length = i;
                }
                return string.Join(".", common, 0, length);
            }
        }
    }

    /// <summary>Gives the data provider of the active case.</summary>
    public static partial class CxsCaseHelper
    {
        private static CxsDataProvider _myDataProvider = new CxsDataProvider();

        public static CxsDataProvider MyDataProvider
        {
            get { return _myDataProvider; }
            set { _myDataProvider = value; }
        }
    }

    /// <summary>Converts values read from the case into plain types; null where there is no value.</summary>
    public static partial class CxsConverter
    {
        public static string ValueToString(this object value)
        {
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int? ValueToInt32(this object value)
        {
            if (value == null)
                return null;
            if (value is string s)
                return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : (int?)null;
            try
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static double? ValueToDouble(this object value)
        {
            if (value == null)
                return null;
            if (value is string s)
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : (double?)null;
            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool? ValueToBoolean(this object value)
        {
            if (value is bool b)
                return b;
            int? i = ValueToInt32(value);
            return i.HasValue ? i.Value != 0 : (bool?)null;
        }

        /// <summary>The strings a value holds: the items of a list, or the lines of a text (a record's child ids).</summary>
        public static string[] ValueToStringArray(this object value)
        {
            if (value == null)
                return null;
            if (value is string s)
                return s.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (value is System.Collections.IEnumerable items)
                return items.Cast<object>().Select(ValueToString).ToArray();
            return new[] { ValueToString(value) };
        }

        public static System.Collections.ObjectModel.Collection<string> ValueToStringCollection(this object value)
        {
            var array = ValueToStringArray(value);
            return array == null ? null : new System.Collections.ObjectModel.Collection<string>(array.ToList());
        }

        /// <summary>The action status a value holds; one that allows nothing when it holds none.</summary>
        public static ActionStatusDetails ValueToActionStatusDetails(object value)
        {
            return value as ActionStatusDetails ?? new ActionStatusDetails();
        }
    }

    /// <summary>
    /// The open case: its values by path and attribute (paths compared without case, as the
    /// program spells "Top.appModelV8" both ways). The stand-in keeps what is set and hands it
    /// back; a new case starts at the settings of CaseDefaults.txt, save and export write the
    /// values kept to the file named and open reads back a file written so.
    /// </summary>
    public partial class CxsCase : System.IDisposable
    {
        private const string FileHeader = "# case values: path, attribute, type, value (tab-separated)";

        private bool _connected;

        public CxsCase()
        {
            _solver = new CxsSolver(this);
        }

        public virtual object BatchGet(string path, string attribute, string units = null)
        {
            object value;
            if (_values.TryGetValue(path + "|" + attribute, out value))
                return value is ChildIdsOf ? ChildIds(((ChildIdsOf)value).Path) : value;
            // The case's tree is the paths of the values kept: a node's children are the next ids below it,
            // handed as one id a line, as the program splits them.
            if (attribute == "child_count" || attribute == "has_children")
                return ChildIds(path).Length;
            if (attribute == "child_ids")
                return string.Join("\n", ChildIds(path));
            // The child actions the case performs are allowed on a connected case (the action is named where units are).
            if (attribute == "action_status")
                return new ActionStatusDetails { CanInvoke = IsConnected && (units == "InsertChild" || units == "DeleteChild" || units == "RenameChild") };
            // A new child's id: the first letter of the record's id and the first number not taken ("B1" under Blocks).
            if (attribute == "default_name")
            {
                string[] ids = ChildIds(path);
                string prefix = CxsPath.LeafId(path).Substring(0, 1).ToUpperInvariant();
                int n = 1;
                while (ids.Contains(prefix + n, StringComparer.OrdinalIgnoreCase))
                    n++;
                return prefix + n;
            }
            return null;
        }

        public virtual void BatchSet(string path, string attribute, object value)
        {
            _values[path + "|" + attribute] = value;
            Action<string, string> written = ValueWritten;
            if (written != null)
                written(path, attribute);
        }

        /// <summary>
        /// The document actions of the custom actions folder (new, blank or from a template file,
        /// open, save, save as, export, import, close, and the control panel's state kept with the
        /// case) and the children's insert, delete and rename at the path (true; a refusal is a
        /// CxsException) on a connected case, and the solver's actions under "Top.Solver"; null for
        /// the rest, which need an engine. Open and import answer -1 when the file is not one written so.
        /// </summary>
        public virtual object InvokeAction(string path, string action, params object[] args)
        {
            if (path == "Top.Solver")
                return _solver.InvokeAction(action, args);
            if (!IsConnected)
                return null;
            switch (action)
            {
                case "NewDocument":
                    // From a template ("file|PROP"): its values where it is a file written so; else a blank case.
                    if (!(args.Length > 0 && args[0] is string && Load(((string)args[0]).Split('|')[0])))
                        Reset();
                    return 0;
                case "OpenDocument":
                    bool opened = Load(args[0] as string);
                    BelneLia.LanroVex.UnmanagedWrapper.MmgSor.InvalidFormatOpened = !opened && System.IO.File.Exists(args[0] as string);
                    return opened ? 0 : -1;
                case "SaveDocument":
                    Write(args.Length > 0 && args[0] is string ? (string)args[0] : CaseFullFilePath);
                    return true;
                case "SaveAsDocument":
                    Write((string)args[0]);
                    CaseFilePath = (string)args[0];
                    return true;
                case "Export":
                    Write((string)args[1]);
                    return true;
                case "Import":
                    // A file written by save or export is read over the values kept, each value it changes written as through the case.
                    return Load(args[0] as string, false) ? 0 : -1;
                case "SetControlPanelPersist":
                    _values["Top.appModelV8|controlpanelpersist"] = args[0];
                    return null;
                case "GetControlPanelPersist":
                    return BatchGet("Top.appModelV8", "controlpanelpersist");
                case "InsertChild":
                    return ChildIdsChanged(InsertChild(path, args[0]), path);
                case "DeleteChild":
                    return ChildIdsChanged(DeleteChild(path, args[0]), path);
                case "RenameChild":
                    return ChildIdsChanged(RenameChild(path, args[0] as string, args[1] as string), path);
                case "CloseDocument":
                    _values.Clear();
                    _solver.RunState = CxsSolverRunState.Stopped;
                    return 0;
            }
            return null;
        }

        /// <summary>Raised with the messages the engine sends for this case; no engine runs here.</summary>
        public event EventHandler<CxsMessageEventArgs> Message;

        /// <summary>The values of a batch of reads, in order.</summary>
        public virtual object[] BatchGet(CxsBatchRequestData requests)
        {
            return requests.Requests.Select(r => BatchGet(r.Path, r.Type ?? "value", r.Units)).ToArray();
        }

        /// <summary>The name of the case's file, without its folder; null when it has none.</summary>
        public string CaseFileName { get { return CaseFilePath == null ? null : System.IO.Path.GetFileName(CaseFilePath); } }

        /// <summary>Writes the value, given in the units named, to the attribute at the path (kept as given: no units are converted here).</summary>
        public virtual void BatchSet(string path, string attribute, string units, object value)
        {
            BatchSet(path, attribute, value);
        }

        /// <summary>The full path of the case's file: its path, taken from the working folder where it is relative; null when it has none.</summary>
        public string CaseFullFilePath
        {
            get
            {
                if (string.IsNullOrEmpty(CaseFilePath))
                    return null;
                return System.IO.Path.GetFullPath(System.IO.Path.Combine(CaseWorkingDirectory ?? System.IO.Directory.GetCurrentDirectory(), CaseFilePath));
            }
        }

        private readonly System.Collections.Generic.Dictionary<string, object> _values = new System.Collections.Generic.Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The defaults of a new child by folder, as "Folder.*.rest|attribute", or "Folder.*|attribute" for the child's own (from CaseDefaults.txt).</summary>
        private readonly System.Collections.Generic.Dictionary<string, object> _childDefaults = new System.Collections.Generic.Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Raised with the path and attribute of each value written through the case; the data watches follow it.</summary>
        internal event Action<string, string> ValueWritten;

        private readonly CxsSolver _solver;

        public CxsSolver Solver { get { return _solver; } }

        /// <summary>The name of the application the case belongs to; kept as set.</summary>
        public string ApplicationName { get; set; }

        /// <summary>The path of the case file; kept as set.</summary>
        public string CaseFilePath { get; set; }

        /// <summary>The working folder of the case; kept as set.</summary>
        public string CaseWorkingDirectory { get; set; }

        public bool CaseFileExists { get { return !string.IsNullOrEmpty(CaseFilePath) && System.IO.File.Exists(CaseFilePath); } }

        /// <summary>Whether the case is attached to the engine's document object; from attaching until disposed.</summary>
        public bool IsConnected { get { return _connected; } }

        /// <summary>Attaches to the engine's document object: the case is connected, starts as a new one and is the active case of CxsCaseHelper.</summary>
        public void AttachToRunningCase(object documentObject)
        {
            _connected = true;
            Reset();
            CxsCaseHelper.MyDataProvider = new CxsDataProvider { Case = this };
        }

        /// <summary>Closes the case's content: no values are kept.</summary>
        public void CloseCase()
        {
            _values.Clear();
        }

        public void Dispose()
        {
            _connected = false;
        }

        /// <summary>The node at the path; no engine here, so none.</summary>
        public CxsNode ResolveNode(string path) { return null; }

        /// <summary>Verifies each path against the case; no engine here, so none resolves.</summary>
        public CxsVerificationResult[] VerifyPaths(string[] paths)
        {
            return paths.Select(p => CxsVerificationResult.Failure).ToArray();
        }

        public virtual object[] BatchGet(CxsBatchRequest[] requests)
        {
            return BatchGet(new CxsBatchRequestData(requests));
        }

        /// <summary>Writes all the requests in one batch.</summary>
        public virtual void BatchSet(CxsBatchRequestData data)
        {
            foreach (var request in data.Requests)
                BatchSet(request.Path, request.Type ?? "value", request.Units, request.Value);
        }

        private string[] ChildIds(string path)
        {
            string prefix = path + ".";
            return _values.Keys.Select(k => k.Substring(0, k.LastIndexOf('|')))
                .Where(p => p.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                .Select(p => p.Substring(prefix.Length).Split('.')[0])
                .Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(Position).ToArray();
        }

        /// <summary>The position of a list entry "#k", in order; -1 for a named child.</summary>
        private static int Position(string id)
        {
            int k;
            return id.StartsWith("#") && int.TryParse(id.Substring(1), out k) ? k : -1;
        }

        /// <summary>The child a caller names: an id, or a list's entry "#k" by its position k.</summary>
        private static string ChildId(object child)
        {
            return child is int ? "#" + child : Convert.ToString(child, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Inserts a child: an id ("id!TYPE" gives its type too), or at a position, the entries from
        /// there on moving one place up. Its type is kept (where none is given, the type
        /// CaseDefaults.txt names for a child of the path, else null), so it is a child before it
        /// holds values, and it gets the input defaults CaseDefaults.txt names for a child of the
        /// path. An empty id or one taken is refused.
        /// </summary>
        private object InsertChild(string path, object child)
        {
            if (child is int)
                Shift(path, (int)child, 1);
            string[] parts = ChildId(child).Split('!');
            if (parts[0].Length == 0 || ChildIds(path).Contains(parts[0], StringComparer.OrdinalIgnoreCase))
                throw new CxsException("Cannot insert '" + parts[0] + "' under " + path + ": the id is empty or taken.");
            _values[path + "." + parts[0] + "|type"] = parts.Length > 1 ? parts[1] : null;
            string any = path + ".*";
            foreach (var pair in _childDefaults.Where(d => d.Key.StartsWith(any + ".", StringComparison.OrdinalIgnoreCase) || parts.Length == 1 && d.Key.StartsWith(any + "|", StringComparison.OrdinalIgnoreCase)))
                _values[path + "." + parts[0] + pair.Key.Substring(any.Length)] = pair.Value;
            return true;
        }

        /// <summary>Deletes a child (by id or position) and every value below it; the entries after a position move one place down.</summary>
        private object DeleteChild(string path, object child)
        {
            string id = ChildId(child);
            if (!ChildIds(path).Contains(id, StringComparer.OrdinalIgnoreCase))
                throw new CxsException("'" + id + "' is not a child of " + path + ".");
            MoveChild(path, id, null);
            if (child is int)
                Shift(path, (int)child + 1, -1);
            return true;
        }

        /// <summary>Gives a child a new id (or its own again), with every value below it; a missing child, or an empty or taken new id, is refused.</summary>
        private object RenameChild(string path, string id, string newId)
        {
            string[] ids = ChildIds(path);
            if (!ids.Contains(id, StringComparer.OrdinalIgnoreCase) || string.IsNullOrEmpty(newId) || (ids.Contains(newId, StringComparer.OrdinalIgnoreCase) && !string.Equals(id, newId, StringComparison.OrdinalIgnoreCase)))
                throw new CxsException("Cannot rename '" + id + "' under " + path + " to '" + newId + "'.");
            MoveChild(path, id, newId);
            return true;
        }

        /// <summary>
        /// Raises the data watches, once each, on the values that are the child ids of a folder at or
        /// above one of the paths (a list's options, as INSET's are the unit sets), as the folder's
        /// children changed; hands on the result.
        /// </summary>
        private object ChildIdsChanged(object result, params string[] paths)
        {
            Action<string, string> written = ValueWritten;
            if (written != null)
                foreach (string key in _values.Where(v => v.Value is ChildIdsOf && paths.Any(p => (p + ".").StartsWith(((ChildIdsOf)v.Value).Path + ".", StringComparison.OrdinalIgnoreCase))).Select(v => v.Key).ToList())
                    written(key.Substring(0, key.LastIndexOf('|')), key.Substring(key.LastIndexOf('|') + 1));
            return result;
        }

        /// <summary>Moves the values at and below the child to the new id; drops them where the new id is null.</summary>
        private void MoveChild(string path, string id, string newId)
        {
            string from = path + "." + id;
            foreach (var key in _values.Keys.Where(k => k.StartsWith(from + "|", StringComparison.OrdinalIgnoreCase) || k.StartsWith(from + ".", StringComparison.OrdinalIgnoreCase)).ToList())
            {
                object value = _values[key];
                _values.Remove(key);
                if (newId != null)
                    _values[path + "." + newId + key.Substring(from.Length)] = value;
            }
        }

        /// <summary>Moves a list's entries "#k" from position k = from on one place up (by 1) or down (by -1), the far end first.</summary>
        private void Shift(string path, int from, int by)
        {
            foreach (int k in ChildIds(path).Select(Position).Where(k => k >= from).OrderBy(k => -by * k).ToList())
                MoveChild(path, "#" + k, "#" + (k + by));
        }

        /// <summary>A new case: the settings of the stand-ins' data file CaseDefaults.txt, nothing else, and a solver that has not run.</summary>
        private void Reset()
        {
            _values.Clear();
            _solver.RunState = CxsSolverRunState.Stopped;
            using (var stream = typeof(CxsCase).Assembly.GetManifestResourceStream("CaseDefaults.txt"))
            using (var reader = new System.IO.StreamReader(stream))
                Read(reader);
        }

        /// <summary>Opens a file written by save: a new case (unless kept, for an import), then the file's values; false (nothing read) when it is missing or not such a file.</summary>
        private bool Load(string fileName, bool reset = true)
        {
            if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName))
                return false;
            using (var reader = new System.IO.StreamReader(fileName))
            {
                if (reader.ReadLine() != FileHeader)
                    return false;
                if (reset)
                    Reset();
                Read(reader, !reset);
            }
            return true;
        }

        /// <summary>
        /// Reads values, one a line; a "ChildIds" value is the child ids of the record it names, read
        /// when asked, and a path with "*" for a child's id ("Folder.*.Input.X", or "Folder.*" for the
        /// child's own type) is a default of each child inserted under that folder. Where
        /// writeChanges is set, a value that differs from the one kept is written as through the
        /// case (raising the data watches), and once all are read the options that are the child
        /// ids of a folder the values added fall under are raised.
        /// </summary>
        private void Read(System.IO.TextReader reader, bool writeChanges = false)
        {
            var addedPaths = new System.Collections.Generic.List<string>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Length == 0 || line[0] == '#')
                    continue;
                string[] parts = line.Split(new[] { '\t' }, 4);
                object value = null;
                if (parts[2] == "String[]")
                    value = parts.Length < 4 ? new string[0] : parts[3].Split('\t').Select(Unescape).ToArray();
                else if (parts[2] == "ChildIds")
                    value = new ChildIdsOf(parts[3]);
                else if (parts[2] != "Empty")
                    value = Convert.ChangeType(Unescape(parts[3]), (TypeCode)Enum.Parse(typeof(TypeCode), parts[2]), CultureInfo.InvariantCulture);
                object kept;
                bool added = !_values.TryGetValue(parts[0] + "|" + parts[1], out kept);
                if (parts[0].Contains(".*.") || parts[0].EndsWith(".*"))
                    _childDefaults[parts[0] + "|" + parts[1]] = value;
                else if (writeChanges && !(Equals(kept, value) || kept is string[] && value is string[] && ((string[])kept).SequenceEqual((string[])value)))
                    BatchSet(parts[0], parts[1], value);
                else
                    _values[parts[0] + "|" + parts[1]] = value;
                if (writeChanges && added)
                    addedPaths.Add(parts[0]);
            }
            if (addedPaths.Count > 0)
                ChildIdsChanged(null, addedPaths.ToArray());
        }

        /// <summary>A value that is the child ids of the record at the path (a list's options that are a folder's records); it is not saved.</summary>
        private sealed class ChildIdsOf
        {
            public ChildIdsOf(string path)
            {
                Path = path;
            }

            public string Path { get; private set; }
        }

        /// <summary>
        /// Writes the values kept (those of plain types and string lists) to the file; a compound
        /// file (.apwz, .apropz) is a package whose root part is the case file, named after it
        /// (.bkp, .aprbkp), and which keeps the other parts of the package it replaces. A failure
        /// to write is the case's.
        /// </summary>
        private void Write(string fileName)
        {
            string extension = (System.IO.Path.GetExtension(fileName) ?? string.Empty).ToLowerInvariant();
            if (extension != ".apwz" && extension != ".apropz")
            {
                WriteValues(fileName);
                return;
            }
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string root = System.IO.Path.Combine(folder, System.IO.Path.GetFileNameWithoutExtension(fileName) + (extension == ".apwz" ? ".bkp" : ".aprbkp"));
            System.IO.Directory.CreateDirectory(folder);
            try
            {
                WriteValues(root);
                var package = new BelneLia.CompositeDoc.AspenPackage();
                // The package's other parts (files the user added or linked) are kept across the save.
                var kept = new List<Tuple<string, BelneLia.CompositeDoc.IPart>>();
                if (System.IO.File.Exists(fileName) && package.Open(fileName, System.IO.FileMode.Open))
                {
                    foreach (var part in package.GetParts().Skip(1))
                    {
                        string file = System.IO.Path.Combine(part.IsLinkOnly ? part.FilePath : System.IO.Path.Combine(folder, "parts", part.FilePath), part.Name);
                        if (part.IsLinkOnly || part.SaveToFile(file))
                            kept.Add(Tuple.Create(file, part));
                    }
                    package.Close();
                }
                bool written = package.Open(fileName, System.IO.FileMode.Create) && package.CreateEmbeddedPart(root, "", true, System.IO.Path.GetFileName(root)) != null;
                foreach (var k in kept)
                {
                    var part = k.Item2.IsLinkOnly ? package.CreatePart(k.Item1, "", false, true) : package.CreateEmbeddedPart(k.Item1, k.Item2.FilePath, false, k.Item2.Name);
                    if (part != null)
                        part.AddedByUser = k.Item2.AddedByUser;
                }
                package.Close();
                if (!written)
                    throw new CxsException("Cannot write " + fileName);
            }
            finally
            {
                System.IO.Directory.Delete(folder, true);
            }
        }

        private void WriteValues(string fileName)
        {
            try
            {
                using (var writer = new System.IO.StreamWriter(fileName))
                {
                    writer.WriteLine(FileHeader);
                    foreach (var pair in _values)
                    {
                        int bar = pair.Key.LastIndexOf('|');
                        string text;
                        if (pair.Value == null)
                            text = "Empty\t";
                        else if (pair.Value is string[])
                            text = "String[]" + string.Concat(((string[])pair.Value).Select(item => "\t" + Escape(item ?? string.Empty)));
                        else if (pair.Value is double || pair.Value is float)
                            text = Convert.GetTypeCode(pair.Value) + "\t" + ((IFormattable)pair.Value).ToString(pair.Value is double ? "G17" : "G9", CultureInfo.InvariantCulture);
                        else if (pair.Value is IConvertible)
                            text = Convert.GetTypeCode(pair.Value) + "\t" + Escape(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                        else
                            continue;
                        writer.WriteLine(pair.Key.Substring(0, bar) + "\t" + pair.Key.Substring(bar + 1) + "\t" + text);
                    }
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                throw new CxsException(e.Message);
            }
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            var result = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    c = text[++i];
                    c = c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c;
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
    /// <summary>The AVCA add-on's entry point; the stand-in has no AVCA installed.</summary>
    public static partial class AVCAEntryPoint
    {
        public static bool IsAvcaAvailable
        {
            get { return false; }
        }

        public static void DoInitialization(IUnityContainer container)
        {
        }
    }

    /// <summary>Data paths are record ids joined by dots, e.g. "Top.appModelV8.Blocks.B1".</summary>
    public static partial class CxsPath
    {
        public static string LeafId(string path)
        {
            if (path == null)
                return null;
            int dot = path.LastIndexOf('.');
            return dot < 0 ? path : path.Substring(dot + 1);
        }

        public static string ParentPath(string path)
        {
            if (path == null)
                return null;
            int dot = path.LastIndexOf('.');
            return dot < 0 ? string.Empty : path.Substring(0, dot);
        }

        public static string CombinePaths(string path, string relativePath)
        {
            if (string.IsNullOrEmpty(path))
                return relativePath;
            if (string.IsNullOrEmpty(relativePath))
                return path;
            return path + "." + relativePath;
        }

        public static string CombinePathAndId(string path, string id)
        {
            return CombinePaths(path, id);
        }
    }

    /// <summary>A failure reported by the case.</summary>
    public partial class CxsException : Exception
    {
        public CxsException()
        {
        }

        public CxsException(string message)
            : base(message)
        {
        }
    }

    /// <summary>Kinds of the messages the engine sends while it works.</summary>
    public enum CxsMessageType
    {
        Information,
        Content,
        Error,
        Procedure,
        SystemMessage,
        StartDisplayCalculationBar,
        StopDisplayCalculationBar,
        StopDisplayCalculationBarException,
        KillDisplayCalculationBar,
        CalcFully,
        TextMessage,
        BeginSolve,
        EndSolve,
        EndConvergence,
        EndQuery,
        BeforeProcess,
        Data,
        Complete,
        SimulationCompleted,
        SimulationCanceled,
        AfterProcessSimErrored,
        AfterProcessError,
        UserMessage,
        InformationMessage,
        ObjectManipulation,
        ExecutionStatus,
        Engine,
        Output
    }

    /// <summary>One message of the engine: its kind, number, text and data items.</summary>
    public partial class CxsMessage
    {
        public CxsMessageType MessageType { get; set; }

        public int Number { get; set; }

        public string Text { get; set; }

        public List<object> MessageData { get; set; }

        public int MessageDataCount
        {
            get { return MessageData == null ? 0 : MessageData.Count; }
        }

        /// <summary>The data item at the index; null when there is none.</summary>
        public object MessageDataItem(int index)
        {
            return MessageData != null && index >= 0 && index < MessageData.Count ? MessageData[index] : null;
        }
    }

    public partial class CxsMessageEventArgs : EventArgs
    {
        public CxsMessageEventArgs(IEnumerable<CxsMessage> messages)
        {
            Messages = new List<CxsMessage>(messages);
        }

        public IList<CxsMessage> Messages { get; private set; }

        private readonly List<CxsMessage> _messages = new List<CxsMessage>();

        public CxsMessageEventArgs()
            : this(new CxsMessage[0])
        {
        }
    }
    /// <summary>One node of the case tree; its value is kept as set.</summary>
    public partial class CxsNode
    {
        public object Value { get; set; }

        /// <summary>The node at the path below this one; no engine here, so none.</summary>
        public CxsNode ResolveNode(string path) { return null; }

        public void SetAttribute(string attribute, object value) { }

        private readonly List<CxsNode> _childNodes = new List<CxsNode>();

        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>The node's path in the case ("Top.appModelV8.Blocks.B1").</summary>
        public string Path { get; set; }

        public string ParentPath { get; set; }

        /// <summary>The type of the block or object the node stands for ("HeatX").</summary>
        public string NodeType { get; set; }

        public string Units { get; set; }

        public string StringValue
        {
            get { return CxsConverter.ValueToString(Value); }
        }

        public double? RealValue
        {
            get { return CxsConverter.ValueToDouble(Value); }
        }

        public IList<CxsNode> ChildNodes
        {
            get { return _childNodes; }
        }

        /// <summary>The node's label; no engine here, so none.</summary>
        public string Label { get { return null; } }

        /// <summary>An attribute of the node; the stand-in node has its value only.</summary>
        public object GetAttribute(string attributeName)
        {
            return attributeName == "value" ? Value : null;
        }
    }

    /// <summary>
    /// The case's solver: its run state and actions. No engine is behind it, so there is nothing
    /// to calculate: on a connected case a run or a step ends at once (Completed), stop leaves it
    /// Stopped and reinitializing clears the results (Active, not yet run).
    /// </summary>
    public partial class CxsSolver
    {
        private readonly CxsCase _case;

        public CxsSolver()
        {
        }

        internal CxsSolver(CxsCase owner)
        {
            _case = owner;
        }

        private bool Connected { get { return _case != null && _case.IsConnected; } }

        private CxsSolverRunState _runState = CxsSolverRunState.Stopped;

        /// <summary>The state of the last run; moved by the actions and kept as a caller sets it.</summary>
        public CxsSolverRunState RunState { get { return _runState; } set { _runState = value; } }

        /// <summary>Whether the solver's run state is followed; kept as set.</summary>
        public bool TrackRunState { get; set; }

        public bool CanRun { get { return Connected && RunState != CxsSolverRunState.Running; } }

        public bool CanStep { get { return CanRun; } }

        public bool CanStop { get { return Connected && RunState == CxsSolverRunState.Running; } }

        public bool CanInitialize { get { return CanRun; } }

        /// <summary>Run, Step, Stop and Initialize (or Reinitialize) on a connected case move the run state and answer true; anything else, or no case, null.</summary>
        public object InvokeAction(string action, params object[] args)
        {
            if (!Connected)
                return null;
            switch (action)
            {
                case "Run":
                case "Step":
                    RunState = CxsSolverRunState.Completed;
                    return true;
                case "Stop":
                    RunState = CxsSolverRunState.Stopped;
                    return true;
                case "Initialize":
                case "Reinitialize":
                    RunState = CxsSolverRunState.Active;
                    return true;
            }
            return null;
        }
    }
    /// <summary>Whether a path names a variable of the case.</summary>
    public enum CxsVerificationResult
    {
        Success,
        Failure
    }

    /// <summary>The type a value is written as.</summary>
    public enum CxsTypes
    {
        String
    }

    /// <summary>Whether an action of a node may be invoked.</summary>
    public partial class ActionStatusDetails
    {
        public bool CanInvoke { get; set; }
    }
    /// <summary>Reads case paths from the clipboard's formats.</summary>
    public static partial class ClipboardHelper
    {
        /// <summary>The case paths the text of the engine's clipboard format names, at most maxCount; the stand-in reads none.</summary>
        public static List<string> ParseCxsPathFromAsiFormat(string asiText, string caseFilePath, int maxCount)
        {
            return null;
        }
    }

    /// <summary>The states of a solver run.</summary>
    public enum CxsSolverRunState
    {
        Active,
        Completed,
        ConvergenceError,
        RunError,
        Running,
        State_Running,
        Stopped
    }
}

namespace BelneLia.AspenCxs.CxsViewModel
{
    /// <summary>Watches values of the case; the values are read through the provider that made it.</summary>
    public partial interface ICxsDataWatch
    {
        event EventHandler ValuesChanged;

        object[] Values { get; }

        void AddWatch(string path, string attribute);

        void Unload();
    }

    public partial class CxsDataProvider
    {
        public virtual ICxsDataWatch CreateWatch()
        {
            return new CxsDataWatch(this);
        }

        /// <summary>Reads the case again; without an engine there is nothing to read.</summary>
        public virtual void UpdateDataCache()
        {
        }

        public virtual void PurgeDataCache()
        {
        }

        private readonly CxsBatchRequestData _dataCacheRequestData = new CxsBatchRequestData();

        /// <summary>The requests the cache holds the answers of.</summary>
        public CxsBatchRequestData DataCacheRequestData
        {
            get { return _dataCacheRequestData; }
        }

        /// <summary>Reads again only the given requests; without an engine there is nothing to read.</summary>
        public virtual void UpdateDataCacheSelective(CxsBatchRequestData requests)
        {
        }
    }

    /// <summary>
    /// Keeps the watched (path, attribute) pairs and reads them through its provider; while it has
    /// listeners, a watched pair written through the provider's case raises ValuesChanged.
    /// </summary>
    internal partial class CxsDataWatch : ICxsDataWatch
    {
        private readonly CxsDataProvider _provider;

        private readonly List<KeyValuePair<string, string>> _watches = new List<KeyValuePair<string, string>>();

        private EventHandler _valuesChanged;

        private BelneLia.AspenCxs.CxsCase _case;

        public CxsDataWatch(CxsDataProvider provider)
        {
            _provider = provider;
        }

        public event EventHandler ValuesChanged
        {
            add
            {
                if (_valuesChanged == null && (_case = _provider.Case) != null)
                    _case.ValueWritten += OnValueWritten;
                _valuesChanged += value;
            }
            remove
            {
                _valuesChanged -= value;
                if (_valuesChanged == null && _case != null)
                    _case.ValueWritten -= OnValueWritten;
            }
        }

        private void OnValueWritten(string path, string attribute)
        {
            EventHandler handler = _valuesChanged;
            if (handler != null && _watches.Any(w => string.Equals(w.Key, path, StringComparison.OrdinalIgnoreCase) && w.Value == attribute))
                handler(this, EventArgs.Empty);
        }

        public object[] Values
        {
            get { return _watches.Select(w => _provider.BatchGet(w.Key, w.Value)).ToArray(); }
        }

        public void AddWatch(string path, string attribute)
        {
            _watches.Add(new KeyValuePair<string, string>(path, attribute));
        }

        public void Unload()
        {
            _watches.Clear();
            if (_valuesChanged != null && _case != null)
                _case.ValueWritten -= OnValueWritten;
            _valuesChanged = null;
        }
    }

    /// <summary>The case's view model; data paths it is given are already complete.</summary>
    public partial class CxvViewModel
    {
        public virtual string ExpandDataPath(string path)
        {
            return path;
        }

        /// <summary>A watch of case values, read through the view model's provider.</summary>
        public ICxsDataWatch CreateCxsWatch()
        {
            return ResolvedCxsProvider.CreateWatch();
        }
    }
}
