/*
 * Reads parameter results from the Output branch of the application data tree and copies them into
 * input areas of the same tree. GetParameterList supplies parameter names, and GetDataFromADS
 * reads each parameter's per-component rows (component, units, source and element values) into a
 * ParameterDataContainItem. It then files that item into one of three public lists by name:
 * atom-count parameters, functional-group parameters, or all others. The write methods each take
 * such a list: WriteDataToTDependent fills Pure Components records field by field through
 * SmgeHelper, WriteDataToFormula and WriteDataToFunctionalGroup write under Molecular Structure,
 * mostly through batched requests, and CreatNewPureCompParamWindow creates Pure Components records
 * whose names are not yet present. Every read and write goes through the MMViewModel resolved in
 * the constructor, cast to CxvViewModel.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Holds no state besides the view model, the container and the three result lists, so one
    /// instance can read results once and then be handed to each write method in turn.
    /// </summary>
    public class OperationForDialog
    {
        /// <summary>
        /// Receives every parameter whose name is in neither MolecularFormulaList nor
        /// MolecularGroupList; GetDataFromADS only appends here and nothing in this class clears
        /// it, so a second read adds duplicates.
        /// </summary>
        public List<ParameterDataContainItem> needToCopy = new List<ParameterDataContainItem>();
        /// <summary>
        /// Receives parameters whose names appear in MolecularFormulaList.
        /// </summary>
        public List<ParameterDataContainItem> copiedToMolecularFormula = new List<ParameterDataContainItem>();
        /// <summary>
        /// Receives parameters whose names appear in MolecularGroupList.
        /// </summary>
        public List<ParameterDataContainItem> copiedToMolecularGroup = new List<ParameterDataContainItem>();

        private MMViewModel _viewModel;

        /// <summary>
        /// Kept so WriteDataToFormula can resolve a CxsDataProvider when it applies its batch.
        /// </summary>
        private IUnityContainer UnityContainer { get; set; }

        /// <summary>
        /// Names matched exactly by GetDataFromADS to route a parameter into
        /// copiedToMolecularFormula.
        /// </summary>
        public string[] MolecularFormulaList = { "ATOMNO-1", "NOATOM-1" };
        /// <summary>
        /// Names matched exactly by GetDataFromADS to route a parameter into
        /// copiedToMolecularGroup; the same five names are the keys of
        /// dictParameterWithGroupMethod.
        /// </summary>
        public string[] MolecularGroupList = { "UFGRP-1", "UFGRP-2", "UFGRPD-1", "UFGRPL-1", "P78GRP-1" };

        public OperationForDialog(IUnityContainer container)
        {
            this._viewModel = container.Resolve<MMViewModel>();
            this.UnityContainer = container;
        }

        /// <summary>
        /// Returns the child ids of the UTPROP results node as the available parameter names, or an
        /// empty list when the node yields no ids.
        /// </summary>
        public List<string> GetParameterList()
        {
            List<string> parameterList = new List<string>();

            string prArea = "Top.appModelV8.Properties.Parameters.Results.Output.UTPROP";
            string[] parameterIDs = CxsConverter.ValueToStringArray(((CxvViewModel)_viewModel).ExpandDataPathAndGet(prArea, "child_ids"));
            if (parameterIDs != null)
            {
                parameterList = parameterIDs.ToList();
            }

            return parameterList;
        }

        /// <summary>
        /// For each name, builds one item holding a ParameterDataItem per result row and appends it
        /// to one of the three lists. A name whose UTCID node has no child ids is skipped entirely
        /// and lands in no list.
        /// </summary>
        public void GetDataFromADS(List<string> sourcelist)
        {
            foreach (string parameterName in sourcelist)
            {
                ParameterDataContainItem parameterItem = new ParameterDataContainItem();
                parameterItem.parameterName = parameterName;

                string path = "Top.appModelV8.Properties.Parameters.Results.Output.UTCID." + parameterName;
                string[] elementIDs = CxsConverter.ValueToStringArray(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "child_ids"));
                if (elementIDs == null)
                {
                    continue;
                }

                // Rows are addressed by 1-based position (1..count) rather than by the ids just
                // read, so every UT_* node is assumed to number its rows the same way as UTCID.
                for (int i = 1; i <= elementIDs.Length; i++)
                {
                    ParameterDataItem paraItem = new ParameterDataItem();

                    path = "Top.appModelV8.Properties.Parameters.Results.Output.UTCID." + parameterName + "." + i.ToString();
                    paraItem.itemComponent = CxsConverter.ValueToString(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "value"));

                    path = "Top.appModelV8.Properties.Parameters.Results.Output.UT_UNIT." + parameterName + "." + i.ToString();
                    paraItem.itemTemperatureUnits = CxsConverter.ValueToString(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "value"));

                    path = "Top.appModelV8.Properties.Parameters.Results.Output.UT_DB." + parameterName + "." + i.ToString();
                    string tempString = CxsConverter.ValueToString(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "value"));

                    // INPUT and DEFAULT are kept as they are; any other databank name gets a "DB-"
                    // prefix, e.g. "X" becomes "DB-X". WriteDataToTDependent strips this prefix
                    // again.
                    if (tempString != "INPUT" && tempString != "DEFAULT")
                    {
                        paraItem.itemSource = "DB-" + CxsConverter.ValueToString(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "value"));
                    }
                    else
                    {
                        paraItem.itemSource = tempString;
                    }

                    path = "Top.appModelV8.Properties.Parameters.Results.Output.UTUNITROW." + parameterName + "." + i.ToString();
                    paraItem.itemPropertyUnits = CxsConverter.ValueToString(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "value"));
                    
                    path = "Top.appModelV8.Properties.Parameters.Results.Output.UT_VAL." + parameterName + "." + i.ToString();
                    // The element ids arrive as one newline-separated string; each id then
                    // addresses one value, and values are added to itemElement in that order,
                    // empty strings included.
                    string[] elementValuesId = CxsConverter.ValueToString(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "child_ids")).Split('\n');
                    foreach (string id in elementValuesId)
                    {
                        path = "Top.appModelV8.Properties.Parameters.Results.Output.UT_VAL." + parameterName + "." + i.ToString() + "." + id;
                        tempString = CxsConverter.ValueToString(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "value"));
                        paraItem.itemElement.Add(tempString);
                    }
                    parameterItem.ParameterDataItemList.Add(paraItem);
                }

                // Classification happens after all rows are read, so the whole item goes to
                // exactly one list.
                if (MolecularFormulaList.Contains(parameterName))
                {
                    copiedToMolecularFormula.Add(parameterItem);
                }
                else if (MolecularGroupList.Contains(parameterName))
                {
                    copiedToMolecularGroup.Add(parameterItem);
                }
                else
                {
                    needToCopy.Add(parameterItem);
                }
            }
        }

        /// <summary>
        /// Bundles a value with two paths; the constructor only stores the three strings.
        /// </summary>
        public class InsertElementValue
        {
            public string InsertValue { get; set; }
            public string UVALPath { get; set; }
            public string VALPath { get; set; }
            public InsertElementValue(string insertvalue, string uvalpath, string valpath)
            {
                InsertValue = insertvalue;
                UVALPath = uvalpath;
                VALPath = valpath;
            }

        }

        /// <summary>
        /// Copies each parameter's rows into its Pure Components record. Overwrite allows replacing
        /// existing fields; OverwriteUSER only counts together with Overwrite and then also
        /// replaces rows marked USER. Rows whose component is not offered by the record are
        /// ignored, and a parameter with no matching row is reported and its record deleted.
        /// </summary>
        public void WriteDataToTDependent(List<ParameterDataContainItem> ParameterDataList, bool Overwrite, bool OverwriteUSER)
        {
            string pureComponentAreaPath = "Top.appModelV8.Properties.Parameters.Pure Components.";
            // Passed unchanged to every SetPureComponentValue call in this method.
            int IterParamSet = 2;
            bool isOverwriteUSER = Overwrite && OverwriteUSER;

            foreach (ParameterDataContainItem singleParameter in ParameterDataList)
            {
                string parameterNameInPureData = singleParameter.parameterName;
                // Takes the name minus its last two characters, computed before the name mapping
                // below, e.g. "ABC-1" gives row "ABC"; names are assumed to end in a two-character
                // suffix.
                string parameterRow = parameterNameInPureData.Substring(0, parameterNameInPureData.Length - 2);

                if (dictNISTParameter2InputName.ContainsKey(parameterNameInPureData))
                {
                    parameterNameInPureData = dictNISTParameter2InputName[parameterNameInPureData];
                }

                bool isDataEmptyBeforeCopy = true;
                string path = pureComponentAreaPath + parameterNameInPureData + ".Input.VAL1." + parameterRow;
                // The component ids offered under VAL1 of this row decide which result rows can be
                // written; when the node yields nothing, no row matches and the record is deleted
                // further down.
                string[] componentIdsOptions = CxsConverter.ValueToStringArray(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "child_ids_options"));
                if (componentIdsOptions != null)
                {
                    foreach (ParameterDataItem para in singleParameter.ParameterDataItemList)
                    {
                        if (componentIdsOptions.Contains(para.itemComponent))
                        {
                            isDataEmptyBeforeCopy = false;
                            string source = para.itemSource;
                            string dbankValueInPD = null;
                            // Starts at Overwrite and is forced to true below whenever DBUSRC gets
                            // written, which lets the unit labels follow the new source.
                            bool isOverwriteNeeded = Overwrite;
                            if (!string.IsNullOrEmpty(source))
                            {
                                if (source.Equals("INPUT"))
                                {
                                    //if the source is input, skip the row unless the DBANK was USER while overwriting USER data, or the row is empty.
                                    //special case: the thermo model parameter THRSWT and TRNSWT will always be empty.
                                    bool hasToSkip = true;
                                    dbankValueInPD = SmgeHelper.GetPureComponentValue(parameterNameInPureData, "DBANK", parameterRow, para.itemComponent);
                                    if (isOverwriteUSER && !string.IsNullOrEmpty(dbankValueInPD) && dbankValueInPD.Equals("USER"))
                                    {
                                        hasToSkip = false;
                                    }
                                    else if (parameterNameInPureData.StartsWith("THRSWT") || parameterNameInPureData.StartsWith("TRNSWT"))
                                    {
                                        hasToSkip = false;
                                    }
                                    else if (SmgeHelper.CheckRowIsEmpty(parameterNameInPureData, parameterRow, para.itemComponent))
                                    {
                                        hasToSkip = false;
                                    }
                                    if (hasToSkip)
                                    {
                                        continue;
                                    }
                                }

                                // Undoes the "DB-" prefix added in GetDataFromADS, so DBUSRC,
                                // DBANK and the VAL suffix get the plain databank name.
                                if (source.StartsWith("DB-"))
                                {
                                    source = source.Substring(3);
                                }
                                string dbusrc = null;
                                // With Overwrite set, dbusrc stays null, so DBUSRC is always
                                // rewritten; without it, DBUSRC is only filled when currently
                                // empty.
                                if (!Overwrite)
                                {
                                    dbusrc = SmgeHelper.GetPureComponentValue(parameterNameInPureData, "DBUSRC", parameterRow, para.itemComponent);
                                }
                                if (dbusrc == null)
                                {
                                    isOverwriteNeeded = true;
                                    SmgeHelper.SetPureComponentValue(parameterNameInPureData, "DBUSRC", parameterRow, para.itemComponent, source, Overwrite, IterParamSet);
                                }
                            }
                            // Empty unit strings are never written, so existing labels survive
                            // rows that carry none.
                            if (!string.IsNullOrEmpty(para.itemTemperatureUnits))
                            {
                                SmgeHelper.SetPureComponentValue(parameterNameInPureData, "TUNITLABEL2", parameterRow, para.itemComponent, para.itemTemperatureUnits, isOverwriteNeeded, IterParamSet);
                            }
                            if (!string.IsNullOrEmpty(para.itemPropertyUnits))
                            {
                                SmgeHelper.SetPureComponentValue(parameterNameInPureData, "UNITLABEL2", parameterRow, para.itemComponent, para.itemPropertyUnits, isOverwriteNeeded, IterParamSet);
                            }

                            // Each element index can add at most two names (VALi and DBUVALi), so
                            // three times the count is always large enough; unused slots stay
                            // null.
                            string[] existingVALElements = new string[3 * para.itemElement.Count];
                            int existingVALCount = 0;
                            string[] uneditedVALElements = new string[3 * para.itemElement.Count];
                            int uneditedVALCount = 0;
                            // These lists are only built without Overwrite: names whose target
                            // field is empty go to existingVALElements, and names whose stored
                            // number equals the new one go to uneditedVALElements and are skipped
                            // by the write loop.
                            if (!Overwrite)
                            {
                                // At most 12 elements are considered here and in the write loops
                                // below; extra values are ignored.
                                for (int i = 1; i <= Math.Min(para.itemElement.Count, 12); i++)
                                {
                                    if (!string.IsNullOrEmpty(para.itemElement[i - 1]))
                                    {
                                        string valElementName = "VAL" + i.ToString();
                                        string valElementNameDB = "DBUVAL" + i.ToString();
                                        string existingElement = SmgeHelper.GetPureComponentValue(parameterNameInPureData, valElementName, parameterRow, para.itemComponent);
                                        // A null read means the field is empty, so it may be
                                        // filled even without Overwrite.
                                        if (existingElement == null)
                                        {
                                            existingVALElements[existingVALCount++] = valElementName;
                                        }
                                        else if (Convert.ToDouble(existingElement, CultureInfo.InvariantCulture) == Convert.ToDouble(para.itemElement[i - 1], CultureInfo.InvariantCulture))
                                        {
                                            uneditedVALElements[uneditedVALCount++] = valElementName;
                                        }
                                        existingElement = SmgeHelper.GetPureComponentValue(parameterNameInPureData, valElementNameDB, parameterRow, para.itemComponent);
                                        if (existingElement == null)
                                        {
                                            existingVALElements[existingVALCount++] = valElementNameDB;
                                        }
                                        else if (Convert.ToDouble(existingElement, CultureInfo.InvariantCulture) == Convert.ToDouble(para.itemElement[i - 1], CultureInfo.InvariantCulture))
                                        {
                                            uneditedVALElements[uneditedVALCount++] = valElementNameDB;
                                        }
                                    }
                                }
                            }

                            // Only INPUT rows read DBANK earlier; all other rows read it here, and
                            // the value then drives both isCopyingAVALValues and the DBANK update
                            // at the end.
                            if (dbankValueInPD == null)
                            {
                                dbankValueInPD = SmgeHelper.GetPureComponentValue(parameterNameInPureData, "DBANK", parameterRow, para.itemComponent);
                            }

                            //UVAL elements and VAL elements 
                            if (isOverwriteUSER)
                            {
                                // When USER data may be overwritten, UVAL1 to UVALn are cleared
                                // first so INPUT rows can refill them below.
                                for (int i = 1; i <= Math.Min(para.itemElement.Count, 12); i++)
                                {
                                    string uvalElementName = "UVAL" + i.ToString();
                                    SmgeHelper.SetPureComponentValue(parameterNameInPureData, uvalElementName, parameterRow, para.itemComponent, null, true, IterParamSet);
                                }
                            }

                            // VAL fields are written unless the record is marked USER and USER
                            // data may not be overwritten.
                            bool isCopyingAVALValues = isOverwriteUSER || (string.IsNullOrEmpty(dbankValueInPD) || !dbankValueInPD.Equals("USER"));
                            for (int i = 1; i <= Math.Min(para.itemElement.Count, 12); i++)
                            {
                                string valElementNameDB = "DBUVAL" + i.ToString();
                                if (!uneditedVALElements.Contains(valElementNameDB))
                                {
                                    // For a field found empty the write is forced; otherwise the
                                    // Overwrite flag decides, so without Overwrite only empty
                                    // fields change.
                                    bool isEmpty = existingVALElements.Contains(valElementNameDB) ? true : Overwrite;
                                    // DBUVAL is cleared for an empty result value, and also for
                                    // INPUT rows when USER data is being overwritten.
                                    if (string.IsNullOrEmpty(para.itemElement[i - 1]) || (isOverwriteUSER && source.Equals("INPUT")))
                                    {
                                        SmgeHelper.SetPureComponentValue(parameterNameInPureData, valElementNameDB, parameterRow, para.itemComponent,
                                            null, isEmpty, IterParamSet);
                                    }
                                    else
                                    {
                                        SmgeHelper.SetPureComponentValue(parameterNameInPureData, valElementNameDB, parameterRow, para.itemComponent,
                                            para.itemElement[i - 1], isEmpty, IterParamSet);
                                    }
                                }

                                string valElementName = "VAL" + i.ToString();
                                string uvalElementName = "UVAL" + i.ToString();

                                if (isCopyingAVALValues)
                                {
                                    if (!uneditedVALElements.Contains(valElementName))
                                    {
                                        bool isEmpty = existingVALElements.Contains(valElementName) ? true : Overwrite;
                                        if (!string.IsNullOrEmpty(para.itemElement[i - 1]))
                                        {
                                            // INPUT rows under USER overwrite go to UVAL; every
                                            // other value goes to VAL with a padded "USER-" plus
                                            // source suffix, e.g. value "1.5" from source "X"
                                            // becomes "1.5", spaces, then "USER-X".
                                            if (isOverwriteUSER && source.Equals("INPUT"))
                                            {
                                                SmgeHelper.SetPureComponentValue(parameterNameInPureData, uvalElementName, parameterRow, para.itemComponent,
                                                    para.itemElement[i - 1], isEmpty, IterParamSet);
                                            }
                                            else
                                            {
                                                SmgeHelper.SetPureComponentValue(parameterNameInPureData, valElementName, parameterRow, para.itemComponent,
                                                para.itemElement[i - 1] + "                  USER-" + source, isEmpty, IterParamSet);
                                            }
                                        }
                                        else
                                        {
                                            SmgeHelper.SetPureComponentValue(parameterNameInPureData, valElementName, parameterRow, para.itemComponent, null, isEmpty, IterParamSet);
                                        }
                                    }
                                }
                            }
                            //DBANK and VAL
                            if (isOverwriteUSER)
                            {
                                // Under USER overwrite DBANK is only retagged when it already
                                // reads USER: INPUT rows set "USER", other rows set "USER-" plus
                                // the source.
                                if (!string.IsNullOrEmpty(dbankValueInPD) && dbankValueInPD.Equals("USER"))
                                {
                                    if (source.Equals("INPUT"))
                                    {
                                        SmgeHelper.SetPureComponentValue(parameterNameInPureData, "DBANK", parameterRow, para.itemComponent, "USER", true, IterParamSet);
                                    }
                                    else
                                    {
                                        SmgeHelper.SetPureComponentValue(parameterNameInPureData, "DBANK", parameterRow, para.itemComponent, "USER-" + source, true, IterParamSet);
                                    }
                                }
                            }
                            else if (Overwrite && !string.IsNullOrEmpty(dbankValueInPD) && !dbankValueInPD.Equals("USER"))
                            {
                                // With plain Overwrite, only a non-empty DBANK that is not USER is
                                // retagged the same way; an empty DBANK is left alone.
                                if (source.Equals("INPUT"))
                                {
                                    SmgeHelper.SetPureComponentValue(parameterNameInPureData, "DBANK", parameterRow, para.itemComponent, "USER", true, IterParamSet);
                                }
                                else
                                {
                                    SmgeHelper.SetPureComponentValue(parameterNameInPureData, "DBANK", parameterRow, para.itemComponent, "USER-" + source, true, IterParamSet);
                                }
                            }
                        }
                    }
                }

                // True when the record offered no component matching any result row; the user is
                // warned and the record is removed from the Pure Components area.
                if (isDataEmptyBeforeCopy)
                {
                    MMMessageBox.Show(parameterNameInPureData + " " + ApwnResources.CopyParameterResults, ApwnResources.RetrieveParameterResults, MMMessageBoxButton.OK,
                        MMMessageBoxImage.Warning);
                    ((CxvViewModel)_viewModel).InvokeAction(pureComponentAreaPath, "DeleteChild", true, parameterNameInPureData);
                }
            }

            // Runs once after all parameters are written, not once per parameter.
            SmgeHelper.MMLSfixsmg();
        }

        /// <summary>
        /// Writes atom-number and atom-count results into each component's NOATOM table, queuing
        /// every change in one batch that is applied at the end.
        /// </summary>
        public void WriteDataToFormula(List<ParameterDataContainItem> ParameterDataList, bool overwrite)
        {
            // Filled from the first component's NOATOM options and then reused for every later
            // component and parameter.
            string[] AllAtomID = null;
            var batchData = new CxsBatchRequestData();

            foreach (ParameterDataContainItem singleParameter in ParameterDataList)
            {
                // 1-based row counter matching the numbering of the UT_VAL result rows.
                int componentIndex = 0;
                foreach (ParameterDataItem para in singleParameter.ParameterDataItemList)
                {
                    componentIndex++;
                    string path = "Top.appModelV8.Components.Specifications.Input.ANAME1." + para.itemComponent;
                    CxsConverter.ValueToString(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "value"));

                    path = "Top.appModelV8.Properties.Molecular Structure." + para.itemComponent + ".Input.NOATOM";
                    if (AllAtomID == null)
                    {
                        AllAtomID = CxsConverter.ValueToStringArray(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "child_ids_options"));
                    }
                    if (AllAtomID == null)
                    {
                        // Returns before the batch is applied, so any requests queued so far are
                        // not sent.
                        return;
                    }
                    int iter = 0;
                    for (int i = 0; i < para.itemElement.Count; i++)
                    {
                        string valuePath = "Top.appModelV8.Properties.Parameters.Results.Output.UT_VAL.ATOMNO-1." + componentIndex.ToString() + "." + (i + 1).ToString();
                        // The atom number is read from the ATOMNO-1 results of this row, not from
                        // itemElement; only the element count of the current item is used.
                        int? atomValue = CxsConverter.ValueToInt32(((CxvViewModel)_viewModel).ExpandDataPathAndGet(valuePath, "value"));
                        // The atom number is a 1-based index into AllAtomID, e.g. 3 selects
                        // AllAtomID[2]; values outside 1..length are skipped.
                        if (atomValue != null && (int)atomValue <= AllAtomID.Count() && (int)atomValue >= 1) //check atom value
                        {
                            string id = string.Empty;
                            string AtomID = AllAtomID[(int)atomValue - 1];
                            string singleElementPath = "Top.appModelV8.Properties.Molecular Structure." + para.itemComponent + ".Input.NOATOM." + AtomID;
                            string valueInputPath = "Top.appModelV8.Properties.Parameters.Results.Output.UT_VAL.NOATOM-1";
                            string oldAtomID = CxsConverter.ValueToString(((CxvViewModel)_viewModel).ExpandDataPathAndGet(singleElementPath, "id"));
                            int? oldValue = CxsConverter.ValueToInt32(((CxvViewModel)_viewModel).ExpandDataPathAndGet(singleElementPath, "value"));
                            // When child_ids yields no integer, table slots are numbered by iter;
                            // otherwise the slot and the NOATOM-1 value position both come from
                            // that count.
                            int? childCount = CxsConverter.ValueToInt32(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "child_ids"));
                            // Without a count, the first valid atom goes to slot #0 with value
                            // NOATOM-1.k.1, the next to #1 with .2, and so on, where k is
                            // componentIndex.
                            if (childCount == null && iter == 0)
                            {
                                id = "Top.appModelV8.Properties.Molecular Structure." + para.itemComponent + ".Input.NOATOM.#0";
                                valueInputPath = valueInputPath + "." + componentIndex.ToString() + ".1";
                                iter++;
                            }
                            else if (childCount == null && iter != 0)
                            {
                                id = "Top.appModelV8.Properties.Molecular Structure." + para.itemComponent + ".Input.NOATOM.#" + iter;
                                valueInputPath = valueInputPath + "." + componentIndex.ToString() + "." + (iter + 1).ToString();
                                iter++;
                            }
                            else
                            {
                                id = "Top.appModelV8.Properties.Molecular Structure." + para.itemComponent + ".Input.NOATOM.#" + childCount;
                                valueInputPath = valueInputPath + "." + componentIndex.ToString() + "." + childCount.ToString();
                            }
                            int? inputValue = CxsConverter.ValueToInt32(((CxvViewModel)_viewModel).ExpandDataPathAndGet(valueInputPath, "value"));
                            // Overwrite sets both the slot id and the value; otherwise each is
                            // only set when it is currently null.
                            if (overwrite) //overwrite 
                            {
                                batchData.AddRequest(id, "id", null, AtomID);
                                batchData.AddRequest(singleElementPath, "value", null, inputValue);
                            }
                            else 
                            {
                                if (oldAtomID == null) //add new atom
                                {
                                    batchData.AddRequest(id, "id", null, AtomID);
                                }
                                if (oldValue == null) //add initial value
                                {
                                    batchData.AddRequest(singleElementPath, "value", null, inputValue);
                                }
                            }
                        }
                    }
                }
            }
            // The provider is resolved only when there is something to send.
            if (batchData.RequestsCount > 0)
            {
                var provider = UnityContainer.Resolve<CxsDataProvider>();
                provider.BatchSet(batchData);
            }
        }

        /// <summary>
        /// Returns the distinct element symbols found in str, checking each position for a
        /// two-character symbol before a one-character one and stopping at the first '-'. Matching
        /// against list uses the upper-case form, but the output keeps the case from str.
        /// </summary>
        public List<string> AtomTypeList(string str, List<string> list)
        {
            List<string> atomTypeListOut = new List<string>();
            for (int i = 0; i < str.Length; i++)
            {
                string temp;
                // At the last character only a one-character token is possible.
                if (i < str.Length - 1)
                {
                    temp = str.Substring(i, 2);
                }
                else
                {
                    temp = str.Substring(i, 1);
                }
                // For example, with list holding "CL" and str "Cl2", "Cl" matches and is added as
                // "Cl"; with list holding "C" and "H" but not "CH", str "CH4" yields "C" then "H".
                if (list.Contains(temp.ToUpper()))
                {
                    if (!atomTypeListOut.Contains(temp))
                    {
                        atomTypeListOut.Add(temp);
                    }
                    // Together with the loop's own increment this skips both characters of the
                    // matched symbol.
                    i = i + 1;
                }
                else
                {
                    string temp1 = str.Substring(i, 1);
                    // A '-' is only checked when no two-character symbol starts at this position,
                    // and it ends the whole scan.
                    if (temp1.Contains('-'))
                    {
                        break;
                    }
                    else if (list.Contains(temp1.ToUpper()))
                    {
                        if (!atomTypeListOut.Contains(temp1))
                        {
                            atomTypeListOut.Add(temp1);
                        }
                    }
                }
            }
            return atomTypeListOut;
        }

        /// <summary>
        /// Maps each functional-group result parameter to the group model id used as a child under
        /// NOCCUR in WriteDataToFunctionalGroup.
        /// </summary>
        public static Dictionary<string, string> dictParameterWithGroupMethod = new Dictionary<string, string>
        {
            { "UFGRP-1", "UNIFAC" },
            { "UFGRP-2", "UNIFAC"},
            { "UFGRPD-1", "UNIF-DMD" },
            { "UFGRPL-1", "UNIF-LBY"},
            { "P78GRP-1", "PPR78"}
        };

        /// <summary>
        /// Maps result parameter names to the Pure Components record names used in
        /// WriteDataToTDependent and CreatNewPureCompParamWindow; names not listed are used
        /// unchanged.
        /// </summary>
        public static Dictionary<string, string> dictNISTParameter2InputName = new Dictionary<string, string>
        {
            { "CPIALEE-1", "CPIALE-1" },
            { "CPITMLPO-1", "CPITML-1"},
            { "CPLTDECS-1", "CPLTDE-1" },
            { "CPLTMLPO-1", "CPLTML-1" },
            { "CPSTMLPO-1", "CPSTML-1" },
            { "DHVLTDEW-1", "DHVLTD-1" },
            { "DNLCOSTD-1", "DNLCOS-1" },
            { "DNLEXSAT-1", "DNLEXS-1" },
            { "DNLRACK-1", "DNLRAC-1" },
            { "DNLTMLPO-1", "DNLTML-1" },
            { "DNSTMLPO-1", "DNSTML-1" },
            { "KLPPDS8-1", "KLPPDS-1" },
            { "KLTMLPO-1", "KLTMLP-1" },
            { "KVTMLPO-1", "KVTMLP-1" },
            { "MULPPDS9-1", "MULPPD-1" },
            { "MUVTMLPO-1", "MUVTML-1" },
            { "PLTDEPOL-1", "PLTDEP-1" },
            { "PSTDEPOL-1", "PSTDEP-1" },
            { "PSTMLPOL-1", "PSTMLP-1" },
            { "SIGISTE-1", "SIGIST-1" },
            { "SIGPDS14-1", "SIGP14-1" },
            { "SIGTDEW-1", "SIGTDE-1" },
            { "WAGNER25-1", "WAGN25-1" }
        };

        /// <summary>
        /// For each parameter that has a group model, writes (group id, count) pairs into every row
        /// component's NOCCUR table; parameters without a model are skipped.
        /// </summary>
        public void WriteDataToFunctionalGroup(List<ParameterDataContainItem> ParameterDataList)
        {
            string prArea = "Top.appModelV8.Properties.Molecular Structure.";

            foreach (ParameterDataContainItem singleParameter in ParameterDataList)
            {
                string parameterName = singleParameter.parameterName;
                // Each group parameter gets its own batch, applied once all of its components are
                // queued.
                if (dictParameterWithGroupMethod.Keys.Contains(parameterName))
                {
                    string groupModelMethod = dictParameterWithGroupMethod[parameterName];

                    //in Pro/II, the parameter saving functional group is not for specific component. But here, the parameter saving functional group
                    //is for each component. All the components should share the same groups.

                    string[] allGroupIDsForComponent = null;

                    var batchData = new CxsBatchRequestData();

                    foreach (ParameterDataItem para in singleParameter.ParameterDataItemList)
                    {
                        string componentID = para.itemComponent;
                        string pathForComponent = prArea + componentID;

                        //create the group table for each component according to the group model.
                        string path = pathForComponent + ".Input.NOCCUR";
                        string[] allGroupModelMethodIDs = CxsConverter.ValueToStringArray(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "child_ids"));
                        // When the component has no table for this model yet, it is created at
                        // once, outside the batch: a model entry at the next index, then an "All"
                        // child at #0, so the options read below can find it.
                        if (allGroupModelMethodIDs == null || !allGroupModelMethodIDs.Contains(groupModelMethod))
                        {
                            path = pathForComponent + ".Input.NOCCUR.#" + (allGroupModelMethodIDs == null ? "0" : allGroupModelMethodIDs.Count().ToString());
                            ((CxvViewModel)_viewModel).ExpandDataPathAndSet(path, "id", null, groupModelMethod);

                            path = pathForComponent + ".Input.NOCCUR." + groupModelMethod + ".#0";
                            ((CxvViewModel)_viewModel).ExpandDataPathAndSet(path, "id", null, "All");
                        }

                        path = pathForComponent + ".Input.NOCCUR." + groupModelMethod + ".All";
                        // Read only for the first component and then reused for the others,
                        // matching the comment above that all components share the same groups.
                        if (allGroupIDsForComponent == null)
                        {
                            allGroupIDsForComponent = CxsConverter.ValueToStringArray(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "child_ids_options"));
                        }
                        var iter = 0;

                        // itemElement holds alternating group ids and counts, e.g.
                        // ["A","2","B","1"] gives A=2 and B=1; an unpaired last element is
                        // ignored.
                        for (int i = 0; i < para.itemElement.Count - 1; i += 2)
                        {
                            var id = para.itemElement[i];
                            //only import it only when the given group ID exists in U/T Group table.
                            if (!string.IsNullOrEmpty(id) && allGroupIDsForComponent != null && allGroupIDsForComponent.Contains(id))
                            {
                                var value = para.itemElement[i + 1];
                                // iter advances only for accepted groups, so accepted entries fill
                                // slots #0, #1, ... with no gaps.
                                path = pathForComponent + ".Input.NOCCUR." + groupModelMethod + ".All.#" + iter;
                                string groupID = pathForComponent + ".Input.NOCCUR." + groupModelMethod + ".All." + id;
                                batchData.AddRequest(path, "id", null, id);
                                batchData.AddRequest(groupID, "value", null, value);
                                iter++;
                            }
                        }
                    }

                    // The data cache is refreshed after each group parameter even when nothing was
                    // queued.
                    if (batchData.RequestsCount > 0)
                    {
                        ((CxvViewModel)_viewModel).ResolvedCxsProvider.BatchSet(batchData);
                    }
                    ((CxvViewModel)_viewModel).ResolvedCxsProvider.UpdateDataCache();
                }
            }
            return;
        }

        /// <summary>
        /// Creates a Pure Components record for each parameter whose name is not already a child of
        /// that area, using the mapped record name when one exists.
        /// </summary>
        public void CreatNewPureCompParamWindow(List<ParameterDataContainItem> ParameterDataList)
        {
            List<string> NeedToCreatList = new List<string>();
            string path = "Top.appModelV8.Properties.Parameters.Pure Components";
            string[] componentParameteres = CxsConverter.ValueToStringArray(((CxvViewModel)_viewModel).ExpandDataPathAndGet(path, "child_ids"));
            foreach (ParameterDataContainItem singleParameter in ParameterDataList)
            {
                // Presence is checked with the result name as read, while creation below uses the
                // mapped name.
                if (componentParameteres == null || !componentParameteres.Contains(singleParameter.parameterName))
                {
                    NeedToCreatList.Add(singleParameter.parameterName);
                }
            }
            // One string is passed by reference to every create call in the loop.
            string strgen = null;
            foreach (string singleParameter in NeedToCreatList)
            {
                string parameterNameInPureData = singleParameter;
                if (dictNISTParameter2InputName.ContainsKey(singleParameter))
                {
                    parameterNameInPureData = dictNISTParameter2InputName[singleParameter];
                }
                SmgeHelper.SMCreateRecordM(1, parameterNameInPureData, ref strgen);
            }
        }
    }
}
