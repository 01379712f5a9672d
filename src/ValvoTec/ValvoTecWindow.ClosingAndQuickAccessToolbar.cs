using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.WpfFindComponent;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonShell.Infrastructure;
using BelneLia.CompositeDoc;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using PSVSizingEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;

using Belnelia.EnergyAnalysis.Integration;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using Microsoft.Practices.Composite.Presentation.Commands;
using BelneLia.AspenCxs.CxsViewModel;
using System.Windows.Shell;
using BelneLia.LanroVex.MMForms.GridForms;
using Belnelia.EnergyAnalysis.UserInterface;

namespace ValvoTec
{
  public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
  {
    #region Save Economics Evaluation Results

    /// <summary>
    /// UVO-4183: Update close application process
    /// Ramp case causes E.Cancel to globally be false and CloseScreen will continue the shutdown sequence
    /// if E.Cancel is set to false, this prevents further execution when the user cancels the saving process
    /// </summary>
    /// <param name="e"></param>
    protected override void OnClosing(CancelEventArgs e)
    {
      try
      {
        //use this one to check if close is canceled (close this window)
        FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.AppCloseWindow);
        // A failure while closing the application menu must not prevent the window from closing.
        try
        {
          CloseApplicationMenu();
        }
        catch (Exception)
        {
        }

        bool closingProject = false;

        #region Cancel close in Automation mode and lock is not 0
        if (SystemEnvironment.IsLaunchedByAutomation && _activeDocument != null)
        {
          if (this.Visibility == Visibility.Visible)
          {
            int lockCount = 0;
            try
            {
              // A non-int result or a thrown call leaves lockCount at 0, so the normal close path
              // below runs instead.
              lockCount = (_activeDocument.Case.InvokeAction("Top.appModelV8.Custom Actions", "LockCount") as int?).GetValueOrDefault(0);
            }
            catch (Exception)
            {
            }

            // The automation branch only applies when more than one lock is held. A count of 0 or
            // 1 falls through to the regular close sequence.
            if (lockCount > 1)
            {
              ApwnApplication apwnapp = this.Application as ApwnApplication;
              if (apwnapp != null)
              {
                ApwnDocument apwndoc = apwnapp.ActiveDocument as ApwnDocument;
                if (apwndoc != null)
                {
                  if ((HelperFuncs.MMGRinqmod() == 1 || IsAppDirty()) &&
                      MmgSor.MMGetSuppressM() != 1 &&
                      apwndoc.Case != null)
                  {
                    if (!bSaveDlgPopuped)
                    {
                      // _forcingClose leaves out the Cancel button, so the user can only save or
                      // discard.
                      MMMessageBoxResult result = MMMessageBox.Show(this, ApwnResources.ApwnApplicationSaveChagnesTo + Path.GetFileName(apwndoc.Case.CaseFilePath) + "?",
                      MMVersionHelper.MVGetI18nProductNameM(), _forcingClose ? MMMessageBoxButton.YesNo : MMMessageBoxButton.YesNoCancel,
                      MMMessageBoxImage.Question, false, 1, "apwn.chm", -1);

                      if (result == MMMessageBoxResult.Yes)
                      {
                        if (apwndoc.ActiveMode == ProblemModes.Evolution) //Issue516882
                          RestoreSimEnvironment();

                        closingProject = true;
                        ShutDownEconomicsAnalysis(closingProject);
                        apwndoc.SaveCommand.Execute(null);
                        apwndoc.CleanUpTempEconFileStuff();
                      }
                      else if (result == MMMessageBoxResult.Cancel)
                      {
                        e.Cancel = true;
                        return;
                      }
                    }
                  }
                }

                if (apwndoc != null)
                {
                  var cxsDataProvider = UnityContainer.Resolve<CxsDataProvider>();
                  try
                  {
                    cxsDataProvider.InvokeAction("Top.appModelV8.Custom Actions",
                                                 "BeforeClosing", false);
                  }
                  catch (Exception)
                  {
                  }
                }

                // With automation holding more than one lock, the window is never really closed,
                // even after a Yes save. The close is cancelled and the application is only hidden
                // from automation.
                e.Cancel = true;
                apwnapp.AutomationVisible(false);
                return;
              }
            }
          }
        }
        #endregion

        // Any RequestingClosingEvent subscriber can veto the close. The base handler still runs
        // with Cancel set.
        if (ShouldStopClosingAfterRequesting())
        {
          e.Cancel = true;
          base.OnClosing(e);
          return;
        }

        if (UnityContainer != null)
        {
          UnityContainer.Resolve<IEventAggregator>().GetEvent<ModelLibrarySaveEvent>().Publish(new ModelLibrarySaveEventArgs());
        }

        // closingProject is reused here to mean that an economics evaluation is still running. If
        // it is, the close is cancelled, and the flag is overwritten later on the normal path.
        closingProject = _activeDocument != null && _activeDocument.IsEconnomicsAnalysisStillRunningNew();
        if (closingProject)
        {
          e.Cancel = true;
          base.OnClosing(e);
          return;
        }

        // While a run holds the lock, the close is cancelled and none of the save or shutdown
        // steps run.
        if (_isRunLocked)
        {
          e.Cancel = true;
        }
        else
        {
          _inClose = true;

          IApwnApplication app = Application as IApwnApplication;
          if (app != null && app.ActiveDocument as ApwnDocument != null)
          {
            var cxsDataProvider = UnityContainer.Resolve<CxsDataProvider>();
            try
            {
              cxsDataProvider.InvokeAction("Top.appModelV8.Custom Actions",
                                           "BeforeClosing", false);
            }
            catch (Exception)
            {
            }
          }

          //alert extensions to make save decisions
          if (UnityContainer != null)
          {
            UnityContainer.Resolve<IEventAggregator>().GetEvent<StoreValueEvent>().Publish(new StoreValueEventArgs());
          }

          if (app != null)
          {
            ApwnDocument doc = app.ActiveDocument as ApwnDocument;

            //UVO-4183: Update close application process
            //need to check dirty setting within PVM und Pack Enviromnent, may not be updated by Add-In in PVM und Pack environment yet
            //only if in PsvPack environment, and not automate start, and active document is not null
            //issue 533906. continue to check dirty flag for evolution
            int mmDirty = HelperFuncs.MMGRinqmod();
            if (doc != null && (IsAppDirty() || mmDirty == 1 || (!SystemEnvironment.IsAspenProperties
                                                            && doc.PsvDocumentIsDirty())) && !_automationClose)                
            {
              try
              {
                if (MmgSor.MMGetSuppressM() != 1 && doc.Case != null)
                {
                  if (bSaveDlgPopuped)
                  {
                    // A save dialog was already shown during this close, so the close goes ahead
                    // without asking a second time.
                    e.Cancel = false;
                  }
                  else
                  {
                    MMMessageBoxResult result = MMMessageBox.Show(this, ApwnResources.ApwnApplicationSaveChagnesTo + Path.GetFileName(app.ActiveDocument.Case.CaseFilePath) + "?",
                      MMVersionHelper.MVGetI18nProductNameM(), _forcingClose ? MMMessageBoxButton.YesNo : MMMessageBoxButton.YesNoCancel, MMMessageBoxImage.Question, false, 1, "apwn.chm", -1);
                    if (result == MMMessageBoxResult.Yes)
                    {
                      string caseName = app.ActiveDocument.Case.CaseFilePath;

                      // A read-only case file or folder sets Cancel before saving. The check at
                      // 248 then skips the save and the shutdown, and the window stays open.
                      if (!CanWriteToFile(caseName) || !CanWriteToFolder(Path.GetDirectoryName(caseName)))
                      {
                        string message = string.Format(ApwnResources.WriteProtected, caseName);
                        MMMessageBox.Show(this, message, MMVersionHelper.MVGetI18nProductNameM(),
                          MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                        e.Cancel = true;
                      }

                      if (!e.Cancel)
                      {
                        ApwnApplication application = this.Application as ApwnApplication;
                        if (application.ActiveDocument.ActiveMode == ProblemModes.Evolution)
                          RestoreSimEnvironment();

                        (application.ActiveDocument as ApwnDocument).SaveCommand.Execute(null);

                        // Marks the economics scenario as already saved and shut down, so the
                        // shutdown at 298 is not repeated without saving.
                        closingProject = true;
                        ShutDownEconomicsAnalysis(closingProject);
                        e.Cancel = false;

                        //ECEN-896, Issue#522508
                        _activeDocument.CleanUpTempEconFileStuff();
                      }
                    }
                    else if (result == MMMessageBoxResult.Cancel)
                    {
                      //stop closing
                      e.Cancel = true;
                      closingProject = false;
                    }
                    else
                    {
                      // Answering No drops the changes, so the emergency backup copy is removed as
                      // well. A Yes answer saves instead and leaves it.
                      DeleteEmergencyBackupFile();
                    }
                  }
                }
              }
              catch (Exception)
              {
                // A failed prompt or save keeps the window open rather than losing the changes.
                e.Cancel = true;
              }
            }
          }
          else
          {
            // Reached only when Application is not an IApwnApplication. Failures while deleting
            // must not block the close.
            try
            {
              DeleteEmergencyBackupFile();
            }
            catch (Exception)
            {
            }
          }

          // AOL is told to exit only once the close is certain to proceed.
          if (!e.Cancel && !SystemEnvironment.IsAspenProperties && UnityContainer != null)
          {
            UnityContainer.Resolve<IEventAggregator>().GetEvent<AOLExitEvent>().Publish(new AOLExitEventArgs());
          }

          // When closingProject is false, economics is shut down without saving the scenario. This
          // covers the No answer, a clean document, the suppressed dialog and the automation
          // close.
          if (!e.Cancel)
          {
            //shutdown the services
            if (!closingProject)
            {
              try
              {
                ShutDownEconomicsAnalysis(closingProject);
              }
              catch (Exception)
              {
              }
            }

            // Save economics project evaluation settings before close
            bSendToEconomicCommand = true;
            try
            {
              // Exceptions from closing screens are swallowed so the rest of the shutdown still
              // runs.
              CloseAllScreens();
            }
            catch (Exception)
            {
              //the closing action exception will no stop unity closing
              //prevent crush windows login after unity start failed
            }

            if (!SystemEnvironment.IsAspenProperties)
            {
              IUnityContainer container = (Application.ActiveWindow as ValvoTecWindow).Container;

              if (_activeDocument != null && _activeDocument.Case != null)
              {
                var caseDocument = container.Resolve<CaseDocument>();
                // The case document is written next to the case file with an xml extension. For
                // example, C:\p\a.apwz becomes C:\p\a.xml.
                caseDocument.Save(container, Path.ChangeExtension(_activeDocument.Case.CaseFullFilePath, "xml"));
              }

              StartEnergyAnalysis start = (StartEnergyAnalysis)StartEnergyAnalysis;
              if (start != null)
              {
                try
                {
                  // Dispose failures are ignored so that they cannot stop the window from closing.
                  start.Dispose();
                }
                catch (Exception)
                {

                }
                start = null;
              }
            }
          }

          // Cleared once the close sequence finishes, whether or not the close was cancelled along
          // the way.
          _inClose = false;
        }

        // The base implementation should be called last, after we have performed any cancel logic (T32578)
        base.OnClosing(e);
      }
      finally
      {
        // Runs on every exit path, including the early returns. A cancelled close resets the cause
        // to ApplicationExit so that later checks do not treat the window as closing.
        if (e.Cancel)
        {
          //use this one to check if close is canceled (close this window)
          FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.ApplicationExit);
        }
      }
    }

