/*
 * Code-behind for a ribbon contextual tab group whose content is defined in its XAML markup; the
 * constructor only loads that markup through InitializeComponent.
 */
using Microsoft.Practices.Unity;
using BelneLia.Visualisation.CommonShell;
using Infragistics.Windows.Ribbon;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for PlotContextualRibbonGroup.xaml
    /// </summary>
    public partial class PlotContextualRibbonGroup : ContextualTabGroup
    {
        #region Constructors

        public PlotContextualRibbonGroup()
        {
            InitializeComponent();
        }

        #endregion
    }
}
