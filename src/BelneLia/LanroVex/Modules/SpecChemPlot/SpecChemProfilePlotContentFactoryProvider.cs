namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    using System.Collections.Generic;

    /// <summary>
    /// Content Factory Provider for Spec Chem Profile Plot
    /// </summary>
    public static class SpecChemProfilePlotContentFactoryProvider
    {
        /// <summary>
        /// The string representation of StageBasedProfilePlotContentFactory
        /// </summary>
        public const string StageBasedProfilePlotContentFactoryKey = "StageBasedProfilePlotContentFactory";

        // The dictionary containing mapping between key and its corresponding factory
        private static readonly Dictionary<string, ISpecChemProfilePlotContentFactory> FactoryDict = new Dictionary<string, ISpecChemProfilePlotContentFactory>
        {
            { StageBasedProfilePlotContentFactoryKey, new StageBasedProfilePlotContentFactory() },
        };

        /// <summary>
        /// Get ISpecChemProfilePlotContentFactory with specified key
        /// </summary>
        /// <param name="factoryKey">The key used to get ISpecChemProfilePlotContentFactory</param>
        /// <returns>Instance of ISpecChemProfilePlotContentFactory, if no instance can be found for the key, return null</returns>
        public static ISpecChemProfilePlotContentFactory GetFactory(string factoryKey)
        {
            // Null or blank keys and unknown keys return null rather than throwing.
            if (!string.IsNullOrWhiteSpace(factoryKey) && FactoryDict.ContainsKey(factoryKey))
            {
                // The same shared factory instance is returned for every call with this key.
                return FactoryDict[factoryKey];
            }

            return null;
        }
    }
}
