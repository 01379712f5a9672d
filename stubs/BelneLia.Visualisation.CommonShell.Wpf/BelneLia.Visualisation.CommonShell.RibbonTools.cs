// Stand-in for the ribbon tools of the maker's shell library (BelneLia.Visualisation.CommonShell.RibbonTools):
// the workspace-layout dialogs.
using System.Windows;

namespace BelneLia.Visualisation.CommonShell.RibbonTools
{
    public partial class SaveWorkspaceLayoutDialog : Window
    {
    }

    public partial class ManageSavedLayoutsDialog : Window
    {
    }
}
