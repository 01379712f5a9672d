using System.Linq;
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
    }
}
