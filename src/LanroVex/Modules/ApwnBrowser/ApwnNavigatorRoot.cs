namespace LanroVex.Modules.ApwnBrowser
{
    using System;
    using BelneLia.AspenCxs.CxsViewModel;
    using Microsoft.Practices.Unity;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.MMControls.CompositeEvents;
    using BelneLia.LanroVex.Infrastructure.Events;
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Composite.Events;

    /// <summary>
    /// Provides ViewModel for Navigation tree.
    /// </summary>
    public abstract class ApwnNavigatorRoot : ApwnBrowserNode
    {
        /// <summary>
        /// Every data path in this tree begins with this root, the same prefix that is written out
        /// in the path code of the view model.
        /// </summary>
        private const string _dataRoot = "Top.appModelV8";

        #region ctor

        protected ApwnNavigatorRoot(IUnityContainer container, IApwnApplication application, ApwnNavigatorViewModel parentViewModel)
            : base(container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }
            if (parentViewModel == null)
            {
                throw new ArgumentNullException("parentViewModel");
            }

            Application = application;
            DataPath = this.DataRoot;
            
            ParentViewModel = parentViewModel;

            // Listen for new active document events
            Document = Application.ActiveDocument;
            if (Document != null)
            {
                // The data provider is only resolved while a document is open; RefreshChildren
                // skips all work when there is none.
                Provider = UnityContainer.Resolve<CxsDataProvider>();
            }
            // The handler stays attached for the lifetime of the application object and keeps this
            // root reachable from it.
            Application.ActiveDocumentChanged += (a, b) => OnActiveDocumentChanged();

            // The first refresh for the root node should occur after the constructor has executed (end of construction).
            // If there are any properties which affect refresh behavior, they should be set before
            // the end of construction.
        }

        protected override NavigatorTreeNodeCollection CreateChildrenCollection()
        {
            return new NavigatorTreeNodeCollection(ParentViewModel);
        }

        #endregion // ctor

        public IApwnApplication Application { get; private set; }

        public ApwnNavigatorViewModel ParentViewModel { get; private set; }

        /// <summary>
        /// Forces the contents of the document to be refreshed.
        /// </summary>
        private void OnActiveDocumentChanged()
        {
            Document = Application.ActiveDocument;
            if (Document != null)
            {
                Provider = UnityContainer.Resolve<CxsDataProvider>();
            }
            else
            {
                Provider = null;
            }

            // Updated event is also published whenever we bring up a new dialog (Bug 68195)
            UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateDisplayEvent>().Subscribe(OnUpdateDisplayEvent);

            // Collapse Results nodes when the document is closed
            UnityContainer.Resolve<IEventAggregator>().GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentClosedEvent);
 
            // Children are rebuilt after Document and Provider are updated, so the refresh reads
            // from the new document.
            ResetChildren();
        }

        private void OnDocumentClosedEvent(DocumentClosedEventArgs arg)
        {
            Document = null;
            Provider = null;

            UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateDisplayEvent>().Unsubscribe(OnUpdateDisplayEvent);
            UnityContainer.Resolve<IEventAggregator>().GetEvent<DocumentClosedEvent>().Unsubscribe(OnDocumentClosedEvent);
            
            ResetChildren();

        }

        /// <summary>
        /// Refreshes the children nodes of the root node.
        /// The root node is the only node which should override the default refresh behaviour.
        /// </summary>
        /// <param name="children">Collection of children in the step node.</param>
        protected override void RefreshChildren(NavigatorTreeNodeCollection children)
        {
            if (Document == null)
            {
                return;
            }
            base.RefreshChildren(children);
        }

        /// <summary>
        /// Gets or sets a value indicating whether final selection (e.g. double-click) should 
        /// show the target node's form or should just select.
        /// </summary>
        public bool ShowFormOnDoubleClick { get; set; }

        protected string DataRoot
        {
            get { return _dataRoot; }
        }
        #region UpdateDisplay Event

        /// <summary>
        /// Determines what matches a selected data path argument.
        /// </summary>
        /// <param name="args">Event argument.</param>
        /// <remarks>
        /// The root node is the only node whose implementation overrides what the its base class does,
        /// because when the event arguments contain no data paths, the base class will not be able to 
        /// propagate the event to its children.
        /// </remarks>
        protected internal override void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            DispatcherUpdateDataCache(args);
            if (Children != null)
            {
                foreach (var child in Children)
                {
                    ApwnBrowserNode node = child as ApwnBrowserNode;
                    if (node != null)
                    {
                        node.OnUpdateDisplayEvent(args);
                    }
                }
            }
        }

        bool _updateQueued = false;
        private void DispatcherUpdateDataCache(UpdateDisplayEventArgs args)
        {
            // If this node is not the sender, don't bother pulling values from tree.
            if (args.Sender != this)
            {
                if (!_updateQueued)
                {
                    _updateQueued = true;
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                        {
                            if (_updateQueued)
                            {
                                // The flag is cleared only after the refresh, so events that
                                // arrive while it runs do not queue a second one.
                                Provider?.UpdateDataCache();
                                _updateQueued = false;
                            }

                            ((Application as IShellApplication)?.ActiveWindow as ValvoTec.ValvoTecWindow)?.CheckStatusMannually();
                        }),
                        System.Windows.Threading.DispatcherPriority.Render);
                }
            }
        }
        #endregion // UpdateDisplay Event
    }
}
