using BelneLia.AspenCxs;
using BelneLia.LanroVex.Localization;
using Microsoft.Practices.Unity;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Counterpart of the batch separation node: it is visible only when 'oldBatchSepflag' is
    /// exactly 1.
    /// </summary>
    public class BrowserOldBatchSepNode : ApwnBrowserNode
    {
        private bool _isOldBatchSep;

        public BrowserOldBatchSepNode(IUnityContainer container)
            : base(container)
        { }

        public override void Initialize(ApwnBrowserNode parent, BrowserNodeMetadata metadata, string dataPath, CxsBatchRequestData prefetchData)
        {
            // To handle NSD scenario TFS 501247,
            UpdateIsOldBatchSep();
            base.Initialize(parent, metadata, dataPath, prefetchData);

            // Move the node to the end if the flag is not set to avoid #520812.
            var cxsCase = UnityContainer.Resolve<CxsCase>();
            // The flag is read from the dataPath argument, not DataPathResolved; a missing value
            // compares unequal to 1.
            bool isOldBatchSep = BelneLia.AspenCxs.CxsConverter.ValueToInt32(cxsCase.BatchGet(dataPath, "oldBatchSepflag")) == 1;

            if (!isOldBatchSep)
            {
                // A node without the flag is sorted last and a node with it is sorted first.
                NodeMetadata.Ordinal = int.MaxValue;
            }
            else
            {
                NodeMetadata.Ordinal = 0;
            }
        }

        protected internal override void OnUpdateDisplayEvent(BelneLia.LanroVex.MMControls.CompositeEvents.UpdateDisplayEventArgs args)
        {
            InitializeVisibility();
            base.OnUpdateDisplayEvent(args);
        }

        protected override void SetVisible(BelneLia.LanroVex.Infrastructure.ViewsFilterOption option)
        {
            // NSD in Composite Docking, namely auto-regeneration scenario is prior to construction of navigator.
            // That temporarily causes the oldbatchsep node expanding and then collasping after BatchSeq loaded.
            // To avoid it,. Please refer to #536731.
            UpdateIsOldBatchSep();

            if (_isOldBatchSep)
            {
                base.SetVisible(option);
            }
            else
            {
                IsVisible = false;
                return;
            }
        }

        // Method called when navigator populates the child nodes
        private void UpdateIsOldBatchSep()
        {
            if (DataPathResolved != null && UnityContainer != null)
            {
                var cxsCase = UnityContainer.Resolve<CxsCase>();

                // TFS 34285- use 'oldBatchSepflag'in NSD.
                _isOldBatchSep = BelneLia.AspenCxs.CxsConverter.ValueToInt32(cxsCase.BatchGet(DataPathResolved, "oldBatchSepflag")) == 1;
            }
        }
    }
}
