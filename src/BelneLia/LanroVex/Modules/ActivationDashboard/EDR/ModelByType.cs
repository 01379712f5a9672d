namespace BelneLia.LanroVex.Modules.ActivationDashboard.EDR
{
    /// <summary>
    /// The block model name the activation lists under a case block type, and how it treats such
    /// blocks (exchanger, hierarchy or simple).
    /// </summary>
    class ModelByType
    {
        public ModelByType(string modelName, UnitOpType modelType)
        {
            this.modelName = modelName;
            this.modelType = modelType;
        }

        public readonly string modelName;

        public readonly UnitOpType modelType;
    }
}
