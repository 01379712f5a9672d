/*
 * Tests how form screens are matched and navigated, and how the working folder of a compound
 * document is deleted. xUnit creates a new instance for each test, so every test gets its own
 * uniquely named temporary directory from the constructor, and Dispose deletes it recursively.
 */
using System;
using System.IO;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.Visualisation.CommonShell;
using Xunit;

namespace Tests
{
    public class FormsTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "apwn-forms-" + Guid.NewGuid().ToString("N"));

        public FormsTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void FormScreenIsReusedForTheSameNodeKeyOnlyAndNavigatesByIt()
        {
            // A screen that is already open is reused only for a request with an equal key, and
            // the key also serves as its navigator path.
            var open = new ApwnFormScreenSubject { Key = "Blocks.B1" };

            Assert.True(open.SatisfiesScreenRequirements(new ApwnFormScreenSubject { Key = "Blocks.B1" }));
            Assert.False(open.SatisfiesScreenRequirements(new ApwnFormScreenSubject { Key = "Blocks.B2" }));
            Assert.Equal("Blocks.B1", ((IPathNavigatorScreenSubject)open).NavigatorPath);
        }

        [Fact]
        public void ClosingACompoundDocumentDeletesItsWorkingFolder()
        {
            // The current directory is saved and then restored in finally, so a change made by
            // DeleteTempFiles cannot affect other tests.
            string cwd = Directory.GetCurrentDirectory();
            string work = Path.Combine(_dir, "Plant");
            Directory.CreateDirectory(Path.Combine(work, "sub"));
            // A file in a subfolder makes sure the deletion is recursive.
            File.WriteAllText(Path.Combine(work, "sub", "Plant.bkp"), "bkp");

            try
            {
                // A null folder must be accepted without throwing.
                ApwnCompoundFile.DeleteTempFiles(null);
                ApwnCompoundFile.DeleteTempFiles(work);
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }

            // The working folder and everything in it are gone, while its parent folder, the
            // test's own directory, remains.
            Assert.False(Directory.Exists(work));
            Assert.True(Directory.Exists(_dir));
        }
    }
}
