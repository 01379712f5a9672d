// Stand-in for the maker's cost data-base records (BelneLia.Adb.Acs).
namespace BelneLia.Adb.Acs
{
    /// <summary>A record of the cost data base.</summary>
    public partial class AcsBaseRecord
    {
    }

    /// <summary>A block of the cost data base.</summary>
    public partial class AcsBlock : AcsBaseRecord
    {
    }
}
