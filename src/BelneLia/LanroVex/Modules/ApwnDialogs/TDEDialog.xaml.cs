/*
 * Implements a WPF dialog where the user picks one, two or three components from a list read
 * through TDEDialogHelp. It runs a pure, binary or ternary TDE data retrieval on a
 * BackgroundWorker and, when that succeeds, publishes a ShowScreenEvent to open the result screen.
 * The view binds to the dialog itself. RadioSelected picks the mode and, with the SelectedTdeCom
 * setters, drives IsEnableEvaluate, which together with IsRetrievingData decides whether
 * CommandOnOK can run. Each retrieval outcome is appended to a log file under
 * LocalApplicationData, and a consistency-check event subscribed on Loaded also toggles
 * IsRetrievingData and the status text. Initialize runs in the constructor and again whenever a
 * combo box drop-down opens, rebuilding the three lists so that each one leaves out the components
 * chosen in the other two.
 */
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfFindComponent;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// TDEDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TDEDialog : ApwnDocumentControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Field
        /// <summary>
        /// Worker for the current retrieval; ExecuteCommandOnOK creates a new one for every run, so
        /// this field only refers to the latest.
        /// </summary>
        private BackgroundWorker bw;
        private DelegateCommand<object> _commandOnOK;
        /// <summary>
        /// True while a retrieval or a consistency check is running. Always write it through
        /// IsRetrievingData, so that UNRETRIEVINGDATA and CommandOnOK are refreshed.
        /// </summary>
        private bool _IsRetrievingData = false;
        private DelegateCommand<object> _commandOnAddCondition;
        private DelegateCommand<object> _commandOnLink;
        /// <summary>
        /// Item sources for the three combo boxes; Initialize replaces them with new list instances
        /// each time it runs.
        /// </summary>
        private List<string> _lstTdeCom1;
        private List<string> _lstTdeCom2;
        private List<string> _lstTdeCom3;
        /// <summary>
        /// m_szaComps, m_szaCasn and m_szaAlias are parallel lists: index i in each refers to the
        /// same component. Callers find a name's index in m_szaComps and read the CAS number from
        /// m_szaCasn at that same index.
        /// </summary>
        private List<string> m_szaComps = new List<string>();
        private List<string> m_szaCasn = new List<string>();
        private List<string> m_szaAlias = new List<string>();
        private string _selectedTdeCom1 = null;
        private string _selectedTdeCom2 = null;
        private string _selectedTdeCom3 = null;
        /// <summary>
        /// Mode selector: 1 is a pure component, 2 a binary mixture, 3 a ternary mixture. It starts
        /// in pure mode.
        /// </summary>
        private int _nRadioSelected = 1;
        private string _strNameEva = ApwnResources.TdeEvaName1;
        private bool _isEnableEva = false;
        private bool _isEnableAdd = false;
        private bool _isEnableCombox2 = false;
        private bool _isEnableCombox3 = false;
        /// <summary>
        /// Log file path. It stays empty if building the path fails, and UpdateTDEResults then
        /// writes nothing.
        /// </summary>
        private string localFile = string.Empty;
        private FileInfo localOutput;
        private StreamWriter localSWOutput;
        /// <summary>
        /// Holds the message of the last exception caught while preparing or writing the log file.
        /// </summary>
        private string error = string.Empty;
        /// <summary>
        /// Static, so it is shared by every dialog instance in the process. It is incremented on
        /// each OK, and while it is still zero Initialize deletes an existing log file.
        /// </summary>
        private static int retrievedTimes;
        /// <summary>
        /// Never null, because the StatusEva setter turns null into an empty string.
        /// </summary>
        private string _strStatusEva = string.Empty;
        private Visibility _addBtnVisibility;
        #endregion Field

        #region ctor
        /// <summary>
        /// Initialize runs here before any selection exists, so all three combo lists receive every
        /// component.
        /// </summary>
        public TDEDialog(IUnityContainer container)
        {
            this.InitializeComponent();
            this.Loaded += TDEDialog_Loaded;
            UnityContainer = container;
            Initialize();
            Header = ApwDlgRes.TDEDialog_Title;
        }

        /// <summary>
        /// The container builds the dialog and passes itself to the constructor; the subject and
        /// state arguments are not passed on.
        /// </summary>
        public static ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            return container.Resolve<TDEDialog>();
        }

        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            base.InitializeScreen(container, screenSubject, screenState);
        }

        #endregion

        /// <summary>
        /// Computed from IsRetrievingData and has no field of its own; its change notification is
        /// raised by the IsRetrievingData setter.
        /// </summary>
        public bool UNRETRIEVINGDATA => !IsRetrievingData;

        #region public method
        /// <summary>
        /// Binding starts only once the control is loaded, because the DataContext is set here; the
        /// consistency-check subscription made here is removed in OnClosed.
        /// </summary>
        private void TDEDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            UnityContainer.Resolve<IEventAggregator>().GetEvent<TDEConsistencyCheckEvent>().Subscribe(OnTDEConsistencyCheckEvent);
        }

        /// <summary>
        /// Tip2, Tip6 and Tip9 are the status texts set after a successful pure, binary or ternary
        /// retrieval; they are cleared on close, and any other status text is kept.
        /// </summary>
        protected override void OnClosing(CancelEventArgs args)
        {
            if (StatusEva.Equals(ApwnResources.TdeStatusTip2) || StatusEva.Equals(ApwnResources.TdeStatusTip6) || StatusEva.Equals(ApwnResources.TdeStatusTip9))
            {
                StatusEva = string.Empty;
            }
            base.OnClosing(args);
        }

        protected override void OnClosed(EventArgs eventArgs)
        {
            // Pairs with the subscription made in TDEDialog_Loaded, so a closed dialog no longer
            // reacts to consistency-check events.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<TDEConsistencyCheckEvent>().Unsubscribe(OnTDEConsistencyCheckEvent);
            base.OnClosed(eventArgs);
        }

        private void CloseDialog()
        {
            // Closes this screen through the shell's active window, which is cast to
            // CommonShellWindow.
            var shellApplication = UnityContainer.Resolve<IShellApplication>();
            var windows = shellApplication.ActiveWindow as CommonShellWindow;
            windows.CloseScreen(this);
        }

        public IUnityContainer UnityContainer
        {
            get;
            private set;
        }

        /// <summary>
        /// While a consistency check runs, IsRetrievingData is set to true, which disables OK
        /// through CanExecuteCommandOnOK; completion sets it back to false and shows the finished
        /// text.
        /// </summary>
        private void OnTDEConsistencyCheckEvent(TDEConsistencyCheckEventArgs args)
        {
            if (!args.RunConsistencyCompleted)
            {
                IsRetrievingData = true;
                StatusEva = ApwDlgRes.ConsistencyTestRunning;
            }
            else
            {
                IsRetrievingData = false;
                StatusEva = ApwDlgRes.ConsistencyTestFinished;
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize()
        {

            #region Log file initialize
            //Log file initialize
            if (string.IsNullOrEmpty(localFile))
            {
                // Any exception while building the path or deleting the old file leaves localFile
                // empty, which turns logging off for this dialog.
                try
                {
                    localFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    string internalVersionstring = SystemEnvironment.ExternalVersionString + ".0";
                    if (SystemEnvironment.IsAspenProperties)
                    {
                        localFile += "\\BelneLia\\Aspen Properties ";
                    }
                    else
                    {
                        localFile += "\\BelneLia\\LanroVex ";
                    }
                    // Path layout: LocalApplicationData, then "\BelneLia\LanroVex " or
                    // "\BelneLia\Aspen Properties ", then ExternalVersionString plus ".0", then
                    // "\TDERetrievedResults.log". A version string V gives ...\BelneLia\LanroVex
                    // V.0\TDERetrievedResults.log.
                    localFile = localFile + internalVersionstring + "\\TDERetrievedResults.log";
                    // The file is deleted only while no retrieval has run yet in the process, so
                    // each session starts a fresh log; dialogs opened after a retrieval append to
                    // the existing file.
                    if (File.Exists(localFile) && (retrievedTimes == 0))
                    {
                        File.Delete(localFile);
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                    localFile = string.Empty;
                }
            }
            #endregion

            // Initialize runs again on every drop-down open, so the parallel lists are emptied
            // first; otherwise each call would append duplicates.
            m_szaAlias.Clear();
            m_szaCasn.Clear();
            m_szaComps.Clear();
            // nSeek starts at 1 and is passed by ref to GetComponentInfos on each call; the loop
            // reads one component per call until the call returns 0.
            int nSeek = 1;
            string szsBuffer;
            string aszsAlias;
            string aszsCASN;
            List<string> acomps1 = new List<string>();
            List<string> acomps2 = new List<string>();
            List<string> acomps3 = new List<string>();
            //获取组分列表
            while (TDEDialogHelp.GetComponentInfos(ref nSeek, out szsBuffer, out aszsAlias, out aszsCASN) != 0)
            {
                // Entries with an empty name go into none of the lists, so all six lists stay
                // index-aligned with each other.
                if (!string.IsNullOrEmpty(szsBuffer))
                {
                    m_szaCasn.Add(aszsCASN);
                    m_szaComps.Add(szsBuffer);
                    m_szaAlias.Add(aszsAlias);
                    acomps1.Add(szsBuffer);
                    acomps2.Add(szsBuffer);
                    acomps3.Add(szsBuffer);
                }
            }
            // Each combo list drops the components chosen in the other two boxes. Example with
            // components A, B, C, Com1 = A and Com2 = B: list1 is A, C; list2 is B, C; list3 is C.
            if (SelectedTdeCom3 != null)
            {
                acomps1.Remove(SelectedTdeCom3); acomps2.Remove(SelectedTdeCom3);
            }
            if (SelectedTdeCom2 != null)
            {
                acomps1.Remove(SelectedTdeCom2); acomps3.Remove(SelectedTdeCom2);
            }
            if (SelectedTdeCom1 != null)
            {
                acomps2.Remove(SelectedTdeCom1); acomps3.Remove(SelectedTdeCom1);
            }
            // The lists are new instances, so each setter's reference comparison succeeds and
            // PropertyChanged makes the bound combo boxes reload.
            LstTdeCom1 = acomps1;
            LstTdeCom2 = acomps2;
            LstTdeCom3 = acomps3;
        }
        /// <summary>
        /// Appends two lines, the counter text and the result text, to the log file, opening it in
        /// append mode on each call. The parameter retrievedTimes hides the static field of the
        /// same name.
        /// </summary>
        private void UpdateTDEResults(string retrievedTimes, string result)
        {
            if (string.IsNullOrEmpty(localFile) == false)
            {
                try
                {
                    localOutput = new FileInfo(localFile);
                    localSWOutput = localOutput.AppendText();

                    localSWOutput.WriteLine(retrievedTimes);

                    localSWOutput.WriteLine(result);
                    // Flushes and closes the writer so that each entry reaches the file before the
                    // next call opens it again.
                    if (localSWOutput != null)
                    {
                        localSWOutput.Flush();
                        localSWOutput.Close();
                    }
                }
                catch (Exception e)
                {
                    // A write failure is recorded in error and does not interrupt the retrieval
                    // flow.
                    error = e.Message;
                }
            }

        }
        //加载dll及寻找函数
        private bool InitDllAndFuns()
        {
            // The TDE library is loaded and its functions are bound only once. Load failure and
            // function-binding failure each show their own warning and return false.
            if (!TDEDialogHelp.IsTDEdllSetUp())
            {
                if (!TDEDialogHelp.LoadTDE())
                {
                    MMMessageBox.Show(ApwnResources.TdeInitTdeFailed1, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                    return false;
                }
                if (!TDEDialogHelp.InitTDEFunctions())
                {
                    MMMessageBox.Show(ApwnResources.TdeInitTdeFailed3, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region command OK
        /// <summary>
        /// Created on first access. The OK button stays disabled while a retrieval runs or while
        /// the current selection cannot be evaluated.
        /// </summary>
        public DelegateCommand<object> CommandOnOK
        {
            get
            {
                if (_commandOnOK == null)
                {
                    _commandOnOK = new DelegateCommand<object>(ExecuteCommandOnOK, CanExecuteCommandOnOK);
                }
                return _commandOnOK;
            }
        }
        public bool IsRetrievingData
        {
            get
            {
                return _IsRetrievingData;
            }

            set
            {
                // Raises no notification for IsRetrievingData itself, only for UNRETRIEVINGDATA,
                // and asks CommandOnOK to re-query CanExecute.
                if (_IsRetrievingData != value)
                {
                    _IsRetrievingData = value;

                    OnPropertyChanged("UNRETRIEVINGDATA");
                    CommandOnOK.RaiseCanExecuteChanged();
                }
            }
        }

        private bool CanExecuteCommandOnOK(object arg)
        {
            // Both conditions must hold: no retrieval or consistency check may be running, and the
            // current mode's selections must allow evaluation.
            return (!IsRetrievingData) && IsEnableEvaluate;
        }

        private void ExecuteCommandOnOK(object arg)
        {
            // The TDE library must be ready before any mode runs; if loading fails, the warning
            // has already been shown and nothing else happens.
            if (!InitDllAndFuns())
            {
                return;
            }

            // The database key is built from the internal version string. When GetAspenDB returns
            // 2, the dialog switches to ternary mode with "HEXANE" as the third component, and the
            // RadioSelected and SelectedTdeCom3 setters run their usual side effects.
            string dataBasePath = @"SOFTWARE\BelneLia\APED\" + SystemEnvironment.InternalVersionString;
            if (APEDHelpers.GetAspenDB(dataBasePath) == 2)
            {
                RadioSelected = 3;
                SelectedTdeCom3 = "HEXANE";
            }
            // Incremented before the selection checks, so an attempt that is rejected for a
            // missing component still uses up a number, and the numbers in the log can skip.
            retrievedTimes++;
            // Captured by the completion handlers below, which fill it with the outcome text
            // before it is logged.
            string retrievedResults = string.Empty;
            #region 纯组分

            // Pure mode needs only the first component; its CAS number is read from the parallel
            // list at the name's index.
            if (RadioSelected == 1)
            {
                if (string.IsNullOrEmpty(SelectedTdeCom1))
                {
                    MMMessageBox.Show(ApwnResources.TdeMsg2, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                    return;
                }
                int nIndex = m_szaComps.IndexOf(SelectedTdeCom1);
                string strName = m_szaComps[nIndex];
                string strcCasn = m_szaCasn[nIndex];
                //1、正在调用TDE的GetValue方法取得数据
                StatusEva = ApwnResources.TdeStatusTip1;

                // The finally block restores the arrow cursor as soon as RunWorkerAsync returns,
                // which is before the background work finishes; IsRetrievingData is what disables
                // OK while the work runs.
                Mouse.SetCursor(Cursors.Wait);
                IsRetrievingData = true;
                try
                {
                    bw = new BackgroundWorker();
                    bw.DoWork += delegate (object s, DoWorkEventArgs e)
                    {
                        // Runs on a worker thread. The result is negated, so true means the TDE
                        // call reported failure, and the completion handler treats it that way.
                        e.Result = !TDEDialogHelp.GetValueFromTDE(strName, null, strcCasn, 0, 0, 0, 0, 0, 0, 0, null, 0,
                                    null, null, null, 0, 0, 0, null, null, null, 0, 0, 0, null, null, null);

                    };
                    // BackgroundWorker raises this on the thread that started it. e.Error is
                    // tested first because reading e.Result when an error is set throws.
                    bw.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e)
                    {
                        IsRetrievingData = false;
                        if (e.Error != null || (bool)e.Result)
                        {
                            StatusEva = string.Empty;
                            // After a failure, GetValueStatus chooses between the two messages:
                            // false gives Tip10, anything else gives Tip3. The chosen text is
                            // logged with the component name.
                            if (TDEDialogHelp.GetValueStatus() == false)
                            {

                                retrievedResults = ApwnResources.TdeStatusTip10;
                                MMMessageBox.Show(ApwnResources.TdeStatusTip10, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                            }
                            else
                            {

                                retrievedResults = ApwnResources.TdeStatusTip3;
                                MMMessageBox.Show(ApwnResources.TdeStatusTip3, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                            }

                            retrievedResults = retrievedResults + " " + strName;
                            UpdateTDEResults(retrievedTimes.ToString(), retrievedResults);
                        }
                        else
                        {
                            // On success, a fixed English line is logged, the result screen is
                            // opened through ShowScreenEvent with the name and CAS number, and
                            // Tip2 is set, which OnClosing clears.
                            retrievedResults = "Retrieving TDE data for this system is complete. " + strName;
                            UpdateTDEResults(retrievedTimes.ToString(), retrievedResults);

                            //传递结果
                            UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(
                                    new ShowScreenEventArgs()
                                    {
                                        PaneName = ValvoTec.Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory, ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                                        ScreenSubject = new TDEResultViewScreenSubject()
                                        {
                                            TDEResultViewName1 = strName, TDEResultViewCasn1 = strcCasn, TDEResultViewName2 = string.Empty, TDEResultViewCasn2 = string.Empty, ShowType = TDEResultShow.PURESHOW
                                        }
                                    });
                            StatusEva = ApwnResources.TdeStatusTip2;
                        }
                    };
                    bw.RunWorkerAsync();
                }
                catch (Exception)
                {
                    IsRetrievingData = false;
                }
                finally
                {
                    Mouse.SetCursor(Cursors.Arrow);
                }
            }
            #endregion

            #region 二元混合物
            // Binary mode needs the first and second components; each CAS number is looked up by
            // its own index.
            if (RadioSelected == 2)
            {
                if (string.IsNullOrEmpty(SelectedTdeCom1) || string.IsNullOrEmpty(SelectedTdeCom2))
                {
                    MMMessageBox.Show(ApwnResources.TdeMsg2, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                    return;
                }
                int nIndex = m_szaComps.IndexOf(SelectedTdeCom1);
                string strName1 = m_szaComps[nIndex];
                string strcCasn1 = m_szaCasn[nIndex];
                nIndex = m_szaComps.IndexOf(SelectedTdeCom2);
                string strName2 = m_szaComps[nIndex];
                string strcCasn2 = m_szaCasn[nIndex];
                //1、正在调用TDE的GetMixValue方法取得数据
                StatusEva = ApwnResources.TdeStatusTip5;

                Mouse.SetCursor(Cursors.Wait);
                IsRetrievingData = true;
                try
                {
                    bw = new BackgroundWorker();
                    bw.DoWork += delegate (object s, DoWorkEventArgs e)
                    {
                        // The names and CAS numbers are captured locals passed by ref, so any
                        // value the call writes back is what the completion handler logs and
                        // publishes.
                        e.Result = !TDEDialogHelp.GetMixValueFromTDE(ref strName1, null, ref strcCasn1, ref strName2, null, ref strcCasn2, "", "");
                    };
                    bw.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e)
                    {
                        IsRetrievingData = false;
                        if (e.Error != null || (bool)e.Result)
                        {
                            StatusEva = string.Empty;
                            // GetMixValueStatus chooses between Tip11 and Tip4 in the same way as
                            // the pure-mode failure branch.
                            if (TDEDialogHelp.GetMixValueStatus() == false)
                            {
                                retrievedResults = ApwnResources.TdeStatusTip11;
                                MMMessageBox.Show(ApwnResources.TdeStatusTip11, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                            }
                            else
                            {
                                retrievedResults = ApwnResources.TdeStatusTip4;
                                MMMessageBox.Show(ApwnResources.TdeStatusTip4, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                            }
                            retrievedResults = retrievedResults + " " + strName1 + ", " + strName2;
                            UpdateTDEResults(retrievedTimes.ToString(), retrievedResults);
                        }
                        else
                        {
                            retrievedResults = "Retrieving TDE data for this system is complete. " + strName1 + ", " + strName2;
                            UpdateTDEResults(retrievedTimes.ToString(), retrievedResults);

                            // 传递结果
                            UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(
                                    new ShowScreenEventArgs()
                                    {
                                        PaneName = ValvoTec.Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                                        ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                                        ScreenSubject = new TDEResultViewScreenSubject()
                                        {
                                            TDEResultViewName1 = strName1,
                                            TDEResultViewCasn1 = strcCasn1,
                                            TDEResultViewName2 = strName2,
                                            TDEResultViewCasn2 = strcCasn2,
                                            ShowType = TDEResultShow.MIXSHOW
                                        }
                                    });
                            // Tip6 marks a finished binary retrieval and is one of the texts
                            // OnClosing clears.
                            StatusEva = ApwnResources.TdeStatusTip6;
                        }
                    };
                    bw.RunWorkerAsync();
                }
                catch (Exception)
                {
                    IsRetrievingData = false;
                }
                finally
                {
                    Mouse.SetCursor(Cursors.Arrow);
                }
            }
            #endregion

            #region 三元混合物
            if (RadioSelected == 3)
            {
                // Besides requiring all three selections, the third component must be present in
                // the component list; this also covers the forced "HEXANE" selection when the list
                // does not contain it.
                if (string.IsNullOrEmpty(SelectedTdeCom1) || string.IsNullOrEmpty(SelectedTdeCom2) || string.IsNullOrEmpty(SelectedTdeCom3) || !m_szaComps.Contains(SelectedTdeCom3))
                {
                    MMMessageBox.Show(ApwnResources.TdeMsg2, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                    return;
                }
                int nIndex = m_szaComps.IndexOf(SelectedTdeCom1);
                string strName1 = m_szaComps[nIndex];
                string strcCasn1 = m_szaCasn[nIndex];
                nIndex = m_szaComps.IndexOf(SelectedTdeCom2);
                string strName2 = m_szaComps[nIndex];
                string strcCasn2 = m_szaCasn[nIndex];
                nIndex = m_szaComps.IndexOf(SelectedTdeCom3);
                string strName3 = m_szaComps[nIndex];
                string strcCasn3 = m_szaCasn[nIndex];
                //1、正在调用TDE的GetTernaryMixValue方法取得数据
                StatusEva = ApwnResources.TdeStatusTip8;

                Mouse.SetCursor(Cursors.Wait);
                IsRetrievingData = true;

                try
                {
                    bw = new BackgroundWorker();
                    bw.DoWork += delegate (object s, DoWorkEventArgs e)
                    {
                        // Same pattern as binary mode, with three name and CAS pairs passed by
                        // ref; true again means the call failed.
                        e.Result = !TDEDialogHelp.GetTernaryValueFromTDE(ref strName1, null, ref strcCasn1, ref strName2, null, ref strcCasn2, ref strName3, null, ref strcCasn3, "",
                                    "");

                    };
                    bw.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e)
                    {
                        IsRetrievingData = false;
                        if (e.Error != null || (bool)e.Result)
                        {
                            StatusEva = string.Empty;
                            // GetTernaryValueStatus chooses between Tip12 and Tip7 after a
                            // failure.
                            if (TDEDialogHelp.GetTernaryValueStatus() == false)
                            {
                                retrievedResults = ApwnResources.TdeStatusTip12;
                                MMMessageBox.Show(ApwnResources.TdeStatusTip12, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                            }
                            else
                            {
                                retrievedResults = ApwnResources.TdeStatusTip7;
                                MMMessageBox.Show(ApwnResources.TdeStatusTip7, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                            }
                            retrievedResults = retrievedResults + " " + strName1 + ", " + strName2 + ", " + strName3;
                            UpdateTDEResults(retrievedTimes.ToString(), retrievedResults);
                        }
                        else
                        {
                            retrievedResults = "Retrieving TDE data for this system is complete. " + strName1 + ", " + strName2 + ", " + strName3;
                            UpdateTDEResults(retrievedTimes.ToString(), retrievedResults);

                            UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(
                                    new ShowScreenEventArgs()
                                    {
                                        PaneName = ValvoTec.Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                                        ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                                        ScreenSubject = new TDEResultViewScreenSubject()
                                        {
                                            TDEResultViewName1 = strName1,
                                            TDEResultViewCasn1 = strcCasn1,
                                            TDEResultViewName2 = strName2,
                                            TDEResultViewCasn2 = strcCasn2,
                                            TDEResultViewName3 = strName3,
                                            TDEResultViewCasn3 = strcCasn3,
                                            ShowType = TDEResultShow.MIXSHOW
                                        }
                                    });
                            // Tip9 marks a finished ternary retrieval and is cleared by OnClosing.
                            StatusEva = ApwnResources.TdeStatusTip9;
                        }
                    };
                    bw.RunWorkerAsync();
                }
                catch (Exception)
                {
                    IsRetrievingData = false;
                }
                finally
                {
                    Mouse.SetCursor(Cursors.Arrow);
                }
            }
            #endregion
        }
        #endregion

        #region command addCondition
        /// <summary>
        /// Built on first access; it has no CanExecute delegate, so the command is always enabled,
        /// and the Add button is controlled through IsEnableAddition and AddBtnVisibility.
        /// </summary>
        public ICommand CommandOnAddCondition
        {
            get
            {
                if (_commandOnAddCondition == null)
                {
                    _commandOnAddCondition = new DelegateCommand<object>(ExecuteCommandOnAddCondition);
                }
                return _commandOnAddCondition;
            }
        }

        private void ExecuteCommandOnAddCondition(object arg)
        {
            int nIndex = m_szaComps.IndexOf(SelectedTdeCom1);
            // The wizard receives a 1-based position: the third component in m_szaComps (index 2)
            // gives 3, and no selection (index -1) gives 0.
            int nComp = nIndex + 1;
            FindComponentDriver driver = new FindComponentDriver();
            driver.ShowUserDefinedWizard(nComp);
        }
        #endregion

        #region Was cmd link Properties
        public ICommand CommandOnLink
        {
            get
            {
                if (_commandOnLink == null)
                {
                    _commandOnLink = new DelegateCommand<object>(ExecuteCommandOnLink);
                }
                return _commandOnLink;
            }
        }

        private void ExecuteCommandOnLink(object arg)
        {

        }
        #endregion

        #region Properties
        public string StatusEva
        {
            get { return _strStatusEva; }
            // Notifies only when the value changes; null is stored as an empty string before the
            // notification is raised.
            set
            {
                if (_strStatusEva != value)
                {
                    _strStatusEva = value;
                    if (_strStatusEva == null)
                    {
                        _strStatusEva = string.Empty;
                    }
                    OnPropertyChanged("StatusEva");
                }
            }
        }
        public bool IsEnableCombox2
        {
            // Enables the second combo box; RadioSelected turns it on for binary and ternary
            // modes.
            get { return _isEnableCombox2; }
            set
            {
                if (_isEnableCombox2 != value)
                {
                    _isEnableCombox2 = value;
                    OnPropertyChanged("IsEnableCombox2");
                }
            }
        }
        public bool IsEnableCombox3
        {
            // Enables the third combo box; only ternary mode turns it on.
            get { return _isEnableCombox3; }
            set
            {
                if (_isEnableCombox3 != value)
                {
                    _isEnableCombox3 = value;
                    OnPropertyChanged("IsEnableCombox3");
                }
            }
        }
        /// <summary>
        /// Evaluate Button
        /// </summary>
        public bool IsEnableEvaluate
        {
            get { return _isEnableEva; }
            set
            {
                // Raises no PropertyChanged. The evaluate button learns of the change only through
                // CommandOnOK's CanExecute re-query.
                if (_isEnableEva != value)
                {
                    _isEnableEva = value;
                    CommandOnOK.RaiseCanExecuteChanged();
                }
            }
        }
        public string EvaName
        {
            // Button caption: TdeEvaName1 in pure mode and TdeEvaName2 in both mixture modes.
            get { return _strNameEva; }
            set
            {
                if (_strNameEva != value)
                {
                    _strNameEva = value;
                    OnPropertyChanged("EvaName");
                }

            }
        }
        /// <summary>
        /// IsEnableAddition为True: “Add a user compontent”可用
        /// </summary>
        public bool IsEnableAddition
        {
            // Set by the mode and first-component logic. It is true only in pure mode when the
            // chosen component has no CAS number.
            get { return _isEnableAdd; }
            set
            {
                if (_isEnableAdd != value)
                {
                    _isEnableAdd = value;
                    OnPropertyChanged("IsEnableAddition");
                }
            }
        }

        /// <summary>
        /// RadioButton
        /// </summary>
        public int RadioSelected
        {
            get { return _nRadioSelected; }
            set
            {
                if (_nRadioSelected != value)
                {
                    // Switching mode resets the parts of the selection that the new mode does not
                    // use and recomputes every enable flag. Clearing a selection goes through its
                    // setter, which runs its own enable logic first.
                    _nRadioSelected = value;

                    OnPropertyChanged("RadioSelected");
                    // Pure mode clears the second and third components. If the first component has
                    // no CAS number, evaluation is disabled and adding a user component is
                    // offered; otherwise the reverse.
                    if (value == 1)
                    {
                        SelectedTdeCom2 = null;
                        IsEnableCombox2 = false;
                        SelectedTdeCom3 = null;
                        IsEnableCombox3 = false;
                        AddBtnVisibility = Visibility.Visible;

                        EvaName = ApwnResources.TdeEvaName1;
                        if (string.IsNullOrEmpty(SelectedTdeCom1))
                        {
                            IsEnableEvaluate = false;
                        }
                        else
                        {
                            int nIndex = m_szaComps.IndexOf(SelectedTdeCom1);
                            if (string.IsNullOrEmpty(m_szaCasn[nIndex]))
                            {
                                IsEnableEvaluate = false;
                                IsEnableAddition = true;
                            }
                            else
                            {
                                IsEnableEvaluate = true;
                                IsEnableAddition = false;
                            }

                        }

                    }

                    // Binary mode clears only the third component, keeping the first two.
                    // Evaluation stays enabled only if both of them are set.
                    if (value == 2)
                    {
                        IsEnableCombox2 = true;
                        IsEnableCombox3 = false;
                        IsEnableAddition = false;
                        IsEnableEvaluate = true;
                        SelectedTdeCom3 = null;

                        AddBtnVisibility = Visibility.Visible;

                        EvaName = ApwnResources.TdeEvaName2;
                        if (string.IsNullOrEmpty(SelectedTdeCom1) || string.IsNullOrEmpty(SelectedTdeCom2))
                        {
                            IsEnableEvaluate = false;
                        }
                    }

                    // Ternary mode keeps all selections and hides the Add button. Evaluation needs
                    // all three components set.
                    if (value == 3)
                    {
                        IsEnableCombox2 = true;
                        IsEnableCombox3 = true;
                        IsEnableAddition = false;
                        IsEnableEvaluate = true;

                        AddBtnVisibility = Visibility.Collapsed;

                        EvaName = ApwnResources.TdeEvaName2;
                        if (string.IsNullOrEmpty(SelectedTdeCom1) || string.IsNullOrEmpty(SelectedTdeCom2) || string.IsNullOrEmpty(SelectedTdeCom3))
                        {
                            IsEnableEvaluate = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Button Visibility
        /// </summary>
        public Visibility AddBtnVisibility
        {
            get { return _addBtnVisibility; }
            set
            {
                // Notifies on every assignment, even when the value does not change.
                _addBtnVisibility = value;
                OnPropertyChanged("AddBtnVisibility");
            }
        }

        /// <summary>
        /// 组分列表
        /// </summary>
        public List<string> LstTdeCom1
        {
            get { return _lstTdeCom1; }
            set
            {
                // The lists are compared by reference, so only a new list instance raises
                // PropertyChanged; changing an existing list in place would not refresh the combo
                // box.
                if (_lstTdeCom1 != value)
                {
                    _lstTdeCom1 = value;
                    OnPropertyChanged("LstTdeCom1");
                }
            }
        }
        public List<string> LstTdeCom2
        {
            get { return _lstTdeCom2; }
            set
            {
                // Same reference comparison as LstTdeCom1.
                if (_lstTdeCom2 != value)
                {
                    _lstTdeCom2 = value;
                    OnPropertyChanged("LstTdeCom2");
                }
            }
        }
        public List<string> LstTdeCom3
        {
            get { return _lstTdeCom3; }
            set
            {
                // Same reference comparison as LstTdeCom1.
                if (_lstTdeCom3 != value)
                {
                    _lstTdeCom3 = value;
                    OnPropertyChanged("LstTdeCom3");
                }
            }
        }
        public string SelectedTdeCom1
        {
            get { return _selectedTdeCom1; }
            set
            {
                if (_selectedTdeCom1 != value)
                {
                    // Order matters: the flags are first set optimistically, then narrowed by the
                    // CAS and mole-file check, then by the mode's own selection requirements.
                    _selectedTdeCom1 = value;
                    OnPropertyChanged("SelectedTdeCom1");
                    
                    //check mole file
                    string molefilename = "";
                    if (string.IsNullOrEmpty(value) == false)
                    {
                        // molefilename is filled through ref and stays empty when no component is
                        // selected.
                        TDEDialogHelp.GetMolefileFromVaribaleExplorer(value, ref molefilename);
                    }
                    

                    IsEnableEvaluate = true;
                    IsEnableAddition = false;
                    int nIndex = m_szaComps.IndexOf(value);
                    // The nIndex guard skips names not found in m_szaComps. A component without a
                    // CAS number can still be evaluated if a mole file was found. The Add option
                    // is offered only in pure mode.
                    if (nIndex >= 0 && string.IsNullOrEmpty(m_szaCasn[nIndex]))
                    {
                        if (string.IsNullOrEmpty(molefilename))//There is no mole file either
                        {
                            IsEnableEvaluate = false;
                        }
                        if (RadioSelected == 1)
                        {
                            IsEnableAddition = true;
                        }
                    }

                    if (_nRadioSelected == 1)
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            IsEnableEvaluate = false;
                        }
                    }
                    else if (_nRadioSelected == 2)
                    {
                        if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(_selectedTdeCom2))
                        {
                            IsEnableEvaluate = false;
                        }
                    }
                    else if (_nRadioSelected == 3)
                    {
                        // In ternary mode the result depends only on all three selections being
                        // non-empty, which replaces the CAS and mole-file outcome computed above.
                        IsEnableEvaluate = GetEnableEvaluateStatuForTerMix();
                    }
                }
            }
        }
        public string SelectedTdeCom2
        {
            get { return _selectedTdeCom2; }
            set
            {
                if (_selectedTdeCom2 != value)
                {
                    _selectedTdeCom2 = value;
                    OnPropertyChanged("SelectedTdeCom2");
                    // The second component does not go through the CAS or mole-file check;
                    // evaluation needs both the first and the second to be set.
                    IsEnableEvaluate = true;
                    if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(SelectedTdeCom1))
                    {
                        IsEnableEvaluate = false;
                    }
                    if (_nRadioSelected == 3)
                    {
                        // In ternary mode the three-way check replaces the two-way result just
                        // computed.
                        IsEnableEvaluate = GetEnableEvaluateStatuForTerMix();
                    }
                }
            }
        }
        public string SelectedTdeCom3
        {
            get { return _selectedTdeCom3; }
            set
            {
                if (_selectedTdeCom3 != value)
                {
                    _selectedTdeCom3 = value;
                    OnPropertyChanged("SelectedTdeCom3");
                    // In pure and binary modes a change here leaves IsEnableEvaluate untouched.
                    if (_nRadioSelected == 3)
                    {
                        IsEnableEvaluate = GetEnableEvaluateStatuForTerMix();
                    }
                }
            }
        }

        private bool GetEnableEvaluateStatuForTerMix()
        {
            // Returns true only when all three selections are non-empty; it does not check whether
            // they are distinct.
            if (string.IsNullOrEmpty(_selectedTdeCom1) || string.IsNullOrEmpty(_selectedTdeCom2) || string.IsNullOrEmpty(_selectedTdeCom3))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region INotifyPropertyChanged的实现
        /// <summary>
        /// NotifyPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// RaiseChange
        /// </summary>
        /// <param name="propertyName">Property's name</param>
        public void OnPropertyChanged(string propertyName)
        {
            // Raises the event on the calling thread; nothing happens when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private void BtnLinkTip_Click(object sender, RoutedEventArgs e)
        {
            // The help file name and topic id are passed unchanged to the help event.
            string strTopicPath = "apr-ug2.chm";
            int nTopicId = 33;
            try
            {
                // Any exception from resolving or publishing is caught and dropped, so in that
                // case the click has no visible effect.
                if (UnityContainer != null)
                {
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowHtmlHelpEvent>()
                        .Publish(new ShowHtmlHelpEventArgs(strTopicPath, nTopicId));
                }
            }
            catch (Exception)
            {

            }
        }

        private void ComboBox_DropDownOpened(object sender, EventArgs e)
        {
            // Re-reads the components and rebuilds the three lists against the current selections,
            // so each drop-down shows fresh items that exclude the other boxes' choices.
            Initialize();
        }
    }
}
