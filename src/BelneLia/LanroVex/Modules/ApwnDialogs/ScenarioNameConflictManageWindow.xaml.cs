/*
 * Lists the scenario names from the target hierarchy, the source hierarchy and the conflicts, and
 * lets the user rename the conflicting ones. The caller must set all three dictionaries before the
 * window loads, because Loaded enumerates them. A rename, started by double-click or the Rename
 * button, opens RenamePSVScenarioDialog with every target and source name marked as taken. It then
 * renames the child node through document actions, rewrites the matching source entry, and drops
 * the name from the conflict list and dictionary. Closing while conflicts remain asks the user
 * first.
 */
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for ScenarioNameConflictManageWindow.xaml
    /// </summary>
    public partial class ScenarioNameConflictManageWindow : Window
    {
        IUnityContainer _UnityContainer;

        public Dictionary<string, string> TargetHierarchyScenarios { get; set; }
        public Dictionary<string, string> SourceHierarchyScenarios { get; set; }
        /// <summary>
        /// Each value is a dotted path. RenameScenario uses the conflict value both to look up the
        /// scenario node and, with its last segment cut off, as the parent category path.
        /// </summary>
        public Dictionary<string, string> ConflictNames { get; set; }

        public ScenarioNameConflictManageWindow(IUnityContainer container)
        {
            InitializeComponent();
            _UnityContainer = container;
            Loaded += ScenarioNameConflictManageWindow_Loaded;
            Closing += ScenarioNameConflictManageWindow_Closing;
        }

        void ScenarioNameConflictManageWindow_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (string name in TargetHierarchyScenarios.Keys)
            {
                LstBoxTargetHierarchy.Items.Add(name);
            }
            foreach (string name in SourceHierarchyScenarios.Keys)
            {
                LstBoxSourceHierarchy.Items.Add(name);
            }
            foreach (string name in ConflictNames.Keys)
            {
                LstBoxConflictScenarioNames.Items.Add(name);
            }
        }

        void ScenarioNameConflictManageWindow_Closing(object sender, CancelEventArgs e)
        {
            if (ConflictNames.Count > 0)
            {
                if (MMMessageBoxResult.Yes == MMMessageBox.Show(FlowsheetResources.PSV_ScenarioNameConflictPrompt, "LanroVex", MMMessageBoxButton.YesNo, MMMessageBoxImage.Warning))
                {
                    // Answering Yes cancels the close so the user can keep renaming; No lets the
                    // window close with the conflicts unresolved.
                    e.Cancel = true;
                }
                else
                {
                    return;
                }
            }

            return;
        }

        private void LstBoxConflict_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // SelectedIndex -1 means nothing is selected, so there is nothing to rename.
            if (LstBoxConflictScenarioNames.SelectedIndex == -1)
            {
                return;
            }

            RenameScenario(LstBoxConflictScenarioNames.SelectedItem as string);
        }

        private void RenameScenario(string strPassName)
        {
            // Target and source names are merged so the dialog rejects a name already used in
            // either hierarchy; a name found in both is simply listed twice.
            List<string> existingNames = new List<string>();
            foreach (string name in TargetHierarchyScenarios.Keys)
            {
                existingNames.Add(name);
            }
            foreach (string name in SourceHierarchyScenarios.Keys)
            {
                existingNames.Add(name);
            }

            string strOldName = strPassName;
            RenamePSVScenarioDialog nameDialog = new RenamePSVScenarioDialog(strOldName);
            nameDialog.ExistingIDs = existingNames;
            nameDialog.ShowDialog();
            // The name is read straight from the dialog's text box and trimmed. An empty name, or
            // one equal to the old name, ends the rename with no changes.
            string strNewName = nameDialog.txtNewName.Text.Trim();
            if (strNewName == strPassName || string.IsNullOrEmpty(strNewName))
            {
                return;
            }

            IApwnDocument document = _UnityContainer.Resolve<IApwnDocument>();
            if (null != document)
            {
                // Looks up the scenario node at the conflict path. If no node comes back, the
                // method returns before anything is renamed or any list changes.
                IHNode psvNode = document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", new object[] { ConflictNames[strOldName] }) as IHNode;
                if (null == psvNode)
                {
                    return;
                }

                string sCategoryPath = ConflictNames[strOldName];
                // Cuts off the last dotted segment to get the parent path; "Top.A.Scen1" becomes
                // "Top.A".
                sCategoryPath = sCategoryPath.Substring(0, sCategoryPath.LastIndexOf('.'));
                // Asks the parent category to rename its child from the old name to the new one.
                document.Case.InvokeAction(sCategoryPath, "RenameChild", new object[] { strOldName, strNewName });
            }

            //Change Source Hierarchy Tree data
            string strId = string.Empty;
            string strSourceNode = string.Empty;
            foreach (KeyValuePair<string, string> item in SourceHierarchyScenarios)
            {
                if (item.Key == strOldName)
                {
                    strId = item.Key;
                    strSourceNode = item.Value;
                    // Removing an entry invalidates the dictionary's enumerator, so the loop
                    // breaks right after the removal.
                    SourceHierarchyScenarios.Remove(item.Key);
                    break;
                }
            }

            // If the old name is not a source key, the source list, the conflict list and
            // ConflictNames are all left as they were.
            if (!string.IsNullOrEmpty(strSourceNode))
            {
                string key = strId;
                string idPath = "." + strId;
                // Only the trailing segment is swapped. For example, "Top.B.Scen1" renamed to
                // "Scen2" becomes "Top.B.Scen2"; a path that does not end in ".Scen1" is kept
                // unchanged under the new key.
                if (strSourceNode.EndsWith(idPath))
                {
                    strSourceNode = strSourceNode.Substring(0, strSourceNode.Length - idPath.Length) + "." + strNewName;
                }

                strId = strNewName;
                SourceHierarchyScenarios.Add(strId, strSourceNode);

                // The source list box is rebuilt from the dictionary keys so the renamed entry
                // appears in place of the old one.
                LstBoxSourceHierarchy.Items.Clear();
                foreach (string name in SourceHierarchyScenarios.Keys)
                {
                    LstBoxSourceHierarchy.Items.Add(name);
                }
                LstBoxSourceHierarchy.UpdateLayout();

                LstBoxConflictScenarioNames.Items.Remove(key);
                LstBoxConflictScenarioNames.UpdateLayout();

                //Remove it from ConflictNames
                foreach (KeyValuePair<string, string> item in ConflictNames)
                {
                    if (item.Key == key)
                    {
                        // Returning right after the removal avoids touching the enumerator again
                        // once the dictionary has changed.
                        ConflictNames.Remove(item.Key);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Does the same thing as double-clicking the conflict list.
        /// </summary>
        private void BtnRename_Click(object sender, RoutedEventArgs e)
        {
            if (LstBoxConflictScenarioNames.SelectedIndex == -1)
            {
                return;
            }

            RenameScenario(LstBoxConflictScenarioNames.SelectedItem as string);
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
