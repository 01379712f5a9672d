/*
 * Fills a browser metadata catalog with the built-in tree node descriptions. Each description is
 * built as an object and handed to catalog.RegisterMetadata in a single pass. The method registers
 * two roots, then an Analysis node and twenty folders whose ids extend the Analysis id. Each
 * folder is paired with an "Input" form node built from the folder's NodeId that reads several of
 * the folder's values after the folder object exists. It then registers top-level Blocks, Sensors,
 * Controllers and Streams nodes and three hidden RootNode children. Last comes a long run of
 * static Register calls that all receive the same catalog.
 */
namespace LanroVex.Modules.ApwnBrowser
{
    using System.Collections.ObjectModel;

    using BelneLia.LanroVex.Localization;

    /// <summary>
    /// Registers builtin APWN browser node metadata.
    /// </summary>
    internal static class BuiltinBrowserMetadata
    {
        /// <summary>
        /// Registers the built-in browser metadata for tree nodes into the specified catalog.
        /// </summary>
        /// <param name="catalog">The browser metadata catalog instance </param>
        internal static void RegisterBuiltInMetadata(IApwnBrowserMetadataCatalog catalog)
        {
            // A null catalog makes this first call throw a NullReferenceException, so nothing at
            // all is registered. RootNode and PropertiesRootNode both set FormFilter Mixed and
            // UseChildTypeAsDefaultKey false. The four top-level list nodes near the end set
            // UseChildTypeAsDefaultKey to true instead.
            catalog.RegisterMetadata(new BrowserNodeMetadata("RootNode")
            {
                FormFilter = BrowserFormType.Mixed,
                UseChildTypeAsDefaultKey = false
            });
            // Registered with the same two settings as RootNode. It has no matching rule, ordinal
            // or display text, and nothing in this method links it to RootNode.
            catalog.RegisterMetadata(new BrowserNodeMetadata("PropertiesRootNode")
            {
                FormFilter = BrowserFormType.Mixed,
                UseChildTypeAsDefaultKey = false
            });
            // Every folder below derives its id from analysis.NodeId plus a dot and a suffix, so
            // changing this id changes all twenty folder ids; with NodeId "RootNode.Analysis" the
            // GENERIC folder becomes "RootNode.Analysis.GENERIC". This node sets things the
            // folders do not: localized DisplayText, Ordinal 3 and RelativeDataPath
            // "Properties.Analysis". Its FormFilter is Input, while the first eight folders use
            // Mixed.
            BrowserNodeMetadata analysis = new BrowserNodeMetadata("RootNode.Analysis")
            {
                Ordinal = 3,
                DisplayText = ApwnResources.BrowserAnalysis,
                DefaultFormProgId = "MMGENERIC.MMGENERIC_LIST2D",
                RelativeDataPath = "Properties.Analysis",
                FormFilter = BrowserFormType.Input
            };
            // The folders' matching rules name their parent through analysis.NodeId rather than a
            // literal, so they stay in step with the id set above.
            catalog.RegisterMetadata(analysis);

            // GENERIC folder
            BrowserNodeMetadata analysisGenericFolder = new BrowserNodeMetadata(analysis.NodeId + ".GENERIC")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Each folder carries exactly one rule: PerCxsChildByType under the
                        // Analysis node, with ChildKey equal to the folder's id suffix, here
                        // GENERIC. All twenty folders keep ChildKey and suffix identical. GENERIC
                        // is one of seven folders with no IsHidden setting. It is one of three,
                        // with GIBBS and STREAM, that set no PlotwizardRules.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "GENERIC",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_GEN.MMANALYSIS_GEN_IN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "STRM",
                    "COMPVARY",
                    "TABU",
                    "BKOP"
                }
            };
            // GENERIC's CCPaths has four entries, as does PURE's; the others set three, two or
            // none. Every CCPaths list this method builds ends with BKOP.
            catalog.RegisterMetadata(analysisGenericFolder);
            // Pairs the folder with a form node built from the folder's NodeId, the key "Input"
            // and the localized BrowserInput text, with Ordinal 0. DefaultFormProgId and CCPaths
            // are read from the folder object, so the folder must be constructed first. CCPaths
            // receives the same Collection instance rather than a copy, so adding an entry through
            // either node changes both. FormFilter is repeated as a literal, so changing one
            // node's filter does not change the other.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisGenericFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisGenericFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = analysisGenericFolder.CCPaths
            });

            // MIXTURE folder
            BrowserNodeMetadata analysisMixtureFolder = new BrowserNodeMetadata(analysis.NodeId + ".MIXTURE")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // MIXTURE's CCPaths is GENERIC's list without TABU. It adds a
                        // PlotwizardRules value with an empty ContextPath and IsHierarchy false.
                        // ProgId = { ... } is a collection initializer on an existing property. It
                        // calls Add on the collection ApwnPlotwizardRule already holds, so that
                        // property must be non-null after construction or this line throws.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "MIXTURE",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_MIX.MMANALYSIS_MIX_IN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "STRM",
                    "COMPVARY",
                    "BKOP"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Registered before its form node is built; the form reads DefaultFormProgId, CCPaths
            // and PlotwizardRules from this object.
            catalog.RegisterMetadata(analysisMixtureFolder);
            // One of only three form nodes, with BINARY and SOLUBILITY, that also take the
            // folder's PlotwizardRules. The rest either have no folder rule to copy or leave the
            // property as constructed.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisMixtureFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisMixtureFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = analysisMixtureFolder.CCPaths,
                PlotwizardRules = analysisMixtureFolder.PlotwizardRules
            });

            // PTENVELOPE folder
            BrowserNodeMetadata analysisPTEnvelopeFolder = new BrowserNodeMetadata(analysis.NodeId + ".PTENVELOPE")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // PTENVELOPE's CCPaths replaces COMPVARY with ENVE, giving STRM, ENVE,
                        // BKOP. Like MIXTURE it defines a plot wizard rule naming the same ProgId
                        // entry.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "PTENVELOPE",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_PTEN.MMANALYSIS_PTEN_IN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "STRM",
                    "ENVE",
                    "BKOP"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Registered visible, as it sets no IsHidden; it is the last of the three visible
            // Mixed folders.
            catalog.RegisterMetadata(analysisPTEnvelopeFolder);
            // No PlotwizardRules is assigned here, so this form node keeps whatever the
            // BrowserFormNodeMetadata constructor leaves in that property, even though its folder
            // defines a rule.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisPTEnvelopeFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisPTEnvelopeFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = analysisPTEnvelopeFolder.CCPaths
            });

            // BINARY folder
            BrowserNodeMetadata analysisBinaryFolder = new BrowserNodeMetadata(analysis.NodeId + ".BINARY")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // BINARY is the first folder with IsHidden true. Every folder from here
                        // through DISCUR is hidden; POINT, CMPFL, CMPST and PETRO are not. Its
                        // DefaultFormProgId string is reused unchanged by TXY, PXY and GIBBS.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "BINARY",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_BI.MMANALYSIS_BI_INP",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "SYS",
                    "TABU",
                    "BKOP"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // BINARY's CCPaths content (SYS, TABU, BKOP) matches SOLUBILITY's. Each folder builds
            // its own Collection, so editing one list does not touch the other.
            catalog.RegisterMetadata(analysisBinaryFolder);
            // Copies the folder's PlotwizardRules as well as CCPaths, the same set of shared
            // values as the MIXTURE form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisBinaryFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisBinaryFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = analysisBinaryFolder.CCPaths,
                PlotwizardRules = analysisBinaryFolder.PlotwizardRules
            });

            // PURE folder
            BrowserNodeMetadata analysisPureFolder = new BrowserNodeMetadata(analysis.NodeId + ".PURE")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // PURE's four CCPaths entries are COMP, TEMPPRES, TABU and BKOP. Its
                        // hidden flag, Mixed filter and plot wizard rule follow BINARY's pattern.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "PURE",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_PURE.MMANALYSIS_PURE_IN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "COMP",
                    "TEMPPRES",
                    "TABU",
                    "BKOP"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Hidden folders are still registered with full metadata and a matching rule, exactly
            // like the visible ones.
            catalog.RegisterMetadata(analysisPureFolder);
            // Takes CCPaths from the folder but not PlotwizardRules, so the form and folder differ
            // in that one value.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisPureFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisPureFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = analysisPureFolder.CCPaths
            });

            // SOLUBILITY folder
            BrowserNodeMetadata analysisSolubilityFolder = new BrowserNodeMetadata(analysis.NodeId + ".SOLUBILITY")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // SOLUBILITY has the same CCPaths content as BINARY but its own
                        // DefaultFormProgId. The trailing comma after PlotwizardRules is allowed
                        // in C# object initializers and changes nothing.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "SOLUBILITY",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_SOLUBILITY.MMANALYSIS_SOLUBILITY",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "SYS",
                    "TABU",
                    "BKOP"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                },
            };
            // Registered before its form node, which reads three values from it.
            catalog.RegisterMetadata(analysisSolubilityFolder);
            // Third and last form node to copy the folder's PlotwizardRules.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisSolubilityFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisSolubilityFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = analysisSolubilityFolder.CCPaths,
                PlotwizardRules = analysisSolubilityFolder.PlotwizardRules
            });

            // RESIDUE folder
            BrowserNodeMetadata analysisResidueFolder = new BrowserNodeMetadata(analysis.NodeId + ".RESIDUE")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // RESIDUE's CCPaths has two entries, RESD and BKOP; TERDIAGRAM's likewise
                        // has two, TERN and BKOP.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "RESIDUE",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_RES.MMANALYSIS_RES_IN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "RESD",
                    "BKOP"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Hidden like the folders on either side of it in this list.
            catalog.RegisterMetadata(analysisResidueFolder);
            // Copies CCPaths only; the folder's PlotwizardRules is not passed on to this form
            // node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisResidueFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisResidueFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = analysisResidueFolder.CCPaths
            });

            // TERDIAGRAM folder
            BrowserNodeMetadata analysisTerdiagramFolder = new BrowserNodeMetadata(analysis.NodeId + ".TERDIAGRAM")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // TERDIAGRAM is the last folder with FormFilter Mixed and the last to
                        // build a CCPaths list; every later folder uses Input and sets no CCPaths.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "TERDIAGRAM",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_TER.MMANALYSIS_TER_IN",
                FormFilter = BrowserFormType.Mixed,
                CCPaths = new Collection<string>()
                {
                    "TERN",
                    "BKOP"
                },
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Registered with the same hidden, Mixed, plot-wizard settings as RESIDUE.
            catalog.RegisterMetadata(analysisTerdiagramFolder);
            // Same pattern as RESIDUE's form node: CCPaths copied, PlotwizardRules not.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisTerdiagramFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisTerdiagramFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Mixed,
                CCPaths = analysisTerdiagramFolder.CCPaths
            });

            // TXY folder
            BrowserNodeMetadata analysisTXYFolder = new BrowserNodeMetadata(analysis.NodeId + ".TXY")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // From TXY onward each folder sets FormFilter Input and assigns no
                        // CCPaths. Its form node repeats Input as a literal. TXY shares BINARY's
                        // DefaultFormProgId.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "TXY",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_BI.MMANALYSIS_BI_INP",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Registered before the form node that reads its values.
            catalog.RegisterMetadata(analysisTXYFolder);
            // CCPaths = analysisTXYFolder.CCPaths copies a value no line here assigned, so the
            // form node gets whatever BrowserNodeMetadata holds by default. The same applies to
            // every later form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisTXYFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisTXYFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisTXYFolder.CCPaths,
            });

            // PXY folder
            BrowserNodeMetadata analysisPXYFolder = new BrowserNodeMetadata(analysis.NodeId + ".PXY")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // PXY matches TXY in every setting except the id suffix and ChildKey,
                        // including the shared DefaultFormProgId.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "PXY",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_BI.MMANALYSIS_BI_INP",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Registered hidden, like TXY.
            catalog.RegisterMetadata(analysisPXYFolder);
            // Unlike the neighbouring form nodes, this initializer has no trailing comma; the
            // settings are the same.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisPXYFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisPXYFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisPXYFolder.CCPaths
            });

            // GIBBS folder
            BrowserNodeMetadata analysisGibbsFolder = new BrowserNodeMetadata(analysis.NodeId + ".GIBBS")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // GIBBS, like STREAM, sets neither CCPaths nor PlotwizardRules. After the
                        // rule it sets only IsHidden, IgnoreChildPaths, DefaultFormProgId and
                        // FormFilter.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "GIBBS",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_BI.MMANALYSIS_BI_INP",
                FormFilter = BrowserFormType.Input,
            };
            // Last folder using the DefaultFormProgId shared with BINARY.
            catalog.RegisterMetadata(analysisGibbsFolder);
            // Reads DefaultFormProgId and CCPaths from the folder; both form and folder use
            // FormFilter Input.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisGibbsFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisGibbsFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisGibbsFolder.CCPaths,
            });

            // STREAM folder
            BrowserNodeMetadata analysisStreamFolder = new BrowserNodeMetadata(analysis.NodeId + ".STREAM")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // From STREAM through PETRO all nine folders use one DefaultFormProgId
                        // string. That makes it the most reused form id in this method.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "STREAM",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                FormFilter = BrowserFormType.Input,
            };
            // Registered hidden, with no plot wizard rule.
            catalog.RegisterMetadata(analysisStreamFolder);
            // Same four settings as the GIBBS form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisStreamFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisStreamFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisStreamFolder.CCPaths,
            });

            // BUBBLE folder
            BrowserNodeMetadata analysisBubbleFolder = new BrowserNodeMetadata(analysis.NodeId + ".BUBBLE")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // BUBBLE, PVCUR, TVCUR and DISCUR differ only in id suffix and ChildKey.
                        // Each is hidden, uses the Input filter and the shared STREAM form id, and
                        // defines a plot wizard rule.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "BUBBLE",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Registered before its form node, which copies DefaultFormProgId and CCPaths but not
            // the plot wizard rule.
            catalog.RegisterMetadata(analysisBubbleFolder);
            // The folder's plot wizard rule is not copied here, which holds for every form node
            // from PTENVELOPE onward except BINARY and SOLUBILITY.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisBubbleFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisBubbleFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisBubbleFolder.CCPaths,
            });

            // PVCUR folder
            BrowserNodeMetadata analysisPVCurFolder = new BrowserNodeMetadata(analysis.NodeId + ".PVCUR")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Settings identical to BUBBLE apart from the PVCUR suffix and ChildKey.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "PVCUR",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Registered hidden.
            catalog.RegisterMetadata(analysisPVCurFolder);
            // Same shape as the BUBBLE form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisPVCurFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisPVCurFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisPVCurFolder.CCPaths,
            });

            // TVCUR folder
            BrowserNodeMetadata analysisTVCurFolder = new BrowserNodeMetadata(analysis.NodeId + ".TVCUR")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Settings identical to BUBBLE apart from the TVCUR suffix and ChildKey.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "TVCUR",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Registered hidden.
            catalog.RegisterMetadata(analysisTVCurFolder);
            // Same shape as the BUBBLE form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisTVCurFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisTVCurFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisTVCurFolder.CCPaths,
            });

            // DISCUR folder
            BrowserNodeMetadata analysisDisCurFolder = new BrowserNodeMetadata(analysis.NodeId + ".DISCUR")
            {
                IgnoreChildPaths = true,
                IsHidden = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // Last hidden folder; it uses the same settings as BUBBLE.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "DISCUR",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Registered hidden.
            catalog.RegisterMetadata(analysisDisCurFolder);
            // Same shape as the BUBBLE form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisDisCurFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisDisCurFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisDisCurFolder.CCPaths,
            });

            // Analysis/POINT
            BrowserNodeMetadata analysisPointFolder = new BrowserNodeMetadata(analysis.NodeId + ".POINT")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // POINT sets no IsHidden, so the property keeps its default, as it does
                        // for CMPFL, CMPST and PETRO. Otherwise POINT is configured like DISCUR.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "POINT",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // First of the four visible Input folders that close the Analysis group.
            catalog.RegisterMetadata(analysisPointFolder);
            // Same shape as the other Input form nodes.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisPointFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisPointFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisPointFolder.CCPaths,
            });

            // Analysis/CMPFL
            BrowserNodeMetadata analysisCmpflFolder = new BrowserNodeMetadata(analysis.NodeId + ".CMPFL")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // CMPFL matches POINT apart from its suffix and ChildKey.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "CMPFL",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Registered visible.
            catalog.RegisterMetadata(analysisCmpflFolder);
            // Same shape as the POINT form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisCmpflFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisCmpflFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisCmpflFolder.CCPaths,
            });

            // Analysis/CMPST
            BrowserNodeMetadata analysisCmpstFolder = new BrowserNodeMetadata(analysis.NodeId + ".CMPST")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // CMPST matches POINT apart from its suffix and ChildKey.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "CMPST",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // Registered visible.
            catalog.RegisterMetadata(analysisCmpstFolder);
            // Same shape as the POINT form node.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisCmpstFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisCmpstFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisCmpstFolder.CCPaths,
            });

            // Analysis/PETRO
            BrowserNodeMetadata analysisPetroFolder = new BrowserNodeMetadata(analysis.NodeId + ".PETRO")
            {
                IgnoreChildPaths = true,
                MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                {
                    new BrowserChildNodeMatchingRule
                    {
                        // PETRO is the last Analysis folder and matches POINT apart from its
                        // suffix and ChildKey.
                        ParentNodeId = analysis.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
                        ChildKey = "PETRO",
                    }
                },
                DefaultFormProgId = "MMANALYSIS_STM.MMANALYSIS_STM",
                FormFilter = BrowserFormType.Input,
                PlotwizardRules = new ApwnPlotwizardRule()
                {
                    ContextPath = string.Empty,
                    ProgId = { "WpfPLANALYSIS.RibbonPlotWizardMgr" },
                    IsHierarchy = false
                }
            };
            // After this call all twenty folders and their twenty form nodes are registered.
            catalog.RegisterMetadata(analysisPetroFolder);
            // The final form node of the Analysis group.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(
                analysisPetroFolder.NodeId,
                "Input",
                ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = analysisPetroFolder.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = analysisPetroFolder.CCPaths,
            });

            // Blocks
            catalog.RegisterMetadata(
                new BrowserNodeMetadata("RootNode.Blocks")
                {
                    Ordinal = 6,
                    UseChildTypeAsDefaultKey = true,
                    DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                    DisplayText = ApwnResources.BrowserBlocks,
                    FormFilter = BrowserFormType.Mixed,

                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            // Top-level list nodes match by name (PerCxsChildByName) under the
                            // literal "RootNode", not by type under Analysis. ChildKey equals the
                            // text after "RootNode." in the node id. Blocks has Ordinal 6.
                            ParentNodeId = "RootNode",
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                            ChildKey = "Blocks",
                        }
                    }
                });

            // Sensors
            catalog.RegisterMetadata(
                new BrowserSensorNodeMetadata("RootNode.Sensors")
                {
                    Ordinal = 7,
                    UseChildTypeAsDefaultKey = true,
                    DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                    DisplayText = ApwnResources.BrowserSensors,
                    FormFilter = BrowserFormType.Mixed,

                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            // Built as BrowserSensorNodeMetadata rather than the base type, but
                            // otherwise set up like Blocks, with Ordinal 7.
                            ParentNodeId = "RootNode",
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                            ChildKey = "Sensors",
                        }
                    }
                });

            // Controller
            catalog.RegisterMetadata(
                new BrowserControllerNodeMetadata("RootNode.Controllers", false)
                {
                    Ordinal = 8,
                    UseChildTypeAsDefaultKey = true,
                    DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                    DisplayText = ApwnResources.BrowserControllers,
                    FormFilter = BrowserFormType.Mixed,

                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            // BrowserControllerNodeMetadata takes a second constructor argument,
                            // passed false here. Ordinal 8 is the highest in this method.
                            ParentNodeId = "RootNode",
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                            ChildKey = "Controllers",
                        }
                    }
                });

            // Streams
            catalog.RegisterMetadata(
                new BrowserNodeMetadata("RootNode.Streams")
                {
                    Ordinal = 5,
                    UseChildTypeAsDefaultKey = true,
                    DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                    DisplayText = ApwnResources.BrowserStreams,
                    FormFilter = BrowserFormType.Mixed,

                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            // Registration order does not follow Ordinal. Streams has 5, yet it is
                            // registered after Blocks (6), Sensors (7) and Controllers (8).
                            ParentNodeId = "RootNode",
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                            ChildKey = "Streams",
                        }
                    }
                });

            // EO Flowsheet
            catalog.RegisterMetadata(
                new BrowserNodeMetadata("RootNode.EO Flowsheet")
                {
                    IsHidden = true,

                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            // This node and the next two set only IsHidden and a by-name rule,
                            // with no ordinal, form id or display text. Their ids and ChildKeys
                            // contain spaces, kept identical after the "RootNode." prefix.
                            ParentNodeId = "RootNode",
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                            ChildKey = "EO Flowsheet",
                        }
                    }
                });

            // Sizing and Costing
            catalog.RegisterMetadata(
                new BrowserNodeMetadata("RootNode.Sizing and Costing")
                {
                    IsHidden = true,

                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            // Same hidden, rule-only shape as EO Flowsheet.
                            ParentNodeId = "RootNode",
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                            ChildKey = "Sizing and Costing",
                        }
                    }
                });

            // Energy Analysis
            catalog.RegisterMetadata(
                new BrowserNodeMetadata("RootNode.Energy Analysis")
                {
                    IsHidden = true,

                    MatchingRules = new Collection<BrowserChildNodeMatchingRule>
                    {
                        new BrowserChildNodeMatchingRule
                        {
                            // Last node this method builds directly; the same hidden, rule-only
                            // shape as the two before it.
                            ParentNodeId = "RootNode",
                            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                            ChildKey = "Energy Analysis",
                        }
                    }
                });

            // Module registrations start only after every node above is registered, and each
            // receives the same catalog. An exception from any of them stops the method there, so
            // the calls after it do not run.
            PropertiesBrowserMetadata.Register(catalog);
            ReactionsBrowserMetadata.Register(catalog);
            ComponentsBrowserMetadata.Register(catalog);
            RadfracBrowserMetadata.Register(catalog);
            HeaterBrowserMetadata.Register(catalog);
            MixerBrowserMetadata.Register(catalog);
            FSplitBrowserMetadata.Register(catalog);
            SSplitBrowserMetadata.Register(catalog);
            SepBrowserMetadata.Register(catalog);
            Sep2BrowserMetadata.Register(catalog);
            Flash2BrowserMetadata.Register(catalog);
            ExtractBrowserMetadata.Register(catalog);
            Flash3BrowserMetadata.Register(catalog);
            DecanterBrowserMetadata.Register(catalog);
            HeatxBrowserMetadata.Register(catalog);
            MComprBrowserMetadata.Register(catalog);
            MuiltifracBrowserMetadata.Register(catalog);
            PetrofracBrowserMetadata.Register(catalog);
            ComprBrowserMetadata.Register(catalog);
            PumpBrowserMetadata.Register(catalog);
            MHeatxBrowserMetadata.Register(catalog);
            BatchSepBrowserMetadata.Register(catalog);
            // Each call is a plain static method call with no return value, so its only effect on
            // this method is whatever it does to the catalog.
            ACMModelBrowserMetadata.Register(catalog);
            BatchOpBrowserMetadata.Register(catalog);
            HXFLUXBrowserMetadata.Register(catalog);
            CrystallizerBrowserMetadata.Register(catalog);
            DistlBrowserMetadata.Register(catalog);
            DstwuBrowserMetadata.Register(catalog);
            HierarchyBrowserMetadata.Register(catalog);
            ScfracBrowserMetadata.Register(catalog);
            PipeBrowserMetadata.Register(catalog);
            PipelineBrowserMetadata.Register(catalog);
            ValveBrowserMetadata.Register(catalog);
            RStoicBrowserMetadata.Register(catalog);
            RYieldBrowserMetaData.Register(catalog);
            RPlugBrowserMetadata.Register(catalog);
            RBatchBrowserMetadata.Register(catalog);
            RCstrBrowserMetadata.Register(catalog);
            REquilBrowserMetadata.Register(catalog);
            RGibbsBrowserMetadata.Register(catalog);
            CcdBrowserMetadata.Register(catalog);
            CfugeBrowserMetadata.Register(catalog);
            CfFilterBrowserMetadata.Register(catalog);
            ClassifierBrowserMetadata.Register(catalog);
            CrusherBrowserMetadata.Register(catalog);
            CycloneBrowserMetadata.Register(catalog);
            DryerBrowserMetadata.Register(catalog);
            EspBrowserMetadata.Register(catalog);
            FabflBrowserMetadata.Register(catalog);
            FilterBrowserMetadata.Register(catalog);
            FluidbedBrowserMetadata.Register(catalog);
            GranulatorBrowserMetadata.Register(catalog);
            HycycBrowserMetadata.Register(catalog);
            ScreenBrowserMetadata.Register(catalog);
            SwashBrowserMetadata.Register(catalog);
            VscrubBrowserMetadata.Register(catalog);
            // The three User, User2 and User3 registrations run in sequence like all the others,
            // with nothing between them.
            UserBrowserMetadata.Register(catalog);
            User2BrowserMetadata.Register(catalog);
            User3BrowserMetadata.Register(catalog);
            CapeOpenBrowserMetadata.Register(catalog);
            OLIFlashBrowserMetadata.Register(catalog);
            OLIFracBrowserMetadata.Register(catalog);
            HybModelBrowserMetadata.Register(catalog);
            AscdBrowserMetadata.Register(catalog);
            DuplBrowserMetadata.Register(catalog);
            StrvarBrowserMetadata.Register(catalog);
            SelectorBrwoserMetadata.Register(catalog);
            MultBrowserMetadata.Register(catalog);
            FeedblBrowserMetadata.Register(catalog);
            ClchngBrowserMetadata.Register(catalog);
            QtvecBrwoserMetadata.Register(catalog);
            ChargebalBrowserMetadata.Register(catalog);
            ControllerBrowserMetadata.Register(catalog);
            MaterialBrowserMetadata.Register(catalog);
            HeatBrowserMetadata.Register(catalog);
            WorkBrowserMetadata.Register(catalog);
            ControlBrowserMetadata.Register(catalog);
            RxnGeneralBrowserMetadata.Register(catalog);
            FlowsheetingOptionsBrowserMetadata.Register(catalog);
            FlowsheetBrowserMetadata.Register(catalog);
            SensorBrowserMetadata.Register(catalog);
            OperatingStepsBrowserMetadata.Register(catalog);
            // Written with its full namespace, ValvoTec.Modules.ApwnBrowser, which differs from
            // this file's own namespace. It resolves without a using directive for that namespace.
            ValvoTec.Modules.ApwnBrowser.UtilityMetadata.Register(catalog);
            PureDatabankBrowserMetadata.Register(catalog);
            ResultsSummaryBrowserMetadata.Register(catalog);
            SetupBrowserMetadata.Register(catalog);
            ConvergenceBrowserMetadata.Register(catalog);
            EOConfigurationBrowserMetadata.Register(catalog);
            ModelAnalysisBrowserMetadata.Register(catalog);
            DynOptionsBrowserMetadata.Register(catalog);
            // Last registration. The method returns nothing, so a caller learns of a failure only
            // through an exception.
            AbeBrowserMetadata.Register(catalog);
        }
    }
}
