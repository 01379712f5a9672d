using System.Collections;
using System.Drawing;
using System.IO;
using System.Resources;
using BelneLia.LanroVex.Localization;
using Xunit;

namespace Tests
{
    public class StringsTests
    {
        [Fact]
        public void ShellStringsLoadFromTheEmbeddedResources()
        {
            // The XAML of the convergence panel and the variable finder reads these by x:Static.
            Assert.False(string.IsNullOrEmpty(ApwnResources.ConvergencePanel_New));
            Assert.False(string.IsNullOrEmpty(VariableFinderResources.Name));

            // SpinBox fills the range message with the value and both limits.
            string text = string.Format(ApwnResources.ValueOutOfRange, 12, 1, 10);
            Assert.Contains("12", text);
            Assert.Contains("10", text);

            // The flowsheet's continuous-direction prompt rewrites this phrase of the batch message.
            Assert.Contains("batch child hierarchies", ApwnResources.BatchProcessDataLossDialogMessage);
        }

        [Fact]
        public void CostingStatusFromTheEngineIsTranslatedThroughTheResources()
        {
            // The shell's status bar shows the costing engine's English status through this map;
            // building it reads every EconomicAnalysisResouce string once.
            Assert.Equal(EconomicAnalysisResouce.costActivated, BelneLia.LanroVex.CostStringsFromIcarus.LocalizateCostString("Costing: Activated"));
            Assert.Equal(string.Empty, BelneLia.LanroVex.CostStringsFromIcarus.LocalizateCostString(null));
        }

        [Fact]
        public void CatalogueIconIsAResourceOfTheShellAssembly()
        {
            // ImageResources asks for "pack://application:,,,/<assembly>;component/Images/apw.ico";
            // WPF keeps that part in <assembly>.g.resources under its lowercased path, and the sized
            // overload hands the stream to System.Drawing's Icon.
            var assembly = typeof(ApwnResources).Assembly;
            using (var stream = assembly.GetManifestResourceStream("ValvoTec.g.resources"))
            using (var reader = new ResourceReader(stream))
            {
                Stream icon = null;
                foreach (DictionaryEntry entry in reader)
                {
                    if ((string)entry.Key == "images/apw.ico")
                        icon = (Stream)entry.Value;
                }
                Assert.NotNull(icon);
                Assert.Equal(16, new Icon(icon, new Size(16, 16)).Width);
            }
        }
    }
}
