namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// This class is used to save the apwn status, which is the information of display item currently in the cxs mode currently.
    /// </summary>
    public class ApwnCurrentObject
    {
        /// <summary>
        /// Plain holder for the navigator item currently shown. The strings default to null and
        /// ObjectType defaults to 0.
        /// </summary>
        public ApwnCurrentObject() { }


        /// <summary>
        /// The ModelType is the current model type.  Currently only Simulation and EO model has this field.
        /// 
        /// </summary>
        public string ModelType
        {
            get;
            set;
        }

        /// <summary>
        /// The ObjectName is the name of current item in navigator tree.
        /// 
        /// </summary>
        public string ObjectName
        {
            get;
            set;
        }

        /// <summary>
        /// The ObjectType is the item type of current item in navigator tree.
        /// 
        /// </summary>
        public int ObjectType
        {
            get;
            set;
        }
        /// <summary>
        /// The Navigator Path is the object full path for currently selected node in the navigator tree.
        /// 
        /// </summary>
        public string ObjectNavigatorPath
        {
            get;
            set;
        }
    }
}
