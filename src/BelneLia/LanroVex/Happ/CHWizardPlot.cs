using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// COM interop declaration of the engine's plot wizard plot, the class the plot wizard
    /// managers take as their context and that holds a plot's values. Created from its class id or
    /// a manager's ProgId; no managed body exists.
    /// </summary>
    [ComImport, Guid("25471305-53D0-4CDC-A7BB-2AD070019BAB")]
    public class CHWizardPlot
    {
        /// <summary>The values of the plot.</summary>
        public extern IHPlotVal PlotVal { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
