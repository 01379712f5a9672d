/*
 * Defines the metadata record that describes one browser tree node, and subclasses that preset it
 * for common node kinds. A node's identity is its NodeId, fixed at construction. Its MatchingRules
 * name the parent node IDs it may appear under and how children of that parent are matched, and
 * NodeType picks the browser node class to create. The block, sensor, stream, operating-steps,
 * reaction and flowsheeting-options constructors replace the empty rule collection with one rule
 * keyed by the node's own ID, under a fixed or caller-given parent, and set IgnoreChildPaths. The
 * controller constructor does the same only when asked to. Form nodes instead derive their ID from
 * parent and local name and mark themselves as leaves.
 */
using System;
using System.Collections.Generic;

namespace LanroVex.Modules.ApwnBrowser {
  /// <summary>
  /// One placement rule: ParentNodeId selects the parent and MatchMethod says how candidates under
  /// it are matched; form nodes leave ChildKey null.
  /// </summary>
  public class BrowserChildNodeMatchingRule {
    /// <summary>
    /// The parent node ID used to locate the node. Mandatory.
    /// </summary>
    public string ParentNodeId { get; set; }

    /// <summary>
    /// The DataMoniker key used to retrieve the data the check in. Optional.
    /// <see cref="BrowserFormNodeMetadata.RelativeDataPath"/>, <see cref="BrowserDataNodeMetadata.RelativeDataPath"/>
    /// <see cref="BrowserFormNodeMetadata.AppendLeafWhenRetrieveData"/>, <see cref="BrowserDataNodeMetadata.AppendLeafWhenRetrieveData"/>
    /// </summary>
    public string ChildKey { get; set; }

    /// <summary>
    /// The method used to match children of the parent.
    /// </summary>
    public BrowserChildNodeMatchMethod MatchMethod { get; set; }
  }

  public class BrowserNodeMetadata {
    /// <summary>
    /// Every collection starts non-null so initializers and callers can add entries at once; the
    /// setters are public, so a registration may swap in another instance, even one shared with a
    /// different node.
    /// </summary>
    public BrowserNodeMetadata(string nodeId) {
      // The registrations fill these with collection initializers, so they start empty.
      MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule>();
      CCPaths = new System.Collections.ObjectModel.Collection<string>();
      StatusPanes = new System.Collections.ObjectModel.Collection<string>();
      ExtraFormParameters = new Dictionary<string, object>();
      ExtraResultFormParameters = new Dictionary<string, object>();
      StatusRelativePath = new System.Collections.ObjectModel.Collection<string>();
      NodeId = nodeId;
    }

    /// <summary>
    /// Private setter, so the ID is fixed after construction; the catalog uses it as its dictionary
    /// key, so two metadata objects with equal IDs replace each other there.
    /// </summary>
    public string NodeId { get; private set; }
    public string AliasForNodeSearch { get; set; }

    public bool? IsLeaf { get; set; }
    /// <summary>
    /// Treats an unset IsLeaf as false: null gives false, true gives true, false gives false.
    /// </summary>
    public bool IsLeafResolved { get { return IsLeaf.HasValue ? IsLeaf.Value : false; } }
    public bool IsHidden { get; set; }
    
    /// <summary>
    /// Define a node that uses the ChildKey of a child node as the root key to the datastore.
    /// </summary>
    public bool UseChildTypeAsDefaultKey { get; set; }
    
    /// <summary>
    /// Similar to FormMetatadata below but modeless forms will be created when we make this kind of node visible.
    /// </summary>
    public Type DefaultFormType { get; set; }
    public string DefaultFormProgId { get; set; }
    public Type DefaultResultsFormProgType { get; set; }
    public string DefaultResultsFormProgId { get; set; }


    public string DisplayText { get; set; }
    /// <summary>
    /// Rules used to match children of the current node
    /// </summary>
    public System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule> MatchingRules { get; set; }
    public int Ordinal { get; set; }
    public System.Collections.ObjectModel.Collection<string> CCPaths { get; set; }
    public bool? CCById { get; set; }
    public System.Collections.ObjectModel.Collection<string> StatusPanes { get; set; }
    /// <summary>
    /// Relative path from the parent object to this relational node.
    /// </summary>
    public string RelativeDataPath { get; set; }
    public bool IgnoreChildPaths { get; set; }

    public BrowserNodeImageSet ImageSet { get; set; }
    public Dictionary<string, object> ExtraFormParameters { get; set; }
    public Dictionary<string, object> ExtraResultFormParameters { get; set; }

    public BrowserFormType FormFilter { get; set; }

    public bool? UseStatusForCompletion { get; set; }

    public ApwnPlotwizardRule PlotwizardRules { get; set; }

    public string DefaultFormRelativePath { get; set; }
    public string DefaultResultFormRelativePath { get; set; }

