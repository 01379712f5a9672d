namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    using BelneLia.LanroVex.Modules.ApwnApplication;
    using BelneLia.AspenCxs;
    using BelneLia.AspenCxs.CxsViewModel;
    using Microsoft.Practices.Unity;
    using ValvoTec;
    using System.Windows.Controls;

    using BelneLia.LanroVex.MMControls;
    using BelneLia.LanroVex.Localization;


    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Modules.TormedorDialogs;

    /// <summary>
    /// CustomizeRibbonDialogViewModel class is the view model for
    /// the Customize Ribbon dialog and acts as the datacontext for the dialog.
    /// </summary>
    public class CustomizeRibbonDialogViewModel : MMViewModel, optionChildViewModel
    {
        /// <summary>
        /// The property declaration for the lstpPureDataBanks_filesymnam
        /// </summary>
        public static readonly CxvPropertyDeclaration LstpBinaryDataBank_filesymnam_Property =
            CxvPropertyDeclaration.Register(
                "lstpPureDataBanks_filesymnam",
                typeof(CustomizeRibbonDialogViewModel),
                new CxvVariableProperty
                {
                    ExposeAs = CxvVariableTypeCode.NS_REAL_10,
                    DataPath = "Top.appModelV8.Settings.purebank",
                    AllowSort = true
                });

        /// <summary>
        /// stores changed value 
        /// </summary>
        private bool m_changed;

        /// <summary>
        /// Initializes a new instance of the CustomizeRibbonDialogViewModel class.
        /// </summary>
        /// <param name="container">the Unity container.</param>
        public CustomizeRibbonDialogViewModel(IUnityContainer container)
        {
            this.UnityContainer = container;
            // This starts as false, and no change notification is raised for it.
            this.Changed = false;
        }

        /// <summary>
        /// Gets the pure data bank file symbolic names.
        /// </summary>
        /// <value>The pure data bank file symbolic names.</value>
        public object lstpPureDataBanks_filesymnam
        {
            get
            {
                // The getter reads the value through the property declaration, which is bound to
                // the Settings.purebank path.
                return this.GetValue(LstpBinaryDataBank_filesymnam_Property);
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether changes have been made to selection.
        /// </summary>
        public bool Changed
        {
            get
            {
                return this.m_changed;
            }

            // The change notification fires only when the value is set to true; resetting it to
            // false raises no event.
            set
            {
                this.m_changed = value;
                if (this.m_changed == true)
                {
                    this.OnPropertyChanged("Changed");
                }
            }
        }

        /// <summary>
        /// Gets the name of the help file to be open.
        /// </summary>
        public string HelpFile
        {
            get
            {
                return "userguide1.chm";
            }
        }


        /// <summary>
        /// Method to reset the changed flag when values have been changed.
        /// </summary>
        public void SaveValues()
        {
            // Nothing happens when there are no changes to clear.
            if (!this.Changed)
            {
                return;
            }

             // Setting the flag to false raises no change notification, so bound views are not
             // told that it was cleared.
             Changed = false;
        }
    }
}
