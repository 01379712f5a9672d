// Stand-in for the simulation case library (BelneLia.AspenCxs).
using Microsoft.Practices.Unity;

namespace BelneLia.AspenCxs
{
    /// <summary>The AVCA add-on's entry point; the stand-in has no AVCA installed.</summary>
    public static partial class AVCAEntryPoint
    {
        public static bool IsAvcaAvailable
        {
            get { return false; }
        }

        public static void DoInitialization(IUnityContainer container)
        {
        }
// Stand-in for the maker's case data access (BelneLia.AspenCxs): the open case and its values.
namespace BelneLia.AspenCxs
{
    /// <summary>The data of an open case, read and written by path.</summary>
    public partial class CxsCase
    {
        /// <summary>The value of the attribute at the path; null without an engine.</summary>
        public object BatchGet(string path, string attribute) { return null; }
    }
}