    /// <summary>
    /// Specific for creating the new Property node
    /// </summary>
    public PropertyNodeOwnerOption PropertyNodeOwner { get; set; }

    /// <summary>
    /// A null target throws ArgumentNullException before any check. Targets outside the properties
    /// navigation group (compared ignoring case) always accept. Inside that group, Both returns
    /// true, the option tested next returns the SystemEnvironment flag unchanged, and any other
    /// option returns its negation.
    /// </summary>
    public virtual bool IsOkayToAddIntoNode(ApwnBrowserNode targetNode) {
      if (targetNode == null)
        throw new ArgumentNullException("targetNode");

      if (string.Equals(targetNode.NavigationGroupKey, BelneLia.LanroVex.Infrastructure.NavigationGroupKeys.PropertiesGroup, StringComparison.InvariantCultureIgnoreCase)) {
        if (this.PropertyNodeOwner == PropertyNodeOwnerOption.Both) return true;
        if (this.PropertyNodeOwner == PropertyNodeOwnerOption.AspenPropertiesOnly){
          return BelneLia.LanroVex.Infrastructure.SystemEnvironment.IsAspenProperties;
        }
        else{
          return !BelneLia.LanroVex.Infrastructure.SystemEnvironment.IsAspenProperties;
        }
      }
      return true;
    }

    /// <summary>
    /// Node class created for this metadata; subclasses override it to select a specialised node
    /// class.
    /// </summary>
    public virtual Type NodeType { get { return (typeof (ApwnBrowserNode)); } }


    public System.Collections.ObjectModel.Collection<string> StatusRelativePath { get; set; }

    /// <summary>
    /// Forms which belong to EO need to be handled differently than standard forms. For example, instead
    /// of opening the form with the program ID, we need to set ActiveFormProgId and ActiveModelSheet 
    /// before we set the active tab to open the correct form.
    /// </summary>
    public bool IsEOForm { get; set; }

    public bool? CloseContentOnUnload { get; set; }
    /// <summary>
    /// DefaultValueAttribute only informs designers and serializers; the property still starts
    /// false because a bool defaults to false.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    public bool AddChildSilently { get; set; }
    [System.ComponentModel.DefaultValue(false)]
    public bool DisableNewInContextMenu { get; set; }

    /// <summary>
    /// The base reports no special screen and its override hook does nothing; subclasses can
    /// replace both.
    /// </summary>
    public virtual bool HasSpecialScreenToShow { get { return false; } }
    public virtual void ExecuteShowScreenOverride(ApwnBrowserNode ownerNode, BelneLia.Visualisation.CommonShell.ShowScreenOptions options) { }

  }
  
    public class BrowserBlockNodeMetadata : BrowserNodeMetadata {
    public BrowserBlockNodeMetadata(string nodeid)
      : base(nodeid) {
      // One rule under the fixed parent RootNode.Blocks with the node's own ID as ChildKey; for
      // nodeid EXTRACT this gives ParentNodeId RootNode.Blocks and ChildKey EXTRACT.
      MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule> {
          new BrowserChildNodeMatchingRule {
            ParentNodeId = "RootNode.Blocks",
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = nodeid
          }
        };

      IgnoreChildPaths = true;
    }
  }

  public class BrowserSensorNodeMetadata : BrowserNodeMetadata {
    public BrowserSensorNodeMetadata(string nodeid)
      : base(nodeid) {
      MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule> {
          new BrowserChildNodeMatchingRule {
            ParentNodeId = "RootNode.Sensors",
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = nodeid
          }
        };

      // Same rule shape as blocks but under RootNode.Sensors, and child paths stay honoured
      // because IgnoreChildPaths is false.
      IgnoreChildPaths = false;
    }
  }

  public class BrowserControllerNodeMetadata : BrowserNodeMetadata {
    public BrowserControllerNodeMetadata(string nodeid, bool ignoreChildPaths = true)
      : base(nodeid) {
      // When ignoreChildPaths is false, no rule is added and IgnoreChildPaths keeps its default
      // false, so the node keeps the empty rule collection from the base constructor.
      if (ignoreChildPaths) {
        MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule> {
            new BrowserChildNodeMatchingRule {
              ParentNodeId = "RootNode.Controllers",
              MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
              ChildKey = nodeid
            }
          };

        IgnoreChildPaths = true;
      }
    }

    public override Type NodeType { get { return (typeof(ControllerNode)); } }
  }

  public class BrowserOperatingStepsNodeMetadata : BrowserNodeMetadata {
    public BrowserOperatingStepsNodeMetadata(string nodeid)
      : base(nodeid) {
      // Uses PerCxsChild rather than the PerCxsChildByType method used by blocks, sensors and
      // streams.
      MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule> {
          new BrowserChildNodeMatchingRule {
            ParentNodeId = "RootNode.Unit Procedures",
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChild,
            ChildKey = nodeid
          }
        };

      IgnoreChildPaths = true;
    }

