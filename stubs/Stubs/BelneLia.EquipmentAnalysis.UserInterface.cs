// Stand-in for the equipment analysis (PSV) user interface library (BelneLia.EquipmentAnalysis.UserInterface).
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;

namespace BelneLia.EquipmentAnalysis.UserInterface
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Infragistics.Windows.Ribbon;
    /// <summary>One open safety case.</summary>
    public partial class PSVCase
    {
        public string CaseKey { get; set; }
    }

    /// <summary>The safety (relief valve) application; no safety engine here: no case opens.</summary>
    public partial class PSVApplication
    {
        /// <summary>Whether a hierarchy was moved since the safety environment was last entered; kept as set.</summary>
        public bool IfAnyMoveHierarchyOperation { get; set; }

        public PSVCase ActiveCase { get; private set; }

        public bool OpenNewPSVCase(BelneLia.Adb.Interfaces.IAdbTop top, string caseKey, string documentPath) { return false; }
        public void CloseDocument(string caseKey) { }
        public bool PsvDocumentIsDirty(string caseKey) { return false; }
        public void ClearPsvDocumentIsDirty(string caseKey) { }
        public void EnterSafetyEnvironment(string caseKey, List<(string TabName, string FormFilePath)> psvsToBeDeleted) { }
        public void ExitSafetyEnvironment() { }
        public void StartPSVAction2(string text) { }

        /// <summary>Shows the safety form of the given name; no safety engine here, so none.</summary>
        public void ViewPSVForm(string formName) { }

        public void ResetStreamForUnconnectedPSV(string scenarioPath) { }
    }

    /// <summary>
    /// The relief-sizing tool's home tab of the ribbon (named PSVHome): a group with the named
    /// toggle tools that add a relief valve or a rupture disk, found in the tab's name scope. Its
    /// data is the host (the tools' bindings read it), read again when the host's data changes.
    /// </summary>
    public partial class PSVHomeRibbon : RibbonTabItem
    {
        private readonly List<FrameworkElement> _qatControls = new List<FrameworkElement>();

        public PSVHomeRibbon(BelneLia.EquipmentAnalysis.Infrastructure.IPSVMessager host)
        {
            DataContext = host;
            host.HostDataChangedEvent += (sender, e) => { DataContext = null; DataContext = host; };
            Name = "PSVHome";
            Header = "Home";
            var names = new NameScope();
            NameScope.SetNameScope(this, names);
            var group = new RibbonGroup { Caption = "Add" };
            foreach (ToggleButtonTool tool in new[] { new ToggleButtonTool { Name = "tbt_AddPSV", Caption = "Add PSV" }, new ToggleButtonTool { Name = "tbt_AddRuptureDisk", Caption = "Add Rupture Disk" } })
            {
                group.Items.Add(tool);
                names.RegisterName(tool.Name, tool);
            }
            RibbonGroups.Add(group);
        }

        /// <summary>The tab's tools placed on the quick access toolbar; the stand-in tab places none.</summary>
        public List<FrameworkElement> GetQatControls()
        {
            return _qatControls;
        }
    }
}

namespace BelneLia.EquipmentAnalysis.UserInterface.PSVBrowser.New
{
    /// <summary>The model of the pressure relief navigator.</summary>
    public partial class PSVTreeNavigatorViewModel
    {
        /// <summary>Whether the navigator's items are enabled; follows the active document.</summary>
        public bool IsNavigatorItemEnabled { get; private set; }

        public void ActiveDocumentChanged(bool enableNavigatorItem) { IsNavigatorItemEnabled = enableNavigatorItem; }
    }
}
