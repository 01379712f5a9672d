/*
 * Holds a plot ribbon's settings as a plain value type: a save flag, custom-limit switches with
 * low and upper bounds for the X, Y and Z axes, and title, legend and auto-update switches.
 */
using System.Windows;
using BelneLia.LanroVex.MMControls.CompositeEvents;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public struct RibbonState
    {
        #region data membors

        public bool bfSave;
        public bool bfCSetLimitX;
        public double dLowLimitX;
        public double dUpperLimitX;
        public bool bfCSetLimitY;
        public double dLowLimitY;
        public double dUpperLimitY;
        public bool bfCSetLimitZ;
        public double dLowLimitZ;
        public double dUpperLimitZ;
        public bool bfCTitle;
        public bool bfCLegend;
        public bool bfCAutoupdate;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bSave"></param>
        public RibbonState(bool bSave)
        {
            this.bfSave = bSave;
            this.bfCSetLimitX = false;
            // Every axis starts with its custom-limit switch off and both bounds set to the same
            // value, -99999.00.
            this.dLowLimitX = -99999.00;
            this.dUpperLimitX = -99999.00;
            this.bfCSetLimitY = false;
            this.dLowLimitY = -99999.00;
            this.dUpperLimitY = -99999.00;
            this.bfCSetLimitZ = false;
            this.dLowLimitZ = -99999.00;
            this.dUpperLimitZ = -99999.00;
            // Title, legend and auto-update start enabled here, but default(RibbonState) leaves
            // every flag false and every bound 0.0.
            this.bfCTitle = true;
            this.bfCLegend = true;
            this.bfCAutoupdate = true;
        }
    }
}
