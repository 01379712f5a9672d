using System;
using System.IO;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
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
        public void SaveAsCopiesTheCaseFolderWithItsSubfoldersButNotItsLockFile()
        {
            string source = Path.Combine(_dir, "case");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "case.bkp"), "bkp");
            File.WriteAllText(Path.Combine(source, "PROJECT.LCK"), "lock");
            File.WriteAllText(Path.Combine(source, "sub", "data.txt"), "data");
            string target = Path.Combine(_dir, "copy");

            ApwnDocument.DirectoryCopy(source, target, true);

            Assert.Equal("bkp", File.ReadAllText(Path.Combine(target, "case.bkp")));
            Assert.Equal("data", File.ReadAllText(Path.Combine(target, "sub", "data.txt")));
            Assert.False(File.Exists(Path.Combine(target, "PROJECT.LCK")));
        }

        [Fact]
        public void WriteCheckRefusesAMissingFolderAndLeavesNoProbeFileBehind()
        {
            Assert.True(ApwnDocument.CheckWritePersission(new DirectoryInfo(_dir)));
            Assert.Empty(Directory.GetFiles(_dir));
            Assert.False(ApwnDocument.CheckWritePersission(new DirectoryInfo(Path.Combine(_dir, "missing"))));
        }

        [Fact]
        public void WindowTitleStartsWithTheCaseFileAndNamesTheProgram()
        {
            string title = ApwnApplication.FormatAppliactionTitle("Col.bkp");

            Assert.StartsWith("Col.bkp - " + SystemEnvironment.ApplicationNameWithVersion + " - ", title);
        }
    }
}
