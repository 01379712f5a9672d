using System;
using System.Windows.Forms;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Presentation.Events;
using LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Infrastructure;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Class that represents an element that is hidden when it is internally generated
    /// and its form is only shown for input records.
    /// </summary>
    public class ApwnBrowserFormGeneratableNode : ApwnBrowserNode
    {


        /// <summary>
        /// Instantiates a new ApwnBrowserFormGeneratableNode
        /// </summary>
        /// <param name="container">Unity container</param>
        public ApwnBrowserFormGeneratableNode(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Hides internally generated records, those whose leaf id starts with "$", whenever the
        /// metadata restricts the form to input records, whatever the filter option.
        /// </summary>
        protected override void SetVisible(BelneLia.LanroVex.Infrastructure.ViewsFilterOption option)
        {
            // NodeMetadata is dereferenced without a check, so it must be set before visibility is
            // computed.
            if (NodeMetadata.FormFilter == BrowserFormType.Input && DataPathResolved != null)
            {
                if (CxsPath.LeafId(this.DataPathResolved).StartsWith("$"))
                {
                    IsVisible = false;
                    return;
                }
            }

            base.SetVisible(option);
        }

    }
}
