// Stand-in for the maker's activation dashboard contracts (BelneLia.ActivationDashboard.Infrastructure.Contracts).
namespace BelneLia.ActivationDashboard.Infrastructure.Contracts
{
    /// <summary>The economics overlay of the flowsheet: how many items it highlights and by which category.</summary>
    public partial interface IEconomicsOverlay
    {
        bool Initialize();
        int GetEENumOverlayItems();
        string GetEEOverlayCategory();
        void SetEENumOverlayItems(int val);
        void SetEEOverlayCategory(string s);
    }
}
