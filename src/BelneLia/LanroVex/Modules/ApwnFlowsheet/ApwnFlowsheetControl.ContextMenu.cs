/*
 * Handles the flowsheet control's switch between batch and continuous process modes, and its
 * keyboard and command plumbing. SetChildHierarchies applies a mode to the child hierarchies of
 * FlowsheetSubject. FindIncompatibleModels walks the current hierarchy and its children, collects
 * blocks whose model process type clashes with the requested mode, and shows or hides the shared
 * error window. Keyboard shortcuts live in m_dicGests: SetContextMenuShortcutFunction fills it and
 * OnKeyDown dispatches from it. The handlers shown here mostly return early when pfs is null and
 * otherwise pass a fixed menu ID to pfs.InvokeMenuItem. Navigator and startup selection call
 * pfs.SelectObject2 only when the tree node's subject matches FlowsheetSubject, and the text
 * colour picker moves a colour index to and from pfs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Presentation.Commands;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using global::LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using ValvoTec;
using System.Xml;
using Infragistics.Windows.Ribbon;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
  public partial class ApwnFlowsheetControl : ApwnDocumentControl, INotifyPropertyChanged
  {
    /// <summary>
    /// Applies bBatchProcFlag to each child hierarchy that MMPFSHelper returns for
    /// FlowsheetSubject; nothing happens when that list is empty. Most children get the
    /// solve-options PROCESS value written, the flag updated and the parent icon refreshed. The
    /// exception is the branch below, which keeps a child in batch mode.
    /// </summary>
    private void SetChildHierarchies(bool bBatchProcFlag)
    {
      List<string> allChildHierarchies = new List<string>();
      allChildHierarchies = MMPFSHelper.GetAllChildHierarchies(FlowsheetSubject);
      if (allChildHierarchies.Count != 0)
      {
        foreach (string hierarchyPath in allChildHierarchies)
        {
          string modelNodeCXSPath = "";
          // An empty path is handled as the top level. Its model node path is the block path for
          // an empty name with the last dot-separated segment removed, so "A.B.C" would become
          // "A.B".
          if(hierarchyPath == "")
          {
            modelNodeCXSPath = GetBlockObjectCXSPathByName("");
            modelNodeCXSPath = modelNodeCXSPath.Remove(modelNodeCXSPath.LastIndexOf("."));
          }
          else
          {
            modelNodeCXSPath = GetCxsModelNodePath(hierarchyPath);
          }

          // When switching to continuous, a child that IsChildHierarchyBatch reports as holding a
          // type-1 model stays batch. Only the flag call (third argument false here, true in the
          // other branch) and the icon refresh run, and PROCESS is not written.
          // FindIncompatibleModels(bool) skips the same children, so the two stay consistent.
          if (!bBatchProcFlag && IsChildHierarchyBatch(hierarchyPath))
          {
            MMPFSHelper.SetBatchProcessFlag(hierarchyPath, true, false);
            this.RefreshHierarchyIconInParent(hierarchyPath);
          }
          else
          {
            // Appends the solve-option node to the hierarchy's model path, so BatchSet writes
            // BATCH or CONTINUOUS into that node's value.
            modelNodeCXSPath += ".EO Configuration.Solve-Options.Input.PROCESS";
            Document.Case.BatchSet(modelNodeCXSPath, "value", bBatchProcFlag ? "BATCH" : "CONTINUOUS");
            MMPFSHelper.SetBatchProcessFlag(hierarchyPath, bBatchProcFlag, true);
            this.RefreshHierarchyIconInParent(hierarchyPath);
          }
        }
      }
    }

    /// <summary>
    /// Returns true as soon as one non-hierarchy block in the hierarchy uses a model whose process
    /// type is 1, the value FindIncompatibleModels uses as the batch target. Nested hierarchy
    /// blocks are skipped, not searched, and an empty block list yields false.
    /// </summary>
    private bool IsChildHierarchyBatch(string hierarchy)
    {
      string hierarchyContent = MMPFSHelper.GetHierarchyBlockAndTypeList(hierarchy.Replace("Top Level", ""));
      if (hierarchyContent != "")
      {
        XmlDocument xmldoc = new XmlDocument();
        // The helper returns a fragment of Item elements with no single root, so it is wrapped in
        // a root element to make it loadable as one XML document.
        hierarchyContent = "<root>" + hierarchyContent + "</root>";
        xmldoc.LoadXml(hierarchyContent);
        foreach (XmlNode xNode in xmldoc.DocumentElement.GetElementsByTagName("Item"))
        {
          // Only the first and last child of each Item are read: the block name and the original
          // model name. The base type in between is looked up separately below.
          string strBlockName = xNode.FirstChild.InnerText;
          string strOriginalModelName = xNode.LastChild.InnerText;

          string model_path = "";
          // Builds the block's name relative to the top level, then rewrites its path as a
          // backslash key. Everything before "Blocks" is dropped, dots become backslashes and
          // "Data\" is prefixed, so "X.Blocks.B1" becomes "Data\Blocks\B1".
          model_path = GetBlockObjectCXSPathByName((hierarchy + "." + strBlockName).Replace("Top Level.", ""));
          model_path = "Data\\" + model_path.Substring(model_path.IndexOf("Blocks")).Replace(".", "\\");
          if (MMPFSHelper.GetBlockBaseTypeName(model_path) != "HIERARCHY")
          {
            if (MMPFSHelper.GetModelProcessType(strOriginalModelName) == 1)
            {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Collects the blocks in one hierarchy that conflict with the requested mode. Entries come
    /// from two sources. The first is every child of four special folders under the model node,
    /// added whatever the mode and labelled with a localized folder name. The second is each
    /// ordinary block whose model has a positive process type different from the target.
    /// </summary>
    private List<ProcessTypeBlockData> FindIncompatibleModels(string hierarchy, bool bBatchProcFlag)
    {
      List<ProcessTypeBlockData> lModelIncompatibles = new List<ProcessTypeBlockData>();
      // The target process type is 1 for batch and 2 for continuous. The comparison below reports
      // only models whose positive type differs from it.
      int model_process_type = bBatchProcFlag ? 1 : 2;

      string hierarchyContent = MMPFSHelper.GetHierarchyBlockAndTypeList(hierarchy.Replace("Top Level", ""));
      string modelNodeCXSPath = "";
      // The literal "Top Level" maps to the empty hierarchy path for the model node lookup; any
      // other name is passed through unchanged.
      if (hierarchy == "Top Level")
      {
        modelNodeCXSPath = modelNodeCXSPath = GetCxsModelNodePath("");
      }
      else
      {
        modelNodeCXSPath = GetCxsModelNodePath(hierarchy);
      }

      // Each pair holds a path suffix below the model node and the localized label shown for every
      // child found under it.
      List<Tuple<string, string>> lSpecialApwnBlockTypeToAdd = new List<Tuple<string, string>>();
      lSpecialApwnBlockTypeToAdd.Add(new Tuple<string, string>(".Model Analysis Tools.Optimization", ApwnResources.BrowserOptimization));
      lSpecialApwnBlockTypeToAdd.Add(new Tuple<string, string>(".Model Analysis Tools.Constraint", ApwnResources.BrowserConstraint));
      lSpecialApwnBlockTypeToAdd.Add(new Tuple<string, string>(".Flowsheeting Options.Balance", ApwnResources.BrowserBalance));
      lSpecialApwnBlockTypeToAdd.Add(new Tuple<string, string>(".Flowsheeting Options.Pres-Relief", ApwnResources.BrowserPresRelief));

      foreach (var specialApwnBlock in lSpecialApwnBlockTypeToAdd)
      {
        // has_children is cast to int; when it is positive, child_ids is read as a
        // newline-separated id list. Each id becomes one entry, with its path prefixed by the
        // hierarchy name as given.
        if ((int)Document.Case.BatchGet(modelNodeCXSPath + specialApwnBlock.Item1, "has_children") > 0)
        {
          foreach (string blockId in Document.Case.BatchGet(modelNodeCXSPath + specialApwnBlock.Item1, "child_ids").ToString().Split('\n'))
          {
            lModelIncompatibles.Add(new ProcessTypeBlockData(){s_BlockPath = hierarchy + "." + blockId, s_BlockName = specialApwnBlock.Item2});
          }
        }
      }

      if (hierarchyContent != "")
      {
        XmlDocument xmldoc = new XmlDocument();
        hierarchyContent = "<root>" + hierarchyContent + "</root>";
        xmldoc.LoadXml(hierarchyContent);
        foreach (XmlNode xNode in xmldoc.DocumentElement.GetElementsByTagName("Item"))
        {
          string blockId = xNode.ChildNodes[0].InnerText;
          string baseType = xNode.ChildNodes[1].InnerText;
          string modelNameOriginal = xNode.ChildNodes[2].InnerText;
          // Blocks with base type HYBMODEL, HYBSENSOR or HIERARCHY are not checked; nested
          // hierarchies are reached through the public overload's loop over child hierarchies
          // instead.
          if (baseType != "HYBMODEL" && baseType != "HYBSENSOR" && baseType != "HIERARCHY")
          {
            int model_pt_type = MMPFSHelper.GetModelProcessType(modelNameOriginal);
            // With bBatchProcFlag true the target is 1, so a type-2 model is reported while types
            // 0 and 1 pass. With false the target is 2, so a type-1 model is reported.
            if (model_pt_type > 0 && model_pt_type != model_process_type)
            {
              string fullPath = hierarchy + "." + blockId;
              // The "Top Level." prefix is removed here, so top-level blocks are reported by their
              // bare id.
              lModelIncompatibles.Add(new ProcessTypeBlockData(){s_BlockPath = fullPath.Replace("Top Level.",""), s_BlockName = modelNameOriginal});
            }
          }
        }
      }
      return lModelIncompatibles;
    }

    /// <summary>
    /// Checks the current flowsheet and its child hierarchies for models that clash with the
    /// requested mode and returns whether any were found. An empty FlowsheetSubject is checked as
    /// "Top Level". Results go to the ProcessTypeErrorWindow held in ptew, which is fetched through
    /// GetInstance on first need. An empty result hides that window if it exists.
    /// </summary>
    public bool FindIncompatibleModels(bool bBatchProcFlag)
    {
      List<ProcessTypeBlockData> lModelIncompatibles = new List<ProcessTypeBlockData>();
      List<string> allChildHierarchies = new List<string>();

      if (FlowsheetSubject == "")
      {
        lModelIncompatibles = FindIncompatibleModels("Top Level", bBatchProcFlag);
      }
      else
      {
        lModelIncompatibles = FindIncompatibleModels(FlowsheetSubject, bBatchProcFlag);
      }

      allChildHierarchies.AddRange(MMPFSHelper.GetAllChildHierarchies(FlowsheetSubject));
      if (allChildHierarchies.Count > 0)
      {
        foreach (string hierarchyPath in allChildHierarchies)
        {
          // A child is skipped only when the target is continuous and the child holds a type-1
          // model; in batch mode every child is checked.
          if (!(IsChildHierarchyBatch(hierarchyPath) && !bBatchProcFlag))
          {
            lModelIncompatibles.AddRange(FindIncompatibleModels(hierarchyPath, bBatchProcFlag));
          }
        }
      }
      if (lModelIncompatibles.Count > 0)
      {
        if (ptew == null)
        {
          ptew = ProcessTypeErrorWindow.GetInstance();
        }
        // Passes the subject and mode with the list so the window can show or refresh its content
        // for this flowsheet; true tells the caller that conflicts exist.
        ptew.UpdateOrDisplay(lModelIncompatibles, FlowsheetSubject, bBatchProcFlag);
        return true;
      }
      else
      {
        if (ptew != null)
        {
          ptew.Hide(true);
        }
        return false;
      }
    }



    #region DependencyPropertyChanged
        
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Raises PropertyChanged for the named property only when there is at least one subscriber.
    /// </summary>
    private void FirePropertyChangedEvent(string propName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propName));
      }
    }

    /// <summary>
    /// CLR wrapper over IsEnablePageBreakCommandProperty, so bindings, styles and code all read and
    /// write the same dependency property value.
    /// </summary>
    public bool IsEnablePageBreakCommand
    {
      get { return (bool)GetValue(IsEnablePageBreakCommandProperty); }
      set { SetValue(IsEnablePageBreakCommandProperty, value); }
    }

    #endregion

    #region PageBreakCommand
    /// <summary>
    /// Created on first access and reused afterwards, so every binding sees one instance. Its
    /// CanExecute always returns true, and execution does nothing when pfs is null.
    /// </summary>
    public ICommand PageBreakCommand
    {
      get
      {
        if (_pageBreakCommand == null)
        {
          _pageBreakCommand = new DelegateCommand<object>(ExecutePageBreakCommand, CanExecutePageBreakCommand);
        }

        return _pageBreakCommand;
      }
    }

    protected virtual void ExecutePageBreakCommand(object parameter)
    {
      if (pfs != null)
      {
        // Same ID as ContextMenuPageBreakPreview, so the command and the F2 shortcut trigger the
        // same menu item.
        int IDM_VIEW_PAGEBREAK = 56067;

        pfs.InvokeMenuItem(IDM_VIEW_PAGEBREAK);
      }
    }

    private bool CanExecutePageBreakCommand(object arg)
    {
      return true;
    }
    #endregion

    #region ResetPageBreakCommand
    /// <summary>
    /// Mirrors PageBreakCommand: created once, always enabled. It uses the same reset ID as the
    /// Shift+F2 handler.
    /// </summary>
    public ICommand ResetPageBreakCommand
    {
      get
      {
        if (_resetPageBreakCommand == null)
        {
          _resetPageBreakCommand = new DelegateCommand<object>(ExecuteResetPageBreakCommand, CanExecuteResetPageBreakCommand);
        }

        return _resetPageBreakCommand;
      }
    }

    protected virtual void ExecuteResetPageBreakCommand(object parameter)
    {
      if (pfs != null)
      {
        int IDM_VIEW_PAGEBREAK_RESET = 56069;

        pfs.InvokeMenuItem(IDM_VIEW_PAGEBREAK_RESET);
      }
    }

    private bool CanExecuteResetPageBreakCommand(object arg)
    {
      return true;
    }
    #endregion

    /// <summary>
    /// Rebuilds the shortcut table. Clearing first keeps a repeated call from leaving earlier
    /// entries behind. Each KeyGesture maps to a handler with the sender and RoutedEventArgs
    /// signature, which OnKeyDown calls directly with the key event.
    /// </summary>
    private void SetContextMenuShortcutFunction()
    {
      m_dicGests.Clear();

      m_dicGests.Add(new KeyGesture(Key.F2, ModifierKeys.None), ContextMenuPageBreakPreview);
      m_dicGests.Add(new KeyGesture(Key.F2, ModifierKeys.Shift), ContextMenuResetPageBreaks);

      m_dicGests.Add(new KeyGesture(Key.F3, ModifierKeys.None), ContextMenuManageViews);
      m_dicGests.Add(new KeyGesture(Key.F3, ModifierKeys.Control), ContextMenuPan);

      m_dicGests.Add(new KeyGesture(Key.F11, ModifierKeys.None), Naviage2FlowsheetSection);
      m_dicGests.Add(new KeyGesture(Key.F11, ModifierKeys.Control), ContextMenuChangeSection);
      m_dicGests.Add(new KeyGesture(Key.F11, ModifierKeys.Shift), ContextMenuCurrentSelectionOnly);

      m_dicGests.Add(new KeyGesture(Key.F12, ModifierKeys.None), ContextMenuTogglePFDMode);
      m_dicGests.Add(new KeyGesture(Key.F12, ModifierKeys.Shift), ContextMenuResetPFD);

      m_dicGests.Add(new KeyGesture(Key.Home, ModifierKeys.Control), ContextMenuCenterView);

      m_dicGests.Add(new KeyGesture(Key.Insert, ModifierKeys.None), ContextMenuInsertBlock);

      m_dicGests.Add(new KeyGesture(Key.A, ModifierKeys.Control), ContextMenuSelectAll);
      m_dicGests.Add(new KeyGesture(Key.B, ModifierKeys.Control), ContextMenuAlignBlocks);
      m_dicGests.Add(new KeyGesture(Key.C, ModifierKeys.Control), ContextMenuCopy);
      m_dicGests.Add(new KeyGesture(Key.D, ModifierKeys.Control), ContextMenuBlockStreamResults);
      m_dicGests.Add(new KeyGesture(Key.F, ModifierKeys.Control), ContextMenuFindObject);
      m_dicGests.Add(new KeyGesture(Key.H, ModifierKeys.Control), ContextMenuHideID);
      m_dicGests.Add(new KeyGesture(Key.I, ModifierKeys.Control), ContextMenuBlockOrStreamInput);
      m_dicGests.Add(new KeyGesture(Key.J, ModifierKeys.Control), ContextMenuRerouteStream);
      m_dicGests.Add(new KeyGesture(Key.K, ModifierKeys.Control), ContextMenuExchangeIcon);
      m_dicGests.Add(new KeyGesture(Key.M, ModifierKeys.Control), ContextMenuBlockOrStreamRename);
      m_dicGests.Add(new KeyGesture(Key.P, ModifierKeys.Control), ContextMenuPrint);
      m_dicGests.Add(new KeyGesture(Key.Q, ModifierKeys.Control), ContextMenuChangeStreamClass);
      m_dicGests.Add(new KeyGesture(Key.R, ModifierKeys.Control), ContextMenuBlockOrStreamResults);
      m_dicGests.Add(new KeyGesture(Key.V, ModifierKeys.Control), ContextMenuPaste);
      m_dicGests.Add(new KeyGesture(Key.X, ModifierKeys.Control), ContextMenuCut);

      m_dicGests.Add(new KeyGesture(Key.W, ModifierKeys.Control), OnShortCutReDraw);
      m_dicGests.Add(new KeyGesture(Key.Up, ModifierKeys.Control), OnShortCutZoomIn);
      m_dicGests.Add(new KeyGesture(Key.Down, ModifierKeys.Control), OnShortCutZoomOut);
      // Modifiers are part of each gesture, so Ctrl+Alt+M is a different entry from the Ctrl+M
      // rename gesture above.
      m_dicGests.Add(new KeyGesture(Key.M, ModifierKeys.Alt | ModifierKeys.Control ), OnShortCutMeasuresBlock);

      // Shift plus an arrow scrolls by a big step. The handlers below pass (0,0) for up, (0,1) for
      // down, (1,0) for left and (1,1) for right.
      m_dicGests.Add(new KeyGesture(Key.Up, ModifierKeys.Shift), OnScrollBigStepUp);
      m_dicGests.Add(new KeyGesture(Key.Down, ModifierKeys.Shift), OnScrollBigStepDown);
      m_dicGests.Add(new KeyGesture(Key.Left, ModifierKeys.Shift), OnScrollBigStepLeft);
      m_dicGests.Add(new KeyGesture(Key.Right, ModifierKeys.Shift), OnScrollBigStepRight);

      m_dicGests.Add(new KeyGesture(Key.G, ModifierKeys.Alt | ModifierKeys.Control), GlobalData_Click);
      m_dicGests.Add(new KeyGesture(Key.L, ModifierKeys.Alt | ModifierKeys.Control), Annotation_Click);
      m_dicGests.Add(new KeyGesture(Key.F, ModifierKeys.Alt | ModifierKeys.Control), OLEObjects_Click);
    }

    private void OnScrollBigStepUp(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      pfs.ScrollBigStep(0, 0);
    }

    private void OnScrollBigStepDown(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      pfs.ScrollBigStep(0, 1);
    }

    private void OnScrollBigStepLeft(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      pfs.ScrollBigStep(1, 0);
    }

    private void OnScrollBigStepRight(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      pfs.ScrollBigStep(1, 1);
    }

    /// <summary>
    /// Flips DisplayMeasures.IsChecked and then runs ExecutePfsDisplayMeasuresCommand with no
    /// parameter. It has no pfs check of its own; OnKeyDown only dispatches when pfs exists.
    /// </summary>
    private void OnShortCutMeasuresBlock(object sender, RoutedEventArgs e)
    {
      DisplayMeasures.IsChecked = !DisplayMeasures.IsChecked;
      ExecutePfsDisplayMeasuresCommand(null);
    }

    private void OnShortCutReDraw(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_REDRAW = 56103;

      pfs.InvokeMenuItem(IDM_REDRAW);
    }

    /// <summary>
    /// Goes through the command's CanExecute, so the Ctrl+Up shortcut is blocked whenever
    /// ZoomInCommand itself is disabled.
    /// </summary>
    private void OnShortCutZoomIn(object sender, RoutedEventArgs e)
    {
      if (ZoomInCommand.CanExecute(null))
      {
        ZoomInCommand.Execute(null);
      }
    }

    private void OnShortCutZoomOut(object sender, RoutedEventArgs e)
    {
      if (ZoomOutCommand.CanExecute(null))
      {
        ZoomOutCommand.Execute(null);
      }
    }

    /// <summary>
    /// Each ContextMenu handler from here on follows one pattern: return if pfs is null, otherwise
    /// pass a fixed menu ID to pfs.InvokeMenuItem.
    /// </summary>
    private void ContextMenuPageBreakPreview(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_VIEW_PAGEBREAK = 56067;

      pfs.InvokeMenuItem(IDM_VIEW_PAGEBREAK);
    }

    private void ContextMenuResetPageBreaks(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_VIEW_PAGEBREAK_RESET = 56069;

      pfs.InvokeMenuItem(IDM_VIEW_PAGEBREAK_RESET);
    }

    private void ContextMenuManageViews(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_VIEW_MANAGE_VIEWS = 56096;

      pfs.InvokeMenuItem(IDM_VIEW_MANAGE_VIEWS);
    }

    private void ContextMenuPan(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_VIEW_PAN = 56097;

      pfs.InvokeMenuItem(IDM_VIEW_PAN);
    }

    private void ContextMenuChangeSection(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_VIEW_F11 = 8457;

      pfs.InvokeMenuItem(IDM_VIEW_F11);
    }

    private void ContextMenuTogglePFDMode(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_VIEW_TOGGLE_PFDMODE = 56004;

      pfs.InvokeMenuItem(IDM_VIEW_TOGGLE_PFDMODE);
    }

    private void ContextMenuResetPFD(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_VIEW_RESET_PFD = 56005;

      pfs.InvokeMenuItem(IDM_VIEW_RESET_PFD);
    }

    private void ContextMenuCenterView(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_VIEW_CENTER = 56102;

      pfs.InvokeMenuItem(IDM_VIEW_CENTER);
    }

    private void ContextMenuInsertBlock(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_INSERTBLOCK = 8476;

      pfs.InvokeMenuItem(IDM_INSERTBLOCK);
    }

    private void ContextMenuSelectAll(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_EDIT_SELECTALL = 57642;

      pfs.InvokeMenuItem(IDM_EDIT_SELECTALL);
    }

    private void ContextMenuAlignBlocks(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      // The ID comes from the shared ID_GROUP_ALIGNBLOCKS value instead of a local literal; the
      // same applies to ID_EDIT_PASTE in the paste handler.
      int IDM_GROUP_ALIGNBLOCKS = ID_GROUP_ALIGNBLOCKS;

      pfs.InvokeMenuItem(IDM_GROUP_ALIGNBLOCKS);
    }

    private void ContextMenuCopy(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_EDIT_COPY = 57634;

      pfs.InvokeMenuItem(IDM_EDIT_COPY);
    }

    private void ContextMenuBlockStreamResults(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_RESULT = 8454;

      pfs.InvokeMenuItem(IDM_RESULT);
    }

    /// <summary>
    /// Requires pfs like the other shortcuts before opening the find dialog.
    /// </summary>
    private void ContextMenuFindObject(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      ExecuteFindObject();

    }

    /// <summary>
    /// Opens FindObjectDialog modally, centred over the active shell window; if that window is not
    /// a ValvoTecWindow, nothing is shown. Environment is "Flowsheet" in standard problem mode and
    /// "PSVFlowsheet" otherwise, and the dialog receives the current FlowsheetSubject and the
    /// application.
    /// </summary>
    private void ExecuteFindObject()
    {
      ValvoTecWindow shellWindow = (Document.Application as IShellApplication).ActiveWindow as ValvoTecWindow;
      if (shellWindow == null)
        return;
        new FindObjectDialog() { Environment = (Document.ActiveMode == ProblemModes.Standard ? "Flowsheet" : "PSVFlowsheet"), FlowsheetSubject = FlowsheetSubject, Owner = shellWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner, App = Document.Application}.ShowDialog();
    }

    private void ContextMenuHideID(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_VIEW_HIDE_ID = 56091;

      pfs.InvokeMenuItem(IDM_VIEW_HIDE_ID);
    }

    private void ContextMenuBlockOrStreamInput(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_INPUT = 8452;

      pfs.InvokeMenuItem(IDM_INPUT);
    }

    private void ContextMenuRerouteStream(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_FLOWSHEET_STREAMBREAK = 56065;

      pfs.InvokeMenuItem(IDM_FLOWSHEET_STREAMBREAK);
    }

    private void ContextMenuExchangeIcon(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_BLOCKICONCHANGE = 56041;

      pfs.InvokeMenuItem(IDM_BLOCKICONCHANGE);
    }

    private void ContextMenuBlockOrStreamRename(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_RENAME = 56033;

      pfs.InvokeMenuItem(IDM_RENAME);
    }

    private void ContextMenuPrint(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_EDIT_PRINT = 57607;

      pfs.InvokeMenuItem(IDM_EDIT_PRINT);
    }

    private void ContextMenuChangeStreamClass(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_STREAMCLASS = 8459;

      pfs.InvokeMenuItem(IDM_STREAMCLASS);
    }

    private void ContextMenuBlockOrStreamResults(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_RESULTS = 8453;

      pfs.InvokeMenuItem(IDM_RESULTS);
    }

    private void ContextMenuPaste(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_EDIT_PASTE = ID_EDIT_PASTE;

      pfs.InvokeMenuItem(IDM_EDIT_PASTE);
    }

    private void ContextMenuCut(object sender, RoutedEventArgs e)
    {
      if (pfs == null)
      {
        return;
      }

      int IDM_EDIT_CUT = 57635;

      pfs.InvokeMenuItem(IDM_EDIT_CUT);
    }

    /// <summary>
    /// Shortcuts run only when pfs exists and its focus is not in a text edit, so keys typed into
    /// such an edit are not captured. Every gesture is tested against the event, and each match
    /// runs its handler and marks the event handled. base.OnKeyDown runs in all cases.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (pfs != null)
      {
        if (!pfs.FocusInTextEdit())
        {
          foreach (KeyGesture gest in m_dicGests.Keys)
          {
            if (gest.Matches(null, e))
            {
              m_dicGests[gest](this, e);
              e.Handled = true;
            }
          }
        }
      }

      base.OnKeyDown(e);
    }

        /// <summary>
        /// Mirrors a navigator tree selection onto the drawing. At the top level, with an empty
        /// FlowsheetSubject, only nodes whose subject is also null or empty are selected. Inside a
        /// hierarchy, the node's subject must equal FlowsheetSubject exactly. UpdateAnalysisStatus
        /// runs whenever pfs exists, whether or not anything was selected.
        /// </summary>
        private void OnNavigatorPaneTreeSelectedChanged(NavigatorPanelTreeSelectedChangedEventArgs e)
        {
            if (pfs == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(FlowsheetSubject))
            {
                // FlowsheetSubject is empty on this branch, so the equality holds only when the
                // node's subject is null or empty as well.
                if (string.IsNullOrEmpty(FlowsheetSubject) == string.IsNullOrEmpty(e.TreeNodeSubject))
                {
                    pfs.SelectObject2(e.TreeNodeName, e.TreeNodeType, 0, 0);
                }
            }
            else
            {
                if (FlowsheetSubject == e.TreeNodeSubject)
                {
                    pfs.SelectObject2(e.TreeNodeName, e.TreeNodeType, 0, 0);
                }
            }

            UpdateAnalysisStatus();
        }

    /// <summary>
    /// Applies the same subject match as the navigator handler, but reads the node from
    /// ApwnBrowserNode's static fields instead of an event. It returns without selecting when no
    /// node name is recorded or pfs is null.
    /// </summary>
    private void SelectModelInFlowsheetInitialization()
    {
      if (pfs != null)
      {
        if (String.IsNullOrEmpty(ApwnBrowserNode.m_staticTreeNodeName))
        {
          return;
        }
        if (String.IsNullOrEmpty(this.FlowsheetSubject))
        {
          if (String.IsNullOrEmpty(this.FlowsheetSubject) == String.IsNullOrEmpty(ApwnBrowserNode.m_staticTreeNodeSubject))
          {
            pfs.SelectObject2(ApwnBrowserNode.m_staticTreeNodeName, ApwnBrowserNode.m_staticTreeNodeType, 0, 0);
          }
        }
        else
        {
          if (FlowsheetSubject == ApwnBrowserNode.m_staticTreeNodeSubject)
          {
            pfs.SelectObject2(ApwnBrowserNode.m_staticTreeNodeName, ApwnBrowserNode.m_staticTreeNodeType, 0, 0);
          }
        }
      }
    }

        #region TextColor

        #region TextColorPicker
        /// <summary>
        /// CLR wrapper over TextColorItemsProperty; CmbTextColorPicker takes it as its ItemsSource.
        /// </summary>
        public ObservableCollection<UIElement> TextColorItems
        {
            get
            {
                return (ObservableCollection<UIElement>)GetValue(TextColorItemsProperty);
            }
            set
            {
                SetValue(TextColorItemsProperty, value);
            }
        }
        /// <summary>
        /// Builds a one-item collection whose ComboBoxItem hosts a TextColorPicker. Both handlers
        /// below read TextColorItems[0], so that item must stay first.
        /// </summary>
        public void SetTextColorPicker()
        {
            TextColorItems = new System.Collections.ObjectModel.ObservableCollection<System.Windows.UIElement>();

            UIElement item1 = new ComboBoxItem
            {
                Content = new TextColorPicker
                {
                    Name = "UserControlTextColor"
                }
            };

            TextColorItems.Add(item1);
            CmbTextColorPicker.ItemsSource = TextColorItems;

            Infragistics.Windows.Ribbon.ToolMenuItem toolMenu = new Infragistics.Windows.Ribbon.ToolMenuItem();
        }

        /// <summary>
        /// Clears the combo box selection right away and takes the colour from the hosted picker's
        /// ColorSelect, not from the selected item. It passes that colour to pfs cast to short.
        /// </summary>
        private void CmbTextColorPicker_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (pfs == null)
            {
                return;
            }
            this.CmbTextColorPicker.SelectedItem = null;
            BelneLia.LanroVex.Modules.ApwnFlowsheet.TextColorPicker ctc = (TextColorItems[0] as ComboBoxItem).Content as TextColorPicker;
            pfs.SetTextColorIndex((short)ctc.ColorSelect);

        }

        /// <summary>
        /// Before the list opens, loads pfs's current text colour index into the picker so it
        /// starts on the active colour. ctc is null when the item's content is not a
        /// TextColorPicker, and then nothing is set.
        /// </summary>
        private void CmbTextColorPicker_DropDownOpened(object sender, RoutedEventArgs e)
        {
            if (pfs == null)
            {
                return;
            }

            int iTextColorIndex = 0;

            iTextColorIndex = pfs.GetTextColorIndex();
            TextColorPicker ctc = (TextColorItems[0] as ComboBoxItem).Content as TextColorPicker;
            if (null != ctc)
            {
                ctc.ColorSelect = iTextColorIndex;
            }
        }
        #endregion

        #endregion
        #region Break and Reconnect
        #region FlowsheetStreamBreakCommand
        /// <summary>
        /// Created once on first access. Its CanExecute queries pfs.CheckMenuItem with the same ID
        /// that execution invokes.
        /// </summary>
        public ICommand IPfsFlowsheetStreamBreakCommand
        {
            get
            {
                if (m_IPfsFlowsheetStreamBreakCommand == null)
                {
                    m_IPfsFlowsheetStreamBreakCommand = new DelegateCommand<object>(ExecutePfsFlowsheetStreamBreakCommand, CanExecutePfsFlowsheetStreamBreak);
                }

                return m_IPfsFlowsheetStreamBreakCommand;
            }
        }

        private void ExecutePfsFlowsheetStreamBreakCommand(object parameter)
        {
            if (pfs == null)
            {
                return;
            }

            int iCmdID = 8465;

            pfs.InvokeMenuItem(iCmdID);
        }

        /// <summary>
        /// Enabled only when pfs exists, m_bExecutePfsMission is true and CheckMenuItem returns
        /// true for this ID. CheckMenuItem is called before the m_bExecutePfsMission test, so pfs
        /// is queried even when the answer is then overridden to false.
        /// </summary>
        private bool CanExecutePfsFlowsheetStreamBreak(object arg)
        {
            if (pfs == null)
            {
                return false;
            }

            short sOutFlag = 0;
            int iCmdID = 8465;
            bool cmdChecked = false;

            cmdChecked = pfs.CheckMenuItem(iCmdID, ref sOutFlag);

            if (!m_bExecutePfsMission)
            {
                return false;
            }

            return cmdChecked;
        }
        #endregion

        #region FlowsheetStreamReconnectSourceCommand
        /// <summary>
        /// Same lazy-command pattern as the stream break command, bound to the reconnect-source
        /// menu ID.
        /// </summary>
        public ICommand IPfsFlowsheetStreamReconnectSourceCommand
        {
            get
            {
                if (m_IPfsFlowsheetStreamReconnectSourceCommand == null)
                {
                    m_IPfsFlowsheetStreamReconnectSourceCommand = new DelegateCommand<object>(ExecutePfsFlowsheetStreamReconnectSourceCommand, CanExecutePfsFlowsheetStreamReconnectSource);
                }

                return m_IPfsFlowsheetStreamReconnectSourceCommand;
            }
        }

        private void ExecutePfsFlowsheetStreamReconnectSourceCommand(object parameter)
        {
            if (pfs == null)
            {
                return;
            }

            int iCmdID = 56049;

            pfs.InvokeMenuItem(iCmdID);
        }

        /// <summary>
        /// Same enable rule as the stream break command: pfs must exist, m_bExecutePfsMission must
        /// be true and CheckMenuItem must return true for this ID.
        /// </summary>
        private bool CanExecutePfsFlowsheetStreamReconnectSource(object arg)
        {
            if (pfs == null)
            {
                return false;
            }
            short sOutFlag = 0;
            int iCmdID = 56049;
            bool cmdChecked = false;

            cmdChecked = pfs.CheckMenuItem(iCmdID, ref sOutFlag);

            if (!m_bExecutePfsMission)
            {
                return false;
            }

            return cmdChecked;
        }
        #endregion
        #endregion
    }
}
