using System;
using ValvoTec;
using ValvoTec.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    public class SpecChemPlotScreenFactory : IScreenFactory
    {
        #region IScreenFactory Members

        public string Key
        {
            get { return ScreenFactoryKeys.SpecChemPlotScreenFactory; }
        }

        public ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            SpecChemPlotScreenSubject subject = screenSubject as SpecChemPlotScreenSubject;
            if (subject == null)
            {
                return null;
            }
            // Only a plot tied to a record is checked; a new plot with no unique id always opens.
            if (!String.IsNullOrWhiteSpace(subject.UniqueId)) 
            {
                //  There are times that an Open/Reload/Restore current session will cause some 
                //  screens to open automatically, and the users will loss the content (node tree index)
                //  of these screens. This code checks to see if the control is based on a CXS node but that 
                //  nodepath does not exist. This happens when the control is no longer on the PageView.
                //  We don't want a stale plot to open up, or multiple Block 1.Plot, Block 1.Plot 1, etc that
                //  are all duplicated unique ids when they do not exist.
                //
                // If this Specchem trying to replace itself it is a new Spec chem plot and has no Node Path, 
                // we still need to open New Spec plot Screen.
                if (!subject.IsBuiltInBatchSepPlot && !SpecChemPlotScreenHelper.IsNodePathExisting(container, subject.UniqueId))
                {
                    return null;
                }
                // A non-BatchSep plot must also still belong to the batch process; otherwise null
                // is returned and no screen opens.
                if (!subject.IsBatchSep && !SpecChemPlotScreenHelper.IsStillInBatchProcess(container,subject.UniqueId))
                {
                    return null;
                }
               
            }
            // The screen is resolved from the container and then fully initialized before it is
            // returned.
            SpecChemPlotScreen screen = container.Resolve<SpecChemPlotScreen>();
            screen.InitializeScreen(container, screenSubject, screenState);

            return screen;
        }

        #endregion
    }
}
