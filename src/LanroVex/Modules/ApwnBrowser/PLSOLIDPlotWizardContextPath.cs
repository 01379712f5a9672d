namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Context paths of the solids plot wizard (WpfPLSOLID) relative to the form's node, in the form
    /// the other plot wizard rules use ("" is the node's own record, "@parent" its parent).
    /// </summary>
    internal static class PLSOLIDPlotWizardContextPath
    {
        /// <summary>The solids plots of a block's forms read the streams of the block itself.</summary>
        public const string Stream = "";
    }
}
