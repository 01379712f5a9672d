/*
 * Tests for the option dialogs' view models, the save-results row and the case helpers behind the
 * variable finder and the copy dialogs. Most tests use KeepingCase, a case that stores whatever is
 * set on it in a dictionary, and build their view models from a Unity container that holds the
 * case and a new event aggregator. Container also seeds four startup settings into the case before
 * any view model reads it. The last three tests use AttachedContainer, which first attaches the
 * case to a running-case object, so the helpers can read it and write to it through BatchGet and
 * BatchSet.
 */
using System;
using System.Collections.Generic;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel.ViewData;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using Xunit;

namespace Tests
{
    public class DialogsTests
    {
        /// <summary>A case that keeps what is written to it.</summary>
        private class KeepingCase : CxsCase
        {
            /// <summary>
            /// Entries are keyed by path alone: the attribute and units arguments are ignored, so
            /// two attributes of one path would share one entry.
            /// </summary>
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

            public override object BatchGet(string path, string attribute, string units = null)
            {
                object value;
                // A path that was never set reads back as null, not as an exception, so a setting
                // can be removed to see whether a save writes it again.
                return Values.TryGetValue(path, out value) ? value : null;
            }

            public override void BatchSet(string path, string attribute, object value)
            {
                // A later write to the same path replaces the earlier value.
                Values[path] = value;
            }
        }

        /// <summary>
        /// Every settings path is this prefix followed by the setting's name, for example
        /// "Top.appModelV8.Settings.linestyle".
        /// </summary>
        private const string Settings = "Top.appModelV8.Settings.";

        /// <summary>
        /// Writes into the given case rather than a copy, so calling it a second time for one case
        /// resets these four entries and leaves all other entries alone.
        /// </summary>
        private static IUnityContainer Container(KeepingCase cxsCase)
        {
            cxsCase.Values[Settings + "myrssnewsalias"] = "News";
            cxsCase.Values[Settings + "mynewsurl"] = "feed";
            cxsCase.Values[Settings + "UserSpecRSSRefRate"] = 1;
            cxsCase.Values[Settings + "RSSRefeshRate"] = 60;
            IUnityContainer container = new UnityContainer();
            container.RegisterInstance<CxsCase>(cxsCase);
            // Each container gets its own aggregator, so a subscription made in one test never
            // counts events published in another.
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            return container;
        }

        [Fact]
        public void StartupOptionsSaveOnlyTheEditedValueAndTellTheStartPage()
        {
            var cxsCase = new KeepingCase();
            IUnityContainer container = Container(cxsCase);
            int published = 0;
            // With PublisherThread the counter is raised during Publish itself, before the asserts
            // run, and the third argument keeps the lambda from being collected while the test
            // runs.
            container.Resolve<IEventAggregator>().GetEvent<StartupDialogParametersChangedEvent>()
                .Subscribe(e => published++, ThreadOption.PublisherThread, true);
            var viewModel = new StartupDialogViewModel(container);
            // The entry is removed after the view model has read it; had SaveValues written every
            // field back, the entry would reappear and the check at 64 would fail.
            cxsCase.Values.Remove(Settings + "mynewsurl");

            // DOWNLOADMINUTES is stored under the RSSRefeshRate setting, which was seeded as 60
            // and must read 15 after the save.
            viewModel.DOWNLOADMINUTES = 15;
            viewModel.SaveValues();

            Assert.Equal(15, cxsCase.Values[Settings + "RSSRefeshRate"]);
            Assert.False(cxsCase.Values.ContainsKey(Settings + "mynewsurl"));
            // After a save the view model reports no pending change, and the start page is told
            // exactly once.
            Assert.False(viewModel.Changed);
            Assert.Equal(1, published);
        }

        [Fact]
        public void AdvancedOptionsReadTheCommandsAndTakeAnUnreadableCrashSettingAsZero()
        {
            var cxsCase = new KeepingCase();
            cxsCase.Values[Settings + "editor"] = "notepad.exe";
            cxsCase.Values[Settings + "printcommand"] = "lpr";
            // "yes" cannot be read as a number, and the test expects the view model to show 0 for
            // it instead of failing.
            cxsCase.Values[Settings + "ercrashreport"] = "yes";

            var viewModel = new AdvancedDialogViewModel(Container(cxsCase));

            Assert.Equal("notepad.exe", viewModel.EDITOR);
            Assert.Equal("lpr", viewModel.PRINTCOMMAND);
            Assert.Equal(0, viewModel.CRASHREPORTING);
            // Only reading values in the constructor must not mark the dialog as changed.
            Assert.False(viewModel.Changed);
        }

