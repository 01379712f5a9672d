/*
 * Checks that the browser's metadata catalog contains the utility nodes together with their input
 * and model-summary forms.
 */
using System.Linq;
using LanroVex.Modules.ApwnBrowser;
using Microsoft.Practices.Unity;
using Xunit;

namespace Tests
{
    public class WindowTests
    {
        [Fact]
        public void BrowserShowsOneUtilityNodePerUtilityWithItsForms()
        {
            // The shell's utilities metadata is registered with the browser's built-in catalog.
            var catalog = new ApwnBrowserMetadataCatalog(BrowserTests.ContainerWithApplication());
            var utility = catalog.GetNodeMetadata("RootNode.Utilities.Child");
            // The utility node has exactly one matching rule.
            var rule = utility.MatchingRules.Single();
            Assert.Equal("RootNode.Utilities", rule.ParentNodeId);
            // The rule hangs the node under "RootNode.Utilities", one node for each child of the
            // case.
            Assert.Equal(BrowserChildNodeMatchMethod.PerCxsChild, rule.MatchMethod);
            // The Input form has exactly one path, "MAIN2".
            Assert.Equal("MAIN2", catalog.GetNodeMetadata("RootNode.Utilities.Child.Input").CCPaths.Single());
            var summary = (BrowserFormNodeMetadata)catalog.GetNodeMetadata("RootNode.Utilities.Child.Model Summary");
            // The summary form receives "Block" as its SGType parameter.
            Assert.Equal("Block", summary.ExtraFormParameters["SGType"]);
        }
    }
}
