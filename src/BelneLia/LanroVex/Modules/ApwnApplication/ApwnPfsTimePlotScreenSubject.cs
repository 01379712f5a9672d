/*
 * Holds the state of one time plot screen as plain auto-properties on a ScreenSubject: node type
 * and name, X and Y variable paths with their units, identifying and persistence strings, data
 * lists and nullable flags. No logic runs here, and callers set and read every value. Properties
 * marked DesignerSerializationVisibility Hidden (the event args, both ArrayLists and AHPlot) are
 * left out of designer code serialization, while the strings and flags are not.
 */
using System.Collections;
using System.ComponentModel;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.Visualisation.CommonShell;



namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class ApwnPfsTimePlotScreenSubject : ScreenSubject
    {
        #region Public Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DisplayPlotEventArgs DisplayPlotArgs { get; set; }

        public string CurrentnodeType { get; set; }

        public string CurrentNodeName { get; set; }


        public string XVarPath { get; set; }

        public string VarPaths { get; set; }


        public string XVarUOM { get; set; }

        public string YVarsUOM { get; set; }




        public string Key { get; set; }



        public string Title { get; set; }


        public string PlotID { get; set; }


        public string PersistXML { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ArrayList PlotData { get; set; }


        /// <summary>
        /// This flag, like LivePlot, Orphan and LivePlotSupport, is nullable, so an unset value
        /// (null) stays distinct from an explicit false.
        /// </summary>
        public bool? UserModified { get; set; }
      


        public string PlotPath { get; set; }


        public bool? LivePlot { get; set; }




        public bool? Orphan { get; set; }




        public bool? LivePlotSupport { get; set; }




        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ArrayList AdditionalPlots { get; set; }




        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IAdhocPlot AHPlot { get; set; }

        #endregion
    }
}
