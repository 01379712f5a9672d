/*
 * Handles browser elements whose leaf id starts with "$", marking them as internally generated.
 * Such nodes are hidden under the NoInternallyGenerated filter and take a results form as their
 * default form. The node also lazily fetches a HAPP node through a CxsCase custom action and uses
 * that node's InvStatus attribute to set StatusCode before the base image update.
 */
using System;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Presentation.Events;
using BelneLia.LanroVex.Infrastructure;
using System.Windows.Forms;
using LanroVex.Modules.ApwnBrowser;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Class that represents an element that might have an HAPP node
    /// and is hidden when it is internally generated.
    /// </summary>
    public class ApwnBrowserGeneratableNode : ApwnBrowserNode
    {
        /// <summary>
        /// Cached HAPP node, filled on first use by the HappNode getter.
        /// </summary>
        private IHNode _happNode;

        /// <summary>
        /// Instantiates a new ApwnBrowserGeneratableNode
        /// </summary>
        /// <param name="container">Unity container</param>
        public ApwnBrowserGeneratableNode(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Gets the HAPP node of this browser node
        /// </summary>
        protected IHNode HappNode
        {
            get
            {
                if (_happNode == null)
                {
                    // The InvokeAction result is cast with as, so a non-IHNode result leaves the
                    // cache null and the action runs again on the next read.
                    _happNode = UnityContainer.Resolve<CxsCase>().InvokeAction(@"Top.appModelV8.Custom Actions", "HappNode", DataPathResolved) as IHNode;
                }
                return _happNode;
            }
        }

        /// <summary>
        /// Updates the status image for this tree node
        /// </summary>
        protected override void UpdateImage()
        {
            if (HappNode != null)
            {
                // StatusCode is set before base.UpdateImage so the base update works from the
                // current status. Without a HAPP node the previous StatusCode is kept.
                StatusCode = HappNode.get_AttributeValue((short)BelneLia.LanroVex.Happ.eResultsAttribute.InvStatus, null);
            }
            base.UpdateImage();
        }


        protected override Type DefaultFormType
        {
            get
            {
                if (DataPathResolved != null)
                {


                    // Only generated records, with a leaf id such as "$B1", get a results form
                    // here. All others go straight to base.DefaultFormType.
                    if (CxsPath.LeafId(this.DataPathResolved).StartsWith("$"))
                    {
                        if (NodeMetadata == null || string.IsNullOrEmpty(NodeMetadata.NodeId))
                        {
                            // Missing metadata or an empty NodeId yields null, meaning no default
                            // form, rather than the base choice.
                            return null;
                        }

                        Type defaultFormProg = NodeMetadata.DefaultResultsFormProgType;
                        if (defaultFormProg == null && !string.IsNullOrEmpty(NodeMetadata.DefaultFormProgId))
                        {
                            // Falls back to resolving a form type through the MMFormsCatalog
                            // registered in the container.
                            defaultFormProg = UnityContainer.Resolve<MMFormsCatalog>().LookupControlType(NodeMetadata.DefaultResultsFormProgId);
                        }


                        if (defaultFormProg != null)
                        {
                            return defaultFormProg;
                        }

                    }
                }

                return base.DefaultFormType;
            }
        }

        protected override void SetVisible(BelneLia.LanroVex.Infrastructure.ViewsFilterOption option)
        {
            // Hiding applies only under NoInternallyGenerated. With any other filter a "$" node is
            // handled by the base rules.
            if (option == BelneLia.LanroVex.Infrastructure.ViewsFilterOption.NoInternallyGenerated && DataPathResolved != null)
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
