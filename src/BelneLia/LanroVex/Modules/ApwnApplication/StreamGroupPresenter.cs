/*
 * Reads and writes stream-group definitions stored in a case model under the stream-group folder,
 * and lists the flowsheet's streams and sections. The constructor takes the case and the units
 * provider from the container once. After that, every method works through the case's BatchGet,
 * BatchSet and InvokeAction calls and converts raw values with CxsConverter. The three group
 * queries read the same input fields for each child id and build StreamGroupInfo objects; they
 * differ in skipping built-in names, filtering on ACTIVE and sorting by priority. Creating a group
 * runs a naming dialog, assigns a priority and then saves the stream list under the new id.
 */
using BelneLia.AspenCxs;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.UnmanagedWrapper;
using System.Linq;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class StreamGroupPresenter : IStreamGroupPresenter
    {
        #region members
        private readonly IUnityContainer _unityContainer;
        /// <summary>
        /// Root of all stream groups. Each group's fields sit at
        /// MAINPATH.&lt;id&gt;.Input.&lt;FIELD&gt;.
        /// </summary>
        private const string MAINPATH = "Top.appModelV8.Setup.Stream-Groups";
        /// <summary>
        /// Captured once at construction, so if the application's Case property later returns
        /// another object, this presenter keeps using the first one.
        /// </summary>
        private CxsCase _case;
        /// <summary>
        /// Resolved once in the constructor and used only by GetPropertySIUnits.
        /// </summary>
        private IAdbUnitsProvider _unitsProvider;
        #endregion

        #region Ctor
        public StreamGroupPresenter(IUnityContainer unityContainer)
        {
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }

            this._unityContainer = unityContainer;
            // The resolved application must be an ApwnApplication, because Case is read directly
            // from the cast result.
            var apwnApplication = this._unityContainer.Resolve<IApwnApplication>() as ApwnApplication;

            this._case = apwnApplication.Case;
            _unitsProvider = _unityContainer.Resolve<IAdbUnitsProvider>();
        }
        #endregion

        #region IStreamGroupPresenter methods
        /// <summary>
        /// Lazy iterator: the case is read only as the result is enumerated, and read again on
        /// every enumeration. Built-in names are skipped, so every result is flagged as not
        /// built-in. A missing ACTIVE counts as inactive, and a missing PRIORITY counts as 0.
        /// </summary>
        public IEnumerable<StreamGroupInfo> GetAllUserDefinedGroups()
        {
            var ids = CxsConverter.ValueToStringCollection(_case.BatchGet(MAINPATH, "child_ids"));
            // A missing child_ids value yields an empty sequence rather than an error.
            if(ids != null)
            {
                foreach (var name in ids)
                {
                    if (IsBuiltInGroup(name))
                    {
                        continue;
                    }

                    string path = string.Format("{0}.{1}.Input.", MAINPATH, name);

                    string description = CxsConverter.ValueToString(_case.BatchGet(path + "DESCRIPTION", "value"));
                    string template = CxsConverter.ValueToString(_case.BatchGet(path + "SGTEMPLATE", "value"));
                    bool isConditional = CxsConverter.ValueToString(_case.BatchGet(path + "SELECTION", "value")).Equals("CONDITIONAL", StringComparison.InvariantCultureIgnoreCase);
                    string condition = CxsConverter.ValueToString(_case.BatchGet(path + "CONDITION", "value"));
                    // A group counts as on-property only when SELECTION is CONDITIONAL and
                    // CONDITION is PROPERTY, both compared without regard to case.
                    bool isOnProperty = isConditional && condition.Equals("PROPERTY", StringComparison.InvariantCultureIgnoreCase);

                    string lineStyle = CxsConverter.ValueToString(_case.BatchGet(path + "LINESTYLE", "value"));

                    int? active = CxsConverter.ValueToInt32(_case.BatchGet(path + "ACTIVE", "value"));
                    int? priority = CxsConverter.ValueToInt32(_case.BatchGet(path + "PRIORITY", "value"));

                    bool isActive = active.HasValue && active.Value == 1;
                    int p = priority.HasValue ? priority.Value : 0;

                    yield return new StreamGroupInfo(name, description, template, isConditional, isOnProperty, lineStyle, false, isActive, p);
                }
            }
        }

        /// <summary>
        /// Includes built-in groups but keeps only those whose ACTIVE is 1, then sorts by priority.
        /// LINQ's OrderBy is stable, so groups with equal priority keep the case's child order.
        /// </summary>
        public IEnumerable<StreamGroupInfo> GetAllActiveGroupsOrderByPriority()
        {
            List<StreamGroupInfo> groups = new List<StreamGroupInfo>();
            List<StreamGroupInfo> ordered = new List<StreamGroupInfo>();

            var ids = CxsConverter.ValueToStringCollection(_case.BatchGet(MAINPATH, "child_ids"));
            if(ids != null)
            {
                foreach (var name in ids)
                {
                    string path = string.Format("{0}.{1}.Input.", MAINPATH, name);
                    
                    int? active = CxsConverter.ValueToInt32(_case.BatchGet(path + "ACTIVE", "value"));

                    // The remaining fields are read only for active groups, which spares case
                    // reads for the others.
                    if (active.HasValue && active.HasValue && active.Value == 1)
                    {
                        string description = CxsConverter.ValueToString(_case.BatchGet(path + "DESCRIPTION", "value"));
                        string template = CxsConverter.ValueToString(_case.BatchGet(path + "SGTEMPLATE", "value"));
                        bool isConditional = CxsConverter.ValueToString(_case.BatchGet(path + "SELECTION", "value")).Equals("CONDITIONAL", StringComparison.InvariantCultureIgnoreCase);
                        string condition = CxsConverter.ValueToString(_case.BatchGet(path + "CONDITION", "value"));
                        bool isOnProperty = isConditional && condition.Equals("PROPERTY", StringComparison.InvariantCultureIgnoreCase);
                        string lineStyle = CxsConverter.ValueToString(_case.BatchGet(path + "LINESTYLE", "value"));

                        int? priority = CxsConverter.ValueToInt32(_case.BatchGet(path + "PRIORITY", "value"));
                        bool isActive = active.HasValue && active.Value == 1;
                        int p = priority.HasValue ? priority.Value : 0;

                        groups.Add(new StreamGroupInfo(name, description, template, isConditional, isOnProperty, lineStyle, this.IsBuiltInGroup(name), isActive, p));
                    }
                }
            }

            ordered = groups.OrderBy(p => p.Priority).ToList();

            return ordered;
        }

        /// <summary>
        /// Same as the active-only query but without the ACTIVE filter: every child, built-in or
        /// not, sorted by priority with ties kept in child order.
        /// </summary>
        public IEnumerable<StreamGroupInfo> GetAllGroupsOrderByPriority()
        {
            List<StreamGroupInfo> groups = new List<StreamGroupInfo>();
            List<StreamGroupInfo> ordered = new List<StreamGroupInfo>();

            var ids = CxsConverter.ValueToStringCollection(_case.BatchGet(MAINPATH, "child_ids"));
            if (ids != null)
            {
                foreach (var name in ids)
                {
                    string path = string.Format("{0}.{1}.Input.", MAINPATH, name);

                    string description = CxsConverter.ValueToString(_case.BatchGet(path + "DESCRIPTION", "value"));
                    string template = CxsConverter.ValueToString(_case.BatchGet(path + "SGTEMPLATE", "value"));
                    bool isConditional = CxsConverter.ValueToString(_case.BatchGet(path + "SELECTION", "value")).Equals("CONDITIONAL", StringComparison.InvariantCultureIgnoreCase);
                    string condition = CxsConverter.ValueToString(_case.BatchGet(path + "CONDITION", "value"));
                    bool isOnProperty = isConditional && condition.Equals("PROPERTY", StringComparison.InvariantCultureIgnoreCase);
                    string lineStyle = CxsConverter.ValueToString(_case.BatchGet(path + "LINESTYLE", "value"));

                    int? active = CxsConverter.ValueToInt32(_case.BatchGet(path + "ACTIVE", "value"));
                    int? priority = CxsConverter.ValueToInt32(_case.BatchGet(path + "PRIORITY", "value"));

                    bool isActive = active.HasValue && active.Value == 1;
                    int p = priority.HasValue ? priority.Value : 0;

                    groups.Add(new StreamGroupInfo(name, description, template, isConditional, isOnProperty, lineStyle, this.IsBuiltInGroup(name), isActive, p));
                }

            }
            ordered = groups.OrderBy(p => p.Priority).ToList();

            return ordered;
        }

        /// <summary>
        /// Case-insensitive match against seven fixed group names, so 'feeds' also counts as
        /// built-in.
        /// </summary>
        private bool IsBuiltInGroup(string name)
        {
            const string EclipseModelStreams = "CHARGE";
            if (name.Equals("ALL", StringComparison.InvariantCultureIgnoreCase) ||
                name.Equals("FEEDS", StringComparison.InvariantCultureIgnoreCase) ||
                name.Equals("INITIAL", StringComparison.InvariantCultureIgnoreCase) ||
                name.Equals("PRODUCTS", StringComparison.InvariantCultureIgnoreCase) ||
                name.Equals("TEARS", StringComparison.InvariantCultureIgnoreCase) ||
                name.Equals("BOUNDARY", StringComparison.InvariantCultureIgnoreCase) ||
                name.Equals(EclipseModelStreams, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Delegates to the helper; no case path is built here.
        /// </summary>
        public IEnumerable<string> GetSelectedStreams(string userDefinedGroupName)
        {
            return HelperFuncs.MMGetSelectedStreamsByGroupName(userDefinedGroupName);
        }

        /// <summary>
        /// Replaces the group's STREAM_LIST. Existing entries are deleted first, then each stream
        /// is inserted at the next index and its value is set through the #index child path.
        /// </summary>
        public bool SaveUserDefinedGroup(string userDefinedGroupName, IEnumerable<string> streams)
        {
            string path = string.Format("{0}.{1}.Input.STREAM_LIST", MAINPATH, userDefinedGroupName);
            try
            {
                int child_count = CxsConverter.ValueToInt32(_case.BatchGet(path, "child_count")).GetValueOrDefault(0);

                if (child_count > 0)
                {
                    // Deleting from the last index down keeps the remaining indices valid.
                    // Deleting upward would shift the entries and skip every other one.
                    for (int i = (child_count - 1); i >= 0; i--)
                    {
                        _case.InvokeAction(path, "DeleteChild", new object[] { i });
                    }
                }

                int j = 0;
                // For example, streams S1 and S2 are inserted at 0 and 1, and STREAM_LIST.#0 and
                // STREAM_LIST.#1 are set to S1 and S2.
                foreach (var stream in streams)
                {
                    _case.InvokeAction(path, "InsertChild", new object[] { j });

                    _case.BatchSet(string.Format("{0}.#{1}", path, j), "value", stream);
                    j++;
                }

                return true;
            }
            catch (Exception)
            {
                // Any exception is reported as false, and deletions or inserts already made stay
                // in place.
                return false;
            }
        }

        /// <summary>
        /// Returns the name entered in the dialog, or null when the dialog is not confirmed.
        /// Priority and streams are written only after the dialog supplies the id, because both
        /// writes go under that id's path.
        /// </summary>
        public string CreateNewUserDefinedGroup(IEnumerable<string> streams)
        {
            MMViewModel mmVm = this._unityContainer.Resolve<MMViewModel>();
            string name = null;
            var ok = mmVm.ShowAddChildDialog(MAINPATH, out name, false);

            if (ok == true)
            {
                // Automatically assign priority to the new group
                SetDefaultPriorityForNewGroup(name);

                // save stream list in the groups
                SaveUserDefinedGroup(name, streams);

                return name;
            }

            return null;
        }

        /// <summary>
        /// Writes the folder's child count, exactly as ValueToInt32 returns it, into the new
        /// group's PRIORITY; a count of 4 gives priority 4.
        /// </summary>
        private void SetDefaultPriorityForNewGroup(string id)
        {
            // Set the priority of the new group to the number of existing groups
            int? maxPriority = CxsConverter.ValueToInt32(_case.BatchGet(MAINPATH, "child_count"));

            string path = string.Format("{0}.{1}.Input.PRIORITY", MAINPATH, id);
            _case.BatchSet(path, "value", maxPriority);
        }

        /// <summary>
        /// Reads the option list of the first group's STREAM_LIST instead of walking the flowsheet
        /// objects. Returns an empty list when there are no groups or that option list is missing.
        /// </summary>
        public IEnumerable<string> FastQueryAllMaterialStreams()
        {
            List<string> streams = new List<string>();
            // Use the ID of the first stream group to query the option list containing all material streams
            var ids = CxsConverter.ValueToStringCollection(_case.BatchGet(MAINPATH, "child_ids"));
            if (ids != null && ids.Count > 0)
            {
                var opts = CxsConverter.ValueToStringCollection(_case.BatchGet(MAINPATH + "." + ids[0] + ".Input.STREAM_LIST", "option_list"));

                if(opts == null)
                {
                    return streams;
                }
                
                return opts;
            }

            return streams;
        }

        /// <summary>
        /// Walks objects of type 0 whose key contains !Streams!, in ascending key order, and yields
        /// each Material stream's name, taken from the second ';' field.
        /// </summary>
        public IEnumerable<string> QueryAllMaterialStreams()
        {
            var sTypeObjects = from obj in HelperFuncs.MMGetListAllObjectsOfaGivenType(0)
                                where obj.Key.Contains("!Streams!")
                                orderby obj.Key ascending
                                select obj;

            foreach (var type in sTypeObjects)
            {
                string[] tokens = type.Value.Split(';');

                string streamType = "Material";
                string name = tokens[1];
                // The type is the fourth field when there are five fields and the fifth when there
                // are six; any other count keeps Material, so 'a;F1;b' yields F1. A value with
                // fewer than two fields throws when tokens[1] is read.
                if (tokens.Length == 5)
                {
                    streamType = tokens[3];
                }
                else if (tokens.Length == 6)
                {
                    streamType = tokens[4];
                }

                if (string.Equals(streamType, "Material", StringComparison.InvariantCultureIgnoreCase))
                {
                    yield return name;
                }
            }
        }

        /// <summary>
        /// Same walk over keys containing !Flowsheet!Section!, yielding the second ';' field of
        /// each value with no type filter.
        /// </summary>
        public IEnumerable<string> GetAllSections()
        {
            var sTypeObjects = from obj in HelperFuncs.MMGetListAllObjectsOfaGivenType(0)
                               where obj.Key.Contains("!Flowsheet!Section!")
                               orderby obj.Key ascending
                               select obj;

            foreach (var type in sTypeObjects)
            {
                string[] tokens = type.Value.Split(';');
                string name = tokens[1];
                yield return name;
            }
        }

        /// <summary>
        /// First child id under the prop-set's UNITS list, or null when the list has no children.
        /// </summary>
        private string GetFirstPropertyInPropSet(string propSet)
        {
            string path = string.Format("Top.appModelV8.Properties.Prop-Sets.{0}.Input.UNITS", propSet);

            var ids = CxsConverter.ValueToStringArray(_case.BatchGet(path, "child_ids"));
            if (ids != null && ids.Length > 0)
            {
                return ids[0]; 
            }
            return null;
        }

        /// <summary>
        /// Returns false unless value1 parses as a number under the current culture. Operator names
        /// must match exactly, except BETWEEN, which ignores case and also needs value2 to parse.
        /// The bounds are swapped if reversed, so 5 with Between, 10 and 2 checks 2 &lt;= 5 &lt;=
        /// 10 and returns true. Unknown operators return false.
        /// </summary>
        private bool MatchCondition(double propValue, string oper, string value1, string value2)
        {
            double num1 = 0;
            if (!string.IsNullOrEmpty(value1) && Double.TryParse(value1, out num1))
            {
                if (oper == "Greater than")
                {
                    return propValue > num1;
                }
                else if (oper == ">=")
                {
                    return propValue >= num1;
                }
                else if (oper == "Less than")
                {
                    return propValue < num1;
                }
                else if (oper == "<=")
                {
                    return propValue <= num1;
                }
                else if (oper.ToUpper() == "BETWEEN")
                {
                    double num2;
                    if (!string.IsNullOrEmpty(value2) && Double.TryParse(value2, out num2))
                    {
                        if (num1 > num2)
                        {
                            double t = num1;
                            num1 = num2;
                            num2 = t;
                        }

                        return propValue >= num1 && propValue <= num2;
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Raw SGTEMPLATE value of the named group, converted to a string.
        /// </summary>
        public string GetStreamGroupTemplate(string groupName)
        {
            var path = string.Format("{0}.{1}.Input.SGTEMPLATE", MAINPATH, groupName);
            return CxsConverter.ValueToString(_case.BatchGet(path, "value"));
        }

        /// <summary>
        /// Uses only the first unit row for the property and maps it through the units provider.
        /// Returns null when there are no rows.
        /// </summary>
        public string GetPropertySIUnits(string propertyEngineName)
        {
            var rows = StreamSummaryWrapper.GetUnitRows(propertyEngineName);
            if (rows != null && rows.Count > 0)
            {
                int index = rows[0];
                return _unitsProvider.GetSIUnits(index);
            }

            return null;
        }
        #endregion
    }
}
