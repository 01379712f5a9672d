/*
 * Backs a document view that shows TDE results for pure components and mixtures and lets the user
 * save, re-evaluate, regress and consistency-test them. Button handlers drive the flow: each opens
 * a modal dialog (TDEResultSave, TDEReevalute or TDERegress), reads its outcome, merges it into
 * the view's sorted lists and may navigate the main window to the node just created. Saved mixture
 * data sets build up in _mySavedDataSetUserDefined, which decides whether regression is offered
 * for the current data set. The consistency test runs on a BackgroundWorker that reports each
 * finished data set back through the dispatcher.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public partial class TDEResultView : ApwnDocumentControl, INotifyPropertyChanged, IRibbonEmbeddable
    {
        /// <summary>
        /// Stores the container, caches the main shell window and the concrete application for
        /// later navigation and closing, and hooks Loaded so setup that needs the visual tree runs
        /// once the view is shown.
        /// </summary>
        public TDEResultView(IUnityContainer container, IApwnApplication application, IApwnDocument document)
        {
            this.InitializeComponent();
            base.Header = ApwnResources.TDEResultView;
            this._container = container;
            // This requires the concrete ApwnApplication and an ValvoTecWindow as the first main
            // window. Otherwise winShell or m_app ends up null.
            BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication apwnApplication = application as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
            this.winShell = (apwnApplication.MainWindows[0] as ValvoTec.ValvoTecWindow);
            this.m_app = apwnApplication;
            base.Loaded += this.TDEResultView_Loaded;
        }

        /// <summary>
        /// Zooms the results grid by scaling its LayoutTransform, so layout and scrolling see the
        /// scaled size rather than only the drawn image. An existing ScaleTransform is reused; any
        /// other transform, or none, is replaced. For example, a new zoom of 1.5 sets both ScaleX
        /// and ScaleY to 1.5.
        /// </summary>
        protected override void OnZoomChanged(double oldValue, double newValue)
        {
            ScaleTransform scaleTransform = this.grid1.LayoutTransform as ScaleTransform;
            if (scaleTransform == null)
            {
                this.grid1.LayoutTransform = new ScaleTransform(newValue, newValue);
            }
            else
            {
                scaleTransform.ScaleX = scaleTransform.ScaleY = newValue;
            }
            base.OnZoomChanged(oldValue, newValue);
        }

        /// <summary>
        /// Help file name for the view, defaulting to "apr-ug2.chm"; PropertyChanged fires only
        /// when the new value differs.
        /// </summary>
        public string HelpFile
        {
            get
            {
                return this._strHelpFile;
            }
            set
            {
                if (this._strHelpFile != value)
                {
                    this._strHelpFile = value;
                    this.OnPropertyChanged("HelpFile");
                }
            }
        }

        /// <summary>
        /// Help topic id kept as a string, defaulting to "33"; like HelpFile it notifies only on a
        /// real change.
        /// </summary>
        public string HelpID
        {
            get
            {
                return this._strHelpID;
            }
            set
            {
                if (this._strHelpID != value)
                {
                    this._strHelpID = value;
                    this.OnPropertyChanged("HelpID");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name when any handler is attached; the property
        /// setters in this class call it after storing the new value.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Header text for the mixture results; notifies bindings only when the text changes.
        /// </summary>
        public string MixtureHeader
        {
            get
            {
                return this._mixtureHeader;
            }
            set
            {
                if (value != this._mixtureHeader)
                {
                    this._mixtureHeader = value;
                    this.OnPropertyChanged("MixtureHeader");
                }
            }
        }

        public string TDEVersion
        {
            get
            {
                return this._TDEVersion;
            }
            set
            {
                if (value != this._TDEVersion)
                {
                    this._TDEVersion = value;
                    this.OnPropertyChanged("TDEVersion");
                }
            }
        }

        /// <summary>
        /// Unlike the other setters here, this one raises PropertyChanged on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public Visibility TestTabVisibility
        {
            get
            {
                return this._testTabVisibility;
            }
            set
            {
                this._testTabVisibility = value;
                this.OnPropertyChanged("TestTabVisibility");
            }
        }

        /// <summary>
        /// Saves the selected mixture data set. When the view was opened from a data-set form, it
        /// saves straight back to that form and closes; otherwise the user picks what to save in a
        /// dialog, and on success the saved sets are merged in and regression is enabled or
        /// disabled for the current set.
        /// </summary>
        private void btnSaveBinary_Click(object sender, RoutedEventArgs e)
        {
            // With no data set chosen there is nothing to save.
            if (this._SingleDataSetNodeName == null)
            {
                return;
            }
            if (this.myIsFromDataSetForm)
            {
                bool bAllData = false;
                string nodeName;
                // Gets the short node name first, because the form save below takes both the full
                // and the short name.
                TDEDialogHelp.RetrieveSingleDataSetNodeNameShort(this._SingleDataSetNodeName, this.tdeResultType, out nodeName);
                TDEDialogHelp.BinarySaveToForm(this._SingleDataSetNodeName, this.tdeResultType, nodeName, bAllData);
                // Detaching Loaded before closing keeps the load handler from running again for
                // this instance.
                base.Loaded -= this.TDEResultView_Loaded;
                (this.m_app.ActiveWindow as ValvoTec.ValvoTecWindow).CloseScreen(this);
                return;
            }
            // Fills _SavableMixPropSortedList, which the save dialog below takes as its list of
            // savable properties.
            this.CollectSavableProperties();
            string text = ApwnResources.Binary_experimental_data_to_be_saved;
            // A result type of 3 switches the dialog title to the ternary wording; every other
            // value keeps the binary title.
            if (this.tdeResultType == 3)
            {
                text = ApwnResources.Ternary_experimental_data_to_be_saved;
            }
            ArrayList arrayList = new ArrayList();
            arrayList.Add(this._SingleDataSetNodeName);
            TDEResultSave tderesultSave = new TDEResultSave(text, arrayList, this._SavableMixPropSortedList, "Experimental Data", this.tdeResultType);
            tderesultSave.ShowDialog();
            if (tderesultSave.IsSaveDataSuccessful)
            {
                string messageBoxText = ApwnResources.NIST_TDE_Data_Saved_Msg;
                MMMessageBoxResult mmmessageBoxResult = MMMessageBox.Show(System.Windows.Application.Current.MainWindow, messageBoxText, ApwnResources.NIST_TED_Confirm_Saving_Title, MMMessageBoxButton.YesNo, MMMessageBoxImage.Asterisk, false, 1, "apwn.chm", -1);
                if (mmmessageBoxResult == MMMessageBoxResult.Yes)
                {
                    // The navigation key is "Data." plus the first saved node name in upper case,
                    // e.g. "Data.SET1" for a node saved as "set1".
                    string nodeKey = "Data." + tderesultSave.FirstSavedNodeName.ToUpper();
                    this.winShell.NavigateTo(NavigationGroupKeys.PropertiesGroup, nodeKey, new BelneLia.Visualisation.CommonShell.ShowScreenOptions());
                }
                // Merges this save into the running record: new keys are added, existing keys get
                // the newly saved value, so the latest save wins.
                int count = tderesultSave.mySavedDataSet.Count;
                for (int i = 0; i < count; i++)
                {
                    string text2 = (string)tderesultSave.mySavedDataSet.GetKey(i);
                    string text3 = (string)tderesultSave.mySavedDataSet.GetByIndex(i);
                    if (!this._mySavedDataSetUserDefined.Contains(text2))
                    {
                        this._mySavedDataSetUserDefined.Add(text2, text3);
                    }
                    else
                    {
                        int index = this._mySavedDataSetUserDefined.IndexOfKey(text2);
                        this._mySavedDataSetUserDefined.SetByIndex(index, text3);
                    }
                }
                // Regression is offered only once the current data set itself is among the saved
                // sets.
                if (this._mySavedDataSetUserDefined.Contains(this._SingleDataSetNodeName))
                {
                    this.btnRegressBinary.IsEnabled = true;
                    return;
                }
                this.btnRegressBinary.IsEnabled = false;
            }
        }

        /// <summary>
        /// Sets up a regression case from the saved data sets. The run mode is switched before the
        /// dialog opens; once a case is created, the document is put into regression mode if needed
        /// and the main window jumps to the new case.
        /// </summary>
        private void btnRegressBinary_Click(object sender, RoutedEventArgs e)
        {
            if (this._mySavedDataSetUserDefined == null)
            {
                return;
            }
            string globalPropStr;
            // The global default property is read here and passed into the regression dialog.
            TDEDialogHelp.GetGlobalDefaultProperty(out globalPropStr);
            TDEDialogHelp.ChangeRunModeToDRS();
            TDERegress tderegress = new TDERegress(this._SingleDataSetNodeName, this._mySavedDataSetUserDefined, globalPropStr);
            // Points the dialog's help at "apr-ug2.chm" with topic 35.
            MMHelp.SetHelpFile(tderegress, "apr-ug2.chm");
            MMHelp.SetHelpId(tderegress, new int?(35));
            tderegress.ShowDialog();
            if (tderegress.IsCreationOK)
            {
                ApwnDocument apwnDocument = this.ActiveDocument as ApwnDocument;
                // The user is told of the mode change only when it really changes, so a document
                // already in regression mode shows no message.
                if (apwnDocument != null && !apwnDocument.IsRegressionMode)
                {
                    apwnDocument.IsRegressionMode = true;
                    string messageBoxText = ApwnResources.Run_Mode_Changed_Regression_Msg;
                    MMMessageBox.Show(System.Windows.Application.Current.MainWindow, messageBoxText, ApwnResources.NIST_TDE_Title, MMMessageBoxButton.OK, MMMessageBoxImage.Asterisk, false, 1, "apwn.chm", -1);
                }
                // Regression cases are addressed as "Regression." plus the upper-cased case id.
                string nodeKey = "Regression." + tderegress.DRSCaseIDName.ToUpper();
                this.winShell.NavigateTo(NavigationGroupKeys.PropertiesGroup, nodeKey, new BelneLia.Visualisation.CommonShell.ShowScreenOptions());
            }
        }

        /// <summary>
        /// Shows the property details for the currently selected single data set.
        /// </summary>
        private void btnUncertaintyCheck_Click(object sender, RoutedEventArgs e)
        {
            this.ShowSingleMixProperties(this._SingleDataSetNodeName);
        }

        private void btnPlotBinary_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs the thermodynamic consistency test over every collected data set after the user
        /// confirms. Setup runs on the UI thread; the per-set tests run on a background worker, and
        /// the completion handler restores the UI and shows the summary.
        /// </summary>
        private void btnRunConsistTest_Click(object sender, RoutedEventArgs e)
        {
            string messageBoxText = ApwnResources.NIST_TDE_Thermo_Test_Msg;
            if (MMMessageBox.Show(System.Windows.Application.Current.MainWindow, messageBoxText, ApwnResources.NIST_TDE_Consistency_Test_Title, MMMessageBoxButton.YesNo, MMMessageBoxImage.Asterisk, false, 1, "apwn.chm", -1) != MMMessageBoxResult.Yes)
            {
                return;
            }
            this.spTestProgress.Visibility = Visibility.Visible;
            Mouse.SetCursor(Cursors.Wait);
            try
            {
                ArrayList arrayList = new ArrayList();
                ArrayList arrayList2 = new ArrayList();
                ArrayList arrayList3 = new ArrayList();
                ArrayList specialVLENames = new ArrayList();
                ArrayList othersVLENames = new ArrayList();
                // Data type 2 selects which nodes are collected; the first list returned becomes
                // the set of data sets to test.
                int dataType = 2;
                this.CollectNodesSummary(arrayList, arrayList2, arrayList3, specialVLENames, othersVLENames, dataType);
                this.TotalConsistencyResults = arrayList;
                if (this.TotalConsistencyResults == null)
                {
                    return;
                }
                // Publishes the event with false before the run starts and with true when it ends,
                // so other parts can react while a test is running.
                base.UnityContainer.Resolve<IEventAggregator>().GetEvent<TDEConsistencyCheckEvent>().Publish(new TDEConsistencyCheckEventArgs(false));
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += delegate (object o, DoWorkEventArgs args)
                {
                    // The helper is prepared once, then each data set is tested in list order on
                    // the worker thread.
                    TDEDialogHelp.PrepareConsistencyTestHelper();
                    int num = this.TotalConsistencyResults.Count;
                    int i;
                    for (i = 0; i < num; i = i + 1)
                    {
                        string text = this.TotalConsistencyResults[i].ToString();
                        TDEDialogHelp.CallConsistencyTestHelper(text, this.tdeResultType);
                        this.AvailableConsistencyResults.Add(text);
                        TDEResultView.UpdateProgressDelegate method=new TDEResultView.UpdateProgressDelegate(this.UpdateProgressText);
                        // Progress is the share of sets started before this one, so it never
                        // reaches 100 inside the loop. With 3 sets it reports 0, 33 and 67, since
                        // 200/3 = 66.67 rounds to 67.
                        int num2 = Convert.ToInt32((i / (decimal)num * 100));
                        // The worker thread must not touch UI-bound properties, so the update is
                        // queued to the dispatcher. A copy of the list is passed each time, so the
                        // UI reads the sets completed when the update was queued.
                        base.Dispatcher.BeginInvoke(method, new object[] { text, num2, new ArrayList(this.AvailableConsistencyResults) });
                    }
                };
                // BackgroundWorker raises this on the thread that called RunWorkerAsync, here the
                // UI thread, so UI elements can be changed directly.
                worker.RunWorkerCompleted += delegate (object o, RunWorkerCompletedEventArgs args)
                {
                    base.UnityContainer.Resolve<IEventAggregator>().GetEvent<TDEConsistencyCheckEvent>().Publish(new TDEConsistencyCheckEventArgs(true));
                    this.IsConsistencyTestFinished = true;
                    this.spTestProgress.Visibility = Visibility.Hidden;
                    Mouse.SetCursor(Cursors.Arrow);
                    // Selects the first node of the test tree so the summary shown next matches
                    // the selection.
                    this.SelectTreeNode(this.treeTest, this.treeTest.Items[0], false);
                    this.ShowMultiMixPropertiesConsistencyTest(this.TotalConsistencyResults);
                    string messageBoxText2 = ApwnResources.NIST_TDE_Cconsistency_Test_Msg2;
                    MMMessageBox.Show(System.Windows.Application.Current.MainWindow, messageBoxText2, ApwnResources.NIST_TDE_Consistency_Test_Title, MMMessageBoxButton.OK, MMMessageBoxImage.Asterisk, false, 1, "apwn.chm", -1);
                };
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Only errors raised while collecting nodes or starting the worker land here; an
                // exception thrown inside DoWork goes to RunWorkerCompleted instead. Returning
                // early leaves the run button enabled so the test can be started again.
                this.spTestProgress.Visibility = Visibility.Hidden;
                Mouse.SetCursor(Cursors.Arrow);
                MMMessageBox.Show(System.Windows.Application.Current.MainWindow, ex.Message, ApwnResources.NIST_TDE_Consistency_Test_Title, MMMessageBoxButton.OK, MMMessageBoxImage.Asterisk, false, 1, "apwn.chm", -1);
                return;
            }
            // Reached once the worker has started; the button stays disabled while the test runs
            // and afterwards.
            this.btnRunTest.IsEnabled = false;
        }

        /// <summary>
        /// Called through the dispatcher for each tested set: updates the progress text and value
        /// and refreshes the test view from the passed snapshot, not the live list the worker is
        /// still filling.
        /// </summary>
        public void UpdateProgressText(string VLEname, int percentage, ArrayList AvailableConsistencyResults)
        {
            this.TestProgressText = "Testing " + VLEname + " ...";
            this.TestProgressValue = percentage;
            this.UpdateConsistencyTest(AvailableConsistencyResults);
        }

        private void btnTestPlot_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Re-evaluates the selected pure property over a user-chosen range. The first and last
        /// rows of the evaluated-results grid give the default bounds, so the grid must hold at
        /// least one row; the dialog starts at 100 points with a unit of 1.0.
        /// </summary>
        private void btnRevPure_Click(object sender, RoutedEventArgs e)
        {
            if (this.GridDataEvaResult == null)
            {
                return;
            }
            double num = Convert.ToDouble(this.GridDataEvaResult[0].Column1.ToString());
            double num2 = Convert.ToDouble(this.GridDataEvaResult[this.GridDataEvaResult.Count - 1].Column1.ToString());
            int tempPointCount = 100;
            double tempUnit = 1.0;
            TDEReevalute tdereevalute = new TDEReevalute(num, num2, tempPointCount, tempUnit, this.PureSelectedProperty);
            tdereevalute.ShowDialog();
            double myTempLower = tdereevalute.myTempLower;
            double myTempUpper = tdereevalute.myTempUpper;
            double myTempIncrt = tdereevalute.myTempIncrt;
            int myTempPoint = tdereevalute.myTempPoint;
            bool isIncrementSelected = tdereevalute.IsIncrementSelected;
            int num3 = 1;
            double num4 = 0.0;
            // Point count mode: the range is split into equal steps, e.g. 300 to 400 with 5 points
            // gives a step of 25.
            if (myTempPoint >= 2 && !isIncrementSelected)
            {
                num3 = myTempPoint;
                num4 = (myTempUpper - myTempLower) / (num3 - 1);
            }
            else
            {
                // Increment mode, also used when fewer than 2 points are given: a zero step
                // becomes 1, and the count is the truncated number of whole steps plus one, e.g.
                // 300 to 400 with step 30 gives 3 + 1 = 4 points.
                num4 = myTempIncrt;
                if (num4 == 0.0)
                {
                    num4 = 1.0;
                }
                num3 = (int)((myTempUpper - myTempLower) / num4) + 1;
            }
            // A reversed range can make the count zero or negative, e.g. 400 to 300 with step 1
            // gives -99; then nothing is evaluated.
            if (num3 <= 0)
            {
                return;
            }
            double[] array = new double[num3];
            double[] array2 = new double[num3];
            // The helper fills both arrays; on success they are copied into the property's stored
            // calculated values.
            if (TDEDialogHelp.TDEReEvaluateHelper(this.PureSelectedProperty, myTempLower, myTempUpper, num3, num4, array, array2))
            {
                ArrayList arrayList = new ArrayList();
                ArrayList arrayList2 = new ArrayList();
                ArrayList arrayList3 = new ArrayList();
                for (int i = 0; i < num3; i++)
                {
                    arrayList.Add(array2[i]);
                    arrayList2.Add(array[i]);
                    // Each point gets the string "0.0" in the third value list.
                    arrayList3.Add("0.0");
                }
                // The property must already have an entry in myPropSortedList; without one the new
                // values are discarded.
                TDEResultView.NISTPurePropValue nistpurePropValue = (TDEResultView.NISTPurePropValue)this.myPropSortedList[this.PureSelectedProperty];
                if (nistpurePropValue == null)
                {
                    return;
                }
                nistpurePropValue.CalcNum = num3;
                nistpurePropValue.CalcValues = arrayList;
                nistpurePropValue.CalcValues1 = arrayList2;
                nistpurePropValue.CalcValues2 = arrayList3;
                nistpurePropValue.IsReevaluated = true;
                int index = this.myPropSortedList.IndexOfKey(this.PureSelectedProperty);
                // The updated entry is written back at its key's index and then redisplayed.
                this.myPropSortedList.SetByIndex(index, nistpurePropValue);
                this.DisplayPurePropEvaluatedResults(this.PureSelectedProperty);
            }
        }

        /// <summary>
        /// Saves the pure-component data of the selected tab. The savable list is cleared and
        /// rebuilt on each call, so entries from an earlier save do not carry over; "All" is
        /// skipped because it is not a single property.
        /// </summary>
        private void btnSavePure_Click(object sender, RoutedEventArgs e)
        {
            string dlgTitle = "";
            this._SavablePurePropSortedList.Clear();
            string pureSelectedTabName = this._PureSelectedTabName;
            if (pureSelectedTabName!=null)
            {
                // Tab names are matched exactly; a null or unknown tab leaves the title empty and
                // the savable list empty, but the save dialog still opens.
                if (!(pureSelectedTabName == "Parameters"))
                {
                    if (!(pureSelectedTabName == "Experimental Data"))
                    {
                        if (!(pureSelectedTabName == "Predicted Values"))
                        {
                        }
                        else
                        {
                            dlgTitle = ApwDlgRes.TDEResultView_PureValueToBeSaved;
                            for (int i = 0; i < this.PureListProperties.Count; i++)
                            {
                                if (!(this.PureListProperties[i].ToString() == "All"))
                                {
                                    int num;
                                    // Predicted values are checked with code 3 and a property
                                    // qualifies only when the helper reports it available with a
                                    // count above 1.
                                    if (TDEDialogHelp.CheckPureTabAvalilable(this.PureListProperties[i].ToString(), 3, out num) && num > 1)
                                    {
                                        this._SavablePurePropSortedList.Add(this.PureListProperties[i].ToString(), null);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        dlgTitle = ApwDlgRes.TDEResultView_PureDataToBeSaved;
                        for (int j = 0; j < this.PureListProperties.Count; j++)
                        {
                            if (!(this.PureListProperties[j].ToString() == "All"))
                            {
                                int num2;
                                // Experimental data uses the same rule with code 2.
                                if (TDEDialogHelp.CheckPureTabAvalilable(this.PureListProperties[j].ToString(), 2, out num2) && num2 > 1)
                                {
                                    this._SavablePurePropSortedList.Add(this.PureListProperties[j].ToString(), null);
                                }
                            }
                        }
                    }
                }
                else
                {
                    dlgTitle = ApwDlgRes.TDEResultView_ParametersToBeSaved;
                    for (int k = 0; k < this.PureListProperties.Count; k++)
                    {
                        if (!(this.PureListProperties[k].ToString() == "All"))
                        {
                            string value;
                            // Parameters are always listed, each mapped to its parameter name.
                            // SortedList.Add rejects duplicate keys, so each name in
                            // PureListProperties must be unique.
                            TDEDialogHelp.RetrieveSinglePurePropParamName(this.PureListProperties[k].ToString(), out value);
                            this._SavablePurePropSortedList.Add(this.PureListProperties[k].ToString(), value);
                        }
                    }
                }
            }
            TDEResultSave tderesultSave = new TDEResultSave(dlgTitle, this._mySelectedPureProps, this._SavablePurePropSortedList, this._PureSelectedTabName, 1);
            tderesultSave.ShowDialog();
            if (tderesultSave.IsSaveDataSuccessful)
            {
                // A successful save publishes the dirty event with DirtyFlag false and
                // "SavePureDialog" as its source.
                base.UnityContainer.Resolve<IEventAggregator>().GetEvent<SetDocumentDirtyEvent>().Publish(new SetDocumentDirtyEventArg
                {
                    DirtyFlag = false,
                    Source = "SavePureDialog"
                });
                string displayText = "";
                // Saved data and predicted values are found under "Data"; parameters live under a
                // separate methods path set below.
                string nodeKeyPath = "Data";
                // the save for pure parameters has to be handled in a separate manner
                if (this._PureSelectedTabName == "Parameters")
                {
                    displayText = ApwDlgRes.TDEResultView_DisplayParametersForm;
                    nodeKeyPath = "Methods.Parameters.Pure Components";
                }
                if (this._PureSelectedTabName == "Experimental Data")
                {
                    displayText = ApwDlgRes.TDEResultView_DisplayExperimentalDataForm;
                }
                if (this._PureSelectedTabName == "Predicted Values")
                {
                    displayText = ApwDlgRes.TDEResultView_DisplayPredictedValuesForm;
                }
                // For a tab not matched above, the prompt text stays empty.
                MMMessageBoxResult mmmessageBoxResult = MMMessageBox.Show(System.Windows.Application.Current.MainWindow, displayText, ApwDlgRes.TDEResultView_ComfirmSave, MMMessageBoxButton.YesNo, MMMessageBoxImage.Asterisk, false, 1, "apwn.chm", -1);
                if (mmmessageBoxResult == MMMessageBoxResult.Yes)
                {
                    this.winShell.NavigateTo(NavigationGroupKeys.PropertiesGroup, nodeKeyPath, new BelneLia.Visualisation.CommonShell.ShowScreenOptions());
                }
            }
        }

        protected override void OnClosed(EventArgs eventArgs)
        {
        }

        /// <summary>
        /// Ribbon groups this view places in the ribbon; the list instance itself is never
        /// replaced.
        /// </summary>
        private readonly List<RibbonGroup> _embeddedRibbonGroups = new List<RibbonGroup>();

        private BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication m_app;

        private string _mixtureHeader;

        private string _TDEVersion;

        private Visibility _testTabVisibility;

        /// <summary>
        /// Result type of the mixture data; -1 until set, and 3 selects the ternary wording when
        /// saving.
        /// </summary>
        private int tdeResultType = -1;

        private int PlotType;

        private int ExptDataType;

        /// <summary>
        /// True when the view was opened from a data-set form, which turns the binary save into a
        /// direct save-and-close.
        /// </summary>
        private bool myIsFromDataSetForm;

        private bool bLoaded;

        private IUnityContainer _container;

        private ValvoTec.ValvoTecWindow winShell;

        private string _wizardPlotProgId = "WpfPLDATANIST.RibbonPlotWizardMgr";

        private List<IRibbonPlotWizardMgr> _plotwizardMgrList = new List<IRibbonPlotWizardMgr>();

        /// <summary>
        /// Static, so this flag is shared by every instance of the view.
        /// </summary>
        private static bool _hasInitialized = false;

        private IApwnDocument _document;

        private IRibbonPlotWizardMgr _curRibbonMgr;

        private string _scurPlotwizardPath;

        private string _sCurrentnodeType;

        private string _scurcxsPath;

        private List<string> _plotTypes;

        private object _curoHnode;

        private string _commonPlotWizardDirectory;

        private ApwnPlotwizardRule _plotWizardRule;

        private AxPFSPlotLib.AxPfsplot _plot;

        public List<IHPlotVal> _additionalPlots;

        public IHPlotVal _plotValue;

        private CHWizardPlot _wizardPlot;

        private IRibbonPlotWizardMgr _ribbonPlotMgr;

        private IRibbonPlotWizardType _plwType;

        private string _plotID;

        private IHNode _happNode;

        private string _myComponentName;

        private string _myComponentName2;

        private string _myComponentName3;

        private int PlotTypeFlag;

        private bool bHasInputDialog;

        private int MAXEXPDATAPOINT = 1000;

        private int MAXCALCDATAPOINT = 100;

        /// <summary>
        /// Full node name of the selected mixture data set; saving, regression and the property
        /// details all key on it.
        /// </summary>
        private string _SingleDataSetNodeName;

        private string _SingleDataSetConsistencyTestNodeName;

        private bool IsConsistencyTestFinished;

        private ArrayList _AllDataArray = new ArrayList();

        private ArrayList _PropSortedList = new ArrayList();

        /// <summary>
        /// Properties offered in the mixture save dialog, filled by CollectSavableProperties before
        /// each save.
        /// </summary>
        private SortedList _SavableMixPropSortedList = new SortedList();

        /// <summary>
        /// Pure properties offered in the pure save dialog, keyed by property name; the value is
        /// the parameter name for the Parameters tab and null otherwise.
        /// </summary>
        private SortedList _SavablePurePropSortedList = new SortedList();

        /// <summary>
        /// Data sets saved from this view, keyed by node name, with the last saved value for each;
        /// kept across saves and passed to the regression dialog.
        /// </summary>
        private SortedList _mySavedDataSetUserDefined = new SortedList();

        /// <summary>
        /// Data sets to run the consistency test on, replaced at the start of each run.
        /// </summary>
        private ArrayList TotalConsistencyResults = new ArrayList();

        /// <summary>
        /// Data sets already tested; written from the worker thread, so the UI only receives copies
        /// of it.
        /// </summary>
        private ArrayList AvailableConsistencyResults = new ArrayList();

        private string NoValue = "---";

        private string NotAvailable = "---";

        private string Passed = "Passed";

        private string Failed = "Failed";

        private string _strHelpFile = "apr-ug2.chm";

        private string _strHelpID = "33";

        /// <summary>
        /// Pure property name mapped to its stored value; re-evaluation replaces the calculated
        /// values of an entry here.
        /// </summary>
        private SortedList myPropSortedList = new SortedList();

        private ObservableCollection<string> _PureListProperties;

        private string _PureSelectedTabName;

        private MMTabItem _PureSelectedTab;

        private bool _suppressSelectionChanged;

        private ObservableCollection<TdeConfigItemData> _GridDataPara;

        private ObservableCollection<TdeConfigItemData> _GridDataExpData;

        private ObservableCollection<TdeConfigItemData> _GridDataPreValue;

        private string _CitationPreValue;

        private ObservableCollection<TdeConfigItemData> _GridDataEvaResult;

        private ObservableCollection<MixTureTreeNodes> _allMixTreeNodes;

        private ObservableCollection<TdeConfigItemData> _GridDataMixture;

        private ObservableCollection<MixTureTreeNodes> _allTestTreeNodes;

        private ObservableCollection<TdeConfigItemData> _GridDataTestSummary;

        private ObservableCollection<TdeConfigItemData> _GridDataTestDetail;

        /// <summary>
        /// The code elsewhere compares against the literal "All" rather than this field.
        /// </summary>
        private string _StrAll = "All";

        private ArrayList _mySelectedPureProps = new ArrayList();

        private string _PureSaveBtnName = ApwnResources.Btn_Save_Data;

        private string _CitationExpData = "";

        private string _strCitation = "Citation...";

        private string _ExpDataCitationHeader = "Citation";

        private string _ExpDataGridHeader = "";

        private string _PredictedValueCitationHeader = "Citation";

        private string _PredictedValueGridHeader = "";

        private string _EvaluatedResultGridHeader = "";
    }
}
