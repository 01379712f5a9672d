/*
 * Tests the static path helpers used by the profile plot, the stream report and the variable
 * converter, the time slider's label maths, and the parser and tree lookups of PFSVDataConverter.
 * The parser tests feed single layout lines to MatchLine, which returns a position that GetInt,
 * GetString and GetFloat then advance by ref, one token at a time. The tree tests build a small
 * in-memory flowsheet from Acs objects and give it to the converter through Top, a minimal
 * IAdbTop.
 */
using BelneLia.Adb.Acs;
using BelneLia.Adb.Interfaces;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using Xunit;

namespace Tests
{
    public class FlowsheetTests
    {
        [Fact]
        public void PlotPathsAreShortenedForTheProfilePlot()
        {
            // The block's name is what remains: "Top.appModel", "Data.Blocks" and the trailing
            // ".Plots.P1" are all dropped.
            Assert.Equal("B1", CxsPathHelper.GetBatchSepHierarchyPath("Top.appModel.Data.Blocks.B1.Plots.P1"));
            Assert.Equal("S1", CxsPathHelper.GetVariableSimplePath("Top.appModelV8.Data.Streams.S1"));
            // The padded name is trimmed and then given the "Top.appModelV8." prefix.
            Assert.Equal("Top.appModelV8.B1", CxsPathHelper.EnsurePrefix(" B1 "));
        }

        [Fact]
        public void StreamReportPathsOfTopLevelAndNestedBlocksAndStreams()
        {
            // A path that is already full is returned unchanged.
            Assert.Equal("Top.appModelV8.Blocks.B1", BelneLia.LanroVex.UtilitiesHelper.GetBlockObjectFullPath("Top.appModelV8.Blocks.B1"));
            // Each dot of the short form marks one level, and "Data.Blocks" is put between the
            // levels: "H1.B2" becomes "Top.appModelV8.Blocks.H1.Data.Blocks.B2".
            Assert.Equal("Top.appModelV8.Blocks.H1.Data.Blocks.B2", BelneLia.LanroVex.UtilitiesHelper.GetBlockObjectFullPath("H1.B2"));
            Assert.Equal("Top.appModelV8.Streams.S1", BelneLia.LanroVex.UtilitiesHelper.GetStreamObjectFullPath("Top.appModelV8.Streams.S1"));
        }

        [Fact]
        public void PlottedVariablePathSplitsIntoRecordAndVariable()
        {
            const string path = "Cxs:Top.appModelV8.Blocks.H.Data.Blocks.B1.Input.TEMP";
            // The "Cxs:" tag, the model prefix and the "Blocks" and "Data.Blocks" parts are
            // stripped, which leaves "H.B1" as the record and "TEMP" as the variable.
            Assert.Equal("H.B1", CxsAndAdsPathConverter.GetRecordPath(path));
            Assert.Equal("TEMP", CxsAndAdsPathConverter.GetVariableName(path));
            // An equation-oriented path keeps only the name between the "!...!" flowsheet part and
            // the first dot.
            Assert.Equal("PUMP", CxsAndAdsPathConverter.GetRecordPath("!EO Flowsheet!PUMP.BLK.PP"));
            // The "Top.appModel" prefix without "V8" is accepted too.
            Assert.Equal("S1", CxsAndAdsPathConverter.GetRecordPath("Top.appModel.Streams.S1.Output.MASSFLOW"));
        }

        [Fact]
        public void TimeSliderLabelsStartAtTheSmallerTimeAndStayInsideTheRange()
        {
            // The range ends are given larger first (100, then 0), and the labels must still start
            // at 0.
            var labels = TimeSliderLabelHelper.CalculateSliderLabels(100, 0, 500, 60);
            Assert.Equal(0, labels[0].X);
            Assert.Equal(0, labels[0].Y);
            Assert.True(labels.Count > 2);
            for (int i = 1; i < labels.Count; i++)
            {
                // Each label's time is greater than the one before it and stays below the end of
                // the range at 100.
                Assert.True(labels[i].Y > labels[i - 1].Y && labels[i].Y < 100);
            }
            // A range whose two ends are equal gets exactly one label.
            Assert.Single(TimeSliderLabelHelper.CalculateSliderLabels(5, 5, 500, 60));
        }

