/*
 * Registers the browser tree for a HEATER block: a block node with Input, Results, Dynamic, Block
 * Options, Stream Results and Model Summary forms, an EO Modeling subtree with a per-child Ports
 * level, and an HCURVES node with leaf children. Children reach their parents only through NodeIds
 * read from objects built earlier in the same method, so each parent is constructed and registered
 * before its dependents. No node here sets PlotwizardRules.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Localization;
namespace LanroVex.Modules.ApwnBrowser
{
  public static class HeaterBrowserMetadata
  {
    /// <summary>
    /// Stateless: every call pushes the full node set into the catalog again.
    /// </summary>
    public static void Register(IApwnBrowserMetadataCatalog catalog)
    {
      // Its five CCPaths and its two default forms are reused by the Input and Results nodes
      // below.
      BrowserBlockNodeMetadata obj1 = new BrowserBlockNodeMetadata("HEATER")
      {
        DefaultFormProgId = "MMHEATER.MMHEATER_INPUT",
        FormFilter = BrowserFormType.Mixed,
        CCPaths = new Collection<string>()
        {
          "OPT1",
          "OPT2",
          "OPT3",
          "FREE4",
          "UTLRED"
        },
        DefaultResultsFormProgId = "MMHEATER.MMHEATER_RESULT"
      };
      catalog.RegisterMetadata(obj1);
      // Input reuses the block's CCPaths and DefaultFormProgId, so it always carries the same five
      // paths as the block.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Input", ApwnResources.BrowserInput)
      {
        Ordinal = 0,
        DefaultFormProgId = obj1.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = obj1.CCPaths
      });
      // Results gets the block's DefaultResultsFormProgId and no CCPaths.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Results", ApwnResources.BrowserResults)
      {
        Ordinal = 41,
        DefaultFormProgId = obj1.DefaultResultsFormProgId,
        FormFilter = BrowserFormType.Results
      });
      // Ordinal 32 puts Dynamic before Block Options (34) and EO Modeling (36), though it is
      // registered ahead of both.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
      {
        Ordinal = 32,
        DefaultFormProgId = "MMHEATER.MMHEATER_DYNAM",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "DYNCSH0",
          "DYNCHTYPE",
          "DYNCEQPHT"
        }
      });
      // Block Options lists GENBLKOP in addition to the four paths the other block types in this
      // module use.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
      {
        Ordinal = 34,
        DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "BKOP",
          "GENBLKOP",
          "SMSPEC",
          "EODEF",
          "L2CP2"
        }
      });
      // The id is the block's NodeId with ".EO Modeling" appended; Ports appends ".Ports" to it
      // and the port template appends ".Child" again. StatusPanes is taken from the block, which
      // sets none in its initializer, so it gets whatever the block's constructor leaves there.
      BrowserNodeMetadata nodeMetadata1 = new BrowserNodeMetadata(obj1.NodeId + ".EO Modeling")
      {
        DisplayText = ApwnResources.BrowserEOModeling,
        Ordinal = 36,
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = obj1.NodeId,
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
        StatusPanes = obj1.StatusPanes
      };
      // Must come before the three EO forms and the Ports node, since they name
      // nodeMetadata1.NodeId as parent.
      catalog.RegisterMetadata(nodeMetadata1);
      // The only node in this method with IsEOForm set.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(nodeMetadata1.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
      {
        Ordinal = 1,
        DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
        FormFilter = BrowserFormType.Mixed,
        IsEOForm = true
      });
      // EO Input takes IVSPEC and Spec Groups takes the remaining three of the parent's four
      // CCPaths, so between them they cover its list.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(nodeMetadata1.NodeId, "EO Input", ApwnResources.BrowserEOInput)
      {
        Ordinal = 3,
        DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "IVSPEC"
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
        }
      });
      // Matched under EO Modeling with Always; RelativeDataPath is Subobjects.Ports.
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
        RelativeDataPath = "Subobjects.Ports"
      };
      catalog.RegisterMetadata(nodeMetadata2);
      // Port template: PerCxsChild matching under Ports, IgnoreChildPaths on, and no DisplayText
      // or Ordinal.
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
      // HCURVES hangs directly off the block, not off EO Modeling, with Ordinal 1, right after
      // Input (0). RelativeDataPath is Subobjects.Hcurves.
      BrowserNodeMetadata nodeMetadata3 = new BrowserNodeMetadata(obj1.NodeId + ".HCURVES")
      {
        DisplayText = ApwnResources.BrowserHCurves,
        Ordinal = 1,
        DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
        FormFilter = BrowserFormType.Mixed,
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = obj1.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.Always
          }
        },
        CCPaths = new Collection<string>()
        {
          "COMPOBJ"
        },
        RelativeDataPath = "Subobjects.Hcurves"
      };
      catalog.RegisterMetadata(nodeMetadata3);
      // IsLeaf is a bool? set explicitly to true, so these per-child entries are marked as leaves
      // instead of leaving the value null; the port template above leaves it unset.
      catalog.RegisterMetadata(new BrowserNodeMetadata(nodeMetadata3.NodeId + ".Child")
      {
        IsLeaf = new bool?(true),
        DefaultFormProgId = "MMHeater.MMHeater_Hcurve",
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = nodeMetadata3.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
          }
        },
        FormFilter = BrowserFormType.Mixed
      });
      // Ordinal 61 places Stream Results after Results (41) and before Model Summary (63).
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
      {
        Ordinal = 61,
        DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummMH",
        FormFilter = BrowserFormType.Results
      });
      // Same four extra parameters as the other block types; each pair goes through
      // Dictionary.Add, so a repeated key would throw ArgumentException during registration.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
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
        }
      });
    }
  }
}
