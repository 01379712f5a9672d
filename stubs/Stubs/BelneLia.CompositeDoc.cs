// Stand-in for the maker's composite document library (BelneLia.CompositeDoc): the package that
// bundles a document with its added files. Only the members the program calls; no package format.
using System.IO;

namespace BelneLia.CompositeDoc
{
    public partial interface IPart
    {
        string Name { get; }
        string FilePath { get; }
        bool IsLinkOnly { get; }
        bool AddedByUser { get; set; }
        bool SaveToFile(string filePath);
    }

    public partial class AspenPackage
    {
        public string RootUri { get; private set; }

        /// <summary>The package's main part; none while no package is open.</summary>
        public IPart RootPart { get; private set; }

        public bool Open(string filePath, FileMode mode) { return false; }

        public bool SaveToDirectory(string dirPath) { return false; }

        public void Close() { }

        public IPart[] GetParts() { return new IPart[0]; }

        public bool DeletePart(string name) { return false; }

        public IPart CreatePart(string filePath, string folder, bool overwrite, bool linkOnly) { return null; }

        public IPart CreateEmbeddedPart(string filePath, string folder, bool overwrite, string name) { return null; }
    }
}
