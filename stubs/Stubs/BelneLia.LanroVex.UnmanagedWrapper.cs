// Stand-in for the simulation engine wrapper (BelneLia.LanroVex.UnmanagedWrapper): the calls into
// the native engine. No engine here: each call returns the default.
using BelneLia.Adb.Interfaces;

namespace BelneLia.LanroVex.UnmanagedWrapper
{
    public static partial class MmgSor
    {
        public static IAdbTop GetActiveDocAdbTop() { return null; }
    }
}
