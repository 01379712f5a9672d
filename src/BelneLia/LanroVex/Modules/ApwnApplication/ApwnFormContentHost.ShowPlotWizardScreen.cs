/*
 * Opens the plot screen that fits a requested plot tag for the current tree node. The method first
 * builds a tab title from the node, then walks the program IDs in _plotWizardRule to find the
 * ribbon manager whose supported plot types include the tag, keeping that manager in _curRibbonMgr
 * and its ID in _wizardPlotProgId. Tags containing 3D go straight to the plot-wizard screen. For
 * other tags, the manager's runtime type selects special handling that parses the plot's saved
 * configuration into variable lists and publishes a strip-chart, profile or adhoc screen. Requests
 * that reach the end without a handled plot fall back to the plot-wizard screen unless the
 * UseNewPlotScreen setting is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using BelneLia.WpfControls.Engineering;
using BelneLia.LanroVex.Localization;
using BelneLia.CompositeDoc;
using BelneLia.LanroVex.Localization.WpfPlotWizards;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
  public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable, IFormedScreenInfo, IAdbTopProvider, ITabPageScreen, IUnityContainerHost, ISimulatorStatusReceiver
  {
    /// <summary>
    /// plotTagID is matched case-insensitively against each manager's supported plot types and also
    /// selects the 3D path. plotText only feeds the title through GetPlotI18nTag. tagId is used as
    /// a program ID to resolve a manager, but only when no listed manager supports plotTagID.
    /// </summary>
    private void ShowPlotWizardScreen(string plotTagID, string plotText, string tagId = null)
    {
      // Starts from a fixed title, which is replaced by the node's internal name when the current
      // node is an IHNode with that attribute set.
      var title = "PlotWizard";
      var node = _curoHnode as IHNode;
      if (node != null)
      {
        var value = node.AttributeValue[(int)EHTreeID.ITEMINTERNALNAME];
        if (value != null)
        {
          title = value;
        }
      }

      // When the node has a regression plot type, its localized name is appended in parentheses.
      // For example, FLASH1 becomes FLASH1 (<localized type>).
      if (node != null)
      {
        var type = node.AttributeValue[(int)EHTreeID.PLOT_REGRESSIONPLOTTYPE] as string;
        if (type != null)
        {
          title = title + " (" + CxvCustomTooltipHelper.LocalizeRegressionType(type) + ")";
        }
      }

      // Reset at the start of each pass so it only ends true when the manager for the matching
      // program ID supports the tag.
      var isPlotWizardMgrFounded = false;

      // An empty ProgId list skips the search and leaves _curRibbonMgr as it was before this call.
      if (_plotWizardRule.ProgId.Count >= 1)
      {
        // Program IDs are tried in list order, and the first manager whose supported types include
        // plotTagID wins. Any exception, including one raised by a null manager, moves on to the
        // next ID.
        foreach (var plotWizardProgId in _plotWizardRule.ProgId)
        {
          try
          {
            isPlotWizardMgrFounded = false;
            var ribbonPlotsMgr = PlotWizardsManager.ResolvePlotWizardMgr(UnityContainer, plotWizardProgId);
            // _curRibbonMgr is overwritten on every pass. Without a match it holds the manager
            // from the last ID tried, or the one resolved from _wizardPlotProgId when that ID
            // resolved nothing.
            _curRibbonMgr = ribbonPlotsMgr;
            if (_curRibbonMgr == null)
            {
              _curRibbonMgr = PlotWizardsManager.ResolvePlotWizardMgr(UnityContainer, _wizardPlotProgId);
            }
            bool isBatchOpMgr = false;
            // Batch-op managers are recognised by runtime type name and have their CXS node
            // prepared before the context is set.
            if (_curRibbonMgr != null && _curRibbonMgr.GetType().FullName == "WpfPLBatchOp.RibbonPlotWizardMgr")
            {
              isBatchOpMgr = true;
            }
            if (isBatchOpMgr)
            {
              this.EnsureCxsNodeForBatchOpPlots(ribbonPlotsMgr);
            }
            // Creates the COM context object from its CLSID. The cast to CHWizardPlot throws if
            // the created object does not implement it, and the catch below absorbs that.
            var guid = new Guid("25471305-53D0-4CDC-A7BB-2AD070019BAB");
            Type type = Marshal.GetTypeFromCLSID(guid);
            object contextObject = (CHWizardPlot)Activator.CreateInstance(type, null);
            ribbonPlotsMgr.SetContext(_curoHnode, ref contextObject);
            var plotTypes = new List<string>();
            // The manager fills plotTypes. The comparison ignores case, so timeplot matches
            // TimePlot.
            ribbonPlotsMgr.SupportedPlotTypes(ref plotTypes);
            foreach (var plotType in plotTypes)
            {
              if (string.Compare(plotTagID, plotType, true) == 0)
              {
                // Remembering the program ID lets the fallback plot-wizard screen open later with
                // the same manager.
                _wizardPlotProgId = plotWizardProgId;
                if (_curRibbonMgr == null)
                {
                  _curRibbonMgr = ribbonPlotsMgr;
                }
                isPlotWizardMgrFounded = true;
                break;
              }
            }
            if (isPlotWizardMgrFounded)
            {
              break;
            }
          }
          catch (Exception ex)
          {
          }
        }
      }

      // With no match, the caller's tagId is tried as a program ID, but only if the rule lists at
      // least one ID. Otherwise _curRibbonMgr keeps whatever the loop left in it.
      if (!isPlotWizardMgrFounded && tagId != null && _plotWizardRule.ProgId.Count >= 1)
      {
        _curRibbonMgr = PlotWizardsManager.ResolvePlotWizardMgr(UnityContainer, tagId);
      }

      // title is empty only when the node's internal name is an empty string. For example, FLASH1
      // with GetPlotI18nTag returning Temperature gives FLASH1 - Temperature - followed by the
      // localized plot resource.
      if (string.IsNullOrEmpty(title))
      {
        title = GetPlotI18nTag(plotText) + " - " + ApwnResources.Plot;
      }
      else
      {
        title = title + " - " + GetPlotI18nTag(plotText) + " - " + ApwnResources.Plot;
      }

      // The document is marked clean before any screen opens, with PlotWizard as the event source.
      UnityContainer.Resolve<IEventAggregator>()
        .GetEvent<SetDocumentDirtyEvent>()
        .Publish(new SetDocumentDirtyEventArg { DirtyFlag = false, Source = "PlotWizard" });

      // The check is ordinal and case-sensitive, so a tag with a lower-case 3d takes the regular
      // path. 3D plots skip manager-specific handling and open in the plot-wizard screen factory,
      // either floating or docked top-left according to _showPlotAsFloat.
      if (plotTagID.Contains("3D"))
      {
        try
        {
          var arg = new ShowScreenEventArgs
          {
            ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnPlotWizardScreenFactory,
            InitialLocation = _showPlotAsFloat ? ScreenLocation.Float : ScreenLocation.LeftTop,
            ScreenSubject = new Apwn3DPlotScreenSubject { PlotID = plotTagID, Title = title, PlotData = null },
            CreateNewTab = true
          };
          UnityContainer.Resolve<IEventAggregator>()
            .GetEvent<ShowScreenEvent>()
            .Publish(arg);
        }
        catch (Exception ex)
        {
        }
        // Returns whether or not publishing threw, because failures are swallowed.
        return;
      }

      else
      {
        bool plotFor3DBP = false, plotForBOP = false, plotForController = false, plotForDRYB = false, plotCommonHandling = false;
        try
        {
          if (_curRibbonMgr != null)
          {
            // The manager is picked by its runtime type name, so a renamed type falls through to
            // common handling. When _curRibbonMgr is null, every flag stays false and the special
            // block below is skipped.
            switch (_curRibbonMgr.GetType().FullName)
            {
              case "WpfPLBatchSep.RibbonPlotWizardMgr":
                plotFor3DBP = true;
                break;
              case "WpfPLBatchOp.RibbonPlotWizardMgr":
                plotForBOP = true;
                break;
              // The dryer-batch manager also sets plotForBOP, so it shares the batch-op context
              // step and the profile-plot path. plotForDRYB only enables the custom time plot
              // parsing.
              case "WpfPLDryerBatch.RibbonPlotWizardMgr":
                plotForBOP = true;
                plotForDRYB = true;
                break;
              case "WpfPLControllers.RibbonPlotWizardMgr":
                plotForController = true;
                break;
              default:
                plotCommonHandling = true;
                break;
            }
          }
          // Set only by the time-plot branch. It both triggers the publish below and suppresses
          // the plot-wizard fallback.
          bool handled = false;

          #region Special Processing for some plots.
          // Get Plot Details
          if (!plotCommonHandling && _curRibbonMgr != null)
          {
            IRibbonPlotWizardType plotType = null;
            // When the manager has no plot type for this tag, the plot is shown as a stored plot
            // record: the node's batch separation plots path, a dot, and the tag.
            _curRibbonMgr.GetPlotType(plotTagID, ref plotType);
            if (plotType == null)
            {
              var figName = SpecChemPlotScreenHelper.GetContextBatchSepPlotsPath(UnityContainer, node);
              SpecChemPlotScreenHelper.ShowScreenForPlotRecord(UnityContainer, figName + "." + plotTagID, true, true);
              return;
            }

            // The plot type is tied to the current CXS node before its configuration is read.
            plotType.CxsNode = _curCxsNode;

            if (plotForBOP || plotForController)
            {
              // Batch-op, dryer-batch and controller plot types get a fresh COM context bound to
              // the tree node. The out value is not examined.
              object contextPlot = (CHWizardPlot)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("25471305-53D0-4CDC-A7BB-2AD070019BAB")));
              var plotsContextOut = 0;
              plotType.Context(_curoHnode, ref contextPlot, ref plotsContextOut);
            }

            // A true Item1 ends the method without showing a screen. Item2 is the plot's state
            // string, and Item3 is passed as the subject path for 3D batch separation plots.
            var plotConfiguration = this.GetConfigurationForPlot(plotType, node);
            if (plotConfiguration.Item1)
            {
              return;
            }

            // For Adhoc process it differently and return
            if (plotConfiguration.Item2.Equals("Traditional"))
            {
              // Traditional plots become adhoc plots. An AdhocPlot from the container is
              // registered under this control's Name as IAdhocPlot with an externally controlled
              // lifetime, then handed to the plot type as its context object.
              int traditionalContext = -1;
              var plotCount = UnityContainer.Resolve<AdhocPlot>();
              UnityContainer.RegisterInstance<IAdhocPlot>(Name, plotCount, new ExternallyControlledLifetimeManager());
              plotCount.UnityContainer = UnityContainer;
              var adhocPlotData = plotCount as object;
              plotType.Context(_curCxsNode, ref adhocPlotData, ref traditionalContext);
              // A nonzero context result stops here without opening the adhoc screen. The plot
              // type may replace adhocPlotData through the ref, and the resulting object is the
              // one shown.
              if (traditionalContext != 0)
              {
                return;
              }

              this.ShowAdsAdhocPlotScreen(adhocPlotData, plotType.Name);
              return;
            }

            // The state parsers fill these locals through ref parameters, and anything a parser
            // leaves alone keeps its default. For example, stageNumbOut stays -1, which keeps the
            // profile branch from running.
            var tagIDVal = string.Empty;
            var cxsVarVec = new List<string>();
            var contextBatchSep = string.Empty;
            var stageNumbOut = -1;
            var CONFIGVal = string.Empty;
            var batchsepPlotPath = string.Empty;
            var cxsVarVecNames = new List<string>();
            var varSeriesVec = new List<string>();
            var cxsPath = string.Empty;
            var batchsepTabTitle = string.Empty;
            var batchsepPlotPathX = string.Empty;
            var cxsVarVecX = new List<string>();
            var cxsVarVecXNames = new List<string>();
            string plotSettings = null;
            var nstageCount = 0;
            var NSTAGEVal = string.Empty;
            var nstagePath = string.Empty;
            var profilePlotID = string.Empty;
            // Flag to determine whether to do CustomTimePlot in ControllersPlots in the else loop
            var isControllerCustomTimePlot = plotForDRYB && plotType.TagID.Equals("CustomTimePlot");
            // Batch-op, 3D batch separation and ordinary dryer-batch plots use the batch
            // separation format. Controllers and the dryer-batch custom time plot use the
            // controllers format, which also yields per-variable series names in varSeriesVec.
            if (!plotForController && !isControllerCustomTimePlot)
            {
              SpecChemPlotScreenHelper.BatchSepStateParser(
                plotConfiguration.Item2, ref tagIDVal, ref cxsVarVec, ref contextBatchSep, ref stageNumbOut,
                ref batchsepPlotPath, ref cxsVarVecNames, ref cxsPath, ref batchsepTabTitle, ref batchsepPlotPathX,
                ref cxsVarVecX, ref cxsVarVecXNames, ref plotSettings);
            }
            else
            {
              ControllersStateParser(plotConfiguration.Item2,
                ref tagIDVal, ref cxsVarVec, ref batchsepPlotPath,
                ref cxsVarVecNames, ref cxsPath, ref batchsepTabTitle, ref batchsepPlotPathX,
                ref cxsVarVecX, ref cxsVarVecXNames, ref plotSettings, ref varSeriesVec);
            }

            // For 3D batch separation, the live stage count and configuration are read from the
            // block's inputs. A positive NSTAGE that differs from the parsed stage number
            // overrides it: parsed 3 with NSTAGE 5 gives stageNumbOut 5 and contextBatchSep "5". A
            // non-numeric or zero NSTAGE leaves the parsed value.
            if (plotFor3DBP)
            {
              nstagePath = _scurcxsPath + ".Input.NSTAGE";
              var cxsDataProvider = UnityContainer.Resolve<CxsDataProvider>();
              NSTAGEVal = CxsConverter.ValueToString(cxsDataProvider.BatchGet(nstagePath, "value", null));
              int parsedStages;
              if (int.TryParse(NSTAGEVal, out parsedStages))
              {
                nstageCount = parsedStages;
              }
              var configPath = _scurcxsPath + ".Input.CONFIG";
              CONFIGVal = CxsConverter.ValueToString(cxsDataProvider.BatchGet(configPath, "value", null));
              if (nstageCount > 0 && stageNumbOut != nstageCount)
              {
                stageNumbOut = nstageCount;
                contextBatchSep = NSTAGEVal;
              }
            }

            // Determine currentflowsheet
            string hierarchyContext = null;
            // hierarchyContext stays null unless both the shell application and its active
            // document are the Apwn types.
            var app = UnityContainer.Resolve<IShellApplication>() as ApwnApplication;
            if (app != null)
            {
              var doc = app.ActiveDocument as ApwnDocument;
              if (doc != null)
              {
                hierarchyContext = doc.CurrentFlowsheetPath;
              }
            }

            SpecChemPlotScreenSubject subject = null;
            // When the parser returned no plot settings, the whole state string is passed on as
            // the screen's plot settings.
            plotSettings = plotSettings ?? plotConfiguration.Item2;
            var cxsVarVecCount = cxsVarVec.Count();
            // Time plots need at least one variable. Controllers record the node path, 3D batch
            // separation builds its subject through the helper and marks it built-in unless the
            // plot type is the custom time plot, and all others get a plain strip-chart subject.
            if (tagIDVal == "TimePlot" && cxsVarVecCount > 0)
            {
              if (plotForController)
              {
                string nodepath = node.AttributeValue[(int)EHTreeID.PATHFULL];
                subject = new SpecChemPlotScreenSubject
                {
                  PlotMode = SpecChemPlotMode.StripChart,
                  IsBatchSepDefPlots = true,
                  IsControllerspDefPlots = plotForController,
                  HierarchyContext = hierarchyContext,
                  PlotTitle = batchsepPlotPath + " - Plot",
                  NodePath = nodepath
                };
              }
              else if (plotFor3DBP)
              {
                subject = SpecChemPlotScreenHelper.CreateSubjectBatchSep(
                    pPath: plotConfiguration.Item3, mode: SpecChemPlotMode.StripChart, pPlotTitle: batchsepPlotPath + " - Plot",
                    pHierarchyContext: hierarchyContext,
                    isBuiltIn: (plotType.TagID != WpfPLBatchSepResources.CustomTime_ID), pTabTitle: batchsepTabTitle + " - Plot",
                    pNodePath: node.AttributeValue[(int)EHTreeID.PATHFULL]
                    );
              }
              else
              {
                subject = new SpecChemPlotScreenSubject
                {
                  PlotMode = SpecChemPlotMode.StripChart,
                  IsBatchSepDefPlots = true,
                  IsControllerspDefPlots = false,
                  HierarchyContext = hierarchyContext,
                  PlotTitle = batchsepPlotPath + " - Plot"
                };
              }
              var avcnt = string.Empty;
              // Every variable uses the node's internal name as its CXS path.
              string itemName = node.AttributeValue[(int)EHTreeID.ITEMINTERNALNAME];
              for (int ic = 0; ic < cxsVarVecCount; ic++)
              {
                avcnt = cxsVarVec[ic];
                // For 3D batch separation, the * in a variable ID stands for the stage. POT
                // configuration always uses 1, and any other configuration uses the stage count,
                // so TEMP(*) with 5 stages becomes TEMP(5).
                if (plotFor3DBP)
                {
                  if (CONFIGVal == "POT")
                  {
                    avcnt = avcnt.Replace("*", "1");
                  }
                  else
                  {
                    avcnt = avcnt.Replace("*", stageNumbOut.ToString());
                  }
                }

                var var = new SpecChemPlotVariable
                {
                  CxsPath = itemName,
                  DefinedVariableId = avcnt,
                  IsControllersVar = plotForController
                };

                // Controller and custom time plot variables take their axis group from the series
                // name at the same index, when that name is not blank.
                if ((plotForController || isControllerCustomTimePlot) && !string.IsNullOrWhiteSpace(varSeriesVec[ic]))
                {
                  var.AxisGroupWithoutUnit = varSeriesVec[ic];
                }

                // A variable without a matching entry in cxsVarVecNames keeps its default name.
                if (ic < cxsVarVecNames.Count && !string.IsNullOrWhiteSpace(cxsVarVecNames[ic]))
                {
                  var.Name = cxsVarVecNames[ic];
                }

                subject.InitialVariables.Add(var);
              }
              // Marks the plot as handled so it is published below instead of falling back.
              handled = true;
            }
            else if ((plotFor3DBP || plotForBOP) && tagIDVal == "ProfilePlot" && cxsVarVecCount > 0 && stageNumbOut >= 1)
            {
              // Profile plots need a stage count of at least 1 and at least one Y variable. Only
              // batch separation and batch-op managers (including dryer-batch) reach this branch.
              SpecChemProfilePlotContent factorySettings;
              string cxsColVal1, cxsColVal2;
              if (plotFor3DBP)
              {
                if (nstageCount > 0 && stageNumbOut != nstageCount)
                {
                  stageNumbOut = nstageCount;
                  contextBatchSep = NSTAGEVal;
                }
                var name = "Stage";
                // CreateProfStagePlotFactorySettings returns the ID that the stage-based profile
                // factory receives as its settings. nstagePath is only set in the 3D batch
                // separation block, so the batch-op call passes an empty path plus the stage count
                // as its last argument.
                profilePlotID = CreateProfStagePlotFactorySettings(name, nstagePath, cxsPath, ref cxsVarVec, ref cxsVarVecNames, "");
              }
              if (plotForBOP)
              {
                var name = stageNumbOut.ToString();
                var note = "StageBOp";
                profilePlotID = CreateProfStagePlotFactorySettings(note, nstagePath, cxsPath, ref cxsVarVec, ref cxsVarVecNames, name);
              }
              factorySettings = new SpecChemProfilePlotContent
              {
                FactoryKey = "StageBasedProfilePlotContentFactory",
                FactorySettings = profilePlotID
              };

              // X-axis points come from the X templates with * replaced by the index j counting
              // from 0, so X(*) over 3 stages gives X(0), X(1) and X(2). When X names exist, each
              // point takes the name at index j, so that list must have at least stageNumbOut
              // entries.
              if (cxsVarVecX != null && cxsVarVecX.Count > 0)
              {
                var cV = new SpecChemProfilePlotVector();
                var useNameVec = false;
                if (cxsVarVecXNames != null && cxsVarVecXNames.Count > 0)
                {
                  useNameVec = true;
                }
                for (var i = 0; i < cxsVarVecX.Count; i++)
                {
                  var cvx = cxsVarVecX[i];
                  for (var j = 0; j < stageNumbOut; j++)
                  {
                    var cxsVarVecvx = cvx.Replace("*", j.ToString());
                    var dataPoint = new SpecChemProfilePlotDataPoint
                    {
                      CxsPath = cxsPath,
                      DefinedVariableId = cxsVarVecvx
                    };
                    if (useNameVec)
                    {
                      dataPoint.Name = cxsVarVecXNames[j];
                    }
                    cV.DataPoints.Add(dataPoint);
                  }
                }
                cV.Name = batchsepPlotPathX;
                factorySettings.XAxisVector = cV;
              }
              // Each Y template becomes one vector with one point per stage, numbered from 1.
              // TEMP(*) over 3 stages gives TEMP(1), TEMP(2) and TEMP(3) in slots 0 to 2.
              for (int ic = 0; ic < cxsVarVecCount; ic++)
              {
                cxsColVal1 = cxsVarVec[ic];
                var dRArr = new SpecChemProfilePlotDataPoint[stageNumbOut];
                for (int j = 1; j <= stageNumbOut; j++)
                {
                  cxsColVal2 = cxsColVal1.Replace("*", j.ToString());
                  var dR = new SpecChemProfilePlotDataPoint
                  {
                    CxsPath = cxsPath,
                    DefinedVariableId = cxsColVal2
                  };
                  dRArr.SetValue(dR, j - 1);
                }
                var v = new SpecChemProfilePlotVector();
                foreach (var i in dRArr)
                {
                  v.DataPoints.Add(i);
                }

                // Vectors beyond the end of the name list stay unnamed.
                if (ic < cxsVarVecNames.Count)
                {
                  v.Name = cxsVarVecNames[ic];
                }
                factorySettings.YAxisVectors.Add(v);
              }

              if (!string.IsNullOrWhiteSpace(batchsepPlotPathX))
              {
                factorySettings.XAxisName = batchsepPlotPathX;
              }

              // 3D batch separation profile subjects come from the helper and are always marked
              // built-in. The profile content is attached afterwards.
              if (plotFor3DBP)
              {
                subject = SpecChemPlotScreenHelper.CreateSubjectBatchSep(
                    pPath: plotConfiguration.Item3, mode: SpecChemPlotMode.ProfilePlot, pPlotTitle: batchsepPlotPath,
                    pHierarchyContext: hierarchyContext, isBuiltIn: true,
                    pTabTitle: batchsepTabTitle + " - Plot",
                    pNodePath: node.AttributeValue[(int)EHTreeID.PATHFULL]
                    );
                subject.ProfilePlotContent = factorySettings;
              }
              else
              {
                subject = new SpecChemPlotScreenSubject
                {
                  PlotMode = SpecChemPlotMode.ProfilePlot,
                  ProfilePlotContent = factorySettings,
                  IsBatchSepDefPlots = true,
                  HierarchyContext = hierarchyContext,
                  PlotTitle = batchsepPlotPath
                };
              }

              // The profile screen opens in a new tab with the parsed plot settings as a fresh
              // layout. The method then ends, so the fallback below is never reached from this
              // branch.
              var arg = new ShowScreenEventArgs
              {
                CreateNewTab = true,
                ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.SpecChemPlotScreenFactory,
                ScreenSubject = subject,
                ScreenState = new SpecChemPlotScreenState
                {
                  PlotSettings = plotSettings,
                  IsRestoreFromSavedLayout = false
                }
              };

              UnityContainer.Resolve<IEventAggregator>()
                .GetEvent<ShowScreenEvent>()
                .Publish(arg);
              return;
            }

            // Only the time-plot branch sets handled, so this publishes the strip chart built
            // above.
            if (handled)
            {
              var btchSepargs = new ShowScreenEventArgs
              {
                CreateNewTab = true,
                ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.SpecChemPlotScreenFactory,
                ScreenSubject = subject,
                ScreenState = new SpecChemPlotScreenState
                {
                  PlotSettings = plotSettings,
                  IsRestoreFromSavedLayout = false
                }
              };

              UnityContainer.Resolve<IEventAggregator>()
                      .GetEvent<ShowScreenEvent>()
                      .Publish(btchSepargs);
              if (tagIDVal == "TimePlot")
              {
                return;
              }
            }
          }

          // The plot-wizard screen is the fallback for common-handling managers, for a null
          // manager, and for special managers whose parsed tag is neither a time plot with
          // variables nor a qualifying profile plot. When the UseNewPlotScreen key is open, these
          // cases show nothing.
          if (!SystemEnvironment.IsMmgIniKeyOpen("UseNewPlotScreen") && !handled)
          {
            // The subject carries _wizardPlotProgId and the current plot wizard path, so the
            // screen can use the manager found earlier.
            var arg = new ShowScreenEventArgs
            {
              ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnPlotWizardScreenFactory,
              InitialLocation = _showPlotAsFloat ? ScreenLocation.Float : ScreenLocation.LeftTop,
              ScreenSubject = new ApwnPfsPlotWizardScreenSubject
              {
                PlotID = plotTagID,
                TagID = plotTagID,
                Title = title,
                PlotWizardPath = _scurPlotwizardPath,
                RibbonPlotMgrID = _wizardPlotProgId,
                PlotData = null,
              },

              CreateNewTab = true
            };
            UnityContainer.Resolve<IEventAggregator>()
              .GetEvent<ShowScreenEvent>()
              .Publish(arg);
          }
          #endregion
        }
        catch (Exception ex)
        {
          // Failures in the non-3D path are only written to the console as the exception's help
          // link, so the user sees neither a screen nor a message.
          Console.WriteLine(ex.HelpLink);
        }
      }
    }
  }
}
