// Stand-in for the flowsheet drawing library (pfslib): the type whose assembly carries the icon
// definitions. The stand-in assembly carries none.
namespace pfslib
{
    public partial class Flowsheet
    {
    }
}
