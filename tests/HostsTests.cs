/*
 * Tests the XML that the plot host keeps its extra curves in, and the working folders made when a
 * compound file is opened.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.LanroVex.Modules.ApwnApplication;
using Xunit;

namespace Tests
{
    [Collection("Compound files")] // ApwnCompoundFile keeps one package for all callers
    public class HostsTests
    {
        [Fact]
        public void PlotScreenStateSavesOneItemPerPlotValueOnOneLineAndReadsNothingFromNoXml()
        {
            // The plot host keeps its extra curves in its screen state through these two methods.
            Assert.Null(ApwnPfsPlotScreenState.SavePlotValues(null));
            // An empty list saves nothing, just as null does.
            Assert.Null(ApwnPfsPlotScreenState.SavePlotValues(new IPlotValue[0]));

            // Two default plot values must give one Item element each, with the whole XML written
            // on a single line.
            string text = ApwnPfsPlotScreenState.SavePlotValues(new IPlotValue[] { new PlotValue(), new PlotValue() });

            Assert.Equal(2, XElement.Parse(text).Elements("Item").Count());
            Assert.DoesNotContain("\n", text);
            // Text that is not XML, and null, both read as an empty list instead of throwing.
            Assert.Empty(ApwnPfsPlotScreenState.TryParsePlotValues("not xml"));
            Assert.Empty(ApwnPfsPlotScreenState.TryParsePlotValues(null));
        }

        [Fact]
        public void OpeningACompoundFileMakesAWorkingFolderNamedAfterItAndAnotherWhileThatHoldsNoBackup()
        {
            // A new folder for each run keeps folders from earlier runs from changing the "Plant"
            // and "Plant_1" names.
            string dir = Path.Combine(Path.GetTempPath(), "apwn-hosts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string rootFile;
                string work = dir;
                // work is passed by ref and the call changes it, which is why it is set back to
                // dir before the second open; the space before ".apwz" is dropped from the
                // folder's name.
                ApwnCompoundFile.OpenCompoundFile(Path.Combine(dir, "Plant .apwz"), out rootFile, ref work);
                Assert.True(Directory.Exists(Path.Combine(dir, "Plant")));

                work = dir;
                ApwnCompoundFile.OpenCompoundFile(Path.Combine(dir, "Plant .apwz"), out rootFile, ref work);
                // Opening the same file again creates "Plant_1" next to the first folder.
                Assert.True(Directory.Exists(Path.Combine(dir, "Plant_1")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
