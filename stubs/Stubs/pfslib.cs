// Stand-in for the flowsheet drawing library (pfslib): the flowsheet model that the WPF editor
// shows, loaded from and saved to the case's data store. The stand-in assembly carries no icon
// definitions and reads no data store.
namespace pfslib
{
    public partial class Flowsheet
    {
        /// <summary>The data store the flowsheet was loaded from.</summary>
        public BelneLia.Adb.Interfaces.IAdbTop Top { get; private set; }

        public object Components { get; private set; }

        public void LoadAPlusFlowsheetFromAds(BelneLia.Adb.Interfaces.IAdbTop top)
        {
            Top = top;
        }

        /// <summary>The flowsheet with the hierarchy name; the empty name is the top flowsheet itself.</summary>
        public Flowsheet SearchFlowsheetFullName(string fullName)
        {
            return string.IsNullOrEmpty(fullName) ? this : null;
        }

        public void LoadComponents(object components)
        {
            Components = components;
        }

        /// <summary>Writes the flowsheet back to its data store; the stand-in store takes nothing.</summary>
        public void SaveAds()
        {
        }
    }
}
