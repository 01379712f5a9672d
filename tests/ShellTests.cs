using System;
using System.Collections.Generic;
using BelneLia.LanroVex;
using Xunit;

namespace Tests
{
    public class ShellTests
    {
        [Fact]
        public void CommandHistoryWalksBackAndRestartsFromNewestAfterAdd()
        {
            var history = new CommandHistory { "a = 1", "b = 2" };
            Assert.Equal("b = 2", history.Up());
            Assert.Equal("a = 1", history.Up());
            Assert.Equal("a = 1", history.Up());
            Assert.Equal("b = 2", history.Down());
            Assert.Equal(string.Empty, history.Down());
            history.Add("c = 3");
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
            Assert.Equal(new[] { "Blocks.B1", "Blocks.B1a", "Blocks.B2", "Blocks.B10", "Streams.S1" }, names);
        }
    }
}