    /// <summary>
    /// return true if need to stop 
    /// </summary>
    /// <returns></returns>
    private bool ShouldStopClosingAfterRequesting()
    {
      if (UnityContainer != null)
      {
        var arg = new RequestingClosingEventArgs();
        UnityContainer.Resolve<IEventAggregator>().GetEvent<RequestingClosingEvent>().Publish(arg);
        return arg.StopClosing;
      }
      return false;
    }

    //save econ
    private void ShutDownEconomicsAnalysis(bool saveEcon)
    {
      if (_activeDocument == null)
        return;
      if (SystemEnvironment.IsAspenProperties)
        return;
      var helper = _activeDocument.EconomicsAnalysisHelperNew;
      if (helper != null && helper.IsConnected())
      {
        int success = 1;
        string errorMessage = null;
        if (saveEcon)
        {
          //issue E-47306
          //For compound doc case must use .apwz when call "win_getfilename"
          string filePath = _activeDocument.Case.CaseFullFilePath;
          // For a compound document, the scenario is saved against the root file rather than the
          // .apwz path.
          if (filePath.EndsWith(".apwz") && _activeDocument.CompoundDocRootFile != null)
            filePath = _activeDocument.CompoundDocRootFile;
          helper.SaveScenarioAs(filePath, out success, out errorMessage);
        }

        // success starts at 1, so without a save request the scenario is still closed. A failed
        // save (0) keeps the scenario open, but the helper below is still cleared.
        if (success != 0)
        {
          // SDN-305894 fix - Unity pack rely on session ending
          CloseEquipmentSummaryGrid();
          string closeScenarioErrorMssg = helper.CloseScenario();
          if (closeScenarioErrorMssg != null)
          {
            MMMessageBox.Show(this, closeScenarioErrorMssg, MMVersionHelper.MVGetI18nProductNameM(),
              MMMessageBoxButton.OK, MMMessageBoxImage.None, false, 1, "apwn.chm", -1);
          }
        }
      }

      // The helper is cleared and the dashboard closed even when the helper was not connected.
      if (_activeDocument.EconomicsAnalysisHelperNew != null)
      {
        _activeDocument.EconomicsAnalysisHelperNew = null;
      }
      var economicAgent = UnityContainer.Resolve<IEconomicAnalysisAgent>();
      if (economicAgent != null)
      {
        economicAgent.CloseDashboard();
      }
      // Costing and general status are refreshed so the evaluation no longer shows as running.
      UpdateCostingStatusNew(true, true);
      //Issue D38000 Trying to Closing  Compound Doc, Evaluation port will show as running
      //Update CostingStatus
      UpdateStatus();
    }

