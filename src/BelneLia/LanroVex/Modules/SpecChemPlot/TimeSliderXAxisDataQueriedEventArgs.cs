/*
 * Carries data for time-slider events. Two query types hand a handler a record index, or a
 * variable, record index and x value, and the handler writes the answer into the settable Value
 * property. The third type reports the old and new time window ranges. Everything except Value is
 * fixed by the constructor.
 */
namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    public class TimeSliderXAxisDataQueriedEventArgs
    {
        /// <summary>
        /// Filled in by the handler with the x-axis value for RecordIndex.
        /// </summary>
        public double Value { get; set; }

        public int RecordIndex { get; private set; }

        public TimeSliderXAxisDataQueriedEventArgs(int recordIndex)
        {
            RecordIndex = recordIndex;
        }
    }

    public class TimeSliderYAxisDataQueriedEventArgs
    {
        public int RecordIndex { get; private set; }

        public double XAxisValue { get; private set; }

        public SpecChemPlotVariable Variable { get; private set; }

        /// <summary>
        /// The calculated buffered y value from current data source collection.
        /// </summary>
        public double? Value { get; set; }

        public TimeSliderYAxisDataQueriedEventArgs(SpecChemPlotVariable variable, int recordIndex, double xAxisValue)
        {
            Variable = variable;
            RecordIndex = recordIndex;
            XAxisValue = xAxisValue;
        }
    }

    public class TimeSliderTimeWindowChangedEventArgs
    {
        public MMControls.Plotting.SpecPlotValueRange OldTimeWindow { get; private set; }

        public MMControls.Plotting.SpecPlotValueRange NewTimeWindow { get; private set; }

        public TimeSliderTimeWindowChangedEventArgs(MMControls.Plotting.SpecPlotValueRange oldTimeWindow, MMControls.Plotting.SpecPlotValueRange newTimeWindow)
        {
            OldTimeWindow = oldTimeWindow;
            NewTimeWindow = newTimeWindow;
        }
    }
}
