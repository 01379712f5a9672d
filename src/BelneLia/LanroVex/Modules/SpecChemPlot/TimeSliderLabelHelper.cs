using System;
using System.Collections.Generic;
using System.Windows;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    public static class TimeSliderLabelHelper
    {
        /// <summary>
        /// Returns points whose X is the pixel offset along totalWidth and whose Y is the time
        /// shown there. The first label is always at X = 0 with the smaller of the two times.
        /// </summary>
        public static IList<Point> CalculateSliderLabels(double minTime, double maxTime, double totalWidth, double minLabelWidth)
        {
            if (totalWidth < minLabelWidth)
            {
                // Total width is smaller than minimal label width.
                return new List<Point>();
            }

            // Callers may pass the bounds in either order, so they are normalised before any
            // position is computed.
            var min = Math.Min(minTime, maxTime);
            var max = Math.Max(minTime, maxTime);

            var labels = new List<Point> { new Point(0, min) };
            if (totalWidth < minLabelWidth * 2)
            {
                // Only one label (min or max) is enough.
                return labels;
            }

            var interval = max - min;
            // A zero interval would make GetTimePosition divide by zero, so only the start label
            // is returned.
            if (interval == 0)
            {
                return labels;
            }

            var step = 0.0;
            // One decade below the interval's magnitude. Example: interval 250 gives Log10 about
            // 2.4, truncated to 2, so minStep is 10.
            var minStep = Math.Pow(10, (int)Math.Log10(interval) - 1); // Always minimal unit to last decimal.

            var segmentsCount = GetSuggestedSegementsCount(interval, minStep, totalWidth, minLabelWidth, out step);
            if (segmentsCount < 2)
            {
                return labels; // no additional labels for a chart no larger than minLabelWidth
            }

            // We have segmentCount-2 additional labels. Chart min (t=start_time) and max (t=end_time) will be added separately.
            var curTime = GetStartTime(min, step);
            // Stops one step short of max so the loop never places a label past the end. The final
            // label is added separately below.
            while (curTime < max - step)
            {
                var x = GetTimePosition(min, max, curTime, totalWidth);
                labels.Add(new Point(x, curTime));

                curTime += step;
            }

            // Extends one step past the last placed label. This can land beyond max, giving an X
            // greater than totalWidth.
            var lastTime = labels[labels.Count - 1].Y + step;
            var lastX = GetTimePosition(min, max, lastTime, totalWidth);
            labels.Add(new Point(lastX, lastTime));
            return labels;
        }

        /// <summary>
        /// Get the suggested segments count and the step size for the time axis labels.
        /// </summary>
        /// <param name="interval">The time interval of the whole chart.</param>
        /// <param name="minStep">The minimum step size</param>
        /// <param name="totalWidth">The total time axis width in model.</param>
        /// <param name="minLabelWidth">The minimum label width.</param>
        /// <param name="step">The suggested step.</param>
        /// <returns>The suggested segment count.</returns>
        /// <remarks>
        /// The general criteria to find the number of segments and the step are:
        /// 1. The segments count must keep distance between two labels larger than the minimum label width.
        /// 2. The step is multiple of the minimum step, which is the minimum unit at the last precision decimal.
        /// 3. The segments count is sufficient in this group. e.g. maximum value is able to fit in all solutions
        /// 4. The step is as small as possible to achieve the criteria above.
        /// </remarks>
        private static int GetSuggestedSegementsCount(double interval, double minStep, double totalWidth, double minLabelWidth, out double step)
        {
            // Example: a width of 500 with a minimum label width of 60 allows at most 8 segments.
            var maxSegments = (int)(totalWidth / minLabelWidth);
            double startFactor = interval / 2;
            double factorStep = minStep / 2;

            // Tries steps in half-minStep increments and takes the first that fits. The smallest
            // fitting step gives the densest labels.
            for (var factor = minStep; factor <= startFactor; factor += factorStep)
            {
                var suggestedSegmentNum = (int)(interval / factor);
                if (suggestedSegmentNum <= maxSegments)
                {
                    step = factor;
                    return suggestedSegmentNum;
                }
            }

            step = minStep;
            // A result of 1 tells the caller to show no labels beyond the start one.
            return 1;
        }

        /// <summary>
        /// The start time of the first label should not too near the minimum.
        /// </summary>
        private static double GetStartTime(double min, double step)
        {
            // For negative min the remainder is negative, so the ratio test below always picks the
            // one-step offset.
            var remainder = min % step;
            var lowerNearestMultiplyOfStep = min - remainder;

            // Example: with min 102 and step 20, the ratio is 0.1, so the first label goes at 120.
            // With min 105 it is 0.25, so the first label goes at 140.
            if (remainder / step <= 0.1)
            {
                return lowerNearestMultiplyOfStep + step;
            }

            return lowerNearestMultiplyOfStep + step * 2;
        }

        private static double GetTimePosition(double min, double max, double time, double width)
        {
            // Linear mapping of time to pixels. The caller guarantees max differs from min.
            return width * (time - min) / (max - min);
        }
    }
}
