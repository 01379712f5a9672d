// Stand-in for the activation dashboard's unit converters (BelneLia.ActivationDashboard.Infrastructure.Converters):
// the exchanger values and the unit conversion between the exchanger design program and the simulator.
using System.Collections.Generic;

namespace BelneLia.ActivationDashboard.Infrastructure.Converters
{
    /// <summary>The kinds of quantity an exchanger value has.</summary>
    public enum EDRActivateQuantityType
    {
        NA,
        Area,
        EnthalpyFlo
    }

    /// <summary>An exchanger value with its kind and unit.</summary>
    public partial class EDRActivateVariable
    {
        public EDRActivateVariable(EDRActivateQuantityType quantityType)
        {
            QuantityType = quantityType;
        }

        public EDRActivateQuantityType QuantityType { get; private set; }

        public double Value { get; set; }

        public string Unit { get; set; }

        public string FormatedStringValue { get; set; }
    }

    /// <summary>Converts exchanger values into the simulator's units; no unit tables here.</summary>
    public static partial class EDRActivateUnitConverter
    {
        private static readonly Dictionary<string, string> _edrSIToLanroVexMap = new Dictionary<string, string>();

        /// <summary>The simulator's names of the design program's SI units; the stand-in knows none.</summary>
        public static Dictionary<string, string> EDRSIToLanroVexMap
        {
            get { return _edrSIToLanroVexMap; }
        }

        /// <summary>The value in the target unit: unchanged when it already is in it; NaN otherwise, as no unit tables are here.</summary>
        public static double ConvertLanroVexUOM(EDRActivateVariable variable, string targetUnit, object unitSet)
        {
            return variable.Unit == targetUnit ? variable.Value : double.NaN;
        }

        public static void AddLanroVexUserDefinedUnits(EDRActivateQuantityType quantityType, string userUnit, string baseUnit, double multiplier, double offset)
        {
        }
    }
}
