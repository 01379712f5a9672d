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
    public partial class DashboardPanel : System.Windows.Controls.UserControl
    {
        public static readonly System.Windows.DependencyProperty IsApplicableProperty =
            System.Windows.DependencyProperty.Register("IsApplicable", typeof(bool), typeof(DashboardPanel), new System.Windows.PropertyMetadata(false));

        public static readonly System.Windows.DependencyProperty IsTurnedOffProperty =
            System.Windows.DependencyProperty.Register("IsTurnedOff", typeof(bool), typeof(DashboardPanel), new System.Windows.PropertyMetadata(false));

        public bool IsApplicable
        {
            get { return (bool)GetValue(IsApplicableProperty); }
            set { SetValue(IsApplicableProperty, value); }
        }

        public bool IsTurnedOff
        {
            get { return (bool)GetValue(IsTurnedOffProperty); }
            set { SetValue(IsTurnedOffProperty, value); }
        }

        public bool IsExpanded { get; set; }
    }
}

namespace BelneLia.ActivationDashboard.Infrastructure.Controls
{
    /// <summary>What the dashboard's status control shows.</summary>
    public enum StatusControlDisplayMode
    {
        SimChanged,
        Complete
    }
}
