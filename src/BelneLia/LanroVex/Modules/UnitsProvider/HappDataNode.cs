using BelneLia.CydaRa.CxsViewModel.ViewDataV2;
using BelneLia.LanroVex.Happ;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneLia.LanroVex.Modules.UnitsProvider
{
    /// <summary>
    /// The happ data node
    /// </summary>
    internal class HappDataNode : IHappDataNode
    {
        /// <summary>
        /// the source node
        /// </summary>
        private readonly IHNode _sourceNode;

        public string Name
        {
            get
            {
                return _sourceNode.Name;
            }

            set
            {
                _sourceNode.Name = value;
            }
        }

        public object Value
        {
            get
            {
                return _sourceNode.Value;
            }

            // Writing only on change avoids pushing an identical value into the model.
            set
            {
                if (!object.Equals(_sourceNode.Value, value))
                    _sourceNode.Value = value;
            }
        }

        public int ChildrenCount
        {
            get
            {
                if (_sourceNode.Elements != null)
                    return _sourceNode.Elements.Count;

                return 0;
            }
        }

        /// <summary>
        /// Elements that are not IHNode are skipped, so this can yield fewer items than
        /// ChildrenCount reports.
        /// </summary>
        public IEnumerable<IHappDataNode> Children
        {
            get
            {
                if (_sourceNode.Elements != null)
                {
                    foreach (var childInCollection in _sourceNode.Elements)
                    {
                        if (childInCollection is IHNode childNode)
                            yield return new HappDataNode(childNode);
                    }
                }
            }
        }
        public HappDataNode(IHNode sourceNode)
        {
            _sourceNode = sourceNode ?? throw new ArgumentNullException(nameof(sourceNode));
        }

        #region Node attributes methods
        /// <summary>
        /// Gets the specified the hnode attribute
        /// </summary>
        /// <param name="nodeAttribute">the properties to search for</param>
        public object GetAttributeValue(HappDataNodeAttribute nodeAttribute)
        {
            return _sourceNode.get_AttributeValue((short)nodeAttribute, Type.Missing);
        }

        /// <summary>
        /// Sets the speciified the hnode attribute
        /// </summary>
        /// <param name="nodeAttribute">the properties to search for</param>
        /// <param name="value"></param>
        public void SetAttributeValue(HappDataNodeAttribute nodeAttribute, object value)
        {
            _sourceNode.set_AttributeValue((short)nodeAttribute, Type.Missing, value);
        }
        #endregion

        /// <summary>
        /// Appends a new child to the collection
        /// </summary>
        public IHappDataNode AppendNewChild()
        {
            int prevChildrenCount = ChildrenCount;
            _sourceNode.Elements.InsertRow(0, prevChildrenCount);

            if (_sourceNode.Elements.Count > prevChildrenCount)
                return new HappDataNode(_sourceNode.Elements[prevChildrenCount]);

            return null;
        }

        /// <summary>
        /// Removes the specified child
        /// </summary>
        /// <param name="index">the index of the element to remove</param>
        public void RemoveChild(int index)
        {
            if (_sourceNode.Elements.Count > index)
                _sourceNode.Elements.RemoveRow(0, index);
        }

        /// <summary>
        /// Clear all the children from the collection
        /// </summary>
        public void ClearChildren()
        {
            // Removing from the end keeps the remaining indexes valid while the loop runs.
            for (int i = _sourceNode.Elements.Count - 1; i >= 0; i--)
                _sourceNode.Elements.RemoveRow(0, i);
        }
    }
}
