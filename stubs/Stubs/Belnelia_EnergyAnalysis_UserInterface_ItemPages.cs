// Stand-in for the maker's energy analysis item pages (Belnelia_EnergyAnalysis_UserInterface_ItemPages).
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Practices.Unity;

namespace Belnelia_EnergyAnalysis_UserInterface_ItemPages
{
    /// <summary>The subflowsheet selection page; edits are begun and cancelled by its host dialog.</summary>
    public partial class Project_Setup_SubflowsheetSelection : UserControl, IEditableObject
    {
        public Project_Setup_SubflowsheetSelection(IUnityContainer container)
        {
        }

        public void BeginEdit()
        {
        }

        public void CancelEdit()
        {
        }

        public void EndEdit()
        {
        }
    }
}
