/*
 * Drives the formatting menus for lines and fills, the flowsheet lock, undo/redo relaying and the
 * embedding of custom and stream summary forms for the pfs flowsheet control. Menu and checkbox
 * handlers read the picked value and cache it in the m_i fields. They push it to pfs through
 * SetSelectedDrawAttributes or SetSelectedStreamAttributes, depending on whether drawing items,
 * streams or both are selected, and mirror it into the MTLine, MTWeight and MTFill tags. The lock
 * is read from and written to the case setting Top.appModelV8.Settings.lockflowsheet, applied to
 * pfs and exposed through UnFlowsheetLock, whose setter re-evaluates menu availability. Undo/redo
 * and custom form events arrive through the event aggregator and are acted on only by the control
 * they match. Helpers turn flowsheet names and pfs paths into CXS paths in the case document.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using BelneLia.CydaRa;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMForms.CustomForms;
using BelneLia.LanroVex.MMForms.GridForms.StreamReport;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonImages;
using BelneLia.Visualisation.CommonShell;
using ValvoTec.Images;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Ribbon.Events;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using DesktopColor = System.Drawing.Color;
using WpfColor = System.Windows.Media.Color;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure.Events;
using ATVInterfacesVB;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// Interaction logic for ApwnFlowsheetControl.xaml
    /// </summary>
    public partial class ApwnFlowsheetControl : ApwnDocumentControl, IDisposable, INotifyPropertyChanged
    {
        #region Propertty
        /// <summary>
        /// Wraps ShowAllCheckProperty, so bindings and code read and write the same dependency
        /// property value.
        /// </summary>
        public bool ShowAllCheck
        {
            get { return (bool)GetValue(ShowAllCheckProperty); }
            set { SetValue(ShowAllCheckProperty, value); }
        }

        // This one not related to the command can lock the flowsheet.
        public bool UnFlowsheetLock
        {
            get { return (bool)GetValue(UnFlowsheetLockProperty); }
            // True means the flowsheet is editable; the value is stored before
            // UpdateMenuItemCommandUI runs because that method reads it back through the getter.
            set
            {
                SetValue(UnFlowsheetLockProperty, value);
                UpdateMenuItemCommandUI();
            }
        }

        /// <summary>
        /// Constant true; nothing in this file varies it.
        /// </summary>
        public bool CanLockFlowsheet
        {
            get { return true; }
        }

        /// <summary>
        /// While locked, the fill and line menus are switched off outright. While editable,
        /// GetSelectedItemAttributes recomputes them from the current selection. Either way
        /// PFSSetNewObjectCommand is told to re-query CanExecute, which needs it to be a
        /// DelegateCommand&lt;object&gt; for the cast to succeed.
        /// </summary>
        private void UpdateMenuItemCommandUI()
        {
            if (!UnFlowsheetLock)
            {
                FillMenuActive = false;
                LineMenuActive = false;
            }
            else
            {
                GetSelectedItemAttributes();
            }
            ((DelegateCommand<object>)PFSSetNewObjectCommand).RaiseCanExecuteChanged();
        }

        #endregion

        #region Line Style, Line Weight, Line Color and Fill color setting
        private void MTLineToolMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ToolMenuItem tmiToolMenu = sender as ToolMenuItem;
            // Only the color-picker entry acts; any other item routed to this handler does
            // nothing.
            if (((FrameworkElement)tmiToolMenu).Name == "TMIColorPicker")
            {
                TextColorPicker tmcp = tmiToolMenu.Template.FindName("LineColorPicker", tmiToolMenu) as TextColorPicker;
                m_iLineColor = tmcp.ColorSelect;

                if (pfs != null)
                {
                    // Both branches can run, so a selection that mixes drawing items and streams
                    // gets the new color in one click.
                    if (m_bDrawItemsSelected)
                    {
                        pfs.SetSelectedDrawAttributes(m_iLineColor, -1, -1, -1, -1, -1);
                    }
                    if (m_bStreamsSelected)
                    {
                        // The first stream argument is 0 here; ChkUseDefault_Click passes 1 in
                        // that slot when its box is checked.
                        pfs.SetSelectedStreamAttributes(0, m_iLineColor, -1, -1);
                    }

                    // m_iLineColor is cached even without pfs, but the menu tag only follows it
                    // when pfs exists.
                    MTLine.Tag = m_iLineColor;
                }
            }
        }

        private void TMIFillColorPicker_Click(object sender, RoutedEventArgs e)
        {
            // When the fill color is changed, on the line color should be changed to default, the underlying code will handle this
            // Here only the fillcolor should be individually processed.
            ToolMenuItem tmiToolMenu = sender as ToolMenuItem;
            if (tmiToolMenu == null) return;

            TextColorPicker tmcp = tmiToolMenu.Template.FindName("FillColorPicker", tmiToolMenu) as TextColorPicker;
            if (tmcp == null) return;

            // The color is cached, and the MTFill tag below is updated even when no drawing item
            // is selected or the sender's name differs, so the menu always shows the last pick.
            m_iColorFill = tmcp.ColorSelect;

            if ((m_bDrawItemsSelected) && (((FrameworkElement)tmiToolMenu).Name == "TMIFillColorPicker"))
            {
                if (pfs != null)
                {
                    // Fill color goes in the second slot and 1 in the fourth; CheckBoxNoFill_Click
                    // sends 0 in that fourth slot when fill is removed.
                    pfs.SetSelectedDrawAttributes(-1, m_iColorFill, -1, 1, -1, -1);
                }
            }
            MTFill.Tag = m_iColorFill;
        }
        #endregion

        #region Line Style Drop Down Menu
        /// <summary>
        /// Resets the first five entries to transparent and then highlights the entry at index
        /// m_iLineType; the loop expects the menu to hold at least five items.
        /// </summary>
        private void MTStyle_Opened(object sender, RoutedEventArgs e)
        {
            MenuTool mtStyleMenu = sender as MenuTool;
            for (int i = 0; i < 5; i++)
            {
                (mtStyleMenu.Items[i] as ToolMenuItem).Background = System.Windows.Media.Brushes.Transparent;
            }
            // Types outside 0..4, for example 5 or -1, leave every entry unhighlighted instead of
            // indexing past the list.
            if (m_iLineType > 4)
            {
                return;
            }
            if (m_iLineType < 0)
            {
                return;
            }
            (mtStyleMenu.Items[m_iLineType] as ToolMenuItem).Background = System.Windows.Media.Brushes.White;
        }

        /// <summary>
        /// Applies the style whose index is stored in the clicked item's Tag, for drawing items,
        /// streams or both.
        /// </summary>
        private void LineStyleToolMenuItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                ToolMenuItem tmiStyleMenu = e.Source as ToolMenuItem;
                int itemValue = 0;
                // When the tag does not parse, TryParse leaves 0, so the first style is applied.
                Int32.TryParse(tmiStyleMenu.Tag.ToString(), out itemValue);
                if (pfs != null)
                {
                    if (m_bDrawItemsSelected)
                    {
                        pfs.SetSelectedDrawAttributes(-1, -1, -1, -1, itemValue, -1);
                    }
                    if (m_bStreamsSelected)
                    {
                        pfs.SetSelectedStreamAttributes(0, -1, itemValue, -1);
                    }
                }
            }
        }
        #endregion

        #region Line Weight Drop Down Menu
        private void MTWeight_Opened(object sender, RoutedEventArgs e)
        {
            MenuTool mtWeightMenu = sender as MenuTool;
            // should initialize the weight menu with white background
            for (int i = 0; i < 5; i++)
            {
                (mtWeightMenu.Items[i] as ToolMenuItem).Background = System.Windows.Media.Brushes.Transparent;
            }
            // InitializeLineAndFill has shifted the weight to the menu's list, so it is the
            // entry's index; weights outside the five entries leave no entry highlighted.
            if ((m_iLineWeight < 0) || (m_iLineWeight > 4))
            {
                return;
            }
            (mtWeightMenu.Items[m_iLineWeight] as ToolMenuItem).Background = System.Windows.Media.Brushes.White;
        }

        /// <summary>
        /// Same flow as the style menu, but the value sent to pfs is shifted by one.
        /// </summary>
        private void LineWeightToolMenuItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                ToolMenuItem tmiWeightMenu = e.Source as ToolMenuItem;
                int itemValue = 0;
                Int32.TryParse(tmiWeightMenu.Tag.ToString(), out itemValue);
                if (pfs != null)
                {
                    if (m_bDrawItemsSelected)
                    {
                        // The tag is a zero-based menu index while pfs receives the weight one
                        // higher: tag 0 sends 1, tag 4 sends 5.
                        pfs.SetSelectedDrawAttributes(-1, -1, -1, -1, -1, itemValue + 1);
                    }
                    if (m_bStreamsSelected)
                    {
                        pfs.SetSelectedStreamAttributes(0, -1, -1, itemValue + 1);
                    }
                }
            }
        }
        #endregion

        #region Automation Related Functions
        // The below two method convert the ATVProp to Infragistics Attribute as it uses Infragistics Dependency Property to
        // set the color

        /// <summary>
        /// Set line type, line weight,line color and fill color,no fill attribute
        /// </summary>
        /// <param name="propAttribu">ATV property Attribute Handle</param>
        /// <param name="OfSelected">Selected/Default Attribute</param>
        /// <param name="strAttrib">Attribute String</param>
        private void Attribu2InfAtrribute(ATVProp propAttribu, String OfSelected, string strAttrib)
        {
            // All four attributes are cached whatever strAttrib names, so the m_i fields always
            // hold the last property read.
            m_iLineType = (int)propAttribu.ATType;
            m_iLineWeight = (int)propAttribu.AThickness;
            m_iColorFill = (int)propAttribu.ABackColor;
            m_iLineColor = (int)propAttribu.ATColor;

            // Types in the range [max, 2*max) are folded back by subtracting adrltMaxLinesNumber;
            // with a max of N, type N+2 becomes 2. For "AType" the raw value is kept and shown on
            // MTLine.
            if ((strAttrib != "AType")
                && (m_iLineType < (int)ApwnDrawLineTypes.adrltMaxLinesNumber * 2)
                && (m_iLineType >= (int)ApwnDrawLineTypes.adrltMaxLinesNumber))
            {
                m_iLineType = m_iLineType - (int)ApwnDrawLineTypes.adrltMaxLinesNumber;
            }

            // differentiate UI component with Attrib
            switch (strAttrib)
            {
                case "AType":
                    {
                        // A call that is not for the selection clears the tag, so the menu shows
                        // no current value.
                        if (OfSelected == "Selected")
                        {
                            MTLine.Tag = m_iLineType;
                        }
                        else
                        {
                            MTLine.Tag = null;
                        }
                        break;
                    }
                case "AThickness":
                    {
                        if (OfSelected == "Selected")
                        {
                            MTWeight.Tag = m_iLineWeight;
                        }
                        else
                        {
                            MTWeight.Tag = null;
                        }
                        break;
                    }
                case "BackColor":
                    {
                        // m_iFilled decides between -1, the same marker CheckBoxNoFill_Click
                        // writes for no fill, and the cached fill color.
                        if (m_iFilled == 0)
                        {
                            MTFill.Tag = -1;
                        }
                        else
                        {
                            MTFill.Tag = m_iColorFill;
                        }
                        break;
                    }
                case "ATColor":
                    {
                        MTLine.Tag = m_iLineColor;
                        break;
                    }
                default:
                    {
                        MTLine.Tag = null;
                        MTWeight.Tag = null;
                        MTFill.Tag = null;
                        break;
                    }
            }
        }

        #endregion

        #region Line Color Color Picker
        /// <summary>
        /// Turns a '!'-separated node path into a dotted one without Data segments. Example:
        /// "Data!Blocks!B1!Data!Streams!" becomes "Data.Blocks.B1.Data.Streams.", then
        /// "Data.Blocks.B1.Streams.", then "Blocks.B1.Streams.", and finally "Blocks.B1.Streams".
        /// Every remaining "Data." is removed wherever it occurs.
        /// </summary>
        private string PrepareNodeNavPath(string strNodeNavPath)
        {
            if (!string.IsNullOrEmpty(strNodeNavPath))
            {
                strNodeNavPath = strNodeNavPath.Replace('!', '.');
                strNodeNavPath = strNodeNavPath.Replace(".Data.", ".");
                strNodeNavPath = strNodeNavPath.Replace("Data.", "");
                // The emptiness test is repeated because the replacements can empty the string
                // ("Data." becomes ""), and Substring with length minus one would throw on it.
                if ((!string.IsNullOrEmpty(strNodeNavPath)) && (strNodeNavPath.Substring(strNodeNavPath.Length - 1) == "."))
                {
                    // TrimEnd drops all trailing dots, not only the one just tested.
                    strNodeNavPath = strNodeNavPath.TrimEnd('.');
                }
                return strNodeNavPath;
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region New Input Form and Summary Form Creation Commands
        private void MTFill_Opening(object sender, ToolOpeningEventArgs e)
        {
            // Fill state is re-read through InitializeLineAndFill each time the fill menu is about
            // to open.
            InitializeLineAndFill("Fill"); //For the Bug fix 802422
        }
        #endregion


        #region Set Dirty Flag
        /// <summary>
        /// Uses the EventAggregator property and falls back to resolving one from the container
        /// when that property is null.
        /// </summary>
        protected void SetDirtyFlag()
        {
            IEventAggregator eventAggregator = EventAggregator;
            if ((object)eventAggregator == null)
            {
                eventAggregator = UnityContainer.Resolve<IEventAggregator>();
            }
            if ((object)eventAggregator != null)
            {
                SetDocumentDirtyEvent setDocumentDirtyEvent = eventAggregator.GetEvent<SetDocumentDirtyEvent>();
                if ((object)setDocumentDirtyEvent != null)
                {
                    // Subscribers receive DirtyFlag false with Source "PFS"; if the event cannot
                    // be obtained, nothing is published.
                    setDocumentDirtyEvent.Publish(new SetDocumentDirtyEventArg() { DirtyFlag = false, Source = "PFS" });
                }
            }
        }

        #endregion

        #region Check Box related functions

        /// <summary>
        /// Only acts on drawing items. The third draw argument becomes 0 when the box is checked
        /// and 1 when cleared. Unfilled items (m_iFilled 0) are not changed, but their attributes
        /// are still re-read.
        /// </summary>
        private void ChkOutline_Click(object sender, RoutedEventArgs e)
        {
            if (m_bDrawItemsSelected)
            {
                CheckBox chkOutline = sender as CheckBox;

                if ((chkOutline.IsChecked == true) && (m_iFilled != 0))
                {
                    if (pfs != null)
                    {
                        pfs.SetSelectedDrawAttributes(-1, -1, 0, -1, -1, -1);
                    }
                    MTLine.Tag = m_iLineColor;
                }

                if ((chkOutline.IsChecked == false) && (m_iFilled != 0))
                {
                    if (pfs != null)
                    {
                        pfs.SetSelectedDrawAttributes(-1, -1, 1, -1, -1, -1);
                    }
                    MTLine.Tag = m_iLineColor;
                }
                // Refresh Line Color
                GetSelectedItemAttributes();
            }
        }

        /// <summary>
        /// Only checking the box on a stream selection acts; clearing it sends nothing to pfs.
        /// </summary>
        private void ChkUseDefault_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkUseDefault = sender as CheckBox;
            if (chkUseDefault == null) return;

            if (m_bStreamsSelected)
            {
                if (chkUseDefault.IsChecked == true)
                {
                    if (pfs != null)
                    {
                        // The first stream argument 1 is the only value set; the other slots carry
                        // -1.
                        pfs.SetSelectedStreamAttributes(1, -1, -1, -1);
                    }

                    // Refresh Line Color
                    GetSelectedItemAttributes();
                }
            }
        }

        /// <summary>
        /// Acts only when pfs exists, drawing items are selected and the box ends up checked;
        /// clearing the box sends nothing.
        /// </summary>
        private void CheckBoxNoFill_Click(object sender, RoutedEventArgs e)
        {
            CheckBoxTool checkBoxNoFill = sender as CheckBoxTool;
            if (checkBoxNoFill == null) return;

            if (pfs != null)
            {
                if (m_bDrawItemsSelected)
                {
                    if (checkBoxNoFill.IsChecked == true)
                    {
                        pfs.SetSelectedDrawAttributes(-1, -1, -1, 0, -1, -1);
                        // -1 is the tag value that the BackColor case of Attribu2InfAtrribute also
                        // uses when nothing is filled.
                        MTFill.Tag = -1;
                        GetSelectedItemAttributes();
                    }
                }
            }
        }
        #endregion

        #region Insert Flowsheet Options
        private void MenuTool_Opened(object sender, RoutedEventArgs e)
        {
            // Initial Display Options
            // Gets the line type, line width, line color, fill color of the flowsheet control window
            // and checks the display items (calculators, design specs, transfers, ...) as the case stores them
            // BUG[#941580]-Set disable for the menuitems at startup.
            CheckHideItems();

            // Display options and show status are read on every opening, so the menu follows the
            // current case rather than the state from an earlier opening.
            GetInitialDisplayOptions();
            GetInitialShowStatus();
        }
        #endregion

        #region Current Selection Only

        /// <summary>
        /// The command to toggle the visibility of the current selection only.
        /// </summary>
        public ICommand CurrentSelectionOnlyCommand
        {
            get
            {
                // Created on first read with its Alt+F11 gesture; later reads return the same
                // instance.
                if (_currentSelectionOnlyCommand == null)
                {
                    _currentSelectionOnlyCommand = new ApwnCommand<object>(CurrentSelectionOnlyCommand_Execute, CurrentSelectionOnlyCommand_CanExecute, this,
                        new KeyGesture(Key.F11, ModifierKeys.Alt));
                }
                return _currentSelectionOnlyCommand;
            }
        }

        /// <summary>
        /// Implements the context menu current selection only
        /// </summary>
        private void ContextMenuCurrentSelectionOnly(object sender, RoutedEventArgs e)
        {
            if (pfs == null) return;
            // Uses the same menu id as CurrentSelectionOnlyCommand, so the context menu and the
            // command toggle the same pfs state.
            pfs.InvokeMenuItem(ID_SHOW_ALL_CHECK);
        }
        #endregion

        #region CurrentSelectionOnlyCommand_Execute/CanExecute
        /// <summary>
        /// The execution handler for <see cref="CurrentSelectionOnlyCommand"/>.
        /// </summary>
        /// <param name="parameter"></param>
        private void CurrentSelectionOnlyCommand_Execute(object parameter)
        {
            // pfs is not checked for null here; CurrentSelectionOnlyCommand_CanExecute reports
            // false while it is null.
            pfs.InvokeMenuItem(ID_SHOW_ALL_CHECK);
        }

        /// <summary>
        /// The can-execute handler for <see cref="CurrentSelectionOnlyCommand"/>.
        /// </summary>
        /// <param name="parameter"></param>
        private bool CurrentSelectionOnlyCommand_CanExecute(object parameter)
        {
            if (pfs == null) return false; //this command should not be enabled if the pfs control is not available.

            // CheckMenuItem fills thisState, but only its return value decides whether the command
            // is enabled.
            short thisState = 0;
            return pfs.CheckMenuItem(ID_SHOW_ALL_CHECK, ref thisState);
        }
        #endregion

        #region Use Default Routed Event Handlers
        // As PFS library cannot active Plugin UI, we have to implement the routed event handler here
        // to navigate the specified tree viewer item.
        private void Naviage2FlowsheetSection(Object sender, RoutedEventArgs e)
        {
            // The target path is "<flowsheet>.<browser section>", built from localized resources,
            // and the tab opened is that same section.
            EventAggregator.GetEvent<NavigateToEvent>().Publish(new NavigateToEventArgs() { Group = NavigationGroupKeys.SimulationGroup, Path = string.Format("{0}.{1}", ApwnResources.ValvoTecFlowsheet, ApwnResources.BrowserSection), TabName = ApwnResources.BrowserSection });
        }
        #endregion

        #region Flowsheet Lock & Flowsheet Lock Command
        public ICommand FlowSheetLockPropertyCommand
        {
            get
            {
                if (_FlowSheetLockPropertyCommand == null)
                {
                    // Created on first read and reused; no can-execute handler is given here.
                    _FlowSheetLockPropertyCommand = new ApwnCommand<object>(FlowSheetLockPropertyCommand_Execute);
                }
                return _FlowSheetLockPropertyCommand;
            }
        }

        #region private void FlowSheetLockPropertyCommand_Execute
        private void FlowSheetLockPropertyCommand_Execute(object parameter)
        {
            bool locked = false;
            if (pfs != null)
            {
                // The requested state is the opposite of the current one: a locked pfs asks for
                // false (unlock) and an unlocked pfs asks for true.
                locked = !pfs.FlowsheetLocked();
            }
            else
            {
                // Without pfs, UnFlowsheetLock true (editable) asks for a lock and false asks for
                // an unlock, the same toggle.
                locked = UnFlowsheetLock;
            }
            IEventAggregator eventAggregator = UnityContainer.Resolve<IEventAggregator>();
            // Nothing is locked here; OnLockFlowsheetEvent, the control's handler for this event,
            // applies and persists the change.
            eventAggregator.GetEvent<LockFlowsheetEvent>().Publish(new LockFlowsheetEventArgs(locked));
        }

        #endregion

        /// Retrieves the flowsheet lock flag from CXS.
        protected virtual void RetrieveLockFlowsheetFlag()
        {
            Nullable<int> unFlowsheetLock = new Nullable<int>(0);
            // Only a stored 1 means locked; a null result compares unequal to 1 and counts as
            // unlocked, so an absent setting leaves the flowsheet editable.
            unFlowsheetLock = CxsConverter.ValueToInt32(Document.Case.BatchGet("Top.appModelV8.Settings.lockflowsheet", "value"));

            bool unlocked;
            if (unFlowsheetLock == 1)
            {
                unlocked = false;
            }
            else
            {
                unlocked = true;
            }

            // PlantData mode forces the locked state whatever the setting says, and the setter
            // refreshes the menus.
            UnFlowsheetLock = unlocked && DocumentActiveMode != ProblemModes.PlantData;

            // pfs is only told to change when its state differs from the computed one.
            if (pfs != null)
            {
                if (!UnFlowsheetLock)
                {
                    if (!pfs.FlowsheetLocked())
                    {
                        pfs.LockFlowsheet(true);
                    }
                }
                else
                {
                    if (pfs.FlowsheetLocked())
                    {
                        pfs.LockFlowsheet(false);
                    }
                }
            }

            // Undo and redo are available exactly when the flowsheet is editable.
            CanUndo = UnFlowsheetLock;
            CanRedo = UnFlowsheetLock;
        }


        /// <summary>
        /// <see cref="LockFlowsheetEvent"/> event handler.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnLockFlowsheetEvent(LockFlowsheetEventArgs e)
        {
            if (pfs != null)
            {
                pfs.LockFlowsheet(e.LockFlowsheetFlag);
            }

            // The setter runs UpdateMenuItemCommandUI, so the menus change before the setting is
            // stored.
            UnFlowsheetLock = !e.LockFlowsheetFlag;
            CanUndo = !e.LockFlowsheetFlag;
            CanRedo = !e.LockFlowsheetFlag;

            // Stores 1 or 0, the values RetrieveLockFlowsheetFlag and ResetSimulationFlowsheetLock
            // later read back as locked or unlocked.
            Document.Case.BatchSet("Top.appModelV8.Settings.lockflowsheet", "value", e.LockFlowsheetFlag ? 1 : 0);

            // Trigger the update of data browser items when the flowsheet lock setting is changed.
            MMViewModel mmViewModel = UnityContainer.Resolve<MMViewModel>();
            if ((object)mmViewModel != null)
            {
                // Same refresh as UpdateStatus, so the data browser reflects the new lock.
                mmViewModel.UpdateDisplay(null);
                mmViewModel.UpdateAll();
            }

            SetDirtyFlag();
        }

        /// <summary>
        /// Runs only when pfs reports PSV mode. Unlike RetrieveLockFlowsheetFlag, it ignores the
        /// problem mode, leaves UnFlowsheetLock and undo/redo untouched, and does nothing when the
        /// stored value is null.
        /// </summary>
        private void ResetSimulationFlowsheetLock()
        {
            if (pfs != null && pfs.GetPSVMode())
            {
                Nullable<int> unFlowsheetLock = new Nullable<int>(0);
                unFlowsheetLock = CxsConverter.ValueToInt32(Document.Case.BatchGet("Top.appModelV8.Settings.lockflowsheet", "value"));
                if (unFlowsheetLock.HasValue)
                {
                    bool locked = unFlowsheetLock.Value == 1 ? true : false;
                    if (pfs.FlowsheetLocked() != locked)
                        pfs.LockFlowsheet(locked);
                }
            }
        }

        #endregion

        #region Undo and Redo
        // ReSharper disable once UnusedParameter.Local
        private void pfs_UndoRedoChanged(object sender, EventArgs e)
        {
            // Any undo/redo change in pfs publishes the dirty event and then republishes both
            // lists.
            SetDirtyFlag();
            GetUndoRedoObservableList();
        }

        private void GetUndoRedoObservableList()
        {
            if (pfs == null) return;

            // Both lists come from pfs as strings and are passed on unchanged, tagged "Flowsheet
            // Control".
            string undoList = pfs.GetUndoList();
            string redoList = pfs.GetRedoList();

            IEventAggregator eventAggregator = UnityContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<FlowsheetControlUndoRedoEvent>().Publish(new FlowsheetControlUndoRedoEventArgs(undoList, redoList, "Flowsheet Control"));
        }

        /// <summary>
        /// <see cref="RetrieveUndoRedoDataEvent"/> event handler.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        private void OnRetrieveUndoRedoDataEvent(RetrieveUndoRedoDataEventArgs e)
        {
            // Answers only when this control is the active screen and pfs exists; other flowsheet
            // controls ignore the request.
            ApwnFlowsheetControl activeScreen = e.ActiveScreen as ApwnFlowsheetControl;
            if (activeScreen == null) return;
            if (this == activeScreen && pfs != null)
            {
                GetUndoRedoObservableList();
            }
        }

        /// <summary>
        /// Each guard returns silently: another screen, no pfs, or focus inside a pfs text edit.
        /// </summary>
        private void OnFlowsheetControlUndoRedoExecuteEvent(FlowsheetControlUndoRedoExecuteEventArgs e)
        {
            ApwnFlowsheetControl activeScreen = e.ActiveScreen as ApwnFlowsheetControl;
            if (activeScreen == null) return;
            if (this != activeScreen) return;
            if (pfs == null) return;
            if (pfs.FocusInTextEdit()) return;

            // "OneStep" moves one step, "Steps" moves to e.CurIndex and "ScreenChanged" only
            // republishes; other step types do nothing.
            switch (e.StepType)
            {
                case "OneStep":
                    {
                        // Any ActionType other than "Undo" redoes.
                        if (e.ActionType == "Undo")
                        {
                            pfs.SetOneStepUndo();
                        }
                        else
                        {
                            pfs.SetOneStepRedo();
                        }
                        // The lists are republished after each move, so the undo/redo lists track
                        // the new position.
                        GetUndoRedoObservableList();
                        break;
                    }
                case "Steps":
                    {
                        if (e.ActionType == "Undo")
                        {
                            pfs.SetStepsUndo(e.CurIndex);
                        }
                        else
                        {
                            pfs.SetStepsRedo(e.CurIndex);
                        }
                        GetUndoRedoObservableList();
                        break;
                    }
                case "ScreenChanged":
                    {
                        GetUndoRedoObservableList();
                        break;
                    }
            }
        }
        #endregion

        #region Automation Events

        private void OnCustomFormRenameEvent(CustomFormRenameEventArgs args)
        {
            // Subjects are compared case-insensitively; forms on other flowsheets are ignored.
            if (String.Compare(FlowsheetSubject, args.FlowsheetSubject, true) == 0)
            {
                if (pfs != null)
                {
                    // The final 1 is the object class these custom form handlers pass to pfs; the
                    // stream summary handler passes a class it derives from the path.
                    pfs.UpdateAXObjPath(args.CustomFormOldPath, args.CustomFormNewPath, 1);
                }
            }
        }

        private void OnCustomFormDeleteEvent(CustomFormDeleteEventArgs args)
        {
            if (String.Compare(FlowsheetSubject, args.FlowsheetSubject, true) == 0)
            {
                if (pfs != null)
                {
                    pfs.DeleteAXObj(args.CustomFormPath, 1);
                }
            }
        }

        private void OnCustomFormLayoutChangedEvent(CustomFormLayoutChangedEventArgs args)
        {
            // This subject comparison is case-sensitive, unlike the rename and delete handlers.
            if (String.Compare(FlowsheetSubject, args.FlowsheetSubject) == 0)
            {
                if (pfs != null)
                {
                    pfs.FitWPFFormToContent(args.CustomFormPath, 1);
                }
            }
        }

        private void OnStreamSummaryFormLayoutChangedEvent(StreamSummaryFormLayoutChangedEventArgs args)
        {
            if (pfs != null)
            {
                string path = args.MainNodePath;
                // The flowsheet is taken from the form's own path, not from an event field, before
                // it is matched against this control's subject.
                string flowsheetSubject = UtilitiesHelper.RetrieveFlowshetSubjectFromPath(path);

                if (FlowsheetSubject == flowsheetSubject)
                {
                    string formPath = string.Empty;
                    // 2 is only a starting value; GetStreamSummaryFormIDAndTypeFromPath supplies
                    // both outputs.
                    int iTargetClass = 2;
                    GetStreamSummaryFormIDAndTypeFromPath(path, out formPath, out iTargetClass);

                    pfs.FitWPFFormToContent(formPath, iTargetClass);
                }
            }
        }

        /// <summary>
        /// Builds the CXS path of a custom form placed on the flowsheet from its name.
        /// A full path is reduced to its last segment first.
        /// </summary>
        /// <param name="strName">short or full name of the custom form</param>
        /// <returns>the CXS path of the custom form</returns>
        private string CombineCustomTableNodePath(string strName)
        {
            // A full path is cut to its last segment. For example "Top.appModelV8.Flowsheet.Custom
            // Forms.Form1" becomes "Form1". With no subject the result is
            // "Top.appModelV8.Flowsheet.Custom Forms.Form1"; with subject "H1" it is
            // "Top.appModelV8.Blocks.H1.Data.Flowsheet.Custom Forms.Form1".
            if (!string.IsNullOrEmpty(strName) && strName.Contains("Top.appModelV8."))
            {
                strName = strName.Substring(strName.LastIndexOf(".") + 1);
            }

            string strCXSPath = string.Empty;
            if (string.IsNullOrEmpty(FlowsheetSubject))
            {
                strCXSPath = "Top.appModelV8.Flowsheet.Custom Forms." + strName;
            }
            else
            {
                strCXSPath = GetBlockObjectCXSPathByName(FlowsheetSubject) + ".Data.Flowsheet.Custom Forms." + strName;
            }
            return strCXSPath;
        }
        #endregion

        #region PFSCtrl_Events
        /// <summary>
        /// Loading WPF form event handler of PFS control
        /// Here it doesn't support user modify the content of UI in the data entry form and stream summary form
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event parameters</param>
        private void pfs_LoadingWPFForm(object sender, AxPFSCtrlLib._DPfsctrlEvents_LoadingWPFFormEvent e)
        {
            if (pfs == null) return;

            // Object forms become CustomFormControl; the two stream summary form types become
            // StreamReportControl; any other form type is ignored.
            if (e.iFormType == (int)eApwnFormType.atObjectForm)
            {
                // This section is used to create a user data entry form on flowsheet
                string strCXSPath = string.Empty;
                strCXSPath = CombineCustomTableNodePath(e.bstrPath);

                CommonShellWindow shellWindow = UnityContainer.Resolve<IShellApplication>().ActiveWindow as CommonShellWindow;
                CustomFormControl src = new CustomFormControl();
                IAXEmbeddedObject embeddedForm = src;
                // Loading is raised before Initialize and cleared only after the control is
                // hosted, so setup runs while the form is marked as loading.
                embeddedForm.Loading = true;
                embeddedForm.IsPFSObject = true;
                src.EmbeddedInPFS = true;
                src.Initialize(this.UnityContainer, strCXSPath);
                src.Background = Brushes.White;

                int height = 0;
                int width = 0;
                // The size is measured after Initialize and handed to pfs, which hosts the form at
                // that size with the data sheet icon as its title image.
                embeddedForm.GetContentSize(ref height, ref width);

                CommonImages commonImages = new CommonImages();
                Image titleImage = new Image();
                titleImage.Source = commonImages.DataSheet_32;

                if (pfs != null)
                {
                    pfs.LoadWPFForm(src, titleImage, height, width);
                    if (src != null)
                    {
                        // Handlers are attached only after pfs has taken the form.
                        src.GotFocus += src_GotFocus;
                        src.Unloaded += src_Unloaded;
                    }
                }

                if (shellWindow != null)
                {
                    shellWindow.Activate();
                }

                // Queued at Loaded priority, this runs after data binding and render work already
                // queued, clearing the loading and edit flags only once hosting is done.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    embeddedForm.Loading = false;
                    embeddedForm.IsEditMode = false;
                }), System.Windows.Threading.DispatcherPriority.Loaded);
            }
            else if ((e.iFormType == (int)eApwnFormType.atInformationStreamSummaryForm) || (e.iFormType == (int)eApwnFormType.atAllStreamSummaryForm))
            {
                CommonShellWindow shellWindow = UnityContainer.Resolve<IShellApplication>().ActiveWindow as CommonShellWindow;
                string strCXSPath = string.Empty;

                string strTarget = e.bstrPath;

                // Names other than "THISHIERARCHY" are qualified with the subject, so target "B2"
                // under subject "H1" becomes "H1.B2".
                if ((!strTarget.Equals("THISHIERARCHY")) && (!string.IsNullOrEmpty(FlowsheetSubject)))
                {
                    strTarget = FlowsheetSubject + "." + strTarget;
                }

                // The target class picks the resolver; unmatched classes leave the path empty.
                if (e.iTargetClass == (int)eApwnTargetType.atyBlockObject)
                {
                    strCXSPath = GetBlockObjectCXSPathByName(strTarget);
                }
                else if (e.iTargetClass == (int)eApwnTargetType.atyStreamObject)
                {
                    strCXSPath = GetStreamObjectCXSPathByName(strTarget);
                }
                else if ((e.iTargetClass == (int)eApwnTargetType.atyAllObject) &&
                    (strTarget.Equals("THISHIERARCHY", StringComparison.InvariantCultureIgnoreCase)))
                {
                    strCXSPath = GetBlockObjectCXSPathByName(FlowsheetSubject);
                    strCXSPath += ".Data.Results Summary";
                }

                // The all-streams form always uses the top-level Results Summary, overriding
                // whatever the target produced.
                if (e.iFormType == (int)eApwnFormType.atAllStreamSummaryForm)
                {
                    strCXSPath = "Top.appModelV8.Results Summary";
                }

                // With no resolvable path, no control is created and pfs gets nothing.
                if (string.IsNullOrEmpty(strCXSPath))
                {
                    return;
                }

                // Normalizes the nested block root. For example, "H1.B2" resolves to
                // "Top.appModelV8.Data.Blocks.H1.Data.Blocks.B2" and is stored as
                // "Top.appModelV8.Blocks.H1.Data.Blocks.B2".
                strCXSPath = strCXSPath.Replace("Top.appModelV8.Data.", "Top.appModelV8.");
                StreamReportControl src = new StreamReportControl();
                IAXEmbeddedObject embeddedForm = src;
                embeddedForm.Loading = true;
                embeddedForm.IsPFSObject = true;
                src.Initialize(this.UnityContainer, strCXSPath);
                src.Background = Brushes.White;
                int height = 0;
                int width = 0;
                embeddedForm.GetContentSize(ref height, ref width);

                Image titleImage = new Image();
                titleImage.Source = ImageResources.StreamSummaryFine;

                if (pfs != null)
                {
                    pfs.LoadWPFForm(src, titleImage, height, width);
                }

                if (shellWindow != null)
                {
                    shellWindow.Activate();
                }

                Dispatcher.BeginInvoke(new Action(() =>
                {
                    embeddedForm.Loading = false;
                    embeddedForm.IsEditMode = false;
                }), System.Windows.Threading.DispatcherPriority.Loaded);
            }
        }

        /// <summary>
        /// Combine the stream object CXS Path by the specified name
        /// The short name and full name will be supported.
        /// For example, if the name is 'Test', the path on the document will be 'Top.appModelV8.Streams.Test'.
        /// If the name is 'CntrlBlock.Test', the path on the document will be 'Top.appModelV8.Blocks.CntrlBlock.Data.Streams.Test'.
        /// </summary>
        /// <param name="strName">short or full name of the stream object</param>
        /// <returns>the CXS Path for the specified stream object</returns>
        private string GetStreamObjectCXSPathByName(string strName)
        {
            // A dotless name sits directly under the top-level Streams node.
            string strCXSPath = string.Empty;
            if (!strName.Contains("."))
            {
                strCXSPath = "Top.appModelV8.Streams." + strName;
                return strCXSPath;
            }

            //need undo the block fortran protection sub for stream
            strCXSPath = strName.Substring(0, strName.LastIndexOf("."));
            // Each dot in the owner part becomes a nested Blocks level. For example, "A.B.S1"
            // gives owner "A.B", then "A.Data.Blocks.B", then "A.Data.Blocks.B.Data.Streams.S1",
            // and finally "Top.appModelV8.Blocks.A.Data.Blocks.B.Data.Streams.S1".
            strCXSPath = strCXSPath.Replace(".", ".Data.Blocks.");
            strCXSPath = strCXSPath + ".Data.Streams." + strName.Substring(strName.LastIndexOf(".") + 1);

            // A leading "Data." is dropped so it is not repeated after the root prefix.
            if (strCXSPath.StartsWith("Data."))
            {
                strCXSPath = strCXSPath.Substring(5);
            }

            strCXSPath = "Top.appModelV8.Blocks." + strCXSPath;
            return strCXSPath;
        }

        /// <summary>
        /// Combine the block object CXS Path by the specified name
        /// The short name and full name will be supported. The full path is supported for controller object including manipulator block and splitter block.
        /// For example, if the name is 'Test', the path on the document will be 'Top.appModelV8.Blocks.Test'.
        /// If the name is 'CntrlBlock.Test', the path on the document will be 'Top.appModelV8.Data.Blocks.CntrlBlock.Data.Blocks.Test'.
        /// </summary>
        /// <param name="strName">short or full name for GetBlockObjectCXSPathByName function</param>
        /// <returns>the CXS Path for the specified block object</returns>
        private string GetBlockObjectCXSPathByName(string strName)
        {
            // A dotless name gives "Top.appModelV8.Blocks.<name>".
            string strCXSPath = string.Empty;
            if (!strName.Contains("."))
            {
                strCXSPath = "Top.appModelV8.Blocks." + strName;
                return strCXSPath;
            }

            //undo the fortran block
            strCXSPath = strName.Substring(0, strName.LastIndexOf("."));
            // For example, "A.B.C" gives "A.Data.Blocks.B.Data.Blocks.C" under the root
            // "Top.appModelV8.Data.Blocks.".
            strCXSPath = strCXSPath.Replace(".", ".Data.Blocks.");
            strCXSPath = strCXSPath + ".Data.Blocks." + strName.Substring(strName.LastIndexOf(".") + 1);

            if (strCXSPath.StartsWith("Data."))
            {
                strCXSPath = strCXSPath.Substring(5);
            }

            // Dotted names get a "Data.Blocks" root while short names get "Blocks";
            // pfs_LoadingWPFForm rewrites "Top.appModelV8.Data." to "Top.appModelV8." afterwards.
            strCXSPath = "Top.appModelV8.Data.Blocks." + strCXSPath;
            return strCXSPath;
        }

        #endregion

        #region Status Update

        /// <summary>
        /// Resolves the view model on each call and refreshes its display and all items, as
        /// OnLockFlowsheetEvent does after a lock change.
        /// </summary>
        protected void UpdateStatus()
        {
            MMViewModel mmViewModel = UnityContainer.Resolve<MMViewModel>();
            if ((object)mmViewModel != null)
            {
                mmViewModel.UpdateDisplay(null);
                mmViewModel.UpdateAll();
            }
        }
        #endregion

        #region PSV Toogle
        /// <summary>
        /// Data member for binding PSV toggle button 'Checked' property
        /// </summary>
        [DefaultValue(false)]
        public bool PSVToggleButtonChecked { get; set; }

        /// <summary>
        /// Data member for binding Rupture Disk toggle button 'Checked' property
        /// </summary>
        [DefaultValue(false)]
        public bool RuptureDiskToggleButtonChecked { get; set; }

        /// <summary>
        /// Cancel PSV block insert mode
        /// </summary>
        public void CancelInsertPSVBlock()
        {
            // Without pfs, nothing happens.
            if (pfs != null)
            {
                pfs.CancelInsertMode();
            }
        }

        /// <summary>
        /// Start PSV block insert mode: the relief device kind ("PSV" or "RuptureDisk") becomes the
        /// model type the flowsheet inserts, as a choice in the model palette does
        /// </summary>
        public void AddPSVBlock(string blockType)
        {
            if (pfs != null)
            {
                // Sets the model type on the pfs root model under the "Data" key; nothing happens
                // when pfs is null.
                MMPFSHelper.SetModelTypeChanged("Data", (Aosapfs.IAModel)pfs.GetRootModel(), blockType);
            }
        }

        private void pfs_PSVAttachedPSVToStream(object sender, AxPFSCtrlLib._DPfsctrlEvents_PSVAttachedPSVToStreamEvent args)
        {

        }

        private void pfs_GetStreamPSVName(object sender, AxPFSCtrlLib._DPfsctrlEvents_GetStreamPSVNameEvent args)
        {
            if (pfs == null) return;
            ApwnDocument doc = ActiveDocument as ApwnDocument;
            if (doc == null || doc.Case == null) return;
            string strCXSPath = args.bstrStreamFullPath;
            // Turns the pfs stream path into a case path. For example, "Streams!S1" becomes
            // "Streams.S1" and then "Top.appModelV8.Streams.S1"; a leading "Data." is dropped
            // first.
            strCXSPath = strCXSPath.Replace("!", ".");
            if (strCXSPath.StartsWith("Data."))
                strCXSPath = strCXSPath.Substring(5);
            strCXSPath = "Top.appModelV8." + strCXSPath;
            string strMessageType = string.Empty;

            // PSV and PRD stream types choose the message suffix; any other type sends the bare
            // prefix with an empty suffix.
            if (args.iObjectType == (int)EApwnStreamType.estPSV)
            {
                strMessageType = "PSV";
            }
            if (args.iObjectType == (int)EApwnStreamType.estPRD)
            {
                strMessageType = "PRD";
            }

            // Asks the stream object to prefetch a name; the answer is read from a global
            // afterwards, so this call must come first.
            doc.Case.InvokeAction(strCXSPath, "SendMessage", new Object[] { "PrefetchPSVName " + strMessageType });
            string strPSVName = string.Empty;
            strPSVName = UtilityHelper.StringGetGlobalPointer("PrefetchedPSVName");
            // An empty result leaves the stream's name in pfs unchanged.
            if (!string.IsNullOrEmpty(strPSVName))
            {
                pfs.SetStreamPSVName(args.bstrStreamFullPath, strPSVName);
            }
        }
        #endregion
    }
}
