/*
 * Supplies the main window's property-analysis and molecular-editor commands as ICommand
 * properties that are created on first access and then cached. Each analysis command pairs an
 * execute handler with a can-execute check. That check needs an active document, a required set of
 * bits in the mask returned by MmgSor.MMSBcancan, and a true result from IsADAorPCES, which reads
 * the run class from the view model. Most analysis commands forward their parameter to
 * ExecuteShowAnalysisFormCommand, while the azeotrope and conceptual ternary commands check a
 * split license and call the application directly. The stream-analysis submenu built by
 * SteamAnalysisChoose takes its enabled state from IsEnabledStreamAnalysis, which
 * UpdateIsEnabledStreamAnalysis sets from the current selection.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Threading;

namespace ValvoTec
{
    public partial class ValvoTecWindow : CommonShellWindow
    {
        #region ShowMolecularEditorCommand

        /// <summary>
        /// Show Molecular Editor Command
        /// </summary>
        public ICommand ShowMolecularEditorCommand
        {
            get
            {
                // Creating the command on first read and caching it means every binding and the
                // lock in CanExecuteShowMolecularEditorCommand see the same instance.
                if (this._showMolecularEditorCommand == null)
                {
                    // The Ctrl+M key gesture is handed to the command along with the execute and
                    // can-execute handlers.
                    this._showMolecularEditorCommand = new ApwnCommand(this.ExecuteShowMolecularEditorCommand, this.CanExecuteShowMolecularEditorCommand, this, new KeyGesture(Key.M, ModifierKeys.Control));
                }
                return this._showMolecularEditorCommand;
            }
        }

        /// <summary>
        ///	Opens the molecular editor
        /// </summary>
        private void ExecuteShowMolecularEditorCommand()
        {
            // The presenter is resolved again on every execution rather than cached, so it picks
            // up whatever the container holds at that moment.
            UnityContainer.TryResolve<IMolecularEditorPresenter>().SimplyOpenMolecularEditor();
        }

        /// <summary>
        /// Validate if the methods within the current object are available to be executed.
        /// </summary>
        /// <returns>True when the command can be executed; false otherwise.</returns>
        private bool CanExecuteShowMolecularEditorCommand()
        {
            // Resolving here on each can-execute query is what detects a missing molecular drawing
            // component, which is signalled by a null result.
            var molecularEditorPresenter = UnityContainer.TryResolve<IMolecularEditorPresenter>();
            if (molecularEditorPresenter == null)
            {
                // The command object itself serves as the lock, so the check and set of the shown
                // flag happen as one step for callers that lock on the same instance.
                lock (ShowMolecularEditorCommand)
                {
                    // The flag is set before the message box opens, so any later evaluation,
                    // including one that runs while the box is still open, skips the message and
                    // the failure is reported only once per window.
                    if (_hasShownFailedLoadMolecularDialog == false)
                    {
                        _hasShownFailedLoadMolecularDialog = true;

                        MMMessageBox.Show(this, ApwnResources.MainWindow_FailedLoading_MolecularDrawing, ApwnResources.LanroVex,
                            MMMessageBoxButton.Ok, MMMessageBoxImage.None);
                    }
                }
            }

            // All three conditions must hold: a resolved presenter, an application that is an
            // IApwnApplication, and an active document. Otherwise the command is disabled.
            if (molecularEditorPresenter != null
                && Application is IApwnApplication apwnApplication
                && apwnApplication.ActiveDocument != null)
            {
                // When the product code is 2, the editor is enabled whatever mode the document is
                // in. For any other code it is enabled only in input mode.
                if (MMVersionHelper.MVGetProductCodeM() == 2)
                {
                    return true;
                }

                return apwnApplication.ActiveDocument.ActiveMode == ProblemModes.Input;
            }

            return false;
        }

        #endregion ShowMolecularEditorCommand

        #region AnalysisAzeotropeCommand

        /// <summary>
        /// Analysis Azeotrope Command
        /// </summary>
        public ICommand AnalysisAzeotropeCommand
        {
            get
            {
                if (_analysisAzeotropeCommand == null)
                {
                    // The command wraps ExecuteAnalysisAzeotropeCommand and
                    // CanExecuteAnalysisAzeotropeCommand, and the command parameter reaches both
                    // as args.
                    _analysisAzeotropeCommand = new DelegateCommand<object>(ExecuteAnalysisAzeotropeCommand, CanExecuteAnalysisAzeotropeCommand);
                }

                return _analysisAzeotropeCommand;
            }
        }

        /// <summary>
        /// Execute Analysis Azeotrope On Click
        /// </summary>
        private void ExecuteAnalysisAzeotropeCommand(object args)
        {
            DialogCommonHelper helper = new DialogCommonHelper();
            // Without the split license no search runs, and the user sees a warning titled with
            // the application name.
            if (helper.CheckSplitLicense())
            {
                // The application object, not the document, carries the azeotrope search. The cast
                // result is used without a null check.
                var activeDocument = _activeDocument.Application as ApwnApplication;
                activeDocument.SplitAzeotropeSearch();
            }
            else
            {
                MMMessageBox.Show(this, ApwnResources.NoAzeotropeSearchLicense, SystemEnvironment.ApplicationName,
                MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Can Execute Analysis Azeotrope Command
        /// </summary>
        private bool CanExecuteAnalysisAzeotropeCommand(object args)
        {
            // With no active document the command is disabled before MMSBcancan is queried.
            if (_activeDocument == null)
            {
                return false;
            }

            var val = MmgSor.MMSBcancan(null, 0, -1, 1);                             //Get what can be defined in problem section

            // IsADAorPCES returns false for the ADA and PCES run classes, so those classes disable
            // the command.
            var isADAorPCESType = IsADAorPCES(args);
            // Passing requires the lowest three bits of val to be set, plus a normal run. Example:
            // val = 13 gives 13 & 7 = 5, not 7, so the command is disabled, while val = 15 gives 7
            // and passes.
            if (((val & 7) == 7) && isADAorPCESType && _activeDocument.IsNormalRun)
            {
                return true;
            }

            return false;
        }

        #endregion AnalysisAzeotropeCommand

        #region PureAnalysisCommand

        /// <summary>
        /// Pure Analysis
        /// </summary>
        public ICommand PureAnalysisCommand
        {
            get
            {
                if (_pureAnalysisCommand == null)
                {
                    // Like the other analysis commands, this one is built from a
                    // DelegateCommand<object> so that a menu or button parameter reaches both
                    // handlers.
                    _pureAnalysisCommand = new DelegateCommand<object>(ExecutePureAnalysisCommand, CanExecutePureAnalysisCommand);
                }

                return _pureAnalysisCommand;
            }
        }

        /// <summary>
        /// Execute Show Pure Analysis
        /// </summary>
        private void ExecutePureAnalysisCommand(object args)
        {
            // The pure, binary, mixture, solubility and ternary map commands all run the same
            // handler that ShowAnalysisFormCommand wraps, passing their parameter unchanged.
            ExecuteShowAnalysisFormCommand(args);
        }

        /// <summary>
        /// Can Execute Analysis PureAnalysis Command
        /// </summary>
        private bool CanExecutePureAnalysisCommand(object args)
        {
            if (_activeDocument == null)
            {
                return false;
            }

            var val = MmgSor.MMSBcancan(null, 0, -1, 1);                             //Get what can be defined in problem section
            var isADAorPCESType = IsADAorPCES(args);

            // Pure analysis asks for fewer bits than the other commands, only the lowest two.
            // Example: val = 3 passes, while val = 5 gives 5 & 3 = 1 and fails.
            if (((val & 3) == 3) && isADAorPCESType)
            {
                return true;
            }

            return false;
        }

        #endregion PureAnalysisCommand

        #region BinaryAnalysisCommand

        /// <summary>
        /// Binary Analysis
        /// </summary>
        public ICommand BinaryAnalysisCommand
        {
            get
            {
                if (_binaryAnalysisCommand == null)
                {
                    _binaryAnalysisCommand = new DelegateCommand<object>(ExecuteBinaryAnalysisCommand, CanExecuteBinaryAnalysisCommand);
                }

                return _binaryAnalysisCommand;
            }
        }

        /// <summary>
        /// Execute ShowAnalysisForm()
        /// </summary>
        private void ExecuteBinaryAnalysisCommand(object args)
        {
            ExecuteShowAnalysisFormCommand(args);
        }

        /// <summary>
        /// Can Execute Analysis BinaryAnalysis Command
        /// </summary>
        private bool CanExecuteBinaryAnalysisCommand(object args)
        {
            if (_activeDocument == null)
            {
                return false;
            }

            var val = MmgSor.MMSBcancan(null, 0, -1, 1);                             //Get what can be defined in problem section
            var isADAorPCESType = IsADAorPCES(args);

            // Binary analysis uses the same three-bit mask as the azeotrope check but does not
            // require a normal run.
            if (((val & 7) == 7) && isADAorPCESType)
            {
                return true;
            }

            return false;
        }

        #endregion BinaryAnalysisCommand

        #region MixtureAnalysisCommand

        /// <summary>
        /// Mixture Analysis
        /// </summary>
        public ICommand MixtureAnalysisCommand
        {
            get
            {
                if (_mixtureAnalysisCommand == null)
                {
                    _mixtureAnalysisCommand = new DelegateCommand<object>(ExecuteMixtureAnalysisCommand, CanExecuteMixtureAnalysisCommand);
                }

                return _mixtureAnalysisCommand;
            }
        }

        /// <summary>
        /// Execute ShowAnalysisForm()
        /// </summary>
        private void ExecuteMixtureAnalysisCommand(object args)
        {
            ExecuteShowAnalysisFormCommand(args);
        }

        /// <summary>
        /// Can Execute Analysis MixtureAnalysis Command
        /// </summary>
        private bool CanExecuteMixtureAnalysisCommand(object args)
        {
            if (_activeDocument == null)
            {
                return false;
            }

            var val = MmgSor.MMSBcancan(null, 0, -1, 1);                             //Get what can be defined in problem section
            var isADAorPCESType = IsADAorPCES(args);

            // The mixture gate matches the binary one: the three lowest bits and a run class other
            // than ADA or PCES.
            if (((val & 7) == 7) && isADAorPCESType)
            {
                return true;
            }

            return false;
        }

        #endregion MixtureAnalysisCommand

        #region SolubilityAnalysisCommand

        /// <summary>
        /// Solubility Analysis
        /// </summary>
        public ICommand SolubilityAnalysisCommand
        {
            get
            {
                if (_solubilityAnalysisCommand == null)
                {
                    _solubilityAnalysisCommand = new DelegateCommand<object>(ExecuteSolubilityAnalysisCommand, CanExecuteSolubilityAnalysisCommand);
                }

                return _solubilityAnalysisCommand;
            }
        }

        /// <summary>
        /// Execute ShowAnalysisForm()
        /// </summary>
        private void ExecuteSolubilityAnalysisCommand(object args)
        {
            ExecuteShowAnalysisFormCommand(args);
        }

        /// <summary>
        /// Can Execute Analysis SolubilityAnalysis Command
        /// </summary>
        private bool CanExecuteSolubilityAnalysisCommand(object args)
        {
            if (_activeDocument == null)
            {
                return false;
            }

            var val = MmgSor.MMSBcancan(null, 0, -1, 1);                             //Get what can be defined in problem section
            var isADAorPCESType = IsADAorPCES(args);

            // The solubility gate is identical to the binary and mixture gates. Changing one mask
            // does not change the others.
            if (((val & 7) == 7) && isADAorPCESType)
            {
                return true;
            }

            return false;
        }

        #endregion SolubilityAnalysisCommand

        #region TenaryMapsCommand

        /// <summary>
        /// TenaryMaps
        /// </summary>
        public ICommand TenaryMapsCommand
        {
            get
            {
                if (_tenaryMapsCommand == null)
                {
                    _tenaryMapsCommand = new DelegateCommand<object>(ExecuteTenaryMapsCommand, CanExecuteTenaryMapsCommand);
                }

                return _tenaryMapsCommand;
            }
        }

        /// <summary>
        /// Execute ShowAnalysisForm()
        /// </summary>
        private void ExecuteTenaryMapsCommand(object args)
        {
            ExecuteShowAnalysisFormCommand(args);
        }

        /// <summary>
        /// Can Execute TenaryMaps Command
        /// </summary>
        private bool CanExecuteTenaryMapsCommand(object args)
        {
            if (_activeDocument == null)
            {
                return false;
            }

            var val = MmgSor.MMSBcancan(null, 0, -1, 1);                             //Get what can be defined in problem section
            var isADAorPCESType = IsADAorPCES(args);

            // Ternary maps require all four lowest bits. Example: val = 7 gives 7 & 15 = 7, not
            // 15, so the command stays disabled until the fourth bit is also set.
            if (((val & 15) == 15) && isADAorPCESType)
            {
                return true;
            }

            return false;
        }

        #endregion TenaryMapsCommand

        #region ConceptTenaryCommand

        /// <summary>
        /// ConceptTenary
        /// </summary>
        public ICommand ConceptTenaryCommand
        {
            get
            {
                if (_conceptTenaryCommand == null)
                {
                    _conceptTenaryCommand = new DelegateCommand<object>(ExecuteConceptTenaryCommand, CanExecuteConceptTenaryCommand);
                }

                return _conceptTenaryCommand;
            }
        }

        /// <summary>
        /// Execute Concept Tenary
        /// </summary>
        private void ExecuteConceptTenaryCommand(object args)
        {
            DialogCommonHelper helper = new DialogCommonHelper();
            // This uses the same split-license check as the azeotrope search, but failure shows
            // the distillation synthesis license warning instead.
            if (helper.CheckSplitLicense())
            {
                var activeDocument = _activeDocument.Application as ApwnApplication;
                activeDocument.SplitTenaryMap();
            }
            else
            {
                MMMessageBox.Show(this, ApwnResources.NoDistillationSynthesisLicense, SystemEnvironment.ApplicationName,
                MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Can Execute ConceptTenary Command
        /// </summary>
        private bool CanExecuteConceptTenaryCommand(object args)
        {
            if (_activeDocument == null)
            {
                return false;
            }

            var val = MmgSor.MMSBcancan(null, 0, -1, 1);                             //Get what can be defined in problem section
            var isADAorPCESType = IsADAorPCES(args);

            // The conceptual ternary command needs the four-bit mask and a normal run, the
            // strictest combination in this file.
            if (((val & 15) == 15) && isADAorPCESType && _activeDocument.IsNormalRun)
            {
                return true;
            }

            return false;
        }

        #endregion ConceptTenaryCommand

        /// <summary>
        /// Is ADA Or PCES Type
        /// </summary>
        private bool IsADAorPCES(object args)
        {
            // Starting at true means that when the run class can't be read, or the lookup throws,
            // the analysis commands are still allowed through this check.
            bool isADAorPCESType = true;
            try
            {
                // This is the plain Resolve rather than TryResolve, so a failed resolution throws
                // and lands in the empty catch, which leaves the result true.
                CxvViewModel viewModel = UnityContainer.Resolve<MMViewModel>();
                // The run class is read from a fixed data path in the view model and converted to
                // a string before it is compared.
                var objectvalue = CxsConverter.ValueToString(viewModel.ExpandDataPathAndGet("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value"));
                if (objectvalue != null)
                {
                    // The comparison ignores case. Example: "pces" compares equal to "PCES", so
                    // the method returns false, while "EQN" leaves it true.
                    if (string.Compare(objectvalue.ToString(), "ADA", true) == 0 || string.Compare(objectvalue.ToString(), "PCES", true) == 0)
                    {
                        isADAorPCESType = false;
                    }
                }
            }
            catch (Exception)
            {
            }

            return isADAorPCESType;
        }

        #region SteamAnalysisChooseCommand

        /// <summary>
        /// Steam Analysis Chosee
        /// </summary>
        public ICommand SteamAnalysisChooseCommand
        {
            get
            {
                if (_steamAnalysisChooseCommand == null)
                {
                    // No can-execute handler is given here, so whether the submenu items are
                    // enabled depends only on the IsEnabled values set in SteamAnalysisChoose.
                    _steamAnalysisChooseCommand = new DelegateCommand<object>(ExecuteSteamAnalysisChooseCommand);
                }

                return _steamAnalysisChooseCommand;
            }
        }

        /// <summary>
        /// Execute Steam Analysis Chosee
        /// </summary>
        private void ExecuteSteamAnalysisChooseCommand(object arg)
        {
            // The menu item's string parameter, such as "Stm_Bubble", is passed unchanged to
            // ShowAnalysisFormCommand.
            ShowAnalysisFormCommand.Execute(arg);
        }

        /// <summary>
        /// Steam Choose Analysis
        /// </summary>
        private void SteamAnalysisChoose(MenuItem parentItem)
        {
            bool isEnabled = true;
            // The parent menu's enabled state is a snapshot of IsEnabledStreamAnalysis at the
            // moment the menu is built.
            isEnabled = IsEnabledStreamAnalysis;
            parentItem.IsEnabled = isEnabled;

            // Ten entries are built, each with its own string parameter and all sharing
            // SteamAnalysisChooseCommand, with this window as the command target.
            var subitems = new object[]{
                new MenuItem(){Header = ApwnResources.ValvoTecAnalysisMixture, Command = SteamAnalysisChooseCommand, CommandParameter = "MiAnalysis", CommandTarget = this},
                new MenuItem(){Header = ApwnResources.ValvoTecAnalysisBubbleDew, Command = SteamAnalysisChooseCommand, CommandParameter = "Stm_Bubble", CommandTarget = this},
                new MenuItem(){Header = ApwnResources.ValvoTecAnalysisPVCurve, Command = SteamAnalysisChooseCommand, CommandParameter = "Stm_Pvcur", CommandTarget = this},
                new MenuItem(){Header = ApwnResources.ValvoTecAnalysisTVCurve, Command = SteamAnalysisChooseCommand, CommandParameter = "Stm_Tvcur", CommandTarget = this},
                new MenuItem(){Header = ApwnResources.ValvoTecAnalysisPTEnvelope, Command = SteamAnalysisChooseCommand, CommandParameter = "PTEnvelope", CommandTarget = this},
                new MenuItem(){Header = ApwnResources.ValvoTecAnalysisPoint, Command = SteamAnalysisChooseCommand, CommandParameter = "Stm_Point", CommandTarget = this},
                new MenuItem(){Header = ApwnResources.ValvoTecAnalysisCompFlow, Command = SteamAnalysisChooseCommand, CommandParameter = "Stm_Compfl", CommandTarget = this},
                new MenuItem(){Header = ApwnResources.ValvoTecAnalysisComposition, Command = SteamAnalysisChooseCommand, CommandParameter = "Stm_Compsi", CommandTarget = this},
                new MenuItem(){Header = ApwnResources.ValvoTecAnalysisPetroleum, Command = SteamAnalysisChooseCommand, CommandParameter = "Stm_Petrol", CommandTarget = this},
                new MenuItem(){Header = ApwnResources.ValvoTecAnalysisDistill, Command = SteamAnalysisChooseCommand, CommandParameter = "Stm_Discur", CommandTarget = this},
            };

            // Each child copies the parent's enabled state, so the whole submenu is enabled or
            // disabled together. Items are appended to whatever parentItem.Items already holds.
            foreach (var subitem in subitems)
            {
                (subitem as MenuItem).IsEnabled = parentItem.IsEnabled;
                parentItem.Items.Add(subitem);
            }
        }

        #endregion SteamAnalysisChooseCommand

        /// <summary>
        ///	Enables or Disables Stream analysis menu items.
        /// </summary>
        public bool IsEnabledStreamAnalysis
        {
            // The value is kept in a dependency property so that bindings on the window can react
            // when UpdateIsEnabledStreamAnalysis changes it.
            get { return (bool)GetValue(IsEnabledStreamAnalysisProperty); }
            set { SetValue(IsEnabledStreamAnalysisProperty, value); }
        }

        /// <summary>
        /// Checks wether the selected stream object can be analyzed
        /// </summary>
        private void UpdateIsEnabledStreamAnalysis()
        {
            // Only a selection with ObjectType 2 and a non-empty name is queried. A null
            // selection, another type or an empty name disables stream analysis.
            if (CurrentSelection != null && CurrentSelection.ObjectType == 2 && !string.IsNullOrEmpty(CurrentSelection.ObjectName))
            {
                // Unlike the problem-level checks, this query passes the selected object's name
                // and a different third argument.
                var val = MmgSor.MMSBcancan(CurrentSelection.ObjectName, 0, 5, 1);
                // Only the bit with value 16 matters here. Example: val = 48 gives 48 & 16 = 16,
                // so analysis is enabled, while val = 15 gives 0 and it is disabled.
                if ((val & 16) != 0)
                {
                    IsEnabledStreamAnalysis = true;
                }
                else
                {
                    IsEnabledStreamAnalysis = false;
                }
            }
            else
            {
                IsEnabledStreamAnalysis = false;
            }
        }

        #region ShowAnalysisFormCommand

        /// <summary>
        /// Show Analysis Form Command
        /// </summary>
        public ICommand ShowAnalysisFormCommand
        {
            get
            {
                if (_showAnalysisFormCommand == null)
                {
                    // The same execute handler that the individual analysis commands forward to is
                    // wrapped here together with its own can-execute check.
                    _showAnalysisFormCommand = new DelegateCommand<object>(ExecuteShowAnalysisFormCommand, CanExecuteShowAnalysisFormCommand);
                }

                return _showAnalysisFormCommand;
            }
        }

        #endregion ShowAnalysisFormCommand
    }
}
