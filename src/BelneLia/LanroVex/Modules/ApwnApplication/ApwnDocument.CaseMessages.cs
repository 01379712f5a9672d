/*
 * Reacts to message batches raised by the connected simulation case and turns each message into
 * document or shell actions: showing browsers and plots, status and refresh updates, bookkeeping
 * for file open and save, wait-bar tracking, dialogs, scripts and the start and end of runs.
 * Messages are matched by number and by CxsMessageType, in the order they arrive in each batch.
 * Because the case can raise messages off the UI thread, work is marshalled in several ways. Work
 * for the document itself goes through _dispatcher. Shell work goes through _SyncContext or the
 * application dispatcher, and wait items go through the application's WaitDispatcher. The handler
 * shares state with the rest of the document through _refreshPending, openDocPath, the
 * compound-document properties, ObjectSolving and runCode. BeforeRun and the SimStarted, SimStoped
 * and SolutionRefresh helpers let other parts subscribe to run events without null checks of their
 * own.
 */
using LanroVex.Modules.ApwnSimulation;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.CompositeDoc;
using BelneLia.EquipmentAnalysis.UserInterface;
using BelneLia.Visualisation.CommonShell;
using BelneLia.WpfControls.Engineering;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Handler for the case's message event. Messages are first tested for the data browser and
        /// stream plot numbers. After that, Data messages are dispatched by Number, BeforeProcess
        /// goes to BeforeRun, and the cancel, completed and error types go to AfterRun. Each branch
        /// that needs the UI thread compares _dispatcher with Dispatcher.CurrentDispatcher. It runs
        /// inline when they match and queues the work otherwise, so queued work runs after this
        /// loop ends.
        /// </summary>
        private void _case_Message(object sender, CxsMessageEventArgs e)
        {

            // A return inside the loop drops every later message in the same batch. The
            // early returns for IsAspenProperties and null
            // MessageData do this, so put new handlers that must always run ahead of them.
            foreach (CxsMessage msg in e.Messages)
            {
                // ShowDataBrowser passes its first data item, or null when there are no items, to
                // OnShowDataBrowser.
                if (msg.Number == (int)MessageId.ShowDataBrowser)
                {
                    OnShowDataBrowser(msg.MessageData.Count > 0 ? msg.MessageData[0] : null);
                }
                // This test is separate from the one above, so a ShowDataBrowser message also goes
                // through this test and, failing it, through the MessageType branches below.
                if (msg.Number == (int)MessageId.ShowStreamPlot)
                {
                    OnShowStreamPlot(msg.MessageData.Count > 0 ? msg.MessageData[0] : null);
                }
                else if (msg.MessageType == CxsMessageType.Data)
                {
                    // Every Data message not caught by the stream plot test is written to debug
                    // output with its number before it is dispatched.
                    Debug.WriteLine("Message Special ID" + msg.Number);
                    // SpecialSimulationSeparator carries a severity in item 0 and an optional node
                    // name in item 1. Item 0 is cast directly, so this message must have at least
                    // one item.
                    if (msg.Number == (int)MessageId.SpecialSimulationSeparator)
                    {
                        int severity = (int)msg.MessageData[0];
                        string nodeName = msg.MessageData.Count > 1 ? (string)msg.MessageData[1] : null;

                        // Off the UI thread the callback is queued and runs later. On it, the
                        // callback runs at once, before the next message in the batch.
                        if (_dispatcher != Dispatcher.CurrentDispatcher)
                        {
                            _dispatcher.BeginInvoke(new Action<int, string>(OnSimulationConnectingMessage),
                                                    severity, nodeName);
                        }
                        else
                        {
                            OnSimulationConnectingMessage(severity, nodeName);
                        }
                    }
                    else if (msg.Number == (int)MessageId.ObjectSolving)
                    {
                        // With two or more items the object name is the second item. With one item
                        // it is the first. With none, the solving object is cleared. Each case
                        // then moves on to the next message in the batch.
                        if (msg.MessageDataCount == 0)
                        {
                            ObjectSolving = null;
                            continue;
                        }
                        else if (msg.MessageDataCount > 1)
                        {
                            ObjectSolving = msg.MessageData[1] as string;
                            continue;
                        }
                        else
                        {
                            ObjectSolving = msg.MessageData[0] as string;
                            continue;
                        }
                    }
                    else if (msg.Number == (int)MessageId.StatusMessage)
                    {
                        if (msg.MessageData == null)
                            return;

                        // Item 0 is cast to string. A missing or empty status text is not
                        // forwarded at all.
                        var statusMesg = msg.MessageData.Count > 0 ? (string)msg.MessageData[0] : null;
                        if (!string.IsNullOrEmpty(statusMesg))
                        {
                            if (_dispatcher != Dispatcher.CurrentDispatcher)
                            {
                                // Status text is queued at Input priority, which is above
                                // Background, so it is shown ahead of background dispatcher work.
                                _dispatcher.BeginInvoke(DispatcherPriority.Input, new Action<string>(OnStatusMessage), statusMesg);
                            }
                            else
                            {
                                OnStatusMessage(statusMesg);
                            }
                        }
                    }
                    else if (msg.Number == (int)MessageId.RefreshMessage)
                    {
                        // Item 0 names the analysis component to refresh. With no items the value
                        // becomes -1.
                        int refreshMsg = msg.MessageData.Count > 0 ? (int)msg.MessageData[0] : -1;
                        // While SuspendRefresh is set, component refreshes are skipped, but the
                        // completion test further down still runs.
                        if (!SuspendRefresh)
                        {
                            // Only these four components lead to a refresh. Any other value skips
                            // straight to the completion test.
                            if (refreshMsg == (int)AnalysisComponents.Convergence
                             || refreshMsg == (int)AnalysisComponents.Summary
                             || refreshMsg == (int)AnalysisComponents.Properties
                             || refreshMsg == (int)AnalysisComponents.Hydraulics)
                            {
                                // Don't queue a refresh if one is already pending

                                if (!_refreshPending.Contains(refreshMsg))
                                {
                                    // _refreshPending holds components whose refresh has been
                                    // queued. Only the off-thread path adds to it, so a burst of
                                    // Summary messages from a worker thread queues one
                                    // OnRefreshMessage. Until the entry is removed, later messages
                                    // for that component queue nothing.
                                    if (_dispatcher != Dispatcher.CurrentDispatcher)
                                    {
                                        _refreshPending.Add(refreshMsg);
                                        _dispatcher.BeginInvoke(DispatcherPriority.Input, new Action<int>(OnRefreshMessage), refreshMsg);
                                    }
                                    else
                                    {
                                        // On the UI thread the refresh runs inline and nothing is
                                        // added to _refreshPending, so repeated messages each
                                        // refresh at once.
                                        OnRefreshMessage(refreshMsg);
                                    }
                                    // Properties, Hydraulics and Convergence mark _isCAUptoDate
                                    // false, but Summary does not. This sits inside the pending
                                    // test, so a duplicate message leaves the flag as it was.
                                    if (refreshMsg == (int)AnalysisComponents.Properties || refreshMsg == (int)AnalysisComponents.Hydraulics
                                        || refreshMsg == (int)AnalysisComponents.Convergence)
                                    {
                                        _isCAUptoDate = false;
                                    }
                                }
                                // Summary reinitializes the plot on every message, even when a
                                // Summary refresh is already pending, because this test is outside
                                // the pending check.
                                if (refreshMsg == (int)AnalysisComponents.Summary)
                                {
                                    ReinitializeCAPlotWhenReInitializeSimu();
                                }
                            }
                        }
                        // Refresh message with component indicating process is complete
                        if (refreshMsg == 123)
                        {
                            //Trigger 'WaitForEventFinished'flag when the process is completed.
                            this._dispatcher.Invoke(DispatcherPriority.Background, new Action(
                             () =>
                             {
                                 // Dispatcher.Invoke keeps this handler waiting until the action
                                 // has run at Background priority. Any exception from InvokeAction
                                 // is swallowed, so the rest of the batch is still handled.
                                 try
                                 {
                                     _case.InvokeAction("Top.appModelV8.Custom Actions", "WaitForEventFinished", true);
                                 }
                                 catch (System.Exception)
                                 {
                                 }
                             }));
    
                        }
                    }
                    else if (msg.Number == (int)MessageId.ClosedocViaAutomation)
                    {
                        // AutomationClose is posted to the synchronization context and runs after
                        // this loop rather than inside it. The document is passed as state, but
                        // the lambda uses this directly.
                        _SyncContext.Post((a) =>
                        {
                            (Application as ApwnApplication).AutomationClose(this);
                        }, this);
                    }
                    else if (msg.Number == (int)MessageId.FileOpen)
                    {
                        // FileOpen: item 0 is a format code and item 1 a path. Codes 0 and 1 open
                        // a document, 2 records a compound-document root file, and 3 records a
                        // compound-document working directory. Any other code does nothing. With
                        // no items the code defaults to 0 and the path to null.
                        string strFileName = msg.MessageData.Count > 1 ? (string)msg.MessageData[1] : null;
                        int fileFormat = msg.MessageData.Count > 0 ? (int) msg.MessageData[0] : 0;
                        if (fileFormat == 0 || fileFormat == 1)
                        {
                            // Top.appModelV8.Custom_Actions.OpenDoc(filename,boolean)
                            // Was it from file open command or compdoc open command

                            // record the path to compare with CxsDocumentProperties message.
                            // If the path is different between this message and the
                            // OnBeforeOpenDocument, we the open document event is ignored.
                            // This is due to devenv issue with OLE mandating hwnd is open for
                            // the message to be sent, but hwnd is created only on the first idle time.
                            // In order to avoid waiting for the hwnd, this routine allows opendocument
                            // to be called without waiting
                            openDocPath = strFileName;
                            // An ordinary open clears any compound-document state left over from
                            // an earlier FileOpen message.
                            CompoundDocRootFile = null;
                            IsCompoundDoc = false;
                            // The case working directory follows the file only when a case is
                            // connected. For example, C:\work\model.dat sets it to C:\work, while
                            // a null or empty path leaves it unchanged.
                            if (!string.IsNullOrEmpty(strFileName) && _case != null && _case.IsConnected)
                            {
                                _case.CaseWorkingDirectory = Path.GetDirectoryName(strFileName);
                            }
                            _SyncContext.Post((a) =>
                            {
                                // Code 1 asks for a new document and code 0 for an existing one.
                                // The lambda reads msg again when it finally runs on the context.
                                bool createNew = msg.MessageData.Count > 0 ? (int)msg.MessageData[0] == 1 : false;
                                (Application as ApwnApplication).AutomationOpen(strFileName, createNew);
                            }, null);
                        }
                        else if (fileFormat == 2)
                        {
                            // compdoc root file
                            openDocPath = strFileName;
                            // For a compound root, openDocPath and CompoundDocRootFile hold the
                            // same path, and no open is posted here.
                            CompoundDocRootFile = openDocPath;
                            IsCompoundDoc = true;
                            if (!string.IsNullOrEmpty(strFileName) && _case != null && _case.IsConnected)
                            {
                                _case.CaseWorkingDirectory = Path.GetDirectoryName(strFileName);
                            }
                        }
                        else if (fileFormat == 3)
                        {
                            // compdoc working directory
                            CompoundDocWorkingDirectory = strFileName;
                        }
                    }
                    else if (msg.Number == (int)MessageId.FileSave)
                    {
                        // With two or more items, item 1 is the saved path passed to OnSaveEvent.
                        // With fewer items only the modify flag is reset and the finish signal is
                        // sent.
                        if ( msg.MessageData.Count > 1 )
                        {
                            string strFileName = msg.MessageData.Count > 1 ? (string)msg.MessageData[1] : null;
                            int fileFormat = (int)msg.MessageData[0];
                            _SyncContext.Post((a) =>
                            {
                                try
                                {
                                    // The finally block makes resetModifyFlag and the
                                    // WaitForEventFinished action run even when OnSaveEvent
                                    // throws. The outer catch swallows exceptions from either, so
                                    // none escapes onto the synchronization context.
                                    try
                                    {
                                        (Application as ApwnApplication).OnSaveEvent(strFileName);
                                    }
                                    finally
                                    {
                                        resetModifyFlag();
                                        _case.InvokeAction("Top.appModelV8.Custom Actions", "WaitForEventFinished", true);
                                    }
                                }
                                catch (System.Exception)
                                {
                                }

                            }, null);
                        }
                        else
                        {
                            // This is the same reset and finish signal as above, without a save
                            // event.
                            _SyncContext.Post((a) =>
                            {
                                try
                                {
                                    resetModifyFlag();
                                    _case.InvokeAction("Top.appModelV8.Custom Actions", "WaitForEventFinished", true);
                                }
                                catch (System.Exception)
                                {
                                }

                            }, null);
                        }

                    }
                    else if (msg.Number == (int)MessageId.DataShareMessage)
                    {
                        // DataShareMessage: item 1 is a command string matched against fixed
                        // names. With fewer than two items the message does nothing.
                        if (msg.MessageData.Count > 1)
                        {
                            string strMessage = msg.MessageData.Count > 1 ? (string)msg.MessageData[1] : null;

                            // "Main Window" only activates the active shell window, when that
                            // window is a ValvoTecWindow.
                            if (strMessage == "Main Window")
                            {
                                _SyncContext.Post((a) =>
                                {
                                    var appShellWindow = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                                    if (appShellWindow != null)
                                    {
                                        appShellWindow.Activate();
                                    }
                                }, null);
                            }
                            // This test starts a new chain, so "Main Window" is also checked
                            // against the names below, none of which it matches.
                            if (strMessage == "Control Panel")
                            {
                                _SyncContext.Post((a) =>
                                {
                                    var appShellWindow = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                                    if (appShellWindow != null)
                                    {
                                        appShellWindow.ExecuteShowControlPanelCommand(null);
                                    }
                                }, null);
                            }
                            else if (strMessage == "Home Tab")
                            {
                                _SyncContext.Post((a) =>
                                {
                                    var appShellWindow = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                                    if (appShellWindow != null)
                                    {
                                        appShellWindow.SelectHomeTab(ActiveMode);
                                    }
                                }, null);
                            }
                            else if (strMessage.StartsWith("Data!"))
                            {
                                // The "Data!" prefix is stripped and the path is rebuilt with
                                // dots. For example, "Data!Blocks!B1!Data!Input" becomes
                                // "Blocks!B1!Data!Input", then "Blocks!B1.Input", then
                                // "Blocks.B1.Input". OnShowDataBrowser is called directly here,
                                // not posted.
                                strMessage = strMessage.Substring(5);
                                strMessage = strMessage.Replace("!Data!", ".");
                                strMessage = strMessage.Replace("!", ".");
                                OnShowDataBrowser(strMessage);
                            }
                            else if (strMessage == "Batch Submit")
                            {
                                // Batch Submit and Run Settings call the shell window on the
                                // current thread, unlike the posted branches above.
                                var appShellWindow = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                                if (appShellWindow != null)
                                {
                                    appShellWindow.ExecuteOptionsCommand("Batch Run");
                                }
                            }
                            else if (strMessage == "Run Settings")
                            {
                                var appShellWindow = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                                if (appShellWindow != null)
                                {
                                    appShellWindow.ExecuteOptionsCommand("Run Settings");
                                }
                            }
                            else if (strMessage == "PDBGet")
                            {
                                var appWindow = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                                if (appWindow != null)
                                {
                                    // PDBGet looks up the dialog type by name in the forms catalog
                                    // and resolves it from the container. If the lookup returns
                                    // null or the resolved object is not a Window, nothing is
                                    // shown.
                                    Type type = UnityContainer.Resolve<MMFormsCatalog>().LookupControlType("WpfSimdll.PDBGetDlg");
                                    if (type != null)
                                    {
                                        if (UnityContainer.Resolve(type) is Window win)
                                        {
                                            win.Owner = Window.GetWindow(appWindow);
                                            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                            // ShowDialog keeps this handler waiting until the
                                            // dialog closes. The run commands are refreshed after
                                            // it closes.
                                            win.ShowDialog();
                                            RefreshRunCommands();
                                        }
                                    }
                                }
                            }
                            else if (strMessage == "PDBPut")
                            {
                                var appWindow = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;
                                if (appWindow != null)
                                {
                                    // PDBPut follows the same path as PDBGet with a different
                                    // catalog name.
                                    Type type = UnityContainer.Resolve<MMFormsCatalog>().LookupControlType("WpfSimdll.PDBGetPut");
                                    if (type != null)
                                    {
                                        if (UnityContainer.Resolve(type) is Window win)
                                        {
                                            win.Owner = Window.GetWindow(appWindow);
                                            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                            win.ShowDialog();
                                            RefreshRunCommands();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (msg.Number == (int)MessageId.OpenPSVEntry)
                    {
                        // PSV setup runs now, while the PSV action itself is posted to run later.
                        InitializePSVPlusIfNot();
                        _SyncContext.Post((a) =>
                        {
                            // Three global values are read before the PSV action and written back
                            // after it, so any change the action makes to them is undone. If
                            // StartPSVAction2 throws, the restore and HappFireCalculationCompleted
                            // are skipped.
                            int GlobalCPT = MmgSor.MMinqcpt();
                            int GlobalPGC = MmgSor.MMinqpgc();
                            int GlobalNEC = MmgSor.MMinqnec();
                            this.UnityContainer.Resolve<PSVApplication>().StartPSVAction2(msg.Text);
                            MmgSor.MMsetcpt(GlobalCPT);
                            MmgSor.MMsetpgc(GlobalPGC);
                            MmgSor.MMsetnec(GlobalNEC);
                            HappFuncs.HappFireCalculationCompleted();
                        }, null);

                    }
                    else if (msg.Number == (int)MessageId.WaitProcessBegin)
                    {
                        // Wait begin and end messages run on the application's separate
                        // WaitDispatcher. Without an ApwnApplication or its WaitDispatcher they
                        // are ignored.
                        ApwnApplication app = Application as ApwnApplication;
                        if (app != null && app.WaitDispatcher != null)
                        {
                            // The wait id is item 0 when that item is a boxed int. Otherwise, and
                            // when there are no items, it is -1.
                            app.WaitDispatcher.BeginInvoke((Action<int>)((int item) =>
                                                               {
                                                                   HelperFuncs.AddWaitItem(item, false,false);
                                                               }),
                                                               msg.MessageData.Count > 0 ? msg.MessageData[0] as int? ?? -1 : -1);
                        }
                    }
                    else if (msg.Number == (int)MessageId.WaitProcessEnd)
                    {
                        ApwnApplication app = Application as ApwnApplication;
                        if (app != null && app.WaitDispatcher != null)
                        {
                            // ReleaseWait gets the id the same way, so it pairs with the
                            // AddWaitItem queued by WaitProcessBegin for the same id.
                            app.WaitDispatcher.BeginInvoke((Action<int>)((int item) =>
                                                               {
                                                                   HelperFuncs.ReleaseWait(item);
                                                               }),
                                                               msg.MessageData.Count > 0 ? msg.MessageData[0] as int? ?? -1 : -1);
                        }
                    }
                    else if (msg.Number == (int)MessageId.TdeVisualize)
                    {
                        // TdeVisualize parses item 0 as an integer view handle and uses item 1 as
                        // the result view name. Invoke waits until the screen is published, and a
                        // handle that does not parse does nothing.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(
                            () =>
                            {
                                int viewneweHandle;
                                if (int.TryParse(msg.MessageData[0].ToString(), out viewneweHandle))
                                {
                                    try
                                    {
                                        // Exceptions from resolving or publishing are shown in a
                                        // message box instead of escaping into the message loop.
                                        UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>()
                                     .Publish(new ShowScreenEventArgs()
                                     {
                                         PaneName = ValvoTec.Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                                         ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                                         ScreenSubject = new TDEResultViewScreenSubject()
                                         {
                                             TDEResultViewName1 = msg.MessageData[1].ToString(),
                                             TDEResultViewCasn1 = string.Empty,
                                             TDEResultViewName2 = string.Empty,
                                             TDEResultViewCasn2 = string.Empty,
                                             TDEResultplotViewHandle = new IntPtr(viewneweHandle)
                                         }
                                     });
                                    }
                                    catch (Exception ee)
                                    {
                                        MMMessageBox.Show(ee.Message);
                                    }
                                }
                            }));
                    }
                    else if (msg.Number == (int)MessageId.TaskError)
                    {
                        // TaskError shows item 0 as an information box. It is posted, so the loop
                        // does not wait on the box.
                        _SyncContext.Post((a) =>
                        {
                            MMMessageBox.Show((string)msg.MessageData[0],
                                    SystemEnvironment.ApplicationName,
                                    MMMessageBoxButton.OK,
                                    MMMessageBoxImage.Information);
                        }, null);
                    }
                    else if (msg.Number == 32978)
                    {
                        // Message 32978 shows the import package dialog modally on the application
                        // dispatcher. Invoke keeps this handler waiting until the dialog closes.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(
                                       () =>
                                       {
                                           ImportPackageDialog importPackage = new ImportPackageDialog();
                                           var appShellWindow = (Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow;

                                           importPackage.Owner = Window.GetWindow(appShellWindow);
                                           // Only an explicit true from ShowDialog finishes the
                                           // import. False or null leaves the import unfinished
                                           // and skips the form update.
                                           bool? isConfirm =importPackage.ShowDialog();
                                           if (isConfirm == true)
                                           {
                                               ImportPackageHelp.FinishImport();

                                               // updating all dialog returned
                                               // from BSO it will also update the flowsheet for custom blocks
                                               // Note - MUST be here as it must execute after addition of BSO
                                               // are complete and FinishImport() has been called
                                               UpdateAllForms();

                                               //Hide WaitBar
                                               appShellWindow.UpdateStatus();
                                           }

                                       }
                                   ));
                    }
                    else if (msg.Number == ApwnDocument.WM_APWNAPP_RUNSCRIPT)
                    {
                        // The script path is the second data item. It runs through the Python
                        // console command of the active shell window, which must be an
                        // ValvoTecWindow.
                        string sScriptFn = msg.MessageDataItem(1).ToString();
                        // The call is queued, so the script runs after this handler returns. The
                        // path is passed as the delegate argument.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                          (Action<string>)new Action<string>(delegate (string sScriptFn1)
                          {
                              ((Application as IShellApplication).ActiveWindow as ValvoTec.ValvoTecWindow).PythonConsoleCommand.Execute(sScriptFn1);
                          }), new object[]
                          {
                              sScriptFn
                          });
                    }
                    else if (msg.Number == ApwnDocument.WM_APML_REFRESH_LIBRARY)
                    {
                        // The library change event is published later on the application
                        // dispatcher, with fresh empty arguments.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                          (Action)delegate
                          {
                              UnityContainer.Resolve<IEventAggregator>().GetEvent<SelectedModelLibrariesChangedEvent>().Publish(new SelectedModelLibrariesChangedEventArgs());
                          },
                          null
                          );
                    }
                    else if (msg.Number == ApwnDocument.WM_APWNAPP_TRIGGERAUTORUN)
                    {
                        if (SystemEnvironment.IsAspenProperties)
                        {
                            return;
                        }
                        // TriggerAutoRun is queued. It does nothing when no case is attached by
                        // the time it runs, and its exceptions are swallowed.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
                        {
                            if(this._case != null)
                            {
                                try
                                {
                                    _case.InvokeAction("Top.appModelV8.Custom Actions", "TriggerAutoRun", false);
                                }
                                catch(System.Exception)
                                {
                                }
                            }
                           
                        }, null);
                    }
                    else if (msg.Number == ApwnDocument.WM_APWNAPP_PFSSETSETTING)
                    {
                        if (SystemEnvironment.IsAspenProperties)
                        {
                            return;
                        }
                        // The settings string in item 1 goes to the first flowsheet screen found
                        // in the main window. Other screens are ignored, and nothing happens
                        // without a ValvoTecWindow.
                        string sSettings = msg.MessageDataItem(1).ToString();
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                          (Action<string>)new Action<string>(delegate (string sSettings1)
                          {
                              ValvoTec.ValvoTecWindow mainWindow = ((ApwnApplication)Application).ActiveWindow as ValvoTec.ValvoTecWindow;
                              if (mainWindow != null)
                              {
                                  foreach (ScreenContentControl sc in mainWindow.SelectScreens(null))
                                  {
                                      // After the settings are applied, the flowsheet animates
                                      // from ApwnControlViewModel.lastBlockExecuted. The break
                                      // stops at the first flowsheet screen.
                                      if (sc.ScreenFactoryKey == ValvoTec.Infrastructure.ScreenFactoryKeys.FlowsheetScreenFactory)
                                      {
                                          ((ApwnFlowsheetControl)sc).SetSettings(sSettings1);
                                          ((ApwnFlowsheetControl)sc).DoAnimate(ApwnControlViewModel.lastBlockExecuted);
                                          break;
                                      }
                                  }
                              }
                          }), new object[]
                          {
                              sSettings
                          });
                    }
                    else if (msg.Number == ApwnDocument.WM_APWNAPP_PFSREFRESH)
                    {
                        // The flowsheet refresh refills scopes with false, either inline on the UI
                        // thread or queued to it.
                        if (_dispatcher != Dispatcher.CurrentDispatcher)
                        {
                            _dispatcher.BeginInvoke(new Action<bool>(RefillScopes), false);
                        }
                        else
                        {
                            RefillScopes(false);
                        }
                    }
                    else if (!(msg.Text != null) || !(msg.Text.Length == 0))
                    {
                        // Any other Data number moves on to the next message whichever way this
                        // test goes.
                        continue;
                    }
                }
                else if (msg.MessageType == CxsMessageType.BeforeProcess)
                {
                    // A BeforeProcess message is dropped once the document is closed. BeforeRun
                    // checks again because a queued call can run after closing.
                    if (IsClosed)
                        continue;

                    if (_dispatcher != Dispatcher.CurrentDispatcher)
                    {
                        _dispatcher.BeginInvoke(new Action<CxsMessage>(BeforeRun),
                                                msg);
                    }
                    else
                    {
                        BeforeRun(msg);
                    }
                }
                else if ((msg.MessageType == CxsMessageType.SimulationCanceled) || //6
                          (msg.MessageType == CxsMessageType.AfterProcessSimErrored) || //4
                          (msg.MessageType == CxsMessageType.SimulationCompleted) || //5
                          (msg.MessageType == CxsMessageType.AfterProcessError))  // 7
                {
                    // The four end-of-run types share AfterRun, which is queued at Input priority
                    // when the message arrives off the UI thread.
                    if (_dispatcher != Dispatcher.CurrentDispatcher)
                    {
                        _dispatcher.BeginInvoke(DispatcherPriority.Input, new Action<CxsMessage>(AfterRun),
                                                msg);
                    }
                    else
                    {
                        AfterRun(msg);
                    }
                }
            }
        }

        private void _case_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }



        /// <summary>
        /// Marks the start of a run. It locks the edit commands in AesXamValueEdit, clears
        /// IsSimNotRunning, stores the message number in runCode and raises SimStarted with that
        /// number. It returns without any effect when the document is closed.
        /// </summary>
        private void BeforeRun(CxsMessage msg)
        {
            if (IsClosed)
                return;

            AesXamValueEdit.LockCommand(true);
            IsSimNotRunning = false;
            runCode = msg.Number;
            SimStartedFun(runCode);
        }
        public event OnSimStarted SimStarted;
        /// <summary>
        /// Raises SimStarted with the given run code. With no subscribers it does nothing.
        /// </summary>
        public void SimStartedFun(int rcode)
        {
            if(SimStarted != null)
            {
                SimStarted(rcode);
            }
        }
        public event OnSimStoped SimStoped;
        /// <summary>
        /// Raises SimStoped when it has subscribers and does nothing otherwise.
        /// </summary>
        public void SimStopedFun()
        {
            if (SimStoped != null)
            {
                SimStoped();
            }
        }
        #region SA optimize

        public event OnSolutionRefresh SolutionRefresh;
        /// <summary>
        /// Raises SolutionRefresh when it has subscribers and does nothing otherwise.
        /// </summary>
        public void SolutionRefreshFunc()
        {
            if (SolutionRefresh != null)
            {
                SolutionRefresh();
            }
        }

        #endregion
        
        public bool IsEnergyAnalysisAutoRun { get; set; }
        
        private void ForceLoadResults()
        {
            HappFuncs.HappRunM(3);
        }

        /// <summary>
        /// If the user has set to autorun, it will run.
        /// </summary>
        /// <param name="e"></param>
        private void OnAutoRunEconomicAnalyzerEvent(EventArgs e)
        {
            AutoRunEconomicAnalyzer();
        }
       
        
        /// <summary>
        /// Runs the economic analysis silently first. Then, if TurnOffAutoEvaluate is set, it
        /// writes 0 to the auto_evaluate setting and clears the flag, so the switch-off happens
        /// only once per request.
        /// </summary>
        public void AutoRunEconomicAnalyzer()
        {
            ActivateAndRunEconomicSilentlyNew();
            //Turn off the Autorun flag because user doesnot want the 
            //Autorun to always run.
            if (TurnOffAutoEvaluate)
            {
                // The flag is cleared only after BatchSet returns. If BatchSet throws, the flag
                // stays set and the next call tries again.
                Case.BatchSet("Top.appModelV8.Settings.auto_evaluate", "value", null, 0);
                TurnOffAutoEvaluate = false;
            }
        }
    }
}
