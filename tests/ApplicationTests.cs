/*
 * Checks the application module's file handling on real files. It covers copying a case's side
 * data file on save as, and keeping a file the user added to a compound package across a save and
 * reopen. It also covers reporting a user file that cannot be read, and reading the stream groups
 * added through the case. Each test gets its own folder under the temp path, created in the
 * constructor and deleted with its contents in Dispose. xUnit builds a new class instance for each
 * test, so no folder is shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.CompositeDoc;
using BelneLia.LanroVex.Modules.ApwnApplication;
using Xunit;

namespace Tests
{
    [Collection("Compound files")] // ApwnCompoundFile keeps one package for all callers
    public class ApplicationTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form gives each instance a folder name of plain hex digits, so separate
        /// instances do not share a folder.
        /// </summary>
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
            // Neither case file needs to exist; only "old.dbs" is written, the side file named
            // after the old case with its extension changed.
            string oldCase = Path.Combine(_dir, "old.bkp");
            string newCase = Path.Combine(_dir, "new.bkp");
            File.WriteAllText(Path.Combine(_dir, "old.dbs"), "old");
            var provider = new OLIAuxiliaryFilesProvider(null);

            provider.OnSaveAs(oldCase, newCase);
            Assert.Equal("old", File.ReadAllText(Path.Combine(_dir, "new.dbs")));

            File.WriteAllText(Path.Combine(_dir, "new.dbs"), "kept");
            // A second save as to the same target leaves the existing "new.dbs" untouched.
            provider.OnSaveAs(oldCase, newCase);
            Assert.Equal("kept", File.ReadAllText(Path.Combine(_dir, "new.dbs")));
        }

        [Fact]
        public void ACompoundFileKeepsTheCaseAndTheFileTheUserAddedAcrossASave()
        {
            const string actions = "Top.appModelV8.Custom Actions";
            string apwz = Path.Combine(_dir, "plant.apwz");
            var cxsCase = new CxsCase();
            // The case is attached to a placeholder object before any action is invoked on it.
            cxsCase.AttachToRunningCase(new object());
            cxsCase.InvokeAction(actions, "NewDocument");
            cxsCase.InvokeAction(actions, "SaveAsDocument", apwz);
            string notes = Path.Combine(_dir, "notes.txt");
            File.WriteAllText(notes, "kept");
            var package = new AspenPackage();
            // The saved package is reopened to add "notes.txt" as an embedded part flagged as
            // added by the user.
            Assert.True(package.Open(apwz, FileMode.Open));
            package.CreateEmbeddedPart(notes, "", false, "notes.txt").AddedByUser = true;
            package.Close();

            // Opened, then saved again: the case writes the package anew and the program puts the user's file back.
            string work = _dir;
            string root;
            // On return, work holds the folder the package was unpacked into, and root is the
            // value later given to OpenDocument.
            Assert.True(ApwnCompoundFile.OpenCompoundFile(apwz, out root, ref work));
            cxsCase.InvokeAction(actions, "SaveAsDocument", apwz);
            ApwnCompoundFile.AddFilesAddedByUser(apwz);

            // Reset because the previous call changed work through ref.
            work = _dir;
            Assert.True(ApwnCompoundFile.OpenCompoundFile(apwz, out root, ref work));
            // The user's file is still in the package after the second save and reopening.
            Assert.Equal("kept", File.ReadAllText(Path.Combine(work, "notes.txt")));
            var reopened = new CxsCase();
            reopened.AttachToRunningCase(new object());
            // 0 is the result the test expects when the case opens from the unpacked root.
            Assert.Equal(0, reopened.InvokeAction(actions, "OpenDocument", root, false, 0, apwz));
        }

        [Fact]
        public void PuttingBackTheUserFilesReportsAFileThatCannotBeRead()
        {
            string apwz = Path.Combine(_dir, "plant.apwz");
            string bkp = Path.Combine(_dir, "plant.bkp");
            File.WriteAllText(bkp, "case");
            File.WriteAllText(Path.Combine(_dir, "notes.txt"), "kept");
            var package = new AspenPackage();
            package.Open(apwz, FileMode.Create);
            package.CreatePart(bkp, "", false, false);
            package.CreateEmbeddedPart(Path.Combine(_dir, "notes.txt"), "", false, "notes.txt").AddedByUser = true;
            package.Close();
            string work = _dir;
            string root;
            // Unpacks the package, user file included, into work before the case rewrites it.
            Assert.True(ApwnCompoundFile.OpenCompoundFile(apwz, out root, ref work));
            package.Open(apwz, FileMode.Create); // the case writes the package anew, without the user's file
            package.CreatePart(bkp, "", false, false);
            package.Close();

            // The user's file is held open elsewhere while the program puts it back.
            using (File.Open(Path.Combine(work, "notes.txt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                // The handle opened with FileShare.None keeps the file from being read, so the
                // call is expected to return false rather than throw.
                Assert.False(ApwnCompoundFile.AddFilesAddedByUser(apwz));
            }
        }

        [Fact]
        public void AStreamGroupTheBrowserAddsSelectsItsStreamsWhenTheFlowsheetReadsTheGroups()
        {
            // The browser's New inserts the group and writes its priority, the options its activity; the
            // flowsheet's line styles then read every group (the presenter built bare on the case: its
            // application is WPF's).
            var cxsCase = new CxsCase();
            cxsCase.AttachToRunningCase(new object());
            var provider = new CxsDataProvider { Case = cxsCase };
            Assert.True(provider.InvokeAction("Top.appModelV8.Setup.Stream-Groups", "InsertChild", true, "G1").Succeeded);
            // PRIORITY and ACTIVE are written as 1 with null units, as the browser and the options
            // would write them.
            provider.BatchSet("Top.appModelV8.Setup.Stream-Groups.G1.Input.PRIORITY", "value", null, 1);
            provider.BatchSet("Top.appModelV8.Setup.Stream-Groups.G1.Input.ACTIVE", "value", null, 1);
            // GetUninitializedObject makes the presenter without running its constructor; only
            // _case is set, and that is all GetAllGroupsOrderByPriority is expected to need.
            var presenter = (StreamGroupPresenter)FormatterServices.GetUninitializedObject(typeof(StreamGroupPresenter));
            typeof(StreamGroupPresenter).GetField("_case", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(presenter, cxsCase);

            var group = presenter.GetAllGroupsOrderByPriority().Single();
            Assert.Equal("G1", group.Name);
            // A group inserted this way is expected to be plain, not conditional, and ACTIVE 1
            // reads back as Active.
            Assert.False(group.IsConditional);
            Assert.True(group.Active);
        }
    }
}
