// Stand-in for the maker's MM controls library (BelneLia.LanroVex.MMControls): its module, the
// forms manager and the in-context guidance attached properties.
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.LanroVex.MMControls
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class MMControlsModule : IModule
    {
        public void Initialize()
        {
        }
    }

    /// <summary>Keeps where the form assemblies are, which files they are and where their list is cached.</summary>
    public static partial class FormsManager
    {
        public static string FormsFolder { get; private set; }
        public static string FormsListFile { get; private set; }
        public static string FormsAssemblyFileFilter { get; private set; }

        public static void Initialize(string formsFolder, string formsListFile, string AssemblyFileFilter)
        {
            FormsFolder = formsFolder;
            FormsListFile = formsListFile;
            FormsAssemblyFileFilter = AssemblyFileFilter;
        }
    }

    /// <summary>The help file and topic that in-context guidance shows for an element.</summary>
    public static partial class MMInContextGuidance
    {
        public static readonly DependencyProperty HelpFileProperty =
            DependencyProperty.RegisterAttached("HelpFile", typeof(string), typeof(MMInContextGuidance), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty HelpIdProperty =
            DependencyProperty.RegisterAttached("HelpId", typeof(int), typeof(MMInContextGuidance), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetHelpFile(DependencyObject element) { return (string)element.GetValue(HelpFileProperty); }
        public static void SetHelpFile(DependencyObject element, string value) { element.SetValue(HelpFileProperty, value); }
        public static int GetHelpId(DependencyObject element) { return (int)element.GetValue(HelpIdProperty); }
        public static void SetHelpId(DependencyObject element, int value) { element.SetValue(HelpIdProperty, value); }
    }

    /// <summary>The in-context guidance button; whether an element's template carries it.</summary>
    public partial class MMInContextGuidanceButton
    {
        public static readonly DependencyProperty UsedInTemplateProperty =
            DependencyProperty.RegisterAttached("UsedInTemplate", typeof(bool), typeof(MMInContextGuidanceButton), new PropertyMetadata(false));

        public static bool GetUsedInTemplate(DependencyObject element) { return (bool)element.GetValue(UsedInTemplateProperty); }
        public static void SetUsedInTemplate(DependencyObject element, bool value) { element.SetValue(UsedInTemplateProperty, value); }
    }

    public partial class NumericSpinBox : Control
    {
        public int? Value { get; set; }

        public int LowerLimit { get; set; }

        public int UpperLimit { get; set; }
    }

    public partial class MMValueEdit : Control
    {
    }

    public partial class MMScrollArea : Control
    {
    }

    public partial class LineWeightPicker : Control
    {
    }

    public partial class LineStylePicker : Control
    {
    }

    public partial class ColorPicker : Control
    {
    }
}

namespace BelneLia.LanroVex.MMControls
{
    /// <summary>Base of the screens' view models; keeps the view it serves.</summary>
    public partial class MMViewModel : BelneLia.AspenCxs.CxsViewModel.CxvViewModel
    {
        public object View { get; set; }
    }
}
