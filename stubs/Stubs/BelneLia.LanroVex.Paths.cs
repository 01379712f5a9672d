// Stand-in for the maker's BelneLia.LanroVex.Paths library (path helpers for the simulation's
// data paths): only the members the program calls.
using System;

namespace BelneLia.LanroVex.Paths
{
    public static partial class PathHelper
    {
        /// <summary>True when the pattern occurs anywhere in the path.</summary>
        public static bool PathContainsPattern(string path, string pattern, StringComparison comparisonType)
        {
            return path != null && pattern != null && path.IndexOf(pattern, comparisonType) >= 0;
        }
    }
}
