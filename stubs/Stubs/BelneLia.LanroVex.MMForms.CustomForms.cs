// Stand-in for the maker's custom forms library (BelneLia.LanroVex.MMForms.CustomForms): the case data
// of the custom forms placed in a simulation.
using System.Windows.Controls;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.MMForms.CustomForms
{
    /// <summary>Finds and updates the custom forms of a case; the stand-in case holds none.</summary>
    public static partial class DataHelper
    {
        public static CxsNode[] FindAllCustomForms(CxsCase cxsCase) { return new CxsNode[0]; }

        public static void UpdateCustomFormLayout(CxsNode customForm, CxsDataProvider provider) { }
    }

    /// <summary>A form that can be embedded in the flowsheet drawing.</summary>
    public partial interface IAXEmbeddedObject
    {
        bool Loading { get; set; }
        bool IsPFSObject { get; set; }
        bool IsEditMode { get; set; }
        void GetContentSize(ref int width, ref int height);
    }

    /// <summary>A custom form; the stand-in shows nothing and keeps what it is given.</summary>
    public partial class CustomFormControl : UserControl, IAXEmbeddedObject
    {
        public bool Loading { get; set; }
        public bool IsPFSObject { get; set; }
        public bool IsEditMode { get; set; }
        public bool EmbeddedInPFS { get; set; }
        public int ActiveGridControlIndex { get; set; }
        public string MainNodePath { get; private set; }

        public void Initialize(IUnityContainer container, string mainNodePath)
        {
            MainNodePath = mainNodePath;
        }

        public void GetContentSize(ref int width, ref int height) { }
    }
}
