namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// The engine's live-data source that a plot attaches its events to. The plot hosts keep the
    /// one they attached to; no member of it is called.
    /// </summary>
    public class HappLS
    {
    }
}
