/*
 * Registers EquipmentAnalysisInContextGuidanceAgent as a singleton, so equipment-analysis screens
 * can obtain guidance buttons and tag elements with help ids. Tagged elements carry the
 * equipment-analysis help context, which InContextGuidanceManager routes through its PSV help
 * path.
 */
using System;
using System.Windows;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.MMControls;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.EquipmentAnalysis.PSVControlLibrary;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.InContextGuidance
{
    [Module(ModuleName = "BelneLia.LanroVex.Modules.InContextGuidance.InContextGuidanceModule")]
    public class InContextGuidanceModule : IModule
    {
        private readonly IUnityContainer _unityContainer;

        public InContextGuidanceModule(IUnityContainer unityContainer)
        {
            _unityContainer = unityContainer ?? throw new ArgumentNullException("unityContainer");
        }

        public void Initialize()
        {
            // A singleton lifetime means the agent's constructor, and the injection registration
            // inside it, runs once per container.
            _unityContainer.RegisterType<IEquipmentAnalysisInContextGuidanceAgent, EquipmentAnalysisInContextGuidanceAgent>(
                new ContainerControlledLifetimeManager()
            );
        }
    }

    internal class EquipmentAnalysisInContextGuidanceAgent : IEquipmentAnalysisInContextGuidanceAgent
    {
        public EquipmentAnalysisInContextGuidanceAgent()
        {
            // Allows guidance buttons to be injected automatically into BaseUserControl content.
            MMInContextGuidanceButton.RegisterContentControlToAllowInjection(typeof(BaseUserControl));
        }

        public UIElement CreateInContextGuidanceButtonForTabControl(TabControl target)
        {
            // Automatic injection is turned off for this tab control so it does not also receive
            // an injected button; the caller places the returned button itself.
            MMInContextGuidanceButton.SetSuppressAutoInjection(target, true);
            return new MMInContextGuidanceButton
            {
                VerticalAlignment = VerticalAlignment.Center
            };
        }

        public void SetHelpId(UIElement element, int helpId)
        {
            MMInContextGuidance.SetHelpContext(element, InContextGuidanceManager.HelpContextOfEquipmentAnalysis);
            MMInContextGuidance.SetHelpId(element, helpId);
        }
    }
}
