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
    }
}
