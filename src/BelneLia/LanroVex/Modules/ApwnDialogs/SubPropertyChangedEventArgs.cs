/*
 * Event data that names a node by its full name, the property that changed, and its old and new
 * values as object. The values are set only in the constructor. StreamGroupTreeNode raises it when
 * IsSelected changes.
 */
using System;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class SubPropertyChangedEventArgs : EventArgs
    {
        public string FullName { get; private set; }
        public string SubPropertyName { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }

        public SubPropertyChangedEventArgs(String fullName, String subPropertyName, object oldValue, object newValue)
        {
            FullName = fullName;
            SubPropertyName = subPropertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
