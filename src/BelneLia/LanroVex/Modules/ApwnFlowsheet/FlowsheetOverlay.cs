/*
 * Supplies an overlay layer with screen rectangles for the blocks drawn in one flowsheet control.
 * Location lookups lazily resolve a CxsCase from the Unity container and build the node path of
 * the control's current hierarchy level. They then ask the case for that level's child ids and
 * measure each id against the control through LocationInfo. Caller-supplied dotted block names are
 * filtered the same way, keeping only names whose parent path equals the control's hierarchy path.
 * Size and bounds queries read the control's DesiredSize directly.
 */
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using BelneLia.Engineering.FlowsheetOverlay;
using System.Windows.Media;
using System.Windows;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    internal class FlowsheetOverlay : IFlowsheetOverlay
    {
        IUnityContainer _container;
        ApwnFlowsheetControl _flowsheet;
        /// <summary>
        /// Resolved on the first GetLocationInfo call and kept; while resolution gives null it
        /// stays null and is tried again on each later call.
        /// </summary>
        CxsCase _case;

        public FlowsheetOverlay(IUnityContainer container, ApwnFlowsheetControl flowsheet)
        {
            _container = container;
            _flowsheet = flowsheet;
            _case = null;
        }

        public IDictionary<string, IOverlayLocationInfo> GetLocationInfo()
        {
            if (_case == null)
            {
                _case = _container.Resolve<CxsCase>();
            }
            // Keys come back ordered by the default string comparer; an empty list is returned
            // when no case is available or the level has no children.
            var locations = new SortedList<string, IOverlayLocationInfo>();
            if (_case != null)
            {
                var hierarchyName = _flowsheet.HierarchyModelPath;
                var name = "Top.appModelV8.Blocks";
                if (hierarchyName.Length > 0)
                {
                    // Each dot in the hierarchy path is widened so the path reaches the deepest
                    // level's block list, e.g. s12.s3 gives
                    // Top.appModelV8.Blocks.s12.Data.Blocks.s3.Data.Blocks.
                    var hierarchyData = (hierarchyName).Replace(".", ".Data.Blocks.");
                    name += "." + hierarchyData + ".Data.Blocks";
                }
                // Rely on the underlying layer to cache the handle info
                // make sure you can get the flowsheet by full qualified name from most deep child 
                //  Eg. Top.appModelV8.Blocks.s12.Data.Blocks.Mixer1 or Top.appModelV8.Blocks.Mixer1
                var ret = _case.BatchGet(name, "child_ids");
                var ids = CxsConverter.ValueToStringCollection(ret);
                if (ids != null && ids.Count > 0)
                {
                    foreach (var id in ids)
                    {
                        var blockPath = name + "." + id;
                        _case.ResolveNode(blockPath);
                        LocationInfo locationInfo = new LocationInfo(id, Flowsheet);
                        var locationKeyStr = id;
                        // Keys carry the hierarchy prefix inside a sub-flowsheet (s12.Mixer1) but
                        // stay the bare id at top level; SortedList.Add throws if two ids give the
                        // same key.
                        if (hierarchyName.Length > 0)
                        {
                            locationKeyStr = hierarchyName + "." + id;
                        }
                        locations.Add(locationKeyStr, locationInfo);
                    }
                }
            }

            return locations;
        }

        /// <summary>
        /// Returns null when no control was supplied, otherwise the element held by the control's
        /// overlay container.
        /// </summary>
        public Canvas GetOverlay()
        {
            if (Flowsheet == null)
            {
                return null;
            }
            SolidColorBrush backgroundColor = new SolidColorBrush();
            backgroundColor.Color = Colors.DarkMagenta;
            return Flowsheet.overlay_container.Child;
        }

        ApwnFlowsheetControl Flowsheet { get { return _flowsheet; } }

        public IDictionary<string, IOverlayLocationInfo> GetBlocksLocationInfo(List<string> blockNames)
        {
            IDictionary<string, IOverlayLocationInfo> locations = new Dictionary<string, IOverlayLocationInfo>();
            Dictionary<string, string> blockInfo = new Dictionary<string, string>();
            foreach (var blockName in blockNames)
            {
                // The last dot-separated segment is the block id. Removing it and trimming dots
                // leaves the parent path: s12.Mixer1 gives id Mixer1 and parent s12, while a bare
                // Mixer1 gives an empty parent that matches only a control whose hierarchy path is
                // empty. Duplicate names make blockInfo.Add throw.
                string[] names = blockName.Split('.');
                blockInfo.Add(blockName, names[names.Length - 1]);
            }

            foreach (KeyValuePair<string, string> bInfo in blockInfo)
            {
                if (Flowsheet.HierarchyModelPath == (bInfo.Key.Remove(bInfo.Key.Length - bInfo.Value.Length).Trim('.')))
                {
                    LocationInfo locationInfo = new LocationInfo(bInfo.Value, Flowsheet);
                    locations.Add(bInfo.Key, locationInfo);
                }
            }

            return locations;
        }

        public IDictionary<string, string> MapBlockNamesToHandles(List<string> blockNames)
        {
            IDictionary<string, string> handles = new Dictionary<string, string>();
            foreach (var blockName in blockNames)
            {
                // Each name is used as its own handle; duplicate names make Dictionary.Add throw.
                handles.Add(blockName, blockName);
            }
            return handles;
        }

        public Size GetFlowsheetDesiredSize()
        {
            return Flowsheet.DesiredSize;
        }

        public Rect GetActivePaneBounds()
        {
            // Both dimensions come from DesiredSize, so the bounds are only as current as the
            // control's last WPF measure pass.
            return new Rect(0, 0, Flowsheet.DesiredSize.Width, Flowsheet.DesiredSize.Height);
        }
    }
}
