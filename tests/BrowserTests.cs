using System.Collections.Generic;
using System.Linq;
using BelneLia.LanroVex.Modules.ApwnBrowser;
using Xunit;

namespace Tests
{
    public class BrowserTests
    {
        [Fact]
        public void BrowserNodeNamesSortWithNumberRunsByValueAndShorterNamesFirst()
        {
            // The browser orders the records under a folder (blocks, streams, ...) by this comparison.
            var names = new List<string> { "B10", "B2", "B", "B2A", "A 1" };
            names.Sort(StringNaturalComparison.Compare);
            Assert.Equal(new[] { "A 1", "B", "B2", "B2A", "B10" }, names);
        }

        [Fact]
        public void NavigatorPathSplitsTryEveryKeyBoundaryAndEndWithTheWholePath()
        {
            // A node key may hold dots ("B.1"), so the path search tries each way to cut the path.
            var splits = FindSplitNodePath.SplitPath("Blocks.B.1").Select(s => string.Join("|", s)).ToList();
            Assert.Equal(new[] { "Blocks|B|1", "Blocks|B.1", "Blocks.B|1", "Blocks.B.1" }, splits);
            Assert.Empty(FindSplitNodePath.SplitPath(" "));
        }
    }
}
