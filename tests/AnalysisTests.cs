using BelneLia.LanroVex.Modules.UnitsProvider;
using Xunit;

namespace Tests
{
    public class AnalysisTests
    {
        [Fact]
        public void HeatCurvePathGetsZeroBasedStreamIndex()
        {
            Assert.Equal("Top.Data.Blocks.B1.Output.Prop Data.HCURVE.#2.#2.TEMP",
                PathHappDataAccessorConverter.ConvertPath("Top.Data.Blocks.B1.Output.Prop Data.HCURVE.#2.3.TEMP"));
        }

        [Fact]
        public void PathWithoutHeatCurveSegmentStaysAsItIs()
        {
            const string path = "Top.Data.Blocks.HCU1.Input.#2.3.TEMP";
            Assert.Equal(path, PathHappDataAccessorConverter.ConvertPath(path));
        }
    }
}
