/*
 * Registers the browser tree for the REQUIL block type on the supplied catalog: a block node, the
 * forms under it, an EO Modeling node with its own forms, and a Ports node with an entry for
 * individual ports. Each child reads its parent's NodeId, so the parent object must already be
 * constructed. Several forms copy the parent's prog id and reuse its CCPaths collection object.
 * Every entry except the per-port one gets its own new ApwnPlotwizardRule with the same three
 * settings.
 */
using System.Collections.Generic;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
  using System.Collections.ObjectModel;

  /// <summary>
  /// Contains the metadata for any node in the browser that is related to the REquil modules
  /// </summary>
  public static class REquilBrowserMetadata
  {
    /// <summary>
    /// Registers all the REquil browser metadata
    /// </summary>
    /// <param name="catalog">The catalog to register the metadata onto</param>
    public static void Register(IApwnBrowserMetadataCatalog catalog)
    {
      // The block node anchors everything below. Later entries read its NodeId, DefaultFormProgId,
      // DefaultResultsFormProgId, CCPaths and StatusPanes, so changing a value here changes those
      // entries too. In the nested initializer, ProgId = { ... } is a C# collection initializer.
      // It calls Add on the collection the property already holds instead of assigning a new one,
      // so ProgId must be non-null after construction.
      var generic = new BrowserBlockNodeMetadata("REQUIL")
      {
        DefaultFormProgId = "MMREQUIL.MMREQUIL_INPUT",
        FormFilter = BrowserFormType.Mixed,
        DefaultResultsFormProgId = "MMREQUIL.MMREQUIL_RESULT",
        CCPaths = new Collection<string>(new string[] { "MAIN", "REAC", "SLID1", "UTLRED", "PSDCOMA", "OVDISTC", "SUBLOCC" }),
        PlotwizardRules = new ApwnPlotwizardRule
        {
          IsHierarchy = true,
          ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
          ContextPath = "",
        }
      };
      catalog.RegisterMetadata(generic);
      // The Input form is given the block node's CCPaths collection object itself, not a copy, so
      // adding to or removing from either later is seen by both.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(generic.NodeId, "Input", ApwnResources.BrowserInput)
      {
        Ordinal = 0,
        DefaultFormProgId = generic.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = generic.CCPaths,
        PlotwizardRules = new ApwnPlotwizardRule
        {
          IsHierarchy = true,
          ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
          ContextPath = "",
        }
      });
      // No CCPaths is assigned here, so the Results form keeps whatever value the form metadata
      // type starts with.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(generic.NodeId, "Results", ApwnResources.BrowserResults)
      {
        Ordinal = 41,
        DefaultFormProgId = generic.DefaultResultsFormProgId,
        FormFilter = BrowserFormType.Results,
        PlotwizardRules = new ApwnPlotwizardRule
        {
          IsHierarchy = true,
          ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
          ContextPath = "",
        }
      });
      // Block Options uses its own prog id and path list rather than values derived from the block
      // node.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(generic.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
      {
        Ordinal = 34,
        DefaultFormProgId = "MMEXTRACT.MMEXTRACT_BLOCKO",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "BKOP", "SMSPEC", "EODEF" }),
        PlotwizardRules = new ApwnPlotwizardRule
        {
          IsHierarchy = true,
          ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
          ContextPath = "",
        }
      });

      // The EO node id is the block node's NodeId with the suffix appended, so it follows whatever
      // id the block constructor produced. Its CCPaths is the union of the EO Input list (IVSPEC)
      // and the Spec Groups list (SGSPEC, SGVAR1, SGVAR2). StatusPanes is read from the block
      // node, which sets none here, so this node gets whatever value that object holds.
      var eoNode = new BrowserNodeMetadata(generic.NodeId + ".EO Modeling")
      {
        DisplayText = ApwnResources.BrowserEOModeling,
        Ordinal = 36,
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            // This rule names the block node as parent with MatchMethod Always, in contrast to the
            // PerCxsChild rule used for individual ports.
            ParentNodeId = generic.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.Always,
          }
        },
        IgnoreChildPaths = true,

        DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
        FormFilter = BrowserFormType.Mixed,
        CCPaths = new Collection<string>(new string[] { "IVSPEC", "SGSPEC", "SGVAR1", "SGVAR2" }),
        StatusPanes = generic.StatusPanes,
        PlotwizardRules = new ApwnPlotwizardRule
        {
          IsHierarchy = true,
          ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
          ContextPath = "",
        }
      };
      catalog.RegisterMetadata(eoNode);
      // EO Variables repeats the EO node's prog id and sets IsEOForm. Under the EO node the
      // ordinals are 1, 3, 5 and 7, for this form, EO Input, Spec Groups and Ports.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
      {
        Ordinal = 1,
        DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
        FormFilter = BrowserFormType.Mixed,
        IsEOForm = true,
        PlotwizardRules = new ApwnPlotwizardRule
        {
          IsHierarchy = true,
          ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
          ContextPath = "",
        }
      });
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "EO Input", ApwnResources.BrowserEOInput)
      {
        Ordinal = 3,
        DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "IVSPEC" }),
        PlotwizardRules = new ApwnPlotwizardRule
        {
          IsHierarchy = true,
          ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
          ContextPath = "",
        }
      });
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoNode.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
      {
        Ordinal = 5,
        DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "SGSPEC", "SGVAR1", "SGVAR2" }),
        PlotwizardRules = new ApwnPlotwizardRule
        {
          IsHierarchy = true,
          ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
          ContextPath = "",
        }
      });

      // EO ports
      var portsNode = new BrowserNodeMetadata(eoNode.NodeId + ".Ports")
      {
        DisplayText = ApwnResources.BrowserPorts,
        Ordinal = 7,
        DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
        FormFilter = BrowserFormType.Input,
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = eoNode.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.Always,
          }
        },
        RelativeDataPath = "Subobjects.Ports",
        PlotwizardRules = new ApwnPlotwizardRule
        {
          IsHierarchy = true,
          ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
          ContextPath = "",
        }
      };
      catalog.RegisterMetadata(portsNode);

      // A single entry covers individual ports, with an id made of the Ports id plus .Child. It
      // sets no DisplayText, Ordinal or PlotwizardRules.
      var portNode = new BrowserNodeMetadata(portsNode.NodeId + ".Child")
      {
          IgnoreChildPaths = true,
          DefaultFormProgId = "MMMixer.MMMixer_EOPort",
          FormFilter = BrowserFormType.Input,
          MatchingRules = new Collection<BrowserChildNodeMatchingRule>
          {
              new BrowserChildNodeMatchingRule()
              {
                  ParentNodeId = portsNode.NodeId,
                  MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
              }
          },
      };
      catalog.RegisterMetadata(portNode);

      // misc forms
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(generic.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
      {
        Ordinal = 61,
        DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
        FormFilter = BrowserFormType.Results,
        PlotwizardRules = new ApwnPlotwizardRule
        {
          IsHierarchy = true,
          ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
          ContextPath = "",
        }
      });
      // ExtraFormParameters maps strings to object, so mixed types sit together: MMHelpCode is the
      // integer 287 and the other values are strings. A reader must cast each value to its
      // matching type.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(generic.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
      {
        Ordinal = 63,
        DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
        FormFilter = BrowserFormType.Mixed,
        ExtraFormParameters = new Dictionary<string, object>()
        {
          { "SGType", "Block" },
          { "XMLObjFilter", "UnitOpt" },
          { "MMHelpCode", 287 },
          { "MMHelpFile", @"userguide3.chm" },
        },
        PlotwizardRules = new ApwnPlotwizardRule
        {
          IsHierarchy = true,
          ProgId = { "WpfPLSOLID.RibbonPlotWizardMgr" },
          ContextPath = "",
        }
      });
    }
  }
}
