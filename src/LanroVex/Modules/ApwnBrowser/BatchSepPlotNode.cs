/*
 * Browser node for a batch separation plot record. It always offers a screen and opens it through
 * SpecChemPlotScreenHelper with the SpecChemPlot screen factory key. Initialize builds the screen
 * subject once the base has taken the data path, and InternalExecuteShowScreen hands the same path
 * to the helper.
 */
using System.Collections.Generic;

using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.AspenCxs;
using BelneLia.Visualisation.CommonShell;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Presentation.Events;
using LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Modules.SpecChemPlot;

namespace LanroVex.Modules.ApwnBrowser
{
    public class BatchSepPlotNode : ApwnBrowserNode
    {
        public BatchSepPlotNode(IUnityContainer container)
            : base(container)
        {
            // Set in the constructor, so the key is present before Initialize or any show request.
            this.ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.SpecChemPlotScreenFactory;
        }

        public override bool HasScreenToShow()
        {
            return true;
        }

        public override void Initialize(ApwnBrowserNode parent, BrowserNodeMetadata metadata, string dataPath, CxsBatchRequestData prefetchData)
        {
            base.Initialize(parent, metadata, dataPath, prefetchData);
            // Built after base.Initialize, which receives dataPath, so the subject is made from
            // the node's resolved path.
            this.ScreenSubject = CreateScreenSubject();
        }

        public override ScreenSubject CreateScreenSubject()
        {
            return SpecChemPlotScreenHelper.CreateScreenSubject(this.UnityContainer, this.DataPathResolved, true);
        }

        protected override void InternalExecuteShowScreen(ShowScreenOptions options)
        {
            // Without a container the helper has nothing to work with, so the request is dropped.
            if (this.UnityContainer == null)
            {
                return;
            }
            // A new tab is used only when options exist and CreateNewTab is true. A null value
            // counts as false.
            bool createNewTab = options != null && (options.CreateNewTab.GetValueOrDefault() == true);
            // The final true is the flag that BatchProcessPlotNode passes as false in the same
            // position.
            SpecChemPlotScreenHelper.ShowScreenForPlotRecord(this.UnityContainer, this.DataPathResolved, createNewTab, true);
        }

    }
}
