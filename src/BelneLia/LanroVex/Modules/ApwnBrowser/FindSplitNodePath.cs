/*
 * Enumerates every way to cut a dot-separated path into consecutive groups of segments, yielding
 * each grouping as a sequence of strings that keep their inner dots. SplitPath takes each prefix
 * of segments in turn, recurses on the rest of the path, and uses JoinCollection to place the
 * prefix in front of each grouping of that rest. The whole path comes last. Results are produced
 * lazily, so no splitting runs until the caller enumerates.
 */
namespace BelneLia.LanroVex.Modules.ApwnBrowser
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// The find split node path.
    /// </summary>
    internal static class FindSplitNodePath
    {
        #region Public Methods and Operators

        /// <summary>The split path.</summary>
        /// <param name="path">The path.</param>
        /// <returns>The <see cref="IEnumerable"/>.</returns>
        public static IEnumerable<IEnumerable<string>> SplitPath(string path)
        {
            // Null, empty or whitespace input yields no groupings at all, which also ends the
            // recursion.
            if (!string.IsNullOrWhiteSpace(path))
            {
                if (!path.Contains('.'))
                {
                    yield return new[] { path };
                }
                else
                {
                    // For "a.b.c" the order is [a, b, c], [a, b.c], [a.b, c], then [a.b.c], so a
                    // path of n segments yields 2^(n-1) groupings.
                    string[] segs = path.Split('.');
                    StringBuilder prefix = new StringBuilder();
                    for (int i = 0; i < segs.Length; ++i)
                    {
                        if (prefix.Length > 0)
                        {
                            prefix.Append('.');
                        }

                        prefix.Append(segs[i]);

                        if (i == segs.Length - 1)
                        {
                            yield return new[] { path };
                        }
                        else
                        {
                            string s = prefix.ToString();
                            foreach (var split in SplitPath(i == segs.Length - 1 ? null : path.Substring(s.Length + 1)))
                            {
                                yield return JoinCollection(s, split);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>The join collection.</summary>
        /// <param name="prev">The prev.</param>
        /// <param name="collection">The collection.</param>
        /// <returns>The <see cref="IEnumerable"/>.</returns>
        private static IEnumerable<string> JoinCollection(string prev, IEnumerable<string> collection)
        {
            yield return prev;
            foreach (string item in collection)
            {
                yield return item;
            }
        }

        #endregion
    }
}
