/*
 * Registers the browser tree for an FSPLIT block with the given catalog: a block node, form nodes
 * under its NodeId, and an EO Modeling subtree whose Ports node has per-child entries. Each later
 * node finds its parent only through a NodeId read from an object already built here, so the block
 * and every intermediate node must exist before anything refers to them. Almost every node gets
 * its own ApwnPlotwizardRule with identical settings; the block node and the Ports child template
 * get none.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;
namespace LanroVex.Modules.ApwnBrowser
{
  public static class FSplitBrowserMetadata
  {
    /// <summary>
    /// Keeps no state in the class, so each call submits the whole set of nodes to the catalog
    /// again.
    /// </summary>
    public static void Register(IApwnBrowserMetadataCatalog catalog)
    {
      // Root of every other registration in this method: its NodeId is the parent key for the
      // forms and the EO Modeling node, and the Input form reuses its DefaultFormProgId and
      // CCPaths.
      BrowserBlockNodeMetadata obj = new BrowserBlockNodeMetadata("FSPLIT")
      {
        DefaultFormProgId = "MMFSPLIT.MMFSPLIT_INPUT",
        FormFilter = BrowserFormType.Mixed,
        CCPaths = new Collection<string>()
        {
          "MAIN",
          "DEFK"
        },
        DefaultResultsFormProgId = "MMFSPLIT.MMFSPLIT_RESULT"
      };
      // The block is submitted before any node whose parent id is read from it.
      catalog.RegisterMetadata(obj);
      // Input reads DefaultFormProgId and CCPaths from the block instead of repeating them, so it
      // follows any change to the MAIN/DEFK list above. ProgId = { ... } has no new, so it is a
      // collection initializer that calls Add on the list the fresh ApwnPlotwizardRule already
      // exposes; if that property were null after construction, this line would throw
      // NullReferenceException.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj.NodeId, "Input", ApwnResources.BrowserInput)
      {
        Ordinal = 0,
        DefaultFormProgId = obj.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = obj.CCPaths,
        PlotwizardRules = new ApwnPlotwizardRule()
        {
          IsHierarchy = true,
          ProgId = {
            "WpfPLSOLID.RibbonPlotWizardMgr"
          },
          ContextPath = ""
        }
      });
      // Block Options names its own form and four CCPaths rather than inheriting the block's, so
      // edits to the block's list do not reach it.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
      {
        Ordinal = 34,
        DefaultFormProgId = "MMFSPLIT.MMFSPLIT_BLOCKO",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "BKOP",
          "SMSPEC",
          "EODEF",
          "L2CP2"
        },
        PlotwizardRules = new ApwnPlotwizardRule()
        {
          IsHierarchy = true,
          ProgId = {
            "WpfPLSOLID.RibbonPlotWizardMgr"
          },
          ContextPath = ""
        }
      });
      // Results takes DefaultResultsFormProgId from the block and sets no CCPaths.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj.NodeId, "Results", ApwnResources.BrowserResults)
      {
        Ordinal = 41,
        DefaultFormProgId = obj.DefaultResultsFormProgId,
        FormFilter = BrowserFormType.Results,
        PlotwizardRules = new ApwnPlotwizardRule()
        {
          IsHierarchy = true,
          ProgId = {
            "WpfPLSOLID.RibbonPlotWizardMgr"
          },
          ContextPath = ""
        }
      });
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
      {
        Ordinal = 61,
        DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMHW",
        FormFilter = BrowserFormType.Results,
        PlotwizardRules = new ApwnPlotwizardRule()
        {
          IsHierarchy = true,
          ProgId = {
            "WpfPLSOLID.RibbonPlotWizardMgr"
          },
          ContextPath = ""
        }
      });
      // A plain node rather than a form node, so its id is built by hand: the block's NodeId plus
      // ".EO Modeling". Ports and its child extend that string with ".Ports" and ".Child", giving
      // a three-level suffix chain. Ordinal 36 falls between Block Options (34) and Results (41).
      BrowserNodeMetadata nodeMetadata1 = new BrowserNodeMetadata(obj.NodeId + ".EO Modeling")
      {
        DisplayText = ApwnResources.BrowserEOModeling,
        Ordinal = 36,
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
        {
          new BrowserChildNodeMatchingRule()
          {
            // Matches under the block with Always, as Ports does under this node; only the Ports
            // child below uses PerCxsChild.
            ParentNodeId = obj.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.Always
          }
        },
        IgnoreChildPaths = true,
        DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
        FormFilter = BrowserFormType.Mixed,
        CCPaths = new Collection<string>()
        {
          "IVSPEC",
          "SGSPEC",
          "SGVAR1",
          "SGVAR2"
        },
        StatusPanes = obj.StatusPanes,
        PlotwizardRules = new ApwnPlotwizardRule()
        {
          IsHierarchy = true,
          ProgId = {
            "WpfPLSOLID.RibbonPlotWizardMgr"
          },
          ContextPath = ""
        }
      };
      // Registered before its three form nodes and the Ports node, all of which use
      // nodeMetadata1.NodeId as parent.
      catalog.RegisterMetadata(nodeMetadata1);
      // The only form in this method with IsEOForm set; it opens the same form as its parent node.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(nodeMetadata1.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
      {
        Ordinal = 1,
        DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
        FormFilter = BrowserFormType.Mixed,
        IsEOForm = true,
        PlotwizardRules = new ApwnPlotwizardRule()
        {
          IsHierarchy = true,
          ProgId = {
            "WpfPLSOLID.RibbonPlotWizardMgr"
          },
          ContextPath = ""
        }
      });
      // Covers only IVSPEC, the first of the parent's four CCPaths; Spec Groups below takes the
      // other three.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(nodeMetadata1.NodeId, "EO Input", ApwnResources.BrowserEOInput)
      {
        Ordinal = 3,
        DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "IVSPEC"
        },
        PlotwizardRules = new ApwnPlotwizardRule()
        {
          IsHierarchy = true,
          ProgId = {
            "WpfPLSOLID.RibbonPlotWizardMgr"
          },
          ContextPath = ""
        }
      });
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(nodeMetadata1.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
      {
        Ordinal = 5,
        DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "SGSPEC",
          "SGVAR1",
          "SGVAR2"
        },
        PlotwizardRules = new ApwnPlotwizardRule()
        {
          IsHierarchy = true,
          ProgId = {
            "WpfPLSOLID.RibbonPlotWizardMgr"
          },
          ContextPath = ""
        }
      });
      // Second level under the block: matched under EO Modeling with Always, with its data given
      // by the relative path Subobjects.Ports.
      BrowserNodeMetadata nodeMetadata2 = new BrowserNodeMetadata(nodeMetadata1.NodeId + ".Ports")
      {
        DisplayText = ApwnResources.BrowserPorts,
        Ordinal = 7,
        DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
        FormFilter = BrowserFormType.Input,
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = nodeMetadata1.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.Always
          }
        },
        RelativeDataPath = "Subobjects.Ports",
        PlotwizardRules = new ApwnPlotwizardRule()
        {
          IsHierarchy = true,
          ProgId = {
            "WpfPLSOLID.RibbonPlotWizardMgr"
          },
          ContextPath = ""
        }
      };
      catalog.RegisterMetadata(nodeMetadata2);
      // Child template with no DisplayText, Ordinal or PlotwizardRules. It matches under Ports per
      // child through PerCxsChild and sets IgnoreChildPaths, as EO Modeling does.
      catalog.RegisterMetadata(new BrowserNodeMetadata(nodeMetadata2.NodeId + ".Child")
      {
        IgnoreChildPaths = true,
        DefaultFormProgId = "MMMixer.MMMixer_EOPort",
        FormFilter = BrowserFormType.Input,
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = nodeMetadata2.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
          }
        }
      });
      // The dictionary initializer calls Add for each pair, so a repeated key would throw
      // ArgumentException when Register runs. Values are typed object, so the help code is stored
      // as a boxed int and the other three as strings.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
      {
        Ordinal = 63,
        DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
        FormFilter = BrowserFormType.Mixed,
        ExtraFormParameters = new Dictionary<string, object>()
        {
          {
            "SGType",
            "Block"
          },
          {
            "XMLObjFilter",
            "UnitOpt"
          },
          {
            "MMHelpCode",
            287
          },
          {
            "MMHelpFile",
            "userguide3.chm"
          }
        },
        PlotwizardRules = new ApwnPlotwizardRule()
        {
          IsHierarchy = true,
          ProgId = {
            "WpfPLSOLID.RibbonPlotWizardMgr"
          },
          ContextPath = ""
        }
      });
    }
  }
}
