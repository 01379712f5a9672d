// Stand-in for the MM dialogs library (BelneLia.LanroVex.MMDialogs.Modules.Dialogs).
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.LanroVex.MMDialogs.Modules.Dialogs
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class DialogsModule : IModule
    {
        public void Initialize()
        {
        }
    }
}
