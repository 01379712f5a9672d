/*
 * Splits Cxs variable paths into a record part and a variable part, and finds the matching nodes
 * in the ADS tree. GetRecordPath and GetVariableName turn one Cxs path into a dotted block or
 * stream record, such as "H1.B2", and the variable name that follows it.
 * GetAdsPathForBlockOrStream and GetAdsProfileNodePath build ADS node paths from such a record and
 * probe them with ElementAt, so their results depend on what the ADS tree holds at call time.
 * CanVariableAddIntoPlotRecord chains these steps and first resolves variable-group entries
 * through the active case. The class has no fields other than constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneLia.AspenCxs;
using BelneLia.Adb.AdsAccessor;
using System.Text;

namespace BelneLia.LanroVex.Modules.SpecChemPlot {
    internal static class CxsAndAdsPathConverter {
        /// <summary>
        /// Prefixes removed by TrimCxsPathPrefix, each only at the start of the path and compared
        /// case-insensitively.
        /// </summary>
        private const string CxsSegment = "Cxs:";
        private const string TopAppModelSegment = "Top.appModel.";
        private const string TopAppModelV8Segment = "Top.appModelV8.";
        /// <summary>
        /// Matched with a leading dot, so GetRecordPath handles a bare "Blocks." or "Streams." at
        /// the very start separately; GetAdsProfileNodePath also uses it as the separator when
        /// building flowsheet paths.
        /// </summary>
        private const string BlocksSegment = ".Blocks.";
        private const string FlowsheetSegment = ".Flowsheet.";
        /// <summary>
        /// A trimmed plot-record path that starts with this is on the root flowsheet, whereas
        /// FlowsheetSegment, with its leading dot, marks a nested one.
        /// </summary>
        private const string TopFlowsheetSegment = "Flowsheet.";
        private const string StreamsSegment = ".Streams.";
        private const string VariablesSegment = ".Variables.";
        /// <summary>
        /// A path containing this marker is split at ".BLK." or ".STR." instead of at the keyword
        /// segments below; the marker is matched case-insensitively.
        /// </summary>
        private const string EOVariableKeyword = "!EO Flowsheet!";
        /// <summary>
        /// GetRecordPath cuts at any ".Engine." segment, while GetVariableName only recognises the
        /// three specific Engine keywords that follow.
        /// </summary>
        private const string EngineKeyword = ".Engine.";
        private const string EngineVariablesKeyword = ".Engine.Variables.";
        private const string EngineParametersKeyword = ".Engine.Parameters.";
        private const string EngineEquationsKeyword = ".Engine.Equations.";
        /// <summary>
        /// Never used as a cut point; GetRecordPath only collapses it to a single dot.
        /// </summary>
        private const string DataKeyword = ".Data.";
        private const string InputKeyword = ".Input.";
        private const string OutputKeyword = ".Output.";
        private const string SharedDataKeyword = ".SharedData.";
        private const string SingleDot = ".";

        private const string TimeProfileNodeName = "VarListTimeProfile";

        /// <summary>
        /// Fallback profile node returned whenever no deeper candidate or batch flowsheet is found.
        /// </summary>
        private const string TopAdsTimeProfilePath = "Flowsheet.VarListTimeProfile";

        #region Variable Groups
        /// <summary>
        /// A path counts as a variable-group entry only when both of these segments appear in it,
        /// in any order.
        /// </summary>
        private const string VariableGroupsPathSegment = ".Setup.Variable-Groups.";
        private const string FVN_VARTYPE_Segment = ".FVN_VARTYPE.";

        public static bool IsAVariableGroupVariable(string cxsPath) {
            return !string.IsNullOrEmpty(cxsPath) && cxsPath.Contains(VariableGroupsPathSegment) && cxsPath.Contains(FVN_VARTYPE_Segment);
        }

        #endregion

        #region CxsPath to ADS


        /// <summary>
        /// Returns the block or stream record of a Cxs path as dot-joined names. For example,
        /// "Cxs:Top.appModel.Flowsheet.Blocks.B1.Input.TEMP" is trimmed to
        /// "Flowsheet.Blocks.B1.Input.TEMP", cut after ".Blocks." to "B1.Input.TEMP", and cut
        /// before ".Input." to "B1". A null or empty input is returned unchanged.
        /// </summary>
        public static string GetRecordPath(string cxsPath) {
            if (!string.IsNullOrEmpty(cxsPath)) {
                // For flowsheet variable, e.g. "!EO Flowsheet!BLK.PUMP.PP"
                int index = cxsPath.IndexOf(EOVariableKeyword, StringComparison.OrdinalIgnoreCase);
                // The record is everything after the marker, up to the first ".BLK." or, failing
                // that, the first ".STR.", so "!EO Flowsheet!B1.BLK.X" gives "B1". Both checks
                // need an index greater than 0, and a tail containing neither marker is returned
                // whole.
                if (index >= 0) {
                    string tempPath = cxsPath.Substring(index + EOVariableKeyword.Length);
                    int indexBLK = tempPath.IndexOf(".BLK.", StringComparison.OrdinalIgnoreCase);
                    if (indexBLK > 0) {
                        return tempPath.Substring(0, indexBLK);
                    }
                    int indexSTR = tempPath.IndexOf(".STR.", StringComparison.OrdinalIgnoreCase);
                    if (indexSTR > 0) {
                        return tempPath.Substring(0, indexSTR);
                    }
                    return tempPath;
                }
                // Plus: remove related blocks path and other extensions
                string retVal = TrimCxsPathPrefix(cxsPath);
                // A leading "Blocks." or "Streams." is dropped by its length (7 or 8 characters).
                // Otherwise the text up to and including the first inner ".Blocks." is dropped,
                // and then the same is done for the first ".Streams.".
                if (retVal.StartsWith("Blocks.", StringComparison.InvariantCultureIgnoreCase)) {
                    retVal = retVal.Substring(7);
                }
                else if (retVal.StartsWith("Streams.", StringComparison.InvariantCultureIgnoreCase)) {
                    retVal = retVal.Substring(8);
                }
                else {
                    int indexBlocks = retVal.IndexOf(BlocksSegment, StringComparison.OrdinalIgnoreCase);
                    if (indexBlocks > 0) {
                        retVal = retVal.Substring(indexBlocks + BlocksSegment.Length);
                    }
                    int indexStreams = retVal.IndexOf(StreamsSegment, StringComparison.OrdinalIgnoreCase);
                    if (indexStreams > 0) {
                        retVal = retVal.Substring(indexStreams + StreamsSegment.Length);
                    }
                }
                // The record ends at the first ".Engine.", ".Input.", ".Output." or ".SharedData."
                // in turn. Each cut requires an index greater than 0, so a keyword at position 0
                // is kept.
                int indexEngine = retVal.IndexOf(EngineKeyword, StringComparison.OrdinalIgnoreCase);
                if (indexEngine > 0) {
                    retVal = retVal.Substring(0, indexEngine);
                }
                int indexInput = retVal.IndexOf(InputKeyword, StringComparison.OrdinalIgnoreCase);
                if (indexInput > 0) {
                    retVal = retVal.Substring(0, indexInput);
                }
                int indexOutput = retVal.IndexOf(OutputKeyword, StringComparison.OrdinalIgnoreCase);
                if (indexOutput > 0) {
                    retVal = retVal.Substring(0, indexOutput);
                }
                int indexSharedData = retVal.IndexOf(SharedDataKeyword, StringComparison.OrdinalIgnoreCase);
                if (indexSharedData > 0) {
                    retVal = retVal.Substring(0, indexSharedData);
                }
                // Remaining nested separators collapse to single dots, so "H1.Data.Blocks.B2"
                // becomes "H1.B2". These Replace calls are case-sensitive, unlike the searches
                // above.
                return retVal.Replace(BlocksSegment, SingleDot).Replace(StreamsSegment, SingleDot).Replace(DataKeyword, SingleDot);
            }
            return cxsPath;
        }

        /// <summary>
        /// Counterpart of GetRecordPath that returns the variable part of a Cxs path. In the marker
        /// form the result starts at ".BLK." or ".STR." itself, dot included, so "!EO
        /// Flowsheet!B1.BLK.X" gives ".BLK.X".
        /// </summary>
        public static string GetVariableName(string cxsPath) {
            if (!string.IsNullOrEmpty(cxsPath)) {
                // For flowsheet variable, e.g. "!EO Flowsheet!BLK.PUMP.PP"
                int index = cxsPath.IndexOf(EOVariableKeyword, StringComparison.OrdinalIgnoreCase);
                if (index >= 0) {
                    string tempPath = cxsPath.Substring(index + EOVariableKeyword.Length);
                    int indexBLK = tempPath.IndexOf(".BLK.", StringComparison.OrdinalIgnoreCase);
                    if (indexBLK > 0) {
                        return tempPath.Substring(indexBLK);
                    }
                    int indexSTR = tempPath.IndexOf(".STR.", StringComparison.OrdinalIgnoreCase);
                    if (indexSTR > 0) {
                        return tempPath.Substring(indexSTR);
                    }
                    return tempPath;
                }
                // Keywords are tried in this fixed priority, not by their position in the path:
                // ".Input.", then ".Output.", then the three Engine kinds. The text after the
                // first hit is returned, so "Blocks.B1.Input.TEMP" gives "TEMP". With no keyword,
                // the input comes back untrimmed, prefix included.
                string retVal = cxsPath;
                int indexInput = retVal.IndexOf(InputKeyword, StringComparison.OrdinalIgnoreCase);
                if (indexInput > 0) {
                    return retVal.Substring(indexInput + InputKeyword.Length);
                }
                int indexOutput = retVal.IndexOf(OutputKeyword, StringComparison.OrdinalIgnoreCase);
                if (indexOutput > 0) {
                    return retVal.Substring(indexOutput + OutputKeyword.Length);
                }
                int indexEngineVariables = retVal.IndexOf(EngineVariablesKeyword, StringComparison.OrdinalIgnoreCase);
                if (indexEngineVariables > 0) {
                    return retVal.Substring(indexEngineVariables + EngineVariablesKeyword.Length);
                }
                int indexEngineParameters = retVal.IndexOf(EngineParametersKeyword, StringComparison.OrdinalIgnoreCase);
                if (indexEngineParameters > 0) {
                    return retVal.Substring(indexEngineParameters + EngineParametersKeyword.Length);
                }
                int indexEngineEquations = retVal.IndexOf(EngineEquationsKeyword, StringComparison.OrdinalIgnoreCase);
                if (indexEngineEquations > 0) {
                    return retVal.Substring(indexEngineEquations + EngineEquationsKeyword.Length);
                }
            }
            return cxsPath;
        }

        /// <summary>
        /// Finds the ADS time profile node for the record path (xxx.xxx).
        /// Each segment of the record path is a block in the nested flowsheets, e.g. Flowsheet.Blocks.XXX.SubFlowsheets.Simulation.Blocks.XXX
        /// </summary>
        public static string GetAdsProfileNodePath(string recordPath, bool IsPlotVGVariable = false, bool belongControllers = false) {
            // recordPath must not be null. Blank segments from doubled or trailing dots are
            // dropped, and if none remain the top path is returned. For "A.B" the candidates are
            // Flowsheet.Blocks.A.VarListTimeProfile and
            // Flowsheet.Blocks.A.SubFlowsheets.Simulation.Blocks.B.VarListTimeProfile, and
            // flowsheetPaths holds the SubFlowsheets.Simulation path of each level.
            var recordPathArrays = recordPath.Split('.').Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            if (recordPathArrays.Count > 0) {
                List<string> candidatePaths = new List<string>();
                List<string> flowsheetPaths = new List<string>();
                StringBuilder flowsheetPathBuilder = new StringBuilder("Flowsheet");
                if (!belongControllers) {
                    for (int i = 0; i < recordPathArrays.Count; i++) {
                        flowsheetPathBuilder.Append(BlocksSegment).Append(recordPathArrays[i]);
                        candidatePaths.Add(flowsheetPathBuilder.ToString() + ".VarListTimeProfile");

                        flowsheetPathBuilder.Append(".SubFlowsheets.Simulation");
                        flowsheetPaths.Add(flowsheetPathBuilder.ToString());
                    }
                } else {
                    // For a controller record, the last segment goes under ".Controllers." of the
                    // flowsheet built from the preceding blocks. With a single segment no
                    // flowsheet path is collected. With several segments, the last collected entry
                    // is the controller path itself.
                    if (recordPathArrays.Count == 1) {
                        flowsheetPathBuilder.Append(".Controllers.").Append(recordPathArrays[0]);
                        candidatePaths.Add(flowsheetPathBuilder.ToString() + ".VarListTimeProfile");
                    } else {
                        for (int i = 0; i < recordPathArrays.Count; i++) {
                            if (i != recordPathArrays.Count - 1) {
                                flowsheetPathBuilder.Append(BlocksSegment).Append(recordPathArrays[i]);
                                candidatePaths.Add(flowsheetPathBuilder.ToString() + ".VarListTimeProfile");
                                flowsheetPathBuilder.Append(".SubFlowsheets.Simulation");
                            } else {
                                flowsheetPathBuilder.Append(".Controllers.").Append(recordPathArrays[i]);
                                candidatePaths.Add(flowsheetPathBuilder.ToString() + ".VarListTimeProfile");
                            }
                            flowsheetPaths.Add(flowsheetPathBuilder.ToString());
                        }
                    }
                }

                // vg var will never under sub flow , the FPROF will be save at flowsheet level.
                if (!IsPlotVGVariable) {
                    // Reversed so that the deepest existing profile wins. A candidate counts only
                    // if ElementAt returns a non-null element with success set.
                    candidatePaths.Reverse();
                    foreach (var candidatePath in candidatePaths) {
                        AccessorElement resultNode = candidatePath.ElementAt();
                        if (resultNode != null && resultNode.success) {
                            return candidatePath;
                        }
                    }
                }

                // Used when no candidate exists or the variable is a variable-group one. The order
                // is: the top flowsheet if it is a batch flowsheet, then the shallowest batch
                // sub-flowsheet along the record, then the top path.
                if (IsBatchFlowsheet("Flowsheet")) {
                    return TopAdsTimeProfilePath;
                }
                foreach (var flowsheetPath in flowsheetPaths) {
                    if (IsBatchFlowsheet(flowsheetPath)) {
                        return flowsheetPath + ".VarListTimeProfile";
                    }
                }
            }
            return TopAdsTimeProfilePath;
        }
        /// <summary>
        /// Reads the IsBatch flag of the node at flowsheetPath; a failed lookup or a missing flag
        /// counts as not batch.
        /// </summary>
        private static bool IsBatchFlowsheet(string flowsheetPath) {
            AccessorElement resultNode = flowsheetPath.ElementAt();
            if (resultNode.success) {
                return resultNode.GetBooleanAtPath("IsBatch") ?? false;
            }
            return false;
        }


        /// <summary>
        /// Returns true when the variable's block or stream exists in ADS and, for a plot record
        /// below the root, lies inside that record's flowsheet. A null case, a blank path, or a
        /// variable-group entry that does not resolve all give false.
        /// </summary>
        public static bool CanVariableAddIntoPlotRecord(CxsCase activeCase, string plotRecordCxsPath, string variableCxsPath) {
            if (activeCase != null && !string.IsNullOrWhiteSpace(plotRecordCxsPath) && !string.IsNullOrWhiteSpace(variableCxsPath)) {
                string variableCxsPathVG = variableCxsPath;
                if (IsAVariableGroupVariable(variableCxsPath)) {
                    variableCxsPathVG = GetOriginalVariablePath(activeCase, variableCxsPath);
                }
                if (!string.IsNullOrWhiteSpace(variableCxsPathVG)) {
                    string plotRecordCxsPathTrimmed = TrimCxsPathPrefix(plotRecordCxsPath);
                    string variableCxsPathTrimmed = TrimCxsPathPrefix(variableCxsPathVG);
                    if (plotRecordCxsPathTrimmed.StartsWith(TopFlowsheetSegment, StringComparison.InvariantCultureIgnoreCase)) {
                        // On Root flowsheet: ADS path for the variable exists
                        string recordAdsPath = GetRecordPath(variableCxsPathTrimmed);
                        string variableAdsPath = GetAdsPathForBlockOrStream(recordAdsPath);
                        return !string.IsNullOrEmpty(variableAdsPath);
                    } else {
                        // On Sub flowsheet
                        int indexOfCurrentFlowsheet = plotRecordCxsPathTrimmed.LastIndexOf(FlowsheetSegment);
                        // The plot record's flowsheet is everything before its last ".Flowsheet.".
                        // For the record "Blocks.H1.Flowsheet.P", the variable must start with
                        // "Blocks.H1.". So "Blocks.H1.Blocks.B2.Output.X" passes, becomes record
                        // "H1.B2", and is checked at
                        // Flowsheet.Blocks.H1.SubFlowsheets.Simulation.Blocks.B2. If the record
                        // has no ".Flowsheet.", the result is false.
                        if (indexOfCurrentFlowsheet >= 0) {
                            string currentFlowsheetSegment = plotRecordCxsPathTrimmed.Substring(0, indexOfCurrentFlowsheet);
                            if (variableCxsPathTrimmed.StartsWith(currentFlowsheetSegment + SingleDot, StringComparison.InvariantCultureIgnoreCase)) {
                                // ADS path for the variable exists
                                string recordAdsPath = GetRecordPath(variableCxsPathTrimmed);
                                string variableAdsPath = GetAdsPathForBlockOrStream(recordAdsPath);
                                return !string.IsNullOrEmpty(variableAdsPath);
                            }
                        }
                    }
                }
                
            }
            return false;
        }

        /// <summary>
        /// Resolves a variable-group entry to the value stored in its FVN_STREAM or FVN_BLOCK
        /// sibling, chosen by the FVN_VARTYPE value. STREAM-VAR and MOLE-FLOW pick the stream
        /// sibling, and BLOCK-VAR picks the block sibling. Any other type, or a path that is not a
        /// variable-group entry, gives null. activeCase must be non-null for a variable-group path.
        /// </summary>
        public static string GetOriginalVariablePath(CxsCase activeCase, string variableGroupVariablePath) {
            if (IsAVariableGroupVariable(variableGroupVariablePath)) {
                string blockOrStreamAtrrVarPath = variableGroupVariablePath;
                // Replace is case-sensitive and removes every occurrence, so only the lowercase
                // form is taken out.
                blockOrStreamAtrrVarPath = blockOrStreamAtrrVarPath.Replace("cxs:", string.Empty);
                string propertyType = CxsConverter.ValueToString(activeCase.BatchGet(blockOrStreamAtrrVarPath, "value"));
                if (propertyType == "STREAM-VAR" || propertyType == "MOLE-FLOW") {
                    blockOrStreamAtrrVarPath = blockOrStreamAtrrVarPath.Replace("FVN_VARTYPE", "FVN_STREAM");
                    return CxsConverter.ValueToString(activeCase.BatchGet(blockOrStreamAtrrVarPath, "value"));
                } else if (propertyType == "BLOCK-VAR") {
                    blockOrStreamAtrrVarPath = blockOrStreamAtrrVarPath.Replace("FVN_VARTYPE", "FVN_BLOCK");
                    return CxsConverter.ValueToString(activeCase.BatchGet(blockOrStreamAtrrVarPath, "value"));
                }
            }
            return null;
        }

        /// <summary>
        /// Strips at most one of each prefix, in order, so "Cxs:Top.appModelV8.Flowsheet.X" becomes
        /// "Flowsheet.X". "Top.appModel." never matches a V8 path, because the character after
        /// "appModel" differs.
        /// </summary>
        private static string TrimCxsPathPrefix(string cxsPath) {
            string retVal = cxsPath;
            if (retVal.StartsWith(CxsSegment, StringComparison.InvariantCultureIgnoreCase)) {
                retVal = retVal.Substring(CxsSegment.Length);
            }
            if (retVal.StartsWith(TopAppModelSegment, StringComparison.InvariantCultureIgnoreCase)) {
                retVal = retVal.Substring(TopAppModelSegment.Length);
            }
            if (retVal.StartsWith(TopAppModelV8Segment, StringComparison.InvariantCultureIgnoreCase)) {
                retVal = retVal.Substring(TopAppModelV8Segment.Length);
            }
            return retVal;
        }

        /// <summary>
        /// Get the ADS path for the block or stream variable
        /// recordPath is the record path for the block or stream, with '.' as separator, e.g. 
        ///     heater
        ///     hierarchy.heater
        /// </summary>
        /// <param name="recordPath"></param>
        private static string GetAdsPathForBlockOrStream(string recordPath) {
            // For "hierarchy.heater" the parent prefix is
            // Flowsheet.Blocks.hierarchy.SubFlowsheets.Simulation., then Blocks.heater is tried
            // before Streams.heater. A block therefore wins when both exist. The result is null
            // when neither resolves or the path is empty.
            if (!string.IsNullOrEmpty(recordPath)) {
                List<string> recordPathArrays = recordPath.Split('.').Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                if (recordPathArrays.Count > 0) {
                    StringBuilder flowsheetPathBuilder = new StringBuilder(TopFlowsheetSegment);
                    for (int i = 0; i < recordPathArrays.Count - 1; i++) {
                        flowsheetPathBuilder.Append("Blocks.").Append(recordPathArrays[i]).Append(".SubFlowsheets.Simulation.");
                    }
                    // Block?
                    string pathBlock = string.Format("{0}Blocks.{1}", flowsheetPathBuilder.ToString(), recordPathArrays[recordPathArrays.Count - 1]);
                    if (pathBlock.ElementAt().success) {
                        return pathBlock;
                    }
                    // Stream?
                    string pathStream = string.Format("{0}Streams.{1}", flowsheetPathBuilder.ToString(), recordPathArrays[recordPathArrays.Count - 1]);
                    if (pathStream.ElementAt().success) {
                        return pathStream;
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
