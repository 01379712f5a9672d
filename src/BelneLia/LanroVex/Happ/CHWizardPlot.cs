namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// The engine's plot wizard object: a plot wizard manager sets its context, and it hands out
    /// the plot values it was given.
    /// </summary>
    public class CHWizardPlot
    {
        public IHPlotVal PlotVal { get; set; }
    }
}
