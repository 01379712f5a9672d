/*
 * A ScreenSubject subclass that only carries settable properties and has no logic, so whatever
 * creates the subject fills them in and whatever receives it reads them back.
 */
using BelneLia.Visualisation.CommonShell;
using System;
using System.Collections;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class ApwnPfsPlotWizardScreenSubject : ScreenSubject
    {
        public String Title { get; set;}
        public String PlotID { get; set; }
        public String TagID { get; set; }
        public String RibbonPlotMgrID { get; set; }
        public String PlotWizardPath { get; set; }
        public String PersistXML { get; set; }
        /// <summary>
        /// Nullable flags keep "not set" (null) distinct from false.
        /// </summary>
        public bool? LivePlot { get; set; }
        /// <summary>
        /// A non-generic ArrayList, so the types of its elements are not checked.
        /// </summary>
        public ArrayList PlotData { get; set; }
        public bool? Orphan { get; set; }
        public bool? UserModified { get; set; }
        public bool? LivePlotSupport { get; set; }
        public ArrayList AdditionalPlots { get; set; }
        public ApwnPfsPlotWizardScreenSubject()
            : base()
        {
        }
    }
}
