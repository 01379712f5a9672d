using System;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Localization;
using Microsoft.Practices.Unity;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Browser node shown only while the owning batch separation object has no 'oldBatchSepflag'
    /// set to a nonzero value; certain child nodes also depend on the CONFG8 setting.
    /// </summary>
    public class BrowserBatchSepNode : ApwnBrowserNode, IDisposable
    {
        private bool _isBatchSep;

        public BrowserBatchSepNode(IUnityContainer container)
            : base(container)
        { }

        /// <summary>
        /// The flag is read before base initialization so visibility is already decided when the
        /// node is first built.
        /// </summary>
        public override void Initialize(ApwnBrowserNode parent, BrowserNodeMetadata metadata, string dataPath, CxsBatchRequestData prefetchData)
        {
            // To handle NSD scenario TFS 501247,
            // Since this node doesn't has its own property 'oldBatchSepflag', we should get it from its parent:'BatchSep' when initializing. 
            UpdateIsBatchSep();
            base.Initialize(parent, metadata, dataPath, prefetchData);
        }

        protected internal override void OnUpdateDisplayEvent(BelneLia.LanroVex.MMControls.CompositeEvents.UpdateDisplayEventArgs args)
        {
            // Visibility is recomputed on every display update, so a flag changed in the case data
            // takes effect without rebuilding the tree.
            InitializeVisibility();
            base.OnUpdateDisplayEvent(args);
        }

        protected override void SetVisible(BelneLia.LanroVex.Infrastructure.ViewsFilterOption option)
        {
            // NSD in Composite Docking, namely auto-regeneration scenario is prior to construction of navigator.
            // That temporarily causes the node 'Batchsep.xxx' expanding and then collasping after BatchSeq loaded.
            // To avoid it, switch it on/off by 'oldBatchSepflag' of Batchsep.
            // Please refer to #536731
            UpdateIsBatchSep();

            if (_isBatchSep)
            {
                // Only these three nodes also depend on CONFG8; every other node follows the flag
                // alone.
                if (NodeMetadata.NodeId == "BATCHSEP.Column Internals" ||
                    NodeMetadata.NodeId == "BATCHSEP.Efficiencies" ||
                    NodeMetadata.NodeId == "BATCHSEP.Profile Results")
                {
                    // TFS 34285- node regeneration fixes based on the confg8
                    // NSD in DockingShell scenario, namely auto-regeneration scenario is prior to construction of navigator,
                    // That temporarily causes these nodes expanding and collasping after BatchSeq loaded.
                    var cxsCase = UnityContainer.Resolve<CxsCase>();
                    string dataPath = this.DataPathResolved;

                    if (NodeMetadata.NodeId == "BATCHSEP.Column Internals")
                    {
                        // Column Internals sits two levels deeper than the other two nodes, so its
                        // CONFG8 is read from the grandparent path.
                        dataPath = CxsPath.ParentPath(CxsPath.ParentPath(this.DataPathResolved));
                    }
                    string confg8Path = string.Format("{0}.CC Nodes.CONFG8", dataPath);
                    // A missing or unconvertible CONFG8 value counts as false, which hides the
                    // node.
                    bool isVisible = BelneLia.AspenCxs.CxsConverter.ValueToBoolean(cxsCase.BatchGet(confg8Path, "value")) ?? false;
                    this.IsVisible = isVisible;
                    if (!this.IsVisible)
                    {
                        // A hidden node skips base.SetVisible so the view filter cannot make it
                        // visible again.
                        return;
                    }
                }

                base.SetVisible(option);
            }
            else
            {
                IsVisible = false;
                return;
            }
        }

        // Method called when navigator populates the child nodes
        private void UpdateIsBatchSep()
        {
            // Before the path is resolved the previous flag value stays in place; a new node
            // starts as false and is therefore hidden.
            if (DataPathResolved != null && UnityContainer != null)
            {
                var cxsCase = UnityContainer.Resolve<CxsCase>();
                string targetPath = DataPathResolved;
                // other node will call this method. So we need to confirm if current call is from parent node(batchsep.*), or from child node.
                if (DataPathResolved.EndsWith("Subobjects.Column Internals") ||
                    DataPathResolved.EndsWith("Subobjects.Controllers") ||
                    DataPathResolved.EndsWith("Subobjects.Operating Steps") ||
                    DataPathResolved.EndsWith("Subobjects.Plots"))
                {
                    targetPath = CxsPath.ParentPath(CxsPath.ParentPath(DataPathResolved));
                }

                // TFS 34285- use 'oldBatchSepflag' if exist, in NSD.
                _isBatchSep = (BelneLia.AspenCxs.CxsConverter.ValueToInt32(cxsCase.BatchGet(targetPath, "oldBatchSepflag")) ?? 0) == 0;
            }
        }

    }
}
