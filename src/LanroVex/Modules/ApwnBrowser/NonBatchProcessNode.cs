/*
 * Shows a browser node only when its data path is not inside a batch container. The same test
 * switches the parent Flowsheeting Options node's default form between Calculator and Design-Spec.
 * UpdateDefaultForm runs in Initialize and on every visibility pass, and display-update events
 * trigger that pass.
 */
using System;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;

namespace LanroVex.Modules.ApwnBrowser
{
    public class NonBatchProcessNode : ApwnBrowserNode
    {
        /// <summary>
        /// Not cached: each read calls IsBatchProcessContainer again, so UpdateDefaultForm and
        /// SetVisible each query it afresh.
        /// </summary>
        private bool IsInBatchContainer
        {
            get
            {
                return IsBatchProcessContainer.IsInBatchContainer(this.UnityContainer, this.DataPathResolved);
            }
        }

        public NonBatchProcessNode(IUnityContainer container)
            : base(container)
        {
        }
        
        public override void Initialize(ApwnBrowserNode parent, BrowserNodeMetadata metadata, string dataPath, CxsBatchRequestData prefetchData)
        {
            UpdateDefaultForm();
            base.Initialize (parent, metadata, dataPath, prefetchData);
        }

        protected internal override void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            // Re-evaluating visibility here also re-runs UpdateDefaultForm through SetVisible.
            InitializeVisibility();
            base.OnUpdateDisplayEvent(args);
        }

        void UpdateDefaultForm()
        {
            // No parent, no parent metadata or no NodeId leaves the parent untouched.
            var parentMetadata = Parent?.NodeMetadata;
            if(parentMetadata!=null)
                {
                    // A parent NodeId of "Top.X.Flowsheeting Options" matches. EndsWith here
                    // compares case-sensitively.
                    if (parentMetadata.NodeId?.EndsWith(@".Flowsheeting Options") == true)
                    {
                        if(IsInBatchContainer)
                        {
                            parentMetadata.DefaultFormRelativePath = @"Calculator";
                        }
                        else
                        {
                            parentMetadata.DefaultFormRelativePath = @"Design-Spec";
                        }
                        // Called after the path is changed, so the parent's show-form arguments
                        // pick up the new default form.
                        Parent.UpdateShowFormEventArgs();
                    }
                }
        }

        protected override void SetVisible(ViewsFilterOption option)
        {
            UpdateDefaultForm();
            // Inside a batch container the node is hidden whatever the filter.
            if(!IsInBatchContainer)
            {
                base.SetVisible (option);
            }
            else
            {
                this.IsVisible = false;
            }
        }

    }
}