    /// <summary>
    /// UVO-4104 Delete the EmergencyBackup File
    /// Updated by the changes of UVO-4183
    /// </summary>
    private void DeleteEmergencyBackupFile()
    {
      string emergencyBackupFile = "";
      if (_activeDocument != null)
      {
        // Only a document switched to its emergency backup has a backup file to delete. With no
        // active document, the path stays empty and the name check below returns.
        if (!_activeDocument.bChangedToEmergencyBackupFile) //If we don't use emergency backup file, That means no backup need be deleted.
          return;
        emergencyBackupFile = _activeDocument.Case.CaseFilePath;
      }

      string caseName = Path.GetFileNameWithoutExtension(emergencyBackupFile);
      if (string.IsNullOrWhiteSpace(caseName) || !caseName.Contains("$backup"))
        return;

      // The text from the last '$' must be exactly "$backup", ignoring case. For example,
      // "Case$backup" matches, while "Case$backupOld" gives "$backupOld" and is left alone.
      int num = caseName.LastIndexOf('$');
      if (num != -1)
      {
        caseName = caseName.Substring(num, caseName.Length - num);
      }

      //Real emergency bachup file will never be PVM or Apwn.
      if (string.Compare(caseName, "$backup", ignoreCase: true) == 0)
      {
        try
        {
          // real emergency backup file
          File.Delete(emergencyBackupFile);
        }
        catch (Exception)
        {
        }
        // delete the emergency backup and aux files 
        //ECEN-1500 TaskID 21119154 File is locked by the Aspen Properties create file handle, which doesn't close.
        ApwnApplication apwnapp = this.Application as ApwnApplication;
        if (apwnapp != null)
        {
          // Auxiliary files are removed even if deleting the backup file itself failed.
          apwnapp.DoFileAction(AuxFileAction.DELETE_ALL_FOR_FILE, emergencyBackupFile, null);
        }

      }
    }
    #endregion


