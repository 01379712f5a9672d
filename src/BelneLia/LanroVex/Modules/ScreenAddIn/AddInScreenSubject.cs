namespace BelneLia.LanroVex.Modules.ScreenAddIn
{
    using System;
    using BelneLia.Visualisation.CommonShell;

    /// <summary>
    /// Represents an subject that is be used to create screen using add in.
    /// </summary>
    public class AddInScreenSubject : ScreenSubject
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the add in module type.
        /// </summary>
        public Type AddInType
        {
            get;
            set;
        }
        #endregion
    }
}
