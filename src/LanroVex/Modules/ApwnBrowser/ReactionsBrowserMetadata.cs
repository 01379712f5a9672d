/*
 * Registers a chemistry node and the reactions tree on the supplied catalog. Two parents are
 * created first, a chemistry runclass node and the RootNode.Reactions node. Each reaction type
 * node is then built from its parent's NodeId, and its forms are built from the type node's
 * NodeId. Input and Specifications forms usually copy the type node's prog id and reuse its
 * CCPaths collection object, while Results forms copy its results prog id. No entry here sets
 * PlotwizardRules.
 */
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
  using System.Collections.ObjectModel;

  /// <summary>
  /// Contains the metadata for any node in the browser that is related to the Reactions modules in the RootNode.Reactions
  /// </summary>
  public static class ReactionsBrowserMetadata
  {
    /// <summary>
    /// Registers all the reactions browser metadata
    /// </summary>
    /// <param name="catalog">The catalog to register the metadata onto</param>
    public static void Register(IApwnBrowserMetadataCatalog catalog)
    {
      // The chemistry node is limited to the five runclasses listed and has PropertyNodeOwner set
      // to Both. RelativeDataPath is chosen once, when this initializer runs, from the
      // SystemEnvironment flag: true gives Chemistry and false gives Reactions.Chemistry.
      var chemistry = new BrowserRunclassNodeMetadata("PropertiesRootNode.Chemistry")
      {
        Ordinal = 4,
        DisplayText = ApwnResources.BrowserChemistry,
        FormFilter = BrowserFormType.Input,
        DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
        // property browser input in apww is located at Reactions node , coal input is located at Chemistry node
        RelativeDataPath = SystemEnvironment.IsAspenProperties ? "Chemistry" : "Reactions.Chemistry",
        PropertyNodeOwner = PropertyNodeOwnerOption.Both,
        Runclasses = new[] { "PROP", "DRS", "TGS", "ADA", "FLOWSHEET" },
      };
      catalog.RegisterMetadata(chemistry);
      
      // The reaction node constructor takes a type key and the parent node id. DisplayText is the
      // literal {id} string rather than a localized resource, and every reaction type entry below
      // uses the same value.
      var chemistryId = new BrowserReactionNodeMetadata("CHEMISTRY", chemistry.NodeId)
      {
        DisplayText = "{id}",
        DefaultFormProgId = "MMCHEMISTRY.MMCHEMISTRY_INPUT",
        CCPaths = new Collection<string>(new string[] { "REAC" }),
      };
      catalog.RegisterMetadata(chemistryId);

      // The Input form copies the prog id string and holds the same CCPaths collection object as
      // the chemistry reaction node, so a change to one collection shows in both.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(chemistryId.NodeId, "Input", ApwnResources.BrowserInput)
      {
        Ordinal = 0,
        DefaultFormProgId = chemistryId.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = chemistryId.CCPaths,
      });
      
      // Every reaction type entry below passes this node's NodeId both as its parent id and as the
      // ParentNodeId of its matching rule. Because of that, this node must be constructed before
      // any of them.
      var reactions = new BrowserNodeMetadata("RootNode.Reactions")
      {
        Ordinal = 10,
        DisplayText = ApwnResources.BrowserReactions,
        DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
        FormFilter = BrowserFormType.Mixed,
        RelativeDataPath = "Reactions.Reactions",
      };
      catalog.RegisterMetadata(reactions);

      // USERACM sets no MatchingRules, unlike the later type entries, so it keeps whatever
      // matching rules the reaction node type starts with.
      var userAcmIdNode = new BrowserReactionNodeMetadata("USERACM", reactions.NodeId)
      {
        DisplayText = "{id}",
        DefaultFormProgId = "MMACMUSER.MMACMUSER_INPUT",
        FormFilter = BrowserFormType.Mixed,
        CCPaths = new Collection<string>(new string[] { "STOI", "RC", "REAC", "ADS", "MODEL" }),
      };
      catalog.RegisterMetadata(userAcmIdNode);

      // Input reuses the USERACM prog id and CCPaths object. Its ordinals, 0 here and 50 for EO
      // Variables, match those used by GENERAL, LHHW and POWERLAW.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(userAcmIdNode.NodeId, "Input", ApwnResources.BrowserInput)
      {
        Ordinal = 0,
        DefaultFormProgId = userAcmIdNode.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = userAcmIdNode.CCPaths,
      });
      
      // Every EO Variables form in this method has this shape: the EOTAB prog id, the Mixed
      // filter, IsEOForm set and no CCPaths.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(userAcmIdNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
      {
        Ordinal = 50,
        DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
        FormFilter = BrowserFormType.Mixed,
        IsEOForm = true,
      });

      // From here on, most type entries carry an explicit PerCxsChildByType rule under the
      // reactions node that pairs the type key with a ChildKey. For EMULSION the two strings are
      // equal.
      var emulsionTypeNode = new BrowserReactionNodeMetadata("EMULSION", reactions.NodeId)
      {
        // Emulsion reactions is a per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "EMULSION",
          },
        },
        DisplayText = "{id}",
        DefaultFormProgId = "MMEMULSION.MMEMULSION_REACT",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "SPEC", "SEMAP", "EMRAT", "EMRAI", "INIOP", "GELEF", }),
      };
      catalog.RegisterMetadata(emulsionTypeNode);

      // Specifications takes the node's prog id and its CCPaths object. The trailing comma in that
      // array initializer adds no element, so the list has six entries.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(emulsionTypeNode.NodeId, "Specifications", ApwnResources.BrowserSpecifications)
      {
        Ordinal = 0,
        DefaultFormProgId = emulsionTypeNode.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = emulsionTypeNode.CCPaths,
      });
      
      // Phases uses its own prog id and a separate three-entry list, so it does not share the
      // node's collection.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(emulsionTypeNode.NodeId, "Phases", ApwnResources.BrowserPhases)
      {
        Ordinal = 1,
        DefaultFormProgId = "MMEMULSION.MMEMULSION_PARTIC",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "SPLIT", "EMULP", "RADEX", }),
      }); 

      // FREE-RAD is registered with the form node metadata type under the reactions node and
      // carries its own PerCxsChildByType rule. It is not kept in a variable, so nothing is
      // attached beneath it in this method. IONIC, USER and ZIEGLER-NAT are registered the same
      // way.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(reactions.NodeId, "FREE-RAD", ApwnResources.BrowserFREERAD)
      {
        // Free radical reactions is a per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "FREE-RAD",
          },
        },
        DisplayText = "{id}",
        DefaultFormProgId = "MMFreerad.MMFreerad_React",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "SPEC", "SEMAP", "FRRAT", "FRRAI", "INIOP", "GELEF" }),
      });

      // GENERAL sets both an input and a results prog id and uses the Mixed filter. Its Input and
      // Results forms below pick up those two prog ids respectively.
      var generalReactionsNode = new BrowserReactionNodeMetadata("GENERAL", reactions.NodeId)
      {
        // General reaction block is a per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "GENERAL",
          },
        },
        DisplayText = "{id}",
        DefaultFormProgId = "MMGENERAL.MMGENERAL_INPUT",
        DefaultResultsFormProgId = "MMGENERAL.MMGENERAL_RESULT",
        FormFilter = BrowserFormType.Mixed,
        CCPaths = new Collection<string>(new string[] { "STOI", "RC", "REAC", "ADS", "DF", "ACT", "GADS", "EXP1" }),
      };
      catalog.RegisterMetadata(generalReactionsNode);
      
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(generalReactionsNode.NodeId, "Input", ApwnResources.BrowserInput)
      {
        Ordinal = 0,
        DefaultFormProgId = generalReactionsNode.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = generalReactionsNode.CCPaths,
      });
      
      // With no CCPaths assigned, the Results form keeps whatever value the form type starts with.
      // The same holds for the LHHW and POWERLAW Results forms.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(generalReactionsNode.NodeId, "Results", ApwnResources.BrowserResults)
      {
        Ordinal = 41,
        DefaultFormProgId = generalReactionsNode.DefaultResultsFormProgId,
        FormFilter = BrowserFormType.Results,
      });
      
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(generalReactionsNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
      {
        Ordinal = 50,
        DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
        FormFilter = BrowserFormType.Mixed,
        IsEOForm = true,
      });

      // new nodes for each reaction type
      var crystallizationTypeNode = new BrowserReactionNodeMetadata("CRYSTALLIZATION", reactions.NodeId)
      {
        // Crystallization node is a per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            // Unlike the other type entries, the ChildKey CRYSTAL differs from the CRYSTALLIZATION
            // type key given to the constructor. Changing one string does not change the other.
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "CRYSTAL",
          },
        },
        DisplayText = "{id}",
        DefaultFormProgId = "MMCRYSTALLIZATION.MMCRYSTALLIZATION_INPUT",
        FormFilter = BrowserFormType.Mixed,
        CCPaths = new Collection<string>(new string[] { "ALL", }),
      };
      catalog.RegisterMetadata(crystallizationTypeNode);

      // Input shares the crystallization node's single-entry collection, which holds only ALL.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(crystallizationTypeNode.NodeId, "Input", ApwnResources.BrowserInput)
      {
        Ordinal = 0,
        DefaultFormProgId = crystallizationTypeNode.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = crystallizationTypeNode.CCPaths,
      });
      
      // IONIC is a form-type entry under the reactions node with no forms beneath it, and its four
      // paths are not shared with any other entry.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(reactions.NodeId, "IONIC", ApwnResources.BrowserIONIC)
      {
        // IONIC reactions is a per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "IONIC",
          },
        },
        DisplayText = "{id}",
        FormFilter = BrowserFormType.Input,
        DefaultFormProgId = "MMIONIC.MMIONIC_REACT",
        CCPaths = new Collection<string>(new string[] { "SPEC", "SEMAP", "IORAT", "IORAI" }),
      });

      // LHHW follows the GENERAL layout: the Mixed filter, separate input and results prog ids,
      // and forms at ordinals 0, 41 and 50.
      var lhhwTypeNode = new BrowserReactionNodeMetadata("LHHW", reactions.NodeId)
      {
        // LHHW node is a per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "LHHW",
          },
        },
        DisplayText = "{id}",
        DefaultFormProgId = "MMLHHW.MMLHHW_INPUT",
        FormFilter = BrowserFormType.Mixed,
        DefaultResultsFormProgId = "MMLHHW.MMLHHW_RESULT",
        CCPaths = new Collection<string>(new string[] { "STOI", "RC1", "RC2", "REAC", "ADS", "DF", "EQUIL", }),
      };
      catalog.RegisterMetadata(lhhwTypeNode);

      catalog.RegisterMetadata(new BrowserFormNodeMetadata(lhhwTypeNode.NodeId, "Input", ApwnResources.BrowserInput)
      {
        Ordinal = 0,
        DefaultFormProgId = lhhwTypeNode.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = lhhwTypeNode.CCPaths,
      });
      
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(lhhwTypeNode.NodeId, "Results", ApwnResources.BrowserResults)
      {
        Ordinal = 41,
        DefaultFormProgId = lhhwTypeNode.DefaultResultsFormProgId,
        FormFilter = BrowserFormType.Results,
      });
      
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(lhhwTypeNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
      {
        Ordinal = 50,
        DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
        FormFilter = BrowserFormType.Mixed,
        IsEOForm = true,
      });

      // POWERLAW uses the same three-form layout. Its Results form reads DefaultResultsFormProgId
      // from this node, so the value set here is the one that form receives.
      var powerLawTypeNode = new BrowserReactionNodeMetadata("POWERLAW", reactions.NodeId)
      {
        // PowerLaw node is a per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "POWERLAW",
          },
        },
        DisplayText = "{id}",
        DefaultFormProgId = "MMPOWERLAW.MMPOWERLAW_INPUT",
        FormFilter = BrowserFormType.Mixed,
        DefaultResultsFormProgId = "MMLHHW.MMLHHW_RESULT",
        CCPaths = new Collection<string>(new string[] { "RC1", "RC2", "EQUIL", "STOI", "INET", }),
      };
      catalog.RegisterMetadata(powerLawTypeNode);

      catalog.RegisterMetadata(new BrowserFormNodeMetadata(powerLawTypeNode.NodeId, "Input", ApwnResources.BrowserInput)
      {
        Ordinal = 0,
        DefaultFormProgId = powerLawTypeNode.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = powerLawTypeNode.CCPaths,
      });
      
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(powerLawTypeNode.NodeId, "Results", ApwnResources.BrowserResults)
      {
        Ordinal = 41,
        DefaultFormProgId = powerLawTypeNode.DefaultResultsFormProgId,
        FormFilter = BrowserFormType.Results,
      });
      
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(powerLawTypeNode.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
      {
        Ordinal = 50,
        DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
        FormFilter = BrowserFormType.Mixed,
        IsEOForm = true,
      });

      // REAC-DIST is a reaction type entry registered inline without a variable, so no forms are
      // attached to it here. Its ten-entry CCPaths list is used only by this entry.
      catalog.RegisterMetadata(new BrowserReactionNodeMetadata("REAC-DIST", reactions.NodeId)
      {
        // Reactive distillation node is a per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "REAC-DIST",
          },
        },
        DisplayText = "{id}",
        FormFilter = BrowserFormType.Input,
        DefaultFormProgId = "MMREACTDIST.MMREACTDIST_INPUT",
        CCPaths = new Collection<string>(new string[] { "SUB3", "STOI", "RCST", "SALT1", "KINET", "EQUIL", "CONV", "REAC2", "REAC3", "SALT" }),
      });

      // The segment node lists four paths, while its Specifications form below builds a new
      // five-entry list that adds CCRSITE. These are separate collection objects, so editing one
      // leaves the other unchanged.
      var segmentBasNode = new BrowserReactionNodeMetadata("SEGMENT-BAS", reactions.NodeId)
      {
        // New node for segmented polymer reactors per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "SEGMENT-BAS",
          },
        },
        DisplayText = "{id}",
        DefaultFormProgId = "MMSEGBASE.MMSEGBASE_REACT",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "SPEC", "REAC", "KIN", "RXSET" }),
      };
      catalog.RegisterMetadata(segmentBasNode);
      
      // This form repeats the node's prog id as a literal instead of reading
      // segmentBasNode.DefaultFormProgId, so changing the node's prog id does not update this
      // form.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(segmentBasNode.NodeId, "Specifications", ApwnResources.BrowserSpecifications)
      {
        Ordinal = 0,
        DefaultFormProgId = "MMSEGBASE.MMSEGBASE_REACT",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "SPEC", "REAC", "KIN", "RXSET", "CCRSITE" }),
      });
      
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(segmentBasNode.NodeId, "User Subroutines", ApwnResources.BrowserUserSubroutines)
      {
        Ordinal = 41,
        DefaultFormProgId = "MMSEGBASE.MMSEGBASE_SUBRO",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "SURAT", "SUMAS" }),
      });

      // STEP-GROWTH owns three forms at ordinals 0, 1 and 2. Only Specifications reuses the node's
      // prog id and CCPaths object; the other two build their own.
      var stepGrowthNode = new BrowserReactionNodeMetadata("STEP-GROWTH", reactions.NodeId)
      {
        // Step growth polymer node is a per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "STEP-GROWTH",
          },
        },
        DisplayText = "{id}",
        DefaultFormProgId = "MMSTEPGROW.MMSTEPGROW_REACT",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "MAIN", "SPEC", "SGRXS", "SGRAT" }),
      };
      catalog.RegisterMetadata(stepGrowthNode);

      catalog.RegisterMetadata(new BrowserFormNodeMetadata(stepGrowthNode.NodeId, "Specifications", ApwnResources.BrowserSpecifications)
      {
        Ordinal = 0,
        DefaultFormProgId = stepGrowthNode.DefaultFormProgId,
        FormFilter = BrowserFormType.Input,
        CCPaths = stepGrowthNode.CCPaths,
      });
      
      // User Reactions has its own four-entry list, so it does not share the MAIN, SPEC, SGRXS and
      // SGRAT list held by the step growth node.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(stepGrowthNode.NodeId, "User Reactions", ApwnResources.BrowserUserReactions)
      {
        Ordinal = 1,
        DefaultFormProgId = "MMSTEPGROW.MMSTEPGROW_UREACT",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "REAC", "KIN", "URXSET", "URCASGN" }),
      });
      
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(stepGrowthNode.NodeId, "User Subroutines", ApwnResources.BrowserUserSubroutines)
      {
        Ordinal = 2,
        DefaultFormProgId = "MMSTEPGROW.MMSTEPGROW_SUBRO",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "SUKIN", "SURAT", "SUMAS" }),
      });

      // USER follows the FREE-RAD pattern: a form node under the reactions node, selected by a
      // ChildKey equal to its type string, with nothing registered beneath it.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(reactions.NodeId, "USER", ApwnResources.BrowserUSER)
      {
        // User reactions is a per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "USER",
          },
        },
        DisplayText = "{id}",
        DefaultFormProgId = "MMUSERDEF.MMUSERDEF_INPUT",
        FormFilter = BrowserFormType.Input,
        CCPaths = new Collection<string>(new string[] { "STOIC", "RC1", "REAC", "SUB2" }),
      });
      
      // ZIEGLER-NAT, the final entry, follows the same form-node pattern as FREE-RAD, IONIC and
      // USER, with its own four-entry path list.
      catalog.RegisterMetadata(new BrowserFormNodeMetadata(reactions.NodeId, "ZIEGLER-NAT", ApwnResources.BrowserZIEGLERNAT)
      {
        // Ziegler-Natta polymer node is a per-reactions type
        MatchingRules = new Collection<BrowserChildNodeMatchingRule>
        {
          new BrowserChildNodeMatchingRule()
          {
            ParentNodeId = reactions.NodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = "ZIEGLER-NAT",
          },
        },
        DisplayText = "{id}",
        FormFilter = BrowserFormType.Input,
        DefaultFormProgId = "MMZIEGLERNA.MMZIEGLERNA_REACT",
        CCPaths = new Collection<string>(new string[] { "SPEC", "SEMAP", "ZNRAT", "ZNRFR", }),
      });
    }
  }
}
