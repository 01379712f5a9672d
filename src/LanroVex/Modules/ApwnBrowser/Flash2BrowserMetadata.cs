/*
 * Builds the browser tree description for a FLASH2 block by creating metadata objects and passing
 * each one to the catalog given to Register, which is the only way data leaves the method. The
 * block node is built first, and later entries read its NodeId, CCPaths, DefaultFormProgId,
 * DefaultResultsFormProgId and StatusPanes. Form entries take their parent id as a constructor
 * argument, while sub-nodes name their parent in a matching rule. The EO Modeling, Ports and
 * HCURVES nodes build their ids by appending suffixes to the parent's NodeId, so each id depends
 * on the block's id.
 */
using System.Collections.ObjectModel;

using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Metadata definition for FLASH2 block node and its forms in the block sub tree.
    /// </summary>
    public static class Flash2BrowserMetadata
    {
        #region Methods

        /// <summary>
        /// Registers metadata definition for FLASH2 block node.
        /// </summary>
        /// <param name="catalog">Catalog to be registered.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The block node is kept in a local because every later registration reads its NodeId
            // or one of its property values. CCPaths and ProgId use collection initializers
            // without new, and in C# these call Add on the collection the getter already returns,
            // so both must be non-null straight after construction.
            BrowserBlockNodeMetadata flash2Metadata = new BrowserBlockNodeMetadata("FLASH2")
            {
                DefaultFormProgId = "MMFLASH2.MMFLASH2_INPUT",
                FormFilter = BrowserFormType.Mixed,
                CCPaths =
                {
                    "OPT1",
                    "SLID1",
                    "FREE2",
                    "UTLRED",
                    "PSDCOMA",
                    "OVDISTC",
                    "SUBLOCC"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                },
                DefaultResultsFormProgId = "MMFLASH2.MMFLASH2_RESULT"
            };

            // The block node is registered before any entry whose constructor or matching rule
            // names its NodeId, and Register keeps that order throughout.
            catalog.RegisterMetadata(flash2Metadata);

            // The Input form passes the block's NodeId to its constructor and reads
            // DefaultFormProgId and CCPaths back from flash2Metadata instead of repeating the
            // literals, so editing those values at the block node changes this form too. It gets
            // its own new ApwnPlotwizardRule with the same settings rather than reusing the
            // block's.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash2Metadata.NodeId,
                                                                 "Input",
                                                                 ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = flash2Metadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = flash2Metadata.CCPaths,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                }
            }
            );

            // Unlike the other entries, CCPaths here is assigned a new Collection<string>, which
            // replaces the collection the property held instead of adding to it; this is the
            // reason for the System.Collections.ObjectModel import. No PlotwizardRules are set,
            // and Ordinal 32 falls between Input at 0 and Block Options at 34.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash2Metadata.NodeId,
                                                                 "Dynamic",
                                                                 ApwnResources.BrowserDynamic)
            {
                Ordinal = 32,
                DefaultFormProgId = "MMFLASH2.MMFLASH2_DYNAM",
                FormFilter = BrowserFormType.Input,
                CCPaths = new Collection<string>()
                {
                    "DYNCSH0",
                    "DYNCSH1",
                    "DYNCSH3",
                    "DYNSH1"
                }
            }
            );

            // Block Options uses a prog id with a different prefix from the other FLASH2 forms and
            // lists its own five paths instead of the block's.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash2Metadata.NodeId,
                                                                 "Block Options",
                                                                 ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 34,
                DefaultFormProgId = "MMMIXER.MMMIXER_BLOCKO",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "BKOP",
                    "GENBLKOP",
                    "SMSPEC",
                    "EODEF",
                    "L2CP2"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                }
            }
            );

            // EO Modeling is a full node, not a form entry. Its id is the block's NodeId with ".EO
            // Modeling" appended, space included: if NodeId returns the constructor argument, the
            // id is "FLASH2.EO Modeling". Its parent comes from MatchingRules. StatusPanes is read
            // from the block node, which Register never sets, so it carries whatever the block was
            // constructed with.
            BrowserNodeMetadata eoMetadata =new BrowserNodeMetadata(flash2Metadata.NodeId + ".EO Modeling")
            {
                DisplayText = ApwnResources.BrowserEOModeling,
                Ordinal = 36,
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flash2Metadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                CCPaths =
                {
                    "IVSPEC",
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2"
                },
                StatusPanes = flash2Metadata.StatusPanes
            };
            // Registered before the three forms below, which pass eoMetadata.NodeId to their
            // constructors.
            catalog.RegisterMetadata(eoMetadata);
            // EO Variables uses the same prog id as its parent node, sets IsEOForm and lists no
            // CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoMetadata.NodeId,
                                                                 "EO Variables",
                                                                 ApwnResources.BrowserEOVariables)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMFORMSVCLIB.EOTAB",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            }
                );
            // EO Input and Spec Groups divide the parent's four paths between them: IVSPEC here,
            // and the three SG paths in Spec Groups.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoMetadata.NodeId,
                                                                 "EO Input",
                                                                 ApwnResources.BrowserEOInput)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "IVSPEC"
                }
            }
            );
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(eoMetadata.NodeId,
                                                                 "Spec Groups",
                                                                 ApwnResources.BrowserSpecGroups)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMEOSPEC.MMEOSPEC_SPECGR",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "SGSPEC",
                    "SGVAR1",
                    "SGVAR2"
                }
            }
            );

            // Ports nests one level deeper by appending ".Ports" to the EO Modeling id, for
            // example "FLASH2.EO Modeling.Ports" when the block id is "FLASH2". Its
            // RelativeDataPath follows the same "Subobjects." pattern that HCURVES uses.
            BrowserNodeMetadata portsMetadata = new BrowserNodeMetadata(eoMetadata.NodeId + ".Ports")
            {
                DisplayText = ApwnResources.BrowserPorts,
                Ordinal = 7,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort_ObjMan",
                FormFilter = BrowserFormType.Input,
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = eoMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Subobjects.Ports"
            };
            catalog.RegisterMetadata(portsMetadata);
            // This ".Child" entry matches under Ports with PerCxsChild rather than Always. It sets
            // IgnoreChildPaths but not IsLeaf, unlike the HCURVES child.
            catalog.RegisterMetadata(new BrowserNodeMetadata(portsMetadata.NodeId + ".Child")
            {
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMMixer.MMMixer_EOPort",
                FormFilter = BrowserFormType.Input,
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = portsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            }
            );

            // Results reads the block's DefaultResultsFormProgId, so the block node and this form
            // name the same results form from a single literal.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash2Metadata.NodeId,
                                                                 "Results",
                                                                 ApwnResources.BrowserResults)
            {
                Ordinal = 41,
                DefaultFormProgId = flash2Metadata.DefaultResultsFormProgId,
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                }
            }
            );

            // HCURVES has Ordinal 1, lower than every form ordinal under the block except Input's
            // 0. It lists a single path.
            BrowserNodeMetadata hcurvesMetadata = new BrowserNodeMetadata(flash2Metadata.NodeId + ".HCURVES")
            {
                DisplayText = ApwnResources.BrowserHCurves,
                Ordinal = 1,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flash2Metadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths =
                {
                    "COMPOBJ"
                },
                RelativeDataPath = "Subobjects.Hcurves"
            };
            catalog.RegisterMetadata(hcurvesMetadata);
            // The HCURVES child template is marked IsLeaf, sets no CCPaths and has no forms
            // registered under it.
            catalog.RegisterMetadata(new BrowserNodeMetadata(hcurvesMetadata.NodeId + ".Child")
            {
                IsLeaf = true,
                DefaultFormProgId = "MMFLASH2.MMFLASH2_HCURVE",
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = hcurvesMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                FormFilter = BrowserFormType.Mixed
            }
                );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash2Metadata.NodeId,
                                                                 "Stream Results",
                                                                 ApwnResources.BrowserStreamResults)
            {
                Ordinal = 61,
                DefaultFormProgId = "MMBlkStrSum.MMBlkStrSum_SummM",
                FormFilter = BrowserFormType.Results,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                }
            }
            );

            // Each pair in ExtraFormParameters calls Add(key, value) on the existing collection.
            // The values mix strings and the integer 287, so Add must accept both types. The
            // design-spec Model Summary in the flowsheeting options metadata repeats the same four
            // pairs.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flash2Metadata.NodeId,
                                                                 "Model Summary",
                                                                 ApwnResources.BrowserModelSummary)
            {
                Ordinal = 63,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters =
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" }
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    IsHierarchy = true,
                    ProgId =
                    {
                        "WpfPLSOLID.RibbonPlotWizardMgr"
                    },
                    ContextPath = ""
                }
            }
            );
        }

        #endregion Methods
    }
}