    #region Customizable RibbonTool


    /// <summary>
    /// Facilitates finding a placeholder tool associated with the specified tool id
    /// </summary>
    /// <param name="toolId">Tool id.</param>
    /// <returns>A placeholder tool corresponding to the specified id if the id is found, otherwise the base implementation is called</returns>
    protected override QatPlaceholderTool GetQATToolPlaceholderFromToolId(string toolId)
    {
      var CommonShellRibbon = Ribbon;
      if (CommonShellRibbon == null)
      {
        return null;
      }

      //Check RiboonModel
      //use xml from resources to create ribbon
      //if customized from the Application Menu, the command should be inside
      if (FindRibbonToolWithId(CommonShellRibbon.ApplicationMenu, toolId) != null)
      {
        return new QatPlaceholderTool(toolId, QatPlaceholderToolType.Tool);
      }

      //check backstage
      if (FindRibbonToolWithId(CommonShellRibbon.ApplicationMenu2010, toolId) != null)
      {
        return new QatPlaceholderTool(toolId, QatPlaceholderToolType.Tool);
      }

      //Check tools not in ribbone
      if (FindRibbonToolWithId(CommonShellRibbon.ToolsNotInRibbon, toolId) != null)
      {
        return new QatPlaceholderTool(toolId, QatPlaceholderToolType.Tool);
      }
      return base.GetQATToolPlaceholderFromToolId(toolId);
    }

