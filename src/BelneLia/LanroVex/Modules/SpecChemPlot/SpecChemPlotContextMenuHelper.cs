/*
 * Builds the right-click menu of a SpecChemPlotControl and backs its entries with commands that
 * open format dialogs, find variables, zoom to fit, and save the plot as a record node.
 * OnDefaultContextMenuOpening picks the entries from the owner's state: plot mode gets display
 * toggles and commands, while table and summary views get only Copy. The save commands go through
 * the nested persister, which writes the plot's XML, title, mode and variable list into the active
 * case under paths built from the owner's UniqueId, then publishes an update event.
 * OnUpdateDisplayEvent passes that event to the persister, which copies the stored title back into
 * the plot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.MMControls.ViewModelExtensions;
using BelneLia.LanroVex.Modules.SpecChemPlot.RibbonDialogs;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.CommonShell.Controls;
using BelneLia.Engineering.GridControls.Internal;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.Controls.Support.Commands;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    /// <summary>
    /// A helper class offers behaviors to serve the context menu for SpecChemPlotControl
    /// </summary>
    public class SpecChemPlotContextMenuHelper
    {
        #region fields
        /// <summary>
        /// The constructor rejects null, so every member may use _owner without checking it; all
        /// dialogs, paths and state come from this control.
        /// </summary>
        private readonly SpecChemPlotControl _owner;
        private SpecChemPlotRecordPersister _plotRecordPersister;
        /// <summary>
        /// Each command field is filled on first access to its property and kept, so every menu
        /// built later reuses the same ICommand instance.
        /// </summary>
        private ICommand _findVariablesCommand;
        private ICommand _axisMapCommand;
        private ICommand _axesCommand;
        private ICommand _formatVariablesCommand;
        private ICommand _fontsCommand;
        private ICommand _savePlotRecordCommand;
        private ICommand _savePlotRecordAsCommand;
        private ICommand _zoomToFitCommand;
        #endregion

        #region properties
        /// <summary>
        /// Created on first use rather than in the constructor; the persister's constructor reads
        /// the stored title from the active case, so nothing touches the case until a save entry or
        /// an update event needs it.
        /// </summary>
        private SpecChemPlotRecordPersister PlotRecordPersister
        {
            get
            {
                if (_plotRecordPersister == null)
                {
                    _plotRecordPersister = new SpecChemPlotRecordPersister(this);
                }
                return _plotRecordPersister;
            }
        }

        /// <summary>
        /// Execute "Find variables" command
        /// </summary>
        public ICommand FindVariablesCommand
        {
            get
            {
                if (_findVariablesCommand == null)
                {
                    _findVariablesCommand = new RelayActionCommand(FindVariablesCommand_Executed, FindVariablesCommand_CanExecute);
                }
                return _findVariablesCommand;
            }
        }

        /// <summary>
        /// Batch plots use the plot wizard's find-variables dialog and add the returned variables
        /// to the active screen, while other plots open a VariableFinder on the owner's hierarchy
        /// context.
        /// </summary>
        private void FindVariablesCommand_Executed()
        {
            if (_owner.IsBatchSep)
            {
                // The case comes from the active document, and the node is fetched by running a
                // custom case action keyed by the owner's UniqueId; any missing link in these
                // chains gives null instead of an exception.
                IRibbonPlotWizardMgr ribbonPlotWizardMgr = PlotWizardsManager.ResolvePlotWizardMgr(_owner.UnityContainer, "WpfPLBATCHSEP.RibbonPlotWizardMgr");
                CxsCase cxsCase = (_owner.UnityContainer.Resolve<IApwnApplication>()?.ActiveDocument as ApwnApplication.ApwnDocument)?.Case;
                IHNode happNode = cxsCase?.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", _owner.UniqueId) as IHNode;
                string newNodePath = SpecChemPlotScreenHelper.ShowFindVariablesDialog(ribbonPlotWizardMgr, happNode, cxsCase, _owner.UniqueId);
                // The screen is looked up through the shell's active window, so the variables go
                // to whichever SpecChemPlotScreen is active at this moment.
                SpecChemPlotScreen screenWpf = ((_owner.UnityContainer.Resolve<IShellApplication>() as ApwnApplication.ApwnApplication)?.ActiveWindow as ValvoTec.ValvoTecWindow)?.ActiveScreen as SpecChemPlotScreen;
                if (screenWpf != null && happNode != null)
                {
                    // GetVariablesAndSettings returns a tuple and only its first item, the
                    // variable list, is used. This branch runs only when the "HappNode" action
                    // returned an IHNode.
                    var variables = SpecChemPlotScreenHelper.GetVariablesAndSettings(newNodePath, cxsCase, _owner.UniqueId, (string)happNode.get_AttributeValue(65, Type.Missing)).Item1;
                    for (int i = 0; i < variables.Count; i++)
                    {
                        screenWpf.scpc.AddVariable(variables[i]);
                    }
                }
            }
            else  // IsBatchSep is false
            {
                var container = _owner.UnityContainer;
                var mmviewModel = container.Resolve<MMViewModel>();
                // The Owner set here is replaced inside ShowDialog by the shell's active window.
                var variableFinder = new VariableFinder(container, mmviewModel, _owner.HierarchyContext, String.Empty, true, false)
                {
                    Owner = Window.GetWindow(_owner),
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                ShowDialog(variableFinder);
                if (mmviewModel != null)
                {
                    // Refreshes the view model after the modal dialog has closed, so any variables
                    // picked in it are shown.
                    mmviewModel.UpdateDisplay(null);
                }
            }
        }

        /// <summary>
        /// User-defined plots are always enabled. Predefined plots are enabled only for a
        /// non-built-in batch plot with a non-blank UniqueId that is not a profile plot; for
        /// example, a predefined strip-chart batch plot with UniqueId "A.B" is enabled, while the
        /// same plot in ProfilePlot mode is not.
        /// </summary>
        private bool FindVariablesCommand_CanExecute()
        {
            // do not interrupt "batch" plot creating in Find Variables Dialogs
            bool enabled = !string.IsNullOrWhiteSpace(_owner.UniqueId) && _owner.IsBatchSep && !_owner.IsBuiltInBatchSepPlot
                && _owner.Mode != SpecChemPlotMode.ProfilePlot;  // has no effect on "non-preDefined plot".

            return !_owner.IsPreDefinedPlot || enabled;
        }

        /// <summary>
        /// Execute "AxisMap" command
        /// </summary>
        public ICommand AxisMapCommand
        {
            get
            {
                if (_axisMapCommand == null)
                {
                    _axisMapCommand = new RelayActionCommand(AxisMapCommand_Executed, AxisMapCommand_CanExecute);
                }
                return _axisMapCommand;
            }
        }

        private void AxisMapCommand_Executed()
        {
            var axisMapWindow = new YAxisMapWindow
            {
                PlotControl = this._owner
            };

            ShowDialog(axisMapWindow);
        }

        /// <summary>
        /// Mapping curves to Y axes needs at least two curves, so a plot showing one curve leaves
        /// this entry disabled; Count() walks the whole DisplayedCurves sequence on each check.
        /// </summary>
        private bool AxisMapCommand_CanExecute()
        {
            return _owner.IsInPlotMode && _owner.DisplayedCurves.Count() > 1;
        }

        /// <summary>
        /// Execute "Axes" command
        /// </summary>
        public ICommand AxesCommand
        {
            get
            {
                if (_axesCommand == null)
                {
                    _axesCommand = new RelayActionCommand(AxesCommand_Executed, AxesCommand_CanExecute);
                }
                return _axesCommand;
            }
        }

        private void AxesCommand_Executed()
        {
            var axesFormatWindow = new AxesFormatWindow
            {
                PlotControl = _owner
            };
            ShowDialog(axesFormatWindow);
        }

        private bool AxesCommand_CanExecute()
        {
            return _owner.IsInPlotMode;
        }

        /// <summary>
        /// Execute "FormatVariables" command
        /// </summary>
        public ICommand FormatVariablesCommand
        {
            get
            {
                if (_formatVariablesCommand == null)
                {
                    _formatVariablesCommand = new RelayActionCommand(FormatVariablesCommand_Executed, FormatVariablesCommand_CanExecute);
                }
                return _formatVariablesCommand;
            }
        }

        private void FormatVariablesCommand_Executed()
        {
            var variableFormatWindow = new VariablesFormatWindow
            {
                PlotControl = this._owner
            };
            ShowDialog(variableFormatWindow);
        }

        /// <summary>
        /// User-defined plots may always format variables; predefined plots may do so only in plot
        /// mode.
        /// </summary>
        private bool FormatVariablesCommand_CanExecute()
        {
            if (!_owner.IsPreDefinedPlot)
            {
                return true;
            }
            return _owner.IsInPlotMode;
        }

        /// <summary>
        /// Execute "FontsCommand" command
        /// </summary>
        public ICommand FontsCommand
        {
            get
            {
                if (_fontsCommand == null)
                {
                    _fontsCommand = new RelayActionCommand(FontsCommand_Executed, FontsCommand_CanExecute);
                }
                return _fontsCommand;
            }
        }

        private void FontsCommand_Executed()
        {
            var fontsWindow = new FontsWindow
            {
                PlotControl = _owner
            };
            ShowDialog(fontsWindow);
        }

        private bool FontsCommand_CanExecute()
        {
            return _owner.IsInPlotMode;
        }

        public ICommand SavePlotRecordCommand
        {
            get
            {
                if (_savePlotRecordCommand == null)
                {
                    _savePlotRecordCommand = new RelayActionCommand(SavePlotRecordCommand_Executed, SavePlotRecordCommand_CanExecute);
                }

                return _savePlotRecordCommand;
            }
        }

        /// <summary>
        /// Repeats the same checks as CanSave, so a built-in batch plot, or a record path that no
        /// longer exists as a node, makes this a no-op even if the command was enabled earlier.
        /// </summary>
        private void SavePlotRecordCommand_Executed()
        {
            if (!_owner.IsBuiltInBatchSepPlot && SpecChemPlotScreenHelper.IsNodePathExisting(_owner.UnityContainer, PlotRecordPersister.RecordPath))
            {
                // Let's call "Save" instead, Tree model will invoked by event handler, and update IsPlotRecordUnSaved
                PlotRecordPersister.Save();
            }
        }

        /// <summary>
        /// Each time the command's state is evaluated, the result is also written to the owner's
        /// IsPlotRecordUnSaved, so this flag follows whatever CanSave reports at that moment,
        /// including any write CanSave itself performs.
        /// </summary>
        private bool SavePlotRecordCommand_CanExecute()
        {
            bool result = PlotRecordPersister.CanSave();
            _owner.IsPlotRecordUnSaved = result;

            return result;
        }

        public ICommand SavePlotRecordAsCommand
        {
            get
            {
                if (_savePlotRecordAsCommand == null)
                {
                    _savePlotRecordAsCommand = new RelayActionCommand(SavePlotRecordAsCommand_Executed, SavePlotRecordAsCommand_CanExecute);
                }

                return _savePlotRecordAsCommand;
            }
        }

        private void SavePlotRecordAsCommand_Executed()
        {
            PlotRecordPersister.SaveAs();
        }

        private bool SavePlotRecordAsCommand_CanExecute()
        {
            return PlotRecordPersister.CanSaveAs();
        }

        /// <summary>
        /// Execute "Zoom to Fit" command
        /// </summary>
        public ICommand ZoomToFitCommand
        {
            get
            {
                if (_zoomToFitCommand == null)
                {
                    _zoomToFitCommand = new RelayActionCommand(ZoomToFitCommand_Executed, ZoomToFitCommand_CanExecute);
                }
                return _zoomToFitCommand;
            }
        }

        /// <summary>
        /// Setting the flag on the chart update behaviour lets the chart show the whole timeline;
        /// this method does not reset it.
        /// </summary>
        private void ZoomToFitCommand_Executed()
        {
            _owner.ChartUpdateBehavior.ShowFullTimeline = true;
        }

        private bool ZoomToFitCommand_CanExecute()
        {
            return _owner.IsInPlotMode;
        }
        #endregion

        #region construction
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">The owner SpecChemPlotControl</param>
        public SpecChemPlotContextMenuHelper(SpecChemPlotControl owner)
        {
            // Every other member relies on _owner, so a null owner is rejected here.
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            _owner = owner;
        }
        #endregion

        #region methods
        /// <summary>
        /// Behaviors before context menu opened
        /// </summary>
        /// <param name="args">Event arguments</param>
        public void OnDefaultContextMenuOpening(SpecPlotContextMenuEventArgs args)
        {
            // A separator is added only when the menu already has entries, so the menu never
            // begins with one.
            if (args.ContextMenu.HasItems)
            {
                args.ContextMenu.Items.Add(new Separator());
            }

            if (_owner.IsInPlotMode)
            {
                // The two toggles are bound by property name to the owner's ShowTitle and
                // ShowLegend properties, so checking them changes the control directly.
                args.ContextMenu.Items.Add(CreatCheckableMenuItem(SpecChemPlotControl.ShowTitleProperty.Name,
                    BelneLia.LanroVex.Localization.ApwnResources.SpecChemPlot_RibbonText_Display_Title));
                args.ContextMenu.Items.Add(CreatCheckableMenuItem(SpecChemPlotControl.ShowLegendProperty.Name,
                    BelneLia.LanroVex.Localization.ApwnResources.SpecChemPlot_RibbonText_Display_Legend));
                args.ContextMenu.Items.Add(new Separator());
                args.ContextMenu.Items.Add(CreateCommandMenuItem(FindVariablesCommand, BelneLia.LanroVex.Localization.ApwnResources.SpecChemPlot_RibbonText_FindVariables));
                args.ContextMenu.Items.Add(CreateCommandMenuItem(AxisMapCommand, BelneLia.LanroVex.Localization.ApwnResources.SpecChemPlot_RibbonText_AxisMap));
                args.ContextMenu.Items.Add(CreateCommandMenuItem(AxesCommand, BelneLia.LanroVex.Localization.ApwnResources.SpecChemPlot_RibbonText_Axes));
                args.ContextMenu.Items.Add(CreateCommandMenuItem(FormatVariablesCommand, BelneLia.LanroVex.Localization.ApwnResources.SpecChemPlot_RibbonText_Format_Variables));
                args.ContextMenu.Items.Add(CreateCommandMenuItem(FontsCommand, BelneLia.LanroVex.Localization.ApwnResources.SpecChemPlot_RibbonText_Format_Fonts));
                // Save commands group
                if (!string.IsNullOrWhiteSpace(PlotRecordPersister.RecordPath))
                {
                    args.ContextMenu.Items.Add(new Separator());
                    args.ContextMenu.Items.Add(CreateCommandMenuItem(SavePlotRecordCommand, BelneLia.LanroVex.Localization.ApwnResources.SpecChemPlot_RibbonText_PlotRecord_Save));
                    args.ContextMenu.Items.Add(CreateCommandMenuItem(SavePlotRecordAsCommand, BelneLia.LanroVex.Localization.ApwnResources.SpecChemPlot_RibbonText_PlotRecord_SaveAs));
                }
                args.ContextMenu.Items.Add(new Separator());
                args.ContextMenu.Items.Add(CreateCommandMenuItem(ZoomToFitCommand, BelneLia.LanroVex.Localization.ApwnResources.SpecChemPlot_ContextMenu_ZoomToFit));
            }
            else if (_owner.plotControl.DisplayMode == SpecPlotDisplayMode.Table)
            {
                args.ContextMenu.Items.Add(new MenuItem
                {
                    Icon = new Image { Source = ImageSourceHelper.Copy16 },
                    Command = ApplicationCommands.Copy,
                    CommandTarget = _owner.plotControl.InternalGridControl
                });
            }
            else if (_owner.plotControl.DisplayMode == SpecPlotDisplayMode.SummaryTable)
            {
                args.ContextMenu.Items.Add(new MenuItem
                {
                    Icon = new Image { Source = ImageSourceHelper.Copy16 },
                    Command = ApplicationCommands.Copy,
                    CommandTarget = _owner.plotControl.InternalFacePlateControl
                });
            }
        }

        /// <summary>
        /// Behavior for Update Display Event
        /// </summary>
        public void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            // Forwards to the persister, creating it first if needed, so the plot title can be
            // refreshed from the stored record.
            PlotRecordPersister.OnUpdateDisplayEvent(args);
        }
        #endregion

        #region helper methods and functions
        /// <summary>
        /// Binds the item's IsChecked to the named property on the owner, so the check mark follows
        /// the control's state.
        /// </summary>
        private MenuItem CreatCheckableMenuItem(string ownerProperty, string header)
        {
            var menuItem = new MenuItem
            {
                IsCheckable = true,
                Header = header
            };
            menuItem.SetBinding(MenuItem.IsCheckedProperty, _owner, ownerProperty);

            return menuItem;
        }

        private MenuItem CreateCommandMenuItem(ICommand command, string header)
        {
            return new MenuItem
            {
                Header = header,
                Command = command
            };
        }

        /// <summary>
        /// Every dialog is owned by the shell's active window and closes on Escape; the modal
        /// result of ShowDialog is returned.
        /// </summary>
        private bool? ShowDialog(Window dialog)
        {
            var shell = _owner.UnityContainer.Resolve<IShellApplication>();
            dialog.Owner = shell.ActiveWindow as Window;
            dialog.KeyDown += dialog_KeyDown;
            return dialog.ShowDialog();
        }

        private void dialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Esc closes the dialog the same way a close button would, since the handler is
            // attached to each dialog shown through ShowDialog.
            if (e.Key == Key.Escape)
            {
                (sender as Window).Close();
            }
        }
        #endregion

        #region helper classes
        /// <summary>
        /// Stores and reads plot records in the active case. The record path is the owner's
        /// UniqueId, and the Get*Path helpers turn it into separate nodes for XML, title, type and
        /// variables, with different layouts for batch plots.
        /// </summary>
        private class SpecChemPlotRecordPersister
        {
            private readonly SpecChemPlotContextMenuHelper _helper;
            private string _persistedPlotRecordTitle;

            public string RecordPath => _helper._owner.UniqueId;

            /// <summary>
            /// The setter forwards to OnPersistedPlotRecordTitleChanged only when the value really
            /// changes, so repeated update events with the same title do not reassign the plot
            /// title.
            /// </summary>
            private string PersistedPlotRecordTitle
            {
                get
                {
                    return _persistedPlotRecordTitle;
                }
                set
                {
                    if (_persistedPlotRecordTitle != value)
                    {
                        var oldValue = _persistedPlotRecordTitle;
                        _persistedPlotRecordTitle = value;
                        OnPersistedPlotRecordTitleChanged(oldValue, _persistedPlotRecordTitle);
                    }
                }
            }

            public SpecChemPlotRecordPersister(SpecChemPlotContextMenuHelper helper)
            {
                _helper = helper;
                // The field is assigned directly, not through the property, so building the
                // persister never changes the plot title.
                _persistedPlotRecordTitle = GetPersistedPlotTitleInRecord();
            }

            /// <summary>
            /// Returns true only when a stored record exists and its XML differs from the current
            /// settings. When the record node exists but holds no XML, the current settings are
            /// written at once and false is returned, since the record then matches the plot.
            /// </summary>
            public bool CanSave()
            {
                if (!_helper._owner.IsBuiltInBatchSepPlot && SpecChemPlotScreenHelper.IsNodePathExisting(_helper._owner.UnityContainer, this.RecordPath))
                {
                    string persistedXmlInPlotRecord = SpecChemPlotScreenHelper.GetPersistedXmlInPlotRecord(_helper._owner.UnityContainer, this.RecordPath, _helper._owner.IsBatchSep);
                    if (string.IsNullOrWhiteSpace(persistedXmlInPlotRecord))
                    {
                        Save();

                        return false;
                    }

                    // The comparison is read synchronously through Result, so the command state
                    // waits for it.
                    return !SpecChemPlotPersistence.IsSettingsSameWithPersisted(_helper._owner, persistedXmlInPlotRecord).Result;
                }

                return false;
            }

            public void Save()
            {
                // These three values are read before any write so the calls below can restore them
                // after the settings are saved and the backlog is trimmed.
                int lastMmsodSel = MmgSor.MMinqcpt();
                int mmsodPGContext = MmgSor.MMinqpgc();
                int mmsodCtx = MmgSor.MMinqnec();

                // Save Plot Settings
                SaveSettingsInto(RecordPath);

                // Delete Backlogs
                if (_helper._owner.IsBatchSep)
                {
                    DeleteBacklogBatchSep();
                }
                else
                {
                    DeleteBacklog();
                }

                // Restore the selection and contexts
                MmgSor.MMsetcpt(lastMmsodSel);
                MmgSor.MMsetpgc(mmsodPGContext);
                MmgSor.MMsetnec(mmsodCtx);
            }

            public bool CanSaveAs()
            {
                return !String.IsNullOrEmpty(RecordPath);
            }

            /// <summary>
            /// Asks the user for a child name under the main node, writes the current settings to
            /// the new path and opens a screen for it; nothing happens when the record node does
            /// not exist or the dialog is not confirmed.
            /// </summary>
            public void SaveAs()
            {
                var unityContainer = _helper._owner.UnityContainer;
                if (SpecChemPlotScreenHelper.IsNodePathExisting(unityContainer, RecordPath))
                {
                    // Built-in batch plots add the new record under their own path, while other
                    // plots add it under the parent of the record; for example, a record "A.B.C"
                    // gets the parent "A.B".
                    var mainNodePath = _helper._owner.IsBuiltInBatchSepPlot ? RecordPath : GetMainNodePath();
                    var viewModel = unityContainer.Resolve<MMViewModel>();
                    ((CxvViewModel)viewModel).LocalParameters.Add(new CxvParameter { Name = "main", Value = mainNodePath });
                    string newName;
                    bool? result = viewModel.ShowAddChildDialog(mainNodePath, out newName, false);
                    if (result.HasValue && result.Value == true)
                    {
                        // For main path "A.B" and the name "R2" entered in the dialog, the new
                        // record node is "A.B.R2".
                        var parentNodePath = mainNodePath + "." + newName;
                        // Save settings into new record node path
                        SaveSettingsInto(parentNodePath);

                        // Show Screen
                        var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                        // The screen opens through the dispatcher at Input priority rather than at
                        // once, so it runs only after the current work, including the save and its
                        // update event, has finished.
                        dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input,
                            new Action(() =>
                            {
                                SpecChemPlotScreenHelper.ShowScreenForPlotRecord(unityContainer, parentNodePath, false, _helper._owner.IsBatchSep);
                            }));
                    }
                }
            }

            /// <summary>
            /// A title stored in the record takes priority. If none is stored, a user-defined plot
            /// gets a single space as its title, and a predefined plot keeps its current title.
            /// </summary>
            public void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
            {
                // update title binding, take plot record's title as higher priority.
                var title = GetPersistedPlotTitleInRecord();
                if (title != null)
                {
                    PersistedPlotRecordTitle = title;
                    return;
                }

                // add plot record support for user defined plot
                if (!_helper._owner.IsPreDefinedPlot)
                {
                    PersistedPlotRecordTitle = " ";
                }
            }

            private void OnPersistedPlotRecordTitleChanged(string oldValue, string newValue)
            {
                // Writing PlotTitle here is what pushes a stored record title into the plot that
                // is shown.
                _helper._owner.plotControl.PlotData.PlotTitle = newValue;
            }

            private void DeleteBacklogBatchSep()
            {
                var appWrapper = _helper._owner.UnityContainer?.Resolve<IShellApplication>() as ApwnApplication.ApwnApplication;
                if (appWrapper == null)
                {
                    return;
                }
                var shellWindow = appWrapper.ActiveWindow as ValvoTec.ValvoTecWindow;
                if (shellWindow == null || shellWindow.BatchPlotUpdateBacklog == null)
                {
                    return;
                }
                // the the last specPlot node become not found after SavePlotRecord, The handler of batchPlot ObjectRename event cause crash
                // let's delete all ObjectRename event data except "*.Plots*" and those *.Plots.*".
                var item = shellWindow.BatchPlotUpdateBacklog.Where(r =>
                {
                    if (!(r is MoveSelectionEventArgs))
                    {
                        if (r is ObjectRenameEventArgs renameEventArgs)
                        {
                            if (renameEventArgs.OldName?.Contains(".Plots") ?? false)
                            {
                                return renameEventArgs.OldName?.Contains("Plots.") == false;
                            }
                        }
                        return false;
                    }

                    return true;
                });
                // The backlog is replaced by a new queue holding only the kept items, in their
                // original order.
                shellWindow.BatchPlotUpdateBacklog = new Queue<object>(item);
            }

            /// <summary>
            /// We have to remove Object Rename Event for Plots,  
            /// otherwise GRAPHVIEW bar will refresh the Plots and
            /// the plot recording node Xml will be reset.
            /// </summary>
            private void DeleteBacklog()
            {
                IShellApplication shell = _helper._owner.UnityContainer?.Resolve<IShellApplication>();
                if (shell == null)
                {
                    return;
                }

                var app = shell as ApwnApplication.ApwnApplication;
                if (app == null)
                {
                    return;
                }

                var shellWindow = app.ActiveWindow as ValvoTec.ValvoTecWindow;
                if (shellWindow == null || shellWindow.BatchPlotUpdateBacklog == null)
                {
                    return;
                }

                // Unlike the batch case, the whole backlog is cleared here, not filtered.
                shellWindow.BatchPlotUpdateBacklog.Clear();
            }

            /// <summary>
            /// Writes four items under the given path: the serialized settings, the title, the mode
            /// type and, for strip charts only, the variable list. It does nothing when there is no
            /// active case, not even publishing the event.
            /// </summary>
            private void SaveSettingsInto(string path)
            {
                var cxsCase = GetActiveCxsCase();
                if (cxsCase == null)
                {
                    return;
                }

                // XML settings
                string xmlString = SpecChemPlotPersistence.SaveSettings(_helper._owner);
                string pathPLOTXML = SpecChemPlotScreenHelper.GetPathPLOTXML(path, _helper._owner.IsBatchSep);
                cxsCase.BatchSet(pathPLOTXML, "value", xmlString);

                // Title
                string pathTitle = SpecChemPlotScreenHelper.GetPathTITLE(path, _helper._owner.IsBatchSep);
                cxsCase.BatchSet(pathTitle, "value", _helper._owner.plotControl.PlotData.PlotTitle);

                // Plot Mode Type
                string valueTYPE = _helper._owner.Mode == SpecChemPlotMode.StripChart ? "0" : "1";
                string pathTYPE = SpecChemPlotScreenHelper.GetPathTYPE(path, _helper._owner.IsBatchSep);
                cxsCase.BatchSet(pathTYPE, "value", valueTYPE);

                // Variables
                if (_helper._owner.Mode == SpecChemPlotMode.StripChart)
                {
                    string pathPLOTVARS = SpecChemPlotScreenHelper.GetPathPLOTVARS(path, _helper._owner.IsBatchSep);
                    StringBuilder sb = new StringBuilder();

                    // Names are joined with ", " and blank names are skipped; for example, the
                    // names "T1", "" and "P2" give "T1, P2".
                    foreach (SpecChemPlotVariable pVariable in _helper._owner.AllVariables)
                    {
                        var displayStr = CreateVariableString(pVariable);
                        if (!string.IsNullOrWhiteSpace(displayStr))
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(", ");
                            }
                            sb.Append(displayStr);
                        }
                    }

                    cxsCase.BatchSet(pathPLOTVARS, "value", sb.ToString());
                }

                // notify to save
                var eventAggregator = _helper._owner.UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>();
                // The event is published after all values are written, so handlers that read the
                // record see the new settings.
                eventAggregator.GetEvent<UpdateDisplayEvent>().Publish(CompositeEventRoutingStrategy.OrdinaryEvent,
                    new UpdateDisplayEventArgs());
            }

            /// <summary>
            /// Returns null when there is no active case or the stored title is not a string;
            /// OnUpdateDisplayEvent uses that null to fall back to its own title rule.
            /// </summary>
            private string GetPersistedPlotTitleInRecord()
            {
                var cxsCase = GetActiveCxsCase();
                if (cxsCase != null)
                {
                    string pathTitle = SpecChemPlotScreenHelper.GetPathTITLE(this.RecordPath, _helper._owner.IsBatchSep);
                    return cxsCase.BatchGet(pathTitle, "value") as string;
                }

                return null;
            }

            /// <summary>
            /// Keeps everything before the last dot, so "A.B.C" gives "A.B". A path without a dot,
            /// or whose only dot is at index 0 such as ".A", is returned unchanged.
            /// </summary>
            private string GetMainNodePath()
            {
                // remove last part from the path, expecting the node cut format be "A.B.C[_RECORD]"
                var recordPath = RecordPath;
                int lastPathSplitter = recordPath.LastIndexOf('.');
                if (lastPathSplitter > 0)
                {
                    return recordPath.Substring(0, lastPathSplitter);
                }
                else
                {
                    return recordPath;
                }
            }

            /// <summary>
            /// Returns null when the owner has no container, which makes SaveSettingsInto skip
            /// writing and GetPersistedPlotTitleInRecord return null.
            /// </summary>
            private CxsCase GetActiveCxsCase()
            {
                var unityContainer = _helper._owner.UnityContainer;
                if (unityContainer != null)
                {
                    return unityContainer.GetActiveCxsCase();
                }

                return null;
            }

            /// <summary>
            /// The record's variable list uses each variable's resolved display name.
            /// </summary>
            private static string CreateVariableString(SpecChemPlotVariable variable)
            {
                return variable.ResolvedDisplayName;
            }
        }
        #endregion
    }
}
