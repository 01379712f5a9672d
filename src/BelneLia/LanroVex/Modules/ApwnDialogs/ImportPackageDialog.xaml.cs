/*
 * Window for choosing a property package from a tree of thermo systems, packages and components,
 * loaded for the version picked in a combo box. Accepting reads the selection in GetSelectedValue,
 * stores it in public fields, and fetches data through the interface matching the stored version.
 * OK, Help and Detail are lazily built delegate commands whose enabled state is refreshed whenever
 * the tree selection changes. When scripting supplies an "item" argument, the dialog looks the
 * node up by name, accepts it and closes on load, with no user input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using Microsoft.Practices.Composite.Logging;
using System.Resources;
using System.Collections;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls.Scripting;
using System.IO;
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Windows.Interop;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for ImportPackageDialog.xaml
    /// </summary>
    public partial class ImportPackageDialog : Window, INotifyPropertyChanged
    {
        #region events
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // delegate, even if a handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        /// <summary>
        /// By Win32 convention, ShellExecute returns a value above 32 on success and 32 or less on
        /// failure.
        /// </summary>
        [DllImport("shell32.dll ", EntryPoint = "ShellExecute")]
        static extern int ShellExecute(IntPtr hwnd,
   StringBuilder lpszOp, StringBuilder lpszFile, StringBuilder lpszParams,
   StringBuilder lpszDir, int FsShowCmd);

        private bool bLoad = false;
        public ImportPackageDialog()
        {
            InitializeComponent();
            Loaded += ImportPackageDialog_Loaded;
        }
        #region Loaded
        void ImportPackageDialog_Loaded(object sender, RoutedEventArgs e)
        {
            if (!bLoad)
            {
                bLoad = true;
            }
            // Bindings to AllNodes and the three commands resolve against the window itself.
            DataContext = this;
            btnDetail.Visibility = Visibility.Collapsed;
            // Scripted runs pick the package by the "item" argument, so the dialog accepts and
            // closes at once.
            if (ScriptingSupport.Enabled && ScriptingSupport.DialogArgs.Find("item") >= 0)
            {
                (CommandOnOK as DelegateCommand<Object>).RaiseCanExecuteChanged();
                CommandOnOK.Execute(null);
                Close();
            }
        }
        #endregion

        #region ComboBox
        /// <summary>
        /// The whole collection is replaced on each version change instead of being edited, so
        /// PropertyChanged must be raised for the tree to rebind.
        /// </summary>
        ObservableCollection<PackageTreeNodes> _allnodes = null;
        public ObservableCollection<PackageTreeNodes> AllNodes
        {
            get { return _allnodes; }
        }

        /// <summary>
        /// Depth-first search that returns the first node whose Name matches exactly, checking a
        /// node before its children, or null when nothing in the subtree matches.
        /// </summary>
        PackageTreeNodes FindNodeByName(string name, IEnumerable<PackageTreeNodes> list)
        {
            foreach (var node in list)
            {
                if (node.Name.Equals(name))
                    return node;
                else if (node.Children.Count > 0)
                {
                    // The first recursive call only tests for a match, and the second repeats the
                    // same search to return the node.
                    if (FindNodeByName(name, node.Children) != null)
                        return FindNodeByName(name, node.Children);
                }
            }
            return null;
        }

        void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strCurSel = ListSelectComboBox.SelectedItem.ToString();
            // The displayed text of the chosen entry is what decides which data set is loaded.
            _allnodes = ImportPackageHelp.LoadThermoSystemData(strCurSel);
            OnPropertyChanged("AllNodes");
        }

        void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            string Str10 = Localization.ApwnResources.ResourceManager.GetObject("CapeOpenPackage_Version10") as string;
            string Str11 = Localization.ApwnResources.ResourceManager.GetObject("CapeOpenPackage_Version11") as string;
            // The Contains checks keep the two entries from being added twice if the combo box
            // loads again.
            if (!ListSelectComboBox.Items.Contains(Str10))
            {
                ListSelectComboBox.Items.Add(Str10);
            }
            if (!ListSelectComboBox.Items.Contains(Str11))
            {
                ListSelectComboBox.Items.Add(Str11);
            }
            // Selecting index 0 fires SelectionChanged, which fills AllNodes with the first
            // version's tree.
            ListSelectComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Results of the last accepted or detailed selection, filled by GetSelectedValue.
        /// </summary>
        public List<string> m_strComponents = new List<string>();
        public string m_strSelectedPackage = null;
        public string m_strSelectedPath = null;
        public string m_strSelectedThermoSystem = null;
        public string m_strSelectedCOVer = null;
        /// <summary>
        /// Resolves the chosen node, or the one named by the scripting argument, into package,
        /// thermo system, path, version and component names, then passes them to the
        /// version-matched data fetch.
        /// </summary>
        private void GetSelectedValue()
        {
            PackageTreeNodes objParser = null;
            if (ScriptingSupport.Enabled && ScriptingSupport.DialogArgs.Find("item") >= 0)//for scripting selection.
            {
                int index = ScriptingSupport.DialogArgs.Find("item");
                string strSelectedPackage = "";
                if (index >= 0)
                {
                    strSelectedPackage = (string)ScriptingSupport.DialogArgs[index].Value;
                }
                objParser = FindNodeByName(strSelectedPackage, AllNodes);
            }
            else
            {
                objParser = tree.SelectedItem as PackageTreeNodes;
            }
            if (objParser != null)
            {
                PackageTreeNodes tempNode = objParser;
                // The level counts the node itself plus each ancestor: a root is 1, its child 2,
                // and a grandchild 3.
                int level = 0;
                while (tempNode != null)
                {
                    tempNode = tempNode.Parent;
                    level++;
                }           
                // A component at level 3 is moved up to its package, so picking a component
                // behaves like picking the package that owns it.
                if (level == 3)
                {
                    objParser = objParser.Parent;
                }
                if (level > 1)
                {
                    if (objParser != null)
                    {
                        m_strSelectedPackage = ImportPackageHelp.GetProIdFromStr(objParser.m_CLSID);
                        m_strSelectedPath = null;
                        m_strSelectedCOVer = null;
                        // Packages without a ProgId for their CLSID are identified by name, path
                        // and version instead.
                        if (string.IsNullOrEmpty(m_strSelectedPackage))
                        {
                            m_strSelectedPackage = objParser.PackName;
                            m_strSelectedPath = objParser.Path;
                            m_strSelectedCOVer = objParser.COVersion;
                        }
                    }
                    // The package's children become the component list, which is cleared first so
                    // earlier selections do not pile up.
                    var nodes = objParser.Children;
                    m_strComponents.Clear();
                    foreach (var node in nodes)
                    {
                        m_strComponents.Add(node.Name);
                    }
                    // The package's parent is the thermo system, and its version overrides the
                    // package's version when it too has no ProgId.
                    objParser = objParser.Parent;
                    if (objParser != null)
                    {
                        m_strSelectedThermoSystem = ImportPackageHelp.GetProIdFromStr(objParser.m_CLSID);
                        if (string.IsNullOrEmpty(m_strSelectedThermoSystem))
                        {
                            m_strSelectedThermoSystem = objParser.PackName;
                            m_strSelectedCOVer = objParser.COVersion;
                        }
                    }
                }
            }
            // Only the exact string "1.1" selects the second interface, and any other value,
            // including null, uses the first.
            if (m_strSelectedCOVer == "1.1")
                ImportPackageHelp.GetDatasFromInterface1(m_strSelectedPackage, m_strSelectedThermoSystem, m_strSelectedPath);
            else
                ImportPackageHelp.GetDatasFromInterface(m_strSelectedPackage, m_strSelectedThermoSystem, m_strSelectedPath);
        }
        #endregion

        #region commands
        public ICommand CommandOnOK
        {
            get
            {
                // Each command is created once on first access, so RaiseCanExecuteChanged reaches
                // the same instance that the bindings hold.
                if (_commandOnOK == null)
                {
                    _commandOnOK = new DelegateCommand<Object>(ExecuteCommandOnOK, CanExecuteCommandOnOK);
                }
                return _commandOnOK;
            }
        }

        private void ExecuteCommandOnOK(Object arg)
        {
            GetSelectedValue();
            // With ShowDialog, setting DialogResult also closes the window.
            DialogResult = true;
        }

        /// <summary>
        /// OK is enabled only for a selected node whose Character is "PropPkg".
        /// </summary>
        private bool CanExecuteCommandOnOK(Object arg)
        {
            PackageTreeNodes objParser = tree.SelectedItem as PackageTreeNodes;
            if (objParser != null && objParser.Character == "PropPkg")
                return true;
            return false;
        }
        public ICommand CommandOnHelp
        {
            get
            {
                if (_commandOnHelp == null)
                {
                    _commandOnHelp = new DelegateCommand<Object>(ExecuteCommandOnHelp, CanExecuteCommandOnHelp);
                }
                return _commandOnHelp;
            }
        }
        private void ExecuteCommandOnHelp(Object arg)
        {
            PackageTreeNodes objParser = tree.SelectedItem as PackageTreeNodes;
            if (objParser != null && !string.IsNullOrEmpty(objParser.HelpURL))
            {
                // Opens the node's help link with the shell and reports the link in a message when
                // the call returns 32 or less.
                if (ShellExecute(IntPtr.Zero, new StringBuilder("Open"), new StringBuilder(objParser.HelpURL),
    new StringBuilder(" "), new StringBuilder(" "), 1) <= 32)
                {
                    MMMessageBox.Show(Localization.ApwnResources.OpenUrlError + " <" + objParser.HelpURL + ">", "", MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                }
            }
            else
                ApplicationCommands.Help.Execute(null, this);
        }

        /// <summary>
        /// Help is disabled only when a node is selected that has no link, and enabled when nothing
        /// is selected.
        /// </summary>
        private bool CanExecuteCommandOnHelp(Object arg)
        {
            PackageTreeNodes objParser = tree.SelectedItem as PackageTreeNodes;
            if (objParser != null && string.IsNullOrEmpty(objParser.HelpURL))
                return false;
            return true;
        }
        public string HelpFile
        {
            // Current chm file name of Help file for this module.
            get { return "userguide1.chm"; }
        }
        public ICommand CommandOnDetail
        {
            get
            {
                if (_commandOnDetail == null)
                {
                    _commandOnDetail = new DelegateCommand<Object>(ExecuteCommandOnDetail);
                }
                return _commandOnDetail;
            }
        }
        private void ExecuteCommandOnDetail(Object arg)
        {
            GetSelectedValue();
            CapeOpenPackageDetail dlg = new CapeOpenPackageDetail(m_strSelectedPackage, m_strSelectedThermoSystem)
            {
                Owner = this
            };
            dlg.ShowDialog();
        }
        #endregion

        #region tree
        /// <summary>
        /// Detail shows only for "PropPkg" nodes, and all three commands re-query their enabled
        /// state for the new selection.
        /// </summary>
        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            btnDetail.Visibility = Visibility.Collapsed;
            PackageTreeNodes objParser = tree.SelectedItem as PackageTreeNodes;
            if (objParser != null && objParser.Character == "PropPkg")
            {
                btnDetail.Visibility = Visibility.Visible;
            }
            (CommandOnOK as DelegateCommand<Object>).RaiseCanExecuteChanged();
            (CommandOnHelp as DelegateCommand<Object>).RaiseCanExecuteChanged();
            (CommandOnDetail as DelegateCommand<Object>).RaiseCanExecuteChanged();

        }

        /// <summary>
        /// Double-clicking a package accepts it directly, calling the OK action without going
        /// through the command.
        /// </summary>
        private void tree_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PackageTreeNodes objParser = tree.SelectedItem as PackageTreeNodes;
            if (objParser != null && objParser.Character == "PropPkg")
                ExecuteCommandOnOK(null);
        }
        #endregion

        #region private member

        DelegateCommand<Object> _commandOnOK;
        DelegateCommand<Object> _commandOnHelp;
        DelegateCommand<Object> _commandOnDetail;

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handle F1 keyboard shortcut
            if (e.Key == Key.F1)
            {
                // Calling the handler directly skips CanExecuteCommandOnHelp, so F1 works even
                // when the Help command is disabled, and marking the key handled stops it from
                // routing further.
                ExecuteCommandOnHelp(null);
                e.Handled = true;
            }
        }
        #endregion
    }
}
