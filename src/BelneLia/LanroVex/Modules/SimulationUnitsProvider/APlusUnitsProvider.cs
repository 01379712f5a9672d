/*
 * Adapts a unit-type key to a row index and forwards unit queries for that row to HelperFuncs for
 * use by AdbViewer. Each public method that takes a unit type first runs it through
 * ConvertUnitTypeToInt. A row of 0 means the type is not recognized, and the method then returns
 * null without calling HelperFuncs. GetUnitsRowName is the exception and passes its row straight
 * through. Subclasses can react to a new container through OnUnityContainerChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.UnmanagedWrapper;

namespace BelneLia.LanroVex.Modules.SimulationUnitsProvider
{
    /// <summary>
    /// An implementation of SimulationUnitsProvider that wraps around the
    /// TMGR's sim units provider for use with AdbViewer
    /// </summary>
    public class APlusUnitsProvider : IAdbUnitsProvider
    {
        // An allowed result value for all public methods to return is null, this
        // means the units provider does not recognize the unit type.

        private IUnityContainer _unityContainer;

        public APlusUnitsProvider(IUnityContainer container)
        {
            this._unityContainer = container;
        }

        [Dependency]
        public IUnityContainer UnityContainer
        {
            get { return _unityContainer; }
            // Unity assigns this through property injection because of the Dependency attribute.
            // The hook runs only when a different container reference arrives, so the
            // constructor's assignment, which writes the field directly, never triggers it.
            set
            {
                if (value != _unityContainer)
                {
                    _unityContainer = value;
                    OnUnityContainerChanged();
                }
            }
        }

        protected virtual void OnUnityContainerChanged()
        {
        }

        /// <summary>
        /// Maps a unit type to a row index, with 0 as the not-recognized value: null and any type
        /// other than int or string give 0, and an int is used as is. A numeric string such as "12"
        /// parses to 12, and any other string is looked up by name through HelperFuncs.Fnduntrow. A
        /// string "0" also gives 0.
        /// </summary>
        private int ConvertUnitTypeToInt(object oValue)
        {
            if (oValue == null)
                return 0;

            if (oValue.GetType() == typeof(int))
                return (int)oValue;

            if (oValue.GetType() == typeof(string))
            {
                int rowIndex;
                if (Int32.TryParse(oValue.ToString(), out rowIndex))
                    return rowIndex;

                return HelperFuncs.Fnduntrow(oValue.ToString());
            }

            return 0;
        }

        public string GetSIUnits(object unitType)
        {
            int rowIndex = ConvertUnitTypeToInt(unitType);
            if (rowIndex == 0)
                return null;
            else
                return HelperFuncs.MMGRInqSIUnit(rowIndex);
        }

        public string GetDefaultDisplayUnits(object unitType)
        {
            int rowIndex = ConvertUnitTypeToInt(unitType);
            if (rowIndex == 0)
                return null;

            return HelperFuncs.GetUserUnit(rowIndex);
        }

        public IEnumerable<string> GetUnitsList(object unitType)
        {
            int rowIndex = ConvertUnitTypeToInt(unitType);
            if (rowIndex == 0)
                return null;

            string rawList = HelperFuncs.GetUnitList(rowIndex);
            if (string.IsNullOrEmpty(rawList))
                return null;

            // For a raw list "m; ft;m" the loop below trims and drops duplicates to give m and ft,
            // and the ordering then yields ft, m. An empty segment, as from a trailing ';',
            // survives as an empty string.
            var splitted = rawList.Split(';');
            if (splitted.Length == 0)
                return null;

            List<string> valueToReturn = new List<string>();
            foreach (var i in splitted)
            {
                string trimmedString = i.Trim();
                if (!valueToReturn.Contains(trimmedString))
                    valueToReturn.Add(trimmedString);
            }

            // OrderBy is deferred, so the sort runs each time the caller enumerates the result.
            return valueToReturn.OrderBy(x => x);
        }

        public double? Convert(object unitType, double valueFrom, string unitsFrom, string unitsTo)
        {
            int rowIndex = ConvertUnitTypeToInt(unitType);
            if (rowIndex == 0)
                return null;

            double convertedDouble;
            // The converted value comes back through the out parameter.
            HelperFuncs.ConvertValue(rowIndex, valueFrom, unitsFrom, unitsTo, out convertedDouble);
            return convertedDouble;
        }

        public double? ConvertFromSI(object unitsType, double sSIValue, string unitsTo)
        {
            int rowIndex = ConvertUnitTypeToInt(unitsType);
            if (rowIndex == 0)
                return null;

            return HelperFuncs.ConvertValueSIToName(rowIndex, unitsTo, sSIValue);
        }


        /// <summary>
        /// Unlike the other methods, the row is not checked for 0 and goes straight to HelperFuncs.
        /// </summary>
        public string GetUnitsRowName(int unitsrow)
        {
            return HelperFuncs.GetUnitRowName(unitsrow);
        }
    }
}
