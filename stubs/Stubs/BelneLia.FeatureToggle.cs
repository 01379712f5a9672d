// Stand-in for the maker's feature switches (BelneLia.FeatureToggle): no feature is configured
// here, so every switch has the default its caller gives.
namespace BelneLia.FeatureToggle
{
    public partial class FeatureToggle
    {
        private static readonly FeatureToggle _instance = new FeatureToggle();

        public static FeatureToggle Instance
        {
            get { return _instance; }
        }

        public bool IsEnabled(string feature, bool defaultValue)
        {
            return defaultValue;
        }
    }
}
