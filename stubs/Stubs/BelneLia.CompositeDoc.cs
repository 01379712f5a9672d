// Stand-in for the maker's composite document library (BelneLia.CompositeDoc): the package that
// bundles a document with its added files. Only the members the program calls. The package is a
// zip archive of its working folder: its first part is the root (the case file), a part's
// folder is its folder in the archive, and the entry "<parts>" lists, one tab-separated line a
// part, those stored as links only (with the folder they point to) and those the user added.
using System.IO;

namespace BelneLia.CompositeDoc
{
    using System;
    using System.Collections.Generic;
    using System.IO.Compression;
    using System.Linq;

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
        private const string PartsEntry = "<parts>";

        private string _path;

        private ZipArchive _zip;

        private readonly List<Part> _parts = new List<Part>();

        /// <summary>The root part's path in the package ("Plant.bkp"); null while none is open.</summary>
        public string RootUri { get { return RootPart == null ? null : Path.Combine(RootPart.FilePath, RootPart.Name); } }

        /// <summary>The package's main part; none while no package is open.</summary>
        public IPart RootPart { get { return _parts.FirstOrDefault(); } }

        /// <summary>Opens the package file (FileMode.Open: an existing one, read until a part is added or deleted) or makes a new one; false where it is no package.</summary>
        public bool Open(string filePath, FileMode mode)
        {
            Close();
            try
            {
                if (mode == FileMode.Open || mode == FileMode.OpenOrCreate && File.Exists(filePath))
                {
                    _zip = ZipFile.OpenRead(filePath);
                }
                else
                {
                    if (mode == FileMode.CreateNew && File.Exists(filePath))
                        return false;
                    File.Delete(filePath);
                    _zip = ZipFile.Open(filePath, ZipArchiveMode.Update);
                }
                _path = filePath;
                var flags = new Dictionary<string, string[]>();
                var list = _zip.GetEntry(PartsEntry);
                if (list != null)
                {
                    using (var reader = new StreamReader(list.Open()))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                            flags[line.Split('\t')[0]] = line.Split('\t');
                    }
                }
                foreach (var entry in _zip.Entries.Where(e => e.FullName != PartsEntry))
                {
                    string[] flag;
                    flags.TryGetValue(entry.FullName, out flag);
                    _parts.Add(new Part(this, entry.FullName, flag != null && flag[1] == "link", flag != null && flag[2] == "user", flag == null ? null : flag[3]));
                }
                return true;
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                Close();
                return false;
            }
        }

        /// <summary>Writes the package's contents (all but the link-only parts) into the folder.</summary>
        public bool SaveToDirectory(string dirPath)
        {
            if (_zip == null)
                return false;
            foreach (var part in _parts.Where(p => !p.IsLinkOnly))
            {
                if (!part.SaveToFile(Path.Combine(dirPath, part.FilePath, part.Name)))
                    return false;
            }
            return true;
        }

        /// <summary>Closes the package; one that was changed is written, with its list of parts.</summary>
        public void Close()
        {
            if (_zip != null && _zip.Mode == ZipArchiveMode.Update)
            {
                var old = _zip.GetEntry(PartsEntry);
                if (old != null)
                    old.Delete();
                using (var writer = new StreamWriter(_zip.CreateEntry(PartsEntry).Open()))
                {
                    foreach (var part in _parts.Where(p => p.IsLinkOnly || p.AddedByUser))
                        writer.WriteLine(part.EntryName + "\t" + (part.IsLinkOnly ? "link" : "") + "\t" + (part.AddedByUser ? "user" : "") + "\t" + part.LinkFolder);
                }
            }
            if (_zip != null)
                _zip.Dispose();
            _zip = null;
            _path = null;
            _parts.Clear();
        }

        public IPart[] GetParts() { return _parts.ToArray(); }

        /// <summary>Deletes the part of that name (its path in the package, or its file name).</summary>
        public bool DeletePart(string name)
        {
            var part = _parts.FirstOrDefault(p => p.EntryName == name.Replace('\\', '/')) ?? _parts.FirstOrDefault(p => p.Name == name);
            if (part == null || !ForWriting())
                return false;
            _zip.GetEntry(part.EntryName).Delete();
            _parts.Remove(part);
            return true;
        }

        /// <summary>Adds the file, under the package folder given, as its content or (linkOnly) as a link to where it is.</summary>
        public IPart CreatePart(string filePath, string folder, bool overwrite, bool linkOnly)
        {
            return AddPart(filePath, folder, overwrite, Path.GetFileName(filePath), linkOnly);
        }

        /// <summary>Adds the file's content under the package folder and name given.</summary>
        public IPart CreateEmbeddedPart(string filePath, string folder, bool overwrite, string name)
        {
            return AddPart(filePath, folder, overwrite, name, false);
        }

        private IPart AddPart(string filePath, string folder, bool overwrite, string name, bool linkOnly)
        {
            string entryName = string.IsNullOrEmpty(folder) ? name : folder.Replace('\\', '/').TrimEnd('/') + "/" + name;
            var existing = _parts.FirstOrDefault(p => p.EntryName == entryName);
            if (existing != null && !overwrite || !File.Exists(filePath) || !ForWriting())
                return null;
            if (existing != null)
            {
                _zip.GetEntry(entryName).Delete();
                _parts.Remove(existing);
            }
            if (linkOnly)
                _zip.CreateEntry(entryName);
            else
                _zip.CreateEntryFromFile(filePath, entryName);
            var part = new Part(this, entryName, linkOnly, false, linkOnly ? Path.GetDirectoryName(Path.GetFullPath(filePath)) : null);
            _parts.Add(part);
            return part;
        }

        /// <summary>Opens the package again for changes, where it was opened for reading.</summary>
        private bool ForWriting()
        {
            if (_zip == null)
                return false;
            if (_zip.Mode == ZipArchiveMode.Update)
                return true;
            _zip.Dispose();
            try
            {
                _zip = ZipFile.Open(_path, ZipArchiveMode.Update);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                _zip = ZipFile.OpenRead(_path);
                return false;
            }
        }

        /// <summary>One file of the package.</summary>
        private sealed class Part : IPart
        {
            private readonly AspenPackage _package;

            public Part(AspenPackage package, string entryName, bool linkOnly, bool addedByUser, string linkFolder)
            {
                _package = package;
                EntryName = entryName;
                IsLinkOnly = linkOnly;
                AddedByUser = addedByUser;
                LinkFolder = linkFolder;
            }

            public string EntryName { get; private set; }

            public string LinkFolder { get; private set; }

            public string Name { get { return EntryName.Substring(EntryName.LastIndexOf('/') + 1); } }

            /// <summary>The part's folder in the package ("" at its top); for a link, the folder of the file it points to.</summary>
            public string FilePath
            {
                get { return IsLinkOnly ? LinkFolder : EntryName.Substring(0, Math.Max(0, EntryName.LastIndexOf('/'))).Replace('/', '\\'); }
            }

            public bool IsLinkOnly { get; private set; }

            public bool AddedByUser { get; set; }

            /// <summary>Writes the part's content to the file; false where it has none here or the file cannot be written.</summary>
            public bool SaveToFile(string filePath)
            {
                var entry = IsLinkOnly || _package._zip == null ? null : _package._zip.GetEntry(EntryName);
                if (entry == null)
                    return false;
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
                    entry.ExtractToFile(filePath, true);
                    return true;
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    return false;
                }
            }
        }
    }
}
