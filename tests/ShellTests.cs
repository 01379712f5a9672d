/*
 * Tests the console's command history, the internal name comparer used by the find-object dialog
 * and the check for batch-process containers. The comparer is internal, so it is created by
 * reflection. BatchFlowsheets is a case that reports which data roots use a batch process, and a
 * Unity container gives it to IsBatchProcessContainer.
 */
using System;
using System.Collections.Generic;
using BelneLia.AspenCxs;
using BelneLia.LanroVex;
using Microsoft.Practices.Unity;
using Xunit;

namespace Tests
{
    public class ShellTests
    {
        [Fact]
        public void CommandHistoryWalksBackAndRestartsFromNewestAfterAdd()
        {
            // The collection initializer calls Add for each command in turn, so "b = 2" is the
            // newest.
            var history = new CommandHistory { "a = 1", "b = 2" };
            Assert.Equal("b = 2", history.Up());
            Assert.Equal("a = 1", history.Up());
            // Up at the oldest command returns that command again.
            Assert.Equal("a = 1", history.Up());
            Assert.Equal("b = 2", history.Down());
            // Down past the newest command returns an empty string.
            Assert.Equal(string.Empty, history.Down());
            history.Add("c = 3");
            // Adding a command moves the position back to the newest, so the next Up returns the
            // command just added.
            Assert.Equal("c = 3", history.Up());
        }

        [Fact]
        public void FindObjectResultsSortNumberRunsByValueWithinOneParent()
        {
            // The find-object dialog sorts its results with this (internal) comparer.
            var comparer = (IComparer<string>)Activator.CreateInstance(
                typeof(CommandHistory).Assembly.GetType("BelneLia.LanroVex.StringComparer", true), true);
            var names = new List<string> { "Blocks.B10", "Blocks.B2", "Blocks.B1a", "Blocks.B1", "Streams.S1" };
            names.Sort(comparer);
            // Digit runs compare by value (B2 before B10), a name ends before its longer form (B1
            // before B1a), and Blocks sorts before Streams.
            Assert.Equal(new[] { "Blocks.B1", "Blocks.B1a", "Blocks.B2", "Blocks.B10", "Streams.S1" }, names);
        }
    
        /// <summary>
        /// Reports "BATCH" for the PROCESS solve option of each data root it was given, and
        /// "STEADY" for any other path.
        /// </summary>
        private sealed class BatchFlowsheets : CxsCase
        {
            private readonly HashSet<string> _batch;

            public BatchFlowsheets(params string[] batchDataRoots)
            {
                _batch = new HashSet<string>(batchDataRoots);
            }

            public override object BatchGet(string path, string attribute, string units = null)
            {
                const string process = ".EO Configuration.Solve-Options.Input.PROCESS";
                // Removing the option's suffix from the path leaves the data root, which is then
                // looked up in the set.
                return path.EndsWith(process) && _batch.Contains(path.Substring(0, path.Length - process.Length)) ? "BATCH" : "STEADY";
            }
        }

        [Fact]
        public void BatchContainerIsTheInnermostBatchFlowsheetOnlyWhenNoEnclosingOneIsBatch()
        {
            const string plots = "Top.appModelV8.Data.Blocks.H1.Data.Flowsheet.Batch Process Plots";
            var container = new UnityContainer();
            container.RegisterInstance<CxsCase>(new BatchFlowsheets("Top.appModelV8.Data.Blocks.H1.Data"));
            // Only H1's data is batch, so its plots folder is a batch container.
            Assert.True(IsBatchProcessContainer.IsBatchContainer(container, plots));

            // Registering a new case replaces the first one, and now the top level is batch as
            // well.
            container.RegisterInstance<CxsCase>(new BatchFlowsheets("Top.appModelV8.Data.Blocks.H1.Data", "Top.appModelV8.Data"));
            // An enclosing batch flowsheet means the plots folder is not a batch container, yet
            // the controller under H1 still counts as inside one.
            Assert.False(IsBatchProcessContainer.IsBatchContainer(container, plots));
            Assert.True(IsBatchProcessContainer.IsInBatchContainer(container, "Top.appModelV8.Data.Blocks.H1.Data.Controllers.C1"));
        }
    }
}
