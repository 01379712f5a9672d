/*
 * Builds the browser tree below the flowsheeting options node by creating metadata objects in a
 * fixed sequence and passing each one to the catalog given to Register. A single top node is
 * matched under "RootNode" by name. Design-Spec, Calculator, Transfer, Measurement, Balance and
 * Pres-Relief each get a list node matched with Always and a child template matched with
 * PerCxsChild, while Stream-Lib and Add-Input are form entries on the top node. Child templates
 * use fixed upper-case ids, except Pres-Relief's, which is derived from its list node. Form
 * entries read NodeId, CCPaths, DefaultFormProgId or StatusPanes from nodes built earlier, so each
 * node is created before the forms that refer to it.
 */
using BelneLia.LanroVex.Localization;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Metadata definition for Flowsheeting Options object and its forms in the object sub tree.
    /// </summary>
    public static class FlowsheetingOptionsBrowserMetadata
    {
        #region Methods

        /// <summary>
        /// Registers metadata definition for Flowsheeting Options node.
        /// </summary>
        /// <param name="catalog">Catalog to be registered.</param>
        public static void Register(IApwnBrowserMetadataCatalog catalog)
        {
            // The top node's id is the literal "RootNode.Flowsheeting Options", and its matching
            // rule names "RootNode" as parent. Both strings are written by hand rather than read
            // from another metadata object. DefaultFormRelativePath "Design-Spec" equals the
            // RelativeDataPath of the Design-Spec list node registered next.
            BrowserNodeMetadata flowsheetingOptionsMetadata = new BrowserNodeMetadata("RootNode.Flowsheeting Options")
            {
                Ordinal = 12,
                IgnoreChildPaths = true,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                DisplayText = ApwnResources.BrowserFlowsheetingOptions,
                DefaultFormRelativePath = "Design-Spec",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        // This is the only rule in the document that uses PerCxsChildByName and
                        // supplies a ChildKey. The key equals the last segment of this node's own
                        // id.
                        ParentNodeId = "RootNode",
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByName,
                        ChildKey = "Flowsheeting Options"
                    }
                }
            };
            // Registered first because every section below reads
            // flowsheetingOptionsMetadata.NodeId for its id or its parent.
            catalog.RegisterMetadata(flowsheetingOptionsMetadata);

            // Design-Spec is a NonBatchProcessMetadata, like the Measurement, Balance and
            // Pres-Relief lists, while Calculator and Transfer use BrowserNodeMetadata. Its id
            // appends ".Design-Spec" to the top node's id, giving "RootNode.Flowsheeting
            // Options.Design-Spec" if NodeId returns the constructor string. It sets no Ordinal,
            // unlike its siblings, which use 1 to 6 and 100. The child's Input form reuses its
            // seven CCPaths.
            NonBatchProcessMetadata designSpecMetadata = new NonBatchProcessMetadata(flowsheetingOptionsMetadata.NodeId + ".Design-Spec")
            {
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                DisplayText = ApwnResources.BrowserDesignSpec,
                FormFilter = BrowserFormType.Mixed,
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowsheetingOptionsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths =
                {
                    "EXECUT",
                    "DEF1",
                    "DEF2",
                    "SPEC",
                    "VARY1",
                    "DECL",
                    "LEGAL"
                },
                DefaultResultsFormProgId = "MMDesignSpec.MMDesignSpe_Result",
                RelativeDataPath = "Design-Spec"
            };
            // Registered before the DESIGN-SPEC template, whose matching rule reads
            // designSpecMetadata.NodeId.
            catalog.RegisterMetadata(designSpecMetadata);

            // The per-item template has the fixed id "DESIGN-SPEC" rather than one built from its
            // list node, so only the matching rule places it in the tree. DisplayText is the
            // literal "{id}" instead of a resource string, and the template lists no CCPaths of
            // its own.
            BrowserNodeMetadata designSpecsMetadata = new BrowserNodeMetadata("DESIGN-SPEC")
            {
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = designSpecMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                },
                DisplayText = "{id}",
                DefaultFormProgId = "MMDesignSpec.MMDesignSpe_Input",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = true
            };
            catalog.RegisterMetadata(designSpecsMetadata);

            // The Input form attaches under "DESIGN-SPEC" but takes CCPaths from the list node
            // designSpecMetadata, because the template has none. Its prog id is a literal that
            // repeats the template's DefaultFormProgId.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecsMetadata.NodeId,
                                                                 "Input",
                                                                 ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMDesignSpec.MMDesignSpe_Input",
                FormFilter = BrowserFormType.Input,
                CCPaths = designSpecMetadata.CCPaths
            }
            );

            // The Results form's prog id is the same literal as the list node's
            // DefaultResultsFormProgId, written out again rather than read from it.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecsMetadata.NodeId,
                                                                 "Results",
                                                                 ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMDesignSpec.MMDesignSpe_Result",
                FormFilter = BrowserFormType.Results
            }
            );

            // EO Variables and EO Input follow the pattern of FLASH2's EO Modeling forms: IsEOForm
            // on the variables form and a single IVSPEC path on the input form.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecsMetadata.NodeId,
                                                                 "EO Variables",
                                                                 ApwnResources.BrowserEOVariables)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMFORMSVCLib.EOTab",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            }
            );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecsMetadata.NodeId,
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

            // Model Summary carries the same four ExtraFormParameters as the FLASH2 Model Summary;
            // C# collection initializers allow the trailing comma after the last pair. Unlike the
            // FLASH2 form, it sets no PlotwizardRules.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(designSpecsMetadata.NodeId,
                                                                 "Model Summary",
                                                                 ApwnResources.BrowserModelSummary)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMSummaryGrid.MMSummaryGrid_Main",
                FormFilter = BrowserFormType.Mixed,
                ExtraFormParameters =
                {
                    { "SGType", "Block" },
                    { "XMLObjFilter", "UnitOpt" },
                    { "MMHelpCode", 287 },
                    { "MMHelpFile", "userguide3.chm" },
                }
            }
                );

            // The Calculator list node, Ordinal 1, sets DefaultResultsFormProgId and
            // RelativeDataPath "Calculator" but no CCPaths.
            BrowserNodeMetadata calculatorMetadata = new BrowserNodeMetadata(flowsheetingOptionsMetadata.NodeId + ".Calculator")
            {
                DisplayText = ApwnResources.BrowserCalculator,
                Ordinal = 1,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowsheetingOptionsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultResultsFormProgId = "MMCalcul.MMCalcul_Result",
                FormFilter = BrowserFormType.Mixed,
                RelativeDataPath = "Calculator"
            };
            catalog.RegisterMetadata(calculatorMetadata);

            // The CALCULATOR template holds the ten paths that its Input form reuses below. Like
            // DESIGN-SPEC, it has a fixed id and sets IgnoreChildPaths.
            BrowserNodeMetadata calculatorsMetadata = new BrowserNodeMetadata("CALCULATOR")
            {
                DefaultFormProgId = "MMCalcul.MMCalcul_Input",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = true,
                CCPaths =
                {
                    "DECL",
                    "DEF1",
                    "DEF2",
                    "FORT",
                    "SEQ1",
                    "SEQ2",
                    "SEQ3",
                    "SEQ4",
                    "TVAR",
                    "FLSP"
                },
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = calculatorMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            // Registered before the five forms that pass calculatorsMetadata.NodeId to their
            // constructors.
            catalog.RegisterMetadata(calculatorsMetadata);

            // Input reads DefaultFormProgId, CCPaths and StatusPanes from the template. Register
            // never assigns StatusPanes, so it passes on whatever the template was constructed
            // with.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calculatorsMetadata.NodeId,
                                                                 "Input",
                                                                 ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = calculatorsMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = calculatorsMetadata.CCPaths,
                StatusPanes = calculatorsMetadata.StatusPanes
            }
            );

            // Block Options lists three of FLASH2 Block Options' five paths, leaving out EODEF and
            // L2CP2, and also takes the template's StatusPanes.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calculatorsMetadata.NodeId,
                                                                 "Block Options",
                                                                 ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMCalcul.MMCalcul_Blocko",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
					"BKOP",
                    "GENBLKOP",
                    "SMSPEC"
                },
                StatusPanes = calculatorsMetadata.StatusPanes
            }
                );

            // Results repeats the list node's results prog id as a literal.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calculatorsMetadata.NodeId,
                                                                 "Results",
                                                                 ApwnResources.BrowserResults)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMCalcul.MMCalcul_Result",
                FormFilter = BrowserFormType.Results
            }
                );

            // The two EO forms take ordinals 3 and 4, after Input, Block Options and Results at 0
            // to 2.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calculatorsMetadata.NodeId,
                                                                 "EO Variables",
                                                                 ApwnResources.BrowserEOVariables)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMFORMSVCLib.EOTab",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            }
            );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(calculatorsMetadata.NodeId,
                                                                 "EO Input",
                                                                 ApwnResources.BrowserEOInput)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "IVSPEC"
                }
            }
            );

            // Transfer is the only list node here whose FormFilter is Input rather than Mixed.
            // Like Measurement, it sets no DefaultResultsFormProgId.
            BrowserNodeMetadata transferMetadata = new BrowserNodeMetadata(flowsheetingOptionsMetadata.NodeId + ".Transfer")
            {
                DisplayText = ApwnResources.BrowserTransfer,
                Ordinal = 2,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Input,
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowsheetingOptionsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                RelativeDataPath = "Transfer"
            };
            catalog.RegisterMetadata(transferMetadata);

            // The TRANSFER template is marked both IsLeaf and IgnoreChildPaths, and Register adds
            // no form entries under its id.
            BrowserNodeMetadata transfersMetadata = new BrowserNodeMetadata("TRANSFER")
            {
                DefaultFormProgId = "MMTransfer.MMTransfer_Input",
                FormFilter = BrowserFormType.Input,
                IgnoreChildPaths = true,
                IsLeaf = true,
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = transferMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            catalog.RegisterMetadata(transfersMetadata);

            // The Measurement list node and its MEASUREMENT template carry the same two paths,
            // NAME and OPTI, written out twice rather than read from one another.
            NonBatchProcessMetadata measurementMetadata = new NonBatchProcessMetadata(flowsheetingOptionsMetadata.NodeId + ".Measurement")
            {
                DisplayText = ApwnResources.BrowserMeasurement,
                Ordinal = 5,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowsheetingOptionsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                CCPaths =
                {
                    "NAME",
                    "OPTI"
                },
                RelativeDataPath = "Measurement"
            };
            catalog.RegisterMetadata(measurementMetadata);

            // The MEASUREMENT template is the only entry in Register that sets no FormFilter.
            BrowserNodeMetadata measurementsMetadata = new BrowserNodeMetadata("MEASUREMENT")
            {
                DefaultFormProgId = "MMMeasur.MMMeasur_Input",
                IgnoreChildPaths = true,
                CCPaths =
                {
                    "NAME",
                    "OPTI"
                },
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = measurementMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            catalog.RegisterMetadata(measurementsMetadata);

            // Input reads the same three properties from the template as the CALCULATOR Input form
            // does: DefaultFormProgId, CCPaths and StatusPanes.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(measurementsMetadata.NodeId,
                                                                 "Input",
                                                                 ApwnResources.BrowserInput)
            {
                Ordinal = 0,
                DefaultFormProgId = measurementsMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = measurementsMetadata.CCPaths,
                StatusPanes = measurementsMetadata.StatusPanes
            }
            );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(measurementsMetadata.NodeId,
                                                                 "Results",
                                                                 ApwnResources.BrowserResults)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMMeasur.MMMeasur_Result",
                FormFilter = BrowserFormType.Results
            }
            );

            // The EO forms here use ordinals 5 and 52, leaving gaps after Input at 0 and Results
            // at 1.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(measurementsMetadata.NodeId,
                                                                 "EO Variables",
                                                                 ApwnResources.BrowserEOVariables)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMFORMSVCLib.EOTab",
                FormFilter = BrowserFormType.Mixed,
                IsEOForm = true
            }
            );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(measurementsMetadata.NodeId,
                                                                 "EO Input",
                                                                 ApwnResources.BrowserEOInput)
            {
                Ordinal = 52,
                DefaultFormProgId = "MMEOINPUT.MMEOINPUT_CONFIG",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "IVSPEC"
                }
            }
            );

            // Stream-Lib is a form entry on the top node itself and the only
            // NonBatchProcessFormNodeMetadata in Register. It passes the same resource to the
            // constructor and to DisplayText, sets RelativeDataPath "Stream-Lib", and its Ordinal
            // 3 sits between Transfer at 2 and Balance at 4.
            catalog.RegisterMetadata(new NonBatchProcessFormNodeMetadata(flowsheetingOptionsMetadata.NodeId,
                                                                         "Stream-Lib",
                                                                         ApwnResources.BrowserStreamLibrary)
            {
                DisplayText = ApwnResources.BrowserStreamLibrary,
                Ordinal = 3,
                DefaultFormProgId = "MMStreamLib.MMStreamLib_Input",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Stream-Lib"
            }
            );

            // The Balance list node names the same results prog id literal that the BALANCE
            // Results form uses.
            NonBatchProcessMetadata balanceMetadata = new NonBatchProcessMetadata(flowsheetingOptionsMetadata.NodeId + ".Balance")
            {
                DisplayText = ApwnResources.BrowserBalance,
                Ordinal = 4,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                FormFilter = BrowserFormType.Mixed,
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowsheetingOptionsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultResultsFormProgId = "MMBalance.MMBalanc_Result",
                RelativeDataPath = "Balance"
            };
            catalog.RegisterMetadata(balanceMetadata);

            // The Setup form reuses the BALANCE template's six paths, while the Advanced form
            // lists two others.
            BrowserNodeMetadata balancesMetadata = new BrowserNodeMetadata("BALANCE")
            {
                DefaultFormProgId = "MMBalance.MMBalanc_Input",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = true,
                CCPaths =
                {
                    "MBAL",
                    "EBAL",
                    "SPEC",
                    "EQUN",
                    "MN1",
                    "MUST"
                },
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = balanceMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            catalog.RegisterMetadata(balancesMetadata);

            // Setup, Advanced and Results under BALANCE are the only form entries in Register that
            // set no Ordinal. Setup reads DefaultFormProgId and CCPaths from the template.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(balancesMetadata.NodeId,
                                                                 "Setup",
                                                                 ApwnResources.BrowserSetup)
            {
                DefaultFormProgId = balancesMetadata.DefaultFormProgId,
                FormFilter = BrowserFormType.Input,
                CCPaths = balancesMetadata.CCPaths
            }
            );

            // FLSP also appears in the CALCULATOR template's path list.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(balancesMetadata.NodeId,
                                                                 "Advanced",
                                                                 ApwnResources.BrowserAdvanced)
            {
                DefaultFormProgId = "MMBalance.MMBalanc_Advanc",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "WHEN",
	                "FLSP"
                }
            }
            );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(balancesMetadata.NodeId,
                                                                 "Results",
                                                                 ApwnResources.BrowserResults)
            {
                DefaultFormProgId = "MMBalance.MMBalanc_Result",
                FormFilter = BrowserFormType.Results
            }
            );

            // Pres-Relief, Ordinal 6, is the last list node. Its template below is the only child
            // template here whose id is derived from the list node's id.
            NonBatchProcessMetadata presReliefMetadata = new NonBatchProcessMetadata(flowsheetingOptionsMetadata.NodeId + ".Pres-Relief")
            {
                DisplayText = ApwnResources.BrowserPresRelief,
                Ordinal = 6,
                DefaultFormProgId = "MMGeneric.MMGeneric_List2D",
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = flowsheetingOptionsMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.Always
                    }
                },
                DefaultResultsFormProgId = "MMPresRelief.MMPresRelief_Result",
                FormFilter = BrowserFormType.Mixed,
                RelativeDataPath = "Pres-Relief"
            };
            catalog.RegisterMetadata(presReliefMetadata);

            // The template id appends ".Child" to the list id, as the FLASH2 Ports and HCURVES
            // children do, instead of using a fixed upper-case id like BALANCE. Only Setup reuses
            // its fifteen paths, and Setup's prog id equals this DefaultFormProgId.
            BrowserNodeMetadata presReliefsMetadata = new BrowserNodeMetadata(presReliefMetadata.NodeId + ".Child")
            {
                DefaultFormProgId = "MMPresRelief.MMPresRelief_Setup",
                FormFilter = BrowserFormType.Mixed,
                IgnoreChildPaths = true,
                CCPaths =
                {
                    "EXDISPR",
                    "EXESTFL",
                    "EXSCEN",
                    "EXMAXPR",
                    "EXSTRTPVF",
                    "EXTPLOSS",
                    "EXVESCOMP",
                    "EXVESTPVF",
                    "EXSTRCOMP",
                    "CONRXN",
                    "CONVFRA1",
                    "CONVFRA2",
                    "BKOPNP",
                    "COND",
                    "REACT"
                },
                MatchingRules =
                {
                    new BrowserChildNodeMatchingRule()
                    {
                        ParentNodeId = presReliefMetadata.NodeId,
                        MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild
                    }
                }
            };
            catalog.RegisterMetadata(presReliefsMetadata);

            // Setup repeats the template's prog id as a literal but reads CCPaths from
            // presReliefsMetadata.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(presReliefsMetadata.NodeId,
                                                                 "Setup",
                                                                 ApwnResources.BrowserSetup)
            {
                Ordinal = 0,
                DefaultFormProgId = "MMPresRelief.MMPresRelief_Setup",
                FormFilter = BrowserFormType.Input,
                CCPaths = presReliefsMetadata.CCPaths
            }
            );

            // The Pres-Relief forms run from Ordinal 0 to 9 in registration order. Relief Device,
            // Inlet Pipes, Tail Pipes, Dynamic Input and Operations list paths that are not in the
            // template's list, while Block Options shares BKOPNP with it.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(presReliefsMetadata.NodeId,
                                                                 "Relief Device",
                                                                 ApwnResources.BrowserReliefDevice)
            {
                Ordinal = 1,
                DefaultFormProgId = "MMPresRelief.MMPresRelief_Relief",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "EXPSVSER",
                    "EXERVSETP",
                    "EXERVSPEC",
                    "EXERVSTY",
                    "EXPSDSETP",
                    "EXPSDLD",
                    "EXPSDSPEC",
                    "EXPSDSTY",
                    "EXPSVSPEC",
                    "EXPSVSETP",
                    "EXPSVSPEC2",
                    "EXDEVPIPE",
                    "CONVALVR",
                    "EXVESNECK"
                }
            }
            );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(presReliefsMetadata.NodeId,
                                                                 "Inlet Pipes",
                                                                 ApwnResources.BrowserInletPipes)
            {
                Ordinal = 2,
                DefaultFormProgId = "MMPresRelief.MMPresRelief_InletP",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "EXALLINLET",
                    "EXINLPIPE",
                    "EXINLFIT",
                    "EXINLVALV",
                    "EXINLTHRM",
                    "INLET1"
                }
            }
            );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(presReliefsMetadata.NodeId,
                                                                 "Tail Pipes",
                                                                 ApwnResources.BrowserTailPipes)
            {
                Ordinal = 3,
                DefaultFormProgId = "MMPresRelief.MMPresRelief_TailPi",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "EXALLTAIL",
                    "EXTAFIT",
                    "EXTAVALV",
                    "EXTATHRM",
                    "EXTAPIPE",
                    "TAIL1"
                }
            }
                );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(presReliefsMetadata.NodeId,
                                                                 "Dynamic Input",
                                                                 ApwnResources.BrowserDynamicInput)
            {
                Ordinal = 4,
                DefaultFormProgId = "MMPresRelief.MMPresRelief_Dynam1",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "EXDYNVES",
                    "EXMAWP",
                    "EXVFDISEN",
                    "EXVESFIRE",
                    "EXFIRECR",
                    "HEAT",
                    "CONVPHASE1",
                    "CONALLLIQ",
                    "CONLIQONLY",
                    "CONBUBTURB",
                    "CONPORTCRED",
                    "CONLIQLEVL",
                    "CONLIQLEVD",
                    "EXVESTYPE"
                }
            }
                );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(presReliefsMetadata.NodeId,
                                                                 "Operations",
                                                                 ApwnResources.BrowserOperations)
            {
                Ordinal = 5,
                DefaultFormProgId = "MMPresRelief.MMPresRelief_StopCr",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "OPS",
                    "CONTPRINT",
                    "EXTIME"
                }
            }
                );

            // Convergence is the only Pres-Relief form without CCPaths.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(presReliefsMetadata.NodeId,
                                                                 "Convergence",
                                                                 ApwnResources.BrowserConvergence)
            {
                Ordinal = 6,
                DefaultFormProgId = "MMPresRelief.MMPresRelief_Conver",
                FormFilter = BrowserFormType.Input
            }
                );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(presReliefsMetadata.NodeId,
                                                                 "Block Options",
                                                                 ApwnResources.BrowserBlockOptions)
            {
                Ordinal = 7,
                DefaultFormProgId = "MMPresRelief.MMPresRelief_BlockO",
                FormFilter = BrowserFormType.Input,
                CCPaths =
                {
                    "BKOP",
                    "GENBLKOP",
                    "BKOPNP"
                }
            }
                );

            // Steady-State Results uses the same prog id literal as the list node's
            // DefaultResultsFormProgId. Dynamic Results, the other Results-filter form, uses a
            // separate one.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(presReliefsMetadata.NodeId,
                                                                 "Steady-State Results",
                                                                 ApwnResources.BrowserSteadyStateResults)
            {
                Ordinal = 8,
                DefaultFormProgId = "MMPresRelief.MMPresRelief_Result",
                FormFilter = BrowserFormType.Results
            }
                );

            catalog.RegisterMetadata(new BrowserFormNodeMetadata(presReliefsMetadata.NodeId,
                                                                 "Dynamic Results",
                                                                 ApwnResources.BrowserDynamicResults)
            {
                Ordinal = 9,
                DefaultFormProgId = "MMPresRelief.MMPresRelief_Dynam2",
                FormFilter = BrowserFormType.Results
            }
                );

            // Add-Input attaches directly to the top node with Ordinal 100, well above the 1 to 6
            // that the sections use. The constructor receives BrowserAddhInput while the
            // initializer assigns BrowserAddInput to DisplayText, and the initializer's assignment
            // runs after the constructor.
            catalog.RegisterMetadata(new BrowserFormNodeMetadata(flowsheetingOptionsMetadata.NodeId,
                                                                 "Add-Input",
                                                                 ApwnResources.BrowserAddhInput)
            {
                Ordinal = 100,
                DisplayText = ApwnResources.BrowserAddInput,
                DefaultFormProgId = "MMFlowsh.MMFlowsh_AddInp",
                FormFilter = BrowserFormType.Input,
                RelativeDataPath = "Add-Input"
            }
                );
        }


        #endregion Methods
    }
}
