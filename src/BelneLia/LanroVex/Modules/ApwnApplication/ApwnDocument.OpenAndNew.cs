/*
 * Opens an existing case or starts a new one for this document, always choosing a usable working
 * directory first and then driving the case through "Top.appModelV8.Custom Actions" calls.
 * OpenDocument maps some input extensions to a backup-file path, extracts compound archives into a
 * working folder, runs the open action, then reloads control-panel state, auto-save, dirty flags
 * and a share-read handle on the case file. NewDocument, GenerateInputSetup and AutomationSetup
 * follow a shorter version of the same sequence: directory, empty view-model init, message
 * handler, then one action. Directory selection falls back from the requested folder to a profile
 * setting, then a per-user local application data folder, and finally prompts for a folder.
 * Untitled names come from a counter kept in a memory-mapped view, and hierarchy-screen requests
 * are marshalled onto the document's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.AddInContracts;
using System.Windows.Media;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using System.Threading;
using System.Windows;
using System.Linq;
using Microsoft.Practices.Composite.Events;
using ValvoTec.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using System.Windows.Threading;
using ValvoTec;
using System.IO;
using System.IO.MemoryMappedFiles;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Modularity;
using System.Windows.Interop;
using System.Xml.Serialization;
using IronPython.Runtime;
using System.Windows.Forms;
using BelneLia.AspenCxs.CxsViewModel;
using Microsoft.Practices.Composite.Logging;
using System.ComponentModel;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMDialogs;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.LanroVex.Modules.ActivationDashboard;
using BelneLia.LanroVex.MMForms.SummaryGrid;
using BelneLia.CompositeDoc;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns whether the case is connected at the end; early failures return false, and any
        /// other exception is logged and swallowed, so the connection state decides the result.
        /// </summary>
        internal bool OpenDocument(string casePath)
        {
            try
            {
                // Stays true for the whole call; the finally block clears it on every exit,
                // including the early returns.
                m_bDocumentIsOpening = true;
                string dir = Path.GetDirectoryName(casePath);
                // The folder of the file is tried first; SetStartupDirectory may fall back to
                // other folders or prompt, and false here aborts the open.
                if (!SetStartupDirectory(dir))
                    return false;
                // Clears the flag that the fallback path of SetStartupDirectory sets.
                this.bDirectoryChanged = false;
                ValvoTecWindow win = (Application as IShellApplication).ActiveWindow as ValvoTecWindow;
                // Status text is only shown outside automation runs.
                if (!ApplicationHelper._automation)
                {
                    win.StatusTextBackground = Brushes.Transparent;
                    win.StatusText = String.Format(ApwnResources.OpenFileMessage, Path.GetFileName(casePath));
                }
                bool convert = false;
                string inputfile = casePath;
                // A path without any dot gives -1 here; Substring(-1) then throws, and the outer
                // catch logs it.
                int i = casePath.LastIndexOf('.');
                // Case-insensitive match on the input, APT or IKC extension; for dir\plant with
                // one of them, casePath becomes dir\plant plus the backup extension while
                // inputfile keeps the original name.
                if (String.Compare(casePath.Substring(i), CORRECT_INP_EXTN, true) == 0 ||
                    String.Compare(casePath.Substring(i), CORRECT_APT_EXTN, true) == 0 ||
                    String.Compare(casePath.Substring(i), CORRECT_IKC_EXTN, true) == 0
                   )
                {
                    convert = true;
                    casePath = casePath.Substring(0, i) + CORRECT_BKP_EXTN;
                }
                // The case normally points at the derived backup path, but an APT input keeps its
                // own path.
                _case.CaseFilePath = casePath;
                //if we convert INP file to BKP file, set apt as initial apt file in CxControlPanel
                if (convert && String.Compare(inputfile.Substring(i), CORRECT_APT_EXTN, true) == 0)
                {
                    _case.CaseFilePath = inputfile;
                }

                //Bug 110826 - APLUS: SOONER: MFW:Opening empty (dummy) BKP file should not be done when converting non-backup case files
                IApwnSimulationViewModel vm = UnityContainer.Resolve<IApwnSimulationViewModel>();
                // Initialized with an empty state before loading; after a connected open it is
                // initialized again with the persisted control-panel state.
                vm.Initialize("", (IApwnDocument)this);

                // Tracks the file handed to the open action; for a compound archive it is replaced
                // by the extracted root case file.
                openDocPath = casePath;
                try
                {
                    // Any failure of this action is ignored so opening continues.
                    _case.InvokeAction("Top.appModelV8.Custom Actions", "WorkingDirectorySet");
                }
                catch (CxsException) { }
                catch (Exception) { }

                // Compound-document state is reset so values from a previously opened archive do
                // not carry over.
                CompoundDocRootFile = null;
                CompoundDocWorkingDirectory = null;
                IsCompoundDoc = false;
                // Tested on casePath after conversion, so converted input files never take the
                // compound branch.
                if (casePath.Substring(casePath.LastIndexOf('.')).ToUpper() == CORRECT_APZ_EXTN.ToUpper())
                {
                    //Bug 111112 - APLUS: SOONER: CSR:Saving output simulation file to editing APZ file throws an error
                    string inFile = openDocPath;

                    string caseFilePath = string.Empty;
                    // Starts as the case's current working directory and is passed by ref, so
                    // OpenCompoundFile can replace it with the extraction folder.
                    string extractedDirectoryPathForHysys = _case.CaseWorkingDirectory;
                    IsCompoundDoc = true;
                    if (!SystemEnvironment.IsAspenProperties && UnityContainer != null)
                    {
                        IEventAggregator ea = UnityContainer.Resolve<IEventAggregator>();
                        // The before and after events are published only outside the Properties
                        // variant and when a container exists; the after event also carries the
                        // extraction folder.
                        ea.GetEvent<AOLBeforeOpenCompoundFileEvent>().Publish(new AOLBeforeOpenCompoundFileEventArgs { FileFullName = inFile });
                    }
                    
                    // On failure an error box is shown and false is returned without publishing
                    // the after event.
                    bool isdone = ApwnCompoundFile.OpenCompoundFile(inFile, out caseFilePath, ref extractedDirectoryPathForHysys);

                    if (!isdone)
                    {
                        // Failed to open APZ file.
                        MMMessageBox.Show(ApwnResources.BadCompoundFile,
                            SystemEnvironment.ApplicationName,
                            MMMessageBoxButton.OK,
                            MMMessageBoxImage.Error,
                            false);
                        return false;
                    }
                    if (!SystemEnvironment.IsAspenProperties && UnityContainer != null)
                    {
                        IEventAggregator ea = UnityContainer.Resolve<IEventAggregator>();
                        ea.GetEvent<AOLAfterOpenCompoundFileEvent>().Publish(new AOLAfterOpenCompoundFileEventArgs { FileFullName = inFile, ExtractedDirectoryPathForHysys = extractedDirectoryPathForHysys });
                    }
                    // With no root case file reported, openDocPath stays the archive path and the
                    // root fields stay null, yet the working directory still moves to the
                    // extraction folder below.
                    if (!String.IsNullOrEmpty(caseFilePath))
                    {
                        openDocPath = caseFilePath;
                        CompoundDocRootFile = caseFilePath;
                        CompoundDocWorkingDirectory = extractedDirectoryPathForHysys;
                    }

                    // set current working directory to unzipped APZ directory
                    _case.CaseWorkingDirectory = extractedDirectoryPathForHysys;

                    if (!SetStartupDirectory(extractedDirectoryPathForHysys))
                        return false;
                }

                else
                {
                    // A non-compound open clears the files the user added, so they are not kept
                    // from an earlier document.
                    ApwnCompoundFile.ClearFilesAddedByUser();
                }

                // Attached before the open action so messages raised while loading reach
                // _case_Message.
                _case.Message += new EventHandler<CxsMessageEventArgs>(_case_Message);

                try
                {
                    // Input pop-ups are disabled during loading and re-enabled only after a
                    // successful open; refresh is suspended only around the action itself.
                    ControlPanel.AllowPopInputMsg(false);
                    SuspendRefresh = true;
                    int? ires;
                    // Converted files are passed in their original form; otherwise openDocPath is
                    // used, which for an archive is the extracted root, and the compound call also
                    // passes the archive path.
                    string fn = convert ? inputfile : openDocPath;
                    if (IsCompoundDoc)
                    {
                        ires = _case.InvokeAction("Top.appModelV8.Custom Actions", "OpenDocument", fn, false, FileOpenType, casePath) as int?;
                    }
                    else
                    {
                        ires = _case.InvokeAction("Top.appModelV8.Custom Actions", "OpenDocument", fn, false, FileOpenType) as int?;
                    }

                    SuspendRefresh = false;
                    // A result that is not an int counts as success because GetValueOrDefault
                    // yields 0; only -1 is treated as failure.
                    if (ires.GetValueOrDefault() == -1)
                    {
                        // On failure the temporary compound folder is removed and the status
                        // cleared; a format error is reported unless the user cancelled, and in
                        // input-only open mode the main window is closed instead.
                        ApwnCompoundFile.DelTempCompoundDir();
                        win.StatusTextBackground = Brushes.Transparent;
                        win.StatusText = null;
                        ApwnApplication app = Application as ApwnApplication;
                        if (!app.CanceledOpenDocument && MmgSor.InvalidFormat())
                        {
                            MMMessageBox.Show(String.Format(ApwnResources.UnknownFormat, SystemEnvironment.ApplicationName),
                                MMVersionHelper.MVGetI18nProductNameM(),
                            MMMessageBoxButton.OK,
                            MMMessageBoxImage.Error,
                            false);
                        }
                        else if (this.FileOpenType == OpenType.aftInput)
                        {
                            app.CloseMainWindow(false);
                        }

                        return false;
                    }
                    RestoreMergeNNFiles(fn);
                    // IsOpen is set only after the open action succeeded.
                    IsOpen = true;
                    ControlPanel.AllowPopInputMsg(true);
                }
                catch (CxsException) { return false; }
                catch (System.Runtime.InteropServices.COMException) { return false; }
                catch (Exception) { return false; }
                // Connected cases reload the persisted control-panel state, refresh the view model
                // and start auto-save; otherwise InitializeEO runs.
                if (_case.IsConnected)
                {
                    try
                    {
                        string persist = _case.InvokeAction("Top.appModelV8.Custom Actions", "GetControlPanelPersist") as string;
                        // An empty state keeps the empty initialization done before loading.
                        if (!String.IsNullOrEmpty(persist))
                        {
                            vm.Initialize(persist, (IApwnDocument)this);
                        }
                    }
                    catch (CxsException) { }
                    catch (System.Runtime.InteropServices.COMException) { }
                    catch (Exception) { }
                    UpdateCxsViewModel();
                    initializeAutoSave();
                }
                else
                {
                    InitializeEO();
                }

                // Queued at Input priority so it runs after pending work of higher priority, such
                // as data binding and rendering triggered by the load, and the document ends up
                // with its opened and modify flags freshly set.
                if (_dispatcher != null)
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(InitDocumentDirtyFlags));
                }
                else
                {
                    InitDocumentDirtyFlags();
                }
                if (_case.IsConnected)
                {
                    // The file handle is taken only for connected cases; lockCaseFile itself skips
                    // untitled documents.
                    lockCaseFile();
                }

                // Read only for its side effect of creating the data share.
                var ADS = AspenDataShare; // initialize ADB
            }
            catch (Exception ex)
            {
                SystemEnvironment.Logger.Log(ex.Message, Category.Exception, Priority.Medium);
            }
            finally
            {
                m_bDocumentIsOpening = false;
            }
            // Reflects the connection even after an exception was logged above.
            return _case.IsConnected;
        }

        /// <summary>
        /// Opens the case file for reading with FileShare.ReadWrite, so others may still read and
        /// write it while the handle is held, but without FileShare.Delete it cannot be deleted or
        /// renamed meanwhile; returns false for untitled documents or when the file cannot be
        /// opened.
        /// </summary>
        private bool lockCaseFile()
        {
            if (IsUntitled)
                return false;

            try
            {
                // Any earlier handle is closed first so only one is held at a time.
                if (fsCaseProtector != null)
                {
                    //Systemsolution:24298095 - Case is being "held" open - Dev Suggestion:-Should not be required, but best practice in code would be for Apwn to call FileStream.Close() when a file close is executed, 
                    //followed by FileStream.Dispose() prior to opening/reopening a new file or closing Apwn
                    unlockCaseFile();
                }

                //use a file stream to keep yourself from being closed when opening this file, allow anyone to change this file after you.
                fsCaseProtector = System.IO.File.Open(_case.CaseFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true only when a handle was held; nulling the field makes a second call return
        /// false without side effects.
        /// </summary>
        private bool unlockCaseFile()
        {
            //close the file stream to unlock the case file
            if (fsCaseProtector != null)
            {
                fsCaseProtector.Close();
                fsCaseProtector = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Publishes the opened event and then the modify-flag event, only for a connected case.
        /// </summary>
        private void InitDocumentDirtyFlags()
        {
            if (_case.IsConnected)
            {
                setDocumentOpenedFlag();
                resetModifyFlag(); // initialize to unmodified
            }
        }

        public bool SaveFlag
        {
            get;
            set;
        }
        /// <summary>
        /// Read-only view of SaveFlag.
        /// </summary>
        public bool IsSaving
        {
            get
            {
                return SaveFlag;
            }
        }
        /// <summary>
        /// Publishes the dirty flag with a source name through the event aggregator.
        /// </summary>
        private void SetDocumentFlag(bool dirtyFlag, string source)
        {

            EventAggregator.GetEvent<SetDocumentDirtyEvent>().Publish(new SetDocumentDirtyEventArg() { DirtyFlag = dirtyFlag, Source = source });
        }

        private void resetModifyFlag()
        {
            SetDocumentFlag(true, typeof(ApwnDocument).Name);
        }

        private void setDocumentOpenedFlag()
        {

            EventAggregator.GetEvent<SetDocumentOpenedEvent>().Publish(new SetDocumentOpenedEventArg());
        }

        /// <summary>
        /// templatePath may hold several paths separated by '|'; the status shows only the first
        /// name without extension, e.g. "a\Gas.apt|b\x.apt" gives "Gas", while the whole string is
        /// passed to the action.
        /// </summary>
        internal bool NewDocument(string templatePath)
        {
            ValvoTecWindow win = (Application as IShellApplication).ActiveWindow as ValvoTecWindow;
            win.StatusTextBackground = Brushes.Transparent;
            if (templatePath == null)
                win.StatusText = ApwnResources.NewFileMessage;
            else
            {
                string[] templatePaths = templatePath.Split('|');
                win.StatusText = string.Format(ApwnResources.NewFileFromTemplate, Path.GetFileNameWithoutExtension(templatePaths[0]));
            }
            // A placeholder name is set before the working directory is chosen; it is replaced by
            // GetDefaultFilename once the directory is known.
            _case.CaseFilePath = SystemEnvironment.IsAspenProperties ? "Case 1.aprbkp" : "Simulation 1.bkp";

            if (!SetStartupDirectory())
            {
                // The case is closed when no usable directory is found.
                _case.CloseCase();
                return false;
            }
            try
            {
                _case.InvokeAction("Top.appModelV8.Custom Actions", "WorkingDirectorySet");
            }
            catch (CxsException)
            { }
            catch (Exception)
            { }
            // Built from the current directory, so it must come after the working directory is
            // set.
            _case.CaseFilePath = GetDefaultFilename();
            IApwnSimulationViewModel vm = UnityContainer.Resolve<IApwnSimulationViewModel>();
            vm.Initialize("", (IApwnDocument)this);
            _case.Message += new EventHandler<CxsMessageEventArgs>(_case_Message);

            try
            {
                SuspendRefresh = true;
                int? ires;
                if (String.IsNullOrEmpty(templatePath))
                {
                    ires = _case.InvokeAction("Top.appModelV8.Custom Actions", "NewDocument") as int?;
                }
                else
                {
                    ires = _case.InvokeAction("Top.appModelV8.Custom Actions", "NewDocument", templatePath) as int?;
                }
                SuspendRefresh = false;
                // Only -1 is failure; other exception types than the two caught below propagate to
                // the caller.
                if (ires.GetValueOrDefault() == -1)
                {
                    return false;
                }
                IsOpen = true;
            }
            catch (CxsException) { return false; }
            catch (System.Runtime.InteropServices.COMException) { return false; }
            //open a new case is always success
            if (win != null)
                win.EnableShellCloseDocumentButton();
            // True only while the view model and model objects are initialized for the new case.
            IsNewDocCmd = true;
            IsUntitled = true;
            if (_case.IsConnected)
            {
                UpdateCxsViewModel();
                initializeAutoSave();
            }
            else
            {
                InitializeEO();
            }
            IsNewDocCmd = false;
            // Called directly here, unlike the dispatcher-queued call in OpenDocument.
            InitDocumentDirtyFlags();
            openDocPath = _case.CaseFilePath;

            var ADS = AspenDataShare; // initialize ADB

            return _case.IsConnected;
        }

        /// <summary>
        /// Changes the process current directory and, when connected, the case working directory; a
        /// missing or inaccessible folder throws and yields false.
        /// </summary>
        public bool SetWorkingDirectory(string directory)
        {
            try
            {
                Directory.SetCurrentDirectory(directory);
                if (_case.IsConnected)
                    _case.CaseWorkingDirectory = directory;

                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }


        /// <summary>
        /// Blocks the calling thread for one second, exports to GenInputFile and then disposes the
        /// document.
        /// </summary>
        public void GenerateInput()
        {
            System.Threading.Thread.Sleep(1000);
            ApwnApplication app = Application as ApwnApplication;
            Export(4, app.GenInputFile);
            Dispose();
        }

        public bool IsAutomation
        { get; set; }


        /// <summary>
        /// Uses GenFile as the case path and its folder as current directory, or the current
        /// directory when it has none; an unwritable folder shows a message, disposes the document
        /// and posts a quit message.
        /// </summary>
        internal bool GenerateInputSetup()
        {
            ApwnApplication app = (Application as IShellApplication) as ApwnApplication;
            _case.CaseFilePath = app.GenFile;
            string dir = Path.GetDirectoryName(app.GenFile);
            // Directory.SetCurrentDirectory is called directly, so the case working directory is
            // not updated here.
            if (!String.IsNullOrEmpty(dir))
                Directory.SetCurrentDirectory(dir);
            else
                dir = Directory.GetCurrentDirectory();
            if (!CheckWritePersission(new DirectoryInfo(dir)))
            {
                MMMessageBox.Show(String.Format(ApwnResources.WriteProtected, app.GenInputFile), SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Information, false);
                Dispose();
                PostQuitMessage(0);
                return false;
            }


            //Bug 110826 - APLUS: SOONER: MFW:Opening empty (dummy) BKP file should not be done when converting non-backup case files
            IApwnSimulationViewModel vm = UnityContainer.Resolve<IApwnSimulationViewModel>();
            vm.Initialize("", (IApwnDocument)this);
            int? ires = _case.InvokeAction("Top.appModelV8.Custom Actions", "OpenDocument", _case.CaseFilePath, false, FileOpenType) as int?;
            // On -1 the method returns before the message handler is attached and before the
            // untitled and automation flags are set.
            if (ires.GetValueOrDefault() == -1)
            {
                return false;
            }

            _case.Message += new EventHandler<CxsMessageEventArgs>(_case_Message);
            IsUntitled = true;
            IsAutomation = true;
            return _case.IsConnected;
        }
        /// <summary>
        /// Any exception from the setup action is rethrown as ApwnException with a fixed resource
        /// message; the original exception is not attached.
        /// </summary>
        internal bool AutomationSetup()
        {
            if (!SetStartupDirectory())
            {
                _case.CloseCase();
                return false;
            }
            //Bug 110826 - APLUS: SOONER: MFW:Opening empty (dummy) BKP file should not be done when converting non-backup case files
            IApwnSimulationViewModel vm = UnityContainer.Resolve<IApwnSimulationViewModel>();
            vm.Initialize("", (IApwnDocument)this);

            _case.Message += new EventHandler<CxsMessageEventArgs>(_case_Message);
            IsUntitled = true;
            IsAutomation = true;
            try
            {
                _case.InvokeAction("Top.appModelV8.Custom Actions", "SetupAutomation");
            }
            catch (CxsException)
            {
                throw new ApwnException(ApwnResources.ErrorInitializeApplicationObject);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                throw new ApwnException(ApwnResources.ErrorInitializeApplicationObject);
            }
            catch (Exception)
            {
                throw new ApwnException(ApwnResources.ErrorInitializeApplicationObject);
            }
            if (_case.IsConnected)
                return true;
            return false;
        }

        /// <summary>
        /// The persisted-state action is not wrapped in a try here, so its exceptions reach the
        /// caller.
        /// </summary>
        public void OnActivateShell()
        {
            //is there enough initialization is happening so that below execution doesn't throw null reference exception during this call.
            IApwnSimulationViewModel vm = UnityContainer.Resolve<IApwnSimulationViewModel>();
            string persist = _case.InvokeAction("Top.appModelV8.Custom Actions", "GetControlPanelPersist") as string;
            if (!String.IsNullOrEmpty(persist))
            {
                vm.Initialize(persist, (IApwnDocument)this);
            }

            InitializeEO();
            InitializeEconomicEvaluationDashboard();
        }

        /// <summary>
        /// Fills the agent's application and window only when unset; if the agent is another
        /// implementation the cast gives null and nothing happens.
        /// </summary>
        private void InitializeEconomicEvaluationDashboard()
        {
            var agent = EconomicAnalysisAgent as EconomicAnalysisAgent;

            if (agent != null)
            {
                if (agent.App == null)
                {
                    agent.App = Application as ApwnApplication;
                }
                if (agent.ShellWindow == null)
                {
                    agent.ShellWindow = agent.App.ActiveWindow as ValvoTecWindow;
                }
            }
        }

        /// <summary>
        /// A null file name leaves the document untitled.
        /// </summary>
        public void OnAutomationOpen(string fileName)
        {
            if (IsClosed) return;

            //if there is enough initialization is happening so that below execution doesn't throw null reference exception during this call.
            UpdateCxsViewModel();
            if (fileName != null)
                IsUntitled = false;
        }

        /// <summary>
        /// Tries the requested folder, then the profile startup folder after asking the user, then
        /// the parameterless fallback; an empty request goes straight to the fallback.
        /// </summary>
        public bool SetStartupDirectory(string nodename)
        {
            bool bCantUse = false;
            if (!String.IsNullOrEmpty(nodename))
            {
                // For a path that does not exist FileInfo.Attributes returns all bits set, so the
                // directory test passes and CheckWritePersission then rejects it.
                FileInfo fi = new FileInfo(nodename);
                nodename = fi.FullName;
                if ((fi.Attributes & FileAttributes.Directory) == FileAttributes.Directory && CheckWritePersission(new DirectoryInfo(nodename)) && !HelperFuncs.CheckMMDir(nodename, false))
                {
                    // Paths on drives A: or B: are refused and later confirmed with the user after
                    // the fallback succeeds.
                    if (nodename.StartsWith("A:", StringComparison.InvariantCultureIgnoreCase)
                            || nodename.StartsWith("B:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Warn  MFW Bug 33789: cannot set working directory to a floppy 
                        bCantUse = true;
                    }
                    else if (SetWorkingDirectory(nodename))
                        return true;
                }
                // Reached when the requested folder is unusable; the profile value is trimmed and
                // environment variables are replaced before use.
                if (!bCantUse)
                {
                    // MFW Bug 35169 - notify user if we can't use the startup directory
                    bDirectoryChanged = true;
                    nodename = HelperFuncs.GetProfileStringValue("mmgini", "startupdir", String.Empty);
                    nodename = nodename.Trim();
                    nodename = HelperFuncs.ReplaceEnvironmentVariables(nodename);
                    if (String.IsNullOrEmpty(nodename))
                    {
                        nodename = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BelneLia", SystemEnvironment.ApplicationNameWithPathVersion);
                        CreateAllDirectories(nodename);
                    }
                    if (!String.IsNullOrEmpty(nodename))
                    {
                        FileInfo fi1 = new FileInfo(nodename);
                        nodename = fi1.FullName;
                        if ((fi1.Attributes & FileAttributes.Directory) == FileAttributes.Directory && CheckWritePersission(new DirectoryInfo(nodename)) && !HelperFuncs.CheckMMDir(nodename, false))
                        {
                            // Ask if they want to switch to the startup dir.
                            string message = String.Format(ApwnResources.DirectoryChangeWarning, nodename);
                            // Returns here whatever the answer, so a declined switch skips the
                            // parameterless fallback and its prompts.
                            return new DialogDriver().DontAskMB(message, "dontask_chgdir", 1) == 1 && SetWorkingDirectory(nodename);
                        }
                    }
                }
            }
            // Reached for an empty request, a refused drive or an unusable profile folder.
            bool b = SetStartupDirectory();
            if (b && bCantUse)
            {
                string curDirectory = Directory.GetCurrentDirectory();
                // nodename still holds the refused path because the fallback assignment was
                // skipped when bCantUse was set.
                string message = String.Format(ApwnResources.FloppingDirectory, nodename, curDirectory);
                b = MMMessageBox.Show(Window.GetWindow((Application as IShellApplication).ActiveWindow as ValvoTecWindow), message, ((IApplication)Application).ApplicationTitle, MMMessageBoxButton.OKCancel, MMMessageBoxImage.Information, false) == MMMessageBoxResult.OK;
            }
            return b;
        }

        /// <summary>
        /// Uses the profile startup folder, else the default local application data folder; when
        /// neither is usable it loops on a message and folder browser until a writable folder is
        /// chosen, and cancelling either returns false.
        /// </summary>
        private bool SetStartupDirectory()
        {
            string dir = HelperFuncs.GetProfileStringValue("mmgini", "startupdir", String.Empty);
            if (!String.IsNullOrEmpty(dir))
            {
                dir = dir.TrimStart();
                dir = dir.TrimEnd();
                dir = HelperFuncs.ReplaceEnvironmentVariables(dir);
            }
            if (String.IsNullOrEmpty(dir))
            {
                dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BelneLia", SystemEnvironment.ApplicationNameWithPathVersion);
                CreateAllDirectories(dir);
            }
            if (!String.IsNullOrEmpty(dir))
            {
                FileInfo fi = new FileInfo(dir);
                dir = fi.FullName;
                if ((fi.Attributes & FileAttributes.Directory) == FileAttributes.Directory && CheckWritePersission(new DirectoryInfo(dir)) && !HelperFuncs.CheckMMDir(dir, false))
                {
                    if (SetWorkingDirectory(dir))
                        return true;
                }
            }
            do
            {
                string message = String.Format(ApwnResources.DirectoryPersmission, dir);
                //Bug 100028 - APLUS: SOONER: REW: dialog boxes are running behind the flowsheet
                //use app window is more right than mainwindow
                ValvoTecWindow win = (Application as IShellApplication).ActiveWindow as ValvoTecWindow;
                // Without an active window no prompt can be shown, so false is returned.
                if (win == null)
                {
                    return false;
                }
                if (MMMessageBox.Show(Window.GetWindow(win), message, ((IApplication)Application).ApplicationTitle, MMMessageBoxButton.OKCancel, MMMessageBoxImage.None, false) != MMMessageBoxResult.OK)
                {
                    return false;
                }
                System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();
                folderDlg.Description = ApwnResources.SetWorkingDirectory;
                folderDlg.ShowNewFolderButton = true;
                if (folderDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }
                dir = folderDlg.SelectedPath;
            } while (!((new FileInfo(dir)).Attributes.HasFlag(FileAttributes.Directory) && CheckWritePersission(new DirectoryInfo(dir)) && !HelperFuncs.CheckMMDir(dir, false)));
            // The result of SetWorkingDirectory is not checked; true is returned once a folder
            // passed the tests.
            SetWorkingDirectory(dir);

            try
            {
                // The chosen folder is stored as the new startup setting; failures to store it are
                // ignored.
                HelperFuncs.SESetStringSetting("startupdir", dir, true);
            }
            catch (Exception)
            {
                ;
            }
            return true;
        }

        /// <summary>
        /// Proves writability by creating a randomly named file with a one-byte buffer and
        /// DeleteOnClose, so it is removed when the stream closes; a missing folder or any
        /// exception gives false.
        /// </summary>
        public static bool CheckWritePersission(DirectoryInfo dirInfo)
        {
            try
            {
                if (!dirInfo.Exists)
                    return false;
                using (FileStream fs = File.Create(Path.Combine(dirInfo.ToString(), Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                { }
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Trailing backslashes are trimmed; Directory.CreateDirectory builds any missing parents,
        /// and failures are swallowed so later checks decide usability.
        /// </summary>
        private void CreateAllDirectories(string path)
        {
            string p = path.TrimEnd(new char[] { '\\' });
            try
            {
                if (new DirectoryInfo(p).Exists)
                    return;
                Directory.CreateDirectory(p);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Starts one past the stored counter and skips names that exist, e.g. counter 2 with
        /// "Simulation 3.bkp" present gives k 4, stores 4 and returns cwd\Simulation 4 without the
        /// extension.
        /// </summary>
        private string GetDefaultFilename()
        {
            int k;
            string path = Directory.GetCurrentDirectory() + "\\" + (SystemEnvironment.IsAspenProperties ? "Case " : "Simulation ");
            string ext = SystemEnvironment.IsAspenProperties ? ".aprbkp" : ".bkp";
            k = GetCounter() + 1;
            FileInfo fi = new FileInfo(path + k.ToString() + ext);
            while (fi.Exists)
            {
                k++;
                fi = new FileInfo(path + k.ToString() + ext);
            }
            SetCounter(k);
            return path + k.ToString();
        }
        /// <summary>
        /// Reads an Int32 at offset 0 of memoryFile, shared by every view created on that mapping.
        /// </summary>
        private int GetCounter()
        {
            MemoryMappedViewAccessor accessor = memoryFile.CreateViewAccessor();
            return accessor.ReadInt32(0);
        }
        /// <summary>
        /// Writes the counter back at offset 0 of memoryFile.
        /// </summary>
        private void SetCounter(int value)
        {
            MemoryMappedViewAccessor accessor = memoryFile.CreateViewAccessor();
            accessor.Write(0, value);
        }

        /// <summary>
        /// Only true publishes a show request for the flowsheet screen; false does nothing.
        /// </summary>
        private void ShowFlowsheet(bool show)
        {
            if (show)
            {
                EventAggregator.GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs() { ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.FlowsheetScreenFactory, PaneName = ValvoTec.Infrastructure.ScreenFactoryKeys.FlowsheetScreenFactory, ScreenSubject = new StringScreenSubject(), InitialLocation = ScreenLocation.Default });
            }
        }

        /// <summary>
        /// Calls from a thread other than the document's dispatcher thread are queued with
        /// BeginInvoke, so the method returns before the screen is shown.
        /// </summary>
        public void OnShowHierarchyScreen(string fullPath)
        {
            if (_dispatcher != Dispatcher.CurrentDispatcher)
            {
                _dispatcher.BeginInvoke(new Action<string>(ShowScreen), fullPath);
                return;
            }
            ShowScreen(fullPath);
        }

        /// <summary>
        /// Same marshalling as OnShowHierarchyScreen, but opens a new flowsheet screen.
        /// </summary>
        public void OnShowNewHierarchyScreen(string fullPath)
        {
            if (_dispatcher != Dispatcher.CurrentDispatcher)
            {
                _dispatcher.BeginInvoke(new Action<string>(ShowNewScreen), fullPath);
                return;
            }
            ShowNewScreen(fullPath);
        }

        private void ShowScreen(string fullPath)
        {
            ShowHierarchyScreen(fullPath);
        }

        private void ShowNewScreen(string fullPath)
        {
            ShowNewHierarchyScreen(fullPath);
        }

        /// <summary>
        /// The two public overloads differ only in the screen factory key passed on.
        /// </summary>
        public bool ShowHierarchyScreen(string fullPath)
        {
            return ShowHierarchyScreen(fullPath, ScreenFactoryKeys.FlowsheetScreenFactory);
        }

        public bool ShowNewHierarchyScreen(string fullPath)
        {
            return ShowHierarchyScreen(fullPath, ScreenFactoryKeys.NewFlowsheetScreenFactory);
        }
    }
}
