// Stand-in for the managed fimmtop library (FimmtopForManaged).
using Microsoft.Practices.Composite.Modularity;

namespace FimmtopForManaged
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class FimmtopForManagedModule : IModule
    {
        public void Initialize()
        {
        }
    }
    /// <summary>Rewrites a complex case path before the native side reads it.</summary>
    public partial interface IComplexCxsPathPreprocessor
    {
        string Preprocess(string cxsPath);
    }
}