    /// <summary>
    /// The tool id of a ribbon element: the Id of a tool that has one, else the element's Tag
    /// as text; null for anything else.
    /// </summary>
    private static string GetRibbonToolIdEx(object scope)
    {
      var idProperty = scope.GetType().GetProperty("Id", typeof(string));
      if (idProperty != null)
      {
        return idProperty.GetValue(scope, null) as string;
      }
      var element = scope as FrameworkElement;
      return element != null ? element.Tag as string : null;
    }

    /// <summary>
    /// Depth-first search returning the first object whose tool id matches, compared
    /// case-insensitively. The scope itself is checked first, then ItemsControl items, Panel
    /// children, and finally any other enumerable.
    /// </summary>
    private object FindRibbonToolWithId(object scope, string id)
    {
      //check if there is a match
      if (scope != null)
      {
        string tagId = GetRibbonToolIdEx(scope);
        if (string.Equals(id, tagId, StringComparison.OrdinalIgnoreCase))
        {
          return scope;
        }
      }

      var itemsControl = scope as ItemsControl;
      if (itemsControl != null)
      {
        Debug.WriteLine("Looking for {0} in ItemsControl {1} {2}", id, itemsControl.Name, itemsControl.GetType());
        foreach (var o in itemsControl.Items)
        {
          var descendant = FindRibbonToolWithId(o, id);
          if (descendant != null)
          {
            return descendant;
          }
        }
      }

      var panel = scope as Panel;
      if (panel != null && panel.Children != null)
      {
        Debug.WriteLine("Looking for {0} in Panel {1} {2}", id, panel.Name, panel.GetType());
        foreach (var o in panel.Children)
        {
          var descendant = FindRibbonToolWithId(o, id);
          if (descendant != null)
          {
            return descendant;
          }
        }
      }

      //scope could be an objectcollection across dll's, thus scope can't be cast to IList, but we can enumerate through it
      var encumerableScope = scope as IEnumerable;
      if (encumerableScope != null)
      {
        foreach (var item in encumerableScope)
        {
          var descendant = FindRibbonToolWithId(item, id);
          if (descendant != null)
          {
            return descendant;
          }
        }
      }
      return null;
    }

    //Issue XMPL#537779 Saving the backup preferences
    protected override void SaveQATCustomization()
    {
      base.SaveQATCustomization();
      // Copied after the base save so the application settings hold the application's current QAT
      // layout. Save then persists it to user settings.
      SystemEnvironment.ApplicationSettings.RibbonQATCustomization = ((this.Application as ApwnApplication).RibbonQATCustomization);

      // Call save to setup the user settings
      SystemEnvironment.ApplicationSettings.Save();
    }
    #endregion
  }
}
