/*
 * Declares an event that tells subscribers whether automatic update is checked, published through
 * the composite event aggregator with the flag in its arguments.
 */
using Microsoft.Practices.Composite.Presentation.Events;
using System;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class AutoUpdateEvent : CompositePresentationEvent<AutoUpdateEventArgs>
    {
        public AutoUpdateEvent() { }
    }

    public class AutoUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to true, though the only constructor overwrites it.
        /// </summary>
        private bool _isAutoUpdateChecked = true;

        public AutoUpdateEventArgs(bool isAutoUpdateChecked)
        {
            _isAutoUpdateChecked = isAutoUpdateChecked;
        }

        public bool IsAutoUpdateChecked
        {
            get { return _isAutoUpdateChecked; }
            set { _isAutoUpdateChecked = value; }
        }
    }
}
