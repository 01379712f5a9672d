// Stand-in for the activation dashboard infrastructure library (BelneLia.ActivationDashboard.Infrastructure).
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.ActivationDashboard.Infrastructure
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class Module : IModule
    {
        public void Initialize()
        {
        }
    }
}

namespace BelneLia.ActivationDashboard.Infrastructure
{

    /// <summary>The activation dashboard panel of the shell.</summary>
    public partial class DashboardPanel : System.Windows.Controls.UserControl { }
}

namespace BelneLia.ActivationDashboard.Infrastructure.Controls
{
    /// <summary>What the dashboard's status control shows.</summary>
    public enum StatusControlDisplayMode
    {
        SimChanged
    }
}
