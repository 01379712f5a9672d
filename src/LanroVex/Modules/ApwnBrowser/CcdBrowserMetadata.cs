/*
 * Registers the browser metadata for the CCD block with the given catalog: one block node, then
 * five form nodes attached to it by the block's NodeId. The block node is built first and kept in
 * a local because the Input and Results forms read its NodeId, default ProgIds and CCPaths instead
 * of repeating them. Each form has its own FormFilter (Input, Results or Mixed) and an Ordinal,
 * and the ordinals used here are 0, 34, 41, 61 and 63.
 */
using System.Collections.Generic;
using BelneLia.LanroVex.Localization;
using System.Collections.ObjectModel;

namespace LanroVex.Modules.ApwnBrowser
{
    public static class CcdBrowserMetadata
    {
        /// <summary>
        /// Works only through RegisterMetadata calls, so a null catalog makes the first call throw
        /// a NullReferenceException before anything is registered.
        /// </summary>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // DefaultFormProgId and DefaultResultsFormProgId set here also become the ProgIds of
            // the Input and Results forms below, so changing them here changes those forms too.
            var ccdBlockNode = new BrowserBlockNodeMetadata("CCD")
            {
                DefaultFormProgId = @"MMCCD.MMCCD_INPUT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                    {
                        "SPEC",
                        "FEEDPROD",
                        "FEED9",
                        "FEED10",
                        "PSTRM",
                        "TPROF",
                    },
                DefaultResultsFormProgId = @"MMCCD.MMCCD_RESULT"
            };
            catalog.RegisterMetadata(ccdBlockNode);

            // The single status pane entry is the localized stage label, then a newline, then the
            // path Input.NSTAGE, all joined into one string.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ccdBlockNode.NodeId, "Input", BelneLia.LanroVex.Localization.ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = ccdBlockNode.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = ccdBlockNode.CCPaths,
                StatusPanes = new Collection<string>
                { 
                    MetadataStringResources.Ccd_Stages + "\nInput.NSTAGE"
                }                
            });

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ccdBlockNode.NodeId, "Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = ccdBlockNode.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results
            });
            // Registered after Results but given ordinal 34, below Results' 41, so the call order
            // here does not follow the ordinals.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ccdBlockNode.NodeId, "Block Options", BelneLia.LanroVex.Localization.ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths = new System.Collections.ObjectModel.Collection<string>
                {
                    "BKOP",
                    "EODEF",
                }
            });
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ccdBlockNode.NodeId, "Stream Results", BelneLia.LanroVex.Localization.ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = @"MMBlkStrSum.MMBlkStrSum_SummMH",
                FormFilter = BrowserFormType.Results
            });

            // The parameter dictionary is filled by a collection initializer that calls Add for
            // each pair, so a repeated key throws when this runs. MMHelpCode is its only
            // non-string value. ProgId = { ... } adds to the collection the rule already exposes
            // rather than assigning a new one, so ProgId must be non-null after construction.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(ccdBlockNode.NodeId, "Model Summary", BelneLia.LanroVex.Localization.ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = @"MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters = new Dictionary<string, object>
                {
                    {"SGType", "Block"},
                    {"XMLObjFilter", "UnitOpt"},
                    {"MMHelpCode", 287},
                    {"MMHelpFile", "userguide3.chm"}
                },
                PlotwizardRules = new ApwnPlotwizardRule
                {
                    IsHierarchy = true,
                    ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
                    ContextPath = ""
                }
            });
        }
    }
}
