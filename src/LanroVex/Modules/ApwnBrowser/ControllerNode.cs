/*
 * Shows a browser node only when IsBatchProcessContainer reports its data path as lying inside a
 * batch container. The check is repeated on every visibility pass, and every display-update event
 * triggers such a pass.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using Microsoft.Practices.Unity;

namespace LanroVex.Modules.ApwnBrowser
{
    public class ControllerNode : ApwnBrowserNode
    {
        private bool _isInBatchContainer;

        public ControllerNode(IUnityContainer container)
            : base(container)
        {
        }

        public override void Initialize(ApwnBrowserNode parent, BrowserNodeMetadata metadata, string dataPath, CxsBatchRequestData prefetchData)
        {
            // Computed before base.Initialize. SetVisible recomputes it anyway, so this early
            // value is not relied on later.
            this.UpdateIsInBatchContainer();
            base.Initialize(parent, metadata, dataPath, prefetchData);
        }


        protected internal override void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            // Visibility is re-evaluated before the base handler runs, so the node reflects the
            // container status at each display update.
            InitializeVisibility();
            base.OnUpdateDisplayEvent(args);
        }

        private void UpdateIsInBatchContainer()
        {
            this._isInBatchContainer = IsBatchProcessContainer.IsInBatchContainer(this.UnityContainer, this.DataPathResolved);
        }

        protected override void SetVisible(BelneLia.LanroVex.Infrastructure.ViewsFilterOption option)
        {
            // The value is refreshed first. Nodes inside a batch container follow the normal
            // filter rules, and all others are hidden regardless of the filter.
            UpdateIsInBatchContainer();
            if (this._isInBatchContainer)
            {
                base.SetVisible(option);
            }
            else
            {
                this.IsVisible = false;
            }
        }

    }
}