        [Fact]
        public void TickingAResultForSavingMakesItsFormNameEditableAndEntered()
        {
            // The form-name cell starts read-only, as it is for a row that is not ticked.
            var row = new TdeSaveItemDataEx { Column2Ex = new CxvManualVariableData { IsReadOnly = true } };

            // Ticking the row makes its cell editable and entered, and unticking it at 94 turns
            // both flags back.
            row.Save = true;
            Assert.False(row.Column2Ex.IsReadOnly);
            Assert.True(row.Column2Ex.IsEntered);

            row.Save = false;
            Assert.True(row.Column2Ex.IsReadOnly);
            Assert.False(row.Column2Ex.IsEntered);
        }

        [Fact]
        public void PlotOptionsOfferAMarkerSizeOnlyForStylesWithMarkers()
        {
            var cxsCase = new KeepingCase();
            // The constructor reads all five plot settings, so each one is given a value; a line
            // style of 0 offers no marker size.
            foreach (string setting in new[] { "gridstyle", "linestyle", "plotmarkersize", "showlegend", "plottimestamp" })
                cxsCase.Values[Settings + setting] = 0;
            var viewModel = new PlotsDialogViewModel(Container(cxsCase));
            Assert.False(viewModel.IsLineSizeEnabled);

            // Setting a style through the property updates IsLineSizeEnabled at once and also
            // marks the dialog as changed.
            viewModel.LINESTYLE = 2;
            Assert.True(viewModel.IsLineSizeEnabled);
            Assert.True(viewModel.Changed);

            // Style 1 must enable the size as well, checked on a new view model that reads the
            // style from the case.
            cxsCase.Values[Settings + "linestyle"] = 1;
            Assert.True(new PlotsDialogViewModel(Container(cxsCase)).IsLineSizeEnabled);
        }

        /// <summary>
        /// Unlike Container, it seeds no settings, and it attaches the case to a plain object
        /// before registering it.
        /// </summary>
        private static IUnityContainer AttachedContainer(CxsCase cxsCase)
        {
            cxsCase.AttachToRunningCase(new object());
            IUnityContainer container = new UnityContainer();
            container.RegisterInstance<CxsCase>(cxsCase);
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            return container;
        }

        [Fact]
        public void TheVariableFinderAddsThePlotVariableGroupToTheCase()
        {
            var cxsCase = new CxsCase();
            var groups = new VariableGroupManager(AttachedContainer(cxsCase));
            groups.EnsurePlotVariableGroup();
            // After the call, the Variable-Groups node of the case lists "$PLOTVG" as its child.
            Assert.Equal("$PLOTVG", cxsCase.BatchGet("Top.appModelV8.Setup.Variable-Groups", "child_ids"));
        }

        [Fact]
        public void TheCopyResultsDialogListsTheResultPropertiesOfTheCase()
        {
            // Its view model is the one the container gives, which reads the container's case.
            var cxsCase = new CxsCase();
            // The helper is built before the values exist, so the list has to be read from the
            // case when GetParameterList is called.
            var copy = new OperationForCopyHelp(AttachedContainer(cxsCase));
            cxsCase.BatchSet("Top.appModelV8.Properties.Parameters.Results.Output.USPROP.1", "value", "TC");
            cxsCase.BatchSet("Top.appModelV8.Properties.Parameters.Results.Output.USPROP.2", "value", "PC");
            // The names come back in property-number order: USPROP.1 first, then USPROP.2.
            Assert.Equal(new[] { "TC", "PC" }, copy.GetParameterList());
        }

        [Fact]
        public void CopyingPureComponentParametersReadsThoseAfterOneWithoutElements()
        {
            var cxsCase = new KeepingCase();
            var operation = new OperationForDialog(AttachedContainer(cxsCase));
            // Only CPIG is given entries; PLXANT has none, so every read made for it returns null.
            cxsCase.Values["Top.appModelV8.Properties.Parameters.Results.Output.UTCID.CPIG"] = "1";
            cxsCase.Values["Top.appModelV8.Properties.Parameters.Results.Output.UT_VAL.CPIG.1"] = "1";

            // PLXANT comes first, so CPIG is read only if the loop moves past a component that has
            // no data.
            operation.GetDataFromADS(new List<string> { "PLXANT", "CPIG" });

            // The empty component adds nothing, and exactly one entry, for CPIG, is queued.
            Assert.Single(operation.needToCopy);
            Assert.Equal("CPIG", operation.needToCopy[0].parameterName);
        }
    }
}
