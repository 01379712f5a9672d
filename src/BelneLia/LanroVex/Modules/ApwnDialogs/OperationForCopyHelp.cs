/*
 * Copies scalar property data between two areas of a view-model data tree that are addressed by
 * dotted path strings. GetParameterList and GetScalarData read names, units, types, per-component
 * values and data-bank sources from the Results.Output tables, and GetScalarData builds
 * ScalarDataItem objects in the public scalarData list. SetScalarData writes a list of such items
 * into the Pure Components REVIEW-1 input grid through SmgeHelper: it first prunes rows with no
 * values, then creates missing rows and elements and applies the overwrite flags. It brackets
 * those writes with SuspendMessageBox, passing 1 or 2 at the start and 0 at the end.
 * CreatNewScalarForm adds a named record under Pure Components when that name is absent.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.MMControls;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;
using System.Windows;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Keeps the view model and container resolved at construction. Every read and write goes
    /// through path strings on the view model or through static SmgeHelper calls.
    /// </summary>
    public class OperationForCopyHelp
    {
        private MMViewModel _viewModel;
        private IUnityContainer UnityContainer { get; set; }
        /// <summary>
        /// Filled by GetScalarData, which only appends and never clears it, so repeated calls
        /// accumulate items, including repeats for the same parameter.
        /// </summary>
        public List<ScalarDataItem> scalarData = new List<ScalarDataItem>();
        public bool? _isOverWrite = false;

        public OperationForCopyHelp(IUnityContainer container)
        {
            // The view model is resolved once here and shared by every method. The container is
            // kept so RemoveEmptyRows can resolve CxsDataProvider.
            this._viewModel = container.Resolve<MMViewModel>();
            this.UnityContainer = container;
        }

        public List<string> GetParameterList()
        {
            List<string> parameterList = new List<string>();
            string ParameterListPath = "Top.appModelV8.Properties.Parameters.Results.Output.USPROP";
            // child_ids is used only for its count. Names are then read from children numbered 1
            // through N, so three ids lead to reads of USPROP.1, USPROP.2 and USPROP.3. A null
            // result gives an empty list.
            string[] propertyParameterList = CxsConverter.ValueToStringArray(_viewModel.ExpandDataPathAndGet(ParameterListPath, "child_ids"));
            if (propertyParameterList != null)
            {
                for (int i = 1; i < propertyParameterList.Length + 1; i++)
                {
                    string propertyName = CxsConverter.ValueToString(_viewModel.ExpandDataPathAndGet(ParameterListPath + "." + i, "value"));
                    // Children whose value reads as null are skipped, so the list can be shorter
                    // than the id count.
                    if (propertyName != null)
                    {
                        parameterList.Add(propertyName);
                    }
                }
            }
            return parameterList;
        }

        /// <summary>
        /// Keys of needDicList are USPROP child numbers and values are the expected names. An entry
        /// yields an item only when the name stored at that number matches case-insensitively. For
        /// example, {3: "TC"} adds an item only if USPROP.3 holds "TC" or "tc"; a mismatched pair
        /// is skipped without notice.
        /// </summary>
        public void GetScalarData(Dictionary<int, string> needDicList)
        {
            string lineUps = "Top.appModelV8.Properties.Parameters.Results.Output.US_VAL.#0";
            // The line-up ids under child #0 of US_VAL act as the component keys for every
            // parameter, so each item gets the same key set. When they are absent, nothing is
            // added.
            string[] lineUpIds = CxsConverter.ValueToStringArray(_viewModel.ExpandDataPathAndGet(lineUps, "child_ids"));
            if (lineUpIds == null)
            {
                return;
            }
            string pathBasic = "Top.appModelV8.Properties.Parameters.Results.Output.";
            string propertyPath = pathBasic + "USPROP.";
            string unitlabelPath = pathBasic + "US_UNIT.";
            string typePath = pathBasic + "TYPE6.";
            string dbustPath = pathBasic + "US_VAL.";
            string dbPath = pathBasic + "US_DB.";
            if (CxsConverter.ValueToStringArray(_viewModel.ExpandDataPathAndGet(propertyPath, "child_ids")) == null)
            {
                return;
            }
            foreach (var needDic in needDicList)
            {
                string tempValue = CxsConverter.ValueToString(_viewModel.ExpandDataPathAndGet(propertyPath + needDic.Key, "value"));
                if (needDic.Value.ToString().Equals(tempValue, StringComparison.InvariantCultureIgnoreCase))
                {
                    string unitlabel = CxsConverter.ValueToString(_viewModel.ExpandDataPathAndGet(unitlabelPath + needDic.Key, "value"));
                    string type6 = CxsConverter.ValueToString(_viewModel.ExpandDataPathAndGet(typePath + needDic.Key, "value"));
                    Dictionary<string, string> dicComponent = new Dictionary<string, string>();
                    Dictionary<string, string> dicDBBank = new Dictionary<string, string>();

                    // For parameter 3 and line-up "A", the values come from US_VAL.3.A and
                    // US_DB.3.A. Both dictionaries get identical keys, which SetScalarData relies
                    // on when it indexes DicDBBank by component key. Add would throw if a line-up
                    // id repeated.
                    foreach (var lineUp in lineUpIds)
                    {
                        string dbust = CxsConverter.ValueToString(_viewModel.ExpandDataPathAndGet(dbustPath + needDic.Key + "." + lineUp, "value"));
                        dicComponent.Add(lineUp, dbust);
                        string db = CxsConverter.ValueToString(_viewModel.ExpandDataPathAndGet(dbPath + needDic.Key + "." + lineUp, "value"));
                        dicDBBank.Add(lineUp, db);
                    }
                    ScalarDataItem scalarForm = new ScalarDataItem(tempValue, unitlabel, type6, dicComponent);

                    scalarForm.DicDBBank = dicDBBank;
                    scalarData.Add(scalarForm);
                }
            }
        }
        /// <summary>
        /// Walks the list from last to first and tests only entries starting with "#". An entry
        /// counts as empty when it has no children or when every VALUE cell, read with element
        /// numbers 1 to N, is null or empty. Empty entries are deleted from the grid and from the
        /// list, so the caller's list keeps matching the grid's row positions. A null list is left
        /// as is.
        /// </summary>
        private void RemoveEmptyRows(string unitlabel, string setValue, ref List<string> existingParameterList)
        {
            if (existingParameterList == null) return;
            int count = existingParameterList.Count;
            object[] deletePosition = new object[1];
            deletePosition[0] = null;
            bool deletedFlag = false, hasvalueFlag;
            CxsDataProvider cxsDataProvider = UnityContainer.Resolve<CxsDataProvider>();
            for (int i = count - 1; i >= 0; i--)
            {
                string tmp = existingParameterList.ElementAt(i);
                if (!String.IsNullOrEmpty(tmp) && tmp.StartsWith("#"))
                {
                    // The child count comes from the setValue grid, which the caller passes as the
                    // VALUE path.
                    int? elementnum = CxsConverter.ValueToInt32(_viewModel.ExpandDataPathAndGet(setValue + "." + tmp, "child_count"));
                    hasvalueFlag = false;
                    if (elementnum != null && elementnum > 0)
                    {
                        for (int j = 0; j < elementnum; j++)
                        {
                            // Row index i and the 1-based element j+1 address the cell. The first
                            // non-empty value ends the scan for that row.
                            if (!string.IsNullOrEmpty(SmgeHelper.GetScalarValue("VALUE", tmp, "ABC", i, j + 1, 0, 2)))
                            {
                                hasvalueFlag = true;
                                break;
                            }
                        }
                    }
                    if (hasvalueFlag == false)
                    {
                        deletedFlag = true;
                        // Since the loop runs downward, deleting this row does not shift the
                        // rows still to be visited. Each empty row is passed to DeleteChild.
                        deletePosition[0] = i;
                        _viewModel.InvokeAction(unitlabel, "DeleteChild", true, deletePosition);
                        existingParameterList.RemoveAt(i);
                    }
                }
            }
            if (deletedFlag)
            {
                // The cached data is purged after the deletes so later path reads see the changed
                // grid rather than stale values.
                cxsDataProvider.PurgeDataCache();
            }
        }

        /// <summary>
        /// Overwrite decides whether existing rows get SETNO and values replaced (updateFlag 1) or
        /// filled only where empty (updateFlag 0). OverwriteUSER, together with Overwrite, clears
        /// UVALUE and forces the VALUE write. isAutoToDoCopy suppresses the warning for names the
        /// unit-label grid does not offer.
        /// </summary>
        public void SetScalarData(List<ScalarDataItem> scalarList, bool Overwrite, bool OverwriteUSER, bool isAutoToDoCopy = false)
        {
            string prePath = "Top.appModelV8.Properties.Parameters.Pure Components.REVIEW-1.Input.";
            string unitlabelGridPath = $"{prePath}UNITLABEL";
            string[] unitlabelList = CxsConverter.ValueToStringArray(_viewModel.ExpandDataPathAndGet(unitlabelGridPath, "child_ids_options"));
            // This return comes before SuspendMessageBox, so nothing needs to be reset.
            if (unitlabelList == null)
            {
                return;
            }

            if (Overwrite)
            {
                SmgeHelper.SuspendMessageBox(1);
            }
            else
            {
                SmgeHelper.SuspendMessageBox(2);
            }
            string valueGridPath = $"{prePath}VALUE";
            string setValue = $"{prePath}SETNO";
            string[] dicStrComponents = null;
            // Both component arrays are fetched lazily on first need. They are reset for each
            // scalar item, so every item uses its own row's lists.
            string[] dicArrayComponent = null;
            int setno, type;
            int updateFlag;
            bool hasValues, updatedFlag;
            int attribute, element;
            List<string> presentParameterList = null;
            // Existing rows come from the SETNO child ids. A name's position in this list becomes
            // the setno row index for every write on that row.
            var presentParameterCh = CxsConverter.ValueToStringCollection(_viewModel.ExpandDataPathAndGet(setValue, "child_ids"));
            if (presentParameterCh != null)
            {
                presentParameterList = new List<string>(presentParameterCh);
            }
            // Pruning comes before the item loop so that the IndexOf positions below still match
            // grid rows after deletions.
            RemoveEmptyRows(unitlabelGridPath, valueGridPath, ref presentParameterList);
            for (int i = 0; i < scalarList.Count; i++)
            {
                // attribute 1 marks the first write to a newly created row or element. Each
                // SetScalarValue that receives it is followed by a reset to 0, so later writes on
                // that row pass 0. type is 2 for every call here.
                attribute = 0;
                element = 0;
                type = 2;
                dicStrComponents = null;
                dicArrayComponent = null;
                var nameforrow = scalarList[i].Parameter;
                if (presentParameterList == null || (!presentParameterList.Contains(nameforrow)))
                {
                    hasValues = false;
                    attribute = 1;
                    element = 1;
                    if (unitlabelList.Contains(nameforrow))
                    { //create record
                        if (presentParameterList == null)
                        { //create one record
                            presentParameterList = new List<string>();
                            presentParameterList.Add(nameforrow);
                            setno = 0;
                        }
                        else//create multiple record
                        {
                            presentParameterList.Add(nameforrow);
                            // The name was absent before, so IndexOf returns the new last index.
                            // For example, with two existing rows setno is 2.
                            setno = presentParameterList.IndexOf(nameforrow);
                        }
                        //Find and match UNITLIST

                        string unitListPath = unitlabelGridPath + ".#" + setno;
                        // A new row's unit options are read by "#" position. The unit is written
                        // only on a case-insensitive match; otherwise attribute stays 1 and is
                        // passed on to the SETNO write.
                        string[] unitListById = CxsConverter.ValueToStringArray(_viewModel.ExpandDataPathAndGet(unitListPath, "option_list"));
                        updateFlag = 1;
                        if (unitListById != null)
                        {
                            string tempUnitLabel = unitListById.FirstOrDefault(p => p.Equals(scalarList[i].Units, StringComparison.InvariantCultureIgnoreCase));
                            if (tempUnitLabel != null)
                            {
                                SmgeHelper.SetScalarValue("UNITLABEL", nameforrow, null, tempUnitLabel, setno, 0, 1, attribute, type);
                                attribute = 0;
                            }
                        }
                    }
                    else
                    {
                        if (!isAutoToDoCopy)
                        {
                            MMMessageBox.Show(nameforrow + " " + ApwnResources.CopyPureScalarDialog_InvalidValueWaring, _viewModel.GetProductName(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                        }
                        // A name outside unitlabelList gets no row, and processing moves on to the
                        // next item.
                        continue;
                    }
                }
                else//exist name, rewrite 
                {
                    hasValues = true;
                    setno = presentParameterList.IndexOf(nameforrow);
                    // Without Overwrite, an existing row's SETNO write and its non-INPUT value
                    // writes become conditional.
                    updateFlag = Overwrite == true ? 1 : 0;

                    //judge unit label weather is same or not
                    string tempPath = unitlabelGridPath + "." + nameforrow;
                    // For an existing row, the unit options are read by name rather than by "#"
                    // position.
                    string[] unitListById = CxsConverter.ValueToStringArray(_viewModel.ExpandDataPathAndGet(tempPath, "option_list"));
                    string tempLabel = SmgeHelper.GetScalarValue("UNITLABEL", nameforrow, null, setno, 0, 0, type);
                    if (!(tempLabel != null && tempLabel.Equals(scalarList[i].Units, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        string tempUnitLabel = unitListById?.FirstOrDefault(p => p.Equals(scalarList[i].Units, StringComparison.InvariantCultureIgnoreCase));
                        // When the current label differs, it is replaced by the matching option.
                        // If no option matches but a label was set, it is written as null. When
                        // both are empty, nothing is written.
                        if (!String.IsNullOrEmpty(tempUnitLabel) || !String.IsNullOrEmpty(tempLabel))
                        {
                            SmgeHelper.SetScalarValue("UNITLABEL", nameforrow, null, tempUnitLabel, setno, 0, 1, attribute, type);
                            attribute = 0;
                        }
                    }
                }
                // SETNO gets updateFlag, so for an existing row without Overwrite it is passed 0.
                SmgeHelper.SetScalarValue("SETNO", nameforrow, null, scalarList[i].Dataset, setno, 0, updateFlag, attribute, type);
                attribute = 0;
                foreach (var kv in scalarList[i].DicComponent)
                {
                    // On a new row, components with empty values are skipped. On an existing row,
                    // every component is visited so that UVALUE can still be cleared.
                    if (!String.IsNullOrEmpty(kv.Value) || hasValues)
                    {
                        updatedFlag = true;
                        if (dicStrComponents == null)
                        {
                            dicStrComponents = CxsConverter.ValueToStringArray(_viewModel.ExpandDataPathAndGet(valueGridPath + "." + nameforrow, "child_ids_options"));
                        }
                        // Without component options, no component of this item is written. The
                        // break leaves only the component loop.
                        if (dicStrComponents == null) break;
                        if (dicStrComponents.Contains(kv.Key))
                        {
                            // The row's present elements are fetched lazily. A component with an
                            // empty value never triggers that fetch and is skipped.
                            if (dicArrayComponent == null)
                            {
                                if (String.IsNullOrEmpty(kv.Value))
                                {
                                    continue;
                                }
                                dicArrayComponent = CxsConverter.ValueToStringArray(_viewModel.ExpandDataPathAndGet(valueGridPath + "." + nameforrow, "child_ids"));
                                if (dicArrayComponent == null)
                                {
                                    // A row with no elements yet starts its list with this key,
                                    // and updatedFlag false marks the element as new.
                                    dicArrayComponent = new string[1];
                                    dicArrayComponent[0] = kv.Key;
                                    updatedFlag = false;
                                }
                            }
                            element = Array.IndexOf(dicArrayComponent, kv.Key);
                            // A key that is not yet an element is appended when it has a value.
                            // For example, elements ["A","B"] and key "C" grow the array to three
                            // entries, giving index 2, which becomes 3 after the increment.
                            if (element == -1)
                            {
                                if (string.IsNullOrEmpty(kv.Value))
                                {
                                    continue;
                                }
                                Array.Resize<string>(ref dicArrayComponent, dicArrayComponent.Length + 1);
                                dicArrayComponent[dicArrayComponent.Length - 1] = kv.Key;
                                element = dicArrayComponent.Length - 1;
                                updatedFlag = false;
                            }
                            // SmgeHelper takes element numbers that are 1-based.
                            element++;
                            if (hasValues == false || updatedFlag == false)
                            {
                                attribute = 1;
                            }
                            else
                            {
                                attribute = 0;
                            }
                            // UVALUE is written with a null value only when both overwrite flags
                            // are set.
                            if (Overwrite == true && OverwriteUSER == true)
                            {
                                SmgeHelper.SetScalarValue("UVALUE", nameforrow, kv.Key, null, setno, element, 1, attribute, type);
                                attribute = 0;
                            }
                            if (!string.IsNullOrEmpty(kv.Value))
                            {
                                // DicDBBank is indexed directly, so a key missing there would
                                // throw KeyNotFoundException. GetScalarData fills it with the same
                                // keys as DicComponent.
                                if (scalarList[i].DicDBBank[kv.Key] != "INPUT")
                                {
                                    // A non-INPUT source is written when updateFlag is 1 (a new
                                    // row, or Overwrite) or when the stored DBUVALUE is still
                                    // empty.
                                    if (updateFlag != 0 || string.IsNullOrEmpty(SmgeHelper.GetScalarValue("DBUVALUE", nameforrow, kv.Key, setno, element, attribute, type)))
                                    {
                                        SmgeHelper.SetScalarValue("DBUVALUE", nameforrow, kv.Key, kv.Value, setno, element, 1, attribute, type);
                                        attribute = 0;
                                        if (scalarList[i].DicDBBank.ContainsKey(kv.Key))
                                        {
                                            SmgeHelper.SetScalarValue("DBUSRC", nameforrow, kv.Key, scalarList[i].DicDBBank[kv.Key], setno, element, 1, attribute, type);
                                            attribute = 0;
                                        }
                                        if (Overwrite == true && OverwriteUSER == true || string.IsNullOrEmpty(SmgeHelper.GetScalarValue("UVALUE", nameforrow, kv.Key, setno, element, attribute, type)))
                                        {
                                            // For value "1.2" and source "X", VALUE becomes "1.2"
                                            // followed by the fixed run of spaces and then
                                            // "USER-X".
                                            string tempValue = kv.Value + "                  USER-" + scalarList[i].DicDBBank[kv.Key];
                                            SmgeHelper.SetScalarValue("VALUE", nameforrow, kv.Key, tempValue, setno, element, 1, attribute, type);
                                            attribute = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    // An INPUT-sourced value goes straight to VALUE when
                                    // updateFlag is 1, and to DBUVALUE otherwise.
                                    if (updateFlag == 1)
                                    {
                                        SmgeHelper.SetScalarValue("VALUE", nameforrow, kv.Key, kv.Value, setno, element, 1, attribute, type);
                                        attribute = 0;
                                    }
                                    else
                                    {
                                        SmgeHelper.SetScalarValue("DBUVALUE", nameforrow, kv.Key, kv.Value, setno, element, 1, attribute, type);
                                        attribute = 0;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            // MMLSfixsmg runs once after all items, and then message boxes are re-enabled with 0.
            SmgeHelper.MMLSfixsmg();
            SmgeHelper.SuspendMessageBox(0);
        }
        /// <summary>
        /// Does nothing when the name is already a child id of Pure Components. When that list
        /// cannot be read, it first reads the report parameter chosen by RUN_CLASS ("ADA" picks
        /// ADA-Report PARAMS, anything else Property-Report PARPLUS), writes the same value back,
        /// and then creates the record. Otherwise it creates the record directly.
        /// </summary>
        public void CreatNewScalarForm(string name)
        {
            string presentGridPath = "Top.appModelV8.Properties.Parameters.Pure Components";
            string[] presentGridById = CxsConverter.ValueToStringArray(_viewModel.ExpandDataPathAndGet(presentGridPath, "child_ids"));
            object obj;
            string ID = null;

            //if exist name ,then return
            if (presentGridById != null && presentGridById.Contains(name))
            {
                return;
            }
            //create new scalar record
            if (presentGridById == null)
            {
                String type = string.Empty;
                if (CxsConverter.ValueToString(_viewModel.ExpandDataPathAndGet("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value")) == "ADA")
                {
                    type = "Top.appModelV8.Setup.ReportOptions.ADA-Report.Input.PARAMS";
                }
                else
                {
                    type = "Top.appModelV8.Setup.ReportOptions.Property-Report.Input.PARPLUS";
                }
                obj = _viewModel.ExpandDataPathAndGet(type, "value");
                _viewModel.ExpandDataPathAndSet(type, "value", obj);

                // The record is created with the name and a null ID passed by ref. ID is not read
                // afterwards.
                SmgeHelper.SMCreateRecordM(0, name, ref ID);
                return;
            }
            SmgeHelper.SMCreateRecordM(0, name, ref ID);
        }
    }
}
