// Stand-in for the simulation engine's WPF library (BelneLia.LanroVex.WpfSimdll).
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.LanroVex.WpfSimdll
{
    using System.Collections.Generic;
    using System.Windows;
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class SimdllModule : IModule
    {
        public void Initialize()
        {
        }
    }

    /// <summary>The engine's prompt before reinitializing a run; the stand-in has no text of its own.</summary>
    public static partial class Reinit
    {
        public static string GetPrompt()
        {
            return string.Empty;
        }
    }

    /// <summary>The view model of the engine's equation-oriented reinitialize dialog.</summary>
    public partial class EOReinitDlgViewModel
    {
        /// <summary>The scope the dialog reinitializes; kept as set.</summary>
        public static string gScope;
    }

    /// <summary>Finds a node of the control panel's calculation sequence by name.</summary>
    public partial class ControlPaneFindNodeDlg : Window
    {
        public ControlPaneFindNodeDlg(IEnumerable<string> names)
        {
            Names = new List<string>(names);
        }

        /// <summary>The names to choose from.</summary>
        public IList<string> Names { get; private set; }

        /// <summary>The name chosen; none before the user chooses.</summary>
        public string SelectedName { get; set; }
    }
}
