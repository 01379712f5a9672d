// Stand-in for the interop of the flowsheet drawing's attribute interfaces (ATVInterfacesVB):
// the attributes of a selected drawing object as the drawing hands them over.
namespace ATVInterfacesVB
{
    /// <summary>Line type, thickness, fill and line colour of a drawing object.</summary>
    public partial class ATVProp
    {
        public int ATType { get; set; }

        public int AThickness { get; set; }

        public int ABackColor { get; set; }

        public int ATColor { get; set; }
    }
}
