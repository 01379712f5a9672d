/*
 * Handles opening and importing case files, the Help menu commands, and the close sequence that
 * saves or prompts, then either cancels or tears down per-document state. File actions go through
 * the ApwnApplication and its active ApwnDocument. Help links either publish a ShowScreenEvent for
 * an in-app browser screen or hand the address to the shell. Saved and opened state live in
 * m_bHasBeenSaved and m_bIsDocumentOpened, which the event handlers and IsAppDirty share and
 * OnCloseDocument reads to decide whether to prompt. TryClose and OnCloseDocument coordinate
 * through _inClose and _automationClose: OnCloseDocument skips its save prompt while
 * _automationClose is set, and once _inClose is true TryClose only hides the window and notifies
 * the services layer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Reflection;

using Microsoft.Practices.Unity;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;
using BelneLia.Visualisation.Controls.Support.Commands;
using BelneLia.Visualisation.Controls.Support;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using System.Windows.Markup;
using BelneLia.CommonShell.Controls.Startup;
using Microsoft.Practices.Composite.Presentation;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.EquipmentAnalysis.Infrastructure;
using AxPFSPlotLib;
using BelneLia.ActivationDashboard.Infrastructure;
using Infragistics.Windows;
using Infragistics.Windows.Ribbon;
using Microsoft.Win32;
using Belnelia.EnergyAnalysis.Integration;
using ValvoTec.Infrastructure;
using BelneLia.LanroVex.Modules.StartPage;

namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for the ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        public void RefreshModelPalette()
        {
            // Publishes UpdateModelPaletteEvent with empty EventArgs; any rebuilding is done by
            // the event's subscribers, so this method itself touches no palette state.
            this.UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateModelPaletteEvent>().Publish(new EventArgs());
        }

        #region Automation interface

        public void OpenFile(string pathName)
        {
            // The cast yields null if the host application is not an ApwnApplication, in which
            // case only the file-existence check below can have an effect.
            ApwnApplication app = base.Application as ApwnApplication;
            // A null path skips the existence check and is passed unchanged to FileOpenCommand;
            // only a non-null path naming a missing file is rejected here.
            if (pathName != null && !File.Exists(pathName))
            {
                string title = ApwnResources.LanroVex;
                // The message box title switches to the properties-only product name when
                // MVIsAspenProperties reports that mode.
                if (MMVersionHelper.MVIsAspenProperties())
                {
                    title = ApwnResources.LanroVexProperties;
                }
                MMMessageBox.Show(Window.GetWindow(this), string.Format(ApwnResources.InvalidFile, pathName), title, MMMessageBoxButton.OK, MMMessageBoxImage.Exclamation, false,1, "apwn.chm", -1);
                return;
            }
            // Opening only happens when the application exists and the command reports it can run;
            // otherwise the call silently does nothing.
            if (app != null && app.FileOpenCommand.CanExecute(null))
            {
               app.FileOpenCommand.Execute(pathName); 
               // If, after the open command, the active document still has no case file path
               // (CurrentCaseFile returns null or empty), the document that was created is closed
               // again, so no pathless document is left behind.
               if(string.IsNullOrEmpty(CurrentCaseFile()))
               {
                   app.ExecuteCloseDocumentCommand(null);
               }
            }
        }

        private void OpenFlowsheetScreen(string pathName)
        {
            ApwnApplication app = base.Application as ApwnApplication;
            // Forwards the path to the active document's hierarchy screen; with no application, no
            // active document or a non-ApwnDocument document, this is a no-op.
            if ((app != null) && (null != app.ActiveDocument))
            {
                ApwnDocument doc = app.ActiveDocument as ApwnDocument;
                if (null != doc)
                {
                    doc.OnShowHierarchyScreen(pathName);
                }
            }
        }

        private void ImportFile(string pathName)
        {
            string title = ApwnResources.LanroVex;
            if (MMVersionHelper.MVIsAspenProperties())
            {
                title = ApwnResources.LanroVexProperties;
            }
            ApwnApplication app = base.Application as ApwnApplication;
            // Same rule as OpenFile: a null path is let through, while a non-null path to a
            // missing file shows the invalid-file message and stops.
            if (pathName != null && !File.Exists(pathName))
            {
                MMMessageBox.Show(Window.GetWindow(this), string.Format(ApwnResources.InvalidFile, pathName), title, MMMessageBoxButton.OK, MMMessageBoxImage.Exclamation, false,1, "apwn.chm", -1);
                return;
            }
            // With no document open there is nothing to import into, so the user is told and the
            // same path is opened as a new document through OpenFile instead.
            if (app.ActiveDocument == null)
            {
                //open current file
                MMMessageBox.Show(Window.GetWindow(this), string.Format(ApwnResources.NoDocOpened, pathName), title, MMMessageBoxButton.OK, MMMessageBoxImage.Exclamation, false,1, "apwn.chm", -1);
                OpenFile(pathName);
                return;
            }
            // Import is delegated to the active document; reaching this point means a document
            // exists.
            if (app != null && app.ActiveDocument != null)
            {
                (app.ActiveDocument as ApwnDocument).Import(pathName);
            }
        }

        private string CurrentCaseFile()
        {
            // Returns null when there is no ApwnApplication, no active ApwnDocument or no case;
            // OpenFile treats null and empty the same way.
            ApwnApplication app = base.Application as ApwnApplication;
            if (app != null)
            {
                ApwnDocument doc = app.ActiveDocument as ApwnDocument;
                if (null != doc && null != doc.Case)
                {
                    return doc.Case.CaseFilePath;
                }
            }
            return null;
        }

        #endregion

        #region HELP Command

        /// <summary>
        /// Each Help command is built lazily on first read and cached in its backing field, so
        /// bindings always receive the same ICommand instance.
        /// </summary>
        public ICommand ShowTrainingPageCommand
        {
            get
            {
                if (this._showTrainingPageCommand == null)
                {
                    this._showTrainingPageCommand = new RelayActionCommand<object>((obj) =>
                    {
                        // Any exception from the training component is shown to the user as an
                        // error box instead of propagating out of the command.
                        try
                        {
                            BelneLia.AESTraining.AESTrainingDoc.AESTrainingDoc aesTrainingDoc = new BelneLia.AESTraining.AESTrainingDoc.AESTrainingDoc();
                            aesTrainingDoc.OpenTraining(SystemEnvironment.ApplicationName,
                                                        SystemEnvironment.ExternalVersionString);
                        }
                        catch (Exception ex)
                        {
                            MMMessageBox.Show(this, ex.Message, SystemEnvironment.ApplicationName,
                                MMMessageBoxButton.OK, MMMessageBoxImage.Error, false,1, "apwn.chm", -1);
                        }
                    });
                }

                return this._showTrainingPageCommand;
            }
        }


        /// <summary>
        /// Publishes a ShowScreenEvent asking the browser screen factory to show the address inside
        /// the application; new Uri throws for a null or unparseable string before anything is
        /// published.
        /// </summary>
        public void OpenUri(string uri, bool isSupressed = true)
        {
            this.UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs()
            {
                ScreenFactoryKey = ScreenFactoryKeys.BrowserScreenFactory,
                ScreenSubject = new BrowserScreenSubject()
                {
                    IsSuppressed = isSupressed,
                    Uri = new Uri(uri)
                }
            });
        }

        /// <summary>
        /// Same as the public overload but also sets the browser screen's title; isSupressed is
        /// copied into the screen subject's IsSuppressed.
        /// </summary>
        private void OpenUri(string uri, string title, bool isSupressed = true)
        {
            this.UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs()
            {
                ScreenFactoryKey = ScreenFactoryKeys.BrowserScreenFactory,
                ScreenSubject = new BrowserScreenSubject()
                {
                    IsSuppressed = isSupressed,
                    Title = title,
                    Uri = new Uri(uri)
                }
            });
        }

        public void OpenUriWithDefaultBrowser(string url)
        {
            try
            {
                // Hands the address to the shell so the system's default handler opens it;
                // failures are logged with exception category and medium priority, then reported
                // with a generic message.
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception ex)
            {
                SystemEnvironment.Logger.Log(ex.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Medium);
                MMMessageBox.Show(this, ApwnResources.OpenDefaultBrowserFailed,
                    SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Exclamation, false,1, "apwn.chm", -1);
            }
        }

        public ICommand ShowOnlineDocumentationCommand
        {
            get
            {
                if (_ShowOnlineDocumentationCommand == null)
                {
                    this._ShowOnlineDocumentationCommand = new RelayActionCommand<object>((obj) =>
                    {
                        // Version strings from SystemEnvironment are passed so the documentation
                        // component can choose content; exceptions are shown as an error box like
                        // the training command.
                        try
                        {
                            BelneLia.AESTraining.AESTrainingDoc.AESTrainingDoc aesTrainingDoc = new BelneLia.AESTraining.AESTrainingDoc.AESTrainingDoc();
                            aesTrainingDoc.OpenDocumentation(SystemEnvironment.ApplicationName,
                                                             "",
                                                             "",
                                                             SystemEnvironment.InternalVersionString,
                                                             SystemEnvironment.ExternalVersionString);
                        }
                        catch (Exception ex)
                        {
                            MMMessageBox.Show(this, ex.Message, SystemEnvironment.ApplicationName,
                                MMMessageBoxButton.OK, MMMessageBoxImage.Error, false,1, "apwn.chm", -1);
                        }
                    });
                }

                return this._ShowOnlineDocumentationCommand;
            }
        }

        public ICommand ShowAnimatedTutorialsCommand
        {
            get
            {
                if (_ShowAnimatedTutorialsCommand == null)
                {
                    // Unlike the other web links, this one opens inside the application through
                    // OpenUri with suppression left at its default of true.
                    this._ShowAnimatedTutorialsCommand = new RelayActionCommand<object>((obj) =>
                    {
                        OpenUri("https://support.vendor.example/webteamasp/My/Kb_ProductType.asp?type='TUTORIAL'&TypeName=AnimatedTutorials&family=0&product=4&ProductName=LanroVex&keywords=''&browse=1");
                    });
                }

                return this._ShowAnimatedTutorialsCommand;
            }
        }

        public ICommand ShowLiveChatPageCommand
        {
            get
            {
                if (_showLiveChatPageCommand == null)
                {
                    // These link commands use the composite DelegateCommand type, while others use
                    // RelayActionCommand; both are exposed only as ICommand.
                    this._showLiveChatPageCommand = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>(x =>
                    {
                        OpenUriWithDefaultBrowser("https://esupport.vendor.example/S_ChatOpener");
                    });
                }

                return this._showLiveChatPageCommand;
            }
        }

        public ICommand ShowSupportCenterCommand
        {
            get
            {
                if (_showSupportCenterCommand == null)
                {
                    this._showSupportCenterCommand = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>(x =>
                    {
                        OpenUriWithDefaultBrowser("https://support.vendor.example");
                    });
                }

                return this._showSupportCenterCommand;
            }
        }

        public ICommand ShowLinkedInPageCommand
        {
            get
            {
                if (_showLinkedInPageCommand == null)
                {
                    this._showLinkedInPageCommand = new RelayActionCommand<object>((obj) =>
                    {
                        // The LinkedIn address is read from the configuration entry
                        // AspenUpdateLinkedInPageUrl at execution time, not when the command is
                        // created.
                        OpenUriWithDefaultBrowser(SystemEnvironment.ConfigurationInfo["AspenUpdateLinkedInPageUrl"]);
                    });
                }

                return this._showLinkedInPageCommand;
            }
        }

        public ICommand ShowSupportPageCommand
        {
            get
            {
                if (_showSupportPageCommand == null)
                {
                    this._showSupportPageCommand = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>(x =>
                    {
                        OpenUriWithDefaultBrowser("https://esupport.vendor.example/S_Login?startURL=%2FS_CaseSubmit");
                    });
                }

                return this._showSupportPageCommand;
            }
        }

        public ICommand ShowLanroVexPageCommand
        {
            get
            {
                // The IsAspenProperties branch is chosen once, when the command is first built; a
                // later change to that flag does not switch the cached command to the other
                // address.
                if (_showLanroVexPageCommand == null)
                {
                    if (SystemEnvironment.IsAspenProperties)
                    {
                        this._showLanroVexPageCommand = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>(x =>
                        {
                            OpenUriWithDefaultBrowser("https://support.vendor.example/AllFrameFile.asp?/supportpublicasp/ProductPublic.asp?id1=2427&id2=''&id3=all");
                        });
                    }
                    else
                    {
                        this._showLanroVexPageCommand = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>(x =>
                        {
                            OpenUriWithDefaultBrowser("https://support.vendor.example/AllFrameFile.asp?/supportpublicasp/ProductPublic.asp?id1=4&id2=Aspen%20Plus&id3=all&id4=26.0");
                        });
                    }
                }

                return this._showLanroVexPageCommand;
            }
        }
        #endregion

        #region Close Command

        private void CloseCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Routes the close command into the normal window close path.
            this.Close();
        }

        #endregion
        /// <summary>
        /// Updates the saved flag only once a document has been opened and the change is not coming
        /// from the simulation services; otherwise the call is ignored.
        /// </summary>
        private void SetDocumentSaved(bool value)
        {
            if (m_bIsDocumentOpened && !m_triggerfromsimservices)
            {
                m_bHasBeenSaved = value;
            }
        }

        /// <summary>
        /// Marks the document as saved (subject to SetDocumentSaved's conditions) and also passes 0
        /// to MmgSor.GRsetmodM in the unmanaged layer.
        /// </summary>
        public void ResetModifyFlag()
        {
            SetDocumentSaved(true);
            BelneLia.LanroVex.UnmanagedWrapper.MmgSor.GRsetmodM(0);
        }

        /// <summary>
        /// One-way switch: nothing in these members ever sets m_bIsDocumentOpened back to false.
        /// </summary>
        public void SetDocumentOpenedFlag()
        {
            if (!m_bIsDocumentOpened)
            {
                m_bIsDocumentOpened = true;
            }
        }

        /// <summary>
        /// Dirty means not saved; m_bHasBeenSaved starts from whatever the class initialises it to
        /// until a handler or ResetModifyFlag changes it.
        /// </summary>
        public bool IsAppDirty()
        {
            return !m_bHasBeenSaved;
        } 

        /// <summary>
        /// Routes an event with DirtyFlag false through OnSetDocumentDirty, which stores false in
        /// m_bHasBeenSaved, so after this IsAppDirty returns true.
        /// </summary>
        private void OnEASetDocumentDirtyEvent(EventArgs e)
		{
			OnSetDocumentDirty(new SetDocumentDirtyEventArg()
			{
				DirtyFlag = false,
				Source = "ActivatedEA"
			});
		}

        private void OnSetDocumentDirty(SetDocumentDirtyEventArg e)
        {
            // DirtyFlag is copied directly into m_bHasBeenSaved, so true marks the document saved
            // and false marks it unsaved; unlike SetDocumentSaved, this ignores the opened and
            // simulation-services conditions.
            m_bHasBeenSaved = e.DirtyFlag;
        }
        private void OnSetDocumentOpened(SetDocumentOpenedEventArg e)
        {
            // Same one-way update as SetDocumentOpenedFlag, driven by the document-opened event.
            if (!m_bIsDocumentOpened)
            {
                m_bIsDocumentOpened = true;
            }

        }

        private void OnRibbonTabsRequestingEvent(RibbonTabsRequestingEventArgs e)
        {
            // Builds a plot-format contextual ribbon tab for the plot carried in e.Tag; if the tag
            // is not an AxPfsplot, the cast passes null.
            PlotFormatRibbon plotFormatRibbon = new PlotFormatRibbon();
            AxPfsplot plot = e.Tag as AxPfsplot;
            plotFormatRibbon.SetPlotToFormat(plot, true);

            // Hands back exactly one contextual tab through the event args for the requester to
            // display.
            e.ContextualRibbonTabs = new RibbonTabItem[]{ plotFormatRibbon };
        }

        #region TryClose
        /// <summary>
        /// Try Close application from automation.
        /// </summary>
        public void TryClose()
        {
            // _inClose is set by OnCloseDocument once a close has passed its cancel checks, so a
            // second close request from automation only hides the window and notifies the services
            // layer.
            if (_inClose)
            {
                Hide(); // Hide this shell window asap.

                // Need to explicitly let the autosave engine catch up. After this
                // notification is received by the services layer this application
                // will be closed. At the closure time there is already another
                // instance running which will collide with saving to the same
                // autosave location.
                ApwnApplication app = this.Application as ApwnApplication;
                // Assumes the application is an ApwnApplication here; the notification is skipped
                // when no ApwnDocument is active.
                ApwnDocument doc = app.ActiveDocument as ApwnDocument;
                if (doc != null)
                {
                    CxsDataProvider cxsViewModel = this.UnityContainer.Resolve<CxsDataProvider>();
                    // Failures while invoking the ShellClosed custom action are swallowed, so the
                    // hide still stands even if the services layer cannot be notified.
                    try
                    {
                        cxsViewModel.InvokeAction(
                            @"Top.appModelV8.Custom Actions",
                            "ShellClosed", false);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                // Need to explicitly single it is automation close.
                _automationClose = true;
                // OnCloseDocument skips its save prompt while _automationClose is true, so the
                // flag is raised only for the duration of this Close call and cleared again
                // afterwards.
                Close();
                _automationClose = false;
            }
        }

        /// <summary>
        /// Returns true for a file that does not exist yet, and false only when an existing file
        /// carries the read-only attribute; e.g. a new case path with no file on disk counts as
        /// writable.
        /// </summary>
        private bool CanWriteToFile(string fn)
        {
            // check whether the file is write-protected
            if (File.Exists(fn) &&
                (File.GetAttributes(fn) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                return false;
            }

            return true;
        }

        private bool CanWriteToFolder(string path)
        {
            try
            {
                // Only UnauthorizedAccessException is mapped to false; any other exception from
                // reading the folder's access control propagates to the caller.
                Directory.GetAccessControl(path);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the close decision: guards that can cancel, an optional save prompt, then teardown
        /// when the close goes ahead. The incoming e.Cancel value is kept unless a branch changes
        /// it, and the finally block resets the closing cause whenever the result is cancelled.
        /// </summary>
        internal void OnCloseDocument(CancelEventArgs e)
        {
            try
            {
                // Records the application as the closing cause first, so code reacting to the
                // close sees it; the finally block restores None on cancel.
                FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.Application);

                // The model library save request is published before any cancel check, so it
                // happens even when the close is later cancelled.
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ModelLibrarySaveEvent>().Publish(new ModelLibrarySaveEventArgs());

                bool areEconomicsAnalysisStillRunning = (_activeDocument != null) && _activeDocument.IsEconnomicsAnalysisStillRunningNew();
                bool send2Economics = false;
                // Running economics analyses block the close; the cancelled args are still passed
                // to base.OnClosing, as in the next guard.
                if (areEconomicsAnalysisStillRunning)
                {
                    e.Cancel = true;
                    base.OnClosing(e);
                    return;
                }

                if (ShouldStopClosingAfterRequesting())
                {
                    e.Cancel = true;
                    base.OnClosing(e);
                    return;
                }

                // A run lock also cancels the close, but unlike the two guards above it returns
                // without calling base.OnClosing.
                if (_isRunLocked)
                {
                    e.Cancel = true;
                    return;
                }

                // From here on the window counts as closing for TryClose, even if the user later
                // cancels at the save prompt.
                _inClose = true;

                IApwnApplication app = this.Application as IApwnApplication;

                // StoreValueEvent is published before the dirty check, which gives subscribers a
                // chance to store pending values first.
                UnityContainer.Resolve<IEventAggregator>().GetEvent<StoreValueEvent>().Publish(new StoreValueEventArgs());
                ApwnDocument doc = app.ActiveDocument as ApwnDocument;

                if (null != doc && null != doc.Case)
                {
                    // A prompt is considered when the document is marked unsaved, MMGRinqmod
                    // returns 1, or, outside the IsAspenProperties mode, the PSV document reports
                    // itself dirty.
                    if ((IsAppDirty()) || (!m_bHasBeenSaved)
                        || (HelperFuncs.MMGRinqmod() == 1)
                        || ((!SystemEnvironment.IsAspenProperties) && (doc.PsvDocumentIsDirty())))
                    {
                        // Place holder for Autosave check for suppress prompt.
                        if (!_automationClose)
                        {
                            // When MMGetSuppressM returns 1, neither the prompt nor the backup
                            // deletion happens, and e.Cancel keeps its incoming value.
                            if (1 != BelneLia.LanroVex.UnmanagedWrapper.MmgSor.MMGetSuppressM())
                            {
                                // If the save dialog has already been shown, the close proceeds
                                // without asking again.
                                if (bSaveDlgPopuped)
                                {
                                    e.Cancel = false;
                                }
                                else
                                {
                                    MMMessageBoxResult res = MMMessageBox.Show(
                                        this,
                                        String.Concat(ApwnResources.ApwnApplicationSaveChagnesTo, System.IO.Path.GetFileName(app.ActiveDocument.Case.CaseFilePath), "?"),
                                        MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.YesNoCancel,
                                        MMMessageBoxImage.Question, false,1, "apwn.chm", -1);

                                    if (res == MMMessageBoxResult.Yes)
                                    {
                                        e.Cancel = false;
                                        //Save to file before close
                                        string fn = app.ActiveDocument.Case.CaseFilePath;
                                        // Saving needs both an existing-file write check and a
                                        // folder access check; failing either shows the
                                        // write-protected message and cancels the close, so
                                        // unsaved work is not lost.
                                        if (!CanWriteToFile(fn) ||
                                            !CanWriteToFolder(System.IO.Path.GetDirectoryName(fn)))
                                        {
                                            string strWriteProtected = String.Format(ApwnResources.WriteProtected, fn);
                                            MMMessageBox.Show(this, strWriteProtected, MMVersionHelper.MVGetI18nProductNameM(),
                                                MMMessageBoxButton.OK, MMMessageBoxImage.Exclamation, false,1, "apwn.chm", -1);

                                            e.Cancel = true;
                                        }

                                        if (!e.Cancel)
                                        {
                                            ApwnApplication appx = this.Application as ApwnApplication;

                                            // In PropertySetMode the simulation environment is
                                            // restored before saving, and economics analysis is
                                            // shut down with send2Economics true, so the teardown
                                            // below does not shut it down a second time.
                                            if (appx.ActiveDocument.ActiveMode == ProblemModes.PropertySetMode)
                                            {
                                                RestoreSimEnvironment();
                                            }

                                            send2Economics = true;
                                            ShutDownEconomicsAnalysis(send2Economics);

                                            (appx.ActiveDocument as ApwnDocument).SaveCommand.Execute(null);

                                            // Remove temp econ files.
                                            doc.CleanUpTempEconFileStuff();
                                        }
                                    }
                                    else if (res == MMMessageBoxResult.Cancel)
                                    {
                                        e.Cancel = true;
                                    }
                                    else
                                    {
                                        // Answering No discards changes: the emergency backup is
                                        // deleted and the close continues with send2Economics
                                        // still false.
                                        DeleteEmergencyBackupFile();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // An automation close never prompts; it deletes the backup and lets
                            // the close continue, so unsaved changes are dropped. The same
                            // deletion happens when nothing is dirty or no case is loaded.
                            DeleteEmergencyBackupFile();
                        }
                    }
                    else
                    {
                        DeleteEmergencyBackupFile();
                    }
                }
                else
                {
                    DeleteEmergencyBackupFile();
                }

                // Teardown runs only when nothing above cancelled the close; e.g. after Yes with a
                // writable path, send2Economics is true and the economics shutdown below is
                // skipped.
                if (!e.Cancel)
                {
                    // Shut down the Economics Analysis if  have not done so.
                    if (!send2Economics)
                    {
                        ShutDownEconomicsAnalysis(send2Economics);
                    }

                    // Remove temp econ files.
                    if (_activeDocument != null)
                    {
                        // Temporary economics files are cleaned again through _activeDocument,
                        // which also covers the paths where no save happened.
                        _activeDocument.CleanUpTempEconFileStuff();
                    }

                    // Clears cached economics and data-provider state so a later document starts
                    // without the previous document's values.
                    _activateEconomicsCommandIsChecked = null; 

                    _adsDataProvider = null;
                    _adsDataProviderContext = null;

                    if (_txtProcessInfo != null)
                    {
                        _txtProcessInfo.Content = null;
                    }
                    _txtProcessInfo = null;

                    bSendToEconomicCommand = true;

                    // Every screen except those from the marketplace screen factory is closed.
                    CloseScreens(x => x.ScreenFactoryKey != ScreenFactoryKeys.AspenMarketPlaceScreenFactory);

                    // Hide Navigation Panel for Aspen V10. 
                    NavigatorBar.Visibility = Visibility.Collapsed;

                    // on closing with relsim data
                    if (_activeDocument != null && _activeDocument.ActiveMode == ProblemModes.PropertySetMode)
                    {
                        // Leaving PropertySetMode with relief-simulation data requires telling the
                        // PSV messenger to leave its environment; it is skipped if resolution
                        // yields null.
                        IPSVMessager psvMessenger = this.Container.Resolve<IPSVMessager>();
                        if (psvMessenger != null)
                            psvMessenger.LeavePSVEnvironment();
                    }
                    // Energy analysis cleanup applies only outside the IsAspenProperties mode, and
                    // any exception from it is caught and ignored so the rest of the teardown
                    // still runs.
                    if (!SystemEnvironment.IsAspenProperties)
                    {
                        try
                        {
                            Belnelia.EnergyAnalysis.Integration.StartEnergyAnalysis easAnalysis = (Belnelia.EnergyAnalysis.Integration.StartEnergyAnalysis)StartEnergyAnalysis;
                            if (easAnalysis != null)
                            {
                                // for destroying static objects created by EAS
                                easAnalysis.DestroyStaticObjects();

                                // If LanroVex closes an opened file, we will try
                                // to clean up account table entry. 
                                if (_activeDocument != null && _activeDocument.Case != null)
                                {
                                    // Removes the closing case's entry from the energy analysis
                                    // account table; this requires both an active document and a
                                    // case.
                                    easAnalysis.RemoveClosedFile(_activeDocument.Case.CaseFilePath);
                                }
                            }

                            ResetRibbonButtonsInEnergyAnalysisEnvironment();
                        }
                        catch (Exception exp)
                        {
                            string errmsg = exp.Message;
                        }
                    }

                    // Unit set, watch utility and batch plot watcher are unloaded in this order,
                    // with the watch utility removed before its nested ribbon group goes away.
                    UnloadUnitSet();

                    // destroy before unloading nested ribbon group 
                    UnloadWatchAddnewUtility();
                    UnloadBatchPlotWatcher();
                    IsFindObjectEnabled = false;

                    // Synchronously invoking an empty action at Loaded priority blocks until
                    // dispatcher work queued at higher priority has been processed, so pending UI
                    // updates from the teardown are flushed before the method returns.
                    this.Dispatcher.Invoke(() =>
                    {
                        
                    }, DispatcherPriority.Loaded);

                }
            }
            finally
            {
                // Runs on every exit path, including the early returns and exceptions, so a
                // cancelled close never leaves the cause set to Application.
                if (e.Cancel)
                {
                    // Close was cancelled, reset the FormClosingCause
                    FormClosingCauseHelper.UpdateClosingCause(FormClosingCause.None);
                }
            }
        }
        #endregion

        private void ResetRibbonButtonsInEnergyAnalysisEnvironment()
        {
            // Resets the energy analysis ribbon state: not transferred, zero scenarios, no
            // scenario node selected and the refresh button collapsed; then raises change
            // notifications so the bound ribbon picks up the values.
            _isTransfered = false;
            _scenarioCounter = 0;
            _isScenarioNodeSelected = false;
            _refreshButtonVisible = Visibility.Collapsed;

            RefreshRibbonButtonsInEnergyAnalysisEnvironment();
        }

        private void RefreshRibbonButtonsInEnergyAnalysisEnvironment()
        {
            // Raises PropertyChanged for each bound visibility and command property so the ribbon
            // re-reads them; a property missing from this list would keep showing its old state
            // after a reset.
            this.OnPropertyChanged("AddSavingPotentialsButtonVisible");
            this.OnPropertyChanged("RefreshButtonVisible");

            this.OnPropertyChanged("StartEACCommand");
            this.OnPropertyChanged("EACAddSetupCommand");
            this.OnPropertyChanged("EACRefreshCommand");
            this.OnPropertyChanged("AddSavingPotentialsCommand");
            this.OnPropertyChanged("AddScenarioCommand");
            this.OnPropertyChanged("EACAddProjectCommand");
            this.OnPropertyChanged("EACRemoveProjectCommand");
            this.OnPropertyChanged("EACCompareProjectCommand");
            this.OnPropertyChanged("RemoveScenarioCommand");
            this.OnPropertyChanged("CompareScenariosCommand");
            this.OnPropertyChanged("AddXchangerCommand");
            this.OnPropertyChanged("RelocateXchangerCommand");
            this.OnPropertyChanged("ModifyXchangerCommand"); 
            this.OnPropertyChanged("AddSavingPotentialsButtonVisible"); 
            this.OnPropertyChanged("RefreshButtonVisible");
            this.OnPropertyChanged("ViewCopyIndepentlyCommand"); 
        }
    }
}
