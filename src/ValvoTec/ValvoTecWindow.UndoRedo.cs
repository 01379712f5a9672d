/*
 * Links the ribbon to the undo and redo histories of two kinds of document screen, and holds a few
 * other ribbon handlers. Flowsheet and model library screens send their histories as strings of
 * <Item>…</Item> entries. OnFlowsheetControlUndoRedoEvent and OnModelLibraryUndoRedoEvent store
 * the screen kind and rebuild the list box items and menu entries that the ribbon binds to. The
 * undo and redo commands, and clicks on list entries, publish execute events through the event
 * aggregator. Each event goes to the screen kind stored last and carries ActiveDocumentScreen.
 * Hovering over entries highlights the part of the history that would be affected and writes the
 * step count into the last menu entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Microsoft.Practices.Unity;
using BelneLia.Visualisation.CommonShell;
using BelneLia.LanroVex.UnmanagedWrapper;
using System.ComponentModel;
using Microsoft.Win32;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.Modules.ApwnBrowser;
using LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.Localization;
using Infragistics.Windows.Ribbon;
using System.Windows.Threading;
using Infragistics.Windows.DataPresenter;
using System.Windows.Resources;
using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;
using BelneLia.LanroVex.MMControls;
using BelneLia.CompositeDoc;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;

namespace ValvoTec
{
    public partial class ValvoTecWindow : CommonShellWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// The getter creates an empty collection on first read, so it never returns null. The
        /// setter turns GlobalScriptEnable off when the new value is null or empty. It never turns
        /// it back on, so a later non-empty assignment leaves the flag as it was.
        /// </summary>
        public ObservableCollection<string> GlobalScripts { get => _globalScripts ?? (_globalScripts = new ObservableCollection<string>()); set { _globalScripts = value; if (_globalScripts == null || _globalScripts.Count() <= 0) GlobalScriptEnable = false; OnPropertyChanged("GlobalScripts"); } }
        public bool GlobalScriptEnable { get => (bool)GetValue(GlobalScriptEnableProperty); set => SetValue(GlobalScriptEnableProperty, value); }
        /// <summary>
        /// Only ribbon radio button tools are handled. The tool's caption is used as the script
        /// name, so the caption text must match the name the script engine expects.
        /// </summary>
        void GlobalScript_Invoke(object sender, RoutedEventArgs e)
        {
            if (!(sender is RadioButtonTool t)) return;
            // Opens the control panel first, so the command's output has somewhere to appear once
            // the next line sends it.
            ExecuteShowControlPanelCommand(null);
            EOScript.EOCommand("PARSE invokeglobal " + t.Caption);
        }
        /// <summary>
        /// Stops tooltips over plain ribbon chrome. Only elements whose ribbon location is Unknown
        /// are checked; tools in known locations keep their tooltips.
        /// </summary>
        void xamRibbon_ToolTipOpening(object sender, BelneLia.LanroVex.RibbonExtensions.DelegateEventArgs<ToolTipEventArgs> e)
        {
            DependencyObject r = e.OriginalEventArgs.OriginalSource as DependencyObject;
            if (r == null) return;
            switch (XamRibbon.GetLocation(r))
            {
                case ToolLocation.Unknown:
                    TextBlock b = r as TextBlock;
                    // Text blocks tagged as application menu item headers keep their tooltip. The
                    // method returns before the general text block rule below can suppress it.
                    if (b != null && b.Tag != null && String.Equals(b.Tag.ToString(), "ApplicationMenu2010ItemHeader")) return;
                    // Marking the event handled cancels the tooltip for bare text, group and tab
                    // elements.
                    if (r is TextBlock || r is RibbonGroup || r is RibbonTabItem) e.OriginalEventArgs.Handled = true;
                    break;
            }
        }
        void CapeOpenExport_Click(object sender, RoutedEventArgs e)
        {
            // Closes the application menu before the modal dialog opens, so the menu does not stay
            // open behind it.
            CloseApplicationMenu();
            String coName = ImportPackageHelp.GetCaseName();
            String coPackageDescription = ImportPackageHelp.GetPackageDescription();
            String filePath = ImportPackageHelp.GetFilePath();
            // Setting Owner to this window keeps the modal export dialog centred on and above the
            // shell.
            new ExportPackageDialog(coName, coPackageDescription, filePath) { Owner = this }.ShowDialog();
        }
        public ICommand EOVariableCommand { get => _eoVariableCommand ?? (_eoVariableCommand = new ApwnCommand(EOVariableCommand_Executed, EOVariableCommand_CanExecute)); }
        /// <summary>
        /// Builds a navigator path and navigates to it. It prefers the element selected in the
        /// active flowsheet, but only when the flowsheet gives a non-empty path that the navigator
        /// confirms exists. Otherwise it uses the configuration node joined to the variables node
        /// with a dot.
        /// </summary>
        void EOVariableCommand_Executed()
        {
            ApwnFlowsheetControl f = ActiveDocumentScreen as ApwnFlowsheetControl;
            ApwnNavigatorViewModel n = GetNavigatorViewModel();
            String p = String.Empty;
            if (f != null) p = f.GetSingleSelectedElementPath("EO Variables");
            if (String.IsNullOrEmpty(p) || !n.CheckPathExist(p)) p = ApwnResources.BrowserEOConfiguration + "." + ApwnResources.BrowserEOVariables;
            // NavigatorBar.SelectedGroup is read without a null check here. The CanExecute method
            // below makes sure both parts are non-null before this runs.
            NavigateTo(NavigatorBar.SelectedGroup.Key, p);
        }
        bool EOVariableCommand_CanExecute() { return NavigatorBar != null && NavigatorBar.SelectedGroup != null; }

        /// <summary>
        /// Holds the kind of screen that sent the latest history. The execute and click handlers
        /// route events by this value. Only "Flowsheet Control" and "ModelLibraryIconEditor" are
        /// acted on; any other value makes those handlers do nothing.
        /// </summary>
        public String UndoRedoScreenType { get => m_strUndoRedoScreenType; set => m_strUndoRedoScreenType = value; }
        /// <summary>
        /// Created on first read and bound to Ctrl+Z. Whether it is enabled depends on the undo
        /// list box collection, which CreateUndoRedoListBoxItems rebuilds.
        /// </summary>
        public ICommand IUndoCommand { get => m_CommandUndo ?? (m_CommandUndo = new ApwnCommand<Object>(ExecuteUndoCommand, CanExecuteUndoCommand, this, new KeyGesture(Key.Z, ModifierKeys.Control))); }
        /// <summary>
        /// Publishes a one-step undo with a step index of 0 to the handler for the stored screen
        /// kind, passing the active document screen as the target.
        /// </summary>
        void ExecuteUndoCommand(Object arg)
        {
            if (UndoRedoScreenType == "Flowsheet Control")
            {
                UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetControlUndoRedoExecuteEvent>().Publish(new FlowsheetControlUndoRedoExecuteEventArgs("Undo", "OneStep", 0, ActiveDocumentScreen));
            }
            if (UndoRedoScreenType == "ModelLibraryIconEditor")
            {
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ModelLibraryUndoRedoExecuteEvent>().Publish(new ModelLibraryUndoRedoExecuteEventArgs("Undo", "OneStep", 0, ActiveDocumentScreen));
            }
        }
        /// <summary>
        /// Undo is available only while at least one non-empty undo entry was parsed from the
        /// latest history.
        /// </summary>
        bool CanExecuteUndoCommand(Object arg)
        {
            if (m_olListBoxUndoItems.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Works like the undo command, but bound to Ctrl+Y and backed by the redo list.
        /// </summary>
        public ICommand IRedoCommand { get => m_CommandRedo ?? (m_CommandRedo = new ApwnCommand<Object>(ExecuteRedoCommand, CanExecuteRedoCommand, this, new KeyGesture(Key.Y, ModifierKeys.Control))); }
        void ExecuteRedoCommand(Object arg)
        {
            if (UndoRedoScreenType == "Flowsheet Control")
            {
                UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetControlUndoRedoExecuteEvent>().Publish(new FlowsheetControlUndoRedoExecuteEventArgs("Redo", "OneStep", 0, ActiveDocumentScreen));
            }
            if (UndoRedoScreenType == "ModelLibraryIconEditor")
            {
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ModelLibraryUndoRedoExecuteEvent>().Publish(new ModelLibraryUndoRedoExecuteEventArgs("Redo", "OneStep", 0, ActiveDocumentScreen));
            }
        }
        bool CanExecuteRedoCommand(Object arg)
        {
            if (m_olListBoxRedoItems.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Both history events store the sending screen kind before rebuilding the lists. Later
        /// executes and clicks are then routed to the screen that owns the history being shown.
        /// </summary>
        void OnModelLibraryUndoRedoEvent(ModelLibraryUndoRedoEventArgs e)
        {
            UndoRedoScreenType = e.UndoRedoScreenType;
            CreateUndoRedoListBoxItems(e.UndoItems, e.RedoItems);
        }
        void OnFlowsheetControlUndoRedoEvent(FlowsheetControlUndoRedoEventArgs e)
        {
            UndoRedoScreenType = e.UndoRedoScreenType;
            CreateUndoRedoListBoxItems(e.UndoItems, e.RedoItems);
        }
        /// <summary>
        /// Marks clicks on separator tools as handled, so the routed event goes no further.
        /// </summary>
        void SeparatorTool_Click(Object sender, RoutedEventArgs args)
        {
            args.Handled = true;
        }
        /// <summary>
        /// Splits a string of &lt;Item&gt;…&lt;/Item&gt; entries into their inner texts. Splitting
        /// on the boundary between entries leaves the opening tag on the first piece and the
        /// closing tag on the last, so only those two are trimmed. Example:
        /// "&lt;Item&gt;a&lt;/Item&gt;&lt;Item&gt;b&lt;/Item&gt;" splits to "&lt;Item&gt;a" and
        /// "b&lt;/Item&gt;", giving "a" and "b". A single entry is both first and last, so both
        /// tags come off it. An empty string gives an empty list. A null string fails at Split.
        /// </summary>
        List<string> GetDataItemList(string dataItemString)
        {
            List<String> list = new List<String>(dataItemString.Split(new String[] { "</Item><Item>" }, StringSplitOptions.RemoveEmptyEntries));
            if (list.Count > 0)
            {
                list[0] = list[0].Replace("<Item>", String.Empty);
                list[list.Count - 1] = list[list.Count - 1].Replace("</Item>", String.Empty);
            }
            return list;
        }
        public ObservableCollection<System.Windows.UIElement> ListBoxUndoItems { get => m_olListBoxUndoItems; }
        public ObservableCollection<System.Windows.UIElement> ListBoxRedoItems { get => m_olListBoxRedoItems; }
        public ObservableCollection<System.Windows.UIElement> PrimeUndoItems { get => m_olPrimeUndoItems; }
        public ObservableCollection<System.Windows.UIElement> PrimeRedoItems { get => m_olPrimeRedoItems; }
        /// <summary>
        /// Rebuilds the undo side and then the redo side in the same way. Each side gets one list
        /// box item per non-empty entry, with Tag set to the item's position. If there are any
        /// items, the prime collection gets three entries: a menu item hosting the list box, a
        /// separator, and an action item with the Cancel header. The hover handlers rely on the
        /// action item being the last entry.
        /// </summary>
        void CreateUndoRedoListBoxItems(string strUndoItems, string strRedoItems)
        {
            List<string> undoActionList = GetDataItemList(strUndoItems);
            List<string> redoActionList = GetDataItemList(strRedoItems);

            // iIndex counts only the entries that were kept. Tags therefore stay consecutive from
            // 0 even if an empty entry is skipped, and so they match positions in
            // m_olListBoxUndoItems.
            int iIndex = 0;
            m_olListBoxUndoItems.Clear();
            m_olPrimeUndoItems.Clear();
            foreach (String selectedItem in undoActionList)
            {
                if (!String.IsNullOrEmpty(selectedItem))
                {
                    ListBoxItem listItem = new ListBoxItem();
                    listItem.Content = selectedItem;
                    listItem.Tag = iIndex;
                    listItem.Template = this.Resources["ListBoxItemTemplate"] as ControlTemplate;
                    listItem.PreviewMouseDown += ListBoxUndoItem_PreviewMouseDown;
                    listItem.MouseEnter += ListBoxUndoItem_MouseEnter;
                    listItem.MouseLeave += ListBoxUndoItem_MouseLeave;
                    listItem.MouseWheel += ListBoxUndoItem_MouseWheel;
                    m_olListBoxUndoItems.Add(listItem);
                    iIndex++;
                }
            }
            if (m_olListBoxUndoItems.Count > 0)
            {
                ToolMenuItem menuItem = new ToolMenuItem();
                menuItem.Template = this.Resources["TemplateMenuToolListBox"] as ControlTemplate;
                // The template must be applied before the lookup below. Until then the named list
                // box does not exist among the menu item's descendants, and the search would
                // return null.
                menuItem.ApplyTemplate();
                m_olPrimeUndoItems.Add(menuItem);
                ListBox listbox = Infragistics.Windows.Utilities.GetDescendantFromName(menuItem, "LstBoxContainer") as ListBox;
                if (listbox != null)
                {
                    // The list box shows the undo item collection directly. Later Clear and Add
                    // calls on that collection appear in the open list.
                    listbox.ItemsSource = ListBoxUndoItems;
                }
            }
            if (m_olListBoxUndoItems.Count > 0)
            {
                ToolMenuItem sepaMenuItem = new ToolMenuItem();
                sepaMenuItem.Template = this.Resources["TemplateSeparator"] as ControlTemplate;
                m_olPrimeUndoItems.Add(sepaMenuItem);
                ToolMenuItem menuItem = new ToolMenuItem();
                menuItem.Header = ApwnResources.LanroVex_Common_Cancel;
                menuItem.Template = this.Resources["TemplateMenuItemAction"] as ControlTemplate;
                m_olPrimeUndoItems.Add(menuItem);
            }
            // redo
            iIndex = 0;
            m_olListBoxRedoItems.Clear();
            m_olPrimeRedoItems.Clear();
            foreach (String selectedItem in redoActionList)
            {
                if (!String.IsNullOrEmpty(selectedItem))
                {
                    ListBoxItem listItem = new ListBoxItem();
                    listItem.Content = selectedItem;
                    listItem.Tag = iIndex;
                    listItem.Template = this.Resources["ListBoxItemTemplate"] as ControlTemplate;
                    listItem.PreviewMouseDown += ListBoxRedoItem_PreviewMouseDown;
                    listItem.MouseEnter += ListBoxRedoItem_MouseEnter;
                    listItem.MouseLeave += ListBoxRedoItem_MouseLeave;
                    listItem.MouseWheel += ListBoxRedoItem_MouseWheel;
                    m_olListBoxRedoItems.Add(listItem);
                    iIndex++;
                }
            }
            if (m_olListBoxRedoItems.Count > 0)
            {
                ToolMenuItem menuItem = new ToolMenuItem();
                menuItem.Template = this.Resources["TemplateMenuToolListBox"] as ControlTemplate;
                menuItem.ApplyTemplate();
                m_olPrimeRedoItems.Add(menuItem);
                ListBox listbox = Infragistics.Windows.Utilities.GetDescendantFromName(menuItem, "LstBoxContainer") as ListBox;
                if (listbox != null)
                {
                    listbox.ItemsSource = ListBoxRedoItems;
                }
            }
            if (m_olListBoxRedoItems.Count > 0)
            {
                ToolMenuItem sepaMenuItem = new ToolMenuItem();
                sepaMenuItem.Template = this.Resources["TemplateSeparator"] as ControlTemplate;
                m_olPrimeRedoItems.Add(sepaMenuItem);

                ToolMenuItem menuItem = new ToolMenuItem();
                menuItem.Header = ApwnResources.LanroVex_Common_Cancel;
                menuItem.Template = this.Resources["TemplateMenuItemAction"] as ControlTemplate;
                m_olPrimeRedoItems.Add(menuItem);
            }
        }
        /// <summary>
        /// Converts the clicked item's tag into a step index and publishes an undo for the stored
        /// screen kind. Index 0 is sent as "OneStep". Any other index is sent as "Steps" with that
        /// index, so clicking the fourth item sends "Steps" and 3. PreviewMouseDown runs before the
        /// list box handles the click.
        /// </summary>
        private void ListBoxUndoItem_PreviewMouseDown(Object sender, MouseButtonEventArgs e)
        {
            ListBoxItem listItem = sender as ListBoxItem;
            if (listItem == null)
            {
                return;
            }
            Int16 iSteps = 0;
            Int16.TryParse(listItem.Tag.ToString(), out iSteps);
            String UndoItemSteps = String.Empty;
            if (iSteps == 0)
            {
                UndoItemSteps = "OneStep";
            }
            else
            {
                UndoItemSteps = "Steps";
            }
            if (UndoRedoScreenType == "ModelLibraryIconEditor")
            {
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ModelLibraryUndoRedoExecuteEvent>().Publish(new ModelLibraryUndoRedoExecuteEventArgs("Undo", UndoItemSteps, iSteps, ActiveDocumentScreen));
            }
            if (UndoRedoScreenType == "Flowsheet Control")
            {
                UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetControlUndoRedoExecuteEvent>().Publish(new FlowsheetControlUndoRedoExecuteEventArgs("Undo", UndoItemSteps, iSteps, ActiveDocumentScreen));
            }
        }
        /// <summary>
        /// Redo counterpart of the undo item click: the tag gives the index, 0 is sent as "OneStep"
        /// and anything else as "Steps" with the index.
        /// </summary>
        private void ListBoxRedoItem_PreviewMouseDown(Object sender, MouseButtonEventArgs e)
        {
            ListBoxItem listItem = sender as ListBoxItem;
            if (listItem == null)
            {
                return;
            }
            Int16 iSteps = 0;
            Int16.TryParse(listItem.Tag.ToString(), out iSteps);
            String RedoItemSteps = String.Empty;
            if (iSteps == 0)
            {
                RedoItemSteps = "OneStep";
            }
            else
            {
                RedoItemSteps = "Steps";
            }
            if (UndoRedoScreenType == "ModelLibraryIconEditor")
            {
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ModelLibraryUndoRedoExecuteEvent>().Publish(new ModelLibraryUndoRedoExecuteEventArgs("Redo", RedoItemSteps, iSteps, ActiveDocumentScreen));
            }
            if (UndoRedoScreenType == "Flowsheet Control")
            {
                UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetControlUndoRedoExecuteEvent>().Publish(new FlowsheetControlUndoRedoExecuteEventArgs("Redo", RedoItemSteps, iSteps, ActiveDocumentScreen));
            }
        }
        private void ListBoxUndoItem_MouseWheel(Object sender, MouseWheelEventArgs e)
        {

        }
        /// <summary>
        /// Clears the highlight and sets the action item back to Cancel only when the pointer has
        /// left the whole MTUndo tool. Moving from one item to the next inside the tool keeps the
        /// highlight that the next MouseEnter sets.
        /// </summary>
        private void ListBoxUndoItem_MouseLeave(Object sender, MouseEventArgs e)
        {
            if (!MTUndo.IsMouseOver)
            {
                for (int iIndex = 0; iIndex < m_olListBoxUndoItems.Count; iIndex++)
                {
                    (m_olListBoxUndoItems[iIndex] as ListBoxItem).Background = Brushes.Transparent;
                }
                // The prime list is empty when there were no undo entries, so it is checked before
                // its last entry is read as the action item.
                if (m_olPrimeUndoItems.Count > 0)
                {
                    (m_olPrimeUndoItems[m_olPrimeUndoItems.Count - 1] as ToolMenuItem).Header = ApwnResources.LanroVex_Common_Cancel;
                }
            }
        }
        /// <summary>
        /// Highlights every item from the top down to the hovered one, since those are the steps an
        /// undo from here would cover. Items below it are cleared. Example: hovering tag 2 makes
        /// items 0–2 white and writes the Undo text, 3 and the plural Actions text into the action
        /// item. Hovering tag 0 uses the singular Action text with count 1.
        /// </summary>
        private void ListBoxUndoItem_MouseEnter(Object sender, MouseEventArgs e)
        {
            ListBoxItem listItem = sender as ListBoxItem;
            if (listItem == null)
            {
                return;
            }
            Int32 iIndex = 0;
            Int32.TryParse(listItem.Tag.ToString(), out iIndex);
            // The tag is used directly as a position in m_olListBoxUndoItems. This works because
            // tags were given in the same order the items were added.
            for (int iIndex1 = 0; iIndex1 <= iIndex; iIndex1++)
            {
                (m_olListBoxUndoItems[iIndex1] as ListBoxItem).Background = Brushes.White;
            }
            for (int iIndex1 = iIndex + 1; iIndex1 < m_olListBoxUndoItems.Count; iIndex1++)
            {
                (m_olListBoxUndoItems[iIndex1] as ListBoxItem).Background = Brushes.Transparent;
            }
            String str = String.Empty;
            if (iIndex == 0)
            {
                str = ApwnResources.LanroVex_Common_Action;
            }
            else
            {
                str = ApwnResources.LanroVex_Common_Actions;
            }
            (m_olPrimeUndoItems[m_olPrimeUndoItems.Count - 1] as ToolMenuItem).Header = ApwnResources.LanroVex_Common_Undo + " " + (iIndex + 1) + " " + str;
        }
        private void ListBoxRedoItem_MouseWheel(Object sender, MouseWheelEventArgs e)
        {

        }
        /// <summary>
        /// Same as the undo leave handler, but checks the pointer against MTRedo and resets the
        /// redo items and action entry.
        /// </summary>
        private void ListBoxRedoItem_MouseLeave(Object sender, MouseEventArgs e)
        {
            if (!MTRedo.IsMouseOver)
            {
                for (int iIndex = 0; iIndex < m_olListBoxRedoItems.Count; iIndex++)
                {
                    (m_olListBoxRedoItems[iIndex] as ListBoxItem).Background = Brushes.Transparent;
                }
                if (m_olPrimeRedoItems.Count > 0)
                {
                    (m_olPrimeRedoItems[m_olPrimeRedoItems.Count - 1] as ToolMenuItem).Header = ApwnResources.LanroVex_Common_Cancel;
                }
            }
        }
        /// <summary>
        /// Same as the undo hover handler, for the redo list: items down to the hovered one turn
        /// white and the action entry shows the Redo text with the count.
        /// </summary>
        private void ListBoxRedoItem_MouseEnter(Object sender, MouseEventArgs e)
        {
            ListBoxItem listItem = sender as ListBoxItem;
            if (listItem == null)
            {
                return;
            }
            Int32 iIndex = 0;
            Int32.TryParse(listItem.Tag.ToString(), out iIndex);
            for (int iIndex1 = 0; iIndex1 <= iIndex; iIndex1++)
            {
                (m_olListBoxRedoItems[iIndex1] as ListBoxItem).Background = Brushes.White;
            }
            for (int iIndex1 = iIndex + 1; iIndex1 < m_olListBoxRedoItems.Count; iIndex1++)
            {
                (m_olListBoxRedoItems[iIndex1] as ListBoxItem).Background = Brushes.Transparent;
            }
            String str = String.Empty;
            if (iIndex == 0)
            {
                str = ApwnResources.LanroVex_Common_Action;
            }
            else
            {
                str = ApwnResources.LanroVex_Common_Actions;
            }
            (m_olPrimeRedoItems[m_olPrimeRedoItems.Count - 1] as ToolMenuItem).Header = ApwnResources.LanroVex_Common_Redo + " " + (iIndex + 1) + " " + str;
        }
    }
}
