namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// A node of the simulation engine's data tree, as handed out by the "HappNode" custom action.
    /// </summary>
    public interface IHNode
    {
        /// <summary>Reads an attribute of the node; location picks an element where the attribute has several.</summary>
        object get_AttributeValue(int attrNumber, object location = null);

        void set_AttributeValue(short attrNumber, object location, object value);

        /// <summary>Reconciles the node's values with the given reconcile code.</summary>
        void Reconcile(int code);

        /// <summary>Clears the node's values.</summary>
        void Clear();

        /// <summary>Exports the node to the file; an empty name lets the engine ask for one.</summary>
        void Export(string fileName);

        /// <summary>The node at the path below this one ("Input/VARY_VARTYPE", "Output/1").</summary>
        IHNode FindNode(string path);

        /// <summary>The node's elements, one a row of a list attribute.</summary>
        IHNodeCol Elements { get; }

        /// <summary>The node's value, a variant as the engine gives it.</summary>
        dynamic Value { get; set; }

        /// <summary>The node's name.</summary>
        string Name { get; set; }

        /// <summary>Reads the node's value; location picks an element where the value has several.</summary>
        object get_Value(object location);

        void set_Value(object location, object value);

        /// <summary>The node's attributes by number, as the COM interface's indexed property gives them.</summary>
        IHNodeAttributeValues AttributeValue { get; }

        /// <summary>Reads a named attribute of the node (its units, its unit type).</summary>
        dynamic get_AttributeValue(IHNodeAttribute attribute);
    }
}
