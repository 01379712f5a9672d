namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// A node of the simulation engine's data tree, as handed out by the "HappNode" custom action.
    /// </summary>
    public interface IHNode
    {
        /// <summary>Reads an attribute of the node; location picks an element where the attribute has several.</summary>
        object get_AttributeValue(short attrNumber, object location);

        void set_AttributeValue(short attrNumber, object location, object value);

        /// <summary>Reconciles the node's values with the given reconcile code.</summary>
        void Reconcile(int code);

        /// <summary>The node at the path below this one ("Input/VARY_VARTYPE", "Output/1").</summary>
        IHNode FindNode(string path);

        /// <summary>Reads a named attribute of the node (its units, its unit type).</summary>
        dynamic get_AttributeValue(IHNodeAttribute attribute);

        /// <summary>The node's attributes, read and written by attribute number or id.</summary>
        IHNodeAttributeValues AttributeValue { get; }

        /// <summary>The node's elements, one a row of a list attribute.</summary>
        IHNodeCol Elements { get; }

        /// <summary>The node's value: a number, a text or nothing, as the node holds.</summary>
        dynamic Value { get; set; }
    }
}
