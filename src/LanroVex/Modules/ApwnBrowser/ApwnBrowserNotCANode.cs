/*
 * Shows a browser node only when the columnanalyzerflag attribute on its own data path is not 1. A
 * data watch tracks the attribute and is rebuilt when the resolved path changes. SetVisible drives
 * IsCA, the ValuesChanged handler recomputes the flag and refreshes visibility, and Dispose
 * releases the watch.
 */
using System;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Presentation.Events;
using LanroVex.Modules.ApwnBrowser;

namespace LanroVex.Modules.ApwnBrowser
{
    public class ApwnBrowserNotCANode : ApwnBrowserNode
    {
        private ICxsDataWatch _watchCA;
        private bool _isCA;
        /// <summary>
        /// Resolved path the current watch was built for, compared against DataPathResolved to
        /// detect a path change.
        /// </summary>
        private string _watchedCADataPath;

        public ApwnBrowserNotCANode(IUnityContainer container)
            : base(container)
        {
        }
        #region Visibility
        protected override void SetVisible(BelneLia.LanroVex.Infrastructure.ViewsFilterOption option)
        {
            if (DataPathResolved != null)
            {
                IsCA();
                // The test is inverted: a flag of 1 hides the node, while a missing or non-numeric
                // value reads as 0 and the node shows.
                IsVisible = !_isCA;
                return;
            }
            base.SetVisible(option);
        }

        private void IsCA()
        {
            // Drops a watch created for a different resolved path, so the next block builds one
            // for the current path.
            if(_watchCA != null && Provider != null && !string.IsNullOrEmpty(_watchedCADataPath) && _watchedCADataPath != DataPathResolved)
            {
                _watchCA.ValuesChanged -= new EventHandler(_watchCA_ValuesChanged);
                _watchCA.Unload();
                _watchCA = null;
            }

            if(_watchCA == null && Provider != null)
            {
                _watchCA = Provider.CreateWatch();
                // Unlike ApwnBrowserCANode, the flag is read on the node's own path rather than
                // two levels up.
                _watchCA.AddWatch(DataPathResolved, "columnanalyzerflag");
                _watchedCADataPath = DataPathResolved;
                _isCA = CxsConverter.ValueToInt32(_watchCA.Values[0]).GetValueOrDefault() == 1;
                _watchCA.ValuesChanged += new EventHandler(_watchCA_ValuesChanged);
            }
        }

        void _watchCA_ValuesChanged(object sender, EventArgs e)
        {
            // Same conversion as IsCA: only exactly 1 counts. InitializeVisibility then refreshes
            // the node.
            _isCA = CxsConverter.ValueToInt32(_watchCA.Values[0]).GetValueOrDefault() == 1;
            InitializeVisibility();
        }

        #endregion

        #region Dispose
        public override void Dispose()
        {
            Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_watchCA != null)
                {
                    // The handler is unhooked before the watch is unloaded.
                    _watchCA.ValuesChanged -= new EventHandler(_watchCA_ValuesChanged);
                    _watchCA.Unload();
                }
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
