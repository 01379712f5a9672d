// Stand-in for the activation dashboard infrastructure library (BelneLia.ActivationDashboard.Infrastructure).
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;

namespace BelneLia.ActivationDashboard.Infrastructure
{
    /// <summary>A stand-in module: the program's module catalog names it; it registers where the exchanger design program is.</summary>
    public partial class Module : IModule
    {
        private readonly IUnityContainer _container;

        public Module(IUnityContainer container)
        {
            _container = container;
        }

        public void Initialize()
        {
            _container.RegisterType<Contracts.IEDRActivationParams, EDRActivationParams>(new ContainerControlledLifetimeManager());
        }
    }

    /// <summary>Where the exchanger design program is installed and the version the program asks for; none is installed here.</summary>
    public partial class EDRActivationParams : Contracts.IEDRActivationParams
    {
        public string BjacVersion { get; private set; }

        public bool IsExchangerComponentInstalled
        {
            get { return false; }
        }

        public void SetBjacVersion(string version)
        {
            BjacVersion = version;
        }

        public string BJacTop()
        {
            return string.Empty;
        }
    }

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
