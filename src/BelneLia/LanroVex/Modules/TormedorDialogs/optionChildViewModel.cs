using System;
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.TormedorDialogs
{
    /// <summary>
    /// Interface with a single read-write Boolean, Changed, for implementers to expose.
    /// </summary>
    public interface optionChildViewModel
    {
        Boolean Changed
        {
            get;
            set;
        }
    }
}
