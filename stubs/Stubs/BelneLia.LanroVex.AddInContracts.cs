// Stand-in for the maker's add-in contracts library (BelneLia.LanroVex.AddInContracts): the
// contracts between the program and its add-ins.
namespace BelneLia.LanroVex.AddInContracts
{
    /// <summary>An add-in that supplies the content of a document screen.</summary>
    public partial interface IScreenContract
    {
        string Header { get; }

        object GenerateAddInContent();
    }

    /// <summary>A screen of the customization environment.</summary>
    public partial interface IAceScreenContract : IScreenContract
    {
        void OpenSearchWindow(object parameter);

        void Configure(object parameter);
    }
}
