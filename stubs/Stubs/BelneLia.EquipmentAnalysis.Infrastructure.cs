// Stand-in for the maker's equipment-analysis (pressure relief) infrastructure library
// (BelneLia.EquipmentAnalysis.Infrastructure): the contracts the program implements for it.
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.EquipmentAnalysis.Infrastructure
{
    /// <summary>The string tables and commands the relief-sizing tool uses to talk to the host case.</summary>
    public partial interface ISimMsgDictionary
    {
    }

    public partial interface ISimPSVNavigationStrings
    {
        string ObjectName { get; }

        string TankDirectory { get; }
    }

    public partial interface ISimPSVPropertyStrings
    {
    }

    public partial interface ISimUnitStrings
    {
    }

    public partial interface ISimPSVCommands
    {
    }

    /// <summary>The host side of the relief-sizing tool: dialogs and navigation it asks the host for.</summary>
    public partial interface IPSVMessager
    {
        string ShowSelectReferenceStreamDialog(string plantStreamsPath);

        void Initialize();

        void PSVAddRibbonToHost();

        void PSVRefreshUI();

        void UpdateTreeView(UpdateTreeViewEventArgs args);

        void LeavePSVEnvironment();

        /// <summary>Raised when the host's data the tool shows (its ribbon's states) changed.</summary>
        event System.EventHandler HostDataChangedEvent;
    }

    /// <summary>What the relief-sizing tool asks the host for to show in-context guidance in its views.</summary>
    public partial interface IEquipmentAnalysisInContextGuidanceAgent
    {
        UIElement CreateInContextGuidanceButtonForTabControl(TabControl target);

        void SetHelpId(UIElement element, int helpId);
    }
    public partial class UpdateTreeViewEventArgs : System.EventArgs
    {
        public bool IsFromRestoring { get; set; }
        public bool IfAnyMoveHierarchyOperation { get; set; }
    }
    /// <summary>A stream of the host case as the relief-sizing tool lists it.</summary>
    public partial class StreamInformation
    {
        public string Name { get; set; }

        public string DataPath { get; set; }

        public string Type { get; set; }

        public string SourceBlock { get; set; }

        public string DestBlock { get; set; }

        public bool IsUnAttached { get; set; }

        public bool IsInHierarchy { get; set; }

        public string ParentUnitOperationName { get; set; }
    }

    /// <summary>The kinds of pressure relief device.</summary>
    public enum ReliefDeviceType
    {
        Valve,
        RuptureDisk
    }
    /// <summary>The relief-sizing tool's settings shared by its views: the unit set they show values in.</summary>
    public static partial class Common
    {
        /// <summary>The unit sets of the tool.</summary>
        public enum eUnitSet
        {
            SI,
            ENG
        }

        public static eUnitSet PSVUnitSet { get; set; }
    }
}
