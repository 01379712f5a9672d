// Stand-in for the string resources of the maker's relief-sizing controls
// (BelneLia.EquipmentAnalysis.PSVControlResources).
namespace BelneLia.EquipmentAnalysis.PSVControlResources
{
    public static partial class FormResource
    {
        public static string str_Empty
        {
            get { return string.Empty; }
        }

        public static string Header_SStreams
        {
            get { return "Streams"; }
        }
    }
}
