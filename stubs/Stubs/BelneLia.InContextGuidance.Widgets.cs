// Stand-in for the maker's in-context guidance library, widgets part
// (BelneLia.InContextGuidance.Widgets): what a guidance control asks the program for.

namespace BelneLia.InContextGuidance.Widgets
{
    /// <summary>What a guidance control asks the program to turn into a context id.</summary>
    public partial class InContextGuidanceContextIdGenerationArgs
    {
        public object HelpContext { get; set; }

        public int? HelpId { get; set; }

        public string HelpPath { get; set; }
    }
}
