// Stand-in for BelneLia.LanroVex.ViewModels, the maker's view-model helpers: the kernel's command line.
namespace BelneLia.LanroVex.ViewModels
{
    using System;

    /// <summary>Sends commands typed in the kernel debugger to the engine; without an engine nothing runs.</summary>
    public partial class CommandLine : IDisposable
    {
        public void RunCommand(string command, string blockName, bool wait)
        {
        }

        public void Cancel(int code)
        {
        }

        public void Dispose()
        {
        }
    }
}
