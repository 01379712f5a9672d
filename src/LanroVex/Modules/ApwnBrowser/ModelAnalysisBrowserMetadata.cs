/*
 * Builds the Model Analysis Tools branch. Four folders, Sensitivity, Optimization, Constraint and
 * Data-Fit (`Ordinal` 0 to 3), hang off the root by `Always` rules. The first three share one
 * shape: a `List2D` folder, a `PerCxsChild` template with an input ProgId and a `CCPaths` list,
 * then Input and Results form nodes at ordinals 0 and 1 under that template. Data-Fit nests
 * deeper. It holds a Data-Set folder with typed POINT-DATA and PROFILE-DATA leaves, and a
 * Regression folder whose per-entry template carries its own Input and Results forms.
 */
namespace LanroVex.Modules.ApwnBrowser
{
	using BelneLia.LanroVex.Localization;

	public static class ModelAnalysisBrowserMetadata
	{
		public static void Register(IApwnBrowserMetadataCatalog catalog)
		{
			// Root at `Ordinal` 13, matched under `RootNode` by the key "Model Analysis Tools".
			// `DefaultFormRelativePath` "Sensitivity" equals the Sensitivity folder's
			// `RelativeDataPath`.
			BrowserNodeMetadata metadataModelAnalysis = new BrowserNodeMetadata("RootNode.Model Analysis Tools")
			{
				Ordinal = 13,
				IgnoreChildPaths = true,
				FormFilter = BrowserFormType.Mixed,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				DisplayText = ApwnResources.BrowserModelAnalysisTools,
				DefaultFormRelativePath = "Sensitivity",
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = "RootNode",
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
						ChildKey = "Model Analysis Tools"
					}
				}
			};
			catalog.RegisterMetadata(metadataModelAnalysis);

			// Sensitivity is a plain `BrowserNodeMetadata`, while Optimization and Constraint use
			// `NonBatchProcessMetadata`.
			BrowserNodeMetadata metadataSensitivity = new BrowserNodeMetadata(metadataModelAnalysis.NodeId + ".Sensitivity")
			{
				DisplayText = ApwnResources.BrowserSensitivity,
				Ordinal = 0,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				FormFilter = BrowserFormType.Mixed,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataModelAnalysis.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				RelativeDataPath = "Sensitivity"
			};
			catalog.RegisterMetadata(metadataSensitivity);

