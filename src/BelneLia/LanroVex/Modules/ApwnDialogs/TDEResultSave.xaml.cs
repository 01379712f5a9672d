/*
 * Shows savable result items in a grid with a check flag per row, then writes the chosen ones to
 * forms through TDEDialogHelp when OK is pressed. The constructor stores the selection list, the
 * sorted list of savable keys and values, a tab name and a mode number. After the window loads, it
 * points DataContext at itself and fills the grid. The tab name and mode pick the column layout
 * and fill routine, and the same pair routes the OK click to the matching save routine. Mixture
 * and ternary saves also write saved values back into the sorted list passed in and report results
 * through IsSaveDataSuccessful, FirstSavedNodeName and mySavedDataSet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelneLia.AspenCxs.CxsViewModel.ViewData;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.UnmanagedWrapper;
using Infragistics.Windows.DataPresenter;
using Brushes = System.Windows.Media.Brushes;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    ///     Interaction logic for TDEResultSave.xaml
    /// </summary>
    public partial class TDEResultSave : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Compared with "Parameters", "Experimental Data" and "Predicted Values" both when filling
        /// and when saving; any other name leaves the grid empty and makes OK save nothing.
        /// </summary>
        string _myTabName;
        /// <summary>
        /// Read only for "Experimental Data": 1 takes the pure data path, 2 the binary path, 3 the
        /// ternary path; any other value fills and saves nothing.
        /// </summary>
        int _myPureOrMix;
        /// <summary>
        /// Entries are matched against savable keys by their ToString text, so a key is preselected
        /// only on an exact, case-sensitive match.
        /// </summary>
        ArrayList _SelectedPropList = new ArrayList();
        /// <summary>
        /// Keys and values are cast to string while filling, so every entry must hold strings;
        /// mixture and ternary saves overwrite values in this same list object.
        /// </summary>
        SortedList _SavablePropSortedList = new SortedList();
        /// <summary>
        /// Collects keys saved by the mixture or ternary routines; a key already present is not
        /// added again, so its first saved value is kept.
        /// </summary>
        SortedList _mySavedDataSet = new SortedList();
        /// <summary>
        /// True only when the selection list holds exactly one entry and its text is "All"; two
        /// entries such as "All" and "Tc" leave it false.
        /// </summary>
        bool _IsAllPureProps;
        bool _saveall;
        ObservableCollection<TdeSaveItemDataEx> _allSaveItems;
        /// <summary>
        /// Defaults exposed through HelpFile and HelpID; they change only through those setters.
        /// </summary>
        string _strHelpFile = "Cmpnts.chm";
        string _strHelpID = "16";

        public TDEResultSave(string strTitle, ArrayList SelectedPropList, SortedList SavablePropSortedList, string TabName, int PureOrMix)
        {
            _SelectedPropList = SelectedPropList; 
            _SavablePropSortedList = SavablePropSortedList;
            _myTabName = TabName;
            _myPureOrMix = PureOrMix;
            // The "All" marker is checked before InitializeComponent so the fill routines can read
            // the flag once the window has loaded.
            if (_SelectedPropList.Count == 1 && _SelectedPropList[0].ToString() == "All")
            {
                _IsAllPureProps = true;
            }
            else
            {
                _IsAllPureProps = false;
            }
            InitializeComponent();
            WindowTitle = strTitle;
            // Filling waits for Loaded, and DataContext is set to the window itself so that XAML
            // bindings resolve against this class's properties such as AllSaveItems and SaveAll.
            Loaded += (sender, e) =>
            {
                DataContext = this;
                FillProperties(_myPureOrMix);
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; with no subscribers the call
        /// does nothing.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Fill the properties in the Save dialog box
        /// </summary>
        private void FillProperties(int _myPureOrMix)
        {
            // The mode parameter shadows the field of the same name, but the constructor passes
            // the field, so both hold the same value.
            switch (_myTabName)
            {
                case "Parameters":
                    FillParameters();
                    break;
                case "Experimental Data":
                    // Pure mode (1) reuses FillData, the same routine used for "Predicted Values",
                    // so both get the one-column layout.
                    if (_myPureOrMix == 1)
                        FillData();
                    else if (_myPureOrMix == 2)
                        FillMixData(_myPureOrMix);
                    else if (_myPureOrMix == 3)
                        FillTernaryData(_myPureOrMix);

                    break;
                case "Predicted Values":
                    FillData();
                    break;
            }
        }

        /// <summary>
        /// Fill the Parameters
        /// </summary>
        private void FillParameters()
        {
            // Builds the two-column layout first, then adds one row per sorted-list entry in key
            // order, showing both the key and its value.
            BuildFieldsForPureParameter();
            var items = new ObservableCollection<TdeSaveItemDataEx>();
            for (int i=0;i<_SavablePropSortedList.Count;i++)
            {
                var dataset = new TdeSaveItemDataEx();
                var Key = (string)_SavablePropSortedList.GetKey(i);
                var Value = (string)_SavablePropSortedList.GetByIndex(i);
                dataset.Column1 = Key;
                dataset.Column2 = Value;
                // With "All", every row is checked. Otherwise a row is checked when any selection
                // entry equals its key; for example, selection {"Tc","Pc"} over keys
                // {"Pc","Tc","Vc"} checks Pc and Tc and leaves Vc unchecked.
                if (_IsAllPureProps)
                {
                    dataset.Save = true;
                }
                else
                {
                    for (int j=0;j<_SelectedPropList.Count; j++)
                    {
                        if (Key == _SelectedPropList[j].ToString())
                        {
                            dataset.Save = true;
                        }

                    }
                }
                items.Add(dataset);
                
            }
            // On the first fill, AllSaveItems is still null when SaveAll is set, so the setter
            // only notifies; the rows already carry Save = true from the loop.
            if (_IsAllPureProps)
            {
                SaveAll = true;
            }
            AllSaveItems = items;
        }


        /// <summary>
        /// Fill the properties in the grid
        /// </summary>
        private void FillData()
        {
            // Only the key column is filled here; values in the sorted list are not read for pure
            // or predicted data.
            BuildFieldsForPureData();
            var items = new ObservableCollection<TdeSaveItemDataEx>();
            for (int i = 0; i < _SavablePropSortedList.Count; i++)
            {
                var dataset = new TdeSaveItemDataEx();
                var Key = (string)_SavablePropSortedList.GetKey(i); 
                dataset.Column1 = Key;
                if (_IsAllPureProps)
                {
                    dataset.Save = true;
                }
                else
                {
                    for (int j = 0; j < _SelectedPropList.Count; j++)
                    {
                        if (Key == _SelectedPropList[j].ToString())
                        {
                            dataset.Save = true;
                        }
                    }
                }
                
                items.Add(dataset);

            }
            if (_IsAllPureProps)
            {
                SaveAll = true;
            }
            AllSaveItems = items;
        }

        /// <summary>
        /// Rows carry the value inside Column2Ex, plus four summary strings, because the mixture
        /// layout binds to Column2Ex.Value.
        /// </summary>
        private void FillMixData(int tdeResultType)
        {
            BuildFieldsForMixture();

           var items = new ObservableCollection<TdeSaveItemDataEx>();
            for (var i = 0; i < _SavablePropSortedList.Count; i++)
            {
                var dataset = new TdeSaveItemDataEx();

                var key = (string) _SavablePropSortedList.GetKey(i);
                var value = (string) _SavablePropSortedList.GetByIndex(i);

                string nodeType, nodeComp1, nodeComp2, binaryNumber;
                // The helper fills the four out strings for this key and mode, and they are stored
                // in Column3 to Column6.
                TDEDialogHelp.RetrieveNodesSummary(key, tdeResultType, out nodeType, out nodeComp1, out nodeComp2,
                    out binaryNumber);

                dataset.Column1 = key;
                // The value is wrapped as a read-only, non-calculated string variable; SaveMixData
                // later reads its IsEntered and Value.
                dataset.Column2Ex = new CxvManualVariableData()
                {
                    IsCalculated = false,
                    IsEnabled = true,
                    IsReadOnly = true,
                    Value = value,
                    ValueType = typeof(string)
                };
                dataset.Column3 = nodeType;
                dataset.Column4 = nodeComp1;
                dataset.Column5 = nodeComp2;
                dataset.Column6 = binaryNumber;

                // There is no "All" shortcut and SaveAll is not set here. Save marks only exact
                // key matches, while the mixture save routines select rows by Column2Ex.IsEntered
                // instead.
                for (int j = 0; j < _SelectedPropList.Count; j++)
                {
                    if (key == _SelectedPropList[j].ToString())
                    {
                        dataset.Save = true;
                    }
                }
                items.Add(dataset);
            }

            AllSaveItems = items;
        }

        private void FillTernaryData(int tdeResultType)
        {
            // Same structure as FillMixData, including the shared mixture layout; the mode passed
            // in is 3, and the last out string goes to Column6.
            BuildFieldsForMixture();

var items = new ObservableCollection<TdeSaveItemDataEx>();
            for (var i = 0; i < _SavablePropSortedList.Count; i++)
            {
                var dataset = new TdeSaveItemDataEx();

                var key = (string) _SavablePropSortedList.GetKey(i);
                var value = (string) _SavablePropSortedList.GetByIndex(i);

                string nodeType, nodeComp1, nodeComp2, ternaryNumber;
                TDEDialogHelp.RetrieveNodesSummary(key, tdeResultType, out nodeType, out nodeComp1, out nodeComp2,
                    out ternaryNumber);

                dataset.Column1 = key;
                dataset.Column2Ex = new CxvManualVariableData()
                {
                    IsCalculated = false,
                    IsEnabled = true,
                    IsReadOnly = true,
                    Value = value,
                    ValueType = typeof(string)
                };
                dataset.Column3 = nodeType;
                dataset.Column4 = nodeComp1;
                dataset.Column5 = nodeComp2;
                dataset.Column6 = ternaryNumber;

                // As in the binary fill, Save is set only for exact key matches, and rows are not
                // preselected as a whole.
                for (int j = 0; j < _SelectedPropList.Count; j++)
                {
                    if (key == _SelectedPropList[j].ToString())
                    {
                        dataset.Save = true;
                    }
                }

                items.Add(dataset);
            }

            AllSaveItems = items;
        }


        /// <summary>
        /// Build the fields for Pure Parameter
        /// </summary>
        private void BuildFieldsForPureParameter()
        {
            // Clearing MMFields before adding means each fill rebuilds the layout from scratch
            // instead of appending to an earlier one.
            SASave.doNotMoveCell = true;
            SASave.MMFields.Clear();
            SASave.MMFields.Add(new MMScrollAreaReadOnlyField
            {
              Label = ApwnResources.TDEResultSave_FieldLabel_7,
                PropertyPath = "Column1",
                Width = 1,
                WidthMode = FieldSizeMode.EqualShare
            });
            SASave.MMFields.Add(new MMScrollAreaReadOnlyField
            {
                Label = ApwnResources.TDEResultSave_FieldLabel_8,
                PropertyPath = "Column2",
                Width = 1,
                WidthMode = FieldSizeMode.EqualShare
            });
            SASave.DataGrid.ScrollingMode = ScrollingMode.Immediate;
            // The check box is hidden for parameters because SaveParameters never reads its state.
            btncheck.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Build the fields for Pure Data
        /// </summary>
        private void BuildFieldsForPureData()
        {
            SASave.doNotMoveCell = true;
            SASave.MMFields.Clear();
            SASave.MMFields.Add(new MMScrollAreaReadOnlyField
            {
                Label = ApwnResources.TDEResultSave_FieldLabel_7,
                PropertyPath = "Column1",
                Width = 1,
                WidthMode = FieldSizeMode.EqualShare
            });
           
            SASave.DataGrid.ScrollingMode = ScrollingMode.Immediate;
            // The check box is shown and starts checked; SaveData passes its state to
            // PureDataSaveToForm as the third argument.
            btncheck.Visibility = Visibility.Visible;
            btncheck.Content = ApwnResources.TDEResultSave_ChkContent_1;
            btncheck.IsChecked = true;
        }

        /// <summary>
        /// Build the fields for binary and ternary data sets: the data set and the form it is
        /// saved to
        /// </summary>
        private void BuildFieldsForMixture()
        {
            SASave.doNotMoveCell = true;
            SASave.MMFields.Clear();
            SASave.MMFields.Add(new MMScrollAreaReadOnlyField
            {
                Label = ApwnResources.TDEResultSave_FieldLabel_7,
                PropertyPath = "Column1",
                Width = 1,
                WidthMode = FieldSizeMode.EqualShare
            });
            // Binds to Column2Ex.Value, which only FillMixData and FillTernaryData populate; rows
            // from the pure fills would show nothing in this column.
            SASave.MMFields.Add(new MMScrollAreaReadOnlyField
            {
                Label = ApwnResources.TDEResultSave_FieldLabel_8,
                PropertyPath = "Column2Ex.Value",
                Width = 1,
                WidthMode = FieldSizeMode.EqualShare
            });
            SASave.DataGrid.ScrollingMode = ScrollingMode.Immediate;
            // In mixture and ternary saves, the check box state becomes the replaceOption
            // argument.
            btncheck.Visibility = Visibility.Visible;
            btncheck.Content = ApwnResources.TDEResultSave_ChkContent_1;
            btncheck.IsChecked = true;
        }

      

        /// <summary>
        /// The setter raises a notification only on an actual change, so assigning the same text
        /// twice does not refresh bindings.
        /// </summary>
        public string HelpFile
        {
            get { return _strHelpFile; }
            set
            {
                if (_strHelpFile != value)
                {
                    _strHelpFile = value;
                    OnPropertyChanged("HelpFile");
                }
            }
        }

        public string HelpID
        {
            get { return _strHelpID; }
            set
            {
                if (_strHelpID != value)
                {
                    _strHelpID = value;
                    OnPropertyChanged("HelpID");
                }
            }
        }

        /// <summary>
        /// This is a plain auto-property with no notification; it is set in the constructor before
        /// Loaded assigns DataContext, so bindings read the final title.
        /// </summary>
        public string WindowTitle { get; set; }

        public string ColumnHeader1 { get; set; }

        public string ColumnHeader2 { get; set; }

        /// <summary>
        /// Holds the saved value, not the key, of the first item that a mixture or ternary save
        /// wrote successfully.
        /// </summary>
        public string FirstSavedNodeName { get; set; }

        /// <summary>
        /// Reset to false at the start of every save routine, then set to true once any single item
        /// saves. For example, three checked rows where only the second fails still give true.
        /// </summary>
        public bool IsSaveDataSuccessful { get; set; }

        /// <summary>
        /// Assigned only after a mixture or ternary save with at least one success; otherwise it
        /// keeps its previous value.
        /// </summary>
        public SortedList mySavedDataSet { get; set; }

        /// <summary>
        /// Changing the flag pushes the new value onto every row's Save, overriding earlier per-row
        /// choices; setting the current value again changes nothing.
        /// </summary>
        public bool SaveAll
        {
            get { return _saveall; }
            set
            {
                if(value != _saveall)
                {
                    _saveall = value;
                    OnPropertyChanged("SaveAll");
                    if(AllSaveItems!=null)
                    {
                        foreach (var item in AllSaveItems)
                            item.Save = _saveall;
                    }
                }
            }
        }

        /// <summary>
        /// Change detection compares references, so replacing the collection notifies, but editing
        /// items inside it does not.
        /// </summary>
        public ObservableCollection<TdeSaveItemDataEx> AllSaveItems
        {
            get { return _allSaveItems; }
            set
            {
                if (_allSaveItems != value)
                {
                    _allSaveItems = value;
                    OnPropertyChanged("AllSaveItems");
                }
            }
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Shows a wait cursor for the save, and the finally block restores the arrow even when
            // a save throws.
            Mouse.SetCursor(Cursors.Wait);
            try
            {
                // Dispatch mirrors FillProperties, so each save routine reads the row shape its
                // own fill routine produced.
                switch (_myTabName)
                {
                    case "Parameters":
                        SaveParameters();
                        break;
                    case "Experimental Data":
                        if (_myPureOrMix == 1)
                        {
                            SaveData("Experimental Data");
                        }
                        else if (_myPureOrMix == 2)
                        {
                            SaveMixData(_myPureOrMix);
                        }
                        else if (_myPureOrMix == 3)
                        {
                            SaveTernaryData(_myPureOrMix);
                        }


                        break;
                    case "Predicted Values":
                        SaveData("Predicted Values");
                        break;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Mouse.SetCursor(Cursors.Arrow);
            }

            // The window closes after the switch whether or not a save threw, because exceptions
            // are caught above.
            Close();
        }

        /// <summary>
        /// Save the Parameters to the forms
        /// </summary>
        private void SaveParameters()
        {
            // AllSaveItems stays null when no fill routine ran, for example with an unknown tab
            // name, so nothing is saved.
            if (AllSaveItems == null)
                return;

            var iCount = AllSaveItems.Count;
            IsSaveDataSuccessful = false;
            for (int i = 0; i < iCount; i++)
            {
                if (AllSaveItems[i].Save)
                {
                    // Each checked parameter is saved by its key alone; only the helper's return
                    // value affects the success flag.
                    if (TDEDialogHelp.PureParamSaveToForm(AllSaveItems[i].Column1))
                    {
                        IsSaveDataSuccessful = true;
                    }

                }
            }
        }

        /// <summary>
        /// Save the Data to the forms
        /// </summary>
        private void SaveData(string tabName)
        {
            if (AllSaveItems == null)
                return;

            // Experimental data maps to result type 1 and "Predicted Values" to 2; the mixture
            // routines receive the mode number itself as the type.
            var tdeResultType = 1;
            if (tabName == "Predicted Values")
            {
                tdeResultType = 2;
            }

            var iCount = AllSaveItems.Count;
            IsSaveDataSuccessful = false;
            for (int i = 0; i < iCount; i++)
            {
                if (AllSaveItems[i].Save)
                {
                    var key = AllSaveItems[i].Column1;
                    // The flag is false only when the check box is explicitly unchecked, so an
                    // indeterminate (null) state counts as true here.
                    var bl = true;
                    if (btncheck.IsChecked == false)
                    {
                        bl = false;
                    }

                    if (TDEDialogHelp.PureDataSaveToForm(key, tdeResultType, bl))
                    {
                        IsSaveDataSuccessful = true;
                    }

                }

            }
        }

        private void SaveMixData(int tdeResultType)
        {
            // Rows are chosen by Column2Ex.IsEntered rather than the Save flag, and a row saves
            // only when IsEntered is true.
            if (AllSaveItems == null) return;

            var count = AllSaveItems.Count;
            
            var IsFirstSavedNode = true;
            IsSaveDataSuccessful = false;
            for (var i = 0; i < count; i++)
            {
                var key = AllSaveItems[i].Column1;
                var value = AllSaveItems[i].Column2Ex;
                if (value.IsEntered == true)
                {
                    var strValue = value.Value.ToString();
                    var replaceOption = false;
                    // Unlike SaveData, replace is on only when IsChecked is true, so an
                    // indeterminate state counts as false here.
                    if (btncheck.IsChecked == true)
                    {
                        replaceOption = true;
                    }

                    if (TDEDialogHelp.BinarySaveToForm(key, tdeResultType, strValue, replaceOption))
                    {
                        IsSaveDataSuccessful = true;

                        // Writes the saved value back into the caller's sorted list; keys came
                        // from that list during filling, so IndexOfKey finds them.
                        var myIndex = _SavablePropSortedList.IndexOfKey(key);
                        _SavablePropSortedList.SetByIndex(myIndex, strValue);
                        // A duplicate key is skipped, keeping the first value recorded for it.
                        if (!_mySavedDataSet.Contains(key))
                        {
                            _mySavedDataSet.Add(key, strValue);
                        }

                        if (IsFirstSavedNode)
                        {
                            // Only the first successful row sets this, so later successes leave it
                            // unchanged.
                            FirstSavedNodeName = strValue;
                            IsFirstSavedNode = false;
                        }
                    }
                }

            }
            // The collected set is published only when something saved, leaving mySavedDataSet
            // untouched after a run with no successes.
            if (IsSaveDataSuccessful)
            {
                mySavedDataSet = _mySavedDataSet;
            }
        }

        /// <summary>
        /// Counts rows among the first iCount items whose Column2Ex.IsEntered is true; the Save
        /// flag is ignored, and iCount must not exceed AllSaveItems.Count.
        /// </summary>
        private int SelectedDataSets(int iCount)
        {
            var selected = 0;
            for (int i = 0; i < iCount; i++)
            {
                var nodeName = AllSaveItems[i].Column1;
                var value = AllSaveItems[i].Column2Ex;
                if (value.IsEntered == true)
                {
                    selected++;
                }
            }
            return selected;
        }
        /// <summary>
        /// Processes rows in the range from iStart up to but not including iEnd. IsFirstSavedNode
        /// is passed by ref so the first-saved value carries across ranges, and
        /// IsSaveDataSuccessful is not reset here, so earlier successes remain.
        /// </summary>
        private void SaveMixData(int tdeResultType,int iStart, int iEnd, ref bool IsFirstSavedNode)
        {
            for (int i = iStart; i < iEnd; i++)
            {
                var key = AllSaveItems[i].Column1;
                var value = AllSaveItems[i].Column2Ex;
                if(value.IsEntered == true)
                {
                    var strValue = value.Value.ToString();
                    var replaceOption = false;
                    if (btncheck.IsChecked == true)
                    {
                        replaceOption = true;
                    }

                    if (TDEDialogHelp.BinarySaveToForm(key, tdeResultType, strValue, replaceOption))
                    {
                        IsSaveDataSuccessful = true;
                       
                        var myIndex = _SavablePropSortedList.IndexOfKey(key);
                        _SavablePropSortedList.SetByIndex(myIndex, strValue);
                        if (!_mySavedDataSet.Contains(key))
                        {
                            _mySavedDataSet.Add(key, strValue);
                        }

                        if (IsFirstSavedNode)
                        {
                            FirstSavedNodeName = strValue;
                            IsFirstSavedNode = false;
                        }
                    }
                }
            }
            if (IsSaveDataSuccessful)
            {
                mySavedDataSet = _mySavedDataSet;
            }
        }


        /// <summary>
        /// Same flow as SaveMixData, but each row goes through TernarySaveToForm and still writes
        /// successes back into the sorted list and the saved set.
        /// </summary>
        private void SaveTernaryData(int tdeResultType)
        {
            if (AllSaveItems == null) return;

            var count = AllSaveItems.Count;

            var IsFirstSavedNode = true;
            IsSaveDataSuccessful = false;
            for (var i = 0; i < count; i++)
            {
                var key = AllSaveItems[i].Column1;
                var value = AllSaveItems[i].Column2Ex;
                if (value.IsEntered == true)
                {
                    var strValue = value.Value.ToString();
                    var replaceOption = false;
                    if (btncheck.IsChecked == true)
                    {
                        replaceOption = true;
                    }

                    if (TDEDialogHelp.TernarySaveToForm(key, tdeResultType, strValue, replaceOption))
                    {
                        IsSaveDataSuccessful = true;

                        var myIndex = _SavablePropSortedList.IndexOfKey(key);
                        _SavablePropSortedList.SetByIndex(myIndex, strValue);
                        if (!_mySavedDataSet.Contains(key))
                        {
                            _mySavedDataSet.Add(key, strValue);
                        }

                        if (IsFirstSavedNode)
                        {
                            FirstSavedNodeName = strValue;
                            IsFirstSavedNode = false;
                        }
                    }
                }

            }
            if (IsSaveDataSuccessful)
            {
                mySavedDataSet = _mySavedDataSet;
            }
        }

        /// <summary>
        /// Closes without calling any save routine, so no forms are written and the result
        /// properties are not changed by this click.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }

}
