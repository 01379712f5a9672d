/*
 * Registers the browser tree for a HEATX block: the block node, many input and result forms, hot
 * and cold HCURVES nodes with leaf children, an EO Modeling subtree with a Ports level, and an EDR
 * Browser node. The EDR Browser node is added only when checkEDRBrowser finds a non-empty
 * CompatibleExchangerPath, so the tree can differ between environments. Every non-root node ties
 * to a parent through a NodeId read from an object built earlier in this method. Registration
 * order does not follow Ordinal order: Options (1) is registered late, and Stream Results and
 * Model Summary sit far above the rest, at 601 and 603.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
namespace LanroVex.Modules.ApwnBrowser
{
  public static class HeatxBrowserMetadata
  {
    /// <summary>
    /// Keeps no state; the EDR condition is read again on each call, so a later call can add or
    /// leave out the EDR Browser node depending on the environment at that moment.
    /// </summary>
    public static void Register(IApwnBrowserMetadataCatalog catalog)
    {
      // The root node: the Setup form reuses its default form and its eight CCPaths, and several
      // forms copy its StatusPanes value, which this initializer leaves at whatever the
      // constructor sets.
      BrowserBlockNodeMetadata obj1 = new BrowserBlockNodeMetadata("HEATX")
      {
        DefaultFormProgId = "MMHEATX.MMHEATX_SETUP",
        FormFilter = BrowserFormType.Mixed,
        DefaultResultsFormProgId = "MMHEATX.MMHEATX_RESULT",
        CCPaths = new Collection<string>()
        {
          "SIDE",
          "PSPEC",
          "UMETH",
          "FCOEF",
          "MTUTL",
          "HOTSPEC",
          "COLDSPEC",
          "STRM1"
        }
      };
      catalog.RegisterMetadata(obj1);
      // Setup takes the block's CCPaths, DefaultFormProgId and StatusPanes, so it tracks any edit
      // to the block's values above.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Setup", ApwnResources.BrowserSetup)
      {
        Ordinal = 0,
        DefaultFormProgId = obj1.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = obj1.CCPaths,
        StatusPanes = obj1.StatusPanes
      });
      // Hot HCURVES: its id is the block's NodeId plus ".HOT HCURVES", with a relative data path
      // that contains a space ("Subobjects.Hot Hcurves").
      BrowserNodeMetadata nodeMetadata1 = new BrowserNodeMetadata(obj1.NodeId + ".HOT HCURVES")
      {
        DisplayText = ApwnResources.BrowserHotHCurves,
        Ordinal = 10,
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
        RelativeDataPath = "Subobjects.Hot Hcurves"
      };
      catalog.RegisterMetadata(nodeMetadata1);
      // Leaf template for each hot curve, matched per child through PerCxsChild; its IsLeaf is set
      // explicitly, not left null.
      catalog.RegisterMetadata(new BrowserNodeMetadata(nodeMetadata1.NodeId + ".Child")
      {
        IsLeaf = new bool?(true),
        DefaultFormProgId = "MMHEATX.MMHEATX_HCUHOT",
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = nodeMetadata1.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
          }
        },
        FormFilter = BrowserFormType.Mixed
      });
      // Mirrors the hot node with its own id suffix, data path and Ordinal 20, so the two curve
      // nodes stay distinct siblings under the block.
      BrowserNodeMetadata nodeMetadata2 = new BrowserNodeMetadata(obj1.NodeId + ".COLD HCURVES")
      {
        DisplayText = ApwnResources.BrowserColdHCurves,
        Ordinal = 20,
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
        RelativeDataPath = "Subobjects.Cold Hcurves"
      };
      catalog.RegisterMetadata(nodeMetadata2);
      // Cold-side leaf template; it differs from the hot one only in its parent id and its form.
      catalog.RegisterMetadata(new BrowserNodeMetadata(nodeMetadata2.NodeId + ".Child")
      {
        IsLeaf = new bool?(true),
        DefaultFormProgId = "MMHEATX.MMHEATX_HCUCOL",
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = nodeMetadata2.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
          }
        },
        FormFilter = BrowserFormType.Mixed
      });
      // Sets DisplayText to the same resource already passed to the constructor.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "User Subroutines", ApwnResources.BrowserUserSubroutines)
      {
        Ordinal = 22,
        DisplayText = ApwnResources.BrowserUserSubroutines,
        DefaultFormProgId = "MMHEATX.MMHEATX_SUBR",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "HSUB"
        }
      });
      // The same name and display resource are registered again further down with Ordinal 43 and
      // another form; this one carries the block's CCPaths and StatusPanes, the later one neither.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "EDR Shell&Tube Results", ApwnResources.BrowserEDRShellAndTubeResults)
      {
        Ordinal = 500,
        DefaultFormProgId = "MMHeatx.MMHeatx_Aerotranresult",
        CCPaths = obj1.CCPaths,
        StatusPanes = obj1.StatusPanes,
        FormFilter = BrowserFormType.Results
      });
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Dynamic", ApwnResources.BrowserDynamic)
      {
        Ordinal = 24,
        DefaultFormProgId = "MMHeatx.MMHeatx_Dynam",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "DYNCSH0",
          "DYNCSH1"
        }
      });
      // Geometry lists five CCPaths of its own and shares the block's StatusPanes value.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Geometry", ApwnResources.BrowserGeometry)
      {
        Ordinal = 5,
        DefaultFormProgId = "MMHeatx.MMHeatx_geomet",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "SHEL",
          "TUBE",
          "FIN",
          "BAFF",
          "NOZZLE"
        },
        StatusPanes = obj1.StatusPanes
      });
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "TQ-Curves", ApwnResources.BrowserTQCurves)
      {
        Ordinal = 6,
        DefaultFormProgId = "MMHeatx.MMHeatx_TQCurve",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "TQCV"
        },
        StatusPanes = obj1.StatusPanes
      });
      // A results form that copies StatusPanes but has no CCPaths.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Geometry Results", ApwnResources.BrowserGeometryResults)
      {
        Ordinal = 42,
        DefaultFormProgId = "MMHeatx.MMHeatx_dresul",
        StatusPanes = obj1.StatusPanes,
        FormFilter = BrowserFormType.Results
      });
      // Ordinal 2 places EDR Options between Options (1) and the conditional EDR Browser (3).
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "EDR Options", ApwnResources.BrowserEDROptions)
      {
        Ordinal = 2,
        DefaultFormProgId = "MMHeatx.MMHeatx_hetranoption",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "BJT"
        },
        StatusPanes = obj1.StatusPanes
      });
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Block Options", ApwnResources.BrowserBlockOptions)
      {
        Ordinal = 26,
        DefaultFormProgId = "MMHeatx.MMHeatx_Blocko",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "PROP",
          "SMSPEC",
          "EODEF",
          "L2CP2"
        },
        StatusPanes = obj1.StatusPanes
      });
      // Thermal Results uses the same form as the block's DefaultResultsFormProgId, written here
      // as a literal instead of read from obj1.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Thermal Results", ApwnResources.BrowserThermalResults)
      {
        Ordinal = 41,
        DefaultFormProgId = "MMHEATX.MMHEATX_RESULT",
        FormFilter = BrowserFormType.Results
      });
      // Ordinals 43 to 45 make the three EDR result forms a consecutive run right after Geometry
      // Results (42).
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "EDR Shell&Tube Results", ApwnResources.BrowserEDRShellAndTubeResults)
      {
        Ordinal = 43,
        DefaultFormProgId = "MMHEATX.MMHEATX_HETRANRESULT",
        FormFilter = BrowserFormType.Results
      });
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "EDR AirCooled Results", ApwnResources.BrowserEDRAirCooledResults)
      {
        Ordinal = 44,
        DefaultFormProgId = "MMHEATX.MMHEATX_AEROTRANRESULT",
        FormFilter = BrowserFormType.Results
      });
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "EDR Plate Results", ApwnResources.BrowserEDRPlateResults)
      {
        Ordinal = 45,
        DefaultFormProgId = "MMHeatx.MMHeatx_plateresult",
        FormFilter = BrowserFormType.Results
      });
      // Registered near the end, but its Ordinal 1 is lower than that of every node here except
      // Setup (0).
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Options", ApwnResources.BrowserOptions)
      {
        Ordinal = 1,
        DefaultFormProgId = "MMHEATX.MMHEATX_OPTION",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "FLASH"
        },
        StatusPanes = obj1.StatusPanes
      });
      // Evaluated once per Register call; when it returns false, Ordinal 3 is simply left unused,
      // since no other node takes it.
      if (HeatxBrowserMetadata.checkEDRBrowser())
        catalog.RegisterMetadata(new BrowserEDRNodeMetadata(obj1.NodeId, "EDR Browser", ApwnResources.BrowserEDRBrowser)
        {
          Ordinal = 3,
          DefaultFormProgId = "MMHEATX.MMHeatx_hetranui",
          FormFilter = BrowserFormType.Input,
          CCPaths = new Collection<string>()
          {
            "EDRBROWSER"
          },
          StatusPanes = obj1.StatusPanes,
          CloseContentOnUnload = new bool?(true)
        });
      // Ordinal 28 puts EO Modeling after Block Options (26). The id is the block's NodeId plus
      // ".EO Modeling", which Ports and its child extend further.
      BrowserNodeMetadata nodeMetadata3 = new BrowserNodeMetadata(obj1.NodeId + ".EO Modeling")
      {
        DisplayText = ApwnResources.BrowserEOModeling,
        Ordinal = 28,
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
      catalog.RegisterMetadata(nodeMetadata3);
      // The only node with IsEOForm set; it opens the same form as its parent.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(nodeMetadata3.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
      {
        Ordinal = 1,
        DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
        FormFilter = BrowserFormType.Mixed,
        IsEOForm = true
      });
      // EO Input takes IVSPEC and Spec Groups the other three of the parent's CCPaths.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(nodeMetadata3.NodeId, "EO Input", ApwnResources.BrowserEOInput)
      {
        Ordinal = 3,
        DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>()
        {
          "IVSPEC"
        }
      });
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(nodeMetadata3.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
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
      // Matched under EO Modeling with Always; its data comes from the relative path
      // Subobjects.Ports.
      BrowserNodeMetadata nodeMetadata4 = new BrowserNodeMetadata(nodeMetadata3.NodeId + ".Ports")
      {
        DisplayText = ApwnResources.BrowserPorts,
        Ordinal = 7,
        DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
        FormFilter = BrowserFormType.Input,
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = nodeMetadata3.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.Always
          }
        },
        RelativeDataPath = "Subobjects.Ports"
      };
      catalog.RegisterMetadata(nodeMetadata4);
      // Per-port template using PerCxsChild, with IgnoreChildPaths on and no Ordinal.
      catalog.RegisterMetadata(new BrowserNodeMetadata(nodeMetadata4.NodeId + ".Child")
      {
        IgnoreChildPaths = true,
        DefaultFormProgId = "MMMixer.MMMixer_EOPort",
        FormFilter = BrowserFormType.Input,
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>()
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = nodeMetadata4.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
          }
        }
      });
      // Ordinal 601 sits above the 500 of the first EDR Shell&Tube Results node.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Stream Results", ApwnResources.BrowserStreamResults)
      {
        Ordinal = 601,
        DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
        FormFilter = BrowserFormType.Results
      });
      // Each pair goes through Dictionary.Add, so a duplicate key would throw ArgumentException
      // while Register runs; the help code is stored as a boxed int.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(obj1.NodeId, "Model Summary", ApwnResources.BrowserModelSummary)
      {
        Ordinal = 603,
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

    /// <summary>
    /// Decides whether the EDR Browser node exists by reading
    /// SystemEnvironment.CompatibleExchangerPath at call time.
    /// </summary>
    private static bool checkEDRBrowser()
    {
      // True only when the path is neither null nor an empty string.
      return !string.IsNullOrEmpty(SystemEnvironment.CompatibleExchangerPath);
    }
  }
}
