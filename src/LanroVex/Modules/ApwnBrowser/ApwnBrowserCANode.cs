/*
 * Shows a browser node only when the columnanalyzerflag attribute, read two path levels above the
 * node's data path, equals 1. A data watch keeps that answer current. SetVisible builds or
 * rebuilds the watch through IsCA, the ValuesChanged handler recomputes the flag and refreshes
 * visibility, and Dispose unhooks and unloads the watch.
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
    public class ApwnBrowserCANode : ApwnBrowserNode, IDisposable
    {
        /// <summary>
        /// Together with _watchedCADataPath, records which resolved path the live watch was built
        /// for.
        /// </summary>
        private ICxsDataWatch _watchCA;
        private bool _isCA;
        private string _watchedCADataPath;
        

        public ApwnBrowserCANode(IUnityContainer container)
            : base(container)
        { 
        }
        #region Visibility
        protected override void SetVisible(BelneLia.LanroVex.Infrastructure.ViewsFilterOption option)
        {
            // With no resolved path the base rules decide. Otherwise only the flag counts,
            // whatever the filter option.
            if (DataPathResolved != null)
            {
                IsCA();
                IsVisible = _isCA;
                return;
            }
            base.SetVisible(option);
        }

        private void IsCA()
        {
            // A watch built for a different resolved path than the current one is unhooked and
            // unloaded, so the next block builds a fresh one.
            if(_watchCA != null && Provider != null && !string.IsNullOrEmpty(_watchedCADataPath) && _watchedCADataPath != DataPathResolved)
            {
                _watchCA.ValuesChanged -= new EventHandler(_watchCA_ValuesChanged);
                _watchCA.Unload();
                _watchCA = null;
            }
            if(_watchCA == null && Provider != null)
            {
                _watchCA = Provider.CreateWatch();
                // The flag is read two levels up from the node's own path, through two
                // CxsPath.ParentPath calls.
                _watchCA.AddWatch(CxsPath.ParentPath(CxsPath.ParentPath(DataPathResolved)), "columnanalyzerflag");
                _watchedCADataPath = DataPathResolved;
                // A missing or non-numeric value converts to null, which GetValueOrDefault turns
                // into 0, so the node counts as not matching. Only exactly 1 gives true.
                _isCA = CxsConverter.ValueToInt32(_watchCA.Values[0]).GetValueOrDefault() == 1;
                _watchCA.ValuesChanged += new EventHandler(_watchCA_ValuesChanged);
            }
        }

        void _watchCA_ValuesChanged(object sender, EventArgs e)
        {
            // Recomputes with the same rule as IsCA, then calls InitializeVisibility so the tree
            // reflects the new value.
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
                    // The handler is removed before Unload so the node stops reacting to the
                    // watch.
                    _watchCA.ValuesChanged -= new EventHandler(_watchCA_ValuesChanged);
                    _watchCA.Unload();
                }
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