			// The only template in this file that sets `DefaultResultsFormProgId`; the Results
			// form below reads it back. `IsLeaf` is not set, and two form nodes are registered
			// beneath it. Its twelve `CCPaths` are copied to the Input form.
			BrowserNodeMetadata metadataSensitivityChild = new BrowserNodeMetadata(metadataSensitivity.NodeId + ".Child")
			{
				DefaultFormProgId = "MMSensitivity.MMSensitivi_Input",
				DefaultResultsFormProgId = "MMSensitivity.MMSensitivi_Result",
				FormFilter = BrowserFormType.Mixed,
				IgnoreChildPaths = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataSensitivity.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
					}
				},
				CCPaths = new System.Collections.ObjectModel.Collection<string>
				{
					"DECL",
					"DEF1",
					"DEF2",
					"VARY1",
					"VARY2",
					"VARY3",
					"TABU",
					"EXECUT",
					"OPT",
					"CASE1",
					"CASE3",
					"CASE4"
				}
			};
			catalog.RegisterMetadata(metadataSensitivityChild);

			// Reads `DefaultFormProgId` and `CCPaths` from the template instead of repeating
			// literals. Edits to the template's values therefore carry into this form.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataSensitivityChild.NodeId, "Input", ApwnResources.BrowserInput)
			{
				Ordinal = 0,
				DefaultFormProgId = metadataSensitivityChild.DefaultFormProgId,
				FormFilter = BrowserFormType.Input,
				CCPaths = metadataSensitivityChild.CCPaths
			});
			// The ProgId comes from the template's `DefaultResultsFormProgId`,
			// `MMSensitivi_Result`.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataSensitivityChild.NodeId, "Results", ApwnResources.BrowserResults)
			{
				Ordinal = 1,
				DefaultFormProgId = metadataSensitivityChild.DefaultResultsFormProgId,
				FormFilter = BrowserFormType.Results
			});

			// Same folder shape as Sensitivity at `Ordinal` 1, but typed
			// `NonBatchProcessMetadata`.
			NonBatchProcessMetadata metadataOptimization = new NonBatchProcessMetadata(metadataModelAnalysis.NodeId + ".Optimization")
			{
				Ordinal = 1,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				DisplayText = ApwnResources.BrowserOptimization,
				FormFilter = BrowserFormType.Mixed,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataModelAnalysis.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				RelativeDataPath = "Optimization"
			};
			catalog.RegisterMetadata(metadataOptimization);

			// Lists seven `CCPaths` and sets no `DefaultResultsFormProgId`. The Results form below
			// therefore names its ProgId as a literal.
			BrowserNodeMetadata metadataOptimizationChild = new BrowserNodeMetadata(metadataOptimization.NodeId + ".Child")
			{
				DefaultFormProgId = "MMOptimization.MMOptimizat_Input",
				FormFilter = BrowserFormType.Mixed,
				IgnoreChildPaths = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataOptimization.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
					}
				},
				CCPaths = new System.Collections.ObjectModel.Collection<string>
				{
					"DEF1",
					"DEF2",
					"VRY1",
					"VRY2",
					"OBJ",
					"EXECUT",
					"DECL"
				}
			};
			catalog.RegisterMetadata(metadataOptimizationChild);

			// Shares the template's input ProgId and its seven `CCPaths`, read back from
			// `metadataOptimizationChild`.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataOptimizationChild.NodeId, "Input", ApwnResources.BrowserInput)
			{
				Ordinal = 0,
				DefaultFormProgId = metadataOptimizationChild.DefaultFormProgId,
				FormFilter = BrowserFormType.Input,
				CCPaths = metadataOptimizationChild.CCPaths
			});
			// The results form comes from a separate `MMBobyqa` component, not from
			// `MMOptimization`.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataOptimizationChild.NodeId, "Results", ApwnResources.BrowserResults)
			{
				Ordinal = 1,
				DefaultFormProgId = "MMBobyqa.MMBobyqa_Result",
				FormFilter = BrowserFormType.Results
			});

			// Constraint folder at `Ordinal` 2, again typed `NonBatchProcessMetadata`.
			NonBatchProcessMetadata metadataConstraint = new NonBatchProcessMetadata(metadataModelAnalysis.NodeId + ".Constraint")
			{
				DisplayText = ApwnResources.BrowserConstraint,
				Ordinal = 2,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				FormFilter = BrowserFormType.Mixed,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataModelAnalysis.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				RelativeDataPath = "Constraint"
			};
			catalog.RegisterMetadata(metadataConstraint);

			// Five `CCPaths`. Like Optimization it has no results ProgId of its own.
			BrowserNodeMetadata metadataConstraintChild = new BrowserNodeMetadata(metadataConstraint.NodeId + ".Child")
			{
				DefaultFormProgId = "MMConstraint.MMConstrain_Input",
				FormFilter = BrowserFormType.Mixed,
				IgnoreChildPaths = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataConstraint.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
					}
				},
				CCPaths = new System.Collections.ObjectModel.Collection<string>
				{
					"DEF1",
					"DEF2",
					"SPEC",
					"DECL",
					"EXECUT"
				}
			};
			catalog.RegisterMetadata(metadataConstraintChild);

			// Reads the input ProgId and `CCPaths` back from the Constraint template.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataConstraintChild.NodeId, "Input", ApwnResources.BrowserInput)
			{
				Ordinal = 0,
				DefaultFormProgId = metadataConstraintChild.DefaultFormProgId,
				FormFilter = BrowserFormType.Input,
				CCPaths = metadataConstraintChild.CCPaths
			});
			// Results open the `MMDesignSpe_Result` form from `MMDesignSpec`.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataConstraintChild.NodeId, "Results", ApwnResources.BrowserResults)
			{
				Ordinal = 1,
				DefaultFormProgId = "MMDesignSpec.MMDesignSpe_Result",
				FormFilter = BrowserFormType.Results
			});

			// The id suffix and data path are "Data-Fit" with a hyphen, while `AliasForNodeSearch`
			// is "Data Fit" with a space. `DefaultFormRelativePath` "Data-Set" matches the
			// Data-Set folder's `RelativeDataPath`.
			BrowserNodeMetadata metadataDataFit = new BrowserNodeMetadata(metadataModelAnalysis.NodeId + ".Data-Fit")
			{
				DisplayText = ApwnResources.BrowserDataFit,
				Ordinal = 3,
				IgnoreChildPaths = true,
				FormFilter = BrowserFormType.Mixed,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				DefaultFormRelativePath = "Data-Set",
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataModelAnalysis.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				RelativeDataPath = "Data-Fit",
				AliasForNodeSearch = "Data Fit"
			};
			catalog.RegisterMetadata(metadataDataFit);

			// Same hyphen/space split as Data-Fit: the path is "Data-Set", the search alias "Data
			// Set".
			BrowserNodeMetadata metadataDataSet = new BrowserNodeMetadata(metadataDataFit.NodeId + ".Data-Set")
			{
				DisplayText = ApwnResources.BrowserDataSet,
				Ordinal = 0,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				FormFilter = BrowserFormType.Input,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataDataFit.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				RelativeDataPath = "Data-Set",
				AliasForNodeSearch = "Data Set"
			};
			catalog.RegisterMetadata(metadataDataSet);

			// The only node in this file with `PlotwizardRules`. `ProgId = { ... }` is a nested
			// collection initializer, so it calls `Add` on the `ProgId` collection that
			// `ApwnPlotwizardRule` already holds. That collection must be non-null at this point
			// or the `Add` throws.
			BrowserNodeMetadata metadataDataSetChildPointData = new BrowserNodeMetadata(metadataDataSet.NodeId + ".POINT-DATA")
			{
				IgnoreChildPaths = true,
				IsLeaf = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataDataSet.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
						ChildKey = "POINT-DATA"
					}
				},
				PlotwizardRules = new ApwnPlotwizardRule
				{
					IsHierarchy = false,
					ProgId = { "WpfPLDATASET.RibbonPlotWizardMgr" }
				},
				DisplayText = "{id}",
				FormFilter = BrowserFormType.Input,
				DefaultFormProgId = "MMDataSet.MMDataSet_PointData"
			};
			catalog.RegisterMetadata(metadataDataSetChildPointData);

			// Matches children of type "PROFILE-DATA" and mirrors POINT-DATA, but carries no plot
			// wizard rule.
			BrowserNodeMetadata metadataDataSetChildProfileData = new BrowserNodeMetadata(metadataDataSet.NodeId + ".PROFILE-DATA")
			{
				IgnoreChildPaths = true,
				IsLeaf = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataDataSet.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
						ChildKey = "PROFILE-DATA"
					}
				},
				DisplayText = "{id}",
				FormFilter = BrowserFormType.Input,
				DefaultFormProgId = "MMDataSet.MMDataSet_ProfileData"
			};
			catalog.RegisterMetadata(metadataDataSetChildProfileData);

			// The id suffix is upper-case ".REGRESSION" while `RelativeDataPath` is "Regression".
			BrowserNodeMetadata metadataDataFitRegression = new BrowserNodeMetadata(metadataDataFit.NodeId + ".REGRESSION")
			{
				DisplayText = ApwnResources.BrowserRegression,
				Ordinal = 1,
				FormFilter = BrowserFormType.Mixed,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataDataFit.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				RelativeDataPath = "Regression"
			};
			catalog.RegisterMetadata(metadataDataFitRegression);

			// Unlike the other templates here, it shows "{id}" and has no `CCPaths`; those are set
			// on its Input form instead.
			BrowserNodeMetadata metadataDataFitRegressionChild = new BrowserNodeMetadata(metadataDataFitRegression.NodeId + ".Child")
			{
				DefaultFormProgId = "MMDataFit.MMDataFit_Input",
				IgnoreChildPaths = true,
				FormFilter = BrowserFormType.Mixed,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataDataFitRegression.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
					}
				},
				DisplayText = "{id}"
			};
			catalog.RegisterMetadata(metadataDataFitRegressionChild);

			// `Ordinal` 10 and 20 here, not 0 and 1 as in the sibling folders. The input ProgId
			// repeats the template's literal and is not read from it. `CCPaths` lists "HASPAR" and
			// "DATA".
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataDataFitRegressionChild.NodeId, "Input", ApwnResources.BrowserInput)
			{
				Ordinal = 10,
				DefaultFormProgId = "MMDataFit.MMDataFit_Input",
				FormFilter = BrowserFormType.Input,
				CCPaths = new System.Collections.ObjectModel.Collection<string>
				{
					"HASPAR",
					"DATA"
				}
			});

			// Results use `MMDataFit_Result`; the template sets no results ProgId to read from.
			catalog.RegisterMetadata(new BrowserFormNodeMetadata(metadataDataFitRegressionChild.NodeId, "Results", ApwnResources.BrowserResults)
			{
				Ordinal = 20,
				DefaultFormProgId = "MMDataFit.MMDataFit_Result",
				FormFilter = BrowserFormType.Results
			});
		}
	}
}
