/*
 * Builds the EO Configuration branch of the browser tree by creating node descriptions and handing
 * each one to `catalog.RegisterMetadata`. Each description is a local that later nodes read.
 * Children take the parent's `NodeId` as their rule's `ParentNodeId` or as an id prefix, so a
 * parent must be declared before its children. Nodes take three shapes: fixed folders attached by
 * an `Always` rule, per-entry templates attached by `PerCxsChild` or `PerCxsChildByType`, and
 * named form nodes built with `BrowserFormNodeMetadata(parentId, name, displayText)`. The method
 * returns nothing; what it builds lives only in the catalog.
 */
namespace LanroVex.Modules.ApwnBrowser
{
	using BelneLia.LanroVex.Localization;

	public static class EOConfigurationBrowserMetadata
	{
		public static void Register(IApwnBrowserMetadataCatalog catalog)
		{
			// The branch root hangs under `RootNode` through a by-name rule whose key, "EO
			// Configuration", is the suffix of its own id. `DefaultFormRelativePath` is the same
			// string, "Solve-Options", as the name and `RelativeDataPath` of the first form node
			// below, so a rename must change both.
			NonBatchProcessMetadata metadataEOConfiguration = new NonBatchProcessMetadata("RootNode.EO Configuration")
			{
				Ordinal = 14,
				IgnoreChildPaths = true,
				FormFilter = BrowserFormType.Mixed,
				DefaultFormProgId = "MMEOSolve.MMEOSolve_Solve",
				DefaultFormRelativePath = "Solve-Options",
				DisplayText = ApwnResources.BrowserEOConfiguration,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = "RootNode",
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
						ChildKey = "EO Configuration"
					}
				}
			};
			// Registered before anything else, because every other node here uses
			// `metadataEOConfiguration.NodeId` as its parent.
			catalog.RegisterMetadata(metadataEOConfiguration);
			// The thirteen direct children of EO Configuration use `Ordinal` 0 to 12, each value
			// once. The calls register them out of that sequence: for example EO Options (8) comes
			// before Connection (6). Solve-Options is 0 and opens the same `MMEOSolve_Solve` form
			// as the root's default.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOConfiguration.NodeId, "Solve-Options", ApwnResources.BrowserSolveOptions)
			{
				Ordinal = 0,
				DisplayText = ApwnResources.BrowserSolveOptions,
				DefaultFormProgId = "MMEOSolve.MMEOSolve_Solve",
				FormFilter = BrowserFormType.Input,
				RelativeDataPath = "Solve-Options"
			});
			// This is the only node in this file with `IsEOForm` set, and the only direct form
			// child with no `RelativeDataPath`.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOConfiguration.NodeId, "EO Variables", ApwnResources.BrowserEOVariables)
			{
				Ordinal = 1,
				DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
				FormFilter = BrowserFormType.Mixed,
				IsEOForm = true
			});
			// Objective is a plain node joined to EO Configuration by an `Always` rule rather than
			// by the form-node constructor. Its three children build their ids by appending
			// ".LINEAR", ".SUMOFSQUARES" and ".CUSTOM" to whatever `NodeId` this node ends up
			// with.
			BrowserNodeMetadata metadataEOObjective = new BrowserNodeMetadata($"eoConfigurationNode.NodeId.Objective")
			{
				Ordinal = 4,
				DefaultFormProgId = "MMEOObj.MMEOObj_ObjFun",
				DisplayText = ApwnResources.BrowserObjective,
				FormFilter = BrowserFormType.Mixed,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOConfiguration.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				DefaultResultsFormProgId = "MMEOObj.MMEOObj_LinRes",
				RelativeDataPath = "Objective"
			};
			catalog.RegisterMetadata(metadataEOObjective);
			// LINEAR, SUMOFSQUARES and CUSTOM repeat one pattern. Each has a by-type template
			// showing "{id}" with an input and a results ProgId. Under it sit an Input form at
			// `Ordinal` 10 that reuses the input ProgId and lists one `CCPaths` entry, and a
			// Results form at `Ordinal` 20 that reuses the results ProgId. The pairs are
			// `Linear`/`LinRes`, `SumSqu`/`SumRes` and `Symbol`/`SymRes`.
			BrowserNodeMetadata metadataEOObjectiveLinear = new BrowserNodeMetadata(metadataEOObjective.NodeId + ".LINEAR")
			{
				IgnoreChildPaths = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOObjective.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
						ChildKey = "LINEAR"
					}
				},
				DisplayText = "{id}",
				DefaultFormProgId = "MMEOObj.MMEOObj_Linear",
				FormFilter = BrowserFormType.Mixed,
				DefaultResultsFormProgId = "MMEOObj.MMEOObj_LinRes"
			};
			catalog.RegisterMetadata(metadataEOObjectiveLinear);
			// The ProgId repeats the template's `DefaultFormProgId` as a literal, so the two
			// strings have to be kept equal by hand. `CCPaths` holds "TERM".
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOObjectiveLinear.NodeId, "Input", ApwnResources.BrowserInput)
			{
				Ordinal = 10,
				DisplayText = ApwnResources.BrowserInput,
				FormFilter = BrowserFormType.Input,
				DefaultFormProgId = "MMEOObj.MMEOObj_Linear",
				CCPaths = new System.Collections.ObjectModel.Collection<string>{"TERM"}
			});
			// The ProgId is the same literal as the template's `DefaultResultsFormProgId`; a new
			// results form means editing both.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOObjectiveLinear.NodeId, "Results", ApwnResources.BrowserResults)
			{
				Ordinal = 20,
				DisplayText = ApwnResources.BrowserResults,
				DefaultFormProgId = "MMEOObj.MMEOObj_LinRes",
				FormFilter = BrowserFormType.Results
			});
			// Same shape as LINEAR, keyed on the child type "SUMOFSQUARES".
			BrowserNodeMetadata metadataEOObjectiveSumOfSquares = new BrowserNodeMetadata(metadataEOObjective.NodeId + ".SUMOFSQUARES")
			{
				IgnoreChildPaths = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOObjective.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
						ChildKey = "SUMOFSQUARES"
					}
				},
				DisplayText = "{id}",
				DefaultFormProgId = "MMEOObj.MMEOObj_SumSqu",
				FormFilter = BrowserFormType.Mixed,
				DefaultResultsFormProgId = "MMEOObj.MMEOObj_SumRes"
			};
			catalog.RegisterMetadata(metadataEOObjectiveSumOfSquares);
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOObjectiveSumOfSquares.NodeId, "Input", ApwnResources.BrowserInput)
			{
				Ordinal = 10,
				DisplayText = ApwnResources.BrowserInput,
				DefaultFormProgId = "MMEOObj.MMEOObj_SumSqu",
				FormFilter = BrowserFormType.Input,
				CCPaths = new System.Collections.ObjectModel.Collection<string>{"TERM"}
			});
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOObjectiveSumOfSquares.NodeId, "Results", ApwnResources.BrowserResults)
			{
				Ordinal = 20,
				DisplayText = ApwnResources.BrowserResults,
				DefaultFormProgId = "MMEOObj.MMEOObj_SumRes",
				FormFilter = BrowserFormType.Results
			});
			// Same shape again, keyed on "CUSTOM", but its Input form lists "SPEC" in `CCPaths`
			// instead of "TERM".
			BrowserNodeMetadata metadataEOObjectiveCustom = new BrowserNodeMetadata(metadataEOObjective.NodeId + ".CUSTOM")
			{
				IgnoreChildPaths = true,
				FormFilter = BrowserFormType.Mixed,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOObjective.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
						ChildKey = "CUSTOM"
					}
				},
				DisplayText = "{id}",
				DefaultFormProgId = "MMEOObj.MMEOObj_Symbol",
				DefaultResultsFormProgId = "MMEOObj.MMEOObj_SymRes"
			};
			catalog.RegisterMetadata(metadataEOObjectiveCustom);
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOObjectiveCustom.NodeId, "Input", ApwnResources.BrowserInput)
			{
				Ordinal = 10,
				DisplayText = ApwnResources.BrowserInput,
				FormFilter = BrowserFormType.Input,
				DefaultFormProgId = "MMEOObj.MMEOObj_Symbol",
				CCPaths = new System.Collections.ObjectModel.Collection<string>{"SPEC"}
			});
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOObjectiveCustom.NodeId, "Results", ApwnResources.BrowserResults)
			{
				Ordinal = 20,
				DisplayText = ApwnResources.BrowserResults,
				DefaultFormProgId = "MMEOObj.MMEOObj_SymRes",
				FormFilter = BrowserFormType.Results
			});
			// EO Input sits at `Ordinal` 2, between EO Variables and Aliases, even though it is
			// registered after the whole Objective subtree.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOConfiguration.NodeId, "EO Input", ApwnResources.BrowserEOInput)
			{
				Ordinal = 2,
				DefaultFormProgId = "MMEOInput.MMEOInput_Config",
				FormFilter = BrowserFormType.Mixed,
				RelativeDataPath = "EO Input"
			});
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOConfiguration.NodeId, "Aliases", ApwnResources.BrowserAliases)
			{
				Ordinal = 3,
				DefaultFormProgId = "MMEOAlia.MMEOAlia_EOAlia",
				FormFilter = BrowserFormType.Mixed,
				RelativeDataPath = "Aliases"
			});
			// The node name is "EO Options" but `RelativeDataPath` is "Model Options", so the
			// displayed name and the data path differ.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOConfiguration.NodeId, "EO Options", ApwnResources.BrowserEOOptions)
			{
				Ordinal = 8,
				DefaultFormProgId = "MMEOOption.MMEOOption_Eoopti",
				FormFilter = BrowserFormType.Input,
				RelativeDataPath = "Model Options"
			});
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOConfiguration.NodeId, "Connection", ApwnResources.BrowserConnection)
			{
				Ordinal = 6,
				DefaultFormProgId = "MMEOConnect.MMEOConnect_Connec",
				FormFilter = BrowserFormType.Mixed,
				RelativeDataPath = "Connection"
			});
			// Ports, EO Sensitivity, Local Scripts and Global Scripts each pair a `List2D` folder
			// with a ".Child" template that has `PerCxsChild`, `IgnoreChildPaths`, `IsLeaf` and an
			// Input filter. Only the folder's `Ordinal`, `CCPaths` and data path, and the child's
			// ProgId, change between them. Ports lists "EOPT1" and "EOPT4".
			BrowserNodeMetadata metadataEOPorts = new BrowserNodeMetadata(metadataEOConfiguration.NodeId + ".Ports")
			{
				Ordinal = 7,
				DisplayText = ApwnResources.BrowserPorts,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				FormFilter = BrowserFormType.Input,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOConfiguration.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				CCPaths = new System.Collections.ObjectModel.Collection<string>{"EOPT1", "EOPT4"},
				RelativeDataPath = "Ports"
			};
			catalog.RegisterMetadata(metadataEOPorts);
			// The template for each entry under Ports, opened with the `MMEOPort_EOPort` form.
			BrowserNodeMetadata metadataEOPortsChild = new BrowserNodeMetadata(metadataEOPorts.NodeId + ".Child")
			{
				DefaultFormProgId = "MMEOPort.MMEOPort_EOPort",
				FormFilter = BrowserFormType.Input,
				IgnoreChildPaths = true,
				IsLeaf = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOPorts.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
					}
				}
			};
			catalog.RegisterMetadata(metadataEOPortsChild);
			// The id suffix uses a space ("EO Sensitivity") while `RelativeDataPath` uses a hyphen
			// ("EO-Sensitivity"); the two strings are not interchangeable.
			BrowserNodeMetadata metadataEOSensitivity = new BrowserNodeMetadata(metadataEOConfiguration.NodeId + ".EO Sensitivity")
			{
				Ordinal = 12,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				FormFilter = BrowserFormType.Input,
				DisplayText = ApwnResources.BrowserEOSensitivity,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOConfiguration.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				RelativeDataPath = "EO-Sensitivity"
			};
			catalog.RegisterMetadata(metadataEOSensitivity);
			// The template for each sensitivity entry, opened with `MMEOSensit_Setup`. It is
			// registered directly, since no later node refers to it.
			catalog.RegisterMetadata(new BrowserNodeMetadata(metadataEOSensitivity.NodeId + ".Child")
			{
				DefaultFormProgId = "MMEOSensit.MMEOSensit_Setup",
				FormFilter = BrowserFormType.Input,
				IgnoreChildPaths = true,
				IsLeaf = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOSensitivity.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
					}
				}
			});
			// Spec Groups takes `Ordinal` 5, just after Objective's 4.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOConfiguration.NodeId, "Spec Groups", ApwnResources.BrowserSpecGroups)
			{
				Ordinal = 5,
				DefaultFormProgId = "MMEOSpec.MMEOSpec_Specgr",
				FormFilter = BrowserFormType.Mixed,
				RelativeDataPath = "Spec Groups"
			});
			// Local Scripts and Global Scripts differ only in `Ordinal` (9 and 10), data path and
			// their child's ProgId. Both list "SPEC" in `CCPaths`.
			BrowserNodeMetadata metadataEOLocalScripts = new BrowserNodeMetadata(metadataEOConfiguration.NodeId + ".Local Scripts")
			{
				DisplayText = ApwnResources.BrowserLocalScripts,
				Ordinal = 9,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				FormFilter = BrowserFormType.Input,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOConfiguration.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				CCPaths = new System.Collections.ObjectModel.Collection<string>{"SPEC"},
				RelativeDataPath = "Local Scripts"
			};
			catalog.RegisterMetadata(metadataEOLocalScripts);
			// The template for each local script entry, opened with `MMEOScript_Setup`.
			catalog.RegisterMetadata(new BrowserNodeMetadata(metadataEOLocalScripts.NodeId + ".Child")
			{
				DefaultFormProgId = "MMEOScript.MMEOScript_Setup",
				FormFilter = BrowserFormType.Input,
				IgnoreChildPaths = true,
				IsLeaf = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOLocalScripts.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
					}
				}
			});
			BrowserNodeMetadata metadataEOGlobalScripts = new BrowserNodeMetadata(metadataEOConfiguration.NodeId + ".Global Scripts")
			{
				DisplayText = ApwnResources.BrowserGlobalScripts,
				Ordinal = 10,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				FormFilter = BrowserFormType.Input,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOConfiguration.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				CCPaths = new System.Collections.ObjectModel.Collection<string>{"SPEC"},
				RelativeDataPath = "Global Scripts"
			};
			catalog.RegisterMetadata(metadataEOGlobalScripts);
			// The template for each global script entry uses `MMLibScript_Setup` rather than the
			// local-script form.
			catalog.RegisterMetadata(new BrowserNodeMetadata(metadataEOGlobalScripts.NodeId + ".Child")
			{
				DefaultFormProgId = "MMLibScript.MMLibScript_Setup",
				FormFilter = BrowserFormType.Input,
				IgnoreChildPaths = true,
				IsLeaf = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataEOGlobalScripts.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
					}
				}
			});
			// The name "Script Methods" is plural while `RelativeDataPath` is the singular "Script
			// Method". `Ordinal` 11 places it just before EO Sensitivity's 12.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataEOConfiguration.NodeId, "Script Methods", ApwnResources.BrowserScriptMethods)
			{
				Ordinal = 11,
				DefaultFormProgId = "MMScMethod.MMScMethod_Setup",
				FormFilter = BrowserFormType.Input,
				CCPaths = new System.Collections.ObjectModel.Collection<string>{"SMSPEC"},
				RelativeDataPath = "Script Method"
			});
		}
	}
}
