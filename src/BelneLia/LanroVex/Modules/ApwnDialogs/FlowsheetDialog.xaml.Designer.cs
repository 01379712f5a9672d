namespace BelneLia.LanroVex.Modules.ApwnDialogs {
    
    
    /// <summary>
    /// FlowsheetDialog
    /// </summary>
    public partial class FlowsheetDialog : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Label lblUniitsOfMeasurement;
        
        internal System.Windows.Controls.ComboBox cmbUnitsOfMeasurement;
        
        internal System.Windows.Controls.Label lblUnitOperations;
        
        internal System.Windows.Controls.CheckBox chkBlockHeatWork;
        
        internal System.Windows.Controls.TextBox txtBlockHeatWorkFormat;
        
        internal System.Windows.Controls.CheckBox chkTemperature;
        
        internal System.Windows.Controls.CheckBox chkPressure;
        
        internal System.Windows.Controls.CheckBox chkVaporFraction;
        
        internal System.Windows.Controls.CheckBox chkMoleFlowRate;
        
        internal System.Windows.Controls.CheckBox chkMassFlowRate;
        
        internal System.Windows.Controls.CheckBox chkVolumeFlowRate;
        
        internal System.Windows.Controls.CheckBox chkStreamHeatWork;
        
        internal System.Windows.Controls.TextBox txtTemperatureFormat;
        
        internal System.Windows.Controls.TextBox txtPressureFormat;
        
        internal System.Windows.Controls.TextBox txtVaporFractionFormat;
        
        internal System.Windows.Controls.TextBox txtMoleFlowRateFormat;
        
        internal System.Windows.Controls.TextBox txtMassFlowRateFormat;
        
        internal System.Windows.Controls.TextBox txtchkVolumeFlowRateFormat;
        
        internal System.Windows.Controls.TextBox txtStreamHeatWorkFormat;
        
        internal System.Windows.Controls.CheckBox chkCust1;
        
        internal System.Windows.Controls.TextBox txtCust1;
        
        internal System.Windows.Controls.CheckBox chkCust2;
        
        internal System.Windows.Controls.TextBox txtCust2;
        
        internal System.Windows.Controls.CheckBox chkCust3;
        
        internal System.Windows.Controls.TextBox txtCust3;
        
        internal System.Windows.Controls.CheckBox chkCust4;
        
        internal System.Windows.Controls.TextBox txtCust4;
        
        internal System.Windows.Controls.CheckBox chkCust5;
        
        internal System.Windows.Controls.TextBox txtCust5;
        
        internal System.Windows.Controls.CheckBox chkCust6;
        
        internal System.Windows.Controls.TextBox txtCust6;
        
        internal System.Windows.Controls.ComboBox cboPropset1;
        
        internal System.Windows.Controls.ComboBox cboPropset2;
        
        internal System.Windows.Controls.ComboBox cboPropset3;
        
        internal System.Windows.Controls.ComboBox cboPropset4;
        
        internal System.Windows.Controls.ComboBox cboPropset5;
        
        internal System.Windows.Controls.ComboBox cboPropset6;
        
        internal System.Windows.Controls.TextBox txtFormat1;
        
        internal System.Windows.Controls.TextBox txtFormat2;
        
        internal System.Windows.Controls.TextBox txtFormat3;
        
        internal System.Windows.Controls.TextBox txtFormat4;
        
        internal System.Windows.Controls.TextBox txtFormat5;
        
        internal System.Windows.Controls.TextBox txtFormat6;
        
        internal System.Windows.Controls.ComboBox cboColorP1;
        
        internal System.Windows.Controls.ComboBox cboColorP2;
        
        internal System.Windows.Controls.ComboBox cboColorP3;
        
        internal System.Windows.Controls.ComboBox cboColorP4;
        
        internal System.Windows.Controls.ComboBox cboColorP5;
        
        internal System.Windows.Controls.ComboBox cboColorP6;
        
        internal System.Windows.Controls.ComboBox cboShape1;
        
        internal System.Windows.Controls.ComboBox cboShape2;
        
        internal System.Windows.Controls.ComboBox cboShape3;
        
        internal System.Windows.Controls.ComboBox cboShape4;
        
        internal System.Windows.Controls.ComboBox cboShape5;
        
        internal System.Windows.Controls.ComboBox cboShape6;
        
        internal System.Windows.Controls.CheckBox chkShowError;
        
        internal System.Windows.Controls.CheckBox chkShowWarning;
        
        internal System.Windows.Controls.CheckBox chkShowInactive;
        
        internal System.Windows.Controls.CheckBox chkAssignBlockName;
        
        internal System.Windows.Controls.CheckBox chkDisplayBlockName;
        
        internal System.Windows.Controls.TextBox txtBlockName;
        
        internal System.Windows.Controls.CheckBox chkAssignStreamName;
        
        internal System.Windows.Controls.CheckBox chkDisplayStreamName;
        
        internal System.Windows.Controls.TextBox txtStreamName;
        
        internal System.Windows.Controls.Button btnLabelFont;
        
        internal System.Windows.Controls.TextBox txtLabelFont;
        
        internal System.Windows.Controls.Label lblUseBlockSpacingFactor;
        
        internal BelneLia.WpfControls.Engineering.AesXamValueEdit txtBlockSpacingFactor;
        
        internal System.Windows.Controls.Label lblLabelSize;
        
        internal BelneLia.WpfControls.Engineering.AesXamValueEdit txtLabelSizeScaleFactor;
        
        internal System.Windows.Controls.CheckBox chkObjectsCalculators;
        
        internal System.Windows.Controls.CheckBox chkObjectsDesignSpecs;
        
        internal System.Windows.Controls.CheckBox chkTransferBlocks;
        
        internal System.Windows.Controls.CheckBox chkObjectsMeasurementBlocks;
        
        internal System.Windows.Controls.CheckBox chkConnectionsCalculators;
        
        internal System.Windows.Controls.CheckBox chkConnectionsMeasurements;
        
        internal System.Windows.Controls.CheckBox chkConnectionsOthers;
        
        internal System.Windows.Controls.Label lblLineType;
        
        internal System.Windows.Controls.ComboBox cmbLineTypeObject;
        
        internal System.Windows.Controls.Label lblColor;
        
        internal System.Windows.Controls.ComboBox cmbColor;
        
        internal System.Windows.Controls.Label lblStyle;
        
        internal System.Windows.Controls.ComboBox cmbStyle;
        
        internal System.Windows.Shapes.Line LineStyle0b;
        
        internal System.Windows.Shapes.Line LineStyle1b;
        
        internal System.Windows.Shapes.Line LineStyle2b;
        
        internal System.Windows.Shapes.Line LineStyle3b;
        
        internal System.Windows.Shapes.Line LineStyle4b;
        
        internal System.Windows.Controls.Label lblWidth;
        
        internal System.Windows.Controls.ComboBox cmbWidth;
        
        internal System.Windows.Shapes.Line LineWidth0b;
        
        internal System.Windows.Shapes.Line LineWidth1b;
        
        internal System.Windows.Shapes.Line LineWidth2b;
        
        internal System.Windows.Shapes.Line LineWidth3b;
        
        internal System.Windows.Shapes.Line LineWidth4b;
        
        internal System.Windows.Controls.Label lblTerminator;
        
        internal System.Windows.Controls.TextBox txtTerminator;
        
        internal System.Windows.Controls.CheckBox chk3D;
        
        internal System.Windows.Controls.CheckBox chkShowScale;
        
        internal System.Windows.Controls.CheckBox chkShowGrid;
        
        internal System.Windows.Controls.CheckBox chkSnapToGrid;
        
        internal BelneLia.WpfControls.Engineering.AesXamComboEdit CmbGridSize;
        
        internal System.Windows.Controls.Label lblZoom;
        
        internal BelneLia.WpfControls.Engineering.AesXamValueEdit txtZoomScaleFactor;
        
        internal System.Windows.Controls.Label lblScroll;
        
        internal BelneLia.WpfControls.Engineering.AesXamValueEdit txtScrollStepSize;
        
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ValvoTec;component/modules/apwndialogs/flowsheetdialog.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\ApwnDialogs\ApwnDialogs\FlowsheetDialog.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.lblUniitsOfMeasurement = ((System.Windows.Controls.Label)(target));
            return;
            case 2:
            this.cmbUnitsOfMeasurement = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 3:
            this.lblUnitOperations = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.chkBlockHeatWork = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 5:
            this.txtBlockHeatWorkFormat = ((System.Windows.Controls.TextBox)(target));
            return;
            case 6:
            this.chkTemperature = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 7:
            this.chkPressure = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 8:
            this.chkVaporFraction = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 9:
            this.chkMoleFlowRate = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 10:
            this.chkMassFlowRate = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 11:
            this.chkVolumeFlowRate = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 12:
            this.chkStreamHeatWork = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 13:
            this.txtTemperatureFormat = ((System.Windows.Controls.TextBox)(target));
            return;
            case 14:
            this.txtPressureFormat = ((System.Windows.Controls.TextBox)(target));
            return;
            case 15:
            this.txtVaporFractionFormat = ((System.Windows.Controls.TextBox)(target));
            return;
            case 16:
            this.txtMoleFlowRateFormat = ((System.Windows.Controls.TextBox)(target));
            return;
            case 17:
            this.txtMassFlowRateFormat = ((System.Windows.Controls.TextBox)(target));
            return;
            case 18:
            this.txtchkVolumeFlowRateFormat = ((System.Windows.Controls.TextBox)(target));
            return;
            case 19:
            this.txtStreamHeatWorkFormat = ((System.Windows.Controls.TextBox)(target));
            return;
            case 20:
            this.chkCust1 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 21:
            this.txtCust1 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 22:
            this.chkCust2 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 23:
            this.txtCust2 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 24:
            this.chkCust3 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 25:
            this.txtCust3 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 26:
            this.chkCust4 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 27:
            this.txtCust4 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 28:
            this.chkCust5 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 29:
            this.txtCust5 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 30:
            this.chkCust6 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 31:
            this.txtCust6 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 32:
            this.cboPropset1 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 33:
            this.cboPropset2 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 34:
            this.cboPropset3 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 35:
            this.cboPropset4 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 36:
            this.cboPropset5 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 37:
            this.cboPropset6 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 38:
            this.txtFormat1 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 39:
            this.txtFormat2 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 40:
            this.txtFormat3 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 41:
            this.txtFormat4 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 42:
            this.txtFormat5 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 43:
            this.txtFormat6 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 44:
            this.cboColorP1 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 45:
            this.cboColorP2 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 46:
            this.cboColorP3 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 47:
            this.cboColorP4 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 48:
            this.cboColorP5 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 49:
            this.cboColorP6 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 50:
            this.cboShape1 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 51:
            this.cboShape2 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 52:
            this.cboShape3 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 53:
            this.cboShape4 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 54:
            this.cboShape5 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 55:
            this.cboShape6 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 56:
            this.chkShowError = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 57:
            this.chkShowWarning = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 58:
            this.chkShowInactive = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 59:
            this.chkAssignBlockName = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 60:
            this.chkDisplayBlockName = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 61:
            this.txtBlockName = ((System.Windows.Controls.TextBox)(target));
            return;
            case 62:
            this.chkAssignStreamName = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 63:
            this.chkDisplayStreamName = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 64:
            this.txtStreamName = ((System.Windows.Controls.TextBox)(target));
            return;
            case 65:
            this.btnLabelFont = ((System.Windows.Controls.Button)(target));
            return;
            case 66:
            this.txtLabelFont = ((System.Windows.Controls.TextBox)(target));
            return;
            case 67:
            this.lblUseBlockSpacingFactor = ((System.Windows.Controls.Label)(target));
            return;
            case 68:
            this.txtBlockSpacingFactor = ((BelneLia.WpfControls.Engineering.AesXamValueEdit)(target));
            return;
            case 69:
            this.lblLabelSize = ((System.Windows.Controls.Label)(target));
            return;
            case 70:
            this.txtLabelSizeScaleFactor = ((BelneLia.WpfControls.Engineering.AesXamValueEdit)(target));
            return;
            case 71:
            this.chkObjectsCalculators = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 72:
            this.chkObjectsDesignSpecs = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 73:
            this.chkTransferBlocks = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 74:
            this.chkObjectsMeasurementBlocks = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 75:
            this.chkConnectionsCalculators = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 76:
            this.chkConnectionsMeasurements = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 77:
            this.chkConnectionsOthers = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 78:
            this.lblLineType = ((System.Windows.Controls.Label)(target));
            return;
            case 79:
            this.cmbLineTypeObject = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 80:
            this.lblColor = ((System.Windows.Controls.Label)(target));
            return;
            case 81:
            this.cmbColor = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 82:
            this.lblStyle = ((System.Windows.Controls.Label)(target));
            return;
            case 83:
            this.cmbStyle = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 84:
            this.LineStyle0b = ((System.Windows.Shapes.Line)(target));
            return;
            case 85:
            this.LineStyle1b = ((System.Windows.Shapes.Line)(target));
            return;
            case 86:
            this.LineStyle2b = ((System.Windows.Shapes.Line)(target));
            return;
            case 87:
            this.LineStyle3b = ((System.Windows.Shapes.Line)(target));
            return;
            case 88:
            this.LineStyle4b = ((System.Windows.Shapes.Line)(target));
            return;
            case 89:
            this.lblWidth = ((System.Windows.Controls.Label)(target));
            return;
            case 90:
            this.cmbWidth = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 91:
            this.LineWidth0b = ((System.Windows.Shapes.Line)(target));
            return;
            case 92:
            this.LineWidth1b = ((System.Windows.Shapes.Line)(target));
            return;
            case 93:
            this.LineWidth2b = ((System.Windows.Shapes.Line)(target));
            return;
            case 94:
            this.LineWidth3b = ((System.Windows.Shapes.Line)(target));
            return;
            case 95:
            this.LineWidth4b = ((System.Windows.Shapes.Line)(target));
            return;
            case 96:
            this.lblTerminator = ((System.Windows.Controls.Label)(target));
            return;
            case 97:
            this.txtTerminator = ((System.Windows.Controls.TextBox)(target));
            return;
            case 98:
            this.chk3D = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 99:
            this.chkShowScale = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 100:
            this.chkShowGrid = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 101:
            this.chkSnapToGrid = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 102:
            this.CmbGridSize = ((BelneLia.WpfControls.Engineering.AesXamComboEdit)(target));
            return;
            case 103:
            this.lblZoom = ((System.Windows.Controls.Label)(target));
            return;
            case 104:
            this.txtZoomScaleFactor = ((BelneLia.WpfControls.Engineering.AesXamValueEdit)(target));
            return;
            case 105:
            this.lblScroll = ((System.Windows.Controls.Label)(target));
            return;
            case 106:
            this.txtScrollStepSize = ((BelneLia.WpfControls.Engineering.AesXamValueEdit)(target));
            return;
            default:
            this._contentLoaded = true;
            return;
            }
        }
    }
}
