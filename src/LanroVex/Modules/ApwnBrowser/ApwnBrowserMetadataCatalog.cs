/*
 * Keeps browser node metadata in a dictionary keyed by node ID. A later registration for the same
 * ID replaces the earlier one, and a lookup of an unknown ID returns null. The constructor passes
 * the new catalog to BuiltinBrowserMetadata.RegisterBuiltInMetadata. Enumeration first runs a
 * one-time step guarded by a flag shared across all instances.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;

namespace LanroVex.Modules.ApwnBrowser {
  public class ApwnBrowserMetadataCatalog : IApwnBrowserMetadataCatalog {
    public IUnityContainer Container { get; private set; }

    /// <summary>
    /// Per-ID wrapper in the table; RegisterMetadata assigns _metadata every time, so the wrapper
    /// holds whatever was registered last under its ID.
    /// </summary>
    private class CollectedNodeMetadata {
      /// <summary>
      /// If set this is authoritative and overrides any other metadata collection
      /// </summary>
      public BrowserNodeMetadata _metadata;
    }

    private Dictionary<string, CollectedNodeMetadata> _table = new Dictionary<string, CollectedNodeMetadata>();

    public ApwnBrowserMetadataCatalog(IUnityContainer unityContainer) {
      Container = unityContainer;

      BuiltinBrowserMetadata.RegisterBuiltInMetadata(this);
    }

    /// <summary>
    /// Static, so every catalog instance shares it; once any instance sets it,
    /// HACK_AddNodesFromFormsCatalog returns at once on all of them.
    /// </summary>
    private static bool _addedFormsFromCatalog;
    
    /// <summary>
    /// Iterator method, so the one-time step runs on the first MoveNext and not when this is
    /// called; yielded order follows Dictionary enumeration, not registration order.
    /// </summary>
    public IEnumerable<BrowserNodeMetadata> EnumerateNodeMetadata() {
      HACK_AddNodesFromFormsCatalog();
      foreach (var nodeMeta in _table.Values)
        if (nodeMeta._metadata != null)
          yield return nodeMeta._metadata;
    }

    public void RegisterMetadata(BrowserNodeMetadata metadata) {
      CollectedNodeMetadata node = null;
      // A null NodeId makes TryGetValue throw ArgumentNullException; an existing ID reuses its
      // wrapper, so the new metadata overwrites the old.
      if (!_table.TryGetValue(metadata.NodeId, out node)) {
        node = new CollectedNodeMetadata();
        _table[metadata.NodeId] = node;
      }
      node._metadata = metadata;
    }

    public BrowserNodeMetadata GetNodeMetadata(string nodeId) {
      CollectedNodeMetadata nodeData = null;
      // A null nodeId throws ArgumentNullException from TryGetValue instead of returning null.
      if (!_table.TryGetValue(nodeId, out nodeData)) {
        return null;
      }
      return nodeData._metadata;
    }

    public void HACK_AddNodesFromFormsCatalog() {
      if (_addedFormsFromCatalog)
        return;

      _addedFormsFromCatalog = true;
    }
  }
}
