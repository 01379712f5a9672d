using System;
using System.IO;
using BelneLia.LanroVex.Modules.ApwnApplication;
using Xunit;

namespace Tests
{
    public class ApplicationTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "apwn-app-" + Guid.NewGuid().ToString("N"));

        public ApplicationTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void SaveAsCarriesTheSideDataFileAlongButNeverOverwritesOne()
        {
            string oldCase = Path.Combine(_dir, "old.bkp");
            string newCase = Path.Combine(_dir, "new.bkp");
            File.WriteAllText(Path.Combine(_dir, "old.dbs"), "old");
            var provider = new OLIAuxiliaryFilesProvider(null);

            provider.OnSaveAs(oldCase, newCase);
            Assert.Equal("old", File.ReadAllText(Path.Combine(_dir, "new.dbs")));

            File.WriteAllText(Path.Combine(_dir, "new.dbs"), "kept");
            provider.OnSaveAs(oldCase, newCase);
            Assert.Equal("kept", File.ReadAllText(Path.Combine(_dir, "new.dbs")));
        }
    }
}
