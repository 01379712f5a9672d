/*
 * Registers a MATERIAL stream node with Input, Results and EO Variables forms. The Input and
 * Results forms reuse the stream node's PlotwizardRules object, and Results also reuses its
 * default results form and extra result parameters. Unlike the block nodes, its plot rule sets
 * IsHierarchy to false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;
namespace LanroVex.Modules.ApwnBrowser
{
  public static class MaterialBrowserMetadata
  {
    public static void Register(IApwnBrowserMetadataCatalog catalog)
    {
      // A BrowserStreamNodeMetadata, not a block node. The IsStream entry is a boxed int 1, stored
      // in ExtraResultFormParameters and handed on to the Results form below.
      BrowserStreamNodeMetadata obj = new BrowserStreamNodeMetadata("MATERIAL")
      {
        DefaultFormProgId = "MMMATERIAL.MMMATERIAL_INPUT",
        FormFilter = BrowserFormType.Mixed,
        DefaultResultsFormProgId = "MMMATERIAL.MMMATERIAL_RESULT",
        ExtraResultFormParameters = new Dictionary<string, object>()
        {
          {
            "IsStream",
            1
          }
        },
        PlotwizardRules = new ApwnPlotwizardRule()
        {
          IsHierarchy = false,
          ProgId = {
            "WpfPLDISCURVES.RibbonPlotWizardMgr"
          },
          ContextPath = ""
        }
      };
      catalog.RegisterMetadata(obj);
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj.NodeId, "Input", ApwnResources.BrowserInput)
      {
        Ordinal = 0,
        DefaultFormProgId = obj.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "SPECS",
          "CNVSPECS",
          "NCSPECS",
          "ATTR",
          "CNVATTR",
          "NCVATTR",
          "MIXPSD",
          "CNVPSD",
          "NCPSD"
        },
        PlotwizardRules = obj.PlotwizardRules
      });
      // Results passes the stream's ExtraResultFormParameters on as its own ExtraFormParameters,
      // so any entry added above reaches this form.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj.NodeId, "Results", ApwnResources.BrowserResults)
      {
        Ordinal = 1,
        DefaultFormProgId = obj.DefaultResultsFormProgId,
        ExtraFormParameters = obj.ExtraResultFormParameters,
        FormFilter = BrowserFormType.Results,
        PlotwizardRules = obj.PlotwizardRules
      });
      // EO Variables sets no PlotwizardRules or CCPaths; Ordinal 50 places it after Input (0) and
      // Results (1).
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
      {
        Ordinal = 50,
        DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
        FormFilter = BrowserFormType.Mixed,
        IsEOForm = true
      });
    }
  }
}
