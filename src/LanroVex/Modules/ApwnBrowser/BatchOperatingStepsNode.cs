/*
 * Browser node whose visibility follows _isBatchContainer once its data path is resolved, and
 * which uses the base rules before then. Dispose releases the container watch when one exists.
 */
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.AspenCxs;
using Microsoft.Practices.Unity;
using LanroVex.Modules.ApwnBrowser;

namespace LanroVex.Modules.ApwnBrowser
{
    public class BatchOperatingStepsNode : ApwnBrowserNode
    {
        private ICxsDataWatch _watchIsBatchContainer;
        private bool _isBatchContainer;
        private string _watchedIBCDataPath;
        private string _datapathtoWatch;

        public BatchOperatingStepsNode(IUnityContainer container)
            : base(container)
        {
        }

        private void IsBatchContainer()
        {
            // Sets the flag to true on every call, so SetVisible shows any node that has a
            // resolved path.
            _isBatchContainer = true;
        }

        void _watchIsBatchContainer_ValuesChanged(object sender, System.EventArgs e)
        {
            // A value of 1 counts as a batch container. A missing or non-numeric value reads as 0,
            // and the following InitializeVisibility then hides the node.
            _isBatchContainer = CxsConverter.ValueToInt32(_watchIsBatchContainer.Values[0]).GetValueOrDefault() == 1;
            InitializeVisibility();
        }

        protected override void SetVisible(BelneLia.LanroVex.Infrastructure.ViewsFilterOption option)
        {
            if (DataPathResolved != null)
            {
                IsBatchContainer();
                IsVisible = _isBatchContainer;
                return;
            }

            base.SetVisible(option);
        }

        public override void Dispose()
        {
            Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only a watch that exists is unhooked and unloaded. Base disposal follows in
                // either case.
                if (_watchIsBatchContainer != null)
                {
                    _watchIsBatchContainer.ValuesChanged -= new System.EventHandler(_watchIsBatchContainer_ValuesChanged);
                    _watchIsBatchContainer.Unload();
                }
                base.Dispose(disposing);
            }
        }
    }
}
