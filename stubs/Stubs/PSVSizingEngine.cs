// Stand-in for the maker's relief-valve sizing engine (namespace PSVSizingEngine): the fluid
// contract, the model keys and the number helpers the program uses.
using System;

namespace PSVSizingEngine
{
    /// <summary>A fluid whose state the sizing engine flashes.</summary>
    public partial interface IPPPFluid
    {
        double Temperature();
        double Pressure();
        void TPFlash(double temperature, double pressure);
    }

    public enum eRecordType
    {
        Auxiliary
    }

    /// <summary>Identifies a record of the relief model by its kind and id.</summary>
    public partial class PsvModelKey
    {
        public PsvModelKey(eRecordType recordType, object value)
        {
            RecordType = recordType;
            Value = value;
        }

        public eRecordType RecordType { get; private set; }

        public object Value { get; private set; }
    }

    public static partial class MyMath
    {
        /// <summary>True when the two values differ by more than both the absolute and the relative tolerance.</summary>
        public static bool ValuesDiffer(double a, double b, double absoluteTolerance, double relativeTolerance)
        {
            double difference = Math.Abs(a - b);
            if (difference <= absoluteTolerance)
                return false;
            return difference > relativeTolerance * Math.Max(Math.Abs(a), Math.Abs(b));
        }
    }
}
