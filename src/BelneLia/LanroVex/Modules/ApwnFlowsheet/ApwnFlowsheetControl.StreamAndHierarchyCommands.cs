/*
 * Exposes the flowsheet control's stream, hierarchy and drawing-order actions as lazily created
 * DelegateCommands for ribbon binding, and most of them forward to the pfs drawing component by a
 * numeric menu id. Most can-execute checks ask pfs.CheckMenuItem about that id and then also
 * require m_bExecutePfsMission; some add UnFlowsheetLock, the Setup mode or a single-selection
 * test. PFSRibbonRaiseCanExecute re-raises CanExecuteChanged on these commands so the ribbon
 * follows selection and state changes. Hierarchy navigation opens other screens by trimming or
 * extending the dotted FlowsheetSubject path. Move Selection records which blocks already have
 * child blocks, runs the pfs action, reads its results from global strings and publishes
 * aggregator events. The event handlers act only when the event's subject matches this control's
 * FlowsheetSubject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Controls;
using BelneLia.LanroVex.Aosapfs;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using System.Runtime.InteropServices;
using BelneLia.LanroVex.Infrastructure;
using Microsoft.Practices.Composite.Modularity;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using System.Drawing;
using System.Windows;
using BelneLia.LanroVex.Modules.ApwnApplication;
using System.Windows.Input;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Ribbon.Events;
using BelneLia.LanroVex.Modules.ApwnSimulation;
using BelneLia.LanroVex.UnmanagedWrapper;
using ValvoTec;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.WpfSimdll;
using Microsoft.Win32;
using BelneLia.Visualisation.CommonShell;
using BelneLia.LanroVex.AddInContracts;
using ValvoTec.Infrastructure;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using System.Windows.Threading;
using BelneLia.ActivationDashboard;
using BelneLia.CommonShell.Controls.Startup;
using Microsoft.Scripting.Hosting;
using BelneLia.AspenCxs;
using PModes = BelneLia.LanroVex.Infrastructure.ProblemModes;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    public partial class ApwnFlowsheetControl : BelneLia.LanroVex.Infrastructure.ApwnDocumentControl
    {
        #region Event Handlers

        #region Reconnect Destination Command

        /// <summary>
        /// The same id is passed to pfs.CheckMenuItem for enablement and to pfs.InvokeMenuItem for
        /// execution, so both come from the pfs handler registered under this number.
        /// </summary>
        private const int IdPfsFlowsheetStreamReconnectDestination = 56050;
        /// <summary>
        /// The getter builds the command on first access and caches it in the backing field, so
        /// every binding and the cast in PFSRibbonRaiseCanExecute work on the same instance. That
        /// cast depends on the field holding a DelegateCommand&lt;object&gt;.
        /// </summary>
        public ICommand IPfsFlowsheetStreamReconnectDestinationCommand
        {
            get
            {
                if (m_IPfsFlowsheetStreamReconnectDestinationCommand == null)
                {
                    m_IPfsFlowsheetStreamReconnectDestinationCommand = new DelegateCommand<object>(ExecutePfsFlowsheetStreamReconnectDestinationCommand, CanExecutePfsFlowsheetStreamReconnectDestination);
                }
                return m_IPfsFlowsheetStreamReconnectDestinationCommand;
            }
        }

        private void ExecutePfsFlowsheetStreamReconnectDestinationCommand(object parameter)
        {
            // Until a pfs component exists, the command does nothing instead of throwing.
            if (pfs == null) return;

            int idCommand = IdPfsFlowsheetStreamReconnectDestination;
            pfs.InvokeMenuItem(idCommand);
        }

        /// <summary>
        /// Returns true only when pfs reports the item available and m_bExecutePfsMission is set.
        /// For example, CheckMenuItem returning true while the flag is false gives false. pfs
        /// writes an extra status into checkResult, but the decision does not use it.
        /// </summary>
        private bool CanExecutePfsFlowsheetStreamReconnectDestination(object arg)
        {
            if (pfs == null) return false;

            short checkResult = 0;
            int idCommand = IdPfsFlowsheetStreamReconnectDestination;

            bool bOk = false;
            // CheckMenuItem runs before the flag is tested, so pfs is queried on every can-execute
            // pass, including passes where the flag turns the result to false.
            bOk = pfs.CheckMenuItem(idCommand, ref checkResult);
            if (!m_bExecutePfsMission) return false;
            return bOk;
        }

        #endregion

        #region InsertStreamCommand Event

        /// <summary>
        /// Uses the same pattern as reconnect destination: this id is both checked and invoked
        /// through pfs.
        /// </summary>
        private const int IdPfsFlowsheetStreamInsert = 8476;
        public ICommand IPfsFlowsheetStreamInsertCommand
        {
            get
            {
                if (m_IPfsFlowsheetStreamInsertCommand == null)
                {
                    m_IPfsFlowsheetStreamInsertCommand = new DelegateCommand<object>(ExecutePfsFlowsheetStreamInsertCommand, CanExecutePfsFlowsheetStreamInsert);
                }
                return m_IPfsFlowsheetStreamInsertCommand;
            }
        }

        private void ExecutePfsFlowsheetStreamInsertCommand(object parameter)
        {
            if (pfs == null) return;

            int idCommand = IdPfsFlowsheetStreamInsert;
            pfs.InvokeMenuItem(idCommand);
        }

        /// <summary>
        /// The gate matches the other stream commands: pfs availability for the id AND
        /// m_bExecutePfsMission.
        /// </summary>
        private bool CanExecutePfsFlowsheetStreamInsert(object arg)
        {
            if (pfs == null) return false;

            short checkResult = 0;
            int idCommand = IdPfsFlowsheetStreamInsert;

            bool bOk = false;
            bOk = pfs.CheckMenuItem(idCommand, ref checkResult);
            if (!m_bExecutePfsMission) return false;
            return bOk;
        }

        #endregion

        #region MergeStreamCommand Event

        /// <summary>
        /// The region is labelled as a merge command, but the code checks and invokes through the
        /// join id.
        /// </summary>
        private const int IdPfsFlowsheetStreamJoin = 8497;
        public ICommand IPfsFlowsheetStreamJoinCommand
        {
            get
            {
                if (m_IPfsFlowsheetStreamJoinCommand == null)
                {
                    m_IPfsFlowsheetStreamJoinCommand = new DelegateCommand<object>(ExecutePfsFlowsheetStreamJoinCommand, CanExecutePfsFlowsheetStreamJoin);
                }
                return m_IPfsFlowsheetStreamJoinCommand;
            }
        }

        private void ExecutePfsFlowsheetStreamJoinCommand(object parameter)
        {
            if (pfs == null) return;

            int idCommand = IdPfsFlowsheetStreamJoin;
            pfs.InvokeMenuItem(idCommand);
        }

        /// <summary>
        /// The check matches the other stream commands, except that the local holding the id is
        /// named idMenu.
        /// </summary>
        private bool CanExecutePfsFlowsheetStreamJoin(object arg)
        {
            if (pfs == null) return false;

            // Register Check for the Menu Item
            int idMenu = IdPfsFlowsheetStreamJoin;

            bool bOk = false;
            short checkResult = 0;
            bOk = pfs.CheckMenuItem(idMenu, ref checkResult);
            if (!m_bExecutePfsMission) return false;
            return bOk;
        }

        #endregion

        #region PfsFlowsheetFindObjectCommand

        /// <summary>
        /// Find Object does not go through a pfs menu id. It runs ExecuteFindObject and is enabled
        /// whenever pfs exists, with no mission-flag or lock test.
        /// </summary>
        public ICommand IPfsFlowSheetFindObjectCommand
        {
            get
            {
                if (m_IPfsFlowSheetFindObjectCommand == null)
                {
                    m_IPfsFlowSheetFindObjectCommand = new DelegateCommand<object>(ExecutePfsFlowsheetFindObjectCommand, CanPfsFlowsheetFindObjectCommand);
                }
                return m_IPfsFlowSheetFindObjectCommand;
            }
        }

        private void ExecutePfsFlowsheetFindObjectCommand(object parameter)
        {
            // Both this command and the context-menu route in FindObjectMenuItem_Executed end in
            // ExecuteFindObject.
            if (pfs == null) return;

            ExecuteFindObject();
        }

        private bool CanPfsFlowsheetFindObjectCommand(object arg)
        {
            if (pfs == null) return false;

            return true;
        }

        #endregion

        #region AlignStreamCommand Event

        /// <summary>
        /// Alignment reuses the ID_GROUP_ALIGNBLOCKS id rather than its own number, so it runs, and
        /// is enabled by, whatever pfs registers for that id.
        /// </summary>
        private const int IdPfsFlowsheetStreamAlign = ID_GROUP_ALIGNBLOCKS;
        public ICommand IPfsFlowsheetStreamAlignCommand
        {
            get
            {
                if (m_IPfsFlowsheetStreamAlignCommand == null)
                {
                    m_IPfsFlowsheetStreamAlignCommand = new DelegateCommand<object>(ExecutePfsFlowsheetStreamAlignCommand, CanExecutePfsFlowsheetStreamAlign);
                }
                return m_IPfsFlowsheetStreamAlignCommand;
            }
        }

        private void ExecutePfsFlowsheetStreamAlignCommand(object parameter)
        {
            if (pfs == null) return;

            int idCommand = IdPfsFlowsheetStreamAlign;
            pfs.InvokeMenuItem(idCommand);
        }

        /// <summary>
        /// Alignment is enabled only when pfs accepts the shared id and m_bExecutePfsMission is
        /// set.
        /// </summary>
        private bool CanExecutePfsFlowsheetStreamAlign(object arg)
        {
            if (pfs == null) return false;

            short checkResult = 0;
            int idCommand = IdPfsFlowsheetStreamAlign;

            bool bOk = false;
            bOk = pfs.CheckMenuItem(idCommand, ref checkResult);
            if (!m_bExecutePfsMission) return false;
            return bOk;
        }

        #endregion

        #region RerouteCommand

        /// <summary>
        /// Reroute follows the same check-then-invoke pattern as the other stream commands.
        /// </summary>
        private const int IdPfsFlowsheetStreamReroute = 56065;
        public ICommand IPfsFlowsheetStreamRerouteCommand
        {
            get
            {
                if (m_IPfsFlowsheetStreamRerouteCommand == null)
                {
                    m_IPfsFlowsheetStreamRerouteCommand = new DelegateCommand<object>(ExecutePfsFlowsheetStreamRerouteCommand, CanExecutePfsFlowsheetStreamReroute);
                }
                return m_IPfsFlowsheetStreamRerouteCommand;
            }
        }

        private void ExecutePfsFlowsheetStreamRerouteCommand(object parameter)
        {
            if (pfs == null) return;

            int idCommand = IdPfsFlowsheetStreamReroute;
            pfs.InvokeMenuItem(idCommand);
        }

        /// <summary>
        /// The result is true only when pfs accepts the reroute id and m_bExecutePfsMission is set.
        /// </summary>
        private bool CanExecutePfsFlowsheetStreamReroute(object arg)
        {
            if (pfs == null) return false;

            short checkResult = 0;
            int idCommand = IdPfsFlowsheetStreamReroute;

            bool bOk = false;
            bOk = pfs.CheckMenuItem(idCommand, ref checkResult);
            if (!m_bExecutePfsMission) return false;
            return bOk;
        }
        #endregion

        #region ReconnectCommand

        /// <summary>
        /// The id is queried in the can-execute check below, so the button's enabled state still
        /// follows pfs and the mission flag.
        /// </summary>
        private const int IdPfsFlowsheetStreamReconnect = 56049;
        public ICommand IPfsFlowsheetStreamReconnectCommand
        {
            get
            {
                if (m_IPfsFlowsheetStreamReconnectCommand == null)
                {
                    m_IPfsFlowsheetStreamReconnectCommand = new DelegateCommand<object>(ExecutePfsFlowsheetStreamReconnectCommand, CanExecutePfsFlowsheetStreamReconnect);
                }
                return m_IPfsFlowsheetStreamReconnectCommand;
            }
        }

        /// <summary>
        /// This Menu Item is may be ligacy. Because PFS does not register thie ID_FLOWSHEET_STREAMS_RECONNECTSTREAM.
        /// </summary>
        private void ExecutePfsFlowsheetStreamReconnectCommand(object parameter)
        {
        }

        /// <summary>
        /// The gating is the same as for the other stream commands: CheckMenuItem result AND
        /// m_bExecutePfsMission.
        /// </summary>
        private bool CanExecutePfsFlowsheetStreamReconnect(object arg)
        {
            if (pfs == null) return false;

            short checkResult = 0;
            int idCommand = IdPfsFlowsheetStreamReconnect;

            bool bOk = false;
            bOk = pfs.CheckMenuItem(idCommand, ref checkResult);
            if (!m_bExecutePfsMission) return false;
            return bOk;
        }
        #endregion

        /// <summary>
        /// Raising CanExecuteChanged makes each bound ribbon control run its can-execute delegate
        /// again. Call this after the selection, problem mode, lock state or m_bExecutePfsMission
        /// changes, or buttons keep stale enablement. Getters such as
        /// IPfsFlowsheetStreamInsertCommand build their command on first access, so reading them
        /// here also creates any command not yet used.
        /// </summary>
        private void PFSRibbonRaiseCanExecute()
        {
            //RotateCommand
            ((DelegateCommand<object>)PFSRotateCommand).RaiseCanExecuteChanged();
            //FLIPX
            ((DelegateCommand<object>)PFSFLIPXCommand).RaiseCanExecuteChanged();
            //FLIPY
            ((DelegateCommand<object>)PFSFLIPYCommand).RaiseCanExecuteChanged();

            // InsertStream
            ((DelegateCommand<object>)IPfsFlowsheetStreamInsertCommand).RaiseCanExecuteChanged();
            // StreamBreak
            ((DelegateCommand<object>)IPfsFlowsheetStreamBreakCommand).RaiseCanExecuteChanged();

            ((DelegateCommand<object>)IPfsFlowsheetStreamJoinCommand).RaiseCanExecuteChanged();

            ((DelegateCommand<object>)IPfsFlowsheetStreamAlignCommand).RaiseCanExecuteChanged();

            ((DelegateCommand<object>)IPfsFlowsheetStreamReconnectDestinationCommand).RaiseCanExecuteChanged();

            ((DelegateCommand<object>)IPfsFlowsheetStreamReconnectSourceCommand).RaiseCanExecuteChanged();

            ((DelegateCommand<object>)IPfsFlowsheetStreamRerouteCommand).RaiseCanExecuteChanged();

            ((DelegateCommand<object>)IPfsFlowsheetStreamReconnectCommand).RaiseCanExecuteChanged();

            //Has versus No Hierarchy
            ((DelegateCommand<object>)IPfsHierarchyViewParentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsHierarchyViewChildCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsHierarchyImportCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsHierarchyExportCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsHierarchyMoveSelectionCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsFlowSheetFindObjectCommand).RaiseCanExecuteChanged();

            ((DelegateCommand<object>)IPfsSendToBackCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)IPfsBringToFrontCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Reads the value attribute of a settings node through Document.Case.BatchGet, and only 1
        /// counts as true, so 0, 2 or -1 all give false. The unboxing cast requires BatchGet to
        /// return a boxed int. Anything else throws InvalidCastException, and null throws
        /// NullReferenceException.
        /// </summary>
        private bool GetInitialTemperature()
        {
            var result = Document.Case.BatchGet("Top.appModelV8.Settings.globaltemp", "value");

            if ((int)result == 1)
                return true;

            return false;
        }

        /// <summary>
        /// The rule is the same as for the temperature flag, applied to the 3D icon setting: true
        /// only for an integer value of 1.
        /// </summary>
        private bool GetInitial3DIcon()
        {
            var result = Document.Case.BatchGet("Top.appModelV8.Settings.3DOn", "value");

            if ((int)result == 1)
                return true;

            return false;
        }

        /// <summary>
        /// The duty/power flag uses the same BatchGet-and-compare-to-1 rule.
        /// </summary>
        private bool GetInitialDutyPower()
        {
            var result2 = Document.Case.BatchGet("Top.appModelV8.Settings.globalqw", "value");

            if ((int)result2 == 1)
                return true;

            return false;
        }

        /// <summary>
        /// The vapor fraction flag is true only when the setting's value is the integer 1.
        /// </summary>
        private bool GetInitialVaporFraction()
        {
            var result3 = Document.Case.BatchGet("Top.appModelV8.Settings.globalvfrac", "value");

            if ((int)result3 == 1)
                return true;

            return false;
        }

        /// <summary>
        /// The pressure flag follows the same rule, and a non-int result throws at the cast.
        /// </summary>
        private bool GetInitialPressure()
        {
            var result4 = Document.Case.BatchGet("Top.appModelV8.Settings.globalpres", "value");

            if ((int)result4 == 1)
                return true;

            return false;
        }

        /// <summary>
        /// The mass flow rate option is read from the globalflow setting and is true only for 1.
        /// </summary>
        private bool GetInitialMassFlowRateOption()
        {
            var result = Document.Case.BatchGet("Top.appModelV8.Settings.globalflow", "value");

            if ((int)result == 1)
                return true;

            return false;
        }

        /// <summary>
        /// The mole flow rate option is read from globalmflow with the same rule.
        /// </summary>
        private bool GetInitialMoleFlowRateOption()
        {
            var result = Document.Case.BatchGet("Top.appModelV8.Settings.globalmflow", "value");

            if ((int)result == 1)
                return true;

            return false;
        }

        /// <summary>
        /// The volume flow rate option is read from globalvflow with the same rule.
        /// </summary>
        private bool GetInitialVolumeFlowRateOption()
        {
            var result = Document.Case.BatchGet("Top.appModelV8.Settings.globalvflow", "value");

            if ((int)result == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Unlike the other readers, this one returns nothing: it stores three flags straight into
        /// the GlobalShow properties. All three BatchGet calls finish before any property is
        /// assigned, so a failing cast on one value leaves all three unchanged.
        /// </summary>
        private void GetInitialShowStatus()
        {
            var result1 = Document.Case.BatchGet("Top.appModelV8.Settings.globalshowcalcerror", "value");
            var result2 = Document.Case.BatchGet("Top.appModelV8.Settings.globalshowcalcwarning", "value");
            var result3 = Document.Case.BatchGet("Top.appModelV8.Settings.globalshowdisabled", "value");

            GlobalShowCalcError = ((int)result1 == 1) ? true : false;
            GlobalShowCalcWarning = ((int)result2 == 1) ? true : false;
            GlobalShowDisabled = ((int)result3 == 1) ? true : false;
        }

        /// <summary>
        /// Returns true only when there is no multiple selection, the current pfs model is an
        /// IAModel, and NodeHelper reports it as a hierarchy. Both the import and export
        /// can-execute checks rely on this result.
        /// </summary>
        private bool PrepareForHierarchyPanel()
        {
            if(pfs == null) return false;

            bool bIsHierarchyModel = false;
            // This early return happens before GetCurrentModel, so no COM reference exists yet
            // that would need releasing.
            if (pfs.GetMultipleObjectSelected()) return false; //More than one object selected.

            int iSubjectID = 0;
            int nObjPos = 0;
            object objModel = null;

            // GetCurrentModel fills the subject id, the model object and the position by
            // reference. Only the model is used here.
            pfs.GetCurrentModel(ref iSubjectID, ref objModel, ref nObjPos);
            if (objModel != null)
            {
                var nodeRetrieve = new NodeHelper();

                var strModel = objModel as IAModel;
                if(strModel != null)
                {
                   // CurrentModelIsHierarchy writes the answer through the ref flag, which stays
                   // false unless the helper sets it.
                   nodeRetrieve.CurrentModelIsHierarchy(objModel as IAModel, ref bIsHierarchyModel);

                    // strModel and objModel are the same object, so it is released once here and
                    // not again below.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(strModel);
                }
                // The NodeHelper is disposed on both paths, whether or not the model cast
                // succeeded.
                nodeRetrieve.Dispose();
                // When the object is not an IAModel, its reference is released here instead, so
                // each path releases the fetched model exactly once.
                if (strModel == null) System.Runtime.InteropServices.Marshal.ReleaseComObject(objModel);
            }
            return bIsHierarchyModel;
        }

        /// <summary>
        /// Turns a dotted subject into a browser path: each dot becomes ".Blocks." and
        /// ApwnResources.BrowserBlocks is prefixed. For example, "H1.B2" becomes BrowserBlocks +
        /// ".H1.Blocks.B2", and "H1" becomes BrowserBlocks + ".H1".
        /// </summary>
        private string PrepareHierarchyPath(string strSubject, int iOption)
        {
            string strPath = string.Empty;
            strPath = strSubject;
            strPath = strPath.Replace(".", ".Blocks.");

            strPath = ApwnResources.BrowserBlocks + "." + strPath;
            return strPath;
        }

        #region Flowsheet ParentCommand

        /// <summary>
        /// Command for IPfsHierarchyViewParentCommand.
        /// </summary>
        public ICommand IPfsHierarchyViewParentCommand
        {
            get
            {
                if (m_IPfsHierarchyViewParentCommand == null)
                {
                    m_IPfsHierarchyViewParentCommand = new DelegateCommand<object>(ExecutePfsHierarchyViewParentCommand, CanExecutePfsHierarchyViewParent);
                }
                return m_IPfsHierarchyViewParentCommand;
            }
        }

        /// <summary>
        /// Moves up one hierarchy level by dropping the last dotted segment of FlowsheetSubject.
        /// For example, "H1.H2" opens "H1", and "H1" opens "", the top flowsheet. The current
        /// screen is then closed.
        /// </summary>
        private void ExecutePfsHierarchyViewParentCommand(object parameter)
        {
            // Without an active window of this type nothing happens, because the navigation needs
            // its CloseScreen.
            var window = (Document.Application as BelneLia.Visualisation.CommonShell.IShellApplication).ActiveWindow as ValvoTecWindow;
            if (window == null)
                return;

            if (!string.IsNullOrEmpty(FlowsheetSubject))
            {
                if(FlowsheetSubject.Contains("."))
                {
                    var strParent = string.Empty;
                    strParent = FlowsheetSubject.Substring(0, FlowsheetSubject.LastIndexOf("."));
                    ShowHierarchyScreen(strParent);
                }
                else
                {
                    ShowHierarchyScreen("");
                }
                // The parent screen is shown before this screen is closed, and the close happens
                // only when there was a subject to navigate from.
                window.CloseScreen(this);
            }
        }

        /// <summary>
        /// Enabled only inside a sub-hierarchy: the top flowsheet has an empty FlowsheetSubject and
        /// therefore no parent.
        /// </summary>
        private bool CanExecutePfsHierarchyViewParent(object arg)
        {
            if (pfs == null) return false;

            if (!string.IsNullOrEmpty(FlowsheetSubject))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Flowsheet ChildCommand

        /// <summary>
        /// Command for IPfsHierarchyViewChildCommand.
        /// </summary>
        public ICommand IPfsHierarchyViewChildCommand
        {
            get
            {
                if (m_IPfsHierarchyViewChildCommand == null)
                {
                    m_IPfsHierarchyViewChildCommand = new DelegateCommand<object>(ExecutePfsHierarchyViewChildCommand, CanExecutePfsHierarchyViewChild);
                }
                return m_IPfsHierarchyViewChildCommand;
            }
        }

        /// <summary>
        /// Opens the selected block's inner flowsheet. The child subject is the name
        /// GetCurrentModel returns, appended to FlowsheetSubject when there is one. For example,
        /// FlowsheetSubject "H1" with selected block "B2" opens "H1.B2", and at the top level it
        /// opens "B2".
        /// </summary>
        private void ExecutePfsHierarchyViewChildCommand(object parameter)
        {
            if (pfs == null) return;

            // To whom the Generic Flowsheet is beling.
            int iSubjectID = 0;
            int nObjPos = 0;
            object objModel = null;
            string strSubject = pfs.GetCurrentModel(ref iSubjectID, ref objModel, ref nObjPos);
            var model = objModel as IAModel;
            if (model == null) return;

            // Only models that MMPFSHelper accepts as hierarchies open a screen; other selections
            // do nothing.
            if (MMPFSHelper.IsValidHierachyModel(model))
            {
                if (string.IsNullOrEmpty(FlowsheetSubject))
                    ShowHierarchyScreen(strSubject);
                else
                    ShowHierarchyScreen(FlowsheetSubject + "." + strSubject);
            }

            // The COM reference obtained from GetCurrentModel is released after the check and
            // navigation.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(objModel);
        }

        /// <summary>
        /// Mirrors the execute path, so the button is enabled exactly when executing would open a
        /// child screen. The model reference is released before returning.
        /// </summary>
        private bool CanExecutePfsHierarchyViewChild(object arg)
        {
            if (pfs == null) return false;

            // To whom the Generic Flowsheet is beling.
            int iSubjectID = 0;
            int nObjPos = 0;
            object objModel = null;
            bool bOk = false;

            pfs.GetCurrentModel(ref iSubjectID, ref objModel, ref nObjPos);
            var model = objModel as IAModel;
            if (model != null)
            {
                if (MMPFSHelper.IsValidHierachyModel(model))
                {
                    bOk = true;
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(objModel);
            }

            return bOk;
        }
        #endregion

        #region MoveSelectionCommand Event

        /// <summary>
        /// Command for IPfsHierarchyMoveSelectionCommand.
        /// </summary>
        public ICommand IPfsHierarchyMoveSelectionCommand
        {
            get
            {
                if (m_IPfsHierarchyMoveSelectionCommand == null)
                {
                    m_IPfsHierarchyMoveSelectionCommand = new DelegateCommand<object>(ExecutePfsHierarchyMoveSelectionCommand, CanExecutePfsHierarchyMoveSelection);
                }
                return m_IPfsHierarchyMoveSelectionCommand;
            }
        }

        /// <summary>
        /// Moves the selected objects into a hierarchy. It records state before the move, invokes
        /// pfs, reads the outcome from global strings and publishes events for other modules.
        /// IsFlowsheetMoveSelection is set on the active document for the whole run.
        /// </summary>
        private void ExecutePfsHierarchyMoveSelectionCommand(object parameter)
        {
            if (pfs == null) return;
            var exceptStreams = new List<string>();
            // pfs returns the selected paths joined by '@' with '!' as the separator inside each
            // path. For example, "Data!B1@Streams!S1" becomes ["Data.B1", "Streams.S1"]. Empty
            // entries, such as the one after a trailing '@', are skipped below.
            var list = pfs.GetSelectedObjectsPath().Replace('!', '.').Split('@').ToList();
            foreach (var item in list)
            {
                // Paths containing "Streams." are left out, so only non-stream objects are treated
                // as moved.
                if (!string.IsNullOrEmpty(item) && !item.Contains("Streams."))
                    exceptStreams.Add(item);
            }
            // movedObjs ends up with the same entries as exceptStreams.
            List<string> movedObjs = new List<string>();
            foreach (string Object in exceptStreams)
            {
                movedObjs.Add(Object);
            }
            ApwnDocument document = null;
            // IsFlowsheetMoveSelection stays true while the move runs. It is reset when the run
            // ends.
            if (base.ActiveDocument != null)
            {
                document = base.ActiveDocument as ApwnDocument;
                    if (document != null) document.IsFlowsheetMoveSelection = true;
            }
            //movedblocks' hasChild value should be recorded before Move Selection execute. Cached all the moved blocks' hasChild previous value in dictionary.
            Dictionary<string, bool> movedObjsOldHasChild = new Dictionary<string, bool>();
            // Each moved object's child-block state has to be captured now, because the move
            // changes the hierarchy and the old value cannot be read afterwards. The map is keyed
            // by the original selection path.
            foreach (var item in movedObjs)
            {
                var nodePath = item;
                // Only a leading "Data." prefix is removed.
                if (nodePath.StartsWith("Data.")) nodePath = nodePath.Substring("Data.".Length);
                nodePath = "Top.appModelV8." + nodePath;
                // A null or non-IHNode result from the HappNode action counts as having no child
                // blocks.
                var node = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", nodePath) as IHNode;
                bool bOldHasChild = false;
                if(node != null)
                {
                    var blockNode = node.FindNode("Data\\Blocks");
                    if (blockNode != null)
                    {
                        bOldHasChild = true;
                        Marshal.ReleaseComObject(blockNode);
                    }
                    Marshal.ReleaseComObject(node);
                }
                // Dictionary.Add throws ArgumentException on a repeated key, so each path must
                // appear only once in the selection.
                movedObjsOldHasChild.Add(item, bOldHasChild);
            }
            // Execution always invokes 8493. The can-execute check consults 8456 only to decide
            // enablement when multiple block objects are not selected.
            int MSCommand = 8493;
            pfs.InvokeMenuItem(MSCommand);
            // pfs reports the outcome through named global strings, which must be read after
            // InvokeMenuItem returns. An empty count means there is nothing to publish.
            var succeededCount = UtilityHelper.StringGetGlobalPointer("MoveSelectionSucceeded");
            var strhierarchyType = UtilityHelper.StringGetGlobalPointer("MoveSelectionType");
            // If no success count is posted, IsFlowsheetMoveSelection is set back to false and the
            // method returns.
            if (string.IsNullOrEmpty(succeededCount))
            {
                if (document != null) document.IsFlowsheetMoveSelection = false;
                return;
            }
            // TryParse leaves 0 on text it cannot parse, so an invalid count acts like zero
            // successes and publishes nothing. An invalid type simply passes 0.
            int iSuccessCount = 0, hirarchyType = 0;
            int.TryParse(succeededCount, out iSuccessCount);
            int.TryParse(strhierarchyType, out hirarchyType);
            // publish the event to others when the selection objects are Unit Operation blocks only & have new added object.
            if (iSuccessCount > 0 && base.ActiveDocument != null && base.ActiveDocument.Case != null && movedObjs.Count > 0 && base.UnityContainer != null)
            {
                var existingBlockObjects = m_strRecordMoveToHierarchy;
                // Subscribers receive the moved paths, the recorded existing block objects and the
                // ExtractContentAndDeleteHierarchy callback.
                base.UnityContainer.Resolve<IEventAggregator>().GetEvent<MoveHierarchyToHierarchyEvent>().Publish(new MoveHierarchyToHierarchyEventArgs(movedObjs, existingBlockObjects, ExtractContentAndDeleteHierarchy));

                // Despite its name, this list holds the stream paths from the original selection:
                // entries with ".Streams." or starting with "Streams.".
                var selectedBlocks = list.Where(x => x.Contains(".Streams.") || x.StartsWith("Streams.")).ToList();
                //When the selected objects contain Streams||Subsystem 
                var eventArgs = new MoveSelectionEventArgs(movedObjsOldHasChild, selectedBlocks, existingBlockObjects, hirarchyType);
                // This second event carries the before-move child map, the stream paths, the
                // existing objects and the parsed hierarchy type.
                base.UnityContainer.Resolve<IEventAggregator>().GetEvent<MoveSelectionEvent>().Publish(eventArgs);
                var psvApplication = base.UnityContainer.Resolve<EquipmentAnalysis.UserInterface.PSVApplication>();
                if (psvApplication != null)
                {
                    // The flag marks on the resolved PSV application that a move-hierarchy
                    // operation has taken place.
                    psvApplication.IfAnyMoveHierarchyOperation = true;
                }
            }
            // The flag is cleared on the normal completion path, just as it is on the early return
            // above.
            if (document != null) document.IsFlowsheetMoveSelection = false;
        }

        /// <summary>
        /// Which pfs id is checked depends on the selection: 8493 when multiple block objects are
        /// selected, otherwise 8456. The result must also pass m_bExecutePfsMission and
        /// UnFlowsheetLock.
        /// </summary>
        private bool CanExecutePfsHierarchyMoveSelection(object arg)
        {
            //Only Multiple selection executed for Operation Block and Streams.
            if (pfs == null) return false;
            var checkResult = false;
            var index = (short)0;
            if (pfs.GetMultipleBlockObjectSelected())
            {
                checkResult = pfs.CheckMenuItem(8493, ref index);
            }
            else
            {
                checkResult = pfs.CheckMenuItem(8456, ref index);
            }
            return checkResult && m_bExecutePfsMission && UnFlowsheetLock;
        }
        #endregion

        /// <summary>
        /// Handles context-menu items only for this flowsheet's subject. Both move-selection ids
        /// share one can-execute check and the same action. 56109 is enabled whenever pfs exists
        /// and runs Find Object. Setting Handled marks the item as taken over by this control.
        /// </summary>
        private void OnPFSContextMenuItemLoadedEvent(PFSContextMenuItemLoadedEventArgs e)
        {
            if (e.Subject != FlowsheetSubject)
            {
                return;
            }
            if (e.CommandID == 8456 ||
                e.CommandID == 8493)
            {
                e.CanExecute = CanExecutePfsHierarchyMoveSelection(null);
                e.ExecutedAction = MoveToSelection_Executed;
                e.Handled = true;
            }

            if (e.CommandID == 56109)
            {
                e.CanExecute = pfs != null;
                e.ExecutedAction = FindObjectMenuItem_Executed;
                e.Handled = true;
            }
        }

        /// <summary>
        /// The selection request applies only when the event names this flowsheet. The object name
        /// and class are passed unchanged to pfs.SelectObject.
        /// </summary>
        private void OnFODSelectObjectInFlowsheetEvent(FODSelectObjectInFlowsheetEventArgs args)
        {
            if (pfs == null)
            {
                return;
            }
            if (FlowsheetSubject != args.FlowsheetSubject)
            {
                return;
            }
            pfs.SelectObject(args.FlowsheetSubject, args.ObjectName, args.ObjectClass, 1, 1);
        }

        /// <summary>
        /// The function to split A.B.name. if A and B exists, those will be in the subject
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        private Tuple<string, string> SplitSubjectAndName(string strName)
        {
            // Splits at the last dot. For example, "A.B.S1" gives ("A.B", "S1") and "S1" gives
            // ("", "S1"), so a top-level name has an empty subject. A null input throws at
            // LastIndexOf.
            var posOfLastDot = strName.LastIndexOf(".");
            var subject = string.Empty;
            var name = string.Empty;
            if (posOfLastDot != -1)
            {
                subject = strName.Substring(0, posOfLastDot);
                name = strName.Substring(posOfLastDot + 1);
            }
            else
            {
                name = strName;
            }
            return new Tuple<string, string>(subject, name);
        }

        /// <summary>
        /// Redraws only the streams that belong to this flowsheet, passing their bare names joined
        /// by ";" to pfs.RedrawStreams. For example, with FlowsheetSubject "H1", the names "H1.S2"
        /// and "S3" produce "S2;".
        /// </summary>
        private void OnRefreshPFSStreamEvent(RefreshPFSStreamEventArgs args)
        {
            if (pfs == null)
                return;
            if (args == null || args.StreamNames == null)
            {
                return;
            }
            var strNameList = string.Empty;
            foreach (var name in args.StreamNames)
            {
                Tuple<string, string> ret = SplitSubjectAndName(name);

                // This is an exact, case-sensitive match. A top-level name's empty subject does
                // not equal a null FlowsheetSubject.
                if (ret.Item1 == FlowsheetSubject)
                {
                    strNameList = strNameList + ret.Item2 + ";";
                }
            }
            // When no name matches, pfs is not called at all.
            if (!string.IsNullOrEmpty(strNameList))
            {
                pfs.RedrawStreams(strNameList, 1);
            }
        }

        private void OnFlowsheetSectionChangedEvent(FlowsheetSectionChangedEventArgs args)
        {
            if (pfs == null) return;
            // This handler compares subjects case-insensitively, while the other handlers in this
            // class use exact comparisons.
            if (String.Equals(args.FlowsheetSubject, FlowsheetSubject, System.StringComparison.OrdinalIgnoreCase))
            {
                LoadSectionList();
            }
        }

        /// <summary>
        /// Every StoreValueEvent saves the embedded WPF forms, whatever subject it concerns, as
        /// long as pfs exists.
        /// </summary>
        private void OnStoreValueEvent(StoreValueEventArgs arg)
        {
            if (pfs != null)
                pfs.SaveEmbeddedWPFForms();
        }

        /// <summary>
        /// This adapter lets the context-menu callback signature reuse the command's execute path,
        /// including its own pfs null check.
        /// </summary>
        private void MoveToSelection_Executed(PFSContextMenuItemLoadedEventArgs args)
        {
            ExecutePfsHierarchyMoveSelectionCommand(null);
        }

        /// <summary>
        /// Like the toolbar command, the context-menu Find Object action goes straight to
        /// ExecuteFindObject.
        /// </summary>
        private void FindObjectMenuItem_Executed(PFSContextMenuItemLoadedEventArgs args)
        {
            ExecuteFindObject();
        }

        #region Flowsheet Import

        /// <summary>
        /// Command for IPfsHierarchyImportCommand.
        /// </summary>
        public ICommand IPfsHierarchyImportCommand
        {
            get
            {
                if (m_IPfsHierarchyImportCommand == null)
                {
                    m_IPfsHierarchyImportCommand = new DelegateCommand<object>(ExecutePfsHierarchyImportCommand, CanExecutePfsHierarchyImport);
                }
                return m_IPfsHierarchyImportCommand;
            }
        }

        private void ExecutePfsHierarchyImportCommand(object parameter)
        {
            // The import is carried out entirely by the pfs handler for this id.
            if (pfs == null) return;

            int ImPort = 8463;
            pfs.InvokeMenuItem(ImPort);
        }

        /// <summary>
        /// Import needs a single selected hierarchy model and an unlocked flowsheet.
        /// PrepareForHierarchyPanel fetches and releases a COM model on every check.
        /// </summary>
        private bool CanExecutePfsHierarchyImport(object arg)
        {
            if (pfs == null) return false;
            return PrepareForHierarchyPanel() && UnFlowsheetLock;
        }
        #endregion

        #region Flowsheet Export

        /// <summary>
        /// Command for IPfsHierarchyExportCommand.
        /// </summary>
        public ICommand IPfsHierarchyExportCommand
        {
            get
            {
                if (m_IPfsHierarchyExportCommand == null)
                {
                    m_IPfsHierarchyExportCommand = new DelegateCommand<object>(ExecutePfsHierarchyExportCommand, CanExecutePfsHierarchyExport);
                }
                return m_IPfsHierarchyExportCommand;
            }
        }

        /// <summary>
        /// Export, like import, is performed entirely by pfs.
        /// </summary>
        private void ExecutePfsHierarchyExportCommand(object parameter)
        {
            if (pfs == null) return;
            int Export = 8464;
            pfs.InvokeMenuItem(Export);
        }

        /// <summary>
        /// Unlike import, export tests the Setup problem mode instead of UnFlowsheetLock.
        /// </summary>
        private bool CanExecutePfsHierarchyExport(object arg)
        {
            if (pfs == null) return false;
            return PrepareForHierarchyPanel() && DocumentActiveMode == PModes.Setup;
        }
        #endregion

        #region MoveToBottom Command

        /// <summary>
        /// Command for IPfsSendToBackCommand.
        /// </summary>
        public ICommand IPfsSendToBackCommand
        {
            get
            {
                if (m_IPfsSendToBackCommand == null)
                {
                    m_IPfsSendToBackCommand = new DelegateCommand<object>(ExecutePfsSendToBackCommand, CanExecutePfsSendToBack);
                }
                return m_IPfsSendToBackCommand;
            }
        }

        /// <summary>
        /// Sends the selected item behind others through the pfs handler for this id.
        /// </summary>
        private void ExecutePfsSendToBackCommand(object parameter)
        {
            if (pfs == null) return;

            int idCommand = 56087;
            pfs.InvokeMenuItem(idCommand);
        }

        /// <summary>
        /// Disabled for multiple selections before pfs is asked, so CheckMenuItem is queried only
        /// for single or empty selections.
        /// </summary>
        private bool CanExecutePfsSendToBack(object arg)
        {
            if (pfs == null) return false;
            //Multiple selection is not available.
            if (pfs.GetMultipleObjectSelected()) return false;

            var checkResult = false;
            short index = 0;
            checkResult = pfs.CheckMenuItem(56087, ref index);
            // This evaluates the same as m_bExecutePfsMission && checkResult && UnFlowsheetLock.
            return (m_bExecutePfsMission ? checkResult : false) && UnFlowsheetLock;
        }
        #endregion

        #region MoveToTop Command

        /// <summary>
        /// Command for IPfsBringToFrontCommand.
        /// </summary>
        public ICommand IPfsBringToFrontCommand
        {
            get
            {
                if (m_IPfsBringToFrontCommand == null)
                {
                    m_IPfsBringToFrontCommand = new DelegateCommand<object>(ExecutePfsBringToFrontCommand, CanExecutePfsBringToFront);
                }
                return m_IPfsBringToFrontCommand;
            }
        }

        /// <summary>
        /// Brings the selected item in front of others through the pfs handler for this id.
        /// </summary>
        private void ExecutePfsBringToFrontCommand(object parameter)
        {
            if (pfs == null) return;

            int idCommand = 56083;
            pfs.InvokeMenuItem(idCommand);
        }

        /// <summary>
        /// Shares the gating of send-to-back: single selection, the pfs check, the mission flag and
        /// the unlocked flowsheet.
        /// </summary>
        private bool CanExecutePfsBringToFront(object arg)
        {
            if (pfs == null) return false;
            //Multiple selection is not available.
            if (pfs.GetMultipleObjectSelected()) return false;

            var checkResult = false;
            short index = 0;
            checkResult = pfs.CheckMenuItem(56083, ref index);
            return (m_bExecutePfsMission ? checkResult : false) && UnFlowsheetLock;
        }
        #endregion

        #endregion

        #region MergeLine and Fill Color1 and Color2

        /// <summary>
        /// - merge Stream Color and Stream Color1 button into 1 button which has 4 pull downs
        /// - Merge Line Width and Line Width1 button into 1 button which has 4 pull downs.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MTLine_Opening(object sender, ToolOpeningEventArgs e)
        {
            // Opening the merged tool initializes its line options under the "Line" key.
            InitializeLineAndFill("Line");
        }

        #endregion
    }
}
