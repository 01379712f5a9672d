/*
 * A WPF window that asks for a new block ID and block type, then adds that block to the model
 * passed in. The constructor derives the case paths for the Blocks folder and the Flowsheeting
 * Options folder from rootFullName, then sets the window owner. On load the common-types radio
 * button is checked, and the Checked handlers rebuild the type combo box. OK checks the ID in
 * stages: not empty, a type chosen, no clash with existing IDs, and valid syntax. Only then does
 * it call MMPFSHelper.AddBlock, closing with DialogResult true on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BelneLia.LanroVex.Localization;
using BelneLia.AspenCxs;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;
using ValvoTec;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Aosapfs;
using System.Windows.Input;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{    
    /// <summary>
    /// InsertBlockDialog.xaml 的交互逻辑
    /// </summary>
    public partial class InsertBlockDialog : System.Windows.Window
    {
        #region Fields
        private Object m_RootModel;
        /// <summary>
        /// Types offered when the common-block radio button is checked; after sorting they show as
        /// FSplit, Heater, Mixer, Pump, Valve.
        /// </summary>
        private String[] m_CommonBlockTypes  = new String[] { "Pump", "Valve", "Mixer", "Heater", "FSplit" };
        private String m_DefaultBlockName;
        /// <summary>
        /// Case path whose "child_ids" and "child_ids_options" supply the existing block IDs and
        /// the allowed block types.
        /// </summary>
        private String m_BlocksPath;
        private String m_FlosheetingOptionsPath;
        /// <summary>
        /// True when rootFullName was given; passed unchanged to MMPFSHelper.AddBlock.
        /// </summary>
        private bool m_IsHierarchy;
        #endregion

        #region Constructors

        public InsertBlockDialog(IUnityContainer container,
            Object rootModel, String defaultBlockName, String rootFullName)
        {
            InitializeComponent();
            this.m_RootModel = rootModel;
            this.m_DefaultBlockName = defaultBlockName;
            // The container must be assigned before SetOwner runs, because SetOwner resolves the
            // application from it.
            this.UnityContainer = container;
            // With no root name, both paths point at fixed top-level folders.
            if (String.IsNullOrEmpty(rootFullName))
            {
                m_BlocksPath = "Top.appModelV8.Blocks";
                m_FlosheetingOptionsPath = "Top.appModelV8.Flowsheeting Options";
                m_IsHierarchy = false;
            }
            else
            {
                // Each dotted segment adds a ".Blocks.<name>.Data" level, so "H1.H2" gives
                // "Top.appModel.Blocks.H1.Data.Blocks.H2.Data.Blocks".
                m_BlocksPath = "Top.appModel";
                foreach (String item in rootFullName.Split(new char[] { '.' }))
                {
                    m_BlocksPath = m_BlocksPath + ".Blocks." + item;
                    m_BlocksPath = m_BlocksPath + ".Data";
                }
                m_BlocksPath = m_BlocksPath + ".Blocks";
                // The flowsheeting options sit beside Blocks under the innermost ".Data", so
                // "H1.H2" gives "Top.appModel.Blocks.H1.Data.Blocks.H2.Data.Flowsheeting Options".
                m_FlosheetingOptionsPath = m_BlocksPath.Substring(0, m_BlocksPath.Length - ".Blocks".Length) + ".Flowsheeting Options";
                m_IsHierarchy = true;
            }

            SetOwner();
        }

        
        #endregion

        #region Properties
        public IUnityContainer UnityContainer { get; set; }
        /// <summary>
        /// Set only after the block has been added, so it stays null when the dialog is cancelled.
        /// </summary>
        public String NewBlockID { get; set; }

        #endregion
        #region Methods
        
        private void InitializeWindow()
        {
            this.tbxNewBlockId.Text = m_DefaultBlockName;
            // Fills in the default ID; checking this radio button is what fills the type list.
            rbtnCommonBlock.IsChecked = true;
        }

        /// <summary>
        /// Rebuilds the combo box from whichever radio button is checked; if neither is checked,
        /// the list ends up empty.
        /// </summary>
        private void InitBlockTypeList()
        {
            List<String> typeList = new List<String>();
            this.cbxBlockTypeList.Items.Clear();

            if (rbtnCommonBlock.IsChecked == true)
            {
                foreach (String item in m_CommonBlockTypes)
                {
                    typeList.Add(item);
                }
            }

            if (rbtnFullBlockList.IsChecked == true)
            {
                // Queries the live case each time, so the full list reflects the types currently
                // allowed under m_BlocksPath; a null conversion result leaves the list empty.
                CxsCase cxsCase = UnityContainer.Resolve<CxsCase>();
                object value = cxsCase.BatchGet(m_BlocksPath, "child_ids_options");
                String[] blockList = CxsConverter.ValueToStringArray(value);
                if (blockList != null)
                {
                    foreach (String item in blockList)
                    {
                        //Exclude "PSValve" because the transition does not exist
                        if ((String.Compare(item, "PSValve", true) != 0) &&
                            !MMPFSHelper.IsModelTypeController(item))//Exclude Controller type
                        {
                            typeList.Add(item);
                        }
                    }
                }

            } 

            // Sorts with the default string comparer, so the common and full lists both appear
            // alphabetically.
            typeList.Sort();
            foreach (String item in typeList)
            {
                this.cbxBlockTypeList.Items.Add(item);
            }
            // Clears the selection so switching lists forces the user to pick a type again.
            this.cbxBlockTypeList.SelectedItem = null;
            
        }

        /// <summary>
        /// Each failed check shows a message and returns, which leaves the dialog open so the user
        /// can correct the input.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            String newBlockID = tbxNewBlockId.Text;
            if (string.IsNullOrEmpty(newBlockID))
            {
                ValvoTec.MessageUtil.ShowBox(ApwnResources.IdMustBeSpec);
                return;
            }
            else if (this.cbxBlockTypeList.SelectedItem == null)
            {
                ValvoTec.MessageUtil.ShowBox(ApwnResources.ObjMustBeSpec);
                return;
            }
            else
            {
                CxsCase cxsCase = UnityContainer.Resolve<CxsCase>();
                // The comparisons below are case-sensitive, so "B1" clashes with an existing "B1"
                // but not with "b1".
                String[] blockList = CxsConverter.ValueToStringArray(cxsCase.BatchGet(m_BlocksPath, "child_ids"));
                if (blockList != null)
                {
                    foreach (String item in blockList)
                    {
                        if (String.Compare(item, newBlockID) == 0)
                        {
                            ValvoTec.MessageUtil.ShowBox(ApwnResources.IdNameExist);
                            return;
                        }
                    }
                }

                //Add check for design-spec
                blockList = CxsConverter.ValueToStringArray(cxsCase.BatchGet(m_FlosheetingOptionsPath + ".Design-Spec", "child_ids"));
                if (blockList != null)
                {
                    foreach (String item in blockList)
                    {
                        if (String.Compare(item, newBlockID) == 0)
                        {
                            ValvoTec.MessageUtil.ShowBox(ApwnResources.IdNameExist);
                            return;
                        }
                    }
                }

                //Add check for calculator
                blockList = CxsConverter.ValueToStringArray(cxsCase.BatchGet(m_FlosheetingOptionsPath + ".Calculator", "child_ids"));
                if (blockList != null)
                {
                    foreach (String item in blockList)
                    {
                        if (String.Compare(item, newBlockID) == 0)
                        {
                            ValvoTec.MessageUtil.ShowBox(ApwnResources.IdNameExist);
                            return;
                        }
                    }
                }

                //Add check for transfer
                blockList = CxsConverter.ValueToStringArray(cxsCase.BatchGet(m_FlosheetingOptionsPath + ".Transfer", "child_ids"));
                if (blockList != null)
                {
                    foreach (String item in blockList)
                    {
                        if (String.Compare(item, newBlockID) == 0)
                        {
                            ValvoTec.MessageUtil.ShowBox(ApwnResources.IdNameExist);
                            return;
                        }
                    }
                }

                //Add check for measurement object name
                blockList = CxsConverter.ValueToStringArray(cxsCase.BatchGet(m_FlosheetingOptionsPath + ".Measurement", "child_ids"));
                if (blockList != null)
                {

                    foreach (String item in blockList)
                    {
                        if (String.Compare(item, newBlockID) == 0)
                        {
                            ValvoTec.MessageUtil.ShowBox(ApwnResources.IdNameExist);
                            return;
                        }
                    }
                }

                // Catches text that reached the box without typing, such as pasted text. "$A",
                // "A.B" and the nine-character "ABCDEFGHI" are all rejected, while "A-1" passes
                // because only a leading "-" is refused.
                if (newBlockID.StartsWith(",") || newBlockID.StartsWith("$") || newBlockID.StartsWith(":") || newBlockID.StartsWith("+") || newBlockID.StartsWith("-") || newBlockID.Contains(".") || newBlockID.Length > 8)
                {
                    ValvoTec.MessageUtil.ShowError(ApwnResources.LanroVex_Common_BlockIdIsInvalid);
                    return;
                }

                bool? isNewBlockAdded = true;
                String blockType = this.cbxBlockTypeList.SelectedValue.ToString();
                string errorMessage = null;
                // The block is passed as "ID!Type", for example "B1!Pump". On failure the helper's
                // error message is shown.
                if (!MMPFSHelper.AddBlock((IAModel)m_RootModel, m_IsHierarchy, newBlockID + "!" + blockType, ref errorMessage))
                {
                    MessageUtil.ShowErrorMessage(errorMessage);
                    isNewBlockAdded = false;
                    return;
                }

                // The ID is read again from the text box; it matches newBlockID because nothing
                // has changed it since.
                this.NewBlockID = tbxNewBlockId.Text;
                this.DialogResult = isNewBlockAdded;
                this.Close();
            }

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {

            // Setting DialogResult on a window shown with ShowDialog already ends the dialog.
            this.DialogResult = false;
            this.Close();
        }

        private void rbtnCommonBlock_Checked(object sender, RoutedEventArgs e)
        {
            this.InitBlockTypeList();
        }

        private void rbtnFullBlockList_Checked(object sender, RoutedEventArgs e)
        {
            this.InitBlockTypeList();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.InitializeWindow();
        }

        private void SetOwner()
        {
            // The owner is set only when the resolved application is the concrete ApwnApplication
            // and its active window is a ValvoTecWindow; otherwise the dialog has no owner.
            ApwnApplication.ApwnApplication dsApp = UnityContainer.Resolve<IApwnApplication>() as ApwnApplication.ApwnApplication;
            if (dsApp == null)
            {
                return;
            }
            ValvoTecWindow window = dsApp.ActiveWindow as ValvoTecWindow;
            if (window != null)
            {
                this.Owner = window;
            }
        }

        private void tbxNewBlockId_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //This event is used to check when user is typing,
            //if typing a character not allowed in a block ID, it will be mark as handled to stop the process.
            TextBox textBox = sender as TextBox;
            // ".", "\", "/", "?", "=" and "_" are always blocked. "+", "-", "$", ",", ";" and ":"
            // are blocked only while the box is empty, which in effect keeps them from being the
            // first character typed. The check looks at whether the box is empty, not at the caret
            // position.
            if ((e.Text == ".") || (e.Text == "\\") || (e.Text == "//") || (e.Text == "/") ||
               (e.Text == "?") || (e.Text == "=") || (e.Text == "+" && String.IsNullOrEmpty(textBox.Text))
                || (e.Text == "-" && String.IsNullOrEmpty(textBox.Text)) || (e.Text == "_") || (e.Text == "$" && String.IsNullOrEmpty(textBox.Text)) ||
                (e.Text == ",")  && String.IsNullOrEmpty(textBox.Text) ||
                (e.Text == ";" &&  String.IsNullOrEmpty(textBox.Text)) ||
                (e.Text == ":" && String.IsNullOrEmpty(textBox.Text)))
            {
                // Marking the input as handled stops the character from reaching the text box.
                e.Handled = true;
            }
        }
        #endregion
    }
}
