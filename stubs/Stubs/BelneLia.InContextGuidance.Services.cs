// Stand-in for the maker's in-context guidance library, services part
// (BelneLia.InContextGuidance.Services): where the guidance content service is configured.

namespace BelneLia.InContextGuidance.Services
{
    /// <summary>The guidance content service's settings; none is configured in the stand-in.</summary>
    public static partial class CfsClientSettings
    {
        public static string GetConfiguredServiceUrl()
        {
            return null;
        }
    }
}
