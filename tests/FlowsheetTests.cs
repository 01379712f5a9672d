using BelneLia.LanroVex.Modules.SpecChemPlot;
using Xunit;

namespace Tests
{
    public class FlowsheetTests
    {
        [Fact]
        public void PlotPathsAreShortenedForTheProfilePlot()
        {
            Assert.Equal("B1", CxsPathHelper.GetBatchSepHierarchyPath("Top.appModel.Data.Blocks.B1.Plots.P1"));
            Assert.Equal("S1", CxsPathHelper.GetVariableSimplePath("Top.appModelV8.Data.Streams.S1"));
            Assert.Equal("Top.appModelV8.B1", CxsPathHelper.EnsurePrefix(" B1 "));
        }

        [Fact]
        public void PlottedVariablePathSplitsIntoRecordAndVariable()
        {
            const string path = "Cxs:Top.appModelV8.Blocks.H.Data.Blocks.B1.Input.TEMP";
            Assert.Equal("H.B1", CxsAndAdsPathConverter.GetRecordPath(path));
            Assert.Equal("TEMP", CxsAndAdsPathConverter.GetVariableName(path));
            Assert.Equal("PUMP", CxsAndAdsPathConverter.GetRecordPath("!EO Flowsheet!PUMP.BLK.PP"));
            Assert.Equal("S1", CxsAndAdsPathConverter.GetRecordPath("Top.appModel.Streams.S1.Output.MASSFLOW"));
        }

        [Fact]
        public void TimeSliderLabelsStartAtTheSmallerTimeAndStayInsideTheRange()
        {
            var labels = TimeSliderLabelHelper.CalculateSliderLabels(100, 0, 500, 60);
            Assert.Equal(0, labels[0].X);
            Assert.Equal(0, labels[0].Y);
            Assert.True(labels.Count > 2);
            for (int i = 1; i < labels.Count; i++)
            {
                Assert.True(labels[i].Y > labels[i - 1].Y && labels[i].Y < 100);
            }
            Assert.Single(TimeSliderLabelHelper.CalculateSliderLabels(5, 5, 500, 60));
        }
    }
}
