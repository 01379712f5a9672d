/*
 * Event data carrying the old and new string values of a change, both fixed when the object is
 * built.
 */
using System;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    class ValueChangedEventArgs : EventArgs
    {
        public readonly string OldValue;
        public readonly string NewValue;

        public ValueChangedEventArgs(string oldValue, string newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
