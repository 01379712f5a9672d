/*
 * Reads the estimated parameter values of one regression from the model's data paths, groups them
 * into packages keyed by parameter name and component pair, looks up the value each parameter
 * already has in its parameter form, and shows new and old values side by side in a grid. The
 * constructor runs InitialData, then IsResultAvailable, then
 * ReSetNewValueToTDependentBinaryOrPure, GetOldValue and InitializePlotGrid, and each step relies
 * on the lists filled by the one before it. _dataPackages and _gridControlDisplaySource are the
 * shared state: InitialData builds them and FindOldValue and GetOldValue write old values and
 * units back into both. When OK is pressed, every package's twelve value slots go to
 * SmgeHelper.SetRegressionDBValue, a per-type writer adds the parameter's rows or picks the
 * databank option tied to this regression, and an UpdateDisplayEvent is published before the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;

using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Engineering.GridControls;

using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Modularity;

using System.Collections.ObjectModel;
namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// RegressionUpdataParametersDialog.xaml 
    /// </summary>
    public partial class RegressionUpdataParametersDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Every read and write of model data goes through ExpandDataPathAndGet and
        /// ExpandDataPathAndSet on this view model. When it cannot be resolved, the constructor
        /// returns before loading anything, so the dialog opens with no rows.
        /// </summary>
        private MMViewModel _viewModel = null;
        /// <summary>
        /// Holds one package per parameter name and component pair, where the pair matches in
        /// either order. InitialData and AddNewPackage fill it, and GetOldValue and the OK command
        /// walk it in insertion order.
        /// </summary>
        private List<RegressionDataPackage> _dataPackages = null;
        /// <summary>
        /// Formatted old values, appended in the order GetOldValue visits packages and slots. The
        /// grid's query handler reads this list by its own row index for parameter types whose old
        /// value is not stored on the display item.
        /// </summary>
        private List<string> _oldValues = null;
        /// <summary>
        /// Units appended alongside _oldValues by GetOldValue. Column 6 of the grid reads it by row
        /// index, with the same fallback rule as _oldValues.
        /// </summary>
        private List<string> _oldValuesUnit = null;
        /// <summary>
        /// Regression form id placed into every "Top.appModelV8.Properties.Regression.{0}" path. It
        /// also builds the databank name "R-" plus this id, which the OK writers look for in option
        /// lists.
        /// </summary>
        private string _regressionName = null;
        /// <summary>
        /// Set while the AreAllVariablesChecked setter pushes its value into every header row, so
        /// that plotGrid_CellValueChanged does not recompute the check-all state once for each
        /// programmatic write.
        /// </summary>
        private bool _isUpdatingAllCheckboxes = false;
        /// <summary>
        /// Backing field of AreAllVariablesChecked. It starts true, so the check-all box starts
        /// checked before RefreshCheckAllStatus has run.
        /// </summary>
        private bool _areAllVariablesChecked = true;
        /// <summary>
        /// Cache for cmdOKParameter_Command, so the bound button sees the same command object on
        /// every read.
        /// </summary>
        private ICommand _cmdOKParameter_Command = null;
        /// <summary>
        /// Set only when the constructor gets a non-null container; otherwise it stays null.
        /// </summary>
        public IUnityContainer UnityContainer
        {
            get;
            private set;
        }

        #region Definition of Enum and temporary storage instance

        /// <summary>
        /// Maps every ParameterType except None and NoNeedSetDBValue to the root path of its
        /// parameter category. Subtypes share their parent's root. TryToAddNewForm indexes it with
        /// a freshly recalculated type to set MainPath on packages that had no form yet.
        /// </summary>
        private readonly Dictionary<ParameterType, string> allParameterTypePathDic = new Dictionary<ParameterType, string>() 
        {
            { ParameterType.BinaryInteraction,"Top.appModelV8.Properties.Parameters.Binary Interaction"}, 
            { ParameterType.SpecialBinaryInteraction,"Top.appModelV8.Properties.Parameters.Binary Interaction"}, 
            { ParameterType.PureComponents,"Top.appModelV8.Properties.Parameters.Pure Components"}, 
            { ParameterType.TDependentPureComponents,"Top.appModelV8.Properties.Parameters.Pure Components"}, 
            { ParameterType.ScalarPureComponents,"Top.appModelV8.Properties.Parameters.Pure Components"}, 
            { ParameterType.ElectrolytePair,"Top.appModelV8.Properties.Parameters.Electrolyte Pair"}, 
            { ParameterType.ElectrolyteTernary,"Top.appModelV8.Properties.Parameters.Electrolyte Ternary"}, 
            { ParameterType.UNIFACGroups,"Top.appModelV8.Properties.Parameters.UNIFAC Groups"},
            { ParameterType.UNIFACGroupsBinary,"Top.appModelV8.Properties.Parameters.UNIFAC Groups Binary"},
            { ParameterType.TDependentUNIFACGroupsBinary,"Top.appModelV8.Properties.Parameters.UNIFAC Groups Binary"},
            { ParameterType.NormalUNIFACGroupsBinary,"Top.appModelV8.Properties.Parameters.UNIFAC Groups Binary"},
        };

        /// <summary>
        /// Holds only the top-level categories. SetParameterTypeForDataPackage walks these entries
        /// to find the form that owns a parameter, then narrows the type to a subtype from that
        /// form's contents.
        /// </summary>
        private readonly Dictionary<ParameterType, string> existParameterPathDic = new Dictionary<ParameterType, string>() 
        {
            { ParameterType.BinaryInteraction,"Top.appModelV8.Properties.Parameters.Binary Interaction"}, 
            { ParameterType.PureComponents,"Top.appModelV8.Properties.Parameters.Pure Components"}, 
            { ParameterType.ElectrolytePair,"Top.appModelV8.Properties.Parameters.Electrolyte Pair"}, 
            { ParameterType.ElectrolyteTernary,"Top.appModelV8.Properties.Parameters.Electrolyte Ternary"},
            { ParameterType.UNIFACGroups,"Top.appModelV8.Properties.Parameters.UNIFAC Groups"},
            { ParameterType.UNIFACGroupsBinary,"Top.appModelV8.Properties.Parameters.UNIFAC Groups Binary"}
        };

        /// <summary>
        /// Picks which reader in FindOldValue and which writer in cmdOKParameter_CommandExecute
        /// handles a package. It also decides, on a display item, whether the grid shows the item's
        /// own old value or the entry from _oldValues.
        /// </summary>
        private enum ParameterType
        {
            BinaryInteraction,
            SpecialBinaryInteraction,
            PureComponents,
            TDependentPureComponents,
            ScalarPureComponents,
            ElectrolytePair,
            ElectrolyteTernary,
            UNIFACGroups,
            UNIFACGroupsBinary,
            TDependentUNIFACGroupsBinary, //Used in TDependentBinary and TDependentUNIFACGroupsBinary
            NormalUNIFACGroupsBinary,     //Used in UNIFACGroupsBinary and NormalUNIFACGroupsBinary
            /// <summary>
            /// Default type of a new package. Packages still at None are reclassified from the
            /// regression's inputs by ReSetNewValueToTDependentBinaryOrPure and by TryToAddNewForm.
            /// </summary>
            None,
            /// <summary>
            /// Given to a Binary Interaction parameter whose form has no LABEL texts and no
            /// matching UNITLABEL entry. No writer branch in the OK command handles this type, so
            /// those packages only get the SetRegressionDBValue call.
            /// </summary>
            NoNeedSetDBValue,
        }

        /// <summary>
        /// GetStyle computes this from which component names a package has and from its exchange
        /// flag. GetOldValue uses it to choose how old values are laid out and looked up.
        /// </summary>
        private enum ComDisplayStyle
        {
            BothComIJAndComJI,
            OnlyComI,
            OnlyComJ,
            OnlyComIJOrComJI,
            None,
        }

        /// <summary>
        /// One entry per regression output row that InitialData keeps, in output order. Every grid
        /// row's Tag is an index into this list, and FindOldValue and GetOldValue write old values
        /// and units into its entries.
        /// </summary>
        private List<DisplayItemInstance> _gridControlDisplaySource = new List<DisplayItemInstance>();
        /// <summary>
        /// One entry per row of the regression's Input PARAMNAME table, filled by IsResultAvailable
        /// and matched against the display rows by IsResultMapInput.
        /// </summary>
        private List<InputInfo> _inputInfoList = new List<InputInfo>();               
        /// <summary>
        /// Parameter names that AddNewPackage maps through GetTheSpecialParameterID before cutting
        /// the id to six characters.
        /// </summary>
        private List<string> _specialParameter = new List<string>() { "WAGNER25", "SIGPDS14" };
        private List<string> sourceList = new List<string>(); // Stores watched value paths.
        /// <summary>
        /// Rows whose column 1 holds a check state. RefreshCheckAllStatus scans them and the
        /// AreAllVariablesChecked setter writes them; AddRowsToDataTable clears the list before
        /// adding grid rows.
        /// </summary>
        private List<BelneLia.Engineering.GridControls.DataRow> _headerRows = new List<BelneLia.Engineering.GridControls.DataRow>();

        private string _parameter = string.Empty;
        private string _comI = string.Empty;
        private string _comJ = string.Empty;
        /// <summary>
        /// Backing field of HaveItemChecked. It starts true, matching the initial check-all state.
        /// </summary>
        private bool _haveItemChecked = true;
        /// <summary>
        /// Full names ("ID-1") of T-dependent pure records created during the current OK, so a
        /// second package with the same parameter id does not create the record again. Cleared at
        /// the start of each OK.
        /// </summary>
        private List<string> _existParameterForm = new List<string>();
        /// <summary>
        /// Name of the scalar pure form created during the current OK. Once set, TryToAddNewForm
        /// creates no further scalar form, and SetSaclarPureComponents uses it for packages that
        /// have no ScalarPureFormName.
        /// </summary>
        private string _existScalarParameterForm = string.Empty;
        /// <summary>
        /// For each ParameterFullName, the last row index a writer used when adding a row in this
        /// OK, so the next new row goes at that index plus one. For example, a form with 3 existing
        /// rows gets its first new row at #3, stores 3, and the next new row goes to #4.
        /// </summary>
        private Dictionary<string, int> _saveParameterRecordCountDic = new Dictionary<string, int>();
                
        #endregion Definition of Enum and temporary storage instance

        #region Register event handler

        /// <summary>
        /// Calls InitializeComponent first so the named controls exist before their visibility is
        /// set. A null container or an unresolved view model makes it return early with nothing
        /// loaded.
        /// </summary>
        public RegressionUpdataParametersDialog(IUnityContainer container, string regressionName)
        {
            InitializeComponent();

            if (container == null)
            {
                return;
            }

            UnityContainer = container;
            this._viewModel = UnityContainer.Resolve<MMViewModel>();

            if (this._viewModel == null)
            {
                return;
            }

            // With the dialog as its own DataContext, the window's bindings reach
            // AreAllVariablesChecked, HaveItemChecked and cmdOKParameter_Command.
            this.DataContext = this;

            this._regressionName = regressionName;

            // Any exception from the loading steps is shown as its full text in a message box. The
            // dialog stays open with whatever visibility had already been set.
            try
            {
                //Read all data to _source which is gridControl source.
                this.InitialData();

                // check results is available
                if (this.IsResultAvailable())
                {
                    //DataGrid is visible
                    mainGrid.Visibility = Visibility.Visible;
                    warningPanel.Visibility = Visibility.Collapsed;

                    // Order matters here. Empty value slots are filled from the regression's
                    // VALUEn output rows before GetOldValue runs, because GetOldValue lays out old
                    // values by the slots each package holds. GetOldValue then has to finish
                    // before the grid is built, since grid cells are read from _oldValues and from
                    // the old values stored on the display items.
                    this.ReSetNewValueToTDependentBinaryOrPure();

                    this.GetOldValue();

                    this.InitializePlotGrid();
                }
                // give the user a warning
                else
                {
                    // Reached when the regression has no PARAMNAME inputs or a displayed result
                    // has no matching input. The grid stays hidden and the warning panel is shown.
                    mainGrid.Visibility = Visibility.Collapsed;
                    warningPanel.Visibility = Visibility.Visible;
                }

            }
            catch (Exception ex)
            {
                // Shows the full exception text, including the stack trace, with the localized
                // product name as the caption.
                MMMessageBox.Show(ex.ToString(), MMVersionHelper.MVGetI18nProductNameM());
            }

        }

        /// <summary>
        /// Classifies a package and finds its form. The package must already have ParameterID,
        /// ParameterName and its component names. Walking the categories, the first form whose name
        /// is the parameter id followed by '-' sets ParameterFullName, MainPath and the category
        /// type. The type is then narrowed from that form: pure forms by their type property,
        /// binary forms by their LABEL texts, and UNIFAC binary forms by their labels and by the
        /// parameter name. A matching form ends the search. A package with no matching form can
        /// still be placed under UNIFAC Groups by its SETNO0 lists.
        /// </summary>
        private void SetParameterTypeForDataPackage(RegressionDataPackage dataPackage)
        {
            foreach (KeyValuePair<ParameterType, string> pathPair in this.existParameterPathDic)
            {
                // The category's child ids are its form names, for example "ABC-1". A category
                // with no children is skipped.
                Collection<string> formNames = this._viewModel.ExpandDataPathAndGet(pathPair.Value, "child_ids").ValueToStringCollection();
                if (formNames == null)
                {
                    continue;
                }

                // Matches only on the text before the first '-', so a parameter id never matches a
                // longer id that begins with it.
                string realFormName = this.GetRealFormParameterName(formNames, dataPackage.ParameterID);
                if (realFormName != null)
                {
                    dataPackage.ParameterFullName = realFormName;
                    dataPackage.MainPath = pathPair.Value;
                    dataPackage.ParameterType = pathPair.Key;

                    if (pathPair.Key == ParameterType.PureComponents)
                    {
                        string formPath = string.Format("{0}.{1}", pathPair.Value, realFormName);
                        // A form whose type property is "T-DEPENDENT" makes the package
                        // T-dependent; any other type makes it scalar. Both cases end the search.
                        if (this._viewModel.ExpandDataPathAndGet(formPath, "type").ValueToString() == "T-DEPENDENT")
                        {
                            dataPackage.ParameterType = ParameterType.TDependentPureComponents;
                            return;
                        }

                        dataPackage.ParameterType = ParameterType.ScalarPureComponents;
                        return;
                    }

                    if (pathPair.Key == ParameterType.BinaryInteraction)
                    {
                        //Read the column headers LABEL1..LABEL12
                        List<LabelPackage> labels = new List<LabelPackage>();
                        // Reads the column headers LABEL1 to LABEL12 for this parameter. Empty
                        // headers are skipped, but each kept LabelPackage records its 1-based
                        // position, so gaps in the numbering are preserved in Index.
                        for (int labelIndex = 0; labelIndex < 12; labelIndex++)
                        {
                            string labelPath = string.Format("{0}.{1}.Input.LABEL{2}.{3}", dataPackage.MainPath, dataPackage.ParameterFullName, labelIndex + 1, dataPackage.ParameterName);
                            string labelValue = this._viewModel.ExpandDataPathAndGet(labelPath, "value") as string;
                            if (!string.IsNullOrEmpty(labelValue))
                            {
                                labels.Add(new LabelPackage() { Index = labelIndex + 1, ColumnHeader = labelValue });
                            }
                        }

                        // The hybrid layout is recognised only from the first two non-empty
                        // headers: the first must contain "ij" and the second "ji".
                        if (labels.Count >= 2 && labels[0].ColumnHeader.Contains("ij") && labels[1].ColumnHeader.Contains("ji"))
                        {
                            dataPackage.isHaveExchange = true;
                            dataPackage.isBinaryHaveHybrid = true;

                            //key as "group index", value as "binary value index"
                            Dictionary<int, List<int>> groupDic = new Dictionary<int, List<int>>();
                            // Groups the labels in order. Headers that are equal once every "ij"
                            // and "ji" is removed form a pair; any other header stands alone. For
                            // example, headers "Aij", "Aji", "B", "Cij", "Cji" at positions 1 to 5
                            // give group 1 = [1,2], group 2 = [3] and group 3 = [4,5].
                            int groupIndex = 1;
                            for (int li = 1; li <= labels.Count; li++)
                            {
                                string currentHeader = labels[li - 1].ColumnHeader.Replace("ij", "").Replace("ji", "");
                                string nextHeader = string.Empty;
                                if (li < labels.Count)
                                {
                                    nextHeader = labels[li].ColumnHeader.Replace("ij", "").Replace("ji", "");
                                }

                                // The last label is compared with an empty string, so it can only
                                // close a pair that the label before it opened.
                                if (currentHeader == nextHeader)
                                {
                                    // The extra li++ skips the partner label that was just paired,
                                    // so it is not grouped a second time.
                                    groupDic.Add(groupIndex, new List<int>() { labels[li - 1].Index, labels[li].Index });
                                    li++;
                                    groupIndex++;
                                }
                                else
                                {
                                    groupDic.Add(groupIndex, new List<int>() { labels[li - 1].Index });
                                    groupIndex++;
                                }
                            }

                            // InitialData, AddNewPackage and FindOldValue map element numbers
                            // through this dictionary to slot positions.
                            dataPackage.BinaryElementIndexToValueIndex = groupDic;
                            return;
                        }

                        // Labels exist but are not in the hybrid layout. The break ends the
                        // category search and the package keeps BinaryInteraction with no
                        // exchange.
                        if (labels.Count != 0)
                        {
                            break;
                        }

                        // With no labels at all, a UNITLABEL entry whose id contains the parameter
                        // name marks the special binary layout, whose values come in both
                        // component orders.
                        string unitLabelPath = string.Format("{0}.{1}.Input.UNITLABEL", dataPackage.MainPath, dataPackage.ParameterFullName);
                        Collection<string> unitLabels = this._viewModel.ExpandDataPathAndGet(unitLabelPath, "child_ids").ValueToStringCollection();
                        if (unitLabels != null && unitLabels.FirstOrDefault(p => p.Contains(dataPackage.ParameterName)) != null)
                        {
                            dataPackage.ParameterType = ParameterType.SpecialBinaryInteraction;
                            dataPackage.isHaveExchange = true;
                            return;
                        }

                        // A binary parameter with neither labels nor a matching unit label gets a
                        // type that no writer in the OK command handles.
                        dataPackage.ParameterType = ParameterType.NoNeedSetDBValue;
                        return;
                    }

                    // Uses the same label grouping as Binary Interaction. The hybrid layout makes
                    // the package T-dependent UNIFAC binary, and any other layout makes it the
                    // normal UNIFAC binary type.
                    if (pathPair.Key == ParameterType.UNIFACGroupsBinary)
                    {
                        List<LabelPackage> labels = new List<LabelPackage>();
                        for (int labelIndex = 0; labelIndex < 12; labelIndex++)
                        {
                            string labelPath = string.Format("{0}.{1}.Input.LABEL{2}.{3}", dataPackage.MainPath, dataPackage.ParameterFullName, labelIndex + 1, dataPackage.ParameterName);
                            string labelValue = this._viewModel.ExpandDataPathAndGet(labelPath, "value") as string;
                            if (!string.IsNullOrEmpty(labelValue))
                            {
                                labels.Add(new LabelPackage() { Index = labelIndex + 1, ColumnHeader = labelValue });
                            }
                        }

                        if (labels.Count >= 2 && labels[0].ColumnHeader.Contains("ij") && labels[1].ColumnHeader.Contains("ji"))
                        {
                            dataPackage.isHaveExchange = true;
                            dataPackage.isBinaryHaveHybrid = true;
                            dataPackage.ParameterType = ParameterType.TDependentUNIFACGroupsBinary;

                            Dictionary<int, List<int>> groupDic = new Dictionary<int, List<int>>();
                            int groupIndex = 1;
                            for (int li = 1; li <= labels.Count; li++)
                            {
                                string currentHeader = labels[li - 1].ColumnHeader.Replace("ij", "").Replace("ji", "");
                                string nextHeader = string.Empty;
                                if (li < labels.Count)
                                {
                                    nextHeader = labels[li].ColumnHeader.Replace("ij", "").Replace("ji", "");
                                }

                                if (currentHeader == nextHeader)
                                {
                                    groupDic.Add(groupIndex, new List<int>() { labels[li - 1].Index, labels[li].Index });
                                    li++;
                                    groupIndex++;
                                }
                                else
                                {
                                    groupDic.Add(groupIndex, new List<int>() { labels[li - 1].Index });
                                    groupIndex++;
                                }
                            }

                            dataPackage.BinaryElementIndexToValueIndex = groupDic;
                        }
                        else
                        {
                            dataPackage.ParameterType = ParameterType.NormalUNIFACGroupsBinary;
                        }

                        // Setting isHaveExchange when both component names are present makes the
                        // normal type store two values per element as well.
                        if (!string.IsNullOrEmpty(dataPackage.ComponentName_I) && !string.IsNullOrEmpty(dataPackage.ComponentName_J))
                        {
                            dataPackage.isHaveExchange = true;
                        }

                        // Every parameter name except "P78GBP" stops the search here with the
                        // flags just set. "P78GBP" keeps its narrowed type, but its exchange and
                        // hybrid flags are cleared, so its slots follow element numbers directly.
                        if (dataPackage.ParameterName != "P78GBP")
                        {
                            break;
                        }

                        dataPackage.isHaveExchange = false;
                        dataPackage.isBinaryHaveHybrid = false;
                        return;
                    }

                    // An electrolyte pair with both component names stores values in both orders.
                    // Other matched categories fall through to the break and keep the category
                    // type.
                    if (pathPair.Key == ParameterType.ElectrolytePair && !string.IsNullOrEmpty(dataPackage.ComponentName_I) && !string.IsNullOrEmpty(dataPackage.ComponentName_J))
                    {
                        dataPackage.isHaveExchange = true;
                        return;
                    }

                    // A form was found, so no later category is considered.
                    break;
                }

                // Runs only when the UNIFAC Groups category had no form named after the parameter
                // id. It then looks for the parameter name in the SETNO0 list of each UNIFAC group
                // form. A category visited after this one can still overwrite the type set here.
                if (pathPair.Key == ParameterType.UNIFACGroups)
                {
                    string unifacPath = pathPair.Value;
                    Collection<string> unifacForms = this._viewModel.ExpandDataPathAndGet(unifacPath, "child_ids").ValueToStringCollection();
                    if (unifacForms != null && unifacForms.Count > 0)
                    {
                        // The first form is recorded even when no SETNO0 list holds the parameter.
                        // A package with ExistFormName set makes TryToAddNewForm skip its UNIFAC
                        // form creation.
                        dataPackage.ExistFormName = unifacForms.First();
                        foreach (string unifacForm in unifacForms)
                        {
                            string setNoPath = string.Format("{0}.{1}.Input.SETNO0", unifacPath, unifacForm);
                            Collection<string> setNames = this._viewModel.ExpandDataPathAndGet(setNoPath, "child_ids").ValueToStringCollection();
                            if (setNames != null && setNames.Contains(dataPackage.ParameterName))
                            {
                                dataPackage.ExistFormName = unifacForm;
                                dataPackage.ParameterType = ParameterType.UNIFACGroups;
                                dataPackage.MainPath = pathPair.Value;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first name whose part before its first '-' equals the id, or null when none
        /// does. For example, "ABC" matches "ABC-1" but not "ABCD-1" or "XABC-1", and a name
        /// without a dash never matches.
        /// </summary>
        private string GetRealFormParameterName(IEnumerable<string> parameters, string parameterID)
        {
            foreach (string parameter in parameters)
            {
                int dashIndex = parameter.IndexOf('-');
                if (dashIndex >= 0 && parameter.Substring(0, dashIndex) == parameterID)
                {
                    return parameter;
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the packages and display rows from the regression's output arrays COMP_NAMES,
        /// COMPNAMEJ, ESTVALUE2 and PARANAME, which share a 1-based row number. A name of the form
        /// NAME/n is split into the name and element n. Each estimate is stored in the slot of the
        /// package for the same name and component pair, with the pair matched in either order; a
        /// new package is made when none matches.
        /// </summary>
        private void InitialData()
        {
            this._dataPackages = new List<RegressionDataPackage>();
            this._gridControlDisplaySource.Clear();

            string source = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.COMP_NAMES", this._regressionName);
            // COMP_NAMES gives the number of output rows. When it has no count, the lifted
            // comparison i <= null is false, so the loop does not run and both lists stay empty.
            Int32? caseCount = this._viewModel.ExpandDataPathAndGet(source, "child_count").ValueToInt32();

            int i = 1;
            for (i = 1; i <= caseCount; i++)
            {
                string comIPath = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.COMP_NAMES.{1}", this._regressionName, i);
                string comIValue = this._viewModel.ExpandDataPathAndGet(comIPath, "value").ValueToString();

                string comJPath = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.COMPNAMEJ.{1}", this._regressionName, i);
                string comJValue = this._viewModel.ExpandDataPathAndGet(comJPath, "value").ValueToString();

                string estValuePath = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.ESTVALUE2.{1}", this._regressionName, i);
                double? estValue = this._viewModel.ExpandDataPathAndGet(estValuePath, "value").ValueToDouble();

                string parameterPath = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.PARANAME.{1}", this._regressionName, i);
                string parameterValue = this._viewModel.ExpandDataPathAndGet(parameterPath, "value").ValueToString();

                //NOTE:when result description is K-STOIC or K-SALT,it is object of this special processing
                if (parameterValue.Contains("K-STOIC") || parameterValue.Contains("K-SALT"))
                {
                    // Rows with these names only reveal the note text block; they add no grid row
                    // and no package.
                    this.textBlock.Visibility = Visibility.Visible;
                    continue;
                }

                // The display item keeps the full output name, including any "/n" suffix, as
                // ParameterName. The split name is stored separately in ResolveParameterName.
                DisplayItemInstance resultItem = new DisplayItemInstance(this._regressionName, parameterValue, comIValue, comJValue, estValue.ValueToDouble());

                //exist a number in parameterName,keep number and string
                int index = parameterValue.IndexOf('/');
                // A name such as NAME/3 splits into NAME and element 3. Without a slash, or with
                // the slash as the first character, valueIndex stays 1, the first element. A
                // suffix that is not an integer drops the whole output row: no grid row and no
                // package.
                int valueIndex = 1;
                //when the number doesn't exist,index=-1 or when the number exit but it is not at the index,break the judgment sentence 
                if (index > 0)
                {
                    if (!Int32.TryParse(parameterValue.Substring(index + 1), out valueIndex))
                    {
                        continue;
                    }

                    parameterValue = parameterValue.Substring(0, index).Trim();

                    if (valueIndex < 1)
                    {
                        // NOTE: processing for old version save file, valueIndex do not save number.
                        valueIndex = 1;
                    }
                }

                // Records the element number on the display item. FindOldValue and
                // IsResultMapInput locate the item through it.
                resultItem.ValueIndex = valueIndex;

                // Finds the first package with the same name whose two component names match this
                // row's, in either order, so an "A, B" row and a "B, A" row share one package.
                RegressionDataPackage package = this._dataPackages.FirstOrDefault(p => p.ParameterName == parameterValue
                                                && ((p.ComponentName_I == comIValue && p.ComponentName_J == comJValue)
                                                || (p.ComponentName_I == comJValue && p.ComponentName_J == comIValue))
                                                );
                if (package != null)
                {
                    // The item copies the package's type and id as they are now. Later changes to
                    // the package's type do not reach the item; FindOldValue and GetOldValue set
                    // the item's type themselves when they find an old value.
                    resultItem.ItemParameterType = package.ParameterType;
                    resultItem.ParameterID = package.ParameterID;
                    resultItem.ResolveParameterName = package.ParameterName;

                    // Exchange packages keep two slots per element. Without the hybrid layout,
                    // element n goes to slot (n-1)*2 when the row lists the components in the
                    // package's order and to slot n*2-1 when they are reversed. For example,
                    // element 3 goes to slot 4 in package order and to slot 5 reversed.
                    if (package.isHaveExchange)
                    {
                        if (package.isBinaryHaveHybrid)
                        {
                            int valueIndexTemp = 1;

                            //binaryRelationshipDic, key as "group index", value as "binary value index"
                            Dictionary<int, List<int>> binaryRelationshipDic = package.BinaryElementIndexToValueIndex;
                            //comIValue=ComI and comJValue=ComJ
                            if (package.ComponentName_J == comIValue && package.ComponentName_I == comJValue)
                            {
                                //Even row of the group, Only one value of the group
                                if (binaryRelationshipDic[valueIndex].Count == 1)
                                {
                                    // The row lists the components in reverse order. A group with
                                    // one label uses that label, and a pair uses its second label.
                                    // With groups {1:[1,2], 2:[3]}, element 1 goes to label 2
                                    // (slot 1) and element 2 goes to label 3 (slot 2).
                                    valueIndexTemp = binaryRelationshipDic[valueIndex][0];
                                }
                                //Odd row of the group, Take a positive value
                                else
                                {
                                    valueIndexTemp = binaryRelationshipDic[valueIndex][1];
                                }

                                package.NewResultValues[valueIndexTemp - 1] = (double)estValue;
                                package.ValueIndexs.Add(valueIndexTemp - 1);
                                package.valueCount++;
                            }
                            //comIValue=ComJ and comJValue=ComI
                            else if (package.ComponentName_J == comJValue && package.ComponentName_I == comIValue)
                            {
                                if (binaryRelationshipDic.ContainsKey(valueIndex))
                                {
                                    // In package order, the group's first label gives the slot.
                                    // When the element has no group, the slot is 0, from the
                                    // initial value 1.
                                    valueIndexTemp = binaryRelationshipDic[valueIndex][0];
                                }

                                package.NewResultValues[valueIndexTemp - 1] = (double)estValue;
                                package.ValueIndexs.Add(valueIndexTemp - 1);
                                package.valueCount++;
                            }
                            else
                            {
                                AddNewPackage(parameterValue, comIValue, comJValue, valueIndex, (double)estValue);
                            }
                        }

                        else if (package.ComponentName_J == comIValue && package.ComponentName_I == comJValue)
                        {
                            package.NewResultValues[valueIndex * 2 - 1] = (double)estValue;
                            package.ValueIndexs.Add(valueIndex * 2 - 1);
                            package.valueCount++;

                        }
                        else if (package.ComponentName_J == comJValue && package.ComponentName_I == comIValue)
                        {
                            package.NewResultValues[(valueIndex - 1) * 2] = (double)estValue;
                            package.ValueIndexs.Add((valueIndex - 1) * 2);
                            package.valueCount++;

                        }
                        else
                        {
                            AddNewPackage(parameterValue, comIValue, comJValue, valueIndex, (double)estValue);
                        }
                    }
                    else
                    {
                        // Packages without exchange store element n in slot n-1, so elements above
                        // 12 are dropped. The continue also removes the row from the grid.
                        if (valueIndex > 12)
                        {
                            continue;
                        }

                        if (package.ComponentName_I == comIValue && package.ComponentName_J == comJValue)
                        {
                            // A second "GMRKTB" estimate for element 1, arriving while slot 0 is
                            // already filled, is stored in slot 9 instead. For example, two rows
                            // "GMRKTB/1" for the same pair fill slots 0 and 9.
                            if (package.ParameterName == "GMRKTB" && valueIndex == 1 && package.NewResultValues[0].HasValue)
                            {
                                valueIndex = 10;
                            }

                            package.NewResultValues[valueIndex - 1] = (double)estValue;
                            package.ValueIndexs.Add(valueIndex - 1);
                            package.valueCount++;
                        }
                        else if (package.ParameterName == "GMRKTB" || package.ParameterName == "P78GBP")
                        {
                            // A reversed-order row for these two names is dropped entirely: no
                            // slot and no grid row.
                            continue;
                        }

                        else
                        {
                            // For other names, a reversed-order row without exchange gets a
                            // package of its own with the components in the row's order.
                            AddNewPackage(parameterValue, comIValue, comJValue, valueIndex, (double)estValue);
                        }
                    }

                }
                else
                {
                    // The first row seen for this name and pair creates the package and classifies
                    // it. The item copies the resulting type and id.
                    RegressionDataPackage newPackage = AddNewPackage(parameterValue, comIValue, comJValue, valueIndex, (double)estValue);
                    resultItem.ItemParameterType = newPackage.ParameterType;
                    resultItem.ParameterID = newPackage.ParameterID;
                    resultItem.ResolveParameterName = newPackage.ParameterName;
                }

                // Only rows that reach this point appear in the grid, so a grid row index can
                // differ from the output row number whenever rows were skipped.
                this._gridControlDisplaySource.Add(resultItem);
            }
        }

        /// <summary>
        /// Reads every Input row of the regression (name, ELEMNO, CIDI and CIDJ at the same
        /// position) into _inputInfoList, then checks that each displayed result has a matching
        /// input. It returns false when there are no PARAMNAME rows. When an exception is thrown,
        /// the message is shown and true is returned, so the grid is displayed anyway.
        /// </summary>
        private bool IsResultAvailable()
        {
            try
            {
                // get all the user inputs
                string section = string.Format("Top.appModelV8.Properties.Regression.{0}.Input", this._regressionName);
                string parammameChildIdPath = string.Format("{0}.PARAMNAME", section);
                Collection<string> parammameChildIds = this._viewModel.ExpandDataPathAndGet(parammameChildIdPath, "child_ids").ValueToStringCollection();
                if (parammameChildIds != null && parammameChildIds.Count > 0)
                {
                    // The child ids are only counted. Every column is read by position through the
                    // "#index" path form, so CIDI, CIDJ and ELEMNO entries line up with the
                    // PARAMNAME entry at the same position.
                    int index = -1;
                    foreach (string childId in parammameChildIds)
                    {
                        index++;
                        string valuePath = string.Format("{0}.#{1}", parammameChildIdPath, index);
                        string paramName = this._viewModel.ExpandDataPathAndGet(valuePath, "value").ValueToString();

                        //Get element number.
                        string elemnoValuePath = string.Format("{0}.ELEMNO.#{1}", section, index);
                        Int32? elemnoValue = this._viewModel.ExpandDataPathAndGet(elemnoValuePath, "value").ValueToInt32();

                        string cidiValuePath = string.Format("{0}.CIDI.#{1}", section, index);
                        string cidiValue = this._viewModel.ExpandDataPathAndGet(cidiValuePath, "value").ValueToString();

                        string cidjValuePath = string.Format("{0}.CIDJ.#{1}", section, index);
                        string cidjValue = this._viewModel.ExpandDataPathAndGet(cidjValuePath, "value").ValueToString();

                        // An ELEMNO with no value becomes element 1 through InputInfo's getter,
                        // which matches a result name that has no "/n" suffix.
                        InputInfo input = new InputInfo() { Name = paramName, ElementNumber = elemnoValue, ComponentI = cidiValue, ComponentJ = cidjValue };
                        this._inputInfoList.Add(input);

                    }
                    // Once all inputs are read, the answer depends on whether every displayed
                    // result maps to one of them.
                    return IsResultMapInput();
                }

                return false;
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.ToString(), MMVersionHelper.MVGetI18nProductNameM());
            }
            // something wrong, show all rows
            return true;
        }

        /// <summary>
        /// Returns false at the first display row with no matching input. An input matches when its
        /// name equals the row's resolved name, its element number equals the row's ValueIndex, and
        /// each of its two components equals one of the row's two. For example, a row P/2 with
        /// components A and B matches an input P with ELEMNO 2, CIDI B and CIDJ A. An empty display
        /// list gives true.
        /// </summary>
        private bool IsResultMapInput()
        {
            foreach (DisplayItemInstance resultItem in this._gridControlDisplaySource)
            {
                InputInfo inputItem = this._inputInfoList.FirstOrDefault(p => p.Name == resultItem.ResolveParameterName
                                                                            && (p.ComponentI == resultItem.ComponentName_I || p.ComponentI == resultItem.ComponentName_J)
                                                                            && (p.ComponentJ == resultItem.ComponentName_I || p.ComponentJ == resultItem.ComponentName_J)
                                                                            && p.ElementNumber == resultItem.ValueIndex);


                if (inputItem == null)
                {
                    return false;
                }

            }
            // Every displayed row had an input, so the grid can be shown.
            return true;
        }

        //when ParameterType is TDetendantBinary or TDependentPureComponents
        private void ReSetNewValueToTDependentBinaryOrPure()
        {
            try
            {
                foreach (RegressionDataPackage package in this._dataPackages)
                {
                    // A package still at None is reclassified here. The result only chooses the
                    // pure branch below and is not stored on the package.
                    ParameterType regressionType = ParameterType.None;

                    //Need to readjust the parameterType of the new parameter, because it may be in the form of a list
                    if (package.ParameterType == ParameterType.None)
                    {
                        regressionType = TryToFindParameterType(package);
                    }

                    string rowRelationShipPath = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.COMP_NAMEI2", this._regressionName);
                    Collection<string> rowRelationshipChildIds = this._viewModel.ExpandDataPathAndGet(rowRelationShipPath, "child_ids").ValueToStringCollection();

                    // Without a second output table, no package is filled.
                    if (rowRelationshipChildIds != null)
                    {
                        //TDependentBinary or TDependentUNIFACGroupsBinary
                        if (package.ParameterType == ParameterType.BinaryInteraction || package.ParameterType == ParameterType.TDependentUNIFACGroupsBinary)
                        {
                            // Rows of this table are addressed by 1-based number, not by the
                            // "#index" form.
                            for (int ii = 1; ii <= rowRelationshipChildIds.Count; ii++)
                            {
                                string innerPath = string.Format("{0}.{1}", rowRelationShipPath, ii);
                                string innerValue = this._viewModel.ExpandDataPathAndGet(innerPath, "value").ValueToString();
                                // The row lists the package's components in package order. The J
                                // component and the trimmed PARANAME2 must also match before the
                                // row is used.
                                if (innerValue == package.ComponentName_I)
                                {
                                    string innerPathJ = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.COMP_NAMEJ2.{1}", this._regressionName, ii);
                                    if (this._viewModel.ExpandDataPathAndGet(innerPathJ, "value").ValueToString() != package.ComponentName_J)
                                    {
                                        continue;
                                    }

                                    string innerPathParaName = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.PARANAME2.{1}", this._regressionName, ii);
                                    if (this._viewModel.ExpandDataPathAndGet(innerPathParaName, "value").ValueToString().Trim() != package.ParameterName)
                                    {
                                        continue;
                                    }

                                    // Only the first matching row fills the package.
                                    GetNewValueToTDependentBinary(package, ii);
                                    break;
                                }
                                else if (innerValue == package.ComponentName_J)
                                {
                                    string innerPathJ = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.COMP_NAMEJ2.{1}", this._regressionName, ii);
                                    string innerPathJValue = this._viewModel.ExpandDataPathAndGet(innerPathJ, "value").ValueToString();
                                    // The row lists the components in reverse order. After
                                    // filling, the package adopts the row's order, which changes
                                    // how GetOldValue, FindOldValue and the OK writers match this
                                    // pair.
                                    if (innerPathJValue == package.ComponentName_I)
                                    {
                                        string innerPathParaName = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.PARANAME2.{1}", this._regressionName, ii);
                                        if (this._viewModel.ExpandDataPathAndGet(innerPathParaName, "value").ValueToString().Trim() != package.ParameterName)
                                        {
                                            continue;
                                        }

                                        GetNewValueToTDependentBinary(package, ii);
                                        package.ComponentName_I = innerValue;
                                        package.ComponentName_J = innerPathJValue;
                                        break;
                                    }
                                }
                            }

                        }
                        //TDependentPureComponents
                        else if (package.ParameterType == ParameterType.TDependentPureComponents || regressionType == ParameterType.TDependentPureComponents)
                        {
                            for (int ii = 1; ii <= rowRelationshipChildIds.Count; ii++)
                            {
                                string innerPath = string.Format("{0}.{1}", rowRelationShipPath, ii);

                                if (this._viewModel.ExpandDataPathAndGet(innerPath, "value").ValueToString() == package.ComponentName_I)
                                {
                                    string innerPathParaName = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.PARANAME2.{1}", this._regressionName, ii);
                                    if (this._viewModel.ExpandDataPathAndGet(innerPathParaName, "value").ValueToString().Trim() != package.ParameterName)
                                    {
                                        continue;
                                    }

                                    GetNewValueToTDependentBinary(package, ii);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.ToString(), MMVersionHelper.MVGetI18nProductNameM());
            }
        }

        //GetNewValue only for TDependentBinary and TDependTDependentPureComponents, as old values already read from database are useless.
        private void GetNewValueToTDependentBinary(RegressionDataPackage package, int valueIndex)
        {
            try
            {
                //Porperty GMRKTB,Regress maybe change value is 20, value save GMRKTB1-GMRKTB10.
                for (int inValueIndex = 1; inValueIndex <= package.NewResultValues.Count(); inValueIndex++)
                {
                    // For "GMRKTB", slots 11 and 12 are never filled from the table, so it reads
                    // at most VALUE1 to VALUE10.
                    if (package.NewResultValues[inValueIndex - 1].HasValue == false && !(package.ParameterName == "GMRKTB" && inValueIndex > 10))
                    {
                        string estValuePath = string.Format("Top.appModelV8.Properties.Regression.{0}.Output.VALUE{1}.{2}", this._regressionName, inValueIndex, valueIndex);
                        double? estValue = this._viewModel.ExpandDataPathAndGet(estValuePath, "value").ValueToDouble();

                        //get new value
                        package.NewResultValues[inValueIndex - 1] = estValue;
                    }
                }
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.ToString(), MMVersionHelper.MVGetI18nProductNameM());
            }

        }

        /// <summary>
        /// Maps the two names in _specialParameter to shorter ids and returns any other name
        /// unchanged.
        /// </summary>
        private string GetTheSpecialParameterID(string pId)
        {
            switch (pId)
            {
                case "WAGNER25":
                    return "WAGN25";
                case "SIGPDS14":
                    return "SIGP14";
                default:
                    return pId;
            }
        }


        /// <summary>
        /// Builds a package for a name and component pair, classifies it, stores the first value
        /// and appends it to _dataPackages. The parameter id is the name, mapped for special names
        /// and cut to six characters; for example, a name "ABCDEFGH" gives the id "ABCDEF". Because
        /// the components are taken in the row's own order, the value always lands in the
        /// package-order slot.
        /// </summary>
        private RegressionDataPackage AddNewPackage(string parameterValue, string comIValue, string comJValue, int valueIndex, double comValue)
        {
            int index = 0;
            RegressionDataPackage package = new RegressionDataPackage();

            string PIDInLanroVex = parameterValue;
            //parameterID is long is stored in the database
            if (this._specialParameter.Contains(PIDInLanroVex))
            {
                PIDInLanroVex = GetTheSpecialParameterID(PIDInLanroVex);
            }

            //exceed six characters need to cut
            if (PIDInLanroVex.Length > 6)
            {
                PIDInLanroVex = PIDInLanroVex.Substring(0, 6);
            }

            package.ParameterID = PIDInLanroVex;
            package.ParameterName = parameterValue;
            package.ComponentName_I = comIValue;
            package.ComponentName_J = comJValue;

            //Determine the type of package
            this.SetParameterTypeForDataPackage(package);

            // Exchange packages keep two slots per element, so element n starts at slot (n-1)*2;
            // for example, element 2 gives slot 2.
            if (package.isHaveExchange)
            {
                index = (valueIndex - 1) * 2;

                //For binaryRelationship
                if (package.isBinaryHaveHybrid)
                {

                    /*binaryRelationshipDic,key as "group index", value as "binary value index",such as
                     *ij 0
                     *   1
                     *ji 2
                     *get a dictionary,such as
                     *key=1,value=0
                     *key=1,value=1
                     *key=2,value=2
                     */

                    foreach (KeyValuePair<int, List<int>> item in package.BinaryElementIndexToValueIndex)
                    {
                        // In the hybrid layout, the first label of the element's group gives the
                        // slot. With groups {1:[1,2], 2:[3], 3:[4,5]}, element 3 goes to label 4,
                        // which is slot 3. An element with no group keeps the (n-1)*2 slot.
                        if (item.Key == valueIndex)
                        {
                            index = item.Value[0] - 1;
                            break;
                        }
                    }
                }

            }
            else
            {
                // Packages without exchange use one slot per element: element n goes to slot n-1.
                index = valueIndex - 1;
            }

            package.NewResultValues[index] = comValue;
            package.ValueIndexs.Add(index);
            package.valueCount++;
            // The package is appended last, so later rows for the same name and pair find it in
            // InitialData's lookup.
            this._dataPackages.Add(package);

            return package;
        }

        private void GetOldValue()
        {
            this._oldValues = new List<string>();
            this._oldValuesUnit = new List<string>();
            foreach (RegressionDataPackage data in this._dataPackages)
            {
                // Receives FindOldValue's out flag. It is true when the form row was found in
                // package order and false when it was stored with the components reversed.
                bool flag = true;
                string comI = data.ComponentName_I;
                string comJ = data.ComponentName_J;
                string parameterName = data.ParameterName;
                int valueIndex = 0;
                ComDisplayStyle displayStyle = data.DisplayStyle;

                //ij + ji
                if (displayStyle == ComDisplayStyle.BothComIJAndComJI)
                {
                    // Twelve positions indexed by arrival order in ValueIndexs, not by slot.
                    // Positions that stay null are skipped when copied to _oldValues.
                    string[] oldResultValues = new string[12];
                    int iii = -1;
                    foreach (int i in data.ValueIndexs)
                    {
                        iii++;
                        double? oldValue = FindOldValue(data, i, out flag);
                        if (flag)
                        {
                            if (oldValue.HasValue)
                            {
                                // "g6" keeps six significant digits; for example, 0.000123456789
                                // becomes "0.000123457".
                                oldResultValues[iii] = ((double)oldValue).ToString("g6");
                            }
                            else
                            {
                                oldResultValues[iii] = ("N/A");
                            }
                        }
                        else
                        {
                            // A value found under the reversed pair moves to the other position of
                            // its two-entry group: position 0 becomes 1, 1 becomes 0, and 2
                            // becomes 3. These values are written with the default ToString rather
                            // than "g6".
                            int position = 0;
                            if ((iii + 1) % 2 == 0)
                            {
                                position = iii - 1;
                            }
                            else
                            {
                                position = iii + 1;
                            }

                            if (oldValue.HasValue)
                            {
                                oldResultValues[position] = (oldValue.ToString());
                            }
                            else
                            {
                                oldResultValues[position] = ("N/A");
                            }
                        }
                    }

                    // Non-empty entries are appended in array order, each with the unit
                    // FindOldValue last stored on the package.
                    foreach (string oldValue in oldResultValues)
                    {
                        if (!string.IsNullOrEmpty(oldValue))
                        {
                            this._oldValues.Add(oldValue);
                            this._oldValuesUnit.Add(data.OldValueUnit);
                        }
                    }

                    // All twelve entries, nulls included, are added to OldResultValues.
                    data.OldResultValues.AddRange(oldResultValues);
                }
                //only ij or ji
                else if (displayStyle == ComDisplayStyle.OnlyComIJOrComJI)
                {
                    // Here entries are indexed by slot number, while _oldValues still grows in
                    // arrival order.
                    string[] oldResultValues2 = new string[12];
                    foreach (int i in data.ValueIndexs)
                    {
                        double? oldValue = FindOldValue(data, i, out flag);
                        if (oldValue.HasValue)
                        {
                            oldResultValues2[i] = oldValue.ToString();
                            this._oldValues.Add(((double)oldValue).ToString("g6"));
                            this._oldValuesUnit.Add(data.OldValueUnit);
                        }
                        else
                        {
                            oldResultValues2[i] = ("N/A");
                            this._oldValues.Add("N/A");
                            this._oldValuesUnit.Add(data.OldValueUnit);
                        }
                    }

                    data.OldResultValues.AddRange(oldResultValues2);
                }
                //For UNINFACGroup
                else if (data.ParameterType == ParameterType.UNIFACGroups)
                {
                    // valueIndex is 0 here and the UNIFAC group reader does not use it; it reads
                    // one value per package from the form in ExistFormName. This branch comes
                    // before the only-component-I branch, so UNIFAC group packages never reach it.
                    double? oldValue = FindOldValue(data, valueIndex, out flag);
                    if (oldValue.HasValue)
                    {
                        this._oldValues.Add(((double)oldValue).ToString("g6"));
                    }
                    else
                    {
                        this._oldValues.Add("N/A");
                    }

                    this._oldValuesUnit.Add(data.OldValueUnit);
                }
                //Only ComI
                else if (displayStyle == ComDisplayStyle.OnlyComI)
                {
                    //1:First need to read the unit
                    //Note:when ParameterType is TDependentPureComponents, It actually reads the value in "pureSingleDisplayDictionary".
                    string componentTempPath = string.Format("Top.appModelV8.Properties.Parameters.Pure Components.{0}-1.Input.TUNITLABEL2.{1}.{2}", data.ParameterID, parameterName, comI);
                    // The TUNITLABEL2 value becomes the package unit and the item's OldTempUnits;
                    // the UNITLABEL2 value becomes the item's OldPropUnits.
                    string componentTempValue = this._viewModel.ExpandDataPathAndGet(componentTempPath, "value").ValueToString();
                    string componentTempPath2 = string.Format("Top.appModelV8.Properties.Parameters.Pure Components.{0}-1.Input.UNITLABEL2.{1}.{2}", data.ParameterID, parameterName, comI);
                    string componentTempValue2 = this._viewModel.ExpandDataPathAndGet(componentTempPath2, "value").ValueToString();
                    if (!string.IsNullOrEmpty(componentTempValue))
                    {
                        data.OldValueUnit = componentTempValue;
                    }

                    //2:Loop from 1 to 12 for read value
                    for (int loopV = 1; loopV <= data.valueCount; loopV++)
                    {
                        // Becomes true only when a scalar pure form yields a non-null value. It
                        // stops the form search and skips the "N/A" entry.
                        bool isGetOldValue = false;

                        // Runs once for each stored estimate. The element number is the slot plus
                        // one; for example, ValueIndexs [0, 3] reads VAL1 and then VAL4.
                        int pureValueIndex = loopV;
                        if (loopV - 1 < data.ValueIndexs.Count)
                        {
                            pureValueIndex = data.ValueIndexs[loopV - 1] + 1;
                        }

                        string componentValuePath = string.Format("Top.appModelV8.Properties.Parameters.Pure Components.{0}-1.Input.VAL{1}.{2}.{3}", data.ParameterID, pureValueIndex, parameterName, comI);
                        double? value = this._viewModel.ExpandDataPathAndGet(componentValuePath, "value").ValueToDouble();
                        // A T-dependent value marks the package as existing and T-dependent pure.
                        // It updates the display item with the same component I, element number
                        // and parameter id.
                        if (value.HasValue)
                        {
                            data.OldResultValues.Add(value.ToString());
                            data.ExistRow = true;
                            data.ParameterType = ParameterType.TDependentPureComponents;

                            //SetInstance
                            DisplayItemInstance item = this._gridControlDisplaySource.FirstOrDefault(p => p.ComponentName_I == comI && p.ValueIndex == pureValueIndex && p.ParameterID == data.ParameterID);
                            if (item != null)
                            {
                                item.ItemParameterType = ParameterType.TDependentPureComponents;
                                item.OldValue = value;
                                item.OldTempUnits = componentTempValue != null ? componentTempValue : string.Empty;
                                item.OldPropUnits = componentTempValue2 != null ? componentTempValue2 : string.Empty;

                            }
                            this._oldValues.Add(value.ToString());
                            this._oldValuesUnit.Add(data.OldValueUnit);
                        }
                        else
                        {
                            // No T-dependent value was found, so the scalar pure forms are
                            // searched. This happens only when the regression input for the
                            // parameter is a PARAMETER with no ELEMNO.
                            string pureComponentsPath = "Top.appModelV8.Properties.Parameters.Pure Components";
                            Collection<string> pureParameter = this._viewModel.ExpandDataPathAndGet(pureComponentsPath, "child_ids").ValueToStringCollection();
                            if (pureParameter != null && IsPureScalarParameter(data))
                            {
                                foreach (string pureParaFormName in pureParameter)
                                {
                                    //NOTE:when special case exist,Such as PURE1=name1, PURE2(null), PURE3=name3,But PURE1~PURE3 contain this result,source default to PURE2.
                                    string startFormName = string.Empty;

                                    //NOTE: Only scalar and systemName PURE in aspen pconl exist
                                    string parameterIdPath = string.Format("Top.appModelV8.Properties.Parameters.Pure Components.{0}", pureParaFormName);
                                    string type = this._viewModel.ExpandDataPathAndGet(parameterIdPath, "type").ValueToString();
                                    // startFormName is reset for each form, so it holds the
                                    // current form only when that form's type is "SCALAR".
                                    if (!string.IsNullOrEmpty(type) && type == "SCALAR" && string.IsNullOrEmpty(startFormName))
                                    {
                                        startFormName = pureParaFormName;
                                    }

                                    //read aspen pconl.appl --> part of source
                                    string valueUnitLabelPath = string.Format("Top.appModelV8.Properties.Parameters.Pure Components.{0}.Input.UNITLABEL", pureParaFormName);
                                    // The UNITLABEL ids of a scalar form are parameter names. A
                                    // match makes this form the package's ScalarPureFormName and
                                    // takes its unit when the unit is non-empty.
                                    Collection<string> valueUnitLabelChildIds = this._viewModel.ExpandDataPathAndGet(valueUnitLabelPath, "child_ids").ValueToStringCollection();
                                    if (valueUnitLabelChildIds != null)
                                    {
                                        foreach (string valueUnitLabelChildId in valueUnitLabelChildIds)
                                        {
                                            if (valueUnitLabelChildId == data.ParameterName)
                                            {
                                                data.ScalarPureFormName = pureParaFormName;
                                                data.ParameterType = ParameterType.ScalarPureComponents;

                                                string tempUnitPath = string.Format("{0}.{1}", valueUnitLabelPath, valueUnitLabelChildId);
                                                string tempUnitValue = this._viewModel.ExpandDataPathAndGet(tempUnitPath, "value").ValueToString();
                                                if (string.IsNullOrEmpty(tempUnitValue))
                                                    break;

                                                data.OldValueUnit = tempUnitValue;
                                                break;

                                            }
                                        }
                                    }

                                    // With no UNITLABEL match, the first SCALAR form becomes the
                                    // package's form. Later forms do not replace it because
                                    // ScalarPureFormName is then set.
                                    if (string.IsNullOrEmpty(data.ScalarPureFormName) && !string.IsNullOrEmpty(startFormName))
                                    {
                                        data.ScalarPureFormName = startFormName;
                                        data.ParameterType = ParameterType.ScalarPureComponents;
                                    }

                                    //read aspen pconl.appl --> parameter name and value
                                    string valueParameterPath = string.Format("Top.appModelV8.Properties.Parameters.Pure Components.{0}.Input.VALUE", pureParaFormName);
                                    // VALUE children are parameter names by position, and each
                                    // parameter's children are component names. The value sits at
                                    // "#parameter.#component".
                                    Collection<string> valueParameterChildIds = this._viewModel.ExpandDataPathAndGet(valueParameterPath, "child_ids").ValueToStringCollection();
                                    if (valueParameterChildIds != null)
                                    {
                                        for (int vpci = 0; vpci < valueParameterChildIds.Count; vpci++)
                                        {
                                            //only need for systemName PURE
                                            if (valueParameterChildIds[vpci] == data.ParameterName)
                                            {
                                                string valueUnitPath = string.Format("{0}.#{1}", valueParameterPath, vpci);
                                                Collection<string> valueUnitLabelOption = this._viewModel.ExpandDataPathAndGet(valueUnitPath, "child_ids").ValueToStringCollection();

                                                //when aspen pconl file inside existing parameterName,get exist value
                                                if (valueUnitLabelOption != null && valueUnitLabelOption.Count > 0)
                                                {
                                                    for (int valueUnitLabelIndex = 0; valueUnitLabelIndex < valueUnitLabelOption.Count; valueUnitLabelIndex++)
                                                    {
                                                        if (valueUnitLabelOption[valueUnitLabelIndex] == data.ComponentName_I)
                                                        {
                                                            data.ExistRow = true;
                                                            data.ExistRowIndex = vpci;

                                                            string existValuePath = string.Format("{0}.#{1}.#{2}", valueParameterPath, vpci, valueUnitLabelIndex);
                                                            double? existValue = this._viewModel.ExpandDataPathAndGet(existValuePath, "value").ValueToDouble();
                                                            data.ParameterType = ParameterType.ScalarPureComponents;

                                                            if (existValue.HasValue)
                                                            {
                                                                this._oldValues.Add(((double)existValue).ToString("g6"));
                                                                isGetOldValue = true;
                                                            }
                                                            this._oldValuesUnit.Add(data.OldValueUnit);
                                                            break;
                                                        }
                                                    }
                                                    if (isGetOldValue)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        // A non-null value ends the search over forms.
                                        if (isGetOldValue)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            // Nothing usable was found for this element, so "N/A" is added to all
                            // three lists.
                            if (!isGetOldValue)
                            {
                                data.OldResultValues.Add("N/A");
                                this._oldValues.Add("N/A");
                                this._oldValuesUnit.Add(data.OldValueUnit);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the old value for one 0-based slot of a package from its parameter form. It
        /// chooses the reader by package type and returns null when no type matches or no form row
        /// holds the pair. Along the way it sets ExistRow, ExistRowIndex and OldValueUnit on the
        /// package and stores the old value and units on the matching display item. The out flag
        /// starts true and becomes false only when a binary or T-dependent UNIFAC binary row is
        /// stored with the components reversed.
        /// </summary>
        private double? FindOldValue(RegressionDataPackage package, int valueIndex, out bool position)
        {
            string parameterName = package.ParameterName;
            string comI = package.ComponentName_I;
            string comJ = package.ComponentName_J;
            position = true;
            if (package.ParameterType == ParameterType.BinaryInteraction)
            {
                // Element column VALk holds the component-I names by position, and each of those
                // holds component-J names; a value sits at "#i.#j". TUNITLABEL2 and UNITLABEL2
                // follow the same shape.
                string binaryPath = string.Format("Top.appModelV8.Properties.Parameters.Binary Interaction.{0}.Input.VAL{1}.{2}", package.ParameterFullName, valueIndex + 1, parameterName);
                string binaryPathCOni2 = string.Format("Top.appModelV8.Properties.Parameters.Binary Interaction.{0}.Input.TUNITLABEL2.{1}", package.ParameterFullName, parameterName);
                string binaryPathUOni2 = string.Format("Top.appModelV8.Properties.Parameters.Binary Interaction.{0}.Input.UNITLABEL2.{1}", package.ParameterFullName, parameterName);

                //NOTE:source store elements as "i*j",new result have odd(i) and even value(j), need to get source index
                int originalIndex = 0;
                // afterValue marks the second slot of an element's pair. placeAlternate marks a
                // hybrid group with only one label. Both choose which component order is tried
                // first when looking up the display item.
                bool afterValue = false;
                bool placeAlternate = false;
                if (package.isHaveExchange)
                {
                    //old value position shifted to the matching Component
                    //original NewResultValues:25 31 27 33 BInary ZZ-Acetone i->j=25 j->i 27 ZZ-CH4 i->i=31 j->j=33 
                    //shifted OldValueList 25 27 31 33
                    if ((valueIndex + 1) % 2 == 1)
                    {
                        // Maps a slot back to the element number shown in the grid, using integer
                        // division. Slot 0 gives element 1 and slot 2 gives element 2; these are
                        // the first of each pair.
                        originalIndex = (valueIndex + 1) / 2 + 1;
                        afterValue = false;
                    }
                    else
                    {
                        // Slot 1 gives element 1 and slot 3 gives element 2; these are the second
                        // of each pair.
                        originalIndex = (valueIndex + 1) / 2;
                        afterValue = true;
                    }


                    // In the hybrid layout, the group whose labels contain slot+1 gives the
                    // element number instead. Exchange packages without the hybrid layout have an
                    // empty dictionary, so this loop changes nothing for them.
                    foreach (KeyValuePair<int, List<int>> item in package.BinaryElementIndexToValueIndex)
                    {
                        if (item.Value.Contains(valueIndex + 1))
                        {
                            originalIndex = item.Key;
                            if (item.Value.Count != 1)
                            {
                                break;
                            }
                            placeAlternate = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Without exchange, the element number is slot+1.
                    originalIndex = valueIndex + 1;
                }

                DisplayItemInstance item1 = null;
                Collection<string> comIIds = this._viewModel.ExpandDataPathAndGet(binaryPath, "child_ids").ValueToStringCollection();
                if (comIIds != null && comIIds.Count > 0)
                {
                    for (int cici = 0; cici < comIIds.Count; cici++)
                    {
                        // First looks for the pair stored in package order (component I, then J)
                        // and then, in the branch below, in reverse.
                        if (comIIds[cici] == comI)
                        {
                            string comJPath = string.Format("{0}.#{1}", binaryPath, cici);
                            Collection<string> comJIds = this._viewModel.ExpandDataPathAndGet(comJPath, "child_ids").ValueToStringCollection();
                            if (comJIds != null && comJIds.Count > 0)
                            {
                                for (int csi = 0; csi < comJIds.Count; csi++)
                                {
                                    if (comJIds[csi] == comJ)
                                    {
                                        //This parameter has exist value in database.
                                        package.ExistRow = true;

                                        //Save the index of ooty values.
                                        package.ExistRowIndex = cici;

                                        string oldValuePath = string.Format("{0}.#{1}.#{2}", binaryPath, cici, csi);
                                        ///Here I choose to read value.
                                        double? oldValue = this._viewModel.ExpandDataPathAndGet(oldValuePath, "value").ValueToDouble();

                                        //Read COM2 temperature unit and Palette 3 physical properties of unit
                                        string oldValueUnitOni2Path = string.Format("{0}.#{1}.#{2}", binaryPathCOni2, cici, csi);
                                        string exiSourceValueUniTemOni2 = this._viewModel.ExpandDataPathAndGet(oldValueUnitOni2Path, "value").ValueToString();
                                        string oldValueUnitUOni2Path = string.Format("{0}.#{1}.#{2}", binaryPathUOni2, cici, csi);
                                        string exiSourceValueUniUOni2 = this._viewModel.ExpandDataPathAndGet(oldValueUnitUOni2Path, "value").ValueToString();

                                        if (exiSourceValueUniTemOni2 != null)
                                        {
                                            package.OldValueUnit = exiSourceValueUniTemOni2;
                                        }

                                        // The first slot of a pair, or a single-label group, is
                                        // matched against the package-order item first; any miss
                                        // falls back to the reversed item. Items are matched on
                                        // pair, parameter id and element number.
                                        if (!afterValue || placeAlternate)
                                        {
                                            item1 = this._gridControlDisplaySource.FirstOrDefault(p => p.ComponentName_I == comI && p.ComponentName_J == comJ && p.ParameterID == package.ParameterID && p.ValueIndex == originalIndex);
                                        }

                                        if (item1 == null)
                                        {
                                            item1 = this._gridControlDisplaySource.FirstOrDefault(p => p.ComponentName_I == comJ && p.ComponentName_J == comI && p.ParameterID == package.ParameterID && p.ValueIndex == originalIndex);
                                        }

                                        if (item1 != null)
                                        {
                                            item1.ItemParameterType = ParameterType.BinaryInteraction;
                                            item1.OldTempUnits = exiSourceValueUniTemOni2 != null ? exiSourceValueUniTemOni2 : string.Empty;
                                            item1.OldPropUnits = exiSourceValueUniUOni2 != null ? exiSourceValueUniUOni2 : string.Empty;
                                            item1.OldValue = oldValue;
                                        }

                                        // Keeps the out flag true so GetOldValue leaves the value
                                        // in place.
                                        position = true;

                                        return oldValue;
                                    }
                                }
                            }

                        }
                        else if (comIIds[cici] == comJ)
                        {
                            string comJPath = string.Format("{0}.#{1}", binaryPath, cici);
                            Collection<string> comJIds = this._viewModel.ExpandDataPathAndGet(comJPath, "child_ids").ValueToStringCollection();
                            if (comJIds != null && comJIds.Count > 0)
                            {
                                for (int csi = 0; csi < comJIds.Count; csi++)
                                {
                                    if (comJIds[csi] == comI)
                                    {
                                        package.ExistRow = true;

                                        //Save the index of ooty values.
                                        package.ExistRowIndex = cici;

                                        string oldValuePath = string.Format("{0}.#{1}.#{2}", binaryPath, cici, csi);
                                        double? oldValue = this._viewModel.ExpandDataPathAndGet(oldValuePath, "value").ValueToDouble(); // this time get old result value.

                                        //Read COM2 temperature unit and Palette 3 physical properties of unit
                                        string oldValueUnitOni2Path = string.Format("{0}.#{1}.#{2}", binaryPathCOni2, cici, csi);
                                        string exiSourceValueUniTemOni2 = this._viewModel.ExpandDataPathAndGet(oldValueUnitOni2Path, "value").ValueToString();
                                        string oldValueUnitUOni2Path = string.Format("{0}.#{1}.#{2}", binaryPathUOni2, cici, csi);
                                        string exiSourceValueUniUOni2 = this._viewModel.ExpandDataPathAndGet(oldValueUnitUOni2Path, "value").ValueToString();

                                        if (exiSourceValueUniTemOni2 != null)
                                        {
                                            package.OldValueUnit = exiSourceValueUniTemOni2;
                                        }

                                        // The flag tells GetOldValue to swap this value with its
                                        // neighbour, because the form stores the pair the other
                                        // way round.
                                        position = false;

                                        // Mirrors the package-order case with the two component
                                        // orders exchanged.
                                        if (!afterValue || placeAlternate)
                                        {
                                            item1 = this._gridControlDisplaySource.FirstOrDefault(p => p.ComponentName_I == comJ && p.ComponentName_J == comI && p.ParameterID == package.ParameterID && p.ValueIndex == originalIndex);
                                        }

                                        if (item1 == null)
                                        {
                                            item1 = this._gridControlDisplaySource.FirstOrDefault(p => p.ComponentName_I == comI && p.ComponentName_J == comJ && p.ParameterID == package.ParameterID && p.ValueIndex == originalIndex);
                                        }

                                        if (item1 != null)
                                        {
                                            item1.ItemParameterType = ParameterType.BinaryInteraction;
                                            item1.OldTempUnits = exiSourceValueUniTemOni2 != null ? exiSourceValueUniTemOni2 : string.Empty;
                                            item1.OldPropUnits = exiSourceValueUniUOni2 != null ? exiSourceValueUniUOni2 : string.Empty;
                                            item1.OldValue = oldValue;
                                        }

                                        return oldValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (package.ParameterType == ParameterType.SpecialBinaryInteraction)
            {
                // VALUE.{name} holds the component-I names by position, each with component-J
                // children; the value sits at "#i.#j".
                string specialPath = string.Format("Top.appModelV8.Properties.Parameters.Binary Interaction.{0}.Input.VALUE.{1}", package.ParameterFullName, parameterName);
                Collection<string> cicis = this._viewModel.ExpandDataPathAndGet(specialPath, "child_ids").ValueToStringCollection();
                if (cicis != null && cicis.Count > 0)
                {
                    //note:save elements number is index+1.
                    int originalIndex = 1;
                    // Even slots read the pair in package order and odd slots reversed. Slot 0
                    // gives element 1 (I, J), slot 1 gives element 1 (J, I), and slot 2 gives
                    // element 2 (I, J).
                    if (valueIndex % 2 == 0)
                    {
                        comI = package.ComponentName_I;
                        comJ = package.ComponentName_J;
                        originalIndex = (valueIndex + 1) / 2 + 1;
                    }
                    else
                    {
                        comI = package.ComponentName_J;
                        comJ = package.ComponentName_I;
                        originalIndex = (valueIndex + 1) / 2;
                    }

                    for (int cici = 0; cici < cicis.Count; cici++)
                    {
                        if (cicis[cici] == comI)
                        {
                            string oldValuePath = string.Format("Top.appModelV8.Properties.Parameters.Binary Interaction.{0}.Input.VALUE.{1}.#{2}", package.ParameterFullName, parameterName, cici);
                            Collection<string> csis = this._viewModel.ExpandDataPathAndGet(oldValuePath, "child_ids").ValueToStringCollection();
                            if (csis != null && csis.Count > 0)
                            {
                                for (int csi = 0; csi < csis.Count; csi++)
                                {
                                    if (csis[csi] == comJ)
                                    {
                                        //This parameter has exist value in database.
                                        package.ExistRow = true;

                                        //Save the index of ooty values.
                                        package.ExistRowIndex = cici;

                                        package.ParameterType = ParameterType.SpecialBinaryInteraction;
                                        string oldValuePath_ = string.Format("Top.appModelV8.Properties.Parameters.Binary Interaction.{0}.Input.VALUE.{1}.#{2}.#{3}", package.ParameterFullName, parameterName, cici, csi);

                                        //Here I choose to read value.Read COM1 and COM2 elemental relationship correspondence
                                        double? oldValue = this._viewModel.ExpandDataPathAndGet(oldValuePath_, "value").ValueToDouble(); // this time get old result value.

                                        // One unit per parameter is read from UNITLABEL. It is
                                        // stored only on the display item's OldTempUnits, not on
                                        // the package.
                                        string oldValueUnitOni2Path = string.Format("Top.appModelV8.Properties.Parameters.Binary Interaction.{0}.Input.UNITLABEL.{1}", package.ParameterFullName, parameterName);
                                        string oldValueUnits = this._viewModel.ExpandDataPathAndGet(oldValueUnitOni2Path, "value").ValueToString();
                                        DisplayItemInstance item = this._gridControlDisplaySource.FirstOrDefault(p => p.ComponentName_I == comI && p.ComponentName_J == comJ && p.ParameterID == package.ParameterID && p.ValueIndex == originalIndex);
                                        if (item != null)
                                        {
                                            item.OldTempUnits = oldValueUnits != null ? oldValueUnits : string.Empty;
                                            item.OldValue = oldValue;
                                        }
                                        return oldValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (package.ParameterType == ParameterType.NormalUNIFACGroupsBinary)
            {
                // The form is taken as "ID-1" directly. The same even and odd component swap
                // applies, but no unit is read and no display item is updated.
                string UBinaryPath = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups Binary.{0}-1.Input.VALUE.{1}", package.ParameterID, parameterName);
                Collection<string> cicis = this._viewModel.ExpandDataPathAndGet(UBinaryPath, "child_ids").ValueToStringCollection();
                if (cicis != null && cicis.Count > 0)
                {
                    if (valueIndex % 2 == 0)
                    {
                        comI = package.ComponentName_I;
                        comJ = package.ComponentName_J;
                    }
                    else
                    {
                        comI = package.ComponentName_J;
                        comJ = package.ComponentName_I;
                    }

                    for (int cici = 0; cici < cicis.Count; cici++)
                    {
                        if (cicis[cici] == comI)
                        {
                            string oldValuePath = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups Binary.{0}-1.Input.VALUE.{1}.#{2}", package.ParameterID, parameterName, cici);
                            Collection<string> csis = this._viewModel.ExpandDataPathAndGet(oldValuePath, "child_ids").ValueToStringCollection();
                            if (csis != null && csis.Count > 0)
                            {
                                for (int csi = 0; csi < csis.Count; csi++)
                                {
                                    if (csis[csi] == comJ)
                                    {
                                        //This parameter has exist value in database.
                                        package.ExistRow = true;

                                        //Save the index of ooty values.
                                        package.ExistRowIndex = cici;

                                        string oldValuePath_ = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups Binary.{0}-1.Input.VALUE.{1}.#{2}.#{3}", package.ParameterID, parameterName, cici, csi);
                                        return this._viewModel.ExpandDataPathAndGet(oldValuePath_, "value").ValueToDouble();
                                    }
                                }
                            }

                        }
                    }
                }
            }

            else if (package.ParameterType == ParameterType.TDependentUNIFACGroupsBinary)
            {
                // Uses the package's own MainPath and ParameterFullName, which
                // SetParameterTypeForDataPackage recorded.
                string binaryPath = string.Format("{0}.{1}.Input.VAL{2}.{3}", package.MainPath, package.ParameterFullName, valueIndex + 1, parameterName);
                string binaryPathUnit = string.Format("{0}.{1}.Input.TUNITLABEL2.{2}", package.MainPath, package.ParameterFullName, parameterName);

                int originalIndex = 0;
                bool afterValue = false;
                // Uses the same slot-to-element mapping as Binary Interaction: slot 0 gives
                // element 1 (first of pair) and slot 1 gives element 1 (second of pair).
                if ((valueIndex + 1) % 2 == 1)
                {
                    originalIndex = (valueIndex + 1) / 2 + 1;
                    afterValue = false;
                }
                else
                {
                    originalIndex = (valueIndex + 1) / 2;
                    afterValue = true;
                }

                // "P78GBP" packages had their exchange flag cleared, so their slots are plain
                // element numbers minus one.
                if (package.ParameterName == "P78GBP")
                {
                    originalIndex = valueIndex + 1;
                    afterValue = false;
                }

                DisplayItemInstance item3 = null;
                Collection<string> comIIds = this._viewModel.ExpandDataPathAndGet(binaryPath, "child_ids").ValueToStringCollection();
                if (comIIds != null && comIIds.Count > 0)
                {
                    for (int csi = 0; csi < comIIds.Count; csi++)
                    {
                        if (comIIds[csi] == comI)
                        {
                            string comJPath = string.Format("{0}.#{1}", binaryPath, csi);
                            Collection<string> comJIds = this._viewModel.ExpandDataPathAndGet(comJPath, "child_ids").ValueToStringCollection();
                            if (comJIds != null && comJIds.Count > 0)
                            {
                                for (int iV = 0; iV < comJIds.Count; iV++)
                                {
                                    if (comJIds[iV] == comJ)
                                    {
                                        //This parameter has exist value in database.
                                        package.ExistRow = true;

                                        //Save the index of ooty values.
                                        package.ExistRowIndex = csi;

                                        string oldValuePath = string.Format("{0}.#{1}.#{2}", binaryPath, csi, iV);
                                        double? oldValue = this._viewModel.ExpandDataPathAndGet(oldValuePath, "value").ValueToDouble();

                                        //Read COM2 temperature unit and Palette 3 physical units of parameters
                                        string oldValueUnitPath = string.Format("{0}.#{1}.#{2}", binaryPathUnit, csi, iV);
                                        string exiSourceValueUnit = this._viewModel.ExpandDataPathAndGet(oldValueUnitPath, "value").ValueToString();

                                        //NOTE:save source unit to display grid control.
                                        if (exiSourceValueUnit != null)
                                        {
                                            package.OldValueUnit = exiSourceValueUnit;
                                        }

                                        // When afterValue is false only the package-order item is
                                        // tried, and otherwise only the reversed one. Unlike the
                                        // binary reader, the item is matched without the parameter
                                        // id.
                                        if (!afterValue)
                                        {
                                            item3 = this._gridControlDisplaySource.FirstOrDefault(p => p.ComponentName_I == comI && p.ComponentName_J == comJ && p.ValueIndex == originalIndex);
                                        }
                                        else if (afterValue || item3 == null)
                                        {
                                            item3 = this._gridControlDisplaySource.FirstOrDefault(p => p.ComponentName_I == comJ && p.ComponentName_J == comI && p.ValueIndex == originalIndex);
                                        }

                                        if (item3 != null)
                                        {
                                            item3.ItemParameterType = ParameterType.TDependentUNIFACGroupsBinary;
                                            item3.OldValue = oldValue;
                                            item3.OldTempUnits = exiSourceValueUnit != null ? exiSourceValueUnit : string.Empty;
                                        }

                                        position = true;
                                        return oldValue;
                                    }
                                }
                            }

                        }
                        else if (comIIds[csi] == comJ)
                        {
                            string comJPath = string.Format("{0}.#{1}", binaryPath, csi);
                            Collection<string> comJIds = this._viewModel.ExpandDataPathAndGet(comJPath, "child_ids").ValueToStringCollection();
                            if (comJIds != null && comJIds.Count > 0)
                            {
                                for (int iV = 0; iV < comJIds.Count; iV++)
                                {
                                    if (comJIds[iV] == comI)
                                    {
                                        //This parameter has exist value in database.
                                        package.ExistRow = true;

                                        //Save the index of ooty values.
                                        package.ExistRowIndex = csi;

                                        string oldValuePath = string.Format("{0}.#{1}.#{2}", binaryPath, csi, iV);
                                        double? oldValue = this._viewModel.ExpandDataPathAndGet(oldValuePath, "value").ValueToDouble();

                                        //Read COM2 temperature unit and Palette 3 physical units of parameters
                                        string oldValueUnitPath = string.Format("{0}.#{1}.#{2}", binaryPathUnit, csi, iV);
                                        string exiSourceValueUnit = this._viewModel.ExpandDataPathAndGet(oldValueUnitPath, "value").ValueToString();

                                        //NOTE:save source unit to display grid control.
                                        if (exiSourceValueUnit != null)
                                        {
                                            package.OldValueUnit = exiSourceValueUnit;
                                        }

                                        // The pair is stored reversed in the form; the flag tells
                                        // GetOldValue to swap the value's position.
                                        position = false;

                                        if (!afterValue)
                                        {
                                            item3 = this._gridControlDisplaySource.FirstOrDefault(p => p.ComponentName_I == comJ && p.ComponentName_J == comI && p.ValueIndex == originalIndex);
                                        }
                                        else if (afterValue || item3 == null)
                                        {
                                            item3 = this._gridControlDisplaySource.FirstOrDefault(p => p.ComponentName_I == comI && p.ComponentName_J == comJ && p.ValueIndex == originalIndex);
                                        }

                                        if (item3 != null)
                                        {
                                            item3.ItemParameterType = ParameterType.TDependentUNIFACGroupsBinary;
                                            item3.OldValue = oldValue;
                                            item3.OldTempUnits = exiSourceValueUnit != null ? exiSourceValueUnit : string.Empty;
                                        }

                                        return oldValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (package.ParameterType == ParameterType.ElectrolytePair)
            {
                // Rows of an electrolyte pair form have four id columns: CID1A and CID1B are
                // matched against component I, and CID2A and CID2B against component J.
                string epPath = string.Format("Top.appModelV8.Properties.Parameters.Electrolyte Pair.{0}.Input", package.ParameterFullName);
                string epWMORTS1aPath = string.Format("{0}.CID1A.{1}", epPath, package.ParameterName);
                // The row count comes from CID1A. With no count, the comparison against null is
                // false and no row is searched.
                Int32? maxCount = this._viewModel.ExpandDataPathAndGet(epWMORTS1aPath, "child_count").ValueToInt32();

                int existRowIndex = -1;

                // Odd slots read the pair reversed.
                if (valueIndex % 2 == 1)
                {
                    comI = package.ComponentName_J;
                    comJ = package.ComponentName_I;
                }


                for (int epWMORTS1aIndex = 0; epWMORTS1aIndex < maxCount; epWMORTS1aIndex++)
                {
                    bool isFind = true;
                    string epWMORTS1aIndexPath = string.Format("{0}.CID1A.{1}.#{2}", epPath, package.ParameterName, epWMORTS1aIndex);
                    string epWMORTS1aIndexValue = this._viewModel.ExpandDataPathAndGet(epWMORTS1aIndexPath, "value").ValueToString();

                    // A row matches when each of its four ids is empty or is contained in the
                    // component name, and at least one of them is non-empty. For example,
                    // component I "(P, Q)" and component J "R" match a row with CID1A "P", CID1B
                    // "Q", CID2A "R" and CID2B empty.
                    if (string.IsNullOrEmpty(epWMORTS1aIndexValue) || comI.Contains(epWMORTS1aIndexValue))
                    {
                        if (!string.IsNullOrEmpty(epWMORTS1aIndexValue))
                        {
                            isFind = false;
                        }

                        epWMORTS1aIndexPath = string.Format("{0}.CID1B.{1}.#{2}", epPath, package.ParameterName, epWMORTS1aIndex);
                        epWMORTS1aIndexValue = this._viewModel.ExpandDataPathAndGet(epWMORTS1aIndexPath, "value").ValueToString();

                        if (string.IsNullOrEmpty(epWMORTS1aIndexValue) || comI.Contains(epWMORTS1aIndexValue))
                        {
                            if (!string.IsNullOrEmpty(epWMORTS1aIndexValue))
                            {
                                isFind = false;
                            }

                            epWMORTS1aIndexPath = string.Format("{0}.CID2A.{1}.#{2}", epPath, package.ParameterName, epWMORTS1aIndex);
                            epWMORTS1aIndexValue = this._viewModel.ExpandDataPathAndGet(epWMORTS1aIndexPath, "value").ValueToString();

                            if (string.IsNullOrEmpty(epWMORTS1aIndexValue) || comJ.Contains(epWMORTS1aIndexValue))
                            {
                                if (!string.IsNullOrEmpty(epWMORTS1aIndexValue))
                                {
                                    isFind = false;
                                }

                                epWMORTS1aIndexPath = string.Format("{0}.CID2B.{1}.#{2}", epPath, package.ParameterName, epWMORTS1aIndex);
                                epWMORTS1aIndexValue = this._viewModel.ExpandDataPathAndGet(epWMORTS1aIndexPath, "value").ValueToString();

                                if (string.IsNullOrEmpty(epWMORTS1aIndexValue) || comJ.Contains(epWMORTS1aIndexValue))
                                {
                                    if (!string.IsNullOrEmpty(epWMORTS1aIndexValue))
                                    {
                                        isFind = false;
                                    }

                                    // The matched row is stored per slot in
                                    // ExistValueToRowIndexDic. SetElectrolytePair writes the
                                    // databank option on that row instead of adding a new one.
                                    if (!isFind)
                                    {
                                        existRowIndex = epWMORTS1aIndex;
                                        package.ExistValueToRowIndexDic.Add(valueIndex, epWMORTS1aIndex);
                                        break;
                                    }

                                }
                            }
                        }
                    }

                }


                // The unit comes from UNITLABEL.{name} and the value from VALUE.{name}.#row. The
                // display item is matched on pair and parameter id only, not on element number.
                if (existRowIndex > -1)
                {
                    string epWMORTS1Path = string.Format("{0}.UNITLABEL.{1}", epPath, package.ParameterName);
                    string epWMORTS1Value = this._viewModel.ExpandDataPathAndGet(epWMORTS1Path, "value").ValueToString();

                    if (epWMORTS1Value != null)
                    {
                        package.OldValueUnit = epWMORTS1Value;
                    }

                    string epWMORTSPath = string.Format("{0}.VALUE.{1}.#{2}", epPath, package.ParameterName, existRowIndex);
                    double? oldValue = this._viewModel.ExpandDataPathAndGet(epWMORTSPath, "value").ValueToDouble();

                    DisplayItemInstance item3 = this._gridControlDisplaySource.FirstOrDefault(p => p.ComponentName_I == comI && p.ComponentName_J == comJ && p.ParameterID == package.ParameterID);
                    if (item3 != null)
                    {
                        item3.ItemParameterType = ParameterType.ElectrolytePair;
                        item3.OldValue = oldValue;
                        item3.OldTempUnits = epWMORTS1Value;
                    }

                    return oldValue;
                }

            }

            //Read UNIFAC Group old value
            else if (package.ParameterType == ParameterType.UNIFACGroups)
            {
                // Reads VAL0.{name}.{component I} from the form found in ExistFormName. Nothing on
                // the package or the grid item is updated.
                string unifacPath = string.Format("{0}.{1}.Input.VAL0.{2}.{3}", package.MainPath, package.ExistFormName, package.ParameterName, package.ComponentName_I);
                double? unifacGroupValue = this._viewModel.ExpandDataPathAndGet(unifacPath, "value").ValueToDouble();

                if (unifacGroupValue.HasValue)
                {
                    return unifacGroupValue;
                }
            }
            // No type matched or no stored row was found. GetOldValue records "N/A" for a null
            // result.
            return null;
        }


        #endregion Register event handler

        #region Quiting this dialog

        /// <summary>
        /// Escape closes the dialog without writing anything.
        /// </summary>
        private void CopyPureComponentParaDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        #endregion Quiting this dialog

        private void InitializeBinary()
        {
            string source = "Top.appModelV8.Properties.Parameters.Binary Interaction";
            string[] children = this._viewModel.ExpandDataPathAndGet(source, "child_ids").ValueToStringArray();

        }

        #region Initializing the PlotGrid

        /// <summary>
        /// The grid pulls cell contents through CellValueQueried, so _gridControlDisplaySource and
        /// the old-value lists must be complete before it starts querying.
        /// </summary>
        private void InitializePlotGrid()
        {
            // specify the grid source
            plotGrid.DataSource = CreateGridDataSource();

            // register the query event
            plotGrid.CellValueQueried += new EventHandler<BelneLia.Engineering.GridControls.EventArgs.CellValueQueriedEventArgs>(this.plotGrid_CellValueQueried);
        }

        private DataTable CreateGridDataSource()
        {
            DataColumn DC1 = new DataColumn();
            DC1.DefaultDataType = typeof(bool);
            DC1.Width = 50;

            DataTemplate dt = new DataTemplate();
            FrameworkElementFactory fef = new FrameworkElementFactory(typeof(CheckBox));
            fef.SetValue(CheckBox.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            fef.SetBinding(CheckBox.IsCheckedProperty, new System.Windows.Data.Binding()
            {
                Path = new System.Windows.PropertyPath("DataContext.AreAllVariablesChecked"),
                RelativeSource = new System.Windows.Data.RelativeSource() { Mode = System.Windows.Data.RelativeSourceMode.FindAncestor, AncestorType = typeof(GridControl) }
            });
            dt.VisualTree = fef;

            DC1.HeaderContentTemplate = dt;

            // Eight read-only columns. The query handler maps them by display index 0 to 7: case,
            // parameter, component I, component J, new value, old value, temperature units and
            // property units.
            DataTable resultDataSource = new DataTable(new List<DataColumn> {
            new DataColumn(ApwDlgRes.RegressionUpdateDialog_Column_CaseID) { Width = 70, IsReadOnly=true },
            new DataColumn(ApwDlgRes.RegressionUpdateDialog_Column_Parameter) { Width = 130, IsReadOnly=true },
            new DataColumn(ApwDlgRes.RegressionUpdateDialog_Column_ComponentI) { Width = 130, IsReadOnly=true },
            new DataColumn(ApwDlgRes.RegressionUpdateDialog_Column_ComponentJ) { Width = 130, IsReadOnly=true },
            new DataColumn(ApwDlgRes.RegressionUpdateDialog_Column_NewValue) { Width =130, IsReadOnly=true },
            new DataColumn(ApwDlgRes.RegressionUpdateDialog_Column_OldValue) { Width =130, IsReadOnly=true},
            new DataColumn(ApwDlgRes.RegressionUpdateDialog_Column_OldValueTempUnits) { Width =130, IsReadOnly=true},
            new DataColumn(ApwDlgRes.RegressionUpdateDialog_Column_OldValuePropUnits) { Width =130, IsReadOnly=true}});

            // The rows carry only a Tag; their contents are filled when the grid queries each
            // cell.
            AddRowsToDataTable(resultDataSource);
            return resultDataSource;
        }

        /// <summary>
        /// Adds one row per display item, with Tag set to the item's index in
        /// _gridControlDisplaySource. The row count is fixed here and does not follow later changes
        /// to the list.
        /// </summary>
        private void AddRowsToDataTable(DataTable dt)
        {
            _headerRows.Clear();
            for (int ii = 0; ii < this._gridControlDisplaySource.Count; ii++)
            {
                DataRow row = new DataRow(dt)
                {
                    Tag = ii
                };
                dt.Rows.Add(row);
            }

        }

        #endregion Initializing the PlotGrid

        #region event handler for PlotGrid

        /// <summary>
        /// Fills one cell on demand from the display item the row's Tag points to. New and old
        /// values are shown with "g6" and right-aligned.
        /// </summary>
        private void plotGrid_CellValueQueried(object sender, BelneLia.Engineering.GridControls.EventArgs.CellValueQueriedEventArgs e)
        {
            if (e.Row.Tag == null) // The header or something.
            {
                return;
            }

            // A row with a Tag was created by AddRowsToDataTable, so the Tag is an index into
            // _gridControlDisplaySource.
            int itemIndex = (int)e.Row.Tag;

            var item = this._gridControlDisplaySource[itemIndex];

            if (e.Column.DisplayIndex == 0)
            {
                e.Data = DataRow.CreateDataCell(item.CaseName);
            }

            else if (e.Column.DisplayIndex == 1)
            {
                e.Data = DataRow.CreateDataCell(item.ParameterName);
            }

            else if (e.Column.DisplayIndex == 2)
            {
                e.Data = DataRow.CreateDataCell(item.ComponentName_I);
            }
            else if (e.Column.DisplayIndex == 3)
            {
                e.Data = DataRow.CreateDataCell(item.ComponentName_J);
            }
            else if (e.Column.DisplayIndex == 4)
            {
                if (item.NewValue != null)
                {
                    e.Data = DataRow.CreateDataCell(((double)item.NewValue).ToString("g6"));
                }
                else
                {
                    e.Data = DataRow.CreateDataCell(string.Empty);
                }
                e.Data.ContentHorizontalAlignment = HorizontalAlignment.Right;
            }
            else if (e.Column.DisplayIndex == 5)
            {
                // For these types, FindOldValue or GetOldValue stored the old value on the item
                // itself, and a null value shows "N/A". For other types, the old value comes from
                // _oldValues at the same row index, and an index beyond the list leaves e.Data as
                // the grid supplied it.
                if (item.ItemParameterType == ParameterType.TDependentPureComponents ||
                    item.ItemParameterType == ParameterType.BinaryInteraction ||
                    item.ItemParameterType == ParameterType.SpecialBinaryInteraction ||
                    item.ItemParameterType == ParameterType.TDependentUNIFACGroupsBinary ||
                    item.ItemParameterType == ParameterType.ElectrolytePair)
                {
                    if (item.OldValue != null)
                    {
                        e.Data = DataRow.CreateDataCell(((double)item.OldValue).ToString("g6"));
                    }
                    else
                    {
                        e.Data = DataRow.CreateDataCell("N/A");
                    }
                }
                else if (itemIndex < this._oldValues.Count)
                {
                    e.Data = DataRow.CreateDataCell(this._oldValues[itemIndex]);
                }
                e.Data.ContentHorizontalAlignment = HorizontalAlignment.Right;
            }
            else if (e.Column.DisplayIndex == 6)
            {
                // Uses the same split as the old-value column: these types show the item's own
                // unit, and other types use _oldValuesUnit by row index or an empty cell.
                if (item.ItemParameterType == ParameterType.TDependentPureComponents ||
                    item.ItemParameterType == ParameterType.BinaryInteraction ||
                    item.ItemParameterType == ParameterType.SpecialBinaryInteraction ||
                    item.ItemParameterType == ParameterType.TDependentUNIFACGroupsBinary ||
                    item.ItemParameterType == ParameterType.ElectrolytePair)
                {
                    e.Data = DataRow.CreateDataCell(item.OldTempUnits);
                }
                else if (itemIndex < this._oldValuesUnit.Count)
                {
                    e.Data = DataRow.CreateDataCell(this._oldValuesUnit[itemIndex]);
                }
                else
                {
                    e.Data = DataRow.CreateDataCell(string.Empty);
                }

            }
            else if (e.Column.DisplayIndex == 7)
            {
                // OldPropUnits starts empty and is set only by the binary and T-dependent pure
                // readers, so the other types show an empty cell.
                e.Data = DataRow.CreateDataCell(item.OldPropUnits);
            }
        }

        /// <summary>
        /// Ignores changes when no data row is current or while the check-all setter is writing
        /// rows; otherwise it recomputes the check-all state.
        /// </summary>
        private void plotGrid_CellValueChanged(object sender, BelneLia.Engineering.GridControls.EventArgs.CellValueChangedEventArgs e)
        {
            if (this.plotGrid.CurrentDataRow == null || this._isUpdatingAllCheckboxes)
            {
                return;
            }

            this.RefreshCheckAllStatus();
        }

        #endregion

        #region CheckAll/UnCheckAll and check state maintaining

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local before the null check, so an unsubscribe between the
        /// check and the call cannot leave a null delegate to invoke.
        /// </summary>
        protected void OnPropertyChanged(string propName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Scans column 1 of every header row. A null or false value clears the all-checked flag,
        /// and a true value sets the any-checked flag. With no header rows, all-checked stays true
        /// and HaveItemChecked becomes true. The AreAllVariablesChecked notification is raised only
        /// when the value actually changes.
        /// </summary>
        private void RefreshCheckAllStatus()
        {
            bool areAllVariablesChecked = true;
            bool isAnyItemChecked = false;

            foreach (DataRow dr in _headerRows)
            {
                bool? isChecked = dr[1].Value as bool?;
                if (isChecked == null || (bool)isChecked == false)
                {
                    areAllVariablesChecked = false;
                }
                else
                {
                    isAnyItemChecked = true;
                }
            }

            if (this._areAllVariablesChecked != areAllVariablesChecked)
            {
                this._areAllVariablesChecked = areAllVariablesChecked;
                this.OnPropertyChanged("AreAllVariablesChecked");
            }

            if (areAllVariablesChecked)
            {
                this.HaveItemChecked = true;
            }
            else
            {
                this.HaveItemChecked = isAnyItemChecked;
            }

        }

        /// <summary>
        /// Setting the property raises its notification and then writes the new state into every
        /// header row that differs, with _isUpdatingAllCheckboxes set so the grid's change handler
        /// ignores those writes. Finally HaveItemChecked follows the new value.
        /// </summary>
        public bool AreAllVariablesChecked
        {
            get { return this._areAllVariablesChecked; }
            set
            {
                this._areAllVariablesChecked = value;
                this.OnPropertyChanged("AreAllVariablesChecked");

                this._isUpdatingAllCheckboxes = true;

                if (this._headerRows.Count == 0)
                {
                    return;
                }

                // update all the variable checkboxes
                foreach (DataRow dr in this._headerRows)
                {
                    if (((dr[1].Value as bool?) ?? false) != this._areAllVariablesChecked)
                    {
                        dr[1].Value = this._areAllVariablesChecked;
                    }
                }

                this._isUpdatingAllCheckboxes = false;

                this.HaveItemChecked = this._areAllVariablesChecked;
            }
        }

        /// <summary>
        /// Raises HaveItemChecked only when the value actually changes.
        /// </summary>
        public bool HaveItemChecked
        {
            get
            {
                return this._haveItemChecked;
            }

            set
            {
                if (this._haveItemChecked != value)
                {
                    this._haveItemChecked = value;
                    this.OnPropertyChanged("HaveItemChecked");
                }
            }

        }

        #endregion CheckAll/UnCheckAll and Check state maintaining

        #region Enable/Disable the button

        /// <summary>
        /// The command is created once, on first read. Its CanExecute is re-evaluated by the
        /// command infrastructure rather than by code here.
        /// </summary>
        public ICommand cmdOKParameter_Command
        {
            get
            {
                this._cmdOKParameter_Command = this._cmdOKParameter_Command ?? new DelegateCommand<object>((parameter) => cmdOKParameter_CommandExecute(parameter), (parameter) => this.cmdOKParameter_CanExecute(parameter));
                return this._cmdOKParameter_Command;
            }
        }

        /// <summary>
        /// OK is enabled whenever at least one result row is shown, whichever panel is visible.
        /// </summary>
        private bool cmdOKParameter_CanExecute(object arg)
        {
            if (this._gridControlDisplaySource.Count < 1)
            {
                return false;
            }

            return true;
        }

        #endregion Enable/Disable the button

        #region OK

        /// <summary>
        /// Spreads "HENRY" values into even positions for the database layout. Input positions 0 to
        /// 3 go to 0, 2, 4 and 6, input 4 and 5 go to 8 and 9, and input 6 goes to 10; all other
        /// positions are null. Inputs shorter than 7 give an all-null array.
        /// </summary>
        private string[] ResetHenryNewValues(string[] originalValues)
        {
            int theLengthOfOriginalValues = originalValues.Count();

            string[] resultValues = new string[theLengthOfOriginalValues];

            if (theLengthOfOriginalValues >= 7)
            {
                for (int i = 0; i < 4; i++)
                {
                    resultValues[i * 2] = originalValues[i];
                }
            }

            if (theLengthOfOriginalValues >= 10)
            {
                resultValues[8] = originalValues[4];
                resultValues[9] = originalValues[5];
            }

            if (theLengthOfOriginalValues >= 12)
            {
                resultValues[10] = originalValues[6];
            }

            return resultValues;
        }

        /// <summary>
        /// Writes every package back. Its slots become invariant-culture strings (empty slots stay
        /// null), "HENRY" values are rearranged, and the result goes to SetRegressionDBValue.
        /// Packages still at None are reclassified and given a form. A per-type writer then adds
        /// the component rows or picks the databank option that names this regression. Afterwards
        /// the display refresh event is published and the dialog closes, whether or not a writer
        /// reported an error.
        /// </summary>
        private void cmdOKParameter_CommandExecute(object parameter)
        {
            this._existParameterForm.Clear();
            this._existScalarParameterForm = string.Empty;
            //1:Inputs of GridControl transfer to SetRegressionDBValue,and convert from double? to string.
            foreach (RegressionDataPackage package in this._dataPackages)
            {
                // The array always has twelve entries, because NewResultValues is created with
                // twelve.
                string[] inAndOuts = new string[package.NewResultValues.Count()];
                for (int nvi = 0; nvi < package.NewResultValues.Count(); nvi++)
                {
                    if (package.NewResultValues[nvi].HasValue == false)
                    {
                        inAndOuts[nvi] = null;
                    }
                    else
                    {
                        // Invariant culture keeps '.' as the decimal separator whatever the UI
                        // culture, so 1.5 is written as "1.5", never "1,5".
                        string nrve = Convert.ToString(package.NewResultValues[nvi], CultureInfo.InvariantCulture);
                        inAndOuts[nvi] = nrve;
                    }

                    //because Henry in Binary provider had 24 value,we need to check the boundary
                    if (nvi == 11) break;
                }

                if (package.ParameterName == "HENRY")
                {
                    inAndOuts = this.ResetHenryNewValues(inAndOuts);
                }

                //NOTE:Call TYPE24_2 p-1 format to set database.
                SmgeHelper.SetRegressionDBValue(this._regressionName, package.ParameterName, package.ComponentName_I, package.ComponentName_J, inAndOuts);

                //TryToFindMainStructForm
                //First step to find the parameter belong to which form.
                //But there are some situation may occur, for example a scalar may belong to any form(actrually really many scalar belongs to the same form"pure").
                if (package.ParameterType == ParameterType.None)
                {
                    // TryToAddNewForm can change ParameterType, so the writer dispatch below sees
                    // the recalculated type.
                    this.TryToAddNewForm(package);
                }

                // Binary Interaction and T-dependent pure share one writer. Types without a branch
                // here, such as ElectrolyteTernary and NoNeedSetDBValue, only get the
                // SetRegressionDBValue call above.
                if (package.ParameterType == ParameterType.BinaryInteraction ||
                    package.ParameterType == ParameterType.TDependentPureComponents)
                {
                    this.SetComponentAndDBank(package);
                }
                else if (package.ParameterType == ParameterType.SpecialBinaryInteraction)
                {
                    this.SetSpecialBinaryValue(package);
                }
                else if (package.ParameterType == ParameterType.NormalUNIFACGroupsBinary)
                {
                    this.SetNormalUNIFACGroupsBinaryValue(package);
                }
                else if (package.ParameterType == ParameterType.TDependentUNIFACGroupsBinary)
                {
                    this.SetTDependentUNIFACGroupsBinaryValue(package);
                }
                else if (package.ParameterType == ParameterType.ScalarPureComponents)
                {
                    this.SetSaclarPureComponents(package);
                }
                else if (package.ParameterType == ParameterType.ElectrolytePair)
                {
                    this.SetElectrolytePair(package);
                }
                else if (package.ParameterType == ParameterType.UNIFACGroups)
                {
                    this.SetUNIFACGroupsValue(package);
                }
            }

            //when click OK button notify the display to refresh.
            IUnityContainer viewModelContainer = this._viewModel != null ? this._viewModel.UnityContainer : null;
            if (viewModelContainer != null)
            {
                IEventAggregator eventAggregator = viewModelContainer.TryResolve<IEventAggregator>();
                if (eventAggregator != null)
                {
                    eventAggregator.GetEvent<UpdateDisplayEvent>().Publish(new UpdateDisplayEventArgs());
                }
            }

            this.Close();
        }

        /// <summary>
        /// Gives a package that had no form a type from the regression's inputs and makes sure a
        /// form exists for it. A T-dependent pure package gets the record "ID-1", created once per
        /// OK. A scalar pure package gets one scalar form per OK, named after ScalarPureFormName or
        /// "PURE-1". A UNIFAC group package without a form takes the first existing form or inserts
        /// "U-1". A failed record creation shows the message and returns, with MainPath and
        /// ParameterFullName already set on the package.
        /// </summary>
        private void TryToAddNewForm(RegressionDataPackage dataPackage)
        {
            string errorMessage = null;
            try
            {
                //Recalculate the type of ParameterType by the new file rule
                dataPackage.ParameterType = this.TryToFindParameterType(dataPackage);

                if (dataPackage.ParameterType == ParameterType.TDependentPureComponents)
                {
                    string pareRecordPath = "Top.appModelV8.Properties.Parameters.Pure Components";
                    Collection<string> pureParameter = this._viewModel.ExpandDataPathAndGet(pareRecordPath, "child_ids").ValueToStringCollection(); // exist pure parameter

                    string mainPath = this.allParameterTypePathDic[dataPackage.ParameterType];
                    dataPackage.MainPath = mainPath;
                    // The record name is the parameter id plus "-1". SetComponentAndDBank uses it
                    // together with MainPath to build its paths.
                    dataPackage.ParameterFullName = ((dataPackage.ParameterID) + "-1");
                    dataPackage.IsNewAddParameter = true;

                    //In the first step can't find where the set data, and the current parametername does not exist.
                    if ((pureParameter == null || this.GetRealFormParameterName(pureParameter, dataPackage.ParameterID) == null) && !this._existParameterForm.Contains(dataPackage.ParameterFullName))
                    {
                        // A result of 0 is treated as failure, and the text placed in errorMessage
                        // is shown.
                        if (SmgeHelper.SMCreateRecordM(1, dataPackage.ParameterFullName, ref errorMessage) == 0)
                        {
                            MMMessageBox.Show(errorMessage, MMVersionHelper.MVGetI18nProductNameM());
                            return;
                        }

                        // Stops a later package with the same id from creating the record a second
                        // time during this OK.
                        this._existParameterForm.Add(dataPackage.ParameterFullName);
                    }

                }

                //Here users may actually would like to add new parameter or new result.
                //Should find findMainStruct form that exist but parameter may not exist.
                else if (dataPackage.ParameterType == ParameterType.ScalarPureComponents)
                {
                    string mainPath = this.allParameterTypePathDic[dataPackage.ParameterType];
                    dataPackage.MainPath = mainPath;
                    dataPackage.IsNewAddParameter = true;

                    string scalaerPureFormName = "PURE-1";
                    // Only the first scalar package in an OK creates a form; later ones reuse
                    // _existScalarParameterForm.
                    if (string.IsNullOrEmpty(this._existScalarParameterForm))
                    {
                        if (!string.IsNullOrEmpty(dataPackage.ScalarPureFormName))
                        {
                            scalaerPureFormName = dataPackage.ScalarPureFormName; //value1
                        }

                        if (SmgeHelper.SMCreateRecordM(0, scalaerPureFormName, ref errorMessage) == 0)
                        {
                            MMMessageBox.Show(errorMessage, MMVersionHelper.MVGetI18nProductNameM());
                            return;
                        }

                        this._existScalarParameterForm = scalaerPureFormName;
                    }

                }

                else if ((dataPackage.ParameterType == ParameterType.UNIFACGroups) && string.IsNullOrEmpty(dataPackage.ExistFormName))
                {
                    string mainPath = this.allParameterTypePathDic[dataPackage.ParameterType];
                    dataPackage.MainPath = mainPath;
                    dataPackage.IsNewAddParameter = true;

                    //When a regression result involves a UnifacGroup parameter,
                    //if there is at least one UNIFACGROUP form, we pick the first one.
                    //If there is no UNIFACGROUP form available, we add U-1 enabling the insertion of parameter value in the form.
                    string[] existChildIds = this._viewModel.ExpandDataPathAndGet(mainPath, "child_ids").ValueToStringArray();

                    // pick the first child
                    if (existChildIds != null && existChildIds.Count() > 0)
                    {
                        // The package uses the first UNIFAC group form found, without checking
                        // whether its SETNO0 list holds the parameter.
                        dataPackage.ExistFormName = existChildIds.First();
                    }
                    // create the first child
                    else
                    {
                        // ExistFormName is set to "U-1" before the insert runs, so the package
                        // refers to it even when the insert fails.
                        dataPackage.ExistFormName = "U-1";
                        string arg = "U-1!UNIFAC-GROUP";
                        string cxsPath = "Top.appModelV8.Properties.Parameters.UNIFAC Groups";
                        CxvActionResult result = this._viewModel.ResolvedCxsProvider.InvokeAction(cxsPath, "InsertChild", true, arg);

                        // An error is shown only when the action failed and returned a non-empty
                        // message.
                        if (!result.Succeeded && !string.IsNullOrEmpty(result.Error))
                        {
                            MMMessageBox.Show(result.Error, MMVersionHelper.MVGetI18nProductNameM());
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.ToString(), MMVersionHelper.MVGetI18nProductNameM());
            }
        }

        /// <summary>
        /// Finds the first Input PARAMNAME entry equal to the package name and maps its TYPE.
        /// PARAMETER with an ELEMNO gives T-dependent pure and without one gives scalar pure.
        /// BI-PARAMETER gives Binary Interaction, GROUP-PARAMETER gives UNIFAC Groups, and
        /// GROUP-BI-PARAMETER gives UNIFAC Groups Binary. PAIR-PARAMETER and CHEMISTRY give None.
        /// Any other type, no match, or an exception returns the package's current type.
        /// </summary>
        private ParameterType TryToFindParameterType(RegressionDataPackage dataPackage)
        {
            try
            {
                string varNamePath = string.Format("Top.appModelV8.Properties.Regression.{0}.Input.PARAMNAME", this._regressionName);
                Collection<string> varNameChildIds = this._viewModel.ExpandDataPathAndGet(varNamePath, "child_ids").ValueToStringCollection();

                if (varNameChildIds != null && varNameChildIds.Count > 0)
                {
                    int varNameIndex = -1;
                    foreach (string varNameChildId in varNameChildIds)
                    {
                        varNameIndex++;
                        // Entries are addressed here by child id, while IsResultAvailable reads
                        // the same table by "#position".
                        string varNameValuePath = string.Format("{0}.{1}", varNamePath, varNameChildId);
                        string varSourceValue = this._viewModel.ExpandDataPathAndGet(varNameValuePath, "value").ValueToString();
                        if (varSourceValue == dataPackage.ParameterName)
                        {
                            string varTypePath = string.Format("Top.appModelV8.Properties.Regression.{0}.Input.TYPE.{1}", this._regressionName, varNameChildId);
                            string varTypeValue = this._viewModel.ExpandDataPathAndGet(varTypePath, "value").ValueToString();

                            //pure TDependent
                            if (varTypeValue == "PARAMETER")
                            {
                                string varElemNoPath = string.Format("Top.appModelV8.Properties.Regression.{0}.Input.ELEMNO.{1}", this._regressionName, varNameChildId);
                                string varElemNoValue = this._viewModel.ExpandDataPathAndGet(varElemNoPath, "value").ValueToString();

                                //TDependentPureComponents
                                if (!string.IsNullOrEmpty(varElemNoValue))
                                {
                                    return ParameterType.TDependentPureComponents;
                                }
                                else
                                {
                                    //ScalarPureComponents
                                    return ParameterType.ScalarPureComponents;
                                }
                            }

                            else if (varTypeValue == "BI-PARAMETER")
                            {
                                return ParameterType.BinaryInteraction;
                            }
                            else if (varTypeValue == "GROUP-PARAMETER")
                            {
                                return ParameterType.UNIFACGroups;
                            }
                            else if (varTypeValue == "GROUP-BI-PARAMETER")
                            {
                                return ParameterType.UNIFACGroupsBinary;
                            }
                            else if (varTypeValue == "PAIR-PARAMETER")
                            {
                                return ParameterType.None;
                            }
                            else if (varTypeValue == "CHEMISTRY")
                            {
                                return ParameterType.None;
                            }
                            else
                            {
                                // An unknown TYPE on the first matching entry ends the search;
                                // later entries with the same name are not checked.
                                break;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.ToString(), MMVersionHelper.MVGetI18nProductNameM());
            }

            return dataPackage.ParameterType;
        }

        /// <summary>
        /// Returns true when the first matching Input entry of type PARAMETER has an empty ELEMNO,
        /// which marks a scalar pure parameter. Matching entries of other types are skipped, and an
        /// exception gives false.
        /// </summary>
        private bool IsPureScalarParameter(RegressionDataPackage dataPackage)
        {
            try
            {
                string varNamePath = string.Format("Top.appModelV8.Properties.Regression.{0}.Input.PARAMNAME", this._regressionName);
                Collection<string> varNameChildIds = this._viewModel.ExpandDataPathAndGet(varNamePath, "child_ids").ValueToStringCollection();

                //get the results on one row in the source for parameter.
                if (varNameChildIds != null && varNameChildIds.Count > 0)
                {
                    int varNameIndex = -1;
                    foreach (string varNameChildId in varNameChildIds)
                    {
                        varNameIndex++;
                        string varNameValuePath = string.Format("{0}.{1}", varNamePath, varNameChildId);

                        //read parameter name and compare with result parameter name
                        string varSourceValue = this._viewModel.ExpandDataPathAndGet(varNameValuePath, "value").ValueToString();
                        if (varSourceValue == dataPackage.ParameterName)
                        {
                            string varTypePath = string.Format("Top.appModelV8.Properties.Regression.{0}.Input.TYPE.{1}", this._regressionName, varNameChildId);
                            string varTypeValue = this._viewModel.ExpandDataPathAndGet(varTypePath, "value").ValueToString();

                            //varTypeValue: PARAMETER, VARIABLE, RESULT
                            if (varTypeValue == "PARAMETER")
                            {

                                string varElemNoPath = string.Format("Top.appModelV8.Properties.Regression.{0}.Input.ELEMNO.{1}", this._regressionName, varNameChildId);
                                string varElemNoValue = this._viewModel.ExpandDataPathAndGet(varElemNoPath, "value").ValueToString();

                                //TDependentPureComponents needs to be excluded
                                if (!string.IsNullOrEmpty(varElemNoValue))
                                {
                                    return false;
                                }

                                //must be the scalar and the systemName pure
                                else
                                {
                                    return true;
                                }
                            }

                        }

                    }
                }
                // No PARAMETER entry with this name exists, so the parameter is not treated as
                // scalar pure.
                return false;
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.ToString(), MMVersionHelper.MVGetI18nProductNameM());
                return false;
            }

        }

        /// <summary>
        /// Links a Binary Interaction or T-dependent pure package to its form. It returns at once
        /// when the package has no MainPath or ParameterFullName. When FindOldValue found no
        /// existing row, it picks a row index, writes the component ids there and selects the
        /// databank option for this regression. When a row exists, only the databank option is
        /// changed, through ChangeBDBANK2Value.
        /// </summary>
        private void SetComponentAndDBank(RegressionDataPackage package)
        {
            // Refreshes the provider's cache so the BatchGet counts below see rows added by
            // earlier packages.
            this._viewModel.ResolvedCxsProvider.UpdateDataCache();

            int exist = 0;
            if (package.MainPath == null || package.ParameterFullName == null)
            {
                return;
            }

            string currentPath = string.Format("{0}.{1}", package.MainPath, package.ParameterFullName);
            if (package.ExistRow == false)
            {

                // The databank name this regression's values are stored under, for example
                // "R-REG1" for a regression named "REG1".
                string newDbName = string.Format("R-{0}", this._regressionName);
                //First determine what need to insert a new row.
                if (!this._saveParameterRecordCountDic.Keys.Contains(package.ParameterFullName))
                {
                    // The first package of a form in this OK counts the rows under VAL1.{name}.
                    // Later packages continue from _saveParameterRecordCountDic.
                    string vunPath = string.Format("{0}.Input.VAL1.{1}", currentPath, package.ParameterName);

                    // Read the value history
                    int? vunPath_count = this._viewModel.ResolvedCxsProvider.BatchGet(vunPath, "child_count").ValueToInt32();

                    //If it is empty, determine that there is no record
                    if (vunPath_count == null)
                    {
                        vunPath_count = 0;
                    }

                    bool isFind = false;

                    if (vunPath_count > 0)
                    {
                        Collection<string> vunPath_child_ids = this._viewModel.ResolvedCxsProvider.BatchGet(vunPath, "child_ids").ValueToStringCollection();

                        //Find value in blank
                        if (package.ParameterType == ParameterType.BinaryInteraction)
                        {
                            // Binary Interaction reuses the first row whose own id and whose first
                            // child id both start with '#', which is the blank row the existing
                            // comment refers to.
                            int id = -1;
                            foreach (string childId in vunPath_child_ids)
                            {
                                id++;
                                if (childId.StartsWith("#"))
                                {
                                    string vunPath_ = string.Format("{0}.Input.VAL1.{1}.{2}", currentPath, package.ParameterName, childId);
                                    Collection<string> vunPath_childId = this._viewModel.ResolvedCxsProvider.BatchGet(vunPath_, "child_ids").ValueToStringCollection();

                                    if (vunPath_childId != null && vunPath_childId.Count > 0 && vunPath_childId[0].StartsWith("#"))
                                    {
                                        exist = id;
                                        isFind = true;
                                        break;
                                    }

                                }
                            }

                            // if BinaryInteraction
                        }

                        else if (package.ParameterType == ParameterType.TDependentPureComponents)
                        {
                            // T-dependent pure reuses the first row whose id starts with '#'.
                            int id = -1;
                            foreach (string childId in vunPath_child_ids)
                            {
                                id++;
                                if (childId.StartsWith("#"))
                                {
                                    exist = id;
                                    isFind = true;
                                    break;
                                }
                            }

                            // if TDependentPureComponents
                        }

                        // if vunPath_count > 0
                    }

                    // With no blank row, the new row goes right after the existing ones. For
                    // example, 3 rows put it at #3, and 3 is remembered for the next package.
                    if (!isFind)
                    {
                        this._saveParameterRecordCountDic.Add(package.ParameterFullName, vunPath_count.Value);
                        exist = vunPath_count.Value;
                    }


                    // if not in _saveParameterRecordCountDic
                }
                else
                {
                    // A later package for the same form goes one row past the last index used.
                    exist = this._saveParameterRecordCountDic[package.ParameterFullName] + 1;
                }

                if (package.ParameterType == ParameterType.BinaryInteraction)
                {
                    string path = string.Format("{0}.Input.VAL1.{1}.#{2}", currentPath, package.ParameterName, exist);
                    this._viewModel.ExpandDataPathAndSet(path, "id", package.ComponentName_I);
                    string pathI = string.Format("{0}.Input.VAL1.{1}", currentPath, package.ParameterName);
                    string pathJ = string.Format("{0}.#{1}.#0", pathI, exist);
                    this._viewModel.ExpandDataPathAndSet(pathJ, "id", package.ComponentName_J);

                    //Because the default new parameter record, if you can just set the corresponding parameters and add a regression form if a name is the same as the regression, alert the user in the dialog box.
                    //However, the record that may be added in lanrovex change the name name, the exception handling, only the first number, split to add.
                    string pathDB = string.Format("Top.appModelV8.Properties.Parameters.Binary Interaction.{0}-1.Input.BDBANK2.{1}.#{2}.#0", package.ParameterID, package.ParameterName, exist);
                    // The BDBANK2 path is built from the parameter id plus "-1", not from
                    // ParameterFullName. The first option containing the "R-" name is selected.
                    Collection<string> optionDB = this._viewModel.ExpandDataPathAndGet(pathDB, "option_list").ValueToStringCollection();
                    if (optionDB != null && optionDB.Count > 0)
                    {
                        string setResultValue = optionDB.FirstOrDefault(p => p.Contains(newDbName));
                        if (setResultValue != null)
                        {
                            this._viewModel.ExpandDataPathAndSet(pathDB, "value", setResultValue);
                        }
                    }
                }
                else if (package.ParameterType == ParameterType.TDependentPureComponents)
                {
                    string pathI = string.Format("{0}.Input.VAL1.{1}", currentPath, package.ParameterName);
                    Collection<string> comNames = this._viewModel.ResolvedCxsProvider.BatchGet(pathI, "child_ids").ValueToStringCollection();
                    if (comNames == null || !comNames.Contains(package.ComponentName_I))
                    {
                        string path = string.Format("{0}.Input.VAL1.{1}.#{2}", currentPath, package.ParameterName, exist);
                        this._viewModel.ExpandDataPathAndSet(path, "id", package.ComponentName_I);
                    }
                    else if (comNames.Contains(package.ComponentName_I))
                    {
                        int comNameIndex = -1;
                        foreach (string comName in comNames)
                        {
                            comNameIndex++;
                            if (comName == package.ComponentName_I)
                            {
                                exist = comNameIndex;
                                break;
                            }
                        }

                    }

                    //Add database must be different values in order to retain what was added
                    string pathDB = string.Format("{0}.Input.DBANK.{1}.#{2}", currentPath, package.ParameterName, exist);
                    Collection<string> optionDB = this._viewModel.ExpandDataPathAndGet(pathDB, "option_list").ValueToStringCollection();
                    // The DBANK option list must contain the exact "R-" name before anything is
                    // set.
                    if (optionDB != null && optionDB.Contains(newDbName))
                    {
                        this._viewModel.ExpandDataPathAndSet(pathDB, "value", newDbName);

                        // need to select the VAL1..12 DBANK, this is not a mistake
                        for (int inValueIndex = 1; inValueIndex <= 12; inValueIndex++)
                        {
                            string pathOpIn = string.Format("{0}.Input.VAL{1}.{2}.#{3}", currentPath, inValueIndex, package.ParameterName, exist);
                            Collection<string> optionDBIn = this._viewModel.ExpandDataPathAndGet(pathOpIn, "option_list").ValueToStringCollection();
                            if (optionDBIn != null && optionDBIn.Count > 0)
                            {
                                // Is there a regression with the same name, and the highest priority for the same DBBANK
                                string setStr = this.GetExistRegressionItem(optionDBIn, this._regressionName);
                                // For each VALk at the same row, the first option whose second
                                // space-separated word is exactly the "R-" name is preferred, and
                                // any option containing it comes next. Only the first VALk that
                                // offers one is set.
                                if (setStr == null)
                                {
                                    setStr = optionDBIn.FirstOrDefault(p => p.Contains(newDbName));
                                }

                                if (setStr != null)
                                {
                                    this._viewModel.ExpandDataPathAndSet(pathOpIn, "value", setStr);

                                    // Refreshes the cache after the write so later reads see the
                                    // new selection.
                                    this._viewModel.ResolvedCxsProvider.UpdateDataCache();

                                    break;
                                }
                            }

                        }
                    }
                }

                //Note the number of records
                this._saveParameterRecordCountDic[package.ParameterFullName] = exist;
            }
            else
            {
                // The row already exists, so only its databank selection changes.
                this.ChangeBDBANK2Value(package);
            }
        }

        /// <summary>
        /// For Binary Interaction, finds the pair in BDBANK2 of the form named after the parameter
        /// name plus "-1", in either order, and selects the first option containing the regression
        /// name, stopping at the first success. For T-dependent pure with only component I, it
        /// defers to SetPureTDependentValue. Other cases change nothing.
        /// </summary>
        private void ChangeBDBANK2Value(RegressionDataPackage package)
        {
            if (package.ParameterType == ParameterType.BinaryInteraction)
            {
                string comI = package.ComponentName_I; // need to make case
                string comJ = package.ComponentName_J; // need to make case
                // The form name here is built from ParameterName, while SetComponentAndDBank
                // builds it from ParameterID; the two differ for names longer than six characters
                // or in _specialParameter.
                string pathStr = string.Format("Top.appModelV8.Properties.Parameters.Binary Interaction.{0}-1.Input.BDBANK2.{1}", package.ParameterName, package.ParameterName);
                Collection<string> child1s = this._viewModel.ExpandDataPathAndGet(pathStr, "child_ids").ValueToStringCollection();
                if (child1s != null && child1s.Count > 0)
                {
                    for (int ip1 = 0; ip1 < child1s.Count; ip1++)
                    {
                        if (child1s[ip1] == comI)
                        {
                            string comJPath = string.Format("{0}.#{1}", pathStr, ip1);
                            Collection<string> child2s = this._viewModel.ExpandDataPathAndGet(comJPath, "child_ids").ValueToStringCollection();
                            if (child2s != null && child2s.Count > 0)
                            {
                                for (int ip2 = 0; ip2 < child2s.Count; ip2++)
                                {
                                    if (child2s[ip2] == comJ)
                                    {
                                        string option1Str = string.Format("{0}.#{1}.#{2}", pathStr, ip1, ip2);

                                        //When read regression ECU databank option, remind regression form dynamic, to modify databank option.
                                        ICollection<string> op1s = this._viewModel.ExpandDataPathAndGet(option1Str, "option_list").ValueToStringArray();

                                        if (op1s != null)
                                        {
                                            string setOption1Str = op1s.FirstOrDefault(p => p.Contains(this._regressionName));
                                            if (!string.IsNullOrEmpty(setOption1Str))
                                            {
                                                this._viewModel.ExpandDataPathAndSet(option1Str, "value", setOption1Str);
                                                return;
                                            }

                                            // found comJ
                                        }
                                    }

                                    // comI search loop
                                }
                            }

                            // found comI
                        }
                        else if (child1s[ip1] == comJ)
                        {
                            // Covers the pair stored in reverse order in the form.
                            string comJPath = string.Format("{0}.#{1}", pathStr, ip1);
                            Collection<string> child2s = this._viewModel.ExpandDataPathAndGet(comJPath, "child_ids").ValueToStringCollection();
                            if (child2s != null && child2s.Count > 0)
                            {
                                for (int ip2 = 0; ip2 < child2s.Count; ip2++)
                                {
                                    if (child2s[ip2] == comI)
                                    {
                                        string option1Str = string.Format("{0}.#{1}.#{2}", pathStr, ip1, ip2);
                                        ICollection<string> op1s = this._viewModel.ExpandDataPathAndGet(option1Str, "option_list").ValueToStringArray();

                                        if (op1s != null)
                                        {
                                            string setOption1Str = op1s.FirstOrDefault(p => p.Contains(this._regressionName));
                                            if (!string.IsNullOrEmpty(setOption1Str))
                                            {
                                                this._viewModel.ExpandDataPathAndSet(option1Str, "value", setOption1Str);
                                                return;
                                            }

                                            // found comI
                                        }

                                        // comJ search loop
                                    }
                                }
                            }

                            // check if this is the component
                        }

                        // search loop
                    }

                    // if there is a binary
                }
            }
            else if (package.ParameterType == ParameterType.TDependentPureComponents)
            {
                // Only one line is needed. There will be no more (until proven wrong)
                if (package.DisplayStyle == ComDisplayStyle.OnlyComI)
                {
                    this.SetPureTDependentValue(package);
                }
            }
        }

        /// <summary>
        /// Addresses the component by name rather than by row position. It sets DBANK to the "R-"
        /// name when that option is offered, then sets the first VALk (1 to 12) that offers a
        /// matching option.
        /// </summary>
        private void SetPureTDependentValue(RegressionDataPackage package)
        {
            string currentPath = string.Format("{0}.{1}", package.MainPath, package.ParameterFullName);
            string newDbName = string.Format("R-{0}", this._regressionName);
            string parameterPath = string.Format("{0}.Input.DBANK.{1}.{2}", currentPath, package.ParameterName, package.ComponentName_I);
            Collection<string> options = this._viewModel.ExpandDataPathAndGet(parameterPath, "option_list").ValueToStringCollection();

            if (options != null && options.Contains(newDbName))
            {
                this._viewModel.ExpandDataPathAndSet(parameterPath, "value", newDbName);
                for (int pvi = 1; pvi <= 12; pvi++)
                {
                    string pvpPath = string.Format("{0}.Input.VAL{1}.{2}.{3}", currentPath, pvi, package.ParameterName, package.ComponentName_I);
                    Collection<string> pvpOptions = this._viewModel.ExpandDataPathAndGet(pvpPath, "option_list").ValueToStringCollection();

                    if (pvpOptions != null && pvpOptions.Count > 0)
                    {
                        // Is there a regression with the same name, and the highest priority for the same DBBANK
                        string setString = this.GetExistRegressionItem(pvpOptions, this._regressionName);
                        if (setString == null)
                        {
                            setString = pvpOptions.FirstOrDefault(p => p.Contains(newDbName));
                        }

                        if (setString != null)
                        {
                            this._viewModel.ExpandDataPathAndSet(pvpPath, "value", setString);

                            this._viewModel.ResolvedCxsProvider.UpdateDataCache();

                            break;
                        }

                        // if there is a value
                    }

                    // value loop
                }

                // if regression database
            }
        }

        private void SetSpecialBinaryValue(RegressionDataPackage package)
        {
            try
            {
                int siValue = -1;
                string comI;
                string comJ;

                string path = string.Format("Top.appModelV8.Properties.Parameters.Binary Interaction.{0}.Input.VALUE.{1}", package.ParameterFullName, package.ParameterName);
                foreach (double? singleValue in package.NewResultValues)
                {
                    if (singleValue.HasValue)
                    {
                        // Refreshes the cache before each value, so a pair added for the previous
                        // slot is visible to this lookup.
                        this._viewModel.ResolvedCxsProvider.UpdateDataCache();

                        siValue++;
                        // The count of filled slots, not the slot number, decides the order. With
                        // slots 0 and 1 filled the order is (I, J) then (J, I); with slots 0 and 2
                        // filled it is also (I, J) then (J, I).
                        if (siValue % 2 == 0)
                        {
                            comI = package.ComponentName_I;
                            comJ = package.ComponentName_J;
                        }
                        else
                        {
                            comJ = package.ComponentName_I;
                            comI = package.ComponentName_J;
                        }

                        Collection<string> comIIds = this._viewModel.ExpandDataPathAndGet(path, "child_ids").ValueToStringCollection();
                        if (comIIds == null || !comIIds.Contains(comI))
                        {
                            string path1 = string.Format("{0}.{1}", path, comI);
                            this._viewModel.ExpandDataPathAndSet(path1, "id", comI);

                            string path2 = string.Format("{0}.{1}", path1, comJ);
                            this._viewModel.ExpandDataPathAndSet(path2, "id", comJ);

                            //Record up and read database ECU, modify option.
                            Collection<string> options = this._viewModel.ExpandDataPathAndGet(path2, "option_list").ValueToStringCollection();
                            if (options != null)
                            {
                                string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));
                                if (setString != null)
                                {
                                    this._viewModel.ExpandDataPathAndSet(path2, "value", setString);
                                }
                            }

                            // comI not in comIIds
                        }
                        else if (comIIds.Contains(comI))
                        {
                            // Tags to save time
                            bool hasFind = false;

                            for (int inComIndex = 0; inComIndex < comIIds.Count; inComIndex++)
                            {
                                if (comIIds[inComIndex] == comI)
                                {
                                    string path2 = string.Format("{0}.#{1}", path, inComIndex);
                                    Collection<string> comJIds = this._viewModel.ExpandDataPathAndGet(path2, "child_ids").ValueToStringCollection();
                                    if (comJIds != null && comJIds.Contains(comJ))
                                    {
                                        Collection<string> options = this._viewModel.ExpandDataPathAndGet(string.Format("{0}.{1}", path2, comJ), "option_list").ValueToStringCollection();
                                        if (options != null)
                                        {
                                            string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));
                                            if (setString != null)
                                            {
                                                this._viewModel.ExpandDataPathAndSet(string.Format("{0}.{1}", path2, comJ), "value", setString);
                                            }
                                        }

                                        // successfully find comJ in comJIds
                                        hasFind = true;
                                        break;
                                    }

                                    //Comparison of user input com name with existing com name.
                                }

                                // comIIds for loop
                            }

                            // successfully find comI in comIIds
                            if (!hasFind)
                            {
                                // Create a new relationship we add a row below the corresponding paramter
                                //Is there a need to add a new
                                string path1 = string.Format("{0}.{1}", path, comI);
                                int comJNum = this._viewModel.ExpandDataPathAndGet(path1, "child_ids").ValueToStringCollection().Count;
                                this._viewModel.ExpandDataPathAndSet(string.Format("{0}.#{1}", path1, comJNum), "id", comJ);

                                //Record up and read database ECU, modify option.
                                Collection<string> options = this._viewModel.ExpandDataPathAndGet(string.Format("{0}.#{1}", path1, comJNum), "option_list").ValueToStringCollection();
                                if (options != null)
                                {
                                    string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));
                                    if (setString != null)
                                    {
                                        this._viewModel.ExpandDataPathAndSet(string.Format("{0}.#{1}", path1, comJNum), "value", setString);
                                    }
                                }
                            }

                            // com have exist 
                        }

                        // pakage setvalue loop
                    }
                }
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.ToString(), MMVersionHelper.MVGetI18nProductNameM());
            }
        }

        /// <summary>
        /// Does the same as SetSpecialBinaryValue for the UNIFAC Groups Binary form, including the
        /// alternating order over filled slots, but without refreshing the cache between values.
        /// </summary>
        private void SetNormalUNIFACGroupsBinaryValue(RegressionDataPackage package)
        {
            try
            {
                int siValue = -1;
                string comI;
                string comJ;

                string path = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups Binary.{0}.Input.VALUE.{1}", package.ParameterFullName, package.ParameterName);
                foreach (double? singleValue in package.NewResultValues)
                {
                    if (singleValue.HasValue)
                    {
                        siValue++;
                        if (siValue % 2 == 0)
                        {
                            comI = package.ComponentName_I;
                            comJ = package.ComponentName_J;
                        }
                        else
                        {
                            comJ = package.ComponentName_I;
                            comI = package.ComponentName_J;
                        }

                        Collection<string> comIIds = this._viewModel.ExpandDataPathAndGet(path, "child_ids").ValueToStringCollection();
                        if (comIIds == null || !comIIds.Contains(comI))
                        {
                            string path1 = string.Format("{0}.{1}", path, comI);
                            this._viewModel.ExpandDataPathAndSet(path1, "id", comI);

                            string path2 = string.Format("{0}.{1}", path1, comJ);
                            this._viewModel.ExpandDataPathAndSet(path2, "id", comJ);

                            //Record up and read database ECU, modify option.
                            Collection<string> options = this._viewModel.ExpandDataPathAndGet(path2, "option_list").ValueToStringCollection();
                            if (options != null)
                            {
                                string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));
                                if (setString != null)
                                {
                                    this._viewModel.ExpandDataPathAndSet(path2, "value", setString);
                                }
                            }
                        }
                        else if (comIIds.Contains(comI))
                        {
                            // Tags to save time
                            bool hasFind = false;

                            for (int inComIndex = 0; inComIndex < comIIds.Count; inComIndex++)
                            {
                                if (comIIds[inComIndex] == comI)
                                {
                                    string path2 = string.Format("{0}.#{1}", path, inComIndex);
                                    Collection<string> comJIds = this._viewModel.ExpandDataPathAndGet(path2, "child_ids").ValueToStringCollection();
                                    if (comJIds != null && comJIds.Contains(comJ))
                                    {
                                        Collection<string> options = this._viewModel.ExpandDataPathAndGet(string.Format("{0}.{1}", path2, comJ), "option_list").ValueToStringCollection();
                                        if (options != null)
                                        {
                                            string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));
                                            if (setString != null)
                                            {
                                                this._viewModel.ExpandDataPathAndSet(string.Format("{0}.{1}", path2, comJ), "value", setString);
                                            }
                                        }

                                        // successfully find comJ in comJIds
                                        hasFind = true;
                                        break;
                                    }

                                    //Comparison of user input com name with existing com name.
                                }

                                // comIIds for loop
                            }

                            // successfully find comI in comIIds
                            if (!hasFind)
                            {
                                // Create a new relationship we add a row below the corresponding paramter
                                //Is there a need to add a new
                                string path1 = string.Format("{0}.{1}", path, comI);
                                int comJNum = this._viewModel.ExpandDataPathAndGet(path1, "child_ids").ValueToStringCollection().Count;
                                this._viewModel.ExpandDataPathAndSet(string.Format("{0}.#{1}", path1, comJNum), "id", comJ);

                                //Record up and read database ECU, modify option.
                                Collection<string> options = this._viewModel.ExpandDataPathAndGet(string.Format("{0}.#{1}", path1, comJNum), "option_list").ValueToStringCollection();
                                if (options != null)
                                {
                                    string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));
                                    if (setString != null)
                                    {
                                        this._viewModel.ExpandDataPathAndSet(string.Format("{0}.#{1}", path1, comJNum), "value", setString);
                                    }
                                }
                            }

                            // com have exist 
                        }

                        // pakage setvalue loop
                    }
                }
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.ToString(), MMVersionHelper.MVGetI18nProductNameM());
            }
        }

        private void SetTDependentUNIFACGroupsBinaryValue(RegressionDataPackage package)
        {
            try
            {
                string comI = package.ComponentName_I;
                string comJ = package.ComponentName_J;
                int comJNum = 0;

                // Without MainPath or ParameterFullName, nothing is written.
                if (package.MainPath == null || package.ParameterFullName == null)
                {
                    return;
                }

                string path = string.Format("{0}.{1}", package.MainPath, package.ParameterFullName);
                if (package.ExistRow == false)
                {
                    string newDbName = string.Format("R-{0}", this._regressionName);

                    if (!this._saveParameterRecordCountDic.Keys.Contains(package.ParameterFullName))
                    {
                        // Read the value history
                        string vunPathRe = string.Format("{0}.Input.VAL1.{1}", path, package.ParameterName);
                        int? vunPathRe_count = this._viewModel.ResolvedCxsProvider.BatchGet(vunPathRe, "child_count").ValueToInt32();

                        //If it is empty, determine that there is no record
                        if (vunPathRe_count == null)
                        {
                            vunPathRe_count = 0;
                        }

                        //Update the number of records, the largest record number
                        this._saveParameterRecordCountDic.Add(package.ParameterFullName, vunPathRe_count.Value);
                        // The first new row of a form goes right after its existing rows, and that
                        // count is remembered for later packages.
                        comJNum = vunPathRe_count.Value;
                    }
                    else
                    {
                        // Later packages of the same form go one row past the last index used.
                        comJNum = this._saveParameterRecordCountDic[package.ParameterFullName] + 1;
                    }

                    string vunPath1 = string.Format("{0}.Input.VAL1.{1}.#{2}", path, package.ParameterName, comJNum);
                    this._viewModel.ExpandDataPathAndSet(vunPath1, "id", package.ComponentName_I);

                    if (!string.IsNullOrEmpty(package.ComponentName_J))
                    {
                        // Only the first child position is written for component J.
                        string vunPath2 = string.Format("{0}.#0", vunPath1); // COM2 does not have multiple relationship assumption, simple treatment directly 0
                        this._viewModel.ExpandDataPathAndSet(vunPath2, "id", package.ComponentName_J);

                        // BDBANK2 is addressed through a form named after the parameter name plus
                        // "-1" under MainPath, and its value is set without checking the option
                        // list.
                        string pathDB2 = string.Format("{0}.{1}-1.Input.BDBANK2.{2}.#{3}.#0", package.MainPath, package.ParameterName, package.ParameterName, comJNum);
                        this._viewModel.ExpandDataPathAndSet(pathDB2, "value", newDbName);
                    }

                    //Note the number of records
                    this._saveParameterRecordCountDic[package.ParameterFullName] = comJNum;
                }
                else
                {
                    // Record up and read database ECU, modify option.
                    string pathADB1 = string.Format("{0}.{1}-1.Input.BDBANK2.{2}", package.MainPath, package.ParameterName, package.ParameterName);
                    // Searches for the pair in either order and selects the first option
                    // containing the regression name, stopping at the first success.
                    Collection<string> child1s = this._viewModel.ExpandDataPathAndGet(pathADB1, "child_ids").ValueToStringCollection();
                    if (child1s != null && child1s.Count > 0)
                    {
                        for (int csi = 0; csi < child1s.Count; csi++)
                        {
                            if (child1s[csi] == comI)
                            {
                                string pathADB2 = string.Format("{0}.#{1}", pathADB1, csi);
                                Collection<string> child2s = this._viewModel.ExpandDataPathAndGet(pathADB2, "child_ids").ValueToStringCollection();
                                if (child2s != null && child2s.Count > 0)
                                {
                                    for (int ciV = 0; ciV < child2s.Count; ciV++)
                                    {
                                        if (child2s[ciV] == comJ)
                                        {
                                            string optionADB1 = string.Format("{0}.#{1}.#{2}", pathADB1, csi, ciV);
                                            string[] optionADB = this._viewModel.ExpandDataPathAndGet(optionADB1, "option_list").ValueToStringArray();
                                            if (optionADB != null)
                                            {
                                                string setOptionADB = optionADB.FirstOrDefault(p => p.Contains(this._regressionName));
                                                if (!string.IsNullOrEmpty(setOptionADB))
                                                {
                                                    this._viewModel.ExpandDataPathAndSet(optionADB1, "value", setOptionADB);
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (child1s[csi] == comJ)
                            {
                                string pathADB2 = string.Format("{0}.#{1}", pathADB1, csi);
                                Collection<string> child2s = this._viewModel.ExpandDataPathAndGet(pathADB2, "child_ids").ValueToStringCollection();
                                if (child2s != null && child2s.Count > 0)
                                {
                                    for (int ciV = 0; ciV < child2s.Count; ciV++)
                                    {
                                        if (child2s[ciV] == comI)
                                        {
                                            string optionADB1 = string.Format("{0}.#{1}.#{2}", pathADB1, csi, ciV);
                                            string[] optionADB = this._viewModel.ExpandDataPathAndGet(optionADB1, "option_list").ValueToStringArray();
                                            if (optionADB != null)
                                            {
                                                string setOptionADB = optionADB.FirstOrDefault(p => p.Contains(this._regressionName));
                                                if (!string.IsNullOrEmpty(setOptionADB))
                                                {
                                                    this._viewModel.ExpandDataPathAndSet(optionADB1, "value", setOptionADB);
                                                    return;
                                                }
                                            }
                                        }

                                        // comJ search loop
                                    }
                                }

                                // check comJ
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.ToString(), MMVersionHelper.MVGetI18nProductNameM());
            }
        }

        private void SetUNIFACGroupsValue(RegressionDataPackage package)
        {
            try
            {
                //Refresh the database
                this._viewModel.ResolvedCxsProvider.UpdateDataCache();

                //Read the path of the value field
                string formPath = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups.{0}.Input.SETNO0", package.ExistFormName);

                //Take the value parameters are not array type parameters
                Collection<string> existParameterNames = this._viewModel.ExpandDataPathAndGet(formPath, "child_ids").ValueToStringCollection();
                if (existParameterNames == null)
                {
                    #region For the first introduction to new value
                    //Added parameters
                    string valuePath = string.Format("{0}.#0", formPath);
                    // Registers the parameter name at position 0 of the SETNO0 list, so the VAL0
                    // cell below has a parameter to belong to.
                    this._viewModel.ExpandDataPathAndSet(valuePath, "id", package.ParameterName);

                    //Operation of the cell values
                    string unitPath = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups.{0}.Input.VAL0.{1}.#0", package.ExistFormName, package.ParameterName);
                    this._viewModel.ExpandDataPathAndSet(unitPath, "id", package.ComponentName_I);

                    //Write databank info
                    Collection<string> options = this._viewModel.ExpandDataPathAndGet(unitPath, "option_list").ValueToStringCollection();
                    if (options != null)
                    {
                        string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));
                        if (setString != null)
                        {
                            this._viewModel.ExpandDataPathAndSet(unitPath, "value", setString);
                            return;
                        }
                        else
                        {
                            return;
                        }

                        // there was no regression in options
                    }
                    #endregion For the first introduction to new value
                }
                else
                {
                    #region For the introduction of more value
                    // A new parameter name is appended at the end of the SETNO0 list.
                    int neWParameterIndex = existParameterNames.Count;

                    //Does not contain the newly generated value, does not save the old value.
                    if (!existParameterNames.Contains(package.ParameterName))
                    {
                        //Added parameters
                        string valuePath = string.Format("{0}.#{1}", formPath, neWParameterIndex);
                        this._viewModel.ExpandDataPathAndSet(valuePath, "id", package.ParameterName);

                        //Operation of the cell values
                        string pIValuePath = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups.{0}.Input.VAL0.#{1}", package.ExistFormName, neWParameterIndex);
                        // VAL0.#index lists the component names of the parameter at that position.
                        // When this list is null, no component is added, but the option lookup by
                        // name below still runs.
                        Collection<string> ii = this._viewModel.ExpandDataPathAndGet(pIValuePath, "child_ids").ValueToStringCollection();
                        if (ii != null && !ii.Contains(package.ComponentName_I))
                        {
                            int unitIndex = ii.Count;
                            string unitPath = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups.{0}.Input.VAL0.{1}.#{2}", package.ExistFormName, package.ParameterName, unitIndex);
                            this._viewModel.ExpandDataPathAndSet(unitPath, "id", package.ComponentName_I);
                        }

                        //Write databank info
                        string targetPath = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups.{0}.Input.VAL0.{1}.{2}", package.ExistFormName, package.ParameterName, package.ComponentName_I);
                        Collection<string> options = this._viewModel.ExpandDataPathAndGet(targetPath, "option_list").ValueToStringCollection();
                        if (options != null)
                        {
                            string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));
                            if (setString != null)
                            {
                                this._viewModel.ExpandDataPathAndSet(targetPath, "value", setString);
                            }

                            // found databank option in VAL0
                        }
                    }
                    else
                    {
                        //It has a new value and, in the old value
                        string parameterNamePath = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups.{0}.Input.VAL0", package.ExistFormName);
                        // VAL0's children are parameter names by position. Each position that
                        // equals the package name is checked for component I.
                        Collection<string> parameterNames = this._viewModel.ExpandDataPathAndGet(parameterNamePath, "child_ids").ValueToStringCollection();
                        int siValue = -1;
                        bool hasFind = false;
                        int newParameterIndex = 0;

                        foreach (string parameterName in parameterNames)
                        {
                            siValue++;
                            if (parameterName == package.ParameterName)
                            {
                                newParameterIndex++;
                                string pIValuePath = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups.{0}.Input.VAL0.#{1}", package.ExistFormName, siValue);
                                Collection<string> ii = this._viewModel.ExpandDataPathAndGet(pIValuePath, "child_ids").ValueToStringCollection();
                                if (ii != null && ii.Contains(package.ComponentName_I))
                                {
                                    hasFind = true;

                                    //Write databank info
                                    string targetPath = string.Format("{0}.{1}", pIValuePath, package.ComponentName_I);
                                    Collection<string> options = this._viewModel.ExpandDataPathAndGet(targetPath, "option_list").ValueToStringCollection();
                                    if (options != null)
                                    {
                                        string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));
                                        if (setString != null)
                                        {
                                            this._viewModel.ExpandDataPathAndSet(targetPath, "value", setString);
                                        }

                                        // found databank option
                                    }

                                    // found pi value
                                }

                                //Each record only takes the left cell,
                                //For example ZZ-Acetone-Methanol in ij cell 456,
                                //We specify that the new inserted ZZ-Acetone-Methanolji in the ji cell, rather than the fifth row operation.
                            }
                        }

                        if (!hasFind)
                        {
                            string unitPath = string.Format("Top.appModelV8.Properties.Parameters.UNIFAC Groups.{0}.Input.VAL0.{1}.#{2}", package.ExistFormName, package.ParameterName, newParameterIndex);
                            this._viewModel.ExpandDataPathAndSet(unitPath, "id", package.ComponentName_I);
                            Collection<string> options = this._viewModel.ExpandDataPathAndGet(unitPath, "option_list").ValueToStringCollection();
                            if (options != null)
                            {
                                string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));
                                if (setString != null)
                                {
                                    this._viewModel.ExpandDataPathAndSet(unitPath, "value", setString);
                                }
                            }
                        }
                    }
                    #endregion For the introduction of more value
                }
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.ToString(), MMVersionHelper.MVGetI18nProductNameM());
            }
        }

        /// <summary>
        /// Writes a scalar pure parameter into the form in ScalarPureFormName, or into the form
        /// created in this OK, and only when that form exists among the pure forms. For an existing
        /// row, it only selects the option containing the regression name. Otherwise, a name
        /// already in UNITLABEL only needs its component cell added or selected. A name not yet
        /// listed is first appended to UNITLABEL and then gets its component cell. Exceptions are
        /// ignored without any message.
        /// </summary>
        private void SetSaclarPureComponents(RegressionDataPackage package)
        {
            try
            {
                // Gets the copied value
                this._viewModel.ResolvedCxsProvider.UpdateDataCache();

                string purePareFormName;
                if (!string.IsNullOrEmpty(package.ScalarPureFormName))
                {
                    purePareFormName = package.ScalarPureFormName;
                }
                else
                {
                    purePareFormName = this._existScalarParameterForm;
                }

                string pareRecordPath = "Top.appModelV8.Properties.Parameters.Pure Components";
                Collection<string> pureParameter = this._viewModel.ExpandDataPathAndGet(pareRecordPath, "child_ids").ValueToStringCollection(); // exist pure parameter
                // With no usable form name or no such form, nothing is written.
                if (pureParameter != null && !string.IsNullOrEmpty(purePareFormName) && pureParameter.Contains(purePareFormName))
                {
                    string mainPath = string.Format("Top.appModelV8.Properties.Parameters.Pure Components.{0}.Input", purePareFormName);
                    if (package.ExistRow)
                    {
                        string optionValuePath = string.Format("{0}.VALUE.{1}.{2}", mainPath, package.ParameterName, package.ComponentName_I);
                        Collection<string> options = this._viewModel.ExpandDataPathAndGet(optionValuePath, "option_list").ValueToStringCollection();
                        if (options != null)
                        {
                            string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));

                            if (setString != null)
                            {
                                this._viewModel.ExpandDataPathAndSet(optionValuePath, "value", setString);
                            }
                        }
                    }
                    else
                    {
                        // NOTE,UNITLABEL is only one sibling result use each property pure, All callout result parameterNames in UNITLABEL
                        string unitLabelPath = string.Format("{0}.UNITLABEL", mainPath);
                        Collection<string> valueUnitLabelChildIds = this._viewModel.ExpandDataPathAndGet(unitLabelPath, "child_ids").ValueToStringCollection();
                        // Append position for a new UNITLABEL entry. It stays 0 when the form has
                        // no UNITLABEL list.
                        int? unitLabelIndex = 0;
                        if (valueUnitLabelChildIds != null)
                        {
                            foreach (string valueUnitLabelChildId in valueUnitLabelChildIds)
                            {
                                if (valueUnitLabelChildId == package.ParameterName)
                                {
                                    string valueUnitLabelValuePath = string.Format("{0}.{1}", unitLabelPath, valueUnitLabelChildId);
                                    string valueUnitLabelValue = this._viewModel.ExpandDataPathAndGet(valueUnitLabelValuePath, "value").ValueToString();

                                    string valueValuePath = string.Format("{0}.VALUE.{1}.{2}", mainPath, package.ParameterName, package.ComponentName_I);
                                    Collection<string> options = this._viewModel.ExpandDataPathAndGet(valueValuePath, "option_list").ValueToStringCollection();

                                    // component name does not exist
                                    if (options == null || options.Count < 1)
                                    {
                                        // An empty option list is taken to mean the component is
                                        // not yet a child of VALUE.{name}, so it is added before
                                        // the options are read again.
                                        this._viewModel.ExpandDataPathAndSet(valueValuePath, "id", package.ComponentName_I);
                                        options = this._viewModel.ExpandDataPathAndGet(valueValuePath, "option_list").ValueToStringCollection();

                                        if (options == null)
                                        {
                                            continue; // can't find safely set value
                                        }

                                        string setString = options.FirstOrDefault(p => p.Contains(this._regressionName));

                                        if (setString == null)
                                        {
                                            // Without an option for this regression, the scan
                                            // moves on to the remaining UNITLABEL entries.
                                            continue;
                                        }

                                        this._viewModel.ExpandDataPathAndSet(valueValuePath, "value", setString);
                                        return;
                                    }

                                    // component exists and has options
                                    string setStr = options.FirstOrDefault(p => p.Contains(this._regressionName));

                                    if (setStr != null)
                                    {
                                        this._viewModel.ExpandDataPathAndSet(valueValuePath, "value", setStr);
                                        return;
                                    }
                                }
                            }

                            // No listed entry accepted a value, so the name is appended after the
                            // existing entries.
                            unitLabelIndex = valueUnitLabelChildIds.Count;
                        }

                        // insert parameter into UNITLABEL
                        // all the components have the same units
                        string valueNamePath = string.Format("{0}.#{1}", unitLabelPath, unitLabelIndex);
                        // The parameter is registered in UNITLABEL before its VALUE cell is
                        // written.
                        this._viewModel.ExpandDataPathAndSet(valueNamePath, "id", package.ParameterName);

                        // insert value into VALUE
                        string valuePath = string.Format("{0}.VALUE.{1}.{2}", mainPath, package.ParameterName, package.ComponentName_I);
                        Collection<string> valueOptions = this._viewModel.ExpandDataPathAndGet(valuePath, "option_list").ValueToStringCollection();

                        // component name does not exist
                        if (valueOptions == null || valueOptions.Count < 1)
                        {
                            this._viewModel.ExpandDataPathAndSet(valuePath, "id", package.ComponentName_I);
                            valueOptions = this._viewModel.ExpandDataPathAndGet(valuePath, "option_list").ValueToStringCollection();
                            //Write databank info
                            if (valueOptions != null)
                            {
                                string setStr = valueOptions.FirstOrDefault(p => p.Contains(this._regressionName));

                                if (setStr != null)
                                {
                                    this._viewModel.ExpandDataPathAndSet(valuePath, "value", setStr);
                                }
                            }
                        }
                        else
                        {
                            string setStr = valueOptions.FirstOrDefault(p => p.Contains(this._regressionName));

                            if (setStr != null)
                            {
                                this._viewModel.ExpandDataPathAndSet(valuePath, "value", setStr);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the databank option for each slot of an electrolyte pair. Odd slots reverse the
        /// pair. A slot whose row FindOldValue found reuses that row. Otherwise a new row is placed
        /// at the CID1A count and its CID columns are written from the component names split by
        /// GetElectrolytePairCID. The exact "R-" option is preferred over any option containing the
        /// regression name. Exceptions are ignored.
        /// </summary>
        private void SetElectrolytePair(RegressionDataPackage package)
        {
            try
            {
                foreach (int valueIndex in package.ValueIndexs)
                {
                    // Refreshes the cache for each slot, so a row written for the previous slot is
                    // counted in the CID1A child count.
                    this._viewModel.ResolvedCxsProvider.UpdateDataCache();

                    string comI = package.ComponentName_I; // need to make case
                    string comJ = package.ComponentName_J; // need to make case
                    if (valueIndex % 2 == 1)
                    {
                        comI = package.ComponentName_J;
                        comJ = package.ComponentName_I;
                    }

                    string cidA = null;
                    string cidB = null;
                    string cidA1 = null;
                    string cidB1 = null;

                    int existRowIndex = 0;
                    string epPath = string.Format("Top.appModelV8.Properties.Parameters.Electrolyte Pair.{0}.Input", package.ParameterFullName);

                    this.GetElectrolytePairCID(comI, out cidA, out cidB);
                    this.GetElectrolytePairCID(comJ, out cidA1, out cidB1);

                    if (package.ExistValueToRowIndexDic.ContainsKey(valueIndex))
                    {
                        existRowIndex = package.ExistValueToRowIndexDic[valueIndex];
                    }
                    else
                    {
                        string epWMORTS1aPath = string.Format("{0}.CID1A.{1}", epPath, package.ParameterName);
                        Int32? maxCount = this._viewModel.ExpandDataPathAndGet(epWMORTS1aPath, "child_count").ValueToInt32();
                        // Without a count, the new row goes to index 0.
                        existRowIndex = maxCount.HasValue ? maxCount.Value : 0;

                        if (cidA != null)
                        {
                            string valueIndexPath1 = string.Format("{0}.CID1A.{1}.#{2}", epPath, package.ParameterName, existRowIndex);
                            this._viewModel.ExpandDataPathAndSet(valueIndexPath1, "value", cidA);
                        }

                        if (cidB != null)
                        {
                            string valueIndexPath2 = string.Format("{0}.CID1B.{1}.#{2}", epPath, package.ParameterName, existRowIndex);
                            this._viewModel.ExpandDataPathAndSet(valueIndexPath2, "value", cidB);
                        }

                        if (cidA1 != null)
                        {
                            string valueIndexPath3 = string.Format("{0}.CID2A.{1}.#{2}", epPath, package.ParameterName, existRowIndex);
                            this._viewModel.ExpandDataPathAndSet(valueIndexPath3, "value", cidA1);
                        }

                        if (cidB1 != null)
                        {
                            string valueIndexPath4 = string.Format("{0}.CID2B.{1}.#{2}", epPath, package.ParameterName, existRowIndex);
                            this._viewModel.ExpandDataPathAndSet(valueIndexPath4, "value", cidB1);
                        }
                    }

                    string valuePath = string.Format("{0}.VALUE.{1}.#{2}", epPath, package.ParameterName, existRowIndex);
                    Collection<string> options = this._viewModel.ExpandDataPathAndGet(valuePath, "option_list").ValueToStringCollection();
                    if (options != null)
                    {
                        // An option whose second word is exactly "R-" plus the regression name
                        // wins over one that merely contains the name.
                        string setString = this.GetExistRegressionItem(options, this._regressionName);
                        if (setString == null)
                        {
                            setString = options.FirstOrDefault(p => p.Contains(this._regressionName));
                        }

                        if (setString != null)
                        {
                            this._viewModel.ExpandDataPathAndSet(valuePath, "value", setString);
                        }
                    }

                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Is there a regression with the same name, and the highest priority for the same DBBANK
        /// </summary>
        /// <param name="options"></param>
        /// <param name="regressionName"></param>
        /// <returns></returns>
        private string GetExistRegressionItem(IEnumerable<string> options, string regressionName)
        {
            // Returns null for a null or empty list. Otherwise it returns the first option whose
            // second space-separated word equals "R-" plus the regression name; for example, "X
            // R-REG1 extra" matches regression "REG1", while "R-REG1" alone has only one word and
            // does not.
            if (options == null || options.Count() == 0)
            {
                return null;
            }

            foreach (string option in options)
            {
                string[] resultStrings = option.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (resultStrings.Length >= 2 && resultStrings[1].Trim() == string.Format("{0}{1}", "R-", regressionName))
                {
                    return option;
                }
            }

            return null;
        }

        /// <summary>
        /// Splits a component name into two ids. "(A, B)" gives "A" and "B", "(A)" gives "A" and
        /// null, and a name not starting with '(' is returned whole as the first id with null as
        /// the second.
        /// </summary>
        private void GetElectrolytePairCID(string componentName, out string cidA, out string cidB)
        {
            if (componentName.StartsWith("("))
            {
                //2278--s means (OZONE+ , HSO3-)
                string[] names = componentName.Replace('(', ' ').Replace(')', ' ').Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // The parentheses become spaces and the text is split on commas, dropping empty
                // parts, so each id is trimmed from its part.
                if (names.Count() > 1)
                {
                    cidA = names[0].Trim();
                    cidB = names[1].Trim();
                }
                else
                {
                    cidA = names[0].Trim();
                    cidB = null;
                }
            }
            else
            {
                cidA = componentName;
                cidB = null;
            }


        }

        #endregion OK

        #region Cancel

        /// <summary>
        /// Cancel closes without writing any values or publishing the refresh event.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public bool OverwriteUser
        {
            get;
            private set;
        }

        #endregion Cancel

        #region Data classes

        /// <summary>
        /// One parameter and component pair collected from the regression output. It keeps twelve
        /// value slots plus the form location, the flags that decide how slots map to elements, and
        /// the state found while reading old values.
        /// </summary>
        private class RegressionDataPackage
        {
            /// <summary>
            /// Maps a slot to the electrolyte pair row where FindOldValue found its old value.
            /// SetElectrolytePair reuses that row instead of adding one.
            /// </summary>
            public Dictionary<int, int> ExistValueToRowIndexDic;
            /// <summary>
            /// Group number to the 1-based LABEL positions in that group. It is filled only for the
            /// hybrid layout.
            /// </summary>
            public Dictionary<int, List<int>> BinaryElementIndexToValueIndex;
            /// <summary>
            /// New values by slot. A null slot has no estimate and is written as null.
            /// </summary>
            public double?[] NewResultValues;
            /// <summary>
            /// Counts stored estimates. It grows together with ValueIndexs, and GetOldValue's pure
            /// branch loops over it.
            /// </summary>
            public int valueCount;

            public RegressionDataPackage()
            {
                // Twelve slots match the twelve value columns VAL1 to VAL12 and the LABEL1 to
                // LABEL12 headers read elsewhere.
                NewResultValues = new double?[12];
                OldResultValues = new List<string>();
                ValueIndexs = new List<int>();
                ExistValueToRowIndexDic = new Dictionary<int, int>();
                BinaryElementIndexToValueIndex = new Dictionary<int, List<int>>();
                valueCount = 0;
            }

            /// <summary>
            /// None until SetParameterTypeForDataPackage, TryToAddNewForm or the old-value readers
            /// set a type.
            /// </summary>
            public ParameterType ParameterType { get; set; } = ParameterType.None;

            public string OldValueUnit { get; set; } = string.Empty;

            /// <summary>
            /// The parameter name, mapped for special names and cut to six characters. Form names
            /// are built from it plus "-1".
            /// </summary>
            public string ParameterID { get; set; }

            public string ParameterName { get; set; }

            public string ResultParameterName { get; set; }

            public string ComponentName_I { get; set; }

            public string ComponentName_J { get; set; }

            /// <summary>
            /// Root path of the parameter category the package's form lives in.
            /// </summary>
            public string MainPath { get; set; }

            /// <summary>
            /// Name of the form that owns the parameter, as returned by GetRealFormParameterName or
            /// built by TryToAddNewForm.
            /// </summary>
            public string ParameterFullName { get; set; }

            /// <summary>
            /// Values arrive in both component orders and are packed two slots per element.
            /// </summary>
            public bool isHaveExchange { get; set; }

            /// <summary>
            /// Slots follow the LABEL groups in BinaryElementIndexToValueIndex instead of the fixed
            /// two-per-element layout.
            /// </summary>
            public bool isBinaryHaveHybrid { get; set; }

            /// <summary>
            /// Set when an old-value reader found the pair in the form. Writers then only change
            /// the databank selection instead of adding rows.
            /// </summary>
            public bool ExistRow { get; set; }

            /// <summary>
            /// Row position where the old value was found, recorded by the readers.
            /// </summary>
            public int ExistRowIndex { get; set; }

            /// <summary>
            /// Slot indices in the order the estimates were stored. GetOldValue lays out old values
            /// in this order.
            /// </summary>
            public List<int> ValueIndexs { get; set; }

            public bool IsNewAddParameter { get; set; }

            /// <summary>
            /// Scalar pure form found by GetOldValue for this parameter. TryToAddNewForm and
            /// SetSaclarPureComponents prefer it.
            /// </summary>
            public string ScalarPureFormName { get; set; }

            /// <summary>
            /// UNIFAC group form holding the parameter, or the first such form.
            /// </summary>
            public string ExistFormName { get; set; }

            public List<string> OldResultValues { get; set; }

            /// <summary>
            /// Recomputed on every read, so swapping the component names or changing isHaveExchange
            /// changes the style GetOldValue sees.
            /// </summary>
            public ComDisplayStyle DisplayStyle
            {
                get { return GetStyle(); }
            }

            private ComDisplayStyle GetStyle()
            {
                if (string.IsNullOrEmpty(ComponentName_I) && !string.IsNullOrEmpty(ComponentName_J))
                {
                    return ComDisplayStyle.OnlyComJ;
                }

                if (string.IsNullOrEmpty(ComponentName_J) && !string.IsNullOrEmpty(ComponentName_I))
                {
                    return ComDisplayStyle.OnlyComI;
                }

                if (!string.IsNullOrEmpty(ComponentName_I) && !string.IsNullOrEmpty(ComponentName_J))
                {
                    if (isHaveExchange)
                    {
                        return ComDisplayStyle.BothComIJAndComJI;
                    }

                    return ComDisplayStyle.OnlyComIJOrComJI;
                }

                return ComDisplayStyle.None;
            }
        }

        /// <summary>
        /// One grid row. It reuses the package's name, component and id fields, and adds the case
        /// name, the new value, the element number and the old value and units shown in the grid.
        /// </summary>
        private class DisplayItemInstance : RegressionDataPackage
        {
            public DisplayItemInstance(string caseName, string parameter, string comI, string comJ, double? newValue)
            {
                CaseName = caseName;
                ParameterName = parameter;
                ComponentName_I = comI;
                ComponentName_J = comJ;
                NewValue = newValue;
            }

            public string CaseName { get; set; }

            /// <summary>
            /// The regression's estimate for this row, shown with "g6" in the new-value column.
            /// </summary>
            public double? NewValue { get; set; }

            /// <summary>
            /// Element number from the /n suffix, 1 or more, or 1 when the name has no suffix.
            /// </summary>
            public int ValueIndex { get; set; }

            /// <summary>
            /// The parameter name with any "/n" suffix removed. IsResultMapInput matches it against
            /// input names, while ParameterName keeps the full text shown in the grid.
            /// </summary>
            public string ResolveParameterName { get; set; }

            /// <summary>
            /// Types that the readers set here make the grid show this item's OldValue and
            /// OldTempUnits instead of the shared lists.
            /// </summary>
            public ParameterType ItemParameterType { get; set; } = ParameterType.None;

            /// <summary>
            /// Starts empty and is filled only by the binary and T-dependent pure readers.
            /// </summary>
            public string OldPropUnits { get; set; } = string.Empty;

            /// <summary>
            /// Old value written by the readers. A null value shows as "N/A" for the types listed
            /// in the query handler.
            /// </summary>
            public double? OldValue { get; set; }

            /// <summary>
            /// Temperature-unit text shown in column 6 for the types the readers handle.
            /// </summary>
            public string OldTempUnits { get; set; }
        }

        /// <summary>
        /// One row of the regression's input table, compared with the display rows by
        /// IsResultMapInput.
        /// </summary>
        private class InputInfo
        {
            private int? _elementNumber;

            public string Name { get; set; }

            // an element number that is not set counts as the first element
            public int? ElementNumber
            {
                get
                {
                    if (!_elementNumber.HasValue)
                    {
                        return 1;
                    }

                    return _elementNumber;
                }
                set
                {
                    _elementNumber = value;
                }
            }

            /// <summary>
            /// Empty by default, but IsResultAvailable replaces both components with the values
            /// read from CIDI and CIDJ.
            /// </summary>
            public string ComponentI { get; set; } = string.Empty;

            public string ComponentJ { get; set; } = string.Empty;
        }

        /// <summary>
        /// One non-empty LABEL header: its 1-based position among LABEL1 to LABEL12 and its text.
        /// </summary>
        private class LabelPackage
        {
            /// <summary>
            /// The 1-based LABEL position, kept even when earlier labels were empty.
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// Header text. Its "ij" and "ji" parts are stripped when labels are paired into
            /// groups.
            /// </summary>
            public string ColumnHeader { get; set; }
        }

        #endregion Data classes
    }
}
