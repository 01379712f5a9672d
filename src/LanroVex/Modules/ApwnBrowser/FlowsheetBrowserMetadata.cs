/*
 * Builds the Flowsheet branch. A root node matched by name under `RootNode` holds three `Always`
 * folders: Section, Custom Forms and Batch Process Plots. Each folder is followed by a leaf
 * template for its entries. Every parent is registered before its child, and each child id is the
 * parent's `NodeId` plus a suffix such as ".Section" or ".Child".
 */
namespace LanroVex.Modules.ApwnBrowser
{
	using BelneLia.LanroVex.Localization;

	public static class FlowsheetBrowserMetadata
	{
		public static void Register(IApwnBrowserMetadataCatalog catalog)
		{
			// Root of the branch, matched under `RootNode` with the key "Flowsheet".
			// `DefaultFormRelativePath` "Section" equals the Section folder's `RelativeDataPath`
			// below, so the two must change together. Its `CCPaths` holds the single entry "MAIN".
			BrowserNodeMetadata metadataFlowsheet = new BrowserNodeMetadata("RootNode.Flowsheet")
			{
				Ordinal = 4,
				IgnoreChildPaths = true,
				FormFilter = BrowserFormType.Input,
				DisplayText = ApwnResources.BrowserFlowsheet,
				DefaultFormProgId = "MMFlowshForm.MMFlowsh_ObjMan",
				DefaultFormRelativePath = "Section",
				CCPaths = new System.Collections.ObjectModel.Collection<string>
				{
					"MAIN"
				},
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = "RootNode",
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
						ChildKey = "Flowsheet"
					}
				}
			};
			catalog.RegisterMetadata(metadataFlowsheet);

			// `CCPaths` reuses the Flowsheet node's value rather than a new list, so Section lists
			// "MAIN" as well. Editing the root's list above changes what Section gets.
			BrowserNodeMetadata metadataFlowsheetSection = new BrowserNodeMetadata(metadataFlowsheet.NodeId + ".Section")
			{
				DisplayText = ApwnResources.BrowserSection,
				Ordinal = 0,
				DefaultFormProgId = "MMFlowshForm.MMFlowsh_ObjMan",
				CCPaths = metadataFlowsheet.CCPaths,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataFlowsheet.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				RelativeDataPath = "Section"
			};
			catalog.RegisterMetadata(metadataFlowsheetSection);

			// Each section entry opens `MMFlowsh_Input`, while the folder and root both open
			// `MMFlowsh_ObjMan`.
			BrowserNodeMetadata metadataFlowsheetSectionChild = new BrowserNodeMetadata(metadataFlowsheetSection.NodeId + ".Child")
			{
				DefaultFormProgId = "MMFlowshForm.MMFlowsh_Input",
				IgnoreChildPaths = true,
				IsLeaf = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataFlowsheetSection.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
					}
				}
			};
			catalog.RegisterMetadata(metadataFlowsheetSectionChild);

			BrowserNodeMetadata metadataFlowsheetCustomForms = new BrowserNodeMetadata(metadataFlowsheet.NodeId + ".Custom Forms")
			{
				DisplayText = ApwnResources.BrowserCustomForms,
				Ordinal = 1,
				DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataFlowsheet.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				FormFilter = BrowserFormType.Mixed,
				RelativeDataPath = "Custom Forms"
			};
			catalog.RegisterMetadata(metadataFlowsheetCustomForms);
			// Uses the `CustomFormBrowserNodeMetadata` subtype with the `MMCustomForms.CustomForm`
			// ProgId, but is otherwise the same leaf-template shape as the section child.
			CustomFormBrowserNodeMetadata metadataFlowsheetCustomFormsChild = new CustomFormBrowserNodeMetadata(metadataFlowsheetCustomForms.NodeId + ".Child")
			{
				DefaultFormProgId = "MMCustomForms.CustomForm",
				IgnoreChildPaths = true,
				IsLeaf = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataFlowsheetCustomForms.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
					}
				}
			};
			catalog.RegisterMetadata(metadataFlowsheetCustomFormsChild);
			// Uses `BatchProcessMetadata` and opens `BatchProcessPlots_ObjManager` instead of the
			// `List2D` form used by the Custom Forms folder.
			BatchProcessMetadata metadataBatchProcessPlots = new BatchProcessMetadata(metadataFlowsheet.NodeId + ".Batch Process Plots")
			{
				DisplayText = ApwnResources.BrowserBatchProcessPlots,
				Ordinal = 1,
				DefaultFormProgId = "MMGeneric.BatchProcessPlots_ObjManager",
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataFlowsheet.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.Always
					}
				},
				FormFilter = BrowserFormType.Mixed,
				RelativeDataPath = "Batch Process Plots"
			};
			catalog.RegisterMetadata(metadataBatchProcessPlots);
			// `BatchProcessPlotMetadata` entries are the only leaf template in this file with no
			// `DefaultFormProgId` set here.
			BatchProcessPlotMetadata metadataBatchProcessPlotsChild = new BatchProcessPlotMetadata(metadataBatchProcessPlots.NodeId + ".Child")
			{
				IgnoreChildPaths = true,
				IsLeaf = true,
				MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>
				{
					new BrowserChildNodeMatchingRule
					{
						ParentNodeId = metadataBatchProcessPlots.NodeId,
						MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
					}
				}
			};
			catalog.RegisterMetadata(metadataBatchProcessPlotsChild);
		}
	}
}
