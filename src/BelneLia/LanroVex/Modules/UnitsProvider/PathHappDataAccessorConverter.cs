/*
 * Rewrites selected HCurve paths into a two-index form before they are handed to the case.
 * ConvertPath applies ConvertPathToTwoDemensionPath only when IsConversionNeeded matches the path.
 * Otherwise, including for null or blank input, it returns the path unchanged.
 */
using System;
using System.Linq;
using System.Text;
using BelneLia.LanroVex.Paths;

namespace BelneLia.LanroVex.Modules.UnitsProvider
{
    internal static class PathHappDataAccessorConverter
    {
        private const string HCURVES_KEYWORD = "HCU";
        private static readonly string _outputPropDataHCurvesSegment = ".Output.Prop Data.HCURVE";
        private static readonly string _radFracCondenserHCurvesSegment = ".Output.Prop Data.COND_HCU.";

        internal static string ConvertPath(string cxsPath)
        {
            string retPath;

            if(IsConversionNeeded(cxsPath))
            {
                retPath = ConvertPathToTwoDemensionPath(cxsPath);
            }
            else
            {
                retPath = cxsPath;
            }

            return retPath;
        }

        /// <summary>
        /// Matching is case-insensitive. A path qualifies only if it contains HCU and also contains
        /// one of these: both reboiler segments, the output property-data HCURVE segment, or the
        /// condenser COND_HCU segment.
        /// </summary>
        private static bool IsConversionNeeded(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return false;

            if (!PathHelper.PathContainsPattern(path, HCURVES_KEYWORD, StringComparison.OrdinalIgnoreCase))
                return false;

            if (PathHelper.PathContainsPattern(path, @".Reboiler Hcurves.", StringComparison.OrdinalIgnoreCase) &&
                PathHelper.PathContainsPattern(path, @".REB_HCUR.", StringComparison.OrdinalIgnoreCase))
                return true;

            if (PathHelper.PathContainsPattern(path, _outputPropDataHCurvesSegment, StringComparison.OrdinalIgnoreCase))
                return true;

            if (PathHelper.PathContainsPattern(path, _radFracCondenserHCurvesSegment, StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }

        /// <summary>
        /// Splits the text after the last '#' on '.', treats the first two parts as zone and
        /// stream, and rewrites them as separate indexes with the stream made one lower. For
        /// "A.Output.Prop Data.HCURVE#2.3.TEMP" the result is "A.Output.Prop
        /// Data.HCURVE#2.#2.TEMP".
        /// </summary>
        private static string ConvertPathToTwoDemensionPath(string path)
        {
            string retPath = path;
            var lastIndex = path.LastIndexOf('#');

            // The path comes back unchanged when there is no '#', when '#' is the first character,
            // when fewer than two parts follow it, or when either part is not an integer.
            if (lastIndex > 0)
            {
                string lastSegmentWithIndexes = path.Substring(lastIndex + 1);
                if (!string.IsNullOrWhiteSpace(lastSegmentWithIndexes))
                {
                    var splittedString = lastSegmentWithIndexes.Split('.');

                    if (splittedString.Length >= 2)
                    {
                        if (int.TryParse(splittedString[0], out int zoneValue) && int.TryParse(splittedString[1], out int streamValue))
                        {
                            var stringBuilder = new StringBuilder();
                            stringBuilder.Append(path.Substring(0, lastIndex)).Append('#').Append(zoneValue).Append(".#").Append(streamValue - 1);
                            for (int i = 2; i < splittedString.Length; i++)
                                stringBuilder.Append('.').Append(splittedString[i]);

                            retPath = stringBuilder.ToString();
                        }
                    }
                }
            }

            return retPath;
        }
    }
}
