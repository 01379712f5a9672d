/*
 * Shows a browser node only when the run class stored at Top.appModelV8.Setup.Main.Input.RUN_CLASS
 * is one of the run classes listed in its metadata. Initialize copies that list from the metadata,
 * and IsRunTypeAllowed creates a watch on first use and caches the answer. The ValuesChanged
 * handler recomputes the answer and refreshes visibility, and Dispose releases the watch.
 */
using System;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using Microsoft.Practices.Unity;
using System.Linq;
using LanroVex.Modules.ApwnBrowser;

namespace LanroVex.Modules.ApwnBrowser
{
    public class ApwnBrowserRunclassNode : ApwnBrowserNode, IDisposable
    {
        /// <summary>
        /// Allowed run classes. The field stays null when the metadata is of neither run-class
        /// metadata type, and then no run class is allowed.
        /// </summary>
        private string[] _runclasses;
        private ICxsDataWatch _watchRuntype;
        private bool _isAllowed;

        public ApwnBrowserRunclassNode(IUnityContainer container)
            : base(container)
        {
        }

        protected override void SetVisible(BelneLia.LanroVex.Infrastructure.ViewsFilterOption option)
        {
            // A disallowed run class hides the node whatever the filter. An allowed one leaves the
            // decision to the base rules.
            if (IsRunTypeAllowed() == false)
            {
                IsVisible = false;
                return;
            }

            base.SetVisible(option);
        }

        public override void Initialize(ApwnBrowserNode parent, BrowserNodeMetadata metadata, string dataPath, CxsBatchRequestData prefetchData)
        {
            // GetType() equality matches only these exact metadata classes, not types derived from
            // them.
            if(metadata != null && metadata.GetType() == typeof(BrowserRunclassFormNodeMetadata))
            {
                this._runclasses = (metadata as BrowserRunclassFormNodeMetadata).Runclasses;
            }
            else if (metadata != null && metadata.GetType() == typeof(BrowserRunclassNodeMetadata))
            {
                this._runclasses = (metadata as BrowserRunclassNodeMetadata).Runclasses;
            }
            // The list is copied before base.Initialize runs, so it is already in place if
            // visibility is evaluated during initialization.
            base.Initialize(parent, metadata, dataPath, prefetchData);
        }

        private bool IsRunTypeAllowed()
        {
            // The watch is created once, on the first call that finds a Provider. After that the
            // cached _isAllowed is returned until ValuesChanged updates it, and with no Provider
            // the result stays false.
            if(_watchRuntype == null && Provider != null)
            {
                _watchRuntype = Provider.CreateWatch();
                _watchRuntype.AddWatch(@"Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value");
                // With run classes {"A", "B"}, a watched value of "B" gives true and "C" gives
                // false. Contains compares the strings case-sensitively.
                _isAllowed = _runclasses != null && _runclasses.Contains(CxsConverter.ValueToString(this._watchRuntype.Values[0]));
                _watchRuntype.ValuesChanged += new EventHandler(_watchRuntype_ValuesChanged);
            }
            return _isAllowed;
        }

        void _watchRuntype_ValuesChanged(object sender, EventArgs e)
        {
            _isAllowed = _runclasses != null && _runclasses.Contains(CxsConverter.ValueToString(this._watchRuntype.Values[0]));
            InitializeVisibility();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {

                if (this._watchRuntype != null)
                {
                    // The handler is unhooked before the watch is unloaded.
                    this._watchRuntype.ValuesChanged -= new EventHandler(_watchRuntype_ValuesChanged);
                    this._watchRuntype.Unload();
                }
                base.Dispose(disposing);
            }
        }

    }
}
