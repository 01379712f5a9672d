using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.EquipmentAnalysis.PSVControlLibrary;
using BelneLia.EquipmentAnalysis.UserInterface;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for DisconnectedPSVSizingObjects.xaml
    /// </summary>
    public partial class DisconnectedPSVSizingObjects : Window
    {
        private readonly IUnityContainer _container;
        /// <summary>
        /// Keyed by the display name built in the constructor; the value is the caller's original
        /// path, which is what GetCxsPath and PSVsToBeDeleted receive.
        /// </summary>
        private readonly Dictionary<string, string> _dicPSVNameToPath = new Dictionary<string, string>();
        /// <summary>
        /// Filled by the delete buttons and read by the caller after the dialog closes; keys are
        /// display names, values are the caller's original paths.
        /// </summary>
        private readonly Dictionary<string, string> _PSVsToBeDeleted = new Dictionary<string, string>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="dicPSVNameToPath"/> is null</exception>
        /// <exception cref="ArgumentNullException">if <paramref name="container"/> is null</exception>
        public DisconnectedPSVSizingObjects(Dictionary<string, string> dicPSVNameToPath,IUnityContainer container)
        {
            if (dicPSVNameToPath == null)
            {
                throw new ArgumentNullException("dicPSVNameToPath");
            }
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            InitializeComponent();

            _container = container;

            // Each incoming value is turned into a short display name. For example
            // "Data!Blocks!B1!Data!PSValve!PSV1" becomes "B1.PSV1", and "Data!PSValve!PSV1"
            // becomes "PSV1".
            foreach (var pair in dicPSVNameToPath)
            {
                string key = pair.Value;
				if (key.StartsWith("Data!Blocks!"))
				{
					// 12 is the length of "Data!Blocks!", so the hierarchy name is kept and the
					// prefix dropped.
					key = key.Substring(12);
				}
				// Nested separators must be replaced before the top-level "Data!PSValve!" prefix
				// is stripped; the nested form contains the top-level one as a substring.
				key = key.Replace("!Data!PSValve!", ".");
				key = key.Replace("Data!PSValve!", "");
				key = key.Replace("!Data!Blocks!", ".");
                // Two paths that reduce to the same display name overwrite each other, so only the
                // last one is listed.
                _dicPSVNameToPath[key] = pair.Value;
            }
            
			// Listed in ordinal-independent sorted order so the user sees a stable list.
			foreach (var psvname in _dicPSVNameToPath.Keys.OrderBy(p=>p))
            {
                lstBoxPSVBlocks.Items.Add(psvname);    
            }

        }

        /// <summary>
        /// PSVs to be delete. Key is the PSV name. Value is the PSV cxs path.
        /// </summary>
        public Dictionary<string, string> PSVsToBeDeleted
        {
            get { return _PSVsToBeDeleted; }
        }

        /// <summary>
        /// When the dialog is closing, set the DialogResult based on whether the PSV list is empty or not.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The dialog reports success only once every PSV has been reconnected or marked for
            // deletion; closing with items left returns false.
            DialogResult = !lstBoxPSVBlocks.HasItems;
            base.OnClosing(e);
        }

        /// <summary>
        /// Open find stream dialog
        /// </summary>
        private void btnSelectStream_Click(object sender, RoutedEventArgs e)
        {
            var selectedPsvName = lstBoxPSVBlocks.SelectedItem as string;
            if (string.IsNullOrEmpty(selectedPsvName)) return;
            // Only material streams, across all hierarchies, are offered as the new inlet.
            var dlg = new PFSFindPSVAvailableObjectsDialog(MMPFSHelper.GetAllHierarchiesStreamList("Material", true)) {Owner = this};
            dlg.ShowDialog();
            // A cancelled find dialog leaves SelectedStreamPath empty, and the PSV stays in the
            // list.
            if (!string.IsNullOrEmpty(dlg.SelectedStreamPath) && _dicPSVNameToPath.ContainsKey(selectedPsvName))
            {
                string psvPath = GetCxsPath(_dicPSVNameToPath[selectedPsvName]);
                var cxsCase = _container.Resolve<CxsCase>();
                // Removed from the list only when the reconnection succeeded, so a failed one
                // keeps the PSV listed and the dialog does not report success.
                if (ReConnectToNewStream(cxsCase, psvPath, dlg.SelectedStreamPath))
                {
                    lstBoxPSVBlocks.Items.Remove(selectedPsvName);
                }
            }
        }

        /// <summary>
        /// Delete selected PSV
        /// </summary>
        private void btnDeletePSV_Click(object sender, RoutedEventArgs e)
        {
            var selectedPsvName = lstBoxPSVBlocks.SelectedItem as string;
            if (string.IsNullOrEmpty(selectedPsvName)) return;
            if (_dicPSVNameToPath.ContainsKey(selectedPsvName))
            {
                // Add throws on a duplicate key, but the name is removed from the list right
                // after, so it cannot be selected and added twice.
                _PSVsToBeDeleted.Add(selectedPsvName, _dicPSVNameToPath[selectedPsvName]);
                lstBoxPSVBlocks.Items.Remove(selectedPsvName);
            }
        }

        /// <summary>
        /// Delete all PSV objects in the list
        /// </summary>
        private void btnDeleteAll_Click(object sender, RoutedEventArgs e)
        {
            // Items is read whole before Clear, so the collection is not modified while it is
            // enumerated.
            foreach (var item in lstBoxPSVBlocks.Items)
            {
                var psvName = item as string;
                if (!string.IsNullOrEmpty(psvName) && _dicPSVNameToPath.ContainsKey(psvName))
                {
                    _PSVsToBeDeleted.Add(psvName, _dicPSVNameToPath[psvName]);
                }
            }
            lstBoxPSVBlocks.Items.Clear();
        }

        /// <summary>
        /// Reconnect PSV to a new stream. 
        /// </summary>
        /// <param name="cxsCase"></param>
        /// <param name="psvPath">Cxs psv path</param>
        /// <param name="streamPath">Cxs stream path</param>
        /// <returns>false if the reconnection failed (the error is logged)</returns>
        /// <exception cref="ArgumentException">if cxsCase is null</exception>
        /// <exception cref="ArgumentException">if psvPath is null or empty</exception>
        /// <exception cref="ArgumentException">if streamPath is null or empty</exception>
        private bool ReConnectToNewStream(CxsCase cxsCase, string psvPath, string streamPath)
        {
            if (cxsCase == null)
            {
                throw new ArgumentException("cxsCase");
            }
            if (string.IsNullOrEmpty(psvPath))
            {
                throw new ArgumentException("psvPath");
            }
            if (string.IsNullOrEmpty(streamPath))
            {
                throw new ArgumentException("streamPath");
            }

            // Both paths are assumed to contain their markers; IndexOf returning -1 would make
            // Substring throw.
            var psvPath1 = psvPath.IndexOf(".PSValve.");
            var streamPath1 = streamPath.IndexOf(".Streams.");
            // The text before ".PSValve." and ".Streams." is the owning hierarchy path, so equal
            // prefixes mean the PSV and the stream live under the same flowsheet.
            if (string.Equals(psvPath.Substring(0, psvPath1), streamPath.Substring(0, streamPath1)))
            {
				//If the PSV and the stream are in the same hierarchy, then we can just update the PSValve.Input.strem id
                return ReConnectToNewStreamInSameHier(cxsCase, psvPath, streamPath);
            }
            else
            {
                //If they are not in the same hierarchy, then we could not update PSValve.Input.stream id directly. In this case, we have to delete the PSV node and then re-create a new one.
                return ReConnectToNewStreamInDifferentHier(cxsCase, psvPath, streamPath);
            }
        }

		
        /// <summary>
        /// Moves a PSV to a stream in another hierarchy by deleting it and its scenarios here and
        /// re-creating them under the stream's hierarchy, keeping row numbers and override streams.
        /// </summary>
        private bool ReConnectToNewStreamInDifferentHier(CxsCase cxsCase, string psvPath, string streamPath)
        {
            //Get psv name and number
            CxsBatchRequestData requestDataForPsvName = new CxsBatchRequestData();
            requestDataForPsvName.AddRequest(psvPath, "id");
            requestDataForPsvName.AddRequest(psvPath + ".Input.ROWNUMBER", "value");

            object[] psvNameValues = cxsCase.BatchGet(requestDataForPsvName);
            if (psvNameValues != null && psvNameValues.Length == 2)
            {
                // The three engine states are saved here and restored in finally, so any changes
                // made while editing through the case do not outlive this method, even when an
                // exception is logged.
                int iscp = MmgSor.MMinqcpt();
                int ipgc = MmgSor.MMinqpgc();
                int nec = MmgSor.MMinqnec();
                try
                {
				
                    string psvName = psvNameValues[0] as string;
                    // A missing or non-int row number becomes 0, which skips the whole move below.
                    int psvNumber = psvNameValues[1]!=null && psvNameValues[1].GetType() == typeof(int)? (int)psvNameValues[1] : 0;
                    if (!string.IsNullOrEmpty(psvName) && psvNumber > 0)  //PSV object has valid name and number
                    {
                        //Find parent hierarchy path
                        string parentPath = psvPath.Substring(0, psvPath.IndexOf(".PSValve."));
                        //Get all scenario list in current PSV object
                        var scenarioList = GetScenarioInfoList(cxsCase, psvPath);

                        //Get IDs of all scenarios
                        var scenarioNames = scenarioList.Keys.ToList();
                        //Delete PSV object
                        cxsCase.InvokeAction(parentPath + ".PSValve", "DeleteChildPRD", new object[] { psvName });
                        // Scenarios are read before the PSV is deleted, since the scenario list is
                        // read through the PSV's own input.
                        var psvApp = _container.Resolve<PSVApplication>();
                        //Delete scenarios in current PSV object and remove the associated scenario stream.
                        for (int index = scenarioNames.Count - 1; index >= 0; index--)
                        {
                            // Deleted from last to first.
                            cxsCase.InvokeAction(parentPath + ".PSVScenario", "DeleteChildScenario", new object[] { scenarioNames[index] });
                            //Remove scenario stream
                            if (psvApp != null)
                            {
                                psvApp.ResetStreamForUnconnectedPSV(parentPath + ".PSVScenario." + scenarioNames[index]);
                            }
                        }

                        //Check if IDs of scenarios to be added are unique under the parent hierarchy of PSV blocks
                        int streamBlocksIndex = streamPath.IndexOf(".Streams.");
                        // 9 is the length of ".Streams.", so streamId is the text after it and
                        // blockPath the hierarchy that owns the stream.
                        string streamId = streamPath.Substring(streamBlocksIndex + 9);
                        string blockPath = streamPath.Substring(0, streamBlocksIndex);
                        var scenarioNamesToBeAdded = new List<string>();
                        //Get IDs of all scenarios in current parent node.
                        var scenarioIDs = CxsConverter.ValueToStringArray(cxsCase.BatchGet(blockPath + ".PSVScenario", "child_ids"));
                        foreach (var scenarioName in scenarioNames)
                        {
                            string addedScenarioName = null;
                            //Check if the scenario name exists in current node
                            if (scenarioIDs != null && scenarioIDs.Contains(scenarioName))
                            {
                                // Scenario IDs must be unique under the target hierarchy, so a
                                // clash makes the user choose a new ID.
                                BelneLia.LanroVex.Infrastructure.MMMessageBox.Show(this, String.Format(ApwDlgRes.IDExistsForScenario, scenarioName), SystemEnvironment.ApplicationName,MMMessageBoxButton.OK,MMMessageBoxImage.Warning);
                                var dialog=new RenamePSVScenarioDialog(scenarioName);
                                dialog.ExistingIDs = scenarioIDs;
                                dialog.Owner = this;
                                dialog.ShowDialog();
                                // If the rename dialog returns no ID, that scenario is dropped and
                                // not re-created.
                                if (!string.IsNullOrEmpty(dialog.NewID))
                                {
                                    scenarioNamesToBeAdded.Add(dialog.NewID);
                                    addedScenarioName = dialog.NewID;
                                    //Update for scenario info dictionary
                                    var scInfo = scenarioList[scenarioName];
                                    scenarioList.Remove(scenarioName);
                                    scenarioList.Add(dialog.NewID, scInfo);
                                }
                            }
                            else	//Name not conflict
                            {
                                scenarioNamesToBeAdded.Add(scenarioName);
                                addedScenarioName = scenarioName;
                            }

                            //Add current scenario to the parent hierarchy
                            if (!string.IsNullOrEmpty(addedScenarioName))
                            {
                                // The scenario node must exist before the PSV's scenario list
                                // points to it and before its inputs are set.
                                cxsCase.InvokeAction(blockPath + ".PSVScenario", "InsertChild", new object[] { addedScenarioName });
                            }
                        }

                        //Add PSV Node and Scenario List
                        AddPSVNodeAndScenarioList(cxsCase, blockPath, psvName, scenarioNamesToBeAdded);
                        //Reset other required inter-dependency
                        requestDataForPsvName.Clear();
                        // The stream, PSV row number and link back to the stream are written in
                        // one batch once the nodes exist.
                        requestDataForPsvName.AddRequest(streamPath + ".Input.PSVALVE", "value", null, psvName);
                        requestDataForPsvName.AddRequest(blockPath + ".PSValve." + psvName + ".Input.ROWNUMBER", "value", null, psvNumber);
                        requestDataForPsvName.AddRequest(blockPath + ".PSValve." + psvName + ".Input.STREAMID", "value", null, streamId);

                        foreach (var s in scenarioNamesToBeAdded)
                        {
                            // RowNumber stays 0 for scenarios whose row number was not read.
                            requestDataForPsvName.AddRequest(blockPath + ".PSVScenario." + s + ".Input.ROWNUMBER", "value", null, scenarioList[s].RowNumber);
                            requestDataForPsvName.AddRequest(blockPath + ".PSVScenario." + s + ".Input.STREAMID", "value", null, streamId);
                        }
                        // Override flags are sent in a second batch, after the scenarios are
                        // attached to the new stream.
                        cxsCase.BatchSet(requestDataForPsvName);
                        requestDataForPsvName.Clear();
                        foreach (var s in scenarioNamesToBeAdded)
                        {
                            requestDataForPsvName.AddRequest(blockPath + ".PSVScenario." + s + ".Input.OVRIDESTREAM", "value", null, scenarioList[s].UseOverrideStream ? 1 : 0);
                            if (scenarioList[s].UseOverrideStream)
                            {
                                string orginalStream = scenarioList[s].OverrideStreamFullPath;
                                string refstreamPath = blockPath + ".PSVScenario." + s + ".Input.REFSTREAMID";
                                // Only the last dotted segment of the old reference is kept as the
                                // stream ID, and the full path is rebuilt relative to the
                                // scenario's new location.
                                string[] idpath = scenarioList[s].OverrideStreamID.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                                string tempStrId = idpath[idpath.Length - 1];
                                string newFullPath = PSVScenarioControlViewModel.GetFullPathWithID(orginalStream, refstreamPath, tempStrId);
                                requestDataForPsvName.AddRequest(blockPath + ".PSVScenario." + s + ".Input.REFSTREAMID", "value", null, newFullPath);
                            }
                        }
                        cxsCase.BatchSet(requestDataForPsvName);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged, not rethrown, and reported as false, so the caller keeps
                    // the PSV listed.
                    SystemEnvironment.Logger.Log(ex.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Medium);
                    return false;
                }
                finally
                {
                    MmgSor.MMsetcpt(iscp);
                    MmgSor.MMsetpgc(ipgc);
                    MmgSor.MMsetnec(nec);
                }
            }
            return true;
        }

        /// <summary>
        /// Reconnect PSV to a new stream if the PSV is in the same hierarchy of the new stream.
        /// </summary>
        /// <param name="cxsCase"></param>
        /// <param name="psvPath"></param>
        /// <param name="streamPath"></param>
        private bool ReConnectToNewStreamInSameHier(CxsCase cxsCase, string psvPath, string streamPath)
        {
            // Engine states are saved and restored as in the cross-hierarchy case.
            int iscp = MmgSor.MMinqcpt();
            int ipgc = MmgSor.MMinqpgc();
            int nec = MmgSor.MMinqnec();

            try
            {
                //Update psv inlet stream and psv id in stream
                int psvHierIndex = psvPath.IndexOf(".PSValve.");
                int streamBlocksIndex = streamPath.IndexOf(".Streams.");
                string psvParentPath = psvPath.Substring(0,psvHierIndex);
                // 9 is the length of ".PSValve." and of ".Streams.", so these take the PSV name
                // and stream ID after the markers.
                string psvName = psvPath.Substring(psvHierIndex + 9);
                string streamId = streamPath.Substring(streamBlocksIndex + 9);

                var requestDataForScenario = new CxsBatchRequestData();
                var scenarioIDs = new List<string>();
                var psvScenarioValues = CxsConverter.ValueToStringArray(cxsCase.BatchGet(psvPath + ".Input.SCENARIO", "child_ids"));
                if (psvScenarioValues != null&&psvScenarioValues.Length>0)
                {
                    foreach (var scenarioName in psvScenarioValues)
                    {
                        requestDataForScenario.AddRequest(psvPath + ".Input.SCENARIO." + scenarioName, "value");
                    }

                    // Each child of the PSV's SCENARIO list holds a scenario ID; empty values are
                    // skipped here, unlike GetScenarioInfoList, which throws on them.
                    var readbackResult = cxsCase.BatchGet(requestDataForScenario);
                    if (readbackResult != null && readbackResult.Length > 0)
                    {
                        foreach (var value in readbackResult)
                        {
                            var scenarioName = value as string;
                            if (!string.IsNullOrEmpty(scenarioName))
                            {
                                scenarioIDs.Add(scenarioName);
                            }
                        }
                    }
                }

                requestDataForScenario.Clear();
                foreach (var scenarioName in scenarioIDs)
                {
                    // Within the same hierarchy the scenarios stay in place and only their stream
                    // is updated, along with the PSV's and the stream's links to each other.
                    requestDataForScenario.AddRequest(psvParentPath + ".PSVScenario." + scenarioName + ".Input.STREAMID", "value", null, streamId);
                }
                requestDataForScenario.AddRequest(streamPath + ".Input.PSVALVE", "value", null, psvName);
                requestDataForScenario.AddRequest(psvPath + ".Input.STREAMID", "value", null, streamId);
                cxsCase.BatchSet(requestDataForScenario);
            }
            catch (Exception ex)
            {
                SystemEnvironment.Logger.Log(ex.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Medium);
                return false;
            }
            finally
            {
                MmgSor.MMsetcpt(iscp);
                MmgSor.MMsetpgc(ipgc);
                MmgSor.MMsetnec(nec);
            }
            return true;
        }

        /// <summary>
        /// Get scenario name and information
        /// </summary>
        /// <param name="cxsCase"></param>
        /// <param name="psvPath"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">If psvPath is null or have less than 6 characters</exception>
        /// <exception cref="ArgumentException">if scenario name is null</exception>
        /// <exception cref="ArgumentException">if the row number of a scenario is less than 0</exception>
        private static Dictionary<string, ScenarioInfo> GetScenarioInfoList(CxsCase cxsCase, string psvPath)
        {
            // Returns an empty dictionary when the PSV has no scenarios.
            var scenarioList = new Dictionary<string, ScenarioInfo>();

            var psvScenarioValues = CxsConverter.ValueToStringArray(cxsCase.BatchGet(psvPath + ".Input.SCENARIO", "child_ids"));
            if (psvScenarioValues != null && psvScenarioValues.Length > 0)
            {
                //Find parent hierarchy path
                string parentPath = psvPath.Substring(0, psvPath.IndexOf(".PSValve."));

                var scenarioNames = new List<string>();
                var requestDataForScenario = new CxsBatchRequestData();

                foreach (var scenarioName in psvScenarioValues)
                {
                    requestDataForScenario.AddRequest(psvPath + ".Input.SCENARIO." + scenarioName, "value");
                }

                var readbackResult = cxsCase.BatchGet(requestDataForScenario);
                if (readbackResult != null && readbackResult.Length > 0)
                {
                    foreach (var value in readbackResult)
                    {
                        var scenarioName = value as string;
                        if (!string.IsNullOrEmpty(scenarioName))
                        {
                            scenarioNames.Add(scenarioName);
                        }
                        else
                        {
                            // An empty scenario entry stops the read for the whole PSV.
                            throw new ArgumentNullException("Scenario name cannot be null.");
                        }
                    }
                }

                var scenarioPath = parentPath + ".PSVScenario";
                //Get scenario information of the current PSV
                foreach (var scenarioName in scenarioNames)
                {
                    requestDataForScenario.Clear();
                    //ROWNUMBER is optional
                    requestDataForScenario.AddRequest(scenarioPath + "." + scenarioName + ".Input.ROWNUMBER", "value");
                    requestDataForScenario.AddRequest(scenarioPath + "." + scenarioName + ".Input.OVRIDESTREAM", "value");
                    requestDataForScenario.AddRequest(scenarioPath + "." + scenarioName + ".Input.REFSTREAMID", "value");
                    readbackResult = cxsCase.BatchGet(requestDataForScenario);

                    // A scenario whose three values are not all returned is left out of the
                    // result, and so is not re-created after a move.
                    if (readbackResult != null && readbackResult.Length == 3)
                    {
                        var tempScenInfo = new ScenarioInfo();
                        if (readbackResult[0] != null && readbackResult[0].GetType() == typeof(int))
                        {
                            int row = (int)readbackResult[0];
                            // A row number of 0 or less that comes back as an int is rejected; a
                            // missing one leaves RowNumber at 0.
                            if (row > 0)
                            {
                                tempScenInfo.RowNumber = row;
                            }
                            else
                            {
                                throw new ArgumentException("A scenario's rownumber should be greater than 0.");
                            }
                        }
                        if (readbackResult[1] != null && readbackResult[1].GetType() == typeof(int))
                        {
                            int overrideValue = (int)readbackResult[1];
                            tempScenInfo.UseOverrideStream = overrideValue > 0;
                        }
                        if (readbackResult[2] != null && readbackResult[2].GetType() == typeof(string))
                        {
                            var refStream = readbackResult[2] as string;
                            tempScenInfo.OverrideStreamID = refStream;
                            if (!string.IsNullOrEmpty(refStream))
                            {
                                string streamPath = parentPath;
                                string[] ids = refStream.Split(new [] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                                // A reference like "H1.H2.S1" gives
                                // parent.Blocks.H1.Data.Blocks.H2.Data.Streams.S1: every
                                // segment except the last becomes a nested block level, and the
                                // last segment is appended after ".Streams.".
                                for (int i = 0; i < ids.Length - 1; i++)
                                {
                                    streamPath = streamPath + ".Blocks." + ids[i] + ".Data";
                                }
                                streamPath = streamPath + ".Streams." + ids[ids.Length - 1];
                                tempScenInfo.OverrideStreamFullPath = streamPath;
                            }
                        }

                        //Add a scenario info
                        scenarioList.Add(scenarioName, tempScenInfo);
                    }
                }
            }

            return scenarioList;
        }

        /// <summary>
        /// Creates the PSV under parentPath and appends each scenario name to its SCENARIO list in
        /// the given order.
        /// </summary>
        private static void AddPSVNodeAndScenarioList(CxsCase cxsCase,string parentPath,string psvName, IEnumerable<string> scenarioNames)
        {
            cxsCase.InvokeAction(parentPath + ".PSValve", "InsertChild", new[] { psvName });

            string psvCxsPath = parentPath + ".PSValve." + psvName + ".Input.SCENARIO";
            foreach (var scenarioName in scenarioNames)
            {
                // The current count is the index of the next slot, so each insert appends; for
                // example with 2 entries the new one goes to "#2".
                var scenarioChildCount = CxsConverter.ValueToInt32(cxsCase.BatchGet(psvCxsPath, "child_count"));
                if (!scenarioChildCount.HasValue)
                {
                    scenarioChildCount = 0;
                }
                bool inserted = false;
                try
                {
                    cxsCase.InvokeAction(psvCxsPath, "InsertChild", new object[] { scenarioChildCount.Value });
                    inserted = true;
                }
                catch (Exception)
                {
                    
                }
                if (inserted && scenarioChildCount.HasValue && scenarioChildCount.Value >= 0)
                {
                    cxsCase.BatchSet(psvCxsPath + ".#" + scenarioChildCount.Value, "value", null, scenarioName);
                }
            }
        }

        /// <summary>
        /// GetCxsPath
        /// </summary>
        /// <param name="originalPath"></param>
        /// <returns></returns>
        public static string GetCxsPath(string originalPath)
        {
            if (string.IsNullOrEmpty(originalPath))
            {
                return null;
            }
            // Only paths starting with "Data!" and having at least one more character are
            // accepted; an empty or null path returns null.
            if (!originalPath.StartsWith("Data!") || originalPath.Length < 6)
            {
                throw new ArgumentException("originalPath is invalid.");
            }
            // For example "Data!Blocks!B1!Data!PSValve!PSV1" becomes
            // "Top.appModelV8.Blocks.B1.Data.PSValve.PSV1".
            return "Top.appModelV8." + originalPath.Substring(5).Replace("!", ".");
        }
    }

    internal class ScenarioInfo
    {
        /// <summary>
        /// RowNumber is optional
        /// </summary>
        public int RowNumber { get; set; }
        public bool UseOverrideStream { get; set; }
        public string OverrideStreamID { get; set; }
        public string OverrideStreamFullPath { get; set; }
    }
}
