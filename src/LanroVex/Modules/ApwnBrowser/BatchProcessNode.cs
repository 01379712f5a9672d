/*
 * Shows a browser node only when IsBatchProcessContainer reports its data path as a batch
 * container. The check is repeated on every visibility pass, and every display-update event
 * triggers such a pass.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;

namespace LanroVex.Modules.ApwnBrowser
{
    public class BatchProcessNode : ApwnBrowserNode
    {
        private bool _isBatchContainer;

        public BatchProcessNode(IUnityContainer container)
            : base(container)
        {
        }

        public override void Initialize(ApwnBrowserNode parent, BrowserNodeMetadata metadata, string dataPath, CxsBatchRequestData prefetchData)
        {
            // Computed before base.Initialize. SetVisible recomputes it anyway, so this early
            // value is not relied on later.
            this.UpdateIsBatchContainer();
            base.Initialize(parent, metadata, dataPath, prefetchData);
        }

        protected internal override void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            // Visibility is re-evaluated before the base handler runs, so the node reflects the
            // container status at each display update.
            InitializeVisibility();
            base.OnUpdateDisplayEvent(args);
        }

        private void UpdateIsBatchContainer()
        {
            this._isBatchContainer = IsBatchProcessContainer.IsBatchContainer(this.UnityContainer, this.DataPathResolved);
        }

        protected override void SetVisible(ViewsFilterOption option)
        {
            UpdateIsBatchContainer();
            // The value is refreshed first. Batch containers then follow the normal filter rules,
            // and anything else is hidden regardless of the filter.
            if (this._isBatchContainer)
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
