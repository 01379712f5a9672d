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

        /// <summary>What is selected (an ApwnDrawResultTypes value).</summary>
        public int AType { get; set; }

        /// <summary>The name of the attribute the last gesture changed ("AType", "AThickness", "BackColor", "ATColor").</summary>
        public string AAttribute { get; set; }
    }

    /// <summary>What the drawing's selection holds, as its attribute record gives it.</summary>
    public enum ApwnDrawResultTypes
    {
        adrtNoSelection = 0,
        adrtMultipleDrawItems = 1,
        adrtMultipleStreamTypes = 2
    }
}
