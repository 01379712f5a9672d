// Stand-in for the maker's scripting support of the forms (BelneLia.LanroVex.MMControls.Scripting).

namespace BelneLia.LanroVex.MMControls.Scripting
{
    using System.Collections.Generic;

    /// <summary>Whether a script drives the dialogs, and the arguments it hands them. No script runs here.</summary>
    public static partial class ScriptingSupport
    {
        private static readonly DialogArgumentList _dialogArgs = new DialogArgumentList();

        // Kept untyped so that the class loads where WPF is missing (the tests under Mono).
        private static object _tabPage;

        /// <summary>The page of a modal form that a script is to drive next; taken once.</summary>
        public static MMTabPage TabPage
        {
            get { return _tabPage as MMTabPage; }
            set { _tabPage = value; }
        }
    }

    /// <summary>The named arguments a script hands a dialog.</summary>
    public partial class DialogArgumentList : List<DialogArgument>
    {
        /// <summary>The index of the argument with this name, or -1.</summary>
        public int Find(string name)
        {
            return FindIndex(a => a.Name == name);
        }
    }

    public partial class DialogArgument
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
