/*
 * Dialog for choosing two independent variables and one dependent variable for a sensitivity
 * surface plot. On load it rebuilds the variable labels from the context node tree. The first
 * rows, minus the disabled ones, fill both independent boxes, and the remaining rows fill the
 * dependent box. The two independent boxes trade labels through their selection handlers so that
 * one label is not offered as both axes. After OK closes the window, callers read the chosen row
 * indices and axis names through the two getters.
 */
using System.Windows;
using System.Windows.Input;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using System.Windows.Controls;
using System;
using System.Collections.Generic;
using BelneLia.LanroVex.UnmanagedWrapper;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for SensitivitySurfacePlotInput.xaml
    /// </summary>
    public partial class SensitivitySurfacePlotInput : Window
    {
        /// <summary>
        /// Seven label fields. A row's text is built by joining these nodes' values at that row's
        /// one-based index.
        /// </summary>
        private string[] _varName = 
            { 
                "Output/LINE1", 
                "Output/LINE2", 
                "Output/LINE3", 
                "Output/LINE4", 
                "Output/LINE5",
                "Output/LINE6",
                "Output/LINE7"
            };

        /// <summary>
        /// Node tree that every relative path in this dialog, such as Input/DISABLE, is resolved
        /// against.
        /// </summary>
        private IHNode _context;
        private IApwnDocument _document;
        /// <summary>
        /// Set only by the OK command. Until it is true, the getters return null or an empty
        /// string.
        /// </summary>
        private bool OKPressed = false;

        public static RoutedCommand OKCommand = new RoutedCommand();
        public static RoutedCommand CancelCommand = new RoutedCommand();
        public static RoutedCommand ClearCommand = new RoutedCommand();
        private string _path = null;
        /// <summary>
        /// Labels of all rows in build order, so a label's position here is the row index that
        /// getPlotSettings returns.
        /// </summary>
        private List<string> _fullVarList = new List<string>();

        public SensitivitySurfacePlotInput(IApwnDocument document, IHNode context)
        {
            this.InitializeComponent(); 
            this.Loaded += new RoutedEventHandler(SensitivitySurfacePlotInput_Loaded);          
            
            _context = context;
            _document = document;
            this.cboIndpVar1.SelectionChanged += new SelectionChangedEventHandler(cboIndpVar1_SelectionChanged);
            this.cboIndpVar2.SelectionChanged += new SelectionChangedEventHandler(cboIndpVar2_SelectionChanged);
        }

        /// <summary>
        /// Removes the label now chosen in cboIndpVar2 from cboIndpVar1 and puts the label it
        /// replaced back. Re-added labels are appended at the end, so the original order is not
        /// kept.
        /// </summary>
        private void cboIndpVar2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                this.cboIndpVar1.Items.Remove((string)e.AddedItems[0]);
            }
            if (e.RemovedItems.Count > 0)
            {
                this.cboIndpVar1.Items.Add((string)e.RemovedItems[0]);
            }
        }

        /// <summary>
        /// Mirror of the handler above, acting on cboIndpVar2.
        /// </summary>
        private void cboIndpVar1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                this.cboIndpVar2.Items.Remove((string)e.AddedItems[0]);
            }
            if (e.RemovedItems.Count > 0)
            {
                this.cboIndpVar2.Items.Add((string)e.RemovedItems[0]);
            }
        }
        /// <summary>
        /// Clears and rebuilds all three lists each time the window loads.
        /// </summary>
        private void SensitivitySurfacePlotInput_Loaded(object sender, RoutedEventArgs e)
        {
            // Only OK is bound here, with CanExecuteOKCommand deciding when it is enabled.
            CommandBinding CmdBind = new CommandBinding(OKCommand, ExecuteOKCommand, CanExecuteOKCommand);
            this.CommandBindings.Add(CmdBind);

            // get number of variables
            int nIndpVar = _context.FindNode("Input/VARY_VARTYPE").Elements.Count;

            // clear combobox contents
            this.cboIndpVar1.Items.Clear();
            this.cboIndpVar2.Items.Clear();
            this.cboDepVar.Items.Clear();
            _fullVarList.Clear();

            // number of output variables
            int nDepVar = _context.FindNode(_varName[0]).Elements.Count;


            // Subtracts one for each YES among the first nIndpVar DISABLE entries. For example,
            // four VARY_VARTYPE elements with one YES leave nIndpVar at 3, so only rows 0 to 2
            // become independent choices.
            IHNode node = _context.FindNode("Input/DISABLE");
            int i = 0;
            for (int ii = 0; ii < nIndpVar; ii++)
            {
                if (node.Elements[ii].Value.Equals("YES"))
                {
                    i--;
                }
            }
            nIndpVar += i;

            string vname = "";
            string vnameP = "";
            string varListString = "";
            string varListString2 = "";
            string vn = "";
            string vm = "";

            // One row per element of Output/LINE1. Row i1 reads child i1+1 of each label node, so
            // row 0 uses the /1 children.
            for (int i1 = 0; i1 < nDepVar; i1++)
            {
                varListString = "";
                for (int j1 = 0; j1 < this._varName.GetLength(0); j1++)
                {
                    vname = this._varName[j1];
                    vnameP = vname + '/' + (i1 + 1).ToString();
                    vnameP = _context.FindNode(vnameP).Value;
                    // Empty values are skipped. Other values have their runs of spaces collapsed,
                    // so '  MASS   FLOW ' becomes 'MASS FLOW' before it is joined to the row label
                    // with a single space.
                    if (!string.IsNullOrEmpty(vnameP))
                    {
                        vm = "";
                        char[] vname1 = { ' ' };
                        string[] vname2 = vnameP.Split(vname1);
                        vm = "";
                        foreach (string s1 in vname2)
                        {
                            vn = s1.Trim();

                            if (!string.IsNullOrEmpty(vn))
                            {
                                vm = vm + ' ' + vn;
                            }
                        }
                        vnameP = vm.Trim();
                        varListString = varListString + ' ' + vnameP;
                    }
                }
                varListString = varListString.Trim();
                // The first nIndpVar rows go into both independent boxes and the rest into the
                // dependent box; every row is added to _fullVarList either way.
                if (i1 < nIndpVar)
                {
                    this.cboIndpVar1.Items.Add(varListString);
                    this.cboIndpVar2.Items.Add(varListString);
                }
                else
                {
                    this.cboDepVar.Items.Add(varListString);
                }
                _fullVarList.Add(varListString);
            }

            
                // The order matters because of the handlers. With labels A, B and C, selecting
                // index 0 in cboIndpVar1 picks A and removes it from cboIndpVar2. Index 0 there is
                // then B, which is in turn removed from cboIndpVar1.
                this.cboIndpVar1.SelectedIndex = 0;
                this.cboIndpVar2.SelectedIndex = 0;
                this.cboDepVar.SelectedIndex = 0;
        }
            
        /// <summary>
        /// Row indices for the first axis, the second axis and the dependent variable, looked up by
        /// displayed text, or null unless OK was pressed. Identical labels resolve to their first
        /// occurrence, and a text not in the list gives -1.
        /// </summary>
        public int[] getPlotSettings()
        {
            if (OKPressed == true)
            {
               
                return new int[]
                {
                    this._fullVarList.IndexOf(this.cboIndpVar1.Text),
                    this._fullVarList.IndexOf(this.cboIndpVar2.Text),
                    this._fullVarList.IndexOf(this.cboDepVar.Text)
                };
            }
            return null;
        }
        /// <summary>
        /// Newline-separated labels in the same order as getPlotSettings, or an empty string if OK
        /// was not pressed.
        /// </summary>
        public string getPlot3DAxisNamesNU()
        {
            string axisNames = "";
            if (this.OKPressed == true)
            {
                
                axisNames = this.cboIndpVar1.Text + "\n" + this.cboIndpVar2.Text + "\n" + this.cboDepVar.Text;
               
            }
            return axisNames;
        }
        /// <summary>
        /// The flag is set before Close so that callers reading the getters after the window closes
        /// see the selection.
        /// </summary>
        private void ExecuteOKCommand(object sender, ExecutedRoutedEventArgs e)
        {
            OKPressed = true;
            this.Close();
        }

        /// <summary>
        /// OK is enabled only while each of the three boxes has a selected item.
        /// </summary>
        private void CanExecuteOKCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            if(this.cboIndpVar1.SelectedItem != null && this.cboIndpVar2.SelectedItem != null && this.cboDepVar.SelectedItem != null)
            {
                e.CanExecute = true;
                return;
            }
            e.CanExecute = false;
        }
    }
}
