using System.Globalization;
using System.Threading;
using BelneLia.LanroVex.Modules.PSV;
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

        [Fact]
        public void ReliefToolFlashCommandsKeepThePointUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var commands = new LanroVexPSVSimulationCommands().PSVCommands as LanroVexPSVCommands;
                Assert.Equal("PHFlash 101325.5 -2.5", commands.Flash_PH(101325.5, -2.5));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ReliefNodeKeyEndsBeforeTheLastStreamsSegment()
        {
            var strings = new LanroVexPSVNavigationStrings();
            Assert.Equal("Top.A.Streams.S1.B", strings.ExtractPsvNodeKey("Top.A.Streams.S1.B.Streams.S2"));
            Assert.Equal("Top.A", strings.ExtractPsvNodeKey("Top.A"));
        }
    }
}
