/*
 * Builds and parses the delimited settings strings used by profile and column-stage plots, and
 * routes the plot commands (display plot, set dependent, independent or parametric variable) to
 * the focused element or to an ad hoc plot screen. Command handlers share the rescurse flag, so a
 * command they re-raise on the focused element cannot re-enter the same handlers. CreateScreen is
 * the factory for this host: it can refuse a screen restored from a saved layout, swap some form
 * prog IDs for replacement forms, and then resolve and initialise the host. The optimizer result
 * helpers map an optimization result form to its convergence block path by reading case attributes
 * through BatchGet. They then rewrite the form arguments and can swap the form content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.LanroVex.Modules.ApwnApplication;
using ValvoTec.Infrastructure;
using BelneLia.LanroVex.MMForms.CustomForms;
using BelneLia.LanroVex.Localization;
using BelneLia.AspenCxs;
using BelneLia.Visualisation.CommonShell;
using System.Windows.Threading;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.MMForms.GridForms;
using System.Windows.Media.Animation;
using BelneLia.Engineering.GridControls;
using BelneLia.Engineering.GridControls.Internal;
using System.Reflection.Emit;
using BelneLia.LanroVex.UnmanagedWrapper;
namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// This class handles 3 types of content at top level
    /// 1) tab pages
    /// 2) PFS forms. PFS forms are embedded into .NET forms.
    /// 3) WPF forms
    /// 
    /// </summary>
    public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable
    {
        //for profile specification add column stage plot 
        public string CreateProfStagePlotFactorySettings(string sProfileType, string sNStagePath, string sBlockPath, ref List<string> sVarPathsList, ref List<string> sYAxisNamesList, string sNStageBOp = "")
        {
            // The result is built by filling single-character placeholders in an XML template: !
            // type, # NStagePath, ? NStageBOp, $ BlockPath, % VarPaths, & YAxisNames. Each Replace
            // works on the whole string, so a value filled in early must not contain a placeholder
            // character that a later step replaces.
            string sConfigData = "";

            // The template with an NStageBOp element is chosen only when a non-empty sNStageBOp
            // comes with the type "StageBOp". A non-empty sNStageBOp with any other type falls
            // back to the shorter template and is dropped.
            if (!string.IsNullOrEmpty(sNStageBOp) && sProfileType == "StageBOp")
            {
                sConfigData = "<Scpc Mode=\"ProfilePlot\">\r\n\t                    <OtherSettings>\r\n                            <Type>!</Type>\r\n                            <NStagePath>#</NStagePath>\r\n                            <NStageBOp>?</NStageBOp>\r\n                            <BlockPath>$</BlockPath>\r\n                            <VarPaths>%</VarPaths>\r\n                            <YAxisNames>&</YAxisNames>\r\n\t                    </OtherSettings>\r\n                    </Scpc>";
            }
            else
            {
                sConfigData = "<Scpc Mode=\"ProfilePlot\">\r\n\t                    <OtherSettings>\r\n                            <Type>!</Type>\r\n                            <NStagePath>#</NStagePath>\r\n                            <BlockPath>$</BlockPath>\r\n                            <VarPaths>%</VarPaths>\r\n                            <YAxisNames>&</YAxisNames>\r\n\t                    </OtherSettings>\r\n                    </Scpc>";

            }

            //replace type
            sConfigData = sConfigData.Replace("!", sProfileType);

            // replace nstagePath
            sConfigData = sConfigData.Replace("#", sNStagePath);
            // Same condition as the template choice, so '?' is only replaced when the template
            // actually contains it.
            if (!string.IsNullOrEmpty(sNStageBOp) && sProfileType == "StageBOp")
            {
                //replace nstageBop
                sConfigData = sConfigData.Replace("?", sNStageBOp);
            }

            // replace blockpath
            sConfigData = sConfigData.Replace("$", sBlockPath);

            // decode sVarPathsList and sYAxisNamesList
            int numable = sVarPathsList.Count;
            int numAxisName = sYAxisNamesList.Count;
            // Each variable path needs a matching Y axis name; a count mismatch returns null
            // rather than a partial configuration. Both lists are only read, although they are
            // passed by ref.
            if (numable != numAxisName)
            {
                return null;
            }

            // Replace Var Paths
            string sVarPaths = "";
            // Joins the paths with '^', e.g. ["p1", "p2", "p3"] gives "p1^p2^p3"; an empty list
            // leaves the VarPaths element empty.
            for (int i = 0; i < numable; i++)
            {
                if (i == 0)
                {
                    sVarPaths += sVarPathsList[i];
                }
                else
                {
                    sVarPaths = sVarPaths + "^" + sVarPathsList[i];
                }
            }
            sConfigData = sConfigData.Replace("%", sVarPaths);

            // Replace Y Axis NAmes
            string sNames = "";
            // Same '^' join for the axis names, so the n-th name lines up with the n-th path.
            for (int i = 0; i < numAxisName; i++)
            {
                if (i == 0)
                {
                    sNames += sYAxisNamesList[i];
                }
                else
                {
                    sNames = sNames + "^" + sYAxisNamesList[i];
                }
            }
            sConfigData = sConfigData.Replace("&", sNames);

            return sConfigData;
        }

        /// <summary>
        /// Parses a flat settings string of entries separated by '!', where each entry holds a key
        /// and values separated by '$'. For example, "Type:$Bar!VarPaths:$p1$p2!PlotTitle:$T" gives
        /// sType "Bar", sVarPathsList [p1, p2] and sPlotTitle "T". Scalar fields take the first
        /// value, and a later entry with the same key overwrites an earlier one. List fields
        /// collect every value after the key.
        /// </summary>
        public void ControllersStateParser(string sConfigData, ref string sType, ref List<string> sVarPathsList, ref string sPlotTitle, ref List<string> sYAxisNamesList, ref string sBlockPath, ref string sTabTitle,
            ref string XAxisName, ref List<string> XVarPaths, ref List<string> initialXLabels, ref string plotSettings, ref List<string> sYAxisGroupList)
        {
            //clear
            sType = string.Empty;
            // All outputs are reset first, so the caller's lists are emptied even when the string
            // holds no matching entry. plotSettings is the only output reset to null rather than
            // empty, so null means no PlotSettings entry was found.
            sVarPathsList.Clear();
            sPlotTitle = string.Empty;
            sYAxisNamesList.Clear();
            sYAxisGroupList.Clear();
            sBlockPath = string.Empty;
            sTabTitle = string.Empty;
            XAxisName = string.Empty;
            XVarPaths.Clear();
            initialXLabels.Clear();
            plotSettings = null;

            Char delimiter = '!';
            Char listdelimiter = '$';
            String[] sConfigDataArray = sConfigData.Split(delimiter);
            int len2 = sConfigDataArray.Length;
            for (int i = 0; i < len2; i++)
            {
                String[] values = sConfigDataArray[i].Split(listdelimiter);
                int len1 = values.Length;
                // Keys are found by IndexOf anywhere in the entry, not by exact match. An entry
                // with fewer than two parts (no '$') is ignored for every key.
                if (sConfigDataArray[i].IndexOf("Type:") >= 0 && len1 >= 2)
                    sType = values[1].Trim();
                // "XVarPaths:" also contains "VarPaths:", so the extra check keeps X variable
                // paths out of the Y variable list; they are collected separately below.
                if (sConfigDataArray[i].IndexOf("VarPaths:") >= 0 && sConfigDataArray[i].IndexOf("XVarPaths") < 0 && len1 >= 2)
                    for (int j = 1; j < len1; j++)
                        sVarPathsList.Add(values[j].Trim());
                if (sConfigDataArray[i].IndexOf("XVarPaths:") >= 0 && len1 >= 2)
                    for (int j = 1; j < len1; j++)
                        XVarPaths.Add(values[j].Trim());
                if (sConfigDataArray[i].IndexOf("PlotTitle:") >= 0 && len1 >= 2)
                    sPlotTitle = values[1].Trim();
                if (sConfigDataArray[i].IndexOf("XAxisName:") >= 0 && len1 >= 2)
                    XAxisName = values[1].Trim();
                // YAxisNames and YAxisGroup are collected into separate lists, so nothing here
                // ties their counts to the number of variable paths.
                if (sConfigDataArray[i].IndexOf("YAxisNames:") >= 0 && len1 >= 2)
                {
                    for (int j = 1; j < len1; j++)
                        sYAxisNamesList.Add(values[j].Trim());
                }
                if (sConfigDataArray[i].IndexOf("YAxisGroup:") >= 0 && len1 >= 2)
                    for (int j = 1; j < len1; j++)
                        sYAxisGroupList.Add(values[j].Trim());
                if (sConfigDataArray[i].IndexOf("BlockPath:") >= 0 && len1 >= 2)
                    sBlockPath = values[1].Trim();
                if (sConfigDataArray[i].IndexOf("TabTitle:") >= 0 && len1 >= 2)
                    sTabTitle = values[1].Trim();
                if (sConfigDataArray[i].IndexOf("PlotSettings:") >= 0 && len1 >= 2)
                    plotSettings = values[1].Trim();
            }
        }
        /// <summary>
        /// Plots the first ad hoc plot provider in the form container that reports ReadyToPlot.
        /// When none is ready, it offers the ad hoc dialog instead.
        /// </summary>
        private void DisplayPlot_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var adhocPlots = _formContainer.ResolveAll<IAdhocPlot>();

            if (adhocPlots != null)
            {
                // Only the first ready provider is used when several are registered.
                var ap = adhocPlots.FirstOrDefault(p => p.ReadyToPlot);

                if (ap != null)
                {

                    // Title example: header "B1", selected tab "Profiles" and a Plot resource of
                    // "Plot" give "B1 Profiles - Plot". The tab part is added only when the
                    // content is an MMTabTemplate holding an MMTabStrip with a selected page.
                    string sTitle = this.Header;
                    var root = Content as MMTabTemplate;
                    if (root != null)
                    {
                        var tabStrip = root.Content as MMTabStrip;
                        if (tabStrip != null)
                        {
                            var selectedTabPage = tabStrip.Items.FirstOrDefault(item => item.IsSelected);
                            if (selectedTabPage != null)
                            {
                                sTitle = sTitle + " " + selectedTabPage.Header.ToString();
                            }
                        }
                    }

                    sTitle = sTitle + " - " + ApwnResources.Plot;

                    // Each dependent variable list from the provider is wrapped in its own
                    // descriptor collection, keeping one collection per dependent list.
                    PlotVariableDescriptorCollectionCollection depColles = new PlotVariableDescriptorCollectionCollection();

                    if (ap.DependentVariableLists != null)
                    {
                        foreach (var plotLists in ap.DependentVariableLists)
                        {
                            var depCollectionList = new PlotVariableDescriptorCollection(plotLists);
                            depColles.Add(depCollectionList);
                        }
                    }

                    // The plot screen event is published only while the "UseNewPlotScreen" ini key
                    // is not open. With the key open, a ready plot leads to no further action in
                    // this handler.
                    if (!SystemEnvironment.IsMmgIniKeyOpen("UseNewPlotScreen"))
                    {
                        UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(
                            new ShowScreenEventArgs
                            {
                                ScreenFactoryKey = ScreenFactoryKeys.ApwnPlotScreenFactory,
                                InitialLocation = _showPlotAsFloat ? ScreenLocation.Floating : ScreenLocation.Center,
                                ScreenSubject = new ApwnPfsPlotScreenSubject
                                {
                                    Title = sTitle,
                                    PlotID = ap.PlotValue.GetInterpretedLabel(0),
                                    PlotPath = _scurPlotwizardPath,
                                    PlotData = null,
                                    AHPlot = ap,
                                    IndependentVariableList = new PlotVariableDescriptorCollection(ap.IndependentVariableList),
                                    DependentVariableLists = depColles,
                                    ParametricVariableList = new PlotVariableDescriptorCollection(ap.ParametricVariableList),
                                    DependentVariableParent = new DependentVariableParentCollection(ap.DependentVariableParent),
                                    DisplayPlotArgs = new DisplayPlotEventArgs() { Title = sTitle, PlotValue = ap.PlotValue }
                                },
                                CreateNewTab = true
                            });
                    }
                }


                // No provider is ready: the ad hoc dialog is shown, and the ad hoc plot screen
                // opens only if the dialog sets select to true.
                if (ap == null)
                {

                    bool select = false;
                    this.DisplayAdhocDialog(false, ref select);
                    if (select)
                    {
                        ShowAdhocPlotScreen();
                    }
                }
            }
        }
        /// <summary>
        /// Enables Display Plot only when some resolved ad hoc plot is ready. When _formContainer
        /// is null, CanExecute is left untouched and the event is not marked handled.
        /// AddCurveEnable runs in either case.
        /// </summary>
        private void DisplayPlot_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {

            if (_formContainer != null)
            {
                var adhocPlots = _formContainer.ResolveAll<IAdhocPlot>();

                e.CanExecute = ((adhocPlots != null && adhocPlots.FirstOrDefault(p => p.ReadyToPlot) != null));

                e.Handled = true;
            }
            AddCurveEnable();
        }
        /// <summary>
        /// Re-raises the shared SetDependentVariable plot command on the element that has focus
        /// inside this host, so the focused control does the work.
        /// </summary>
        private void SetDependentVariable_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IInputElement ie = FocusManager.GetFocusedElement(this);
            // Skips when nothing is focused or the host itself is focused, which would route the
            // command straight back here. The rescurse flag blocks re-entry while the command
            // travels through the element tree.
            if (ie != null && ie != ((IInputElement)this) && !rescurse)
            {
                rescurse = true;
                BelneLia.LanroVex.MMControls.Plotting.PlotCommands.SetDependentVariable.Execute(null, ie);
                // e may be null, so the handler can also be called directly without routed event
                // arguments.
                if (e != null)
                {
                    e.Handled = true;
                }
                // rescurse is shared by all six variable-command handlers; it must be cleared
                // after each use or every later command would be ignored.
                rescurse = false;
            }
        }

        /// <summary>
        /// Asks the focused element whether it can accept a dependent variable. Unlike the
        /// independent and parametric versions, this one leaves e.Handled false, for the reason
        /// given below.
        /// </summary>
        private void SetDependentVariable_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IInputElement ie = FocusManager.GetFocusedElement(this);
            if (ie != null && ie != ((IInputElement)this) && !rescurse)
            {
                rescurse = true;
                e.CanExecute = BelneLia.LanroVex.MMControls.Plotting.PlotCommands.SetDependentVariable.CanExecute(null, ie);
                //If e.Handled = true here, when "Plot type" dialog is called, focus Translates from the plot-selected object to the "OK" button,
                // so when we lose focus, e.Target is null and variables won't get added to the plot.
                rescurse = false;
            }
        }

        /// <summary>
        /// Same focus forwarding and re-entry guard as the dependent-variable handler, using the
        /// SetIndependentVariable command.
        /// </summary>
        private void SetIndependentVariable_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IInputElement ie = FocusManager.GetFocusedElement(this);
            if (ie != null && ie != ((IInputElement)this) && !rescurse)
            {
                rescurse = true;
                BelneLia.LanroVex.MMControls.Plotting.PlotCommands.SetIndependentVariable.Execute(null, ie);
                if (e != null)
                {
                    e.Handled = true;
                }
                rescurse = false;
            }
        }

        /// <summary>
        /// When the guard passes, the answer comes from the focused element and the event is marked
        /// handled. When it fails, the routed event keeps its default answer and goes on routing.
        /// </summary>
        private void SetIndependentVariable_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IInputElement ie = FocusManager.GetFocusedElement(this);
            if (ie != null && ie != ((IInputElement)this) && !rescurse)
            {
                rescurse = true;
                e.CanExecute = BelneLia.LanroVex.MMControls.Plotting.PlotCommands.SetIndependentVariable.CanExecute(null, ie);
                e.Handled = true;
                rescurse = false;
            }
        }

        /// <summary>
        /// Same forwarding as the other setters. It also records in _bParametricDataSelected that
        /// parametric data was chosen.
        /// </summary>
        private void SetParametricVariable_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IInputElement ie = FocusManager.GetFocusedElement(this);
            if (ie != null && ie != ((IInputElement)this) && !rescurse)
            {
                rescurse = true;
                BelneLia.LanroVex.MMControls.Plotting.PlotCommands.SetParametricVariable.Execute(null, ie);
                // The flag is set after Execute returns. It is set whatever the focused element
                // did with the command.
                _bParametricDataSelected = true;
                if (e != null)
                {
                    e.Handled = true;
                }
                rescurse = false;
            }
        }

        private void SetParametricVariable_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IInputElement ie = FocusManager.GetFocusedElement(this);
            if (ie != null && ie != ((IInputElement)this) && !rescurse)
            {
                rescurse = true;
                e.CanExecute = BelneLia.LanroVex.MMControls.Plotting.PlotCommands.SetParametricVariable.CanExecute(null, ie);
                e.Handled = true;
                rescurse = false;
            }
        }

        /// <summary>
        /// Cuts a path after the block ID that follows its last "Blocks." segment, matched without
        /// regard to case. Returns an empty string when the path has no "Blocks.".
        /// </summary>
        private static string GetLastBlockFullPath(string path)
        {
            // Example: "Top.Data.Blocks.B1.Data.Profiles" gives idx 9, so the block ID starts at
            // idx + 7 = 16.
            int idx = path.LastIndexOf("Blocks.", path.Length - 1, StringComparison.InvariantCultureIgnoreCase);
            if (idx == -1)
            {
                return string.Empty;
            }

            // In the example, the next dot is at 18, so the length is 18 - 9 - 7 = 2 and the ID is
            // "B1". The result is "Top.Data.Blocks.B1".
            int idx2 = path.IndexOf(".", idx + 7);
            int substringLength;
            if (idx2 == -1)
            {
                // No dot after the ID means the ID runs to the end. For "Top.Data.Blocks.B1" the
                // length is (18 - 1) - 9 - 6 = 2, which again gives "B1".
                idx2 = path.Length - 1;
                substringLength = idx2 - idx - 6;
            }
            else
            {
                substringLength = idx2 - idx - 7;
            }

            var blockID = path.Substring(idx + 7, substringLength);
            // Rebuilds the prefix with the literal "Blocks." so the result is spelled the same
            // whatever case the input used.
            return path.Substring(0, idx) + "Blocks." + blockID;

        }

        /// <summary>
        /// Reports whether the path lies under a block whose "type" attribute is RadFrac (any case)
        /// in the active document's case. camode is set when that block's "columnanalyzerflag" is
        /// 1. nodeType is returned whenever the type was read, even for non-RadFrac blocks, because
        /// CreateScreen uses it for header filtering.
        /// </summary>
        private static bool IsRadFracScreeen(IUnityContainer container, string path, out bool camode, out string nodeType)
        {
            camode = false;
            nodeType = null;

            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // A path with no block part returns false, leaving nodeType null and camode false.
            var blockPath = GetLastBlockFullPath(path);
            if (string.IsNullOrEmpty(blockPath))
            {
                return false;
            }
            var app = container.Resolve<IApwnApplication>();
            if (app != null && app.ActiveDocument != null)
            {
                var cxsCase = app.ActiveDocument.Case;
                if (cxsCase != null)
                {
                    nodeType = cxsCase.BatchGet(blockPath, "type") as string;
                    // A missing or non-integer "columnanalyzerflag" counts as 0, so camode stays
                    // false.
                    if (string.Equals(nodeType, "RadFrac", StringComparison.InvariantCultureIgnoreCase))
                    {
                        //Return "true" if it is RadFrac and in CA mode.
                        if ((cxsCase.BatchGet(blockPath, "columnanalyzerflag") as int?).GetValueOrDefault(0) == 1)
                        {
                            camode = true;
                        }

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Factory for this host. It returns null when the subject is not an ApwnFormScreenSubject,
        /// or when a screen restored from a saved layout should not be reopened. Otherwise it may
        /// swap the form prog ID for a replacement form, then resolves a new host from the
        /// container and initialises it.
        /// </summary>
        public static ApwnFormContentHost CreateScreen(
            IUnityContainer container,
            ScreenSubject screenSubject,
            ScreenState screenState)
        {
            // The finally block ends the timing block on every exit, including each early null
            // return.
            try
            {
                TimingDebugger.BeingTimingBlock("ApwnFormContentHost.CreateScreen");
                var apwnFormScreenSubject = screenSubject as ApwnFormScreenSubject;
                if (apwnFormScreenSubject == null)
                {
                    return (ApwnFormContentHost)null;
                }
                bool camode = false;
                // The filters below apply only when restoring a saved layout for a form that has a
                // prog ID; screens opened any other way skip them.
                if (screenState != null && screenState.IsRestoreFromSavedLayout && apwnFormScreenSubject.ShowFormArgs != null && !string.IsNullOrEmpty(apwnFormScreenSubject.ShowFormArgs.FormProgId))
                {
                    // When the form's main node is missing, the document may be in the other
                    // problem mode. The code then tries a mode switch before giving up.
                    if (!IsMainNodeExisting(container, apwnFormScreenSubject.ShowFormArgs.PathKey))
                    {
                        var apwnDocument = container.Resolve<IApwnDocument>() as ApwnDocument;
                        if (apwnDocument != null)
                        {
                            // A mode switch is tried only when the active mode (Simulation or
                            // Properties) differs from the screen's navigation group. In every
                            // other case, a missing node means no screen.
                            if ((apwnDocument.ActiveMode == ProblemModes.Simulation && screenSubject.NavigationGroupKey != NavigationGroupKeys.SimulationGroup) ||
                                (apwnDocument.ActiveMode == ProblemModes.Properties && screenSubject.NavigationGroupKey != NavigationGroupKeys.PropertiesGroup))
                            {
                                // The second argument is true only for the simulation group. The
                                // node is checked again afterwards because the switch may still
                                // not make it available.
                                apwnDocument.PresetMode(
                                        screenSubject.NavigationGroupKey,
                                        screenSubject.NavigationGroupKey == NavigationGroupKeys.SimulationGroup);
                                if (!IsMainNodeExisting(container, apwnFormScreenSubject.ShowFormArgs.PathKey))
                                {
                                    return (ApwnFormContentHost)null;
                                }
                            }
                            else
                            {
                                return (ApwnFormContentHost)null;
                            }
                        }
                        else
                        {
                            return (ApwnFormContentHost)null;
                        }
                    }
                    else       /* Not launching RadFrac Tray Sizing and Tray Rating forms in column analyzer mode */
                    {
                        string nodeType;
                        // The node exists, so RadFrac forms are checked. With the column analyzer
                        // flag on, any path key containing "Tray Sizing" or "Tray Rating" is not
                        // restored.
                        if (IsRadFracScreeen(container, apwnFormScreenSubject.ShowFormArgs.PathKey, out camode, out nodeType))
                        {
                            if (camode)
                            {
                                if (apwnFormScreenSubject.ShowFormArgs.PathKey.Contains("Tray Sizing") ||
                                    apwnFormScreenSubject.ShowFormArgs.PathKey.Contains("Tray Rating"))
                                {
                                    return (ApwnFormContentHost)null;
                                }
                            }
                        }

                        //some forms header may contain RadFrac but nodeType will be "". when it happens,'nodetype' will be replaced with header text,so null adition
                        if (nodeType != null && apwnFormScreenSubject.ShowFormArgs.Header != null)
                        {
                            // Both nodeType and the header are upper-cased before comparing. The
                            // screen is dropped when, at the same index i, nodeType equals
                            // isNow[i] and the header contains was[i].
                            nodeType = nodeType.ToUpper();
                            string header = apwnFormScreenSubject.ShowFormArgs.Header.ToUpper();

                            for (int i = 0; i < isNow.Length; i++)
                            {
                                if (nodeType.Equals(isNow[i]) && header.Contains(was[i]))
                                {
                                    return (ApwnFormContentHost)null;
                                }
                            }
                        }
                    }
                }

                //launching replacement forms
                if ((apwnFormScreenSubject != null) && (apwnFormScreenSubject.ShowFormArgs != null) && (apwnFormScreenSubject.ShowFormArgs.FormProgId != null))
                {
                    // This rewrite applies to every screen, not only restored ones: a Stvw2D or
                    // List1D generic form is opened as MMGeneric_List2D.
                    if ((apwnFormScreenSubject.ShowFormArgs.FormProgId.Equals("MMGeneric.MMGeneric_Stvw2D", StringComparison.InvariantCultureIgnoreCase)| 
                        apwnFormScreenSubject.ShowFormArgs.FormProgId.Equals("MMGeneric.MMGeneric_List1D", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        apwnFormScreenSubject.ShowFormArgs.FormProgId = "MMGeneric.MMGeneric_List2D";
                    }
                    else if ((apwnFormScreenSubject.ShowFormArgs.FormProgId.Equals("MMRadfrac.MMRadfrac_RatSep", StringComparison.InvariantCultureIgnoreCase)) &&
                        (MmgSor.GRinqcolumnanalyzerM()) == 1)
                    {
                        apwnFormScreenSubject.ShowFormArgs.FormProgId = "MMRadfrac.MMRadfrac_ColumnInternals_RateBased";
                    }

                }


                // A fresh host is resolved for each call. Any prog ID rewrite above has already
                // been made on the subject's ShowFormArgs before the subject is handed to
                // InitializeScreen.
                ApwnFormContentHost apwnFormContentHost = container.Resolve<ApwnFormContentHost>();

                apwnFormContentHost.InitializeScreen(container, screenSubject, screenState);

                return apwnFormContentHost;

            }
            finally
            {
                TimingDebugger.EndTimingBlock();
            }
        }


        /// <summary>
        /// This method try to call optimizer result form related to convergence by matching result path else return null
        /// </summary>
        /// <param name="IsRename">1 to take the form key from the form arguments, otherwise the screen's form key is used</param>
        private string MatchOptimizerResultForm(int IsRename)
        {
            // Redirects an optimization results form to the result form of its linked convergence
            // block. It returns the resulting path key, or null when the form is not an
            // optimization results form. IsRename selects the form key: 1 means the form
            // arguments' key, any other value means this screen's own FormKey.
            var apwnFormScreenSubject = this.ScreenSubject as ApwnFormScreenSubject;
            var formArgs = apwnFormScreenSubject.ShowFormArgs;
            // Both operands are always evaluated here.
            if (_formContainer != null & formArgs != null)
            {
                string OptForm1 = ApwnResources.BrowserModelAnalysisTools + "." + ApwnResources.BrowserOptimization;
                string OptForm2 = "Model Analysis Tools.Optimization";

                // The form key must contain the optimization folder, either in its localized
                // resource form or in English.
                if (!formArgs.FormKey.Contains(OptForm1) && !formArgs.FormKey.Contains(OptForm2))
                {
                    return null;
                }

                // Only results forms that were given a "main" parameter are handled; all others
                // fall through to null.
                if (formArgs.FormKey.Contains(ApwnResources.BrowserResults) || formArgs.FormKey.Contains("Results"))
                {
                    IDictionary<string, object> parameters = formArgs.Parameters;
                    if (parameters.ContainsKey("main"))
                    {
                        var cxsCase = _formContainer.Resolve<CxsCase>();
                        string resultResultPath = "";
                        string covergenceResultPath = "";
                        string convergenceId = "";
                        string lastStringInFormKey = null;
                        resultResultPath = parameters["main"].ToString();
                        // When "main" already points at a convergence block and the form key
                        // starts with "Blocks", the optimizer result path is rebuilt from the form
                        // key instead.
                        if (resultResultPath.Contains("Convergence.Convergence"))
                        {
                            string[] FormKeys = formArgs.FormKey.Split('.');
                            if (FormKeys[0] == "Blocks")
                            {
                                resultResultPath = "Top.appModelV8.";
                                // Example: key "Blocks.B1.Model Analysis
                                // Tools.Optimization.O-1.Results" gives
                                // "Top.appModelV8.Blocks.B1.Data.Model Analysis
                                // Tools.Optimization.O-1". "Data." is added before "Model Analysis
                                // Tools" and before a nested "Blocks", and the last key segment is
                                // dropped.
                                for (int i = 0; i < FormKeys.Length - 2; i++)
                                {
                                    resultResultPath = resultResultPath + FormKeys[i] + ".";
                                    if (FormKeys[i + 1] == "Model Analysis Tools" || FormKeys[i + 1] == "Blocks")
                                    {
                                        resultResultPath = resultResultPath + "Data.";
                                    }
                                }
                                resultResultPath = resultResultPath + (FormKeys[FormKeys.Length - 2]);
                            }
                        }
                        // Optimizer path case: each "Model Analysis Tools" or "Optimization"
                        // segment becomes "Convergence". The optimizer ID is held back to find its
                        // convergence later. From the example above, this gives
                        // "Top.appModelV8.Blocks.B1.Data.Convergence.Convergence." and the ID
                        // "O-1".
                        if (resultResultPath.Contains("Model Analysis Tools"))
                        {
                            string[] formKeyParts = resultResultPath.Split('.');
                            for (int i = 0; i < formKeyParts.Length - 1; i++)
                            {
                                if (formKeyParts[i] == "Model Analysis Tools" || formKeyParts[i] == "Optimization")
                                {
                                    covergenceResultPath = covergenceResultPath + "Convergence.";
                                }
                                else
                                {
                                    covergenceResultPath = covergenceResultPath + formKeyParts[i] + ".";
                                }
                            }
                            lastStringInFormKey = formKeyParts.LastOrDefault();
                        }
                        else if (resultResultPath.Contains("Convergence.Convergence"))
                        {
                            // Convergence path case: the last segment is taken as the convergence
                            // ID, and the optimizer path is rebuilt by mapping "Convergence" back.
                            int countOfConvergenceAppearanceInPath = 0;
                            string[] formKeyParts = resultResultPath.Split('.');
                            for (int i = 0; i < formKeyParts.Length - 1; i++)
                            {
                                covergenceResultPath = covergenceResultPath + formKeyParts[i] + ".";
                            }
                            convergenceId = formKeyParts.LastOrDefault();
                            resultResultPath = "";
                            countOfConvergenceAppearanceInPath = 0;
                            // The first "Convergence" becomes "Model Analysis Tools." and every
                            // later one becomes "Optimization.", because the counter stops at 1.
                            for (int i = 0; i < formKeyParts.Length - 1; i++)
                            {
                                if (formKeyParts[i] == "Convergence")
                                {
                                    if (countOfConvergenceAppearanceInPath == 0)
                                    {
                                        resultResultPath = resultResultPath + "Model Analysis Tools.";
                                        countOfConvergenceAppearanceInPath++;
                                    }
                                    else if (countOfConvergenceAppearanceInPath == 1)
                                    {
                                        resultResultPath = resultResultPath + "Optimization.";
                                    }
                                }
                                else
                                {
                                    resultResultPath = resultResultPath + formKeyParts[i] + ".";
                                }
                            }
                            if (IsRename != 1)
                            {
                                formKeyParts = FormKey.Split('.');
                            }
                            else
                            {
                                formKeyParts = formArgs.FormKey.Split('.');
                            }
                            // Adds the segment that follows "Optimization" in the chosen form key,
                            // i.e. the optimizer ID. The loop stops one short of the end so i + 1
                            // stays in range.
                            for (int i = 0; i < formKeyParts.Length - 1; i++)
                            {
                                if (formKeyParts[i] == "Optimization")
                                {
                                    resultResultPath = resultResultPath + formKeyParts[i + 1];
                                }
                            }
                        }

                        // "CV-NULL" counts as no convergence, so the linked ID is looked up from
                        // the case.
                        if (String.IsNullOrEmpty(convergenceId) || convergenceId == "CV-NULL")
                        {
                            convergenceId = FindLinkedConvergenceId(cxsCase, resultResultPath, covergenceResultPath, lastStringInFormKey);
                        }
                        // With no linked convergence, the path ends in "CV-NULL" and the BLKSTAT
                        // search is skipped.
                        if (convergenceId == "")
                        {
                            convergenceId = "CV-NULL";
                            covergenceResultPath = covergenceResultPath + convergenceId;
                        }
                        else
                        {
                            covergenceResultPath = covergenceResultPath + convergenceId;                            
                            String blockstat = CxsConverter.ValueToString(cxsCase.BatchGet(covergenceResultPath + ".Output.BLKSTAT", "value"));
                            // Climbs to enclosing convergence folders until a block reports a
                            // BLKSTAT value. Each climb shortens the path by three segments, so
                            // the loop ends once the path has six segments or fewer.
                            while (String.IsNullOrEmpty(blockstat))
                            {
                                if (UpperlevelCovergencePath(ref covergenceResultPath) == 0)
                                {
                                    break;
                                }
                                blockstat = CxsConverter.ValueToString(cxsCase.BatchGet(covergenceResultPath + ".Output.BLKSTAT", "value"));
                            }
                        }

                        // The form already shows the matching convergence path, so nothing is
                        // rewritten.
                        if (formArgs.PathKey == covergenceResultPath)
                        {
                            return formArgs.PathKey;
                        }                        

                        string OptMethPath = resultResultPath + ".Output.OPTMETH";
                        string optimizerMethod = CxsConverter.ValueToString(cxsCase.BatchGet(OptMethPath, "value"));
                        string optimizerProgID = "";

                        // Only SQP, COMPLEX and BOBYQA map to a result form. Any other method
                        // still updates the path and parameters but keeps the current content.
                        if (optimizerMethod == "SQP")
                        {
                            optimizerProgID = "MMSqp.MMSqp_Result";
                        }
                        else if (optimizerMethod == "COMPLEX")
                        {
                            optimizerProgID = "MMComplex.MMComplex_Result";
                        }
                        else if (optimizerMethod == "BOBYQA")
                        {
                            optimizerProgID = "MMBobyqa.MMBobyqa_Result";
                        }
                        // The form arguments are changed in place, so later uses of this screen's
                        // ShowFormArgs see the convergence path and ID.
                        formArgs.PathKey = covergenceResultPath;
                        formArgs.Parameters["main"] = covergenceResultPath;
                        formArgs.Parameters["id"] = convergenceId;
                        // Each form parameter that has a shared parameter of the same name is
                        // copied into it; other names are skipped.
                        var sharedParameters = _formContainer.Resolve<CxvSharedParameters>();
                        foreach (var parameterName in formArgs.Parameters.Keys)
                        {
                            var parameter = sharedParameters.Parameters.Find(parameterName);
                            if (parameter != null)
                            {
                                parameter.Value = formArgs.Parameters[parameterName];
                            }
                        }
                        if (optimizerProgID != "")
                        {
                            formArgs.FormType = _formContainer.Resolve<MMFormsCatalog>().LookupControlType(optimizerProgID);
                            formArgs.FormProgId = optimizerProgID;
                            try
                            {
                                // The content is re-created from the new form type. A failure is
                                // logged and the path key is still returned, so callers treat the
                                // match as made.
                                this.Content = _formContainer.Resolve(apwnFormScreenSubject.ShowFormArgs.FormType) as FrameworkElement;
                            }
                            catch (Exception ex)
                            {
                                ExceptionHelper.Log(ex, UnityContainer, SystemEnvironment.ApplicationName, "ApwnFormContentHost.InitializeFormContent failed to create form", true);
                                TimingDebugger.EndTimingBlock();                                
                                return formArgs.PathKey;
                            }
                        }
                        return formArgs.PathKey;                        
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get the convergence Id associated with the current optimizer.
        /// </summary>
        /// <param name="currentCase">casx which contain the current simulation</param>
        /// <param name="optimizerResultPath">Path of optimizer result</param>
        /// <param name="convergenceResultpath">Path of convergence with help of which we have to get the convergence Id</param>
        /// <param name="optimizerId">optimierzer Id has to be matched with convergence Id</param>
        private string FindLinkedConvergenceId(CxsCase currentCase, string optimizerResultPath, string convergenceResultpath, string optimizerId)
        {

            // The optimizer's own Output.CVBLKID wins. Scanning convergence children is only the
            // fallback when it is empty.
            string convergenceIdPath = optimizerResultPath + ".Output.CVBLKID";
            string convergenceIdStr = CxsConverter.ValueToString(currentCase.BatchGet(convergenceIdPath, "value"));
            if (!string.IsNullOrEmpty(convergenceIdStr))
            {
                return convergenceIdStr;
            }
            // The fallback needs both an optimizer ID and a convergence folder path; without
            // either, the result is empty.
            if (!string.IsNullOrEmpty(optimizerId))
            {
                if (!string.IsNullOrEmpty(convergenceResultpath))
                {
                    // The caller's path ends with a dot; it is trimmed so child_ids is read from
                    // the folder itself.
                    if (convergenceResultpath.EndsWith("."))
                    {
                        convergenceResultpath = convergenceResultpath.Substring(0, convergenceResultpath.Length - 1);
                    }
                    string[] convergenceIdList = CxsConverter.ValueToStringArray(currentCase.BatchGet(convergenceResultpath, "child_ids"));
                    if (convergenceIdList != null)
                    {
                        foreach (var eachId in convergenceIdList)
                        {
                            string linkedOptimizerIdPath = convergenceResultpath + "." + eachId + ".Input.OPTID";
                            string linkedOptimizerId = CxsConverter.ValueToString(currentCase.BatchGet(linkedOptimizerIdPath, "value"));
                            // Returns the first child whose Input.OPTID equals the optimizer ID,
                            // compared with the current culture.
                            if (string.Equals(linkedOptimizerId, optimizerId, StringComparison.CurrentCulture))
                            {
                                return eachId;
                            }
                        }
                    }
                }
            }
            // An empty result tells MatchOptimizerResultForm to use "CV-NULL".
            return string.Empty;
        }

        /// <summary>
        /// Moves a convergence path up one nesting level while keeping its last segment (the ID).
        /// It returns 1 when the path changed and 0 when it had six or fewer segments.
        /// </summary>
        private int UpperlevelCovergencePath(ref string CovergenceResultPath)
        {
            int result = 1;
            string[] unit = CovergenceResultPath.Split('.');
            // Example: "A.B.C.D.E.F.G.CV1" has 8 segments. The first 2 are kept, giving
            // "A.B.Convergence.Convergence.CV1".
            if (unit.Length > 6)
            {
                CovergenceResultPath = "";
                for (int i = 0; i < unit.Length - 6; i++)
                {
                    CovergenceResultPath = CovergenceResultPath + unit[i] + ".";
                }
                CovergenceResultPath = CovergenceResultPath + "Convergence.Convergence." + unit[unit.Length - 1];
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Tells whether a close request matches this optimization result screen. It is true only
        /// when the close key contains the English optimization folder and the convergence path
        /// from MatchOptimizerResultForm equals PathKey.
        /// </summary>
        private bool CloseOptimizerResultForm(string closeForm, string PathKey)
        {
            if (closeForm.Contains("Model Analysis Tools.Optimization"))
            {
                // Passing 0 makes the match use this screen's own FormKey. As in any call to
                // MatchOptimizerResultForm, the form arguments may be rewritten and the content
                // replaced along the way.
                string formkey = MatchOptimizerResultForm(0);
                if (!string.IsNullOrEmpty(formkey))
                {
                    if (formkey == PathKey)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
    }
}
