/*
 * Builds, once at construction, a table of flowsheet overlays for the shell's active window, with
 * one overlay for each flowsheet screen. Each overlay is keyed by that screen's hierarchy path,
 * and a screen whose path is null or empty is keyed "$Main". GetOverlay and Names only read this
 * table, so screens opened after construction are never included. If the active window is not a
 * ValvoTecWindow or has no flowsheet screens, the table stays null. In that case lookups return
 * null and Names returns an empty list.
 */
using System.Collections.Generic;
using BelneLia.Engineering.FlowsheetOverlay;
using Microsoft.Practices.Unity;
using ValvoTec;
using ValvoTec.Infrastructure;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    class OverlayManager : IFlowsheetOverlayManager
    {
        private IUnityContainer _container;
        private SortedList<string, FlowsheetOverlay> _list;

        public OverlayManager(IUnityContainer container)
        {
            _container = container;
            _list = null;
            var appWnd =
                _container.Resolve<IShellApplication>().ActiveWindow as ValvoTecWindow;
            if (appWnd != null)
            {
                foreach (var screen in appWnd.SelectScreens(ssc => ssc.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory))
                {
                    var flowsheetControl = screen as ApwnFlowsheetControl;
                    if (flowsheetControl != null)
                    {
                        // The list is created only when the first flowsheet control is found, so a
                        // null _list means no overlay exists.
                        if (_list == null)
                        {
                            _list = new SortedList<string, FlowsheetOverlay>();
                        }
                        var overlay = new FlowsheetOverlay(_container, flowsheetControl);
                        var path = flowsheetControl.HierarchyModelPath;
                        if (string.IsNullOrEmpty(path))
                        {
                            // SortedList.Add throws ArgumentException on a duplicate key, so two
                            // screens with the same path, or two with an empty path, make the
                            // constructor fail.
                            _list.Add("$Main", overlay);
                        }
                        else
                        {
                            _list.Add(path, overlay);
                        }
                    }
                }
            }
        }

        public IFlowsheetOverlay GetOverlay(string name)
        {
            if (_list == null)
            {
                return null;
            }
            // An unknown name yields null instead of the KeyNotFoundException the indexer would
            // throw.
            if (!_list.ContainsKey(name))
            {
                return null;
            }
            return _list[name];
        }

        public IList<string> Names
        {
            get
            {
                if (_list == null)
                {
                    return new List<string>();
                }
                // Returns the list's own key collection in sorted key order. It is read-only, so
                // callers cannot add names through it.
                return _list.Keys;
            }

        }
    }  
}
