#define TRACE

using Belnelia.EnergyAnalysis.ClassLibrary;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMForms.CustomForms;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using Infragistics.Windows.Editors;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using ValvoTec;
using ValvoTec.Infrastructure;
using BelneLia.LanroVex.Localization;
using Belnelia.ExchangerDesign.Infrastructure;
using BelneLia.EquipmentAnalysis.PSVModelLibrary;
using BelneLia.EquipmentAnalysis.UserInterface;
using BelneLia.Engineering.FlowsheetOverlay;
using BelneLia.ColumnAnalysis.UserInterfaces;
using BelneLia.Engineering.GridControls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using BelneLia.LanroVex.MMForms.GridForms;
using BelneLia.LanroVex.MMForms.SummaryGrid;
using BelneLia.LanroVex.Aosapfs;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// ApwnFlowsheetControl
    /// </summary>
    public partial class ApwnFlowsheetControl : ApwnDocumentControl
    {
        #region Methods - Private

        /// <summary>
        /// Get initial display options: the line type, line weight, fill and line colour of the
        /// flowsheet control, and the display items as the case stores them
        /// </summary>
        private void GetInitialDisplayOptions()
        {
            if (pfs != null)
            {
                m_iLineType = (int)pfs.GetLineType();
                m_iLineWeight = (int)pfs.GetLineWeight();
                m_iColorFill = (int)pfs.GetFillColors();
                m_iLineColor = (int)pfs.GetLineColor();

                MTLine.Tag = m_iLineType;
                MTWeight.Tag = m_iLineWeight;
                MTFill.Tag = m_iColorFill;
            }

            // Each display option is stored as an int in the case; exactly 1 checks the box and
            // any other value clears it. The matching Execute methods write back 1 or 0.
            if (((int)(this.Document.Case.BatchGet("Top.appModelV8.Settings.displaycalcs", "value")) == 1)) this.DisplayCalculators.IsChecked = true;
            else this.DisplayCalculators.IsChecked = false;

            if (((int)(this.Document.Case.BatchGet("Top.appModelV8.Settings.displaytransfers", "value")) == 1)) this.DisplayTransfers.IsChecked = true;
            else this.DisplayTransfers.IsChecked = false;

            if (((int)(this.Document.Case.BatchGet("Top.appModelV8.Settings.displaymeas", "value")) == 1)) this.DisplayMeasures.IsChecked = true;
            else this.DisplayMeasures.IsChecked = false;

            if (((int)(this.Document.Case.BatchGet("Top.appModelV8.Settings.displaydesignspecs", "value")) == 1)) this.DisplayDesignSpecs.IsChecked = true;
            else this.DisplayDesignSpecs.IsChecked = false;

            if (((int)(this.Document.Case.BatchGet("Top.appModelV8.Settings.displaycalccons", "value")) == 1)) this.DisplayCalcConnections.IsChecked = true;
            else this.DisplayCalcConnections.IsChecked = false;

            if (((int)(this.Document.Case.BatchGet("Top.appModelV8.Settings.displaymeascons", "value")) == 1)) this.DisplayMeasureConnections.IsChecked = true;
            else this.DisplayMeasureConnections.IsChecked = false;

            if (((int)(this.Document.Case.BatchGet("Top.appModelV8.Settings.displayothercons", "value")) == 1)) this.DisplayOtherConnections.IsChecked = true;
            else this.DisplayOtherConnections.IsChecked = false;
        }

        /// <summary>
        /// Execute Set Object ID Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected virtual void ExecutePFSSetObjectIDCommand(object parameter)
        {
            // The view toggles are handled by the Pfs through its own menu ids, so nothing is
            // written to the case here.
            if (this.pfs != null) this.pfs.InvokeMenuItem(ID_VIEW_ID);
        }

        /// <summary>
        /// Execute Set Global Data Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected virtual void ExecutePFSSetGlobalDataCommand(object parameter)
        {
            if (this.pfs != null) this.pfs.InvokeMenuItem(ID_VIEW_GLOBALDATA);
        }

        /// <summary>
        /// Execute Set Annotation Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected virtual void ExecutePFSSetAnnotationCommand(object parameter)
        {
            if (this.pfs != null) this.pfs.InvokeMenuItem(ID_VIEW_ANNOTATION);
        }

        /// <summary>
        /// Execute Display Calculators
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePfsDisplayCalculatorsCommand(object parameter)
        {
            // Reads IsChecked after the click has already toggled it, so the case gets the new
            // state.
            this.Document.Case.BatchSet("Top.appModelV8.Settings.displaycalcs", "value", this.DisplayCalculators.IsChecked ? 1 : 0);
        }

        /// <summary>
        /// Execute Display Transfers
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePfsDisplayTransfersCommand(object parameter)
        {
            this.Document.Case.BatchSet("Top.appModelV8.Settings.displaytransfers", "value", this.DisplayTransfers.IsChecked ? 1 : 0);
        }

        /// <summary>
        /// Execute Display Measures
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePfsDisplayMeasuresCommand(object parameter)
        {
            this.Document.Case.BatchSet("Top.appModelV8.Settings.displaymeas", "value", this.DisplayMeasures.IsChecked ? 1 : 0);
        }

        /// <summary>
        /// Execute Display DesignSpecs
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePfsDisplayDesignSpecsCommand(object parameter)
        {
            this.Document.Case.BatchSet("Top.appModelV8.Settings.displaydesignspecs", "value", this.DisplayDesignSpecs.IsChecked ? 1 : 0);
        }

        /// <summary>
        /// Execute Display CalcConnections
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePfsDisplayCalcConnectionsCommand(object parameter)
        {
            this.Document.Case.BatchSet("Top.appModelV8.Settings.displaycalccons", "value", this.DisplayCalcConnections.IsChecked ? 1 : 0);
        }

        /// <summary>
        /// Execute Display MeasureConnections
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePfsDisplayMeasureConnectionsCommand(object parameter)
        {
            this.Document.Case.BatchSet("Top.appModelV8.Settings.displaymeascons", "value", this.DisplayMeasureConnections.IsChecked ? 1 : 0);
        }

        /// <summary>
        /// Execute Display OtherConnections
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePfsDisplayOtherConnectionsCommand(object parameter)
        {
            this.Document.Case.BatchSet("Top.appModelV8.Settings.displayothercons", "value", this.DisplayOtherConnections.IsChecked ? 1 : 0);
        }

        /// <summary>
        /// Execute Display OLE Objects
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePfsDisplayOLEObjectsCommand(object parameter)
        {
            if (this.pfs != null) this.pfs.InvokeMenuItem(ID_VIEW_OLE);
        }

        /// <summary>
        /// OBJECT_IDs the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ObjectID_Click(object sender, RoutedEventArgs e)
        {
            ExecutePFSSetObjectIDCommand(null);
        }

        /// <summary>
        /// GLOBAL_DATA the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void GlobalData_Click(object sender, RoutedEventArgs e)
        {
            ExecutePFSSetGlobalDataCommand(null);
        }

        /// <summary>
        /// ANNOTATION the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Annotation_Click(object sender, RoutedEventArgs e)
        {
            ExecutePFSSetAnnotationCommand(null);
        }

        /// <summary>
        /// OLE_OBJECTS the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OLEObjects_Click(object sender, RoutedEventArgs e)
        {
            ExecutePfsDisplayOLEObjectsCommand(null);
        }

        /// <summary>
        /// Display Calculators the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DisplayCalculators_Click(object sender, RoutedEventArgs e)
        {
            ExecutePfsDisplayCalculatorsCommand(null);
        }

        /// <summary>
        /// Display Design specs the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DisplayDesignSpecs_Click(object sender, RoutedEventArgs e)
        {
            ExecutePfsDisplayDesignSpecsCommand(null);
        }

        /// <summary>
        /// Display Transfers the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DisplayTransfers_Click(object sender, RoutedEventArgs e)
        {
            ExecutePfsDisplayTransfersCommand(null);
        }

        /// <summary>
        /// Display Measures the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DisplayMeasures_Click(object sender, RoutedEventArgs e)
        {
            ExecutePfsDisplayMeasuresCommand(null);
        }

        /// <summary>
        /// Display Calc Connections the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DisplayCalcConnections_Click(object sender, RoutedEventArgs e)
        {
            ExecutePfsDisplayCalcConnectionsCommand(null);
        }

        /// <summary>
        /// Display Meas Connections the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DisplayMeasureConnections_Click(object sender, RoutedEventArgs e)
        {
            ExecutePfsDisplayMeasureConnectionsCommand(null);
        }

        /// <summary>
        /// Display Other Connections the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DisplayOtherConnections_Click(object sender, RoutedEventArgs e)
        {
            ExecutePfsDisplayOtherConnectionsCommand(null);
        }

        #endregion

        /// <summary>
        /// Gets or sets Pressure
        /// </summary>
        public bool Pressure
        {
            get { return (bool)GetValue(PressureProperty); }
            set { this.SetValue(PressureProperty, value); }
        }

        /// <summary>
        /// Gets PFSSetPressureOptionCommand
        /// </summary>
        public ICommand PFSSetPressureOptionCommand
        {
            get
            {
                if (_pfsSetPressureOptionCommand == null)
                {
                    _pfsSetPressureOptionCommand = new DelegateCommand<object>(ExecutePFSSetPressureOptionCommand, CanExecutePFSSetPressureOptionCommand);
                }

                return _pfsSetPressureOptionCommand;
            }
        }

        /// <summary>
        /// Execute Set Pressure Option Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePFSSetPressureOptionCommand(object parameter)
        {
            int p = 0;
            if (Pressure == true)
            {
                p = 1;
            }
            else
            {
                p = 0;
            }
            // Stored as 1 or 0, the same encoding GetInitialDisplayOptions reads for display
            // settings.
            this.Document.Case.BatchSet("Top.appModelV8.Settings.globalpres", "value", p);
        }

        /// <summary>
        /// Determines whether this instance can execute PFS set pressure option command
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute PFS set pressure option command] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecutePFSSetPressureOptionCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets VaporFraction
        /// </summary>
        public bool VaporFraction
        {
            get { return (bool)GetValue(VaporFractionProperty); }
            set { this.SetValue(VaporFractionProperty, value); }
        }

        /// <summary>
        /// Gets PFSSetVaporFractionOptionCommand
        /// </summary>
        public ICommand PFSSetVaporFractionOptionCommand
        {
            get
            {
                if (_pfsSetVaporFractionOptionCommand == null)
                {
                    _pfsSetVaporFractionOptionCommand = new DelegateCommand<object>(ExecutePFSSetVaporFractionOptionCommand, CanExecutePFSSetVaporFractionOptionCommand);
                }

                return _pfsSetVaporFractionOptionCommand;
            }
        }

        /// <summary>
        /// Execute Set Vapor Fraction Option Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePFSSetVaporFractionOptionCommand(object parameter)
        {
            int v = 0;
            if (VaporFraction == true)
            {
                v = 1;
            }
            else
            {
                v = 0;
            }
            this.Document.Case.BatchSet("Top.appModelV8.Settings.globalvfrac", "value", v);
        }

        /// <summary>
        /// Determines whether this instance can execute PFS set vapor fraction option command
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute PFS set vapor fraction option command] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecutePFSSetVaporFractionOptionCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets MassFlowRate
        /// </summary>
        public bool MassFlowRate
        {
            get { return (bool)GetValue(MassFlowRateProperty); }
            set { this.SetValue(MassFlowRateProperty, value); }
        }

        /// <summary>
        /// Gets PFSSetMassFlowRateOptionCommand
        /// </summary>
        public ICommand PFSSetMassFlowRateOptionCommand
        {
            get
            {
                if (_pfsSetMassFlowRateOptionCommand == null)
                {
                    _pfsSetMassFlowRateOptionCommand = new DelegateCommand<object>(ExecutePFSSetMassFlowRateOptionCommand, CanExecutePFSSetMassFlowRateOptionCommand);
                }

                return _pfsSetMassFlowRateOptionCommand;
            }
        }

        /// <summary>
        /// Execute Set Mass Flow Rate Option Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePFSSetMassFlowRateOptionCommand(object parameter)
        {
            int f = MassFlowRate == true ? 1 : 0;
            this.Document.Case.BatchSet("Top.appModelV8.Settings.globalflow", "value", f);
        }

        /// <summary>
        /// Determines whether this instance can execute PFS set mass flow rate option command
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute PFS set mass flow rate option command] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecutePFSSetMassFlowRateOptionCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets MoleFlowRate
        /// </summary>
        public bool MoleFlowRate
        {
            get { return (bool)GetValue(MoleFlowRateProperty); }
            set { this.SetValue(MoleFlowRateProperty, value); }
        }

        /// <summary>
        /// Gets PFSSetMoleFlowRateOptionCommand
        /// </summary>
        public ICommand PFSSetMoleFlowRateOptionCommand
        {
            get
            {
                if (_pfsSetMoleFlowRateOptionCommand == null)
                {
                    _pfsSetMoleFlowRateOptionCommand = new DelegateCommand<object>(ExecutePFSSetMoleFlowRateOptionCommand, CanExecutePFSSetMoleFlowRateOptionCommand);
                }

                return _pfsSetMoleFlowRateOptionCommand;
            }
        }

        /// <summary>
        /// Execute Set Mole Flow Rate Option Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePFSSetMoleFlowRateOptionCommand(object parameter)
        {
            int f = MoleFlowRate == true ? 1 : 0;
            this.Document.Case.BatchSet("Top.appModelV8.Settings.globalmflow", "value", f);
        }
        /// <summary>
        /// Determines whether this instance can execute PFS set mole flow rate option command
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute PFS set mole flow rate option command] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecutePFSSetMoleFlowRateOptionCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets VolumeFlowRate
        /// </summary>
        public bool VolumeFlowRate
        {
            get { return (bool)GetValue(VolumeFlowRateProperty); }
            set { this.SetValue(VolumeFlowRateProperty, value); }
        }

        /// <summary>
        /// Gets PFSSetVolumeFlowRateOptionCommand
        /// </summary>
        public ICommand PFSSetVolumeFlowRateOptionCommand
        {
            get
            {
                if (_pfsSetVolumeFlowRateOptionCommand == null)
                {
                    _pfsSetVolumeFlowRateOptionCommand = new DelegateCommand<object>(ExecutePFSSetVolumeFlowRateOptionCommand, CanExecutePFSSetVolumeFlowRateOptionCommand);
                }

                return _pfsSetVolumeFlowRateOptionCommand;
            }
        }
        /// <summary>
        /// Execute Set Volume Flow Rate Option Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePFSSetVolumeFlowRateOptionCommand(object parameter)
        {
            int f = VolumeFlowRate == true ? 1 : 0;
            this.Document.Case.BatchSet("Top.appModelV8.Settings.globalvflow", "value", f);
        }

        /// <summary>
        /// Determines whether this instance can execute PFS set volume flow rate option command
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute PFS set volume flow rate option command] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecutePFSSetVolumeFlowRateOptionCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets IconsWith3D
        /// </summary>
        public bool IconsWith3D
        {
            get { return (bool)GetValue(IconsWith3DProperty); }
            set { this.SetValue(IconsWith3DProperty, value); }
        }

        /// <summary>
        /// Gets PFSSet3DIconsOptionCommand
        /// </summary>
        public ICommand PFSSet3DIconsOptionCommand
        {
            get
            {
                if (_pfsSet3DIconsOptionCommand == null)
                {
                    _pfsSet3DIconsOptionCommand = new DelegateCommand<object>(ExecutePFSSet3DIconsOptionCommand, CanExecutePFSSet3DIconsOptionCommand);
                }

                return _pfsSet3DIconsOptionCommand;
            }
        }

        /// <summary>
        /// Execute Set 3D Icons Option Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePFSSet3DIconsOptionCommand(object parameter)
        {
            int ic = 0;
            if (IconsWith3D == true)
            {
                ic = 1;
            }
            else
            {
                ic = 0;
            }
            // The setting name starts with a digit, "3DOn", unlike the other global settings.
            this.Document.Case.BatchSet("Top.appModelV8.Settings.3DOn", "value", ic);
        }

        /// <summary>
        /// Determines whether this instance can execute PFS set 3D icons option command
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute PFS set 3D icons option command] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecutePFSSet3DIconsOptionCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets DutyPower
        /// </summary>
        public bool DutyPower
        {
            get { return (bool)GetValue(DutyPowerProperty); }
            set { this.SetValue(DutyPowerProperty, value); }
        }

        /// <summary>
        /// Gets PFSSetDutyPowerOptionCommand
        /// </summary>
        public ICommand PFSSetDutyPowerOptionCommand
        {
            get
            {
                if (_pfsSetDutyPowerOptionCommand == null)
                {
                    _pfsSetDutyPowerOptionCommand = new DelegateCommand<object>(ExecutePFSSetDutyPowerOptionCommand, CanExecutePFSSetDutyPowerOptionCommand);
                }

                return _pfsSetDutyPowerOptionCommand;
            }
        }

        /// <summary>
        /// Execute Set Duty Power Option Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePFSSetDutyPowerOptionCommand(object parameter)
        {
            int q = 0;
            if (DutyPower == true)
            {
                q = 1;
            }
            else
            {
                q = 0;
            }
            this.Document.Case.BatchSet("Top.appModelV8.Settings.globalqw", "value", q);
        }

        private bool CanExecutePFSSetDutyPowerOptionCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gets PFSSetNewObjectCommand
        /// </summary>
        public ICommand PFSSetNewObjectCommand
        {
            get
            {
                if (_pfsSetNewObjectCommand == null)
                {
                    _pfsSetNewObjectCommand = new DelegateCommand<object>(ExecutePFSSetNewObjectCommand, CanExecutePFSSetNewObjectCommand);
                }

                return _pfsSetNewObjectCommand;
            }
        }

        /// <summary>
        /// Execute Set New Object Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePFSSetNewObjectCommand(object parameter)
        {
            int c = 57856;
            // Unlike the view commands, this calls pfs without a null check. It relies on
            // CanExecutePFSSetNewObjectCommand, which also blocks the call while the flowsheet is
            // locked.
            pfs.InvokeMenuItem(c);
        }

        /// <summary>
        /// Determines whether this instance can execute PFS set new object command
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute PFS set new object command] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecutePFSSetNewObjectCommand(object arg)
        {
            return (pfs != null && pfs.FlowsheetLocked() == false);
        }

        /// <summary>
        /// Gets PFSSetTimeStampCommand
        /// </summary>
        public ICommand PFSSetTimeStampCommand
        {
            get
            {
                if (_pfsSetTimeStampCommand == null)
                {
                    _pfsSetTimeStampCommand = new DelegateCommand<object>(ExecutePFSSetTimeStampCommand, CanExecutePFSSetTimeStampCommand);
                }

                return _pfsSetTimeStampCommand;
            }
        }

        /// <summary>
        /// Execute Set Time Stamp Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecutePFSSetTimeStampCommand(object parameter)
        {
            string ts = String.Empty;
            NodeHelper nodeHelper = new NodeHelper();
            // GetTimeStamp fills ts by reference from the case file name. The helper is disposed
            // before the text is added, and the call skips disposal if GetTimeStamp throws.
            nodeHelper.GetTimeStamp(ref ts, Document.Case.CaseFileName);
            nodeHelper.Dispose();
            // Guarded only by CanExecutePFSSetTimeStampCommand; pfs is not rechecked here.
            pfs.AddText(ts);
        }

        /// <summary>
        /// Determines whether this instance can execute PFS set time stamp command
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute PFS set time stamp command] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecutePFSSetTimeStampCommand(object arg)
        {
            return (pfs != null);
        }

        /// <summary>
        /// Gets CopyCommand
        /// </summary>
        public ICommand CopyCommand
        {
            get
            {
                if (_copyCommand == null)
                {
                    _copyCommand = new DelegateCommand<object>(ExecuteCopyCommand, CanExecuteCopyCommand);
                }

                return _copyCommand;
            }
        }

        /// <summary>
        /// Execute Copy Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecuteCopyCommand(object parameter)
        {
            // Both arguments are null because the copy path is shared with the context menu
            // handler.
            ContextMenuCopy(null, null);
        }

        /// <summary>
        /// Determines whether this instance can execute copy command
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute copy command] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecuteCopyCommand(object arg)
        {
            // Enablement follows the IsEnableCopyCommand dependency property, not the Pfs state.
            return IsEnableCopyCommand;
        }
        /// <summary>
        /// Gets or sets IsEnableCopyCommand
        /// </summary>
        public bool IsEnableCopyCommand
        {
            get { return (bool)GetValue(IsEnableCopyCommandProperty); }
            set { this.SetValue(IsEnableCopyCommandProperty, value); }
        }

        /// <summary>
        /// Gets CopySpecialCommand
        /// </summary>
        public ICommand CopySpecialCommand
        {
            get
            {
                if (_copySpecialCommand == null)
                {
                    _copySpecialCommand = new DelegateCommand<object>(ExecuteCopySpecialCommand, CanExecuteCopySpecialCommand);
                }

                return _copySpecialCommand;
            }
        }

        /// <summary>
        /// Execute Copy Special Command
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecuteCopySpecialCommand(object parameter)
        {
            // Passing true distinguishes the special copy from the plain context-menu copy.
            MMPFSHelper.CopyObject(pfs, GetRootModel(), true);
        }

        /// <summary>
        /// Determines whether this instance can execute copy special command
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute copy special command] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecuteCopySpecialCommand(object arg)
        {
            return pfs != null;
        }

        /// <summary>
        /// Determines whether [is enable paste].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is enable paste]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEnablePaste()
        {
            if (pfs != null)
            {
                short p = 0;
                // The Pfs menu state is checked first. When it reports paste unavailable, or pfs
                // is null, CanPaste must return exactly 1 to enable paste.
                if (pfs.CheckMenuItem(ID_EDIT_PASTE, ref p))
                {
                    return true;
                }
            }

            return (MMPFSHelper.CanPaste() == 1);
        }

        /// <summary>
        /// Gets PanCommand
        /// </summary>
        public ICommand PanCommand
        {
            get
            {
                if (_panCommand == null)
                {
                    _panCommand = new DelegateCommand<object>(ExecutePanCommand, CanExecutePanCommand);
                }

                return _panCommand;
            }
        }

        /// <summary>
        /// Executes the pan command.
        /// </summary>
        protected virtual void ExecutePanCommand(object arg)
        {
            // The pan command is always enabled, so a missing pfs is handled here as a silent
            // no-op.
            if (pfs != null)
            {
                int p = 56097;
                pfs.InvokeMenuItem(p);
            }
        }

        /// <summary>
        /// Determines whether the specified argument can execute pan command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if the specified argument can execute pan command; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecutePanCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets IsEnablePan
        /// </summary>
        public bool IsEnablePan
        {
            get { return (bool)GetValue(IsEnablePanProperty); }
            set { this.SetValue(IsEnablePanProperty, value); }
        }

        /// <summary>
        /// Zoom In Command
        /// </summary>
        protected override void ExecuteZoomInCommand()
        {
            // Zoom is always enabled, so the null check here is the only guard.
            if (pfs != null)
            {
                int z = 56008;
                pfs.InvokeMenuItem(z);
            }
        }

        /// <summary>
        /// Determines whether this instance can execute Zoom In command
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can execute Zoom In command]; otherwise, <c>false</c>.
        /// </returns>
        protected override bool CanExecuteZoomInCommand()
        {
            return true;
        }

        /// <summary>
        /// Zoom Out Command
        /// </summary>
        protected override void ExecuteZoomOutCommand()
        {
            if (pfs != null)
            {
                int z = 56009;
                pfs.InvokeMenuItem(z);
            }
        }

        /// <summary>
        /// Determines whether this instance can execute Zoom Out command
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can execute Zoom Out command]; otherwise, <c>false</c>.
        /// </returns>
        protected override bool CanExecuteZoomOutCommand()
        {
            return true;
        }

        /// <summary>
        /// set zoom to fit command
        /// </summary>
        protected virtual void ExecuteZoomToFitCommand()
        {
            // Same guard as zoom in and zoom out: with no pfs it does nothing.
            if (pfs != null)
            {
                int z = 56010;
                pfs.InvokeMenuItem(z);
            }
        }

        /// <summary>
        /// called when the output setup module wishes to print
        /// </summary>
        private void pfs_OnFIlePrint(object sender, EventArgs e)
        {
            //	A bit of an overkill to fire the event irrespective of the
            //  active control might be, but safer for the time constraint
            IEventAggregator eventAggregator = this.UnityContainer.Resolve<IEventAggregator>();
            // Published regardless of which control is active, so every StreamTablePrintEvent
            // subscriber sees it.
            eventAggregator.GetEvent<StreamTablePrintEvent>().Publish(new StreamTablePrintEventArgs());
        }

        /// <summary>
        /// Gets or sets CurrentSection
        /// </summary>
        public string CurrentSection
        {
            get { return _curSection; }
            set { _curSection = value; }
        }

        /// <summary>
        /// Loads the section list.
        /// </summary>
        private void LoadSectionList()
        {
            // Load Section list from pfs server
            if (pfs != null)
            {
                object rootModel = pfs.GetRootModel();
                string currentSection = String.Empty;
                // GetSectionList also reports the active section through currentSection, which is
                // used to preselect the combo.
                _sectionList = GetDataItemList(MMPFSHelper.GetSectionList((IAModel)rootModel, ref currentSection));
                CurrentSection = currentSection;
                CmbSection.ItemsSource = _sectionList;
                CmbSection.SelectedItem = CurrentSection;
                short isShowAll = 0;
                pfs.CheckMenuItem(ID_SHOW_ALL_CHECK, ref isShowAll);
                // The inverse mapping is kept as written: a check state of 1 sets ShowAllCheck
                // false, and any other value sets it true.
                ShowAllCheck = (isShowAll == 1 ? false : true);
            }
        }

        /// <summary>
        /// Fills the Unit Operations menu with the block types the case allows in this flowsheet,
        /// as the insert block dialog lists them (no relief valve, no controller). Choosing one
        /// publishes it as the model palette does, which starts its insert in the drawing.
        /// </summary>
        private void LoadUnitOperationList()
        {
            MTUnitOperations.Items.Clear();
            string blocksPath = "Top.appModelV8.Blocks";
            if (!string.IsNullOrEmpty(FlowsheetSubject))
            {
                blocksPath = "Top.appModel";
                foreach (string item in FlowsheetSubject.Split('.'))
                {
                    blocksPath = blocksPath + ".Blocks." + item + ".Data";
                }
                blocksPath = blocksPath + ".Blocks";
            }
            string[] blockTypes = CxsConverter.ValueToStringArray(this.Document.Case.BatchGet(blocksPath, "child_ids_options"));
            if (blockTypes == null)
            {
                return;
            }
            List<string> typeList = blockTypes.Where(t => String.Compare(t, "PSValve", true) != 0 && !MMPFSHelper.IsModelTypeController(t)).ToList();
            typeList.Sort();
            foreach (string blockType in typeList)
            {
                Infragistics.Windows.Ribbon.ToolMenuItem menuItem = new Infragistics.Windows.Ribbon.ToolMenuItem();
                menuItem.Header = blockType;
                menuItem.Click += UnitOperationMenuItem_Click;
                MTUnitOperations.Items.Add(menuItem);
            }
        }

        private void UnitOperationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            UnityContainer.Resolve<IEventAggregator>().GetEvent<SelecetedModelTypeChangedEvent>().Publish(
                new SelecetedModelTypeChangedEventArgs { SelectedModelType = (string)((Infragistics.Windows.Ribbon.ToolMenuItem)sender).Header });
        }

        /// <summary>
        /// sets the currently selected section into the pfs.
        /// </summary>
        /// <param name="section">The section.</param>
        private void SetCurrentSection(string section)
        {
            if (pfs == null) return;
            // Passes CurrentSection, not the section parameter. The section applied is whatever
            // CurrentSection holds at call time.
            MMPFSHelper.SetCurrentSection((IAModel)pfs.GetRootModel(), CurrentSection);
        }

        /// <summary>
        /// Occurs after user changes the Section filter
        /// </summary>
        private void ComboEditorTool_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Skips the first assignment, when OldValue is still null, and a cleared selection, so
            // loading the list does not push a section back into the Pfs.
            if (e.OldValue != null && e.NewValue != null)
            {
                string newSection = e.NewValue.ToString();
                SetCurrentSection(newSection);
            }
        }

        /// <summary>
        /// Returns whether the flowsheet model is in batch process mode or not.
        /// </summary>
        /// <returns>Returns process flag</returns>
        private bool GetCurrentProcessType()
        {
            bool bBatchProcFlag = IsFlowsheetBatchProcess(Document.Case, FlowsheetSubject);

            // Keep the Pfs flag in step with the case when they differ.
            if (bBatchProcFlag != MMPFSHelper.GetBatchProcessFlag(FlowsheetSubject))
            {
                // The case is treated as the source of truth; the Pfs flag is overwritten to match
                // it, never the reverse.
                MMPFSHelper.SetBatchProcessFlag(FlowsheetSubject, bBatchProcFlag, false);
            }

            // Refreshed on every call, so the cache follows the case even when the Pfs flag
            // already matched.
            _bFlowsheetIsBatch = bBatchProcFlag;

            return bBatchProcFlag;
        }

        /// <summary>
        /// Returns if a particular Hierarchy (denoted by the <paramref name="hierarchy"/> string)
        /// is setup for batch processing or not.
        /// </summary>
        /// <param name="cxsCase">LanroVex case associated with hierarchy</param>
        /// <param name="hierarchy">Concatenated Hierarchy path</param>
        /// <returns><code>True</code> if batch, else <code>False</code></returns>
        public static bool IsFlowsheetBatchProcess(CxsCase cxsCase, string hierarchy)
        {
            // No case means no batch setting can be read, so the hierarchy counts as continuous.
            if (cxsCase == null)
            {
                return false;
            }

            string nodeModel = GetCxsModelNodePath(hierarchy);

            nodeModel += ".EO Configuration.Solve-Options.Input.PROCESS";

            // Only the exact text "BATCH" counts as batch. A missing or other value reads as
            // continuous.
            return CxsConverter.ValueToString(cxsCase.BatchGet(nodeModel, "value")) == "BATCH";
        }

        /// <summary>
        /// Returns if particular Hierarchy (denoted by the <paramref name="path"/> string)
        /// is the root batch hierarchy.
        /// This is determined by going up the hierarchy until the top most batch hierarchy is found.
        /// If the hierarchy of the parameter <paramref name="path"/> is not a batch process 
        /// then <code>null</code> will be returned.
        /// </summary>
        /// <param name="path">Hierarchy path</param>
        /// <returns>This is a subset of the path which represents the root batch hierarchy, else <code>null</code></returns>
        public static string GetBatchProcessRoot(CxsCase cxsCase, string path)
        {

            // Null or empty means the main flowsheet. It is returned as given, so the caller gets
            // null or "" back rather than a batch check.
            if (String.IsNullOrEmpty(path))
            {
                // No hierarchy so there is no batch root
                return path;
            }

            // A non-batch path has no batch root, so null is returned before walking up.
            if (!IsFlowsheetBatchProcess(cxsCase, path))
            {
                return null;
            }

            string current = path;
            while (!String.IsNullOrEmpty(current))
            {
                // Walks one level up per pass: "A.B.C" to "A.B" to "A" to "". Stops at the first
                // ancestor that is not batch and returns the topmost batch hierarchy seen. For
                // example, if "A" is continuous while "A.B" and "A.B.C" are batch, the result is
                // "A.B".
                int pos = current.LastIndexOf('.');
                string up = pos < 0 ? string.Empty : current.Substring(0, pos);
                if (!IsFlowsheetBatchProcess(cxsCase, up))
                {
                    //current is the child hierarchy which isn't batch
                    //up is the parent hierarchy (can be empty string == main flowsheet) or null
                    break;
                }
                // If every ancestor, including the main flowsheet "", is batch, the loop ends with
                // current empty and returns "".
                current = up;
            }

            return current;
        }

        /// <summary>
        /// Set the flowsheet in batch mode (or not)
        /// </summary>
        /// <param name="bBatchProcFlag">True if batch, else False</param>
        /// <returns>True if changed else false</returns>
        public bool SetCurrentProcessType(bool bBatchProcFlag)
        {
            // The resolved instance is discarded; the method works on Document.Case throughout.
            UnityContainer.Resolve<CxsCase>();

            // Detect the Hierarchy blocks which would be deleted from the current hierarchy (specified by this.FlowsheetSubject)
            // when changing its process type. 

            List<string> parentHierarchyPaths = new List<string>();

            // Switching to batch collects from every child hierarchy; switching to continuous
            // looks only at the current subject. This list decides which nodes are scanned for
            // data to delete.
            if (bBatchProcFlag == true)
            {
                //  - "Plot wizards" will be deleted (from the child hierarchies)
                //  - "Unit Procedures" will be deleted

                parentHierarchyPaths = MMPFSHelper.GetAllChildHierarchies(FlowsheetSubject);
            }
            else
            {
                //  - "Plot wizards" will be deleted (from the current hierarchy) 
                //  - "Unit Procedures" will be deleted

                parentHierarchyPaths.Add(FlowsheetSubject);
            }

            // Check the current hierarchy which has "Plot wizards" or "Unit Procedures"
            List<string> hierarchiesHavingBatchPlots = new List<string>();
            List<string> hierarchiesHavingUnitProcedures = new List<string>();
            List<string> unitProcedureNodes = new List<string>();
            List<string> batchPlotNodes = new List<string>();
            string nodeModel = "";

            // With no paths, for example no child hierarchies, the scan and prompt are skipped and
            // nodeModel stays empty.
            if (parentHierarchyPaths.Count > 0)
            {
                foreach (string parentHierarchyPath in parentHierarchyPaths)
                {
                    // Get the child hierarchy names
                    if (parentHierarchyPath == "")
                    {
                        // This works for the top-level hierarchy
                        nodeModel = GetCxsModelNodePath("");
                    }
                    else
                    {
                        // This works for lower-level hierarchies.
                        nodeModel = GetCxsModelNodePath(parentHierarchyPath);
                    }

                    object fileToolBatchPlots = Document.Case.BatchGet(nodeModel + ".Flowsheet.Batch Process Plots", "child_ids");
                    object sectionBatchPlots = Document.Case.BatchGet(nodeModel + ".Unit Procedures", "child_ids");

                    // child_ids comes back as one newline-separated string. Null or empty means no
                    // children and adds nothing; otherwise each line becomes one id.
                    if (fileToolBatchPlots != null && fileToolBatchPlots.ToString() != "")
                    {
                        string[] batchPlotIds = fileToolBatchPlots.ToString().Split('\n');
                        hierarchiesHavingBatchPlots.AddRange(batchPlotIds);
                        batchPlotNodes.AddRange(Enumerable.Repeat(nodeModel, batchPlotIds.Length));
                    }
                    if (sectionBatchPlots != null && sectionBatchPlots.ToString() != "")
                    {
                        string[] unitProcedureIds = sectionBatchPlots.ToString().Split('\n');
                        hierarchiesHavingUnitProcedures.AddRange(unitProcedureIds);
                        unitProcedureNodes.AddRange(Enumerable.Repeat(nodeModel, unitProcedureIds.Length));
                    }
                }

                // Post dialog box asking if the user is willing to continue
                if (hierarchiesHavingBatchPlots.Count > 0 || hierarchiesHavingUnitProcedures.Count > 0)
                {
                    if (bBatchProcFlag == true)
                    {
                        if (MMMessageBox.Show(Localization.ApwnResources.BatchProcessDataLossDialogMessage, Localization.ApwnResources.BatchProcessDataLossDialogTitle,
                            MMMessageBoxButton.YesNo, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1) == MMMessageBoxResult.No)
                        {
                            // Declining the prompt returns before anything is written, so the
                            // case, Pfs flag and child hierarchies stay as they were.
                            return false;
                        }
                    }
                    else
                    {
                        // The continuous-direction prompt reuses the batch message by text
                        // replacement. If the resource string stops containing "batch child
                        // hierarchies", the message is shown unchanged.
                        if (MMMessageBox.Show(Localization.ApwnResources.BatchProcessDataLossDialogMessage.Replace("batch child hierarchies", "the current batch hierarchy"),
                            Localization.ApwnResources.BatchProcessDataLossDialogTitle, MMMessageBoxButton.YesNo, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1) == MMMessageBoxResult.No)
                        {
                            return false;
                        }
                    }
                }

            }

            var parentHierName = FlowsheetSubject;

            // Flowsheet may or may not be a child hierarchy
            string parentHier = null;
            // Splits at the last dot: "A.B.C" gives parent "A.B". A name with no dot gives an
            // empty parent (main flowsheet). An empty subject leaves parentHier null, which skips
            // the parent check.
            if (parentHierName.Contains('.'))
            {
                parentHier = parentHierName.Substring(0, parentHierName.LastIndexOf("."));
            }
            else if (!String.IsNullOrEmpty(parentHierName))
            {
                parentHier = string.Empty;
            }

            // parentHier will be null if and only if the current element in the tree is a main flowsheet or RadFrac column. 
            // In latter case, a batch mode cannot be set for it and the code will not flow into the 
            // following "if" statement.
            if (parentHier != null && !bBatchProcFlag && IsFlowsheetBatchProcess(Document.Case, parentHier))
            {
                string parentName = String.IsNullOrEmpty(parentHier) ?
                    Localization.ApwnResources.Main_Flowsheet : parentHier;
                MessageBox.Show(String.Format(Localization.ApwnResources.ErrorChangingProcessTypesMessage,
                    parentName), Localization.ApwnResources.ErrorChangingProcessTypesTitle);
                return false;
            }
            // Runs after the data-loss prompt, so the user may confirm deletion and still get no
            // change. On a hit nothing has been written yet, and ptew is activated to show the
            // conflicts.
            if (FindIncompatibleModels(bBatchProcFlag))
            {
                ptew.Activate();
                return false;
            }

            //When changing from Batch process Subject, or back, do not leave the Equation  Oriented RIB Solution Mode not SM
            var apwnDocument = Document as ApwnDocument;
			// Only for a switch to continuous. It moves the EO RIB solution mode to the SM mode
			// before the case is written.
			if (bBatchProcFlag == false && apwnDocument.DynSolutionMode == ApwnResources.EoRibEoMode)
			{
			    apwnDocument.DynSolutionMode = ApwnResources.EoRibSmMode;
			}

            // Set the model type to CONTINUOUS or BATCH
            String nodePath = this.GetCxsModelNodePath();
            nodePath += ".EO Configuration.Solve-Options.Input.PROCESS";
            // The case node stores the mode as the text "BATCH" or "CONTINUOUS".
            // IsFlowsheetBatchProcess compares against "BATCH" exactly, so any other spelling
            // reads back as continuous.
            Document.Case.BatchSet(nodePath, "value", bBatchProcFlag ? "BATCH" : "CONTINUOUS");

            // Record the change in the Pfs Model object
            MMPFSHelper.SetBatchProcessFlag(parentHierName, bBatchProcFlag, false);

            MMPFSHelper.CheckConflict();

            // Cached only after the case and Pfs writes, so an early return above leaves the
            // previous mode in place.
            _bFlowsheetIsBatch = bBatchProcFlag;

            // Switch all child hierarchies (as necessary) 
            //  depending on the current process type of the flowsheet
            SetChildHierarchies(bBatchProcFlag);

            // Add or remove the Batch Process specific objects from the flowsheet
            if (pfs != null) pfs.SetBatchMode(bBatchProcFlag);

            // Remove Unit Procedures
            for (int i = 0; i < hierarchiesHavingUnitProcedures.Count; i++)
            {
                // Each Unit Procedure child is deleted under the node path it was read from. The
                // ids in hierarchiesHavingUnitProcedures were gathered from every entry in
                // parentHierarchyPaths.
                Document.Case.InvokeAction(unitProcedureNodes[i] + ".Unit Procedures", "DeleteChild", new object[] { hierarchiesHavingUnitProcedures[i] });
            }

            // Remove Plot wizards 
            for (int i = 0; i < hierarchiesHavingBatchPlots.Count; i++)
            {
                // Each plot wizard is deleted under the node path it was read from, and each id
                // is passed as the DeleteChild argument.
                Document.Case.InvokeAction(batchPlotNodes[i] + ".Flowsheet.Batch Process Plots", "DeleteChild", new object[] { hierarchiesHavingBatchPlots[i] });
            }

            // Refresh the hierarchy icon in the Model Library palette
            RefreshAfterProcessChange(bBatchProcFlag);

            // If succeeded so far, refresh the hierarchy icon in parent one to reflect the process change
            //      e.g) Parent.Child1 is a batch hierarchy
            //           Child1 include Child2 and Child3
            //           Parent.Child1.Child2 is changed to a batch hierarchy
            //          --> Child2 is included in Child1 so that it has to be updated of the icon 
            RefreshHierarchyIconInParent(parentHierName);
            Document.UpdateAllForms();
            return true;
        }


        /// <summary>
        /// Gets IsBatchProcess
        /// </summary>
        public bool IsBatchProcess
        {
            get
            {
                return IsFlowsheetBatchProcess(Document.Case, FlowsheetSubject);
            }
        }

        /// <summary>
        /// Refreshes the hierarchy icon.
        /// </summary>
        /// <param name="sHierBlockName">Name of the s hier block.</param>
        public void RefreshHierarchyIcon(string sHierBlockName)
        {
            if (pfs != null)
            {
                pfs.RefreshBlock(sHierBlockName);
            }
        }

        /// <summary>
        ///  Finds the docment and refreshes the hierarchy icon in the Model Library palette based on
        /// <paramref name="sHierBlockName"/>.
        /// </summary>
        /// <param name="sHierBlockName">The Absolute Path of the Hierarchy whose parent should be refreshed, can be <c>Null</c> or empty</param>
        public void RefreshHierarchyIconInParent(string sHierBlockName)
        {
            // Null or empty means nothing to refresh, since the main flowsheet has no parent
            // screen.
            if (!string.IsNullOrEmpty(sHierBlockName))
            {
                string parentHierName = string.Empty;
                string baseHierName = sHierBlockName;
                // "A.B.C" yields parent "A.B" and base "C". A name with no dot yields parent ""
                // (main flowsheet) and base equal to the whole name.
                int i = sHierBlockName.LastIndexOf('.');
                if (i >= 0)
                {
                    parentHierName = sHierBlockName.Substring(0, i);
                    baseHierName = sHierBlockName.Substring(i + 1);
                }

                // Get the flowsheet screen
                ValvoTecWindow mainWindow = (Document.Application as IShellApplication).ActiveWindow as ValvoTecWindow;
                if (mainWindow != null)
                {
                    foreach (
                        ScreenContentControl scc in
                            mainWindow.SelectScreens(ssc => ssc.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory)
                        )
                    {
                        // Call the screen to Flowsheet.Window method to update the Model Library palette
                        ApwnFlowsheetControl ctrl = scc as ApwnFlowsheetControl;
                        // Only flowsheet screens showing the parent hierarchy redraw the block;
                        // the others are left alone.
                        if (ctrl != null && ctrl.FlowsheetSubject == parentHierName)
                        {
                            ctrl.RefreshHierarchyIcon(baseHierName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Order: palette, then status bar and batch plot gallery in the active window, then the
        /// property-change notification. When there is no active shell window, only the palette and
        /// the notification run.
        /// </summary>
        public void RefreshAfterProcessChange(bool bBatchProcFlag)
        {
            // Refresh the hierarchy icon in the Model Library palette
            RefreshModelLibraryPalette(bBatchProcFlag);

            // Update the status bar
            ValvoTecWindow myWindow = (ActiveDocument.Application as ApwnApplication.ApwnApplication).ActiveWindow as ValvoTecWindow;
            if (myWindow != null)
            {
                myWindow.UpdateProcessStatus(this);

                // Update the plot wizard screens with or without items
                myWindow.PopulateBatchPlotGallery(null);
            }

            (Document as ApwnDocument).RaisePropertyChanged("CurrentBatchProcessInteractive");
        }
    }
}
