using System;
using System.Text;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    /// <summary>
    /// Converts dotted model paths into the forms the plots use. Segment matching ignores case
    /// everywhere except for inner matches, which use Replace, LastIndexOf and IndexOf with default
    /// comparison.
    /// </summary>
    public static class CxsPathHelper
    {
        public const string TopAppModelSegment = "Top.appModel";
        public const string TopAppModelV8Segment = "Top.appModelV8";
        public const string FlowsheetSegment = "Flowsheet";
        public const string DataSegment = "Data";
        public const string BlocksSegment = "Blocks";
        public const string ControllersSegment = "Controllers";
        public const string BatchProcessPlotsSegment = "Batch Process Plots";
        public const string BatchTagSuffixPath = "EO Configuration.Solve-Options.Input.PROCESS";
        public const string StreamsSegment = "Streams";
        public const string BatchSepPlotsSegment = "Plots";
        public const string BatchSepSubobjectsSegment = "Subobjects";

        /// <summary>
        /// Get hierarchy path for plot.
        /// </summary>
        /// <param name="plotNodePath">Plot node path.</param>
        /// <returns></returns>
        public static string GetPlotNodeHierarchyPath(string plotNodePath)
        {
            // Null, empty or whitespace input gives null here, but GetBatchSepHierarchyPath passes
            // whitespace through unchanged.
            if (!string.IsNullOrWhiteSpace(plotNodePath))
            {
                // For plots in Controllers, use search path (with object ID):
                var path = TrimStartSegment(plotNodePath, CxsPathHelper.TopAppModelSegment);
                // Both prefix trims run so either model root is removed; the V8 trim cannot match
                // on text the first trim has already shortened.
                path = TrimStartSegment(path, CxsPathHelper.TopAppModelV8Segment);
                path = RemoveSegment(path, CxsPathHelper.DataSegment);
                path = RemoveSegment(path, CxsPathHelper.BlocksSegment);
                // Each step keeps only what comes before the last occurrence of its segment, so
                // the order matters. For example, "Flowsheet.B1.Plots.P1" first loses ".Plots.P1"
                // to give "Flowsheet.B1", and then, because it now starts with "Flowsheet.",
                // becomes the empty string.
                path = SubstringToSegment(path, CxsPathHelper.BatchSepSubobjectsSegment);
                path = SubstringToSegment(path, CxsPathHelper.BatchSepPlotsSegment);
                path = SubstringToSegment(path, CxsPathHelper.FlowsheetSegment);
                path = SubstringToSegment(path, CxsPathHelper.BatchProcessPlotsSegment);

                return path;
            }

            return null;
        }

        /// <summary>
        /// Get batch sep hierarchy path for plot.
        /// The path are in the form of
        /// [BlockName].Plots.[PlotName]
        /// </summary>
        /// <param name="plotNodePath">Plot node path.</param>
        /// <returns></returns>
        public static string GetBatchSepHierarchyPath(string plotNodePath)
        {
            string path = null;

            if (!string.IsNullOrEmpty(plotNodePath))
            {
                path = TrimStartSegment(plotNodePath, CxsPathHelper.TopAppModelSegment);
                path = TrimStartSegment(path, CxsPathHelper.TopAppModelV8Segment);
                path = RemoveSegment(path, CxsPathHelper.DataSegment);
                path = RemoveSegment(path, CxsPathHelper.BlocksSegment);
                // Cuts from the first ".Subobjects", then from the first ".Plots", to the end. For
                // example, "Top.appModel.Data.Blocks.B1.Plots.P1" becomes "B1". A segment found at
                // position 0 is not cut.
                path = TrimFromSegmentToEnd(path, CxsPathHelper.BatchSepSubobjectsSegment);
                path = TrimFromSegmentToEnd(path, CxsPathHelper.BatchSepPlotsSegment);
            }
            return path;
        }

        /// <summary>
        /// Get simple path for plot.
        /// </summary>
        /// <param name="plotNodePath">Plot node path.</param>
        /// <returns></returns>
        public static string GetPlotNodeSimplePath(string plotNodePath)
        {
            if (!string.IsNullOrWhiteSpace(plotNodePath))
            {
                // For plots in Controllers, use search path (with object ID):
                var path = TrimStartSegment(plotNodePath, CxsPathHelper.TopAppModelSegment);
                path = TrimStartSegment(path, CxsPathHelper.TopAppModelV8Segment);
                path = RemoveSegment(path, CxsPathHelper.DataSegment);
                path = RemoveSegment(path, CxsPathHelper.BlocksSegment);

                // Batch sep plots also contain "Plots".
                if (!path.Contains(CxsPathHelper.ControllersSegment))
                {
                    // Removes only the first inner occurrence of each segment plus any leading or
                    // trailing one. A doubled segment such as "A.Plots.Plots.B" leaves one copy,
                    // because the matches overlap.
                    path = RemoveSegment(path, CxsPathHelper.BatchSepPlotsSegment);
                    path = RemoveSegment(path, CxsPathHelper.BatchSepSubobjectsSegment);
                }

                path = RemoveSegment(path, ControllersSegment);
                path = RemoveSegment(path, FlowsheetSegment);
                return path;
            }

            return null;
        }

        /// <summary>
        /// Get simple path for plot variable (typically, stream arrays in plot definition).
        /// </summary>
        /// <param name="variablePath">Variable path.</param>
        /// <returns></returns>
        public static string GetVariableSimplePath(string variablePath)
        {
            if (!string.IsNullOrWhiteSpace(variablePath))
            {
                // Applies the plot simplification first and then drops Streams. For example,
                // "Top.appModel.Data.Streams.S1" becomes "S1".
                return RemoveSegment(GetPlotNodeSimplePath(variablePath), StreamsSegment);
            }

            return null;
        }

        /// <summary>
        /// Get navigator path for plot.
        /// </summary>
        /// <param name="plotNodePath">Plot node path.</param>
        /// <returns></returns>
        public static string GetPlotNodeNavigatorPath(string plotNodePath)
        {
            if (!string.IsNullOrWhiteSpace(plotNodePath))
            {
                // For plots in Controllers, use search path (with object ID):
                var path = TrimStartSegment(plotNodePath, CxsPathHelper.TopAppModelSegment);
                path = TrimStartSegment(path, CxsPathHelper.TopAppModelV8Segment);
                path = RemoveSegment(path, CxsPathHelper.DataSegment);
                path = RemoveSegment(path, BatchSepSubobjectsSegment);
                return path;
            }

            return null;
        }

        /// <summary>
        /// Ensure path starts with "Top.appModel.".
        /// </summary>
        /// <param name="path">Original path.</param>
        /// <returns>New path that starts with "Top.appModel.".</returns>
        public static string EnsurePrefix(string path)
        {
            const string TopAppModelPrefix = "Top.appModel.";
            const string TopAppModelV8Prefix = "Top.appModelV8.";

            if (!string.IsNullOrWhiteSpace(path))
            {
                path = path.Trim();
                // The prefix check is case-sensitive, unlike the other segment checks. An
                // unprefixed path always receives the V8 prefix, never "Top.appModel.".
                if (!(path.StartsWith(TopAppModelPrefix) || path.StartsWith(TopAppModelV8Prefix)))
                {
                    return TopAppModelV8Prefix + path;
                }
                return path;
            }

            return null;
        }

        /// <summary>
        /// Join paths with "." delimiter.
        /// </summary>
        /// <param name="paths">Segments to join.</param>
        /// <returns></returns>
        public static string JoinPath(params string[] paths)
        {
            var builder = new StringBuilder();
            if (paths != null)
            {
                foreach (var path in paths)
                {
                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        if (builder.Length > 0)
                        {
                            builder.Append('.');
                        }
                        // Each segment is trimmed, and null or whitespace segments are skipped
                        // with no empty dots left behind. For example, ("A", null, " B ") gives
                        // "A.B". A null array or one with no usable segments gives the empty
                        // string.
                        builder.Append(path.Trim());
                    }
                }
            }

            return builder.ToString();
        }

        private static string TrimStartSegment(string path, string segment)
        {
            if (!string.IsNullOrWhiteSpace(path) && !string.IsNullOrWhiteSpace(segment))
            {
                // A bare path equal to the segment is not trimmed, because the check requires the
                // trailing dot.
                var prefix = segment + ".";
                if (path.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    return path.Substring(prefix.Length);
                }
            }

            return path;
        }

        private static string TrimEndSegment(string path, string segment)
        {
            if (!string.IsNullOrWhiteSpace(path) && !string.IsNullOrWhiteSpace(segment))
            {
                var suffix = "." + segment;
                if (path.EndsWith(suffix, StringComparison.InvariantCultureIgnoreCase))
                {
                    return path.Substring(0, path.Length - suffix.Length);
                }
            }

            return path;
        }

        /// <summary>
        /// Remove segment from path, including prefix and suffix.
        /// </summary>
        /// <param name="path">Original path.</param>
        /// <param name="segment">Segment to remove.</param>
        /// <returns></returns>
        public static string RemoveSegment(string path, string segment)
        {
            if (!string.IsNullOrWhiteSpace(path) && !string.IsNullOrWhiteSpace(segment))
            {
                // Trims a leading "segment." and a trailing ".segment", then collapses inner
                // ".segment." to ".". For example, removing "Data" from "Data.X.Data.Y.Data" gives
                // "X.Y". A path equal to the segment alone is returned unchanged.
                var str = TrimEndSegment(TrimStartSegment(path, segment), segment);
                return str.Replace("." + segment + ".", ".");
            }

            return path;
        }

        /// <summary>
        /// Keep only the segments before specified segment in the path
        /// </summary>
        /// <param name="path">Original path</param>
        /// <param name="segment">Segment for substring</param>
        /// <returns>New path</returns>
        private static string SubstringToSegment(string path, string segment)
        {
            if (!string.IsNullOrWhiteSpace(path) && !string.IsNullOrWhiteSpace(segment))
            {
                var dotSegment = "." + segment + ".";
                // Uses the last occurrence, so everything after the deepest match is dropped. A
                // trailing ".segment" without a following dot does not match.
                int index = path.LastIndexOf(dotSegment);
                // segment not found inside the path, check path startswith "segment."
                if (index >= 0)
                    return path.Substring(0, index);
                else if (path.StartsWith(segment + ".", StringComparison.InvariantCultureIgnoreCase))
                    return string.Empty;
            }

            return path;
        }

        /// <summary>
        /// Trim a path from specified segment until the end of the path.
        /// </summary>
        /// <param name="path">Original path</param>
        /// <param name="segment">Segment to trim from</param>
        /// <returns>New path</returns>
        private static string TrimFromSegmentToEnd(string path, string segment)
        {
            if (!string.IsNullOrWhiteSpace(path) && !string.IsNullOrWhiteSpace(segment))
            {
                var suffix = "." + segment;
                // IndexOf has no trailing dot, so ".Plots" also matches ".PlotsX". The index > 0
                // check leaves a path that starts with the segment untouched.
                var index = path.IndexOf(suffix, StringComparison.InvariantCultureIgnoreCase);
                if (index > 0)
                {
                    return path.Substring(0, index);
                }
            }

            return path;
        }
    }
}
