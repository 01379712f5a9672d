/*
 * Contract for building profile plot content from a settings string, with a Unity container passed
 * to every call.
 */
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    public interface ISpecChemProfilePlotContentFactory
    {
        bool NeedsUpdate(IUnityContainer unityContainer, string settings, int xAxisPointsCount);
        SpecChemProfilePlotContent Create(IUnityContainer unityContainer, string settings);
        /// <summary>
        /// Returns the settings string to keep once an object is renamed from oldPath to newPath.
        /// </summary>
        string GetNewSettingsOnObjectRenamed(IUnityContainer unityContainer, string oldPath, string newPath, string settings);
    }
}
