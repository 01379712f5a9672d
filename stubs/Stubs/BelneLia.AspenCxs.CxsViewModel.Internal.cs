// Stand-in for the internal helpers of the simulation case view-model library
// (BelneLia.AspenCxs.CxsViewModel.Internal).
using System.Xml.Linq;

namespace BelneLia.AspenCxs.CxsViewModel.Internal
{
    public static partial class CxvInternalHelpers
    {
        /// <summary>The data of a view model property as XML; the stand-in knows no layout of it: null.</summary>
        public static XElement WriteDataToXElement(object data)
        {
            return null;
        }
    }
}
