/*
 * Keeps the document's views and stored data in step with object renames and deletes, answers
 * reads and writes of local unit values, and collects equipment cost rows for selected blocks. A
 * rename updates custom form nodes, saved workspace layouts, flowsheet section listeners, stream
 * line styles and open hierarchy flowsheet screens, in that order. Rename and delete handling is
 * skipped while IsFlowsheetMoveSelection is true. For costing, FlatSelectedBlockList must first
 * fill arrayOfPartialFlowsheetBlocksToCost. GetADSCostInfoforSelectedBlocks then rebuilds
 * _costdataitems and the CostUnits, WeightUnits and UtilityCostUnits fields from the active
 * document's top record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Aosapfs;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using BelneLia.Adb.Acs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;
using BelneLia.LanroVex.Happ;
using System.Reflection;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Reads or writes one value in the root application tree for a local units event. The
        /// event's node path is mapped onto the tree by swapping the "Top.appModelV8" prefix for
        /// "Data" and walking one element per dot segment. For example,
        /// "Top.appModelV8.Blocks.B1.X" walks Data, Blocks, B1, X. Application must be an
        /// ApwnApplication, because its container is used without a null check. Nothing happens
        /// when the root object is not an IHapp or has no tree.
        /// </summary>
        private void OnLocalUnitsChanged(
            BelneLia.LanroVex.MMControls.CompositeEvents.LocalUnintsChangedEventArgs eventArgs)
        {
            BelneLia.LanroVex.Happ.IHapp app = (this.Application as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication).UnityContainer.Resolve<object>("RootApplicationObject") as BelneLia.LanroVex.Happ.IHapp;
            BelneLia.LanroVex.Happ.IHNode hNode = null;
            if (app != null)
                hNode = app.Tree;
            if (hNode != null)
            {
                // Every segment must name an existing element, because each lookup result is used
                // directly as the parent of the next one.
                string[] path = eventArgs.NodePath.Replace("Top.appModelV8", "Data").Split('.');
                for (int i = 0; i < path.Length; i++)
                {
                    hNode = hNode.Elements[path[i]];
                }
                // IsSet selects the direction: the event's value is written into the node, or the
                // node's current value is copied back into the event as a string.
                if (eventArgs.IsSet)
                {
                    hNode.set_Value(Type.Missing, eventArgs.Value);
                }
                else
                {
                    eventArgs.Value = (string)hNode.get_Value(Type.Missing);
                }
            }
        }
        /// <summary>
        /// Looks in the active window for an open flowsheet screen whose string subject equals
        /// sFullName. Only screens in the Simulation or PSVPlus navigation groups that were made by
        /// the flowsheet screen factory can match. Returns null when the active window is not a
        /// ValvoTecWindow or when no screen matches.
        /// </summary>
        private BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl FindFlowsheetControl(string sFullName)
        {
            BelneLia.Visualisation.CommonShell.IShellApplication shellApplication = this.Application as BelneLia.Visualisation.CommonShell.IShellApplication;

            ValvoTec.ValvoTecWindow swvActive = shellApplication.ActiveWindow as ValvoTec.ValvoTecWindow;
            if (swvActive == null)
                return null;

            return swvActive.FindScreen(
                x =>
                {
                    if (!(x.ScreenSubject is StringScreenSubject))
                        return false;

                    if (x.ScreenSubject.NavigationGroupKey == BelneLia.LanroVex.Infrastructure.NavigationGroupKeys.SimulationGroup ||
                        x.ScreenSubject.NavigationGroupKey == BelneLia.LanroVex.Infrastructure.NavigationGroupKeys.PSVPlusGroup)
                    {
                        if (x.ScreenFactoryKey == ValvoTec.Infrastructure.ScreenFactoryKeys.FlowsheetScreenFactory)
                        {
                            if ((x.ScreenSubject as StringScreenSubject).subject == sFullName)
                                return true;
                        }
                    }

                    return false;
                }
            ) as ApwnFlowsheetControl;
        }
        private void OnHierarchyBlockRenameEvent(HierarchyBlockRenameEventArgs args)
        {
            OnRenameHierarchy(args.OldFlowsheetSubject, args.NewFlowsheetSubject);
        }

        /// <summary>
        /// Retargets an open flowsheet screen from the old hierarchy name to the new one. It also
        /// makes the new name the document's current flowsheet path, so later lookups by name find
        /// the renamed screen. Nothing changes when no screen is open for the old name.
        /// </summary>
        private void OnRenameHierarchy(string strOldFullName, string strNewFullName)
        {
            ApwnFlowsheetControl fsToRename = FindFlowsheetControl(strOldFullName);
            if (fsToRename != null)
            {
                //change the name of the flowsheetscreencontrol
                if (fsToRename.ScreenSubject is Infrastructure.StringScreenSubject)
                {
                    (fsToRename.ScreenSubject as StringScreenSubject).subject = strNewFullName;
                    this.CurrentFlowsheetPath = strNewFullName;                    
                }
            }
        }
        /// <summary>
        /// Gets or sets the IsFlowsheetMoveSelection of <see cref="bool">bool</see>.
        /// </summary>
        public bool IsFlowsheetMoveSelection
        {
            get
            {
                return isflowsheetmoveselection;
            }
            set
            {
                isflowsheetmoveselection=value;
                SmgeHelper.SMSetIsFlowsheetMoveSelection(value);

            }
        }

        /// <summary>
        /// Runs the rename follow-up steps in a fixed order. First the custom form nodes and saved
        /// layouts are updated, then section and stream specific work is done on the new name.
        /// Last, any open hierarchy flowsheet screen is retargeted when the renamed object was
        /// shown through a form whose path key is a hierarchy node path.
        /// </summary>
        private void OnObjectRenameEvent(ObjectRenameEventArgs args)
        {
            if (args == null)
                return;
            if (!IsFlowsheetMoveSelection)
            {
                CustomFormNodeRename(args);
                FixSavedLayoutsForObjectRenamed(args);
                // A new name containing "Flowsheet.Section." or "Streams." triggers the matching
                // handler. A name containing both triggers both handlers.
                if (!string.IsNullOrEmpty(args.NewName) && args.NewName.Contains(@"Flowsheet.Section."))
                {
                    DealWithRenameFlowsheetSection(args.OldName,args.NewName);
                }
                if (!string.IsNullOrEmpty(args.NewName) && args.NewName.Contains(@"Streams."))
                {
                    DealWithRenameStream(args.OldName, args.NewName);
                }
                if (args.Data != null && args.Data is ApwnFormScreenSubject)
                {
                    ApwnFormScreenSubject apformss = (args.Data as ApwnFormScreenSubject);
                    if (apformss.ShowFormArgs != null && IsHierarchyNodePath(apformss.ShowFormArgs.PathKey))
                    {
                        string sOldName = args.OldName;
                        string sNewName = args.NewName;
                        // Rebuilds the dotted hierarchy name that flowsheet screens use as their
                        // subject. For example, "Blocks.H1.Blocks.H2" becomes "H1.Blocks.H2" once
                        // the 7-character prefix is removed, and then "H1.H2" after the inner
                        // ".Blocks." is collapsed.
                        if (sOldName.StartsWith(@"Blocks."))
                        {
                            sOldName = sOldName.Substring(7); //Remove prefix "Blocks."
                        }
                        if (sNewName.StartsWith(@"Blocks."))
                        {
                            sNewName = sNewName.Substring(7);
                        }
                        sOldName = sOldName.Replace(".Blocks.", ".").Replace(".Data.", ".");
                        sNewName = sNewName.Replace(".Blocks.", ".").Replace(".Data.", ".");
                        OnRenameHierarchy(sOldName,sNewName);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes are ignored for the "_bad_path" name, during a flowsheet move selection, and in
        /// Sizeup mode. Otherwise the custom form nodes and column level results are updated for
        /// the deleted object.
        /// </summary>
        private void OnObjectDeleteEvent(ObjectDeleteEventArgs args)
        {
            if (args.Name == "_bad_path") return;
            if (!IsFlowsheetMoveSelection)
            {
                if (this.ActiveMode != ProblemModes.Sizeup)
                {
                    CustomFormNodeDelete(args);
                    UpdateCAColumnLevelResultWhenSectionDeleted(args);
                }
            }

        }


        /// <summary>
        /// Tells subscribers that a flowsheet section changed, identified by the flowsheet subject
        /// taken from the new name. Only the new name is used. Nothing is published when there is
        /// no Unity container.
        /// </summary>
        private void DealWithRenameFlowsheetSection(string strOldName, string strNewName)
        {
            if (this.UnityContainer == null)
                return;

            string strFlowsheetSubject = UtilitiesHelper.RetrieveFlowshetSubjectFromPath(strNewName);
            this.UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetSectionChangedEvent>().Publish(new FlowsheetSectionChangedEventArgs()
                    {
                        FlowsheetSubject = strFlowsheetSubject
                    });
        }

        /// <summary>
        /// Returns "G" for every group name. DealWithRenameStream writes this value into a stream's
        /// LSSOURCE input.
        /// </summary>
        private string GetStreamGroupFlag(string strGroupName)
        {
            string strFlag = string.Empty;
            strFlag = "G";
            return strFlag;
        }

        /// <summary>
        /// After a stream rename, gives the stream the line style of the highest-priority active
        /// stream group that selects it, and marks LSSOURCE with the group flag. The stream must
        /// resolve and have both Input.LINESTYLE and Input.LSSOURCE nodes, otherwise nothing is
        /// written. When no active group selects the stream, both nodes keep their values.
        /// </summary>
        public void DealWithRenameStream(string strOldName, string strNewName)
        {
            if (string.IsNullOrEmpty(strOldName) || string.IsNullOrEmpty(strNewName))
                return;
            if (this.Case == null)
                return;
            CxsNode nodeStream = Case.ResolveNode(UtilitiesHelper.GetStreamObjectFullPath(strNewName));
            if (nodeStream == null)
                return;
            CxsNode nodeLineStyle = nodeStream.ResolveNode("Input.LINESTYLE");
            if (nodeLineStyle == null)
                return;
            CxsNode nodeLSSource = nodeStream.ResolveNode("Input.LSSOURCE");
            if (nodeLSSource == null)
                return;
            
            string strFlowsheetSubject = UtilitiesHelper.RetrieveFlowshetSubjectFromPath(strNewName);
            // Builds the name that group selections are compared against: the last dotted segment
            // of the new name, prefixed with the flowsheet subject when there is one. For example,
            // "Streams.S1" becomes "S1", or "H1.S1" when the subject is "H1". A name with no dot
            // is used as it is.
            string strNewNameTmp = strNewName;
            if (strNewName.Contains("."))
            {
                strNewNameTmp = strNewNameTmp.Substring(strNewNameTmp.LastIndexOf(".") + 1);
                if (!string.IsNullOrEmpty(strFlowsheetSubject))
                {
                    strNewNameTmp = strFlowsheetSubject + "." + strNewNameTmp;
                }
            }
            IStreamGroupPresenter sgp = this.UnityContainer.Resolve<IStreamGroupPresenter>();
            if (sgp == null)
                return;
            IEnumerable<StreamGroupInfo> groups = sgp.GetAllGroupsOrderByPriority();
            if (groups == null)
                return;
            List<StreamGroupInfo> groupListByPriority = groups.ToList();
            List<string> streamsInGroups = sgp.FastQueryAllMaterialStreams().ToList();
            // Maps each active group's name to its selected streams. Active group names must be
            // unique, because Dictionary.Add throws on a duplicate key. Inactive groups are left
            // out, and the loop below never looks them up.
            Dictionary<string, List<string>> groupsStreamsDic = new Dictionary<string, List<string>>();
            for (int i = 0; i < groupListByPriority.Count; i++)
            {
                //for active groups, get group name = selected streams
                if (groupListByPriority[i].Active)
                {
                    groupsStreamsDic.Add(groupListByPriority[i].Name,
                        sgp.GetSelectedStreams(groupListByPriority[i].Name).ToList());
                }
            }
            //Check if the renamed streams is in some groups
            foreach (StreamGroupInfo group in  groupListByPriority)
            {
                if (group.Active)
                {
                   
                    if (groupsStreamsDic[group.Name].Contains(strNewNameTmp))
                    {
                        string strFlag = GetStreamGroupFlag(group.Name);
                        nodeLineStyle.SetAttribute(@"value", group.LineStyle);
                        nodeLSSource.SetAttribute(@"value", strFlag);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Updates every screen saved in the workspace tree under the application's root workspace
        /// folder so that forms showing a renamed object point to its new path.
        /// </summary>
        private void FixSavedLayoutsForObjectRenamed(ObjectRenameEventArgs args)
        {
            ApwnApplication apwnApplication = this.Application as ApwnApplication;
            FixLayoutsForObjectRenamed(EnumerateFormScreenDatas(apwnApplication.RootWorkspaceFolder), args);
        }

        /// <summary>
        /// Yields lazily and depth first: the screens of the folder's own workspaces come first,
        /// then those of each child folder in turn. Every screen is yielded, and the caller filters
        /// for form screens.
        /// </summary>
        private IEnumerable<WorkspaceScreenData> EnumerateFormScreenDatas(ShellWorkspaceFolder folder)
        {
            foreach (ShellWorkspace workspace in folder.Workspaces)
            {
                foreach (WorkspaceScreenData screenData in workspace.Screens)
                {
                    yield return screenData;
                }
            }
            foreach (ShellWorkspaceFolder child in folder.Folders)
            {
                foreach (WorkspaceScreenData screenData in EnumerateFormScreenDatas(child))
                {
                    yield return screenData;
                }
            }
        }

        private void FixLayoutsForObjectRenamed(IEnumerable<WorkspaceScreenData> screenDatas, ObjectRenameEventArgs args)
        {
            foreach (WorkspaceScreenData screenData in screenDatas)
            {
                FixLayoutsForObjectRenamed(screenData, args);
            }
        }

        /// <summary>
        /// Only form screens with a path key are considered. When the renamed object occurs in the
        /// path and the navigator tree has a node for the new path, the screen gets a fresh subject
        /// from that node. Its saved screen state is cleared together with the old subject. When no
        /// node is found, the screen is left unchanged.
        /// </summary>
        private void FixLayoutsForObjectRenamed(WorkspaceScreenData screenData, ObjectRenameEventArgs args)
        {
            ApwnFormScreenSubject subject = screenData.ScreenSubject as ApwnFormScreenSubject;
            if (subject == null || subject.ShowFormArgs == null || subject.ShowFormArgs.PathKey == null)
                return;

            string path = subject.ShowFormArgs.PathKey;
            string newPath;
            if (!IsTargetPathRenamed(path, args, out newPath))
                return;
            global::LanroVex.Modules.ApwnBrowser.ApwnBrowserNode targetTreeNode = this.FindTargetTreeNode(newPath);
            if (targetTreeNode == null)
                return;

            screenData.ScreenSubject = targetTreeNode.CreateScreenSubject();
            screenData.ScreenState = null;
        }

        /// <summary>
        /// Searches only the navigator group currently selected in the active window, and only when
        /// that group is a TreeNavigatorView with an ApwnNavigatorViewModel. In every other case it
        /// returns null.
        /// </summary>
        private global::LanroVex.Modules.ApwnBrowser.ApwnBrowserNode FindTargetTreeNode(string dataPath)
        {
            ApwnApplication apwnApplication = this.Application as ApwnApplication;
            ValvoTec.ValvoTecWindow swvActive = apwnApplication.ActiveWindow as ValvoTec.ValvoTecWindow;
            if (swvActive != null)
            {
                TreeNavigatorView activeTreeNavigatorView = swvActive.NavigatorBar.SelectedGroup as TreeNavigatorView;
                if (activeTreeNavigatorView != null)
                {
                    global::LanroVex.Modules.ApwnBrowser.ApwnNavigatorViewModel activeTreeNavigatorViewModel = activeTreeNavigatorView.ViewModel as global::LanroVex.Modules.ApwnBrowser.ApwnNavigatorViewModel;
                    if (activeTreeNavigatorViewModel != null)
                    {
                        return activeTreeNavigatorViewModel.FindNodeByResolvedDataPath(dataPath);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reports whether the old name occurs as a whole dotted segment of path, and builds the
        /// renamed path. A dot is appended first so that a final segment also matches ".Old.", and
        /// it is removed again from the result.
        /// </summary>
        private static bool IsTargetPathRenamed(string path, ObjectRenameEventArgs args, out string newPath)
        {
            newPath = null;
            path += ".";
            if (path.Contains("." + args.OldName + "."))
            {
                // When the event carries the renamed object's full path, the whole old path is
                // replaced rather than only the name. For example, with Path "Blocks.B2", NewName
                // "B2" and OldName "B1", renamedPath is ".Blocks.B2" and oldPath is ".Blocks.B1".
                // So "Top.Data.Blocks.B1.Input." becomes "Top.Data.Blocks.B2.Input", with the
                // trailing dot removed.
                if (!string.IsNullOrEmpty(args.Path))
                {
                    string renamedPath = args.Path;
                    // A relative path gets a leading dot so that it only matches where a segment
                    // starts in the stored path.
                    if (!renamedPath.StartsWith("Top."))
                        renamedPath = "." + renamedPath;
                    string oldPath = renamedPath.Substring(0, renamedPath.LastIndexOf("." + args.NewName)) + "." + args.OldName;
                    newPath = path.Replace(oldPath, renamedPath);
                    newPath = newPath.Substring(0, newPath.Length - 1);
                    return true;
                }
                else
                {
                    // Without a full path, every ".Old." segment is replaced. For example,
                    // "Top.Data.Blocks.B1.Input" with B1 renamed to B2 gives
                    // "Top.Data.Blocks.B2.Input".
                    newPath = path.Replace("." + args.OldName + ".", "." + args.NewName + ".");
                    newPath = newPath.Substring(0, newPath.Length - 1);
                    return true;
                }
            }
            return false;
        }



        #region ADS related

        /// <summary>
        /// Builds the summary cost row for a block. Unit is the block's full name and Equipment is
        /// "-" until GetADSCostInfoforSelectedBlocks puts a tag there. A missing value counts as 0,
        /// and each number is formatted with "N" in the current culture, so 1234.5 shows as
        /// "1,234.50" under en-US. The unit labels come from the fields set by
        /// GetADSCostInfoforSelectedBlocks.
        /// </summary>
        private EquipmentCostItem GetBlockCostData(AcsBaseRecord rec, string sFullName)
        {
            AcsUoBlock topBlock = new AcsUoBlock(rec.Record);
            if (topBlock == null || topBlock.Record == null)
                return null;

            EquipmentCostItem costItem = new EquipmentCostItem()
            {
                Unit = sFullName,
                ParentUnitOp = null,
                Equipment = "-",
                EquipmentCost = (topBlock.EquipmentCost.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture),
                InstalledCost = (topBlock.InstalledCost.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture),
                InstallWeight = (topBlock.InstalledWeight.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture),
                Weight = (topBlock.Weight.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture),
                OperatingCost = (topBlock.UtilityCost.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture),
                CostUnits = CostUnits,
                WeightUnits = WeightUnits,
                UtilityCostUnits = UtilityCostUnits
            };
            return costItem;
        }

        /// <summary>
        /// Counts the economics equipment blocks under a block: those in its own "Economics"
        /// subflowsheet plus, for APRadFrac and APPetroFrac, those in each inner block's
        /// "Economics" subflowsheet. For example, a column whose two inner blocks hold 1 and 2
        /// economics blocks and whose own Economics holds 1 gives 4. It returns 0 when the block
        /// has no subflowsheets.
        /// </summary>
        public int NumberofEconomicChildren(AcsBlock acsBlock)
        {
            int nNumberofSubBlocks = 0;

            if (acsBlock.SubFlowsheets == null)
                return nNumberofSubBlocks;

            string sBlockType = acsBlock.ObjectType();
            if (sBlockType.ToString() == "APRadFrac" || sBlockType.ToString() == "APPetroFrac")
            {
                AcsFlowsheet simulationFormula = acsBlock.SubFlowsheets.ValueAt("Simulation");
                if (simulationFormula != null && simulationFormula.Record != null)
                {
                    int nNumberofSubBlocksInsideRadFrac = simulationFormula.Blocks.Length;
                    if (nNumberofSubBlocksInsideRadFrac != 0)
                    {
                        for (int i = 0; i < nNumberofSubBlocksInsideRadFrac; i++)
                        {
                            AcsBlock childRadFracBlock = simulationFormula.Blocks.ValueAtLocation(i);
                            if (childRadFracBlock != null)
                            {
                                // Each inner block of the Simulation subflowsheet must have a
                                // SubFlowsheets collection, because it is used without a null
                                // check.
                                AcsFlowsheet economicFormula = childRadFracBlock.SubFlowsheets.ValueAt("Economics");
                                if (economicFormula != null && economicFormula.Record != null)
                                    nNumberofSubBlocks = nNumberofSubBlocks + (int)economicFormula.Blocks.Length;
                            }
                        }
                    }
                }
            }
            AcsFlowsheet topEconomicFormula = acsBlock.SubFlowsheets.ValueAt("Economics");
            if (topEconomicFormula == null || topEconomicFormula.Record == null)
                return (nNumberofSubBlocks);
            
            nNumberofSubBlocks = nNumberofSubBlocks + (int)topEconomicFormula.Blocks.Length; 

            return nNumberofSubBlocks;
        }

        /// <summary>
        /// Returns the user tag of the first block in the block's own Economics subflowsheet, and
        /// passes back that equipment's sizing and evaluation errors through the ref parameters.
        /// The ref parameters are left unchanged when the method returns null early. Equipment
        /// belonging only to the inner blocks of a column is not looked at.
        /// </summary>
        public string GetNameOfFirstEquipmentChild(AcsBlock acsBlock, ref string sSizingError, ref string sEvaluationError)
        {
            string sTag = null;            
            if (acsBlock.SubFlowsheets == null)
                return null;

            AcsFlowsheet topEconomicFormula = acsBlock.SubFlowsheets.ValueAt("Economics");
            if (topEconomicFormula == null || topEconomicFormula.Record == null)
                return null;
            int topNumberOfEconBlocks = topEconomicFormula.Blocks.Length;
            if (topNumberOfEconBlocks == 0)
                return null;

            AcsBlock block = topEconomicFormula.Blocks.ValueAtLocation(0);
            if (block == null) return null;
            AcsProjectEquipment equip = new AcsProjectEquipment(block.Record);
            sTag = equip.UserTag;
            sSizingError = equip.SizingErrors;
            sEvaluationError = equip.EvaluationErrors;
            //Parentname.tag changes
            if (!string.IsNullOrEmpty(sTag))
            {
                string strTag = sTag;
                int startIndex = strTag.IndexOf(acsBlock.ID + "-");
                int length = acsBlock.ID .Length;
                if (startIndex != -1)
                    sTag = strTag.Substring(startIndex + length + 1);
            }
            return sTag;
        }

        /// <summary>
        /// Appends one cost row to _costdataitems for each economics equipment block under the
        /// block. The rows from its own Economics subflowsheet come first, then, for APRadFrac and
        /// APPetroFrac, the rows from each inner block's Economics subflowsheet. Every row has Unit
        /// "-" and ParentUnitOp set to sParentFullName, so it appears under the parent's summary
        /// row.
        /// </summary>
        public void LoopEconomicSubObjects(AcsBlock acsBlock, string sParentFullName)
        {
            if (acsBlock.SubFlowsheets == null)
                return;

            AcsFlowsheet topEconomicFormula = acsBlock.SubFlowsheets.ValueAt("Economics");
            if (topEconomicFormula == null || topEconomicFormula.Record == null)
                return;
            int topNumberOfEconBlocks = topEconomicFormula.Blocks.Length;

            for (int i = 0; i < topNumberOfEconBlocks; i++)
            {
                AcsBlock block = topEconomicFormula.Blocks.ValueAtLocation(i);
                if (block != null)
                {
                    AcsProjectEquipment equip = new AcsProjectEquipment(block.Record);

                    EquipmentCostItem costItem = new EquipmentCostItem();
                    costItem.Unit = "-";
                    costItem.ParentUnitOp = sParentFullName;
                    costItem.Equipment = equip.UserTag;
                    if (!string.IsNullOrEmpty(costItem.Equipment))
                    {
                        string strTag = costItem.Equipment;
                        int length = acsBlock.ID.Length; 
                        int startIndex = strTag.IndexOf(acsBlock.ID + "-");
                        // When "<ID>-" is not found, the spaced form "<ID> - " is tried. Adding 2
                        // here and 1 in the Substring skips the ID and all 3 separator characters.
                        // For example, "C1 - TRAY" with ID "C1" gives length 4 and Substring(5),
                        // which is "TRAY".
                        if (startIndex == -1)
                        {
                            startIndex = strTag.IndexOf(acsBlock.ID + " - ");
                            length = length + 2; //add three because of the length of ' - '
                        }                                           
                        if (startIndex != -1)
                            costItem.Equipment = strTag.Substring(startIndex + length + 1);
                    }
                    costItem.EquipmentCost = (equip.EquipmentCost.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture);
                    costItem.InstalledCost = (equip.InstalledCost.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture);
                    costItem.InstallWeight = (equip.InstalledWeight.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture);
                    costItem.Weight = (equip.Weight.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture);
                    costItem.OperatingCost = (equip.UtilityCost.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture);
                    costItem.CostUnits = CostUnits;
                    costItem.WeightUnits = WeightUnits;
                    costItem.SizingError = equip.SizingErrors;
                    costItem.EvaluationError = equip.EvaluationErrors;
                    _costdataitems.Add(costItem);
                }
            }

            string sBlockType = acsBlock.ObjectType();
            if (sBlockType.ToString() == "APRadFrac" || sBlockType.ToString() == "APPetroFrac")
            {
                AcsFlowsheet simulationFormula = acsBlock.SubFlowsheets.ValueAt("Simulation");
                if (simulationFormula != null && simulationFormula.Record != null)
                {
                    int nNumberofSubBlocksInsideRadFrac = simulationFormula.Blocks.Length;
                    if (nNumberofSubBlocksInsideRadFrac != 0)
                    {                      
                        for (int i = 0; i < nNumberofSubBlocksInsideRadFrac; i++)
                        {
                            AcsBlock childRadFracBlock = simulationFormula.Blocks.ValueAtLocation(i);
                            if (childRadFracBlock != null)
                            {
                                AcsFlowsheet economicFormula = childRadFracBlock.SubFlowsheets.ValueAt("Economics");
                                if (economicFormula != null && economicFormula.Record != null)
                                {
                                    int nNumberOfEconomicCostBlocksinRadFracSubBlocks = economicFormula.Blocks.Length;
                                    if (nNumberOfEconomicCostBlocksinRadFracSubBlocks > 0)
                                    {
                                        for (int j = 0; j < nNumberOfEconomicCostBlocksinRadFracSubBlocks; j++)
                                        {
                                            AcsBlock block = economicFormula.Blocks.ValueAtLocation(j);
                                            if (block != null)
                                            {
                                                AcsProjectEquipment equip = new AcsProjectEquipment(block.Record);

                                                EquipmentCostItem costItem = new EquipmentCostItem();
                                                costItem.Unit = "-";
                                                costItem.ParentUnitOp = sParentFullName;
                                                costItem.Equipment = equip.UserTag;
                                                if (!string.IsNullOrEmpty(costItem.Equipment))
                                                {
                                                    // Tags of inner-block equipment are trimmed with the
                                                    // outer block's ID, not the inner block's ID.
                                                    string strTag = costItem.Equipment;
                                                    int length = acsBlock.ID.Length;
                                                    int startIndex = strTag.IndexOf(acsBlock.ID + "-");
                                                    if (startIndex == -1)
                                                    {
                                                        startIndex = strTag.IndexOf(acsBlock.ID + " - ");
                                                        length = length + 2; //add three because of the length of ' - '
                                                    }       
                                                    if (startIndex != -1)
                                                        costItem.Equipment = strTag.Substring(startIndex + length + 1);
                                                }
                                                costItem.EquipmentCost = (equip.EquipmentCost.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture);
                                                costItem.InstalledCost = (equip.InstalledCost.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture);
                                                costItem.InstallWeight = (equip.InstalledWeight.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture);
                                                costItem.Weight = (equip.Weight.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture);
                                                costItem.OperatingCost = (equip.UtilityCost.GetValueOrDefault(0.0)).ToString("N", CultureInfo.CurrentCulture);
                                                costItem.CostUnits = CostUnits;
                                                costItem.WeightUnits = WeightUnits;
                                                costItem.SizingError = equip.SizingErrors;
                                                costItem.EvaluationError = equip.EvaluationErrors;
                                                _costdataitems.Add(costItem);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the cost rows for the block IDs that FlatSelectedBlockList stored, and does
        /// nothing when none have been stored. The unit labels are read from the active document's
        /// top record before any row is built, because every row copies them. IDs that do not
        /// resolve to a block are skipped.
        /// </summary>
        public void GetADSCostInfoforSelectedBlocks()
        {
            if (arrayOfPartialFlowsheetBlocksToCost == null)
                return;
            AcsTopRecord topRec = new AcsTopRecord(MmgSor.GetActiveDocAdbTop());
            AcsFlowsheet acsFlowsheet = topRec.Flowsheet;
            _costdataitems.Clear();
            CostUnits = topRec.EEProjectCurrency;
            WeightUnits= topRec.EEWeightUnits;
            UtilityCostUnits= topRec.EEUtilityCostUnit;

            foreach (var sBlockID in arrayOfPartialFlowsheetBlocksToCost)
            {
                AcsBlock acsBlock = acsFlowsheet.SimulationBlockFromPath(sBlockID);
                if (acsBlock != null && acsBlock.Record != null)
                {
                    EquipmentCostItem topCostItem = GetBlockCostData(acsBlock, sBlockID); 
                    if (topCostItem != null)
                    {
                        int numberofEconomicChildren = NumberofEconomicChildren(acsBlock);
                        // A block with exactly one economics child is shown as one row: the
                        // child's tag and errors are merged into the summary row when the tag is
                        // non-empty. If that single child belongs to an inner column block, no tag
                        // is found and the row keeps "-". With zero or several children, the
                        // summary row is added followed by one row for each piece of equipment.
                        if (numberofEconomicChildren == 1)
                        {
                            string sSizingError = string.Empty;
                            string sEvaluationError = string.Empty;
                            string sTag = GetNameOfFirstEquipmentChild(acsBlock, ref sSizingError, ref sEvaluationError);
                            if (!string.IsNullOrEmpty(sTag))
                            {
                                topCostItem.Equipment = sTag;
                                topCostItem.SizingError = sSizingError;
                                topCostItem.EvaluationError = sEvaluationError;
                            }
                            _costdataitems.Add(topCostItem);
                        }
                        else
                        {
                            _costdataitems.Add(topCostItem);
                            LoopEconomicSubObjects(acsBlock, sBlockID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the root model of the active document screen when that screen is a flowsheet
        /// control, otherwise null. The active window must be a ValvoTecWindow, because it is used
        /// without a null check.
        /// </summary>
        private IAModel GetCurrentFlowsheet()
        {
            ApwnApplication apwnApplication = this.Application as ApwnApplication;
            ValvoTec.ValvoTecWindow swvActive = apwnApplication.ActiveWindow as ValvoTec.ValvoTecWindow;
            BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl activeScreen = swvActive.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl;
            if (activeScreen != null)
            {
                return activeScreen.GetRootModel();
            }
            return null;
        }
        /// <summary>
        /// Turns the selected block IDs into the list of fully qualified block IDs to cost. Blocks
        /// with a Simulation subflowsheet are replaced by the blocks inside them, except APRadFrac,
        /// APPetroFrac and "Column" blocks, which are kept whole. For example, selecting "H1"
        /// (containing B1 and B2) and "B3" gives "H1.B1", "H1.B2", "B3". IDs that do not resolve
        /// are dropped. When nothing remains, the earlier list is left in place.
        /// </summary>
        private void FlatSelectedBlockList(List<string> lstSelectedBlocks)
        {
            if (lstSelectedBlocks == null)
                return;
            AcsFlowsheet acsFlowsheet = new AcsTopRecord(MmgSor.GetActiveDocAdbTop()).Flowsheet;
            List<string> arrayofFullyQualifiedIds = new List<string>();
            foreach (var sBlockID in lstSelectedBlocks)
            {
                AcsBlock acsBlock = acsFlowsheet.SimulationBlockFromPath(sBlockID);
                if (acsBlock == null || acsBlock.Record == null)
                    continue; 
                // xyz holds the Simulation subflowsheet lookup result, and -1 is treated as having
                // no Simulation subflowsheet.
                int xyz = acsBlock.SubFlowsheets == null ? -1 : acsBlock.SubFlowsheets.FindID("Simulation");
                string typeofBlock = acsBlock.ObjectType();
                bool bIsDumeyBlock = false;
                if (typeofBlock.ToString() == "APRadFrac" || typeofBlock.ToString() == "APPetroFrac")
                    bIsDumeyBlock = true;

                if (!bIsDumeyBlock && xyz != -1 && string.Compare(acsBlock.ObjectType(), "Column") != 0)
                {
                    AcsFlowsheet simulationFormula = acsBlock.SubFlowsheets.ValueAt("Simulation");
                    if (simulationFormula != null && simulationFormula.Record != null)
                    {
                        BuildFlatListForHierarchy(simulationFormula, sBlockID, arrayofFullyQualifiedIds);
                    }
                }
                else
                {
                    arrayofFullyQualifiedIds.Add(sBlockID);
                }

            }
            if (arrayofFullyQualifiedIds.Count != 0)
            {
                this.arrayOfPartialFlowsheetBlocksToCost = arrayofFullyQualifiedIds.ToArray();
            }
        }

    
        /// <summary>
        /// Adds "parent.ID" for each block in the flowsheet and recurses only into blocks of type
        /// "Hierarchy" that have a Simulation subflowsheet, extending the prefix at each level. For
        /// example, H1 containing H2 containing B5 yields "H1.H2.B5". A null flowsheet or block
        /// list adds nothing.
        /// </summary>
        private void BuildFlatListForHierarchy(AcsBaseRecord rec, string parent, List<string> arrayofFullyQualifiedIds)
        {
            AcsFlowsheet flowsheet = rec as AcsFlowsheet;
            if (null == flowsheet || null == flowsheet.Blocks)
            {
                return;
            }

            int nNumberofBlocks = flowsheet.Blocks.Length;
            for (int index = 0; index < nNumberofBlocks; ++index)
            {
                AcsBlock block = flowsheet.Blocks.ValueAtLocation(index);
                if (null == block || block.Record == null)
                {
                    continue;
                }

                int hasSimulation = block.SubFlowsheets == null ? -1 : block.SubFlowsheets.FindID("Simulation");
                if (hasSimulation != -1 && string.Compare(block.ObjectType(), "Hierarchy") == 0 && string.Compare(block.ObjectType(), "Column") != 0)
                {
                    AcsFlowsheet simulationFormula = block.SubFlowsheets.ValueAt("Simulation");
                    // A Hierarchy block whose Simulation subflowsheet has no record adds no ID at
                    // all.
                    if (simulationFormula != null && simulationFormula.Record != null)
                    {                       
                        BuildFlatListForHierarchy(simulationFormula, parent + "." + block.ID, arrayofFullyQualifiedIds);
                    }                                      
                }
				else
                {
                    arrayofFullyQualifiedIds.Add(parent + "." + block.ID);
                }
            }
        }
        #endregion

    }
}
