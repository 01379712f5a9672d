/*
 * Chooses the default input and results forms of a BatchSep root node from its oldBatchSepflag
 * attribute, immediately after base initialization.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using Microsoft.Practices.Unity;
using LanroVex.Modules.ApwnBrowser;

namespace LanroVex.Modules.ApwnBrowser
{
    public class BrowserBatchSepRootNode : ApwnBrowserNode, System.IDisposable
    {
        public BrowserBatchSepRootNode(IUnityContainer container)
            : base(container)
        {
        }

        public override void Initialize(ApwnBrowserNode parent, BrowserNodeMetadata metadata, string dataPath, CxsBatchRequestData prefetchData)
        {
            base.Initialize(parent, metadata, dataPath, prefetchData);

            // Any value other than 1, including a missing or non-numeric one read as 0, selects
            // the MMBatchSep setup and results forms. Exactly 1 selects MMBATCHSEP_MAIN with
            // MMQTVEC_RESULT. Both are written into NodeMetadata after base.Initialize has run.
            if(CxsConverter.ValueToInt32(UnityContainer.Resolve<CxsCase>().BatchGet(dataPath, "oldBatchSepflag")).GetValueOrDefault() != 1)
            {
                NodeMetadata.DefaultFormProgId = "MMBatchSep.MMBatchSep_Setup";
                NodeMetadata.DefaultResultsFormProgId = "MMBatchSep.MMBatchSep_Results";
            }
            else
            {
                NodeMetadata.DefaultFormProgId = "MMBATCHSEP.MMBATCHSEP_MAIN";
                NodeMetadata.DefaultResultsFormProgId = "MMQTVEC.MMQTVEC_RESULT";
            }

        }
    }
}
