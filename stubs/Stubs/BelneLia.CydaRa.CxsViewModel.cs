// Stand-in for the maker's model view-model (BelneLia.CydaRa.CxsViewModel): the program's
// access to the open model's data. No model is loaded here, so reads give nothing.
namespace BelneLia.CydaRa.CxsViewModel
{
    public partial class MMViewModel
    {
        /// <summary>Reads an attribute at a data path of the model.</summary>
        public virtual object ExpandDataPathAndGet(string path, string attribute)
        {
            return null;
        }
    }
}
