/*
 * Lists the named scenarios passed in for one relief valve and lets the user take each off the
 * list in one of three ways: point it at the valve's own stream, pick a reference stream, or mark
 * it for deletion. Scenario paths in "Data." form are turned into "Top.appModelV8." form when the
 * dialog is built. Stream choices are written at once to a CxsCase resolved from the Unity
 * container. Deletions are only collected in ScenariosToBeDeleted for the caller to act on.
 * Closing reports success only when no scenarios remain listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Practices.Unity;
using System.ComponentModel;

using BelneLia.AspenCxs;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.EquipmentAnalysis.PSVControlLibrary;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for DisconnectedPSVScenarios.xaml
    /// </summary>
    public partial class DisconnectedPSVScenarios : Window
    {
        private readonly IUnityContainer _container;

        /// <summary>
        /// Maps scenario name to normalised path. Each name can enter at most once, because every
        /// action that adds a name also removes it from the list.
        /// </summary>
        private readonly Dictionary<string, string> _scenariosToBeDeleted = new Dictionary<string, string>();
        /// <summary>
        /// Filled once in the constructor and never changed afterwards, so the click handlers can
        /// still look up any listed name.
        /// </summary>
        private readonly Dictionary<string, string> _dicScenarioNameToPath = new Dictionary<string, string>();

        private string _psvPath;

        public DisconnectedPSVScenarios(string psvPath, Dictionary<string, string> dicScenarioNameToPath, IUnityContainer container)
        {
            if (string.IsNullOrEmpty(psvPath))
            {
                throw new ArgumentNullException("psvPath");
            }

            if (null == dicScenarioNameToPath)
            {
                throw new ArgumentNullException("dicScenarioNameToPath");
            }

            if (null == container)
            {
                throw new ArgumentNullException("container");
            }

            InitializeComponent();

            // GetCxsPath throws for a path with neither known prefix, so bad input stops
            // construction after InitializeComponent has run.
            _psvPath = GetCxsPath(psvPath);
            _container = container;

            // The values are copied into a separate dictionary with normalised paths, so the
            // caller's dictionary is not changed.
            foreach (var kv in dicScenarioNameToPath)
            {
                _dicScenarioNameToPath[kv.Key] = GetCxsPath(kv.Value);
            }

            foreach (var scenarioName in _dicScenarioNameToPath.Keys.OrderBy(p=>p))
            {
                lstScenarios.Items.Add(scenarioName);
            }
        }

        /// <summary>
        /// Turns "Data.X.Y" into "Top.appModelV8.X.Y": Substring(5) drops the five characters of
        /// "Data.". The length check requires at least one character after that prefix.
        /// </summary>
        public static string GetCxsPath(string originalPath)
        {
            if (string.IsNullOrEmpty(originalPath))
            {
                throw new ArgumentNullException("originalPath cannot be null or empty.");               
            }

            if (originalPath.StartsWith("Top.appModelV8."))
            {
                return originalPath;

            }
            if (originalPath.StartsWith("Data.") && originalPath.Length >= 6)
            {
                return "Top.appModelV8." + originalPath.Substring(5);
            }
            throw new ArgumentException("originalPath is invalid.");
        }

        public Dictionary<string, string> ScenariosToBeDeleted
        {
            get { return _scenariosToBeDeleted; }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The case is resolved on each use rather than stored, which is the same approach the
            // click handlers take.
            var cxsCase = _container.Resolve<CxsCase>();
            if (null != cxsCase)
            {
                var attachedStream = cxsCase.BatchGet(_psvPath + ".Input.STREAMID", "value") as string;
                
                txtAttachedStream.Text = attachedStream;
                
            } //end if

            // The offset 9 is the length of ".PSValve.". For example,
            // "Top.appModelV8.Blocks.PSValve.V1" gives "V1". If the marker is missing, the title
            // set in XAML stays.
            int idx = _psvPath.IndexOf(".PSValve.");
            if (idx > 0)
            {
                string psvName = _psvPath.Substring((idx + 9));
                Title = string.Format(FlowsheetResources.PSV_Relief_Valve_Sizing, psvName);
            }
        }


        /// <summary>
        /// Every way of closing the window, the title-bar button included, reports true only once
        /// every scenario has been handled.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            //OK is enable if all scenarios are handled(either deleted or bind to a stream)
            this.DialogResult = !this.lstScenarios.HasItems;

            base.OnClosing(e);
        }

        private void btnUsePSVStream_Click(object sender, RoutedEventArgs e)
        {
            var selectedScenario = lstScenarios.SelectedItem as string;
            if (string.IsNullOrEmpty(selectedScenario))
            {
                return;
            }

            if (_dicScenarioNameToPath.ContainsKey(selectedScenario))
            {
                var path = _dicScenarioNameToPath[selectedScenario];
                if (!string.IsNullOrEmpty(path))
                {
                    var cxsCase = _container.Resolve<CxsCase>();
                    if (null != cxsCase)
                    {
                        // Writes null as the scenario's override stream. The item leaves the list
                        // only if a case was resolved to take the write.
                        cxsCase.BatchSet(path + ".Input.OVRIDESTREAM", "value", null, 0);
                        lstScenarios.Items.Remove(selectedScenario);
                    }
                }
            }
        }

        private void btnSelectStream_Click(object sender, RoutedEventArgs e)
        {
            var selectedScenario = lstScenarios.SelectedItem as string;
            if (string.IsNullOrEmpty(selectedScenario))
            {
                return;
            }

            if (_dicScenarioNameToPath.ContainsKey(selectedScenario))
            {
                var path = _dicScenarioNameToPath[selectedScenario];
                if (!string.IsNullOrEmpty(path))
                {
                    if (SelectStream(path))
                    {
                        lstScenarios.Items.Remove(selectedScenario);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the scenario for deletion without touching the case; the caller performs the
        /// deletion.
        /// </summary>
        private void btnDeleteScenario_Click(object sender, RoutedEventArgs e)
        {
            var selectedScenario = lstScenarios.SelectedItem as string;
            if (string.IsNullOrEmpty(selectedScenario))
            {
                return;
            }

            if (_dicScenarioNameToPath.ContainsKey(selectedScenario))
            {
                var path = _dicScenarioNameToPath[selectedScenario];
                if (!string.IsNullOrEmpty(path))
                {
                    _scenariosToBeDeleted.Add(selectedScenario, path);
                    lstScenarios.Items.Remove(selectedScenario);
                }
            }
        }

        private void btnDeleteAll_Click(object sender, RoutedEventArgs e)
        {
            // The list is cleared only after the loop, because removing items while enumerating
            // them would throw.
            foreach(var obj in this.lstScenarios.Items)
            {
                var scenarioName = obj as string;
                if (string.IsNullOrEmpty(scenarioName))
                {
                    continue;
                }

                if (_dicScenarioNameToPath.ContainsKey(scenarioName))
                {
                    _scenariosToBeDeleted.Add(scenarioName, _dicScenarioNameToPath[scenarioName]);
                }
            }
            lstScenarios.Items.Clear();
        }

        private bool SelectStream(string scenarioPath)
        {
            // For example, "Top.appModelV8.Blocks.V1.Data.PSVScenario.S1" is cut to
            // "Top.appModelV8.Blocks.V1.Data", and the replacements then give "Plant.V1", the form
            // passed to the selection dialog.
            var psvIndex = scenarioPath.IndexOf(".PSVScenario");
            var psvPath = scenarioPath.Substring(0, psvIndex); // psv path            

            psvPath = psvPath.Replace("Top.appModelV8", "Plant").Replace(".Blocks", "").Replace(".Data", "");

            var psvMessager = _container.Resolve<IPSVMessager>();
            var cxsCase = _container.Resolve<CxsCase>();
            if ((null != psvMessager) && (null != cxsCase))
            {
                var path = psvMessager.ShowSelectReferenceStreamDialog(psvPath);
                if (!string.IsNullOrEmpty(path))
                {
                    // The chosen stream's id is combined with its path into the value stored in
                    // REFSTREAMID.
                    var id = cxsCase.BatchGet(path, "id", null) as string; // MMSrID

                    var varName = scenarioPath + ".Input.REFSTREAMID";
                    var value = PSVScenarioControlViewModel.GetFullPathWithID(path, varName, id);

                    cxsCase.BatchSet(varName, "value", null, value);
                    // True only when the user picked a stream. A cancelled dialog returns false,
                    // so the caller keeps the scenario listed.
                    return true;
                }
            }
            return false;
        }
    }
}