        [Fact]
        public void PfsLayoutLinesAreReadTokenByToken()
        {
            const string header = "# of PFS Objects = 12";
            // MatchLine returns the position just past the matched text, which is where the number
            // starts.
            int pos = PFSVDataConverter.MatchLine(header, "# of PFS Objects = ");
            Assert.Equal(12, PFSVDataConverter.GetInt(header, ref pos));
            const string id = "ID:  \"B 1\" next";
            pos = PFSVDataConverter.MatchLine(id, "ID:");
            // Quotes are removed from a quoted token, and the space inside them is kept.
            Assert.Equal("B 1", PFSVDataConverter.GetString(id, ref pos));
            Assert.Equal("next", PFSVDataConverter.GetString(id, ref pos));
            // Once the line is used up, GetString returns an empty string rather than throwing.
            Assert.Equal("", PFSVDataConverter.GetString(id, ref pos));
            // A line that does not start with the expected text gives position 0.
            Assert.Equal(0, PFSVDataConverter.MatchLine("STREAM", "BLOCK"));
        }

        [Fact]
        public void PfsLayoutCoordinatesAreReadWithADotUnderAnyLocale()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // German formatting uses a comma as the decimal mark, so reading "1.5" by the
                // current culture would not give 1.5.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                const string at = "At 1.5 -2.25";
                int pos = PFSVDataConverter.MatchLine(at, "At");
                Assert.Equal(1.5f, PFSVDataConverter.GetFloat(at, ref pos));
                Assert.Equal(-2.25f, PFSVDataConverter.GetFloat(at, ref pos));
            }
            finally
            {
                // The culture is restored in finally so that a failed assert does not leave German
                // formatting for later tests.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void HierarchyPathFindsTheSimulationFlowsheetOfEachLevel()
        {
            // A two-level tree is built: the main flowsheet holds the hierarchy block H1, and H1's
            // "Simulation" sub-flowsheet holds B1.
            var main = new AcsFlowsheet();
            var sub = new AcsFlowsheet();
            var hierarchy = new AcsBlock { ID = "H1" };
            hierarchy.SubFlowsheets.Append("Simulation", sub);
            main.Blocks.Append("H1", hierarchy);
            sub.Blocks.Append("B1", new AcsBlock { ID = "B1" });
            var top = new Top(new AcsTopRecord(null) { Flowsheet = main });

            // An empty path means the top flowsheet, and "H1" means H1's Simulation sub-flowsheet.
            Assert.Same(main, PFSVDataConverter.GetADSFlowsheet(top, ""));
            Assert.Same(sub, PFSVDataConverter.GetADSFlowsheet(top, "H1"));
            // B1 has no sub-flowsheet, and X does not exist at the top level, so both lookups give
            // null.
            Assert.Null(PFSVDataConverter.GetADSFlowsheet(top, "H1.B1"));
            Assert.Null(PFSVDataConverter.GetADSFlowsheet(top, "X.H1"));
        }

        [Fact]
        public void DrawingDataIsFoundOnTheBlocksOrStreamsOfTheTopFlowsheet()
        {
            var main = new AcsFlowsheet();
            main.Blocks.Append("B1", new AcsBlock { ID = "B1" });
            var top = new Top(new AcsTopRecord(null) { Flowsheet = main });
            // A block that carries no drawing data is not enough.
            Assert.False(PFSVDataConverter.CheckADSForPFSData(top));

            // A stream that carries a PfsStream makes the check succeed.
            main.Streams.Append("S1", new AcsStream { ID = "S1", PfsStream = new AcsPfsStream(top) });
            Assert.True(PFSVDataConverter.CheckADSForPFSData(top));
        }

        /// <summary>
        /// Returns the record it was constructed with, and its PurgeCache does nothing.
        /// </summary>
        private class Top : IAdbTop
        {
            private readonly object _record;

            public Top(object record)
            {
                _record = record;
            }

            public object TopRecord()
            {
                return _record;
            }

            public void PurgeCache()
            {
            }
        }
    }
}
