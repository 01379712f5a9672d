/*
 * Decides from a dotted data path whether it lies in a batch-process flowsheet. It does this by
 * reading each enclosing flowsheet's "…EO Configuration.Solve-Options.Input.PROCESS" value from
 * the resolved CxsCase and comparing it with "BATCH". Paths without ".Data" fall back to the main
 * flowsheet under "Top.appModelV8". IsBatchContainer walks outward from the innermost ".Data"
 * level and needs the innermost flowsheet to be batch while no outer one, and not the main
 * flowsheet, is. IsInBatchContainer is true if the main flowsheet or any enclosing flowsheet is
 * batch. Both return false for a null container or an empty path.
 */
using BelneLia.AspenCxs;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneLia.LanroVex
{
    public class IsBatchProcessContainer
    {
        public static bool IsBatchContainer(IUnityContainer container, String asDataPath)
        {
            if(container == null || String.IsNullOrEmpty(asDataPath))
            {
                return false;
            }

            bool bIsBatchProcess = false;

            String sDataPath = asDataPath;
            var cxsCase = container.Resolve<CxsCase>();
            if (!sDataPath.Contains(".Data"))
            {
                // the path does not contain .Data, then it could be BatchProcess.Flowsheet or 
                // ClusterConfigLocal.Flowsheet or Main Flowsheet
                bIsBatchProcess = BatchProcessHelper.IsMainFlowsheetBatchProcess(container);
            }
            else
            {
                // the path contains Data, so we need to go inside container DataRoot
                int iIndex = sDataPath.LastIndexOf(".Flowsheet.Batch Process Plots");
                // The markers are tried in this order, each by its last occurrence. For example,
                // "A.Data.B.Data.Unit Procedures.U1" gives the root "A.Data.B.Data".
                if (iIndex < 0)
                {
                    iIndex = sDataPath.LastIndexOf(".Unit Procedures");
                }
                if (iIndex < 0)
                {
                    iIndex = sDataPath.LastIndexOf(".Convergence.Batch-Options");
                }

                String sDataRootPath;
                // With no marker the whole path is the root. If it does not end in ".Data" (e.g.
                // "A.Data.B"), the loop is skipped and the result depends only on the main
                // flowsheet check below.
                if (iIndex < 0)
                {
                    iIndex = 0;
                    sDataRootPath = sDataPath;
                }
                else
                {
                    sDataRootPath = sDataPath.Substring(0, iIndex);
                }
                
                int i = 0;
                bool bBatch = true;

                while(sDataRootPath.EndsWith(".Data"))
                {
                    // get the flowsheetlocation
                    String sFlowsheetProcessPath = sDataRootPath +
                                            ".EO Configuration.Solve-Options.Input.PROCESS";

                    // The value must equal "BATCH" exactly; any other value, including an empty
                    // one, counts as not batch.
                    bool bValue = CxsConverter.ValueToString(cxsCase.BatchGet(sFlowsheetProcessPath, "value", null))
                                             == "BATCH";
                    // starting with the nested to check the PROCESS value
                    if (i == 0 && !bValue)
                    {
                        // this is the actual flowsheet, it's not a batch process
                        bBatch = false;
                        break;
                    }
                    else if (i != 0)
                    {
                        // that means this is a subflowsheet
                        if (bValue)
                        {
                            bBatch = false;
                            break;
                        }
                    }
                    i++;
                    // Drops the trailing ".Data" (5 characters), then cuts back to just after the
                    // previous ".Data". For example, "A.Data.B.Data" becomes "A.Data.B" and then
                    // "A.Data". The walk also stops when ".Data" is absent or starts at index 0.
                    sDataRootPath = sDataRootPath.Substring(0, sDataRootPath.Length - 5);
                    iIndex = sDataRootPath.LastIndexOf(".Data");
                    if (iIndex <= 0)
                    {
                        break;
                    }
                    sDataRootPath = sDataRootPath.Substring(0, iIndex + 5);
                }

                // A batch main flowsheet turns the result false, so a nested batch flowsheet
                // counts only under a non-batch main flowsheet.
                if(BatchProcessHelper.IsMainFlowsheetBatchProcess(container))
                {
                    bBatch = false;
                }
                bIsBatchProcess = bBatch;

            }

            return bIsBatchProcess;
        }

        public static bool IsInBatchContainer(IUnityContainer container, String asDataPath)
        {
            if (container == null || String.IsNullOrEmpty(asDataPath))
            {
                return false;
            }

            bool bIsBatchProcess = false;

            String sDataPath = asDataPath;
            var cxsCase = container.Resolve<CxsCase>();
            if (!sDataPath.Contains(".Data"))
            {
                // the path does not contain .Data, then it could be BatchProcess.Flowsheet or 
                // ClusterConfigLocal.Flowsheet or Main Flowsheet
                bIsBatchProcess = BatchProcessHelper.IsMainFlowsheetBatchProcess(container);
            }
            else
            {
                // The path is first trimmed to its enclosing flowsheet's ".Data" root, then that
                // root and its ancestors are checked.
                bIsBatchProcess = BatchProcessHelper.IsCurrentFlowsheetBatch(
                    BatchProcessHelper.GetLeftPath(sDataPath),
                    container);
            }

            return bIsBatchProcess;
        }

        static class BatchProcessHelper
        {
            internal static bool IsMainFlowsheetBatchProcess(IUnityContainer container)
            {
                // Returns false when the container is null or no CxsCase resolves.
                var cxsCase = (container != null) ? container.Resolve<CxsCase>() : null;
                if (cxsCase == null)
                    return false;

                String sFlowsheetProcessPath = "Top.appModelV8" +
                                                ".EO Configuration.Solve-Options.Input.PROCESS";
                return CxsConverter.ValueToString(cxsCase.BatchGet(sFlowsheetProcessPath, "value", null)) == "BATCH";
            }

            /// <summary>
            /// Markers are tried in list order and the first one found wins, even if a later marker
            /// appears nearer the end. The path is cut just before the marker. Otherwise it is cut
            /// after the last ".Data." while keeping ".Data": "A.Data.B.Data.Blocks.X" gives
            /// "A.Data.B.Data". The path is returned unchanged when ".Data." is absent or at index
            /// 0.
            /// </summary>
            internal static string GetLeftPath(String path)
            {
                List<string> leftPaths = new List<string>();
                leftPaths.Add(".Flowsheeting Options");
                leftPaths.Add(".Controllers");
                leftPaths.Add(".Model Analysis Tools");
                leftPaths.Add(".Convergence.Sequence");
                leftPaths.Add(".Convergence.Convergence");

                int iIndex = -1;

                String newPath;
                foreach(var leftpath in leftPaths)
                {
                    iIndex = path.LastIndexOf(leftpath);
                    if(iIndex > -1)
                    {
                        break;
                    }
                }

                if(iIndex > -1)
                {
                    newPath = path.Substring(0, iIndex);
                }
                else 
                {
                    iIndex = path.LastIndexOf(".Data.");
                    if(iIndex > 0)
                    {
                        newPath = path.Substring(0, iIndex + 5);
                    }
                    else
                    {
                        newPath = path;
                    }
                }

                return newPath;
            }

            /// <summary>
            /// Returns true at once if the main flowsheet is batch. Otherwise it walks outward
            /// through the ".Data" levels and returns true at the first batch one. A path that does
            /// not end in ".Data" gives false. The container is not null-checked here; the caller
            /// IsInBatchContainer has already checked it.
            /// </summary>
            internal static bool IsCurrentFlowsheetBatch(String path, IUnityContainer container)
            {
                if(BatchProcessHelper.IsMainFlowsheetBatchProcess(container))
                {
                    return true;
                }

                var cxsCase = container.Resolve<CxsCase>();
                bool bIsCurrentFlowsheetBatch = false;

                while (path.EndsWith(".Data"))
                {
                    // get the flowsheetlocation
                    String sFlowsheetProcessPath = path +
                                            ".EO Configuration.Solve-Options.Input.PROCESS";

                    if(CxsConverter.ValueToString(cxsCase.BatchGet(sFlowsheetProcessPath, "value", null))
                                             == "BATCH")
                    {
                        bIsCurrentFlowsheetBatch = true;
                        break;
                    }
                    
                    path = path.Substring(0, path.Length - 5);
                    int iIndex = path.LastIndexOf(".Data");
                    if (iIndex <= 0)
                    {
                        break;
                    }
                    path = path.Substring(0, iIndex + 5);
                }

                return bIsCurrentFlowsheetBatch;
            }
        }
    }
}