    public override Type NodeType { get { return (typeof(BatchProcessPlotNode)); } }
  }

  public class BrowserStreamNodeMetadata : BrowserNodeMetadata {
    public BrowserStreamNodeMetadata(string nodeid)
      : base(nodeid) {
      MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule> {
          new BrowserChildNodeMatchingRule {
            ParentNodeId = "RootNode.Streams",
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = nodeid
          }
        };

      IgnoreChildPaths = true;
    }
  }

  public class BrowserReactionNodeMetadata : BrowserNodeMetadata {
    /// <summary>
    /// The parent ID comes from the caller rather than a fixed root, while ChildKey is still the
    /// node's own ID.
    /// </summary>
    public BrowserReactionNodeMetadata(string nodeid, string parentNodeId)
      : base(nodeid) {
      MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule> {
          new BrowserChildNodeMatchingRule {
            ParentNodeId = parentNodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = nodeid
          }
        };

      IgnoreChildPaths = true;
    }
  }

  public class BrowserFLowsheetingOptionsNodeMetadata : BrowserNodeMetadata {
    /// <summary>
    /// Same rule shape as reactions, but with IgnoreChildPaths false, so child paths are kept.
    /// </summary>
    public BrowserFLowsheetingOptionsNodeMetadata(string nodeid, string parentNodeId)
      : base(nodeid) {
      MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule> {
          new BrowserChildNodeMatchingRule {
            ParentNodeId = parentNodeId,
            MatchMethod = BrowserChildNodeMatchMethod.PerCxsChildByType,
            ChildKey = nodeid
          }
        };

      IgnoreChildPaths = false;
    }
  }

  public class BrowserFormNodeMetadata : BrowserNodeMetadata {
    /// <summary>
    /// The ID is parent and local name joined with a dot: parent EXTRACT and local Setup give
    /// EXTRACT.Setup. A null or empty displayName falls back to formLocalId for DisplayText, and an
    /// object initializer on the caller's side runs afterwards and can overwrite it.
    /// </summary>
    public BrowserFormNodeMetadata(string parentNodeId, string formLocalId, string displayName = null)
      : base(parentNodeId + "." + formLocalId) {
      if (String.IsNullOrEmpty(displayName)) {
        DisplayText = formLocalId;
      }
      else {
        DisplayText = displayName;
      }

      // The rule carries no ChildKey, unlike the block-style rules that key on the node's own ID.
      MatchingRules = new System.Collections.ObjectModel.Collection<BrowserChildNodeMatchingRule> {
          new BrowserChildNodeMatchingRule {
          ParentNodeId = parentNodeId,
          MatchMethod = BrowserChildNodeMatchMethod.Always
        }
      };
      // IsLeaf true makes IsLeafResolved true for every form node.
      IsLeaf = true;

      ImageSet = BrowserNodeImageSet.Form;
    }
  }

  public class BrowserRunclassNodeMetadata : BrowserNodeMetadata {
    /// <summary>
    /// Adds no matching rules, so whoever registers it must supply placement.
    /// </summary>
    public BrowserRunclassNodeMetadata(string nodeId)
      : base(nodeId) {
    }

    public override Type NodeType { get { return (typeof(ApwnBrowserRunclassNode)); } }

    /// <summary>
    /// Plain data holder; nothing in this class reads it.
    /// </summary>
    public string[] Runclasses { get; set; }
  }

  public class BrowserGeneratableNodeMetadata : BrowserNodeMetadata {
    public BrowserGeneratableNodeMetadata(string nodeId)
      : base(nodeId) {
    }

    public override Type NodeType { get { return (typeof(ApwnBrowserGeneratableNode)); } }

  }

  public class BrowserCANodeMetadata : BrowserNodeMetadata {
    public BrowserCANodeMetadata(string nodeId)
      : base(nodeId) {
    }

    public override Type NodeType { get { return (typeof(ApwnBrowserCANode)); } }

  }

  public class BrowserBatchProcessPlotNodeMetadata : BrowserNodeMetadata {
    public BrowserBatchProcessPlotNodeMetadata(string nodeId)
      : base(nodeId) {
    }

    public override Type NodeType { get { return (typeof(BatchProcessPlotNode)); } }
  }

  public class BrowserBatchOperatingStepsNodeMetadata : BrowserNodeMetadata {
    public BrowserBatchOperatingStepsNodeMetadata(string nodeId)
      : base(nodeId) {
    }

    public override Type NodeType { get { return (typeof(BatchOperatingStepsNode)); } }
  }
  public class BrowserNotCANodeMetadata : BrowserNodeMetadata {
    public BrowserNotCANodeMetadata(string nodeId)
      : base(nodeId) {
    }

    public override Type NodeType { get { return (typeof(ApwnBrowserNotCANode)); } }
  }
}
