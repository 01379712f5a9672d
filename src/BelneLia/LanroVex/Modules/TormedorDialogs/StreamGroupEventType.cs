namespace BelneLia.LanroVex.Modules.TormedorDialogs
{
    /// <summary>
    /// Two stream-group events: adding a stream (0) and removing one (1).
    /// </summary>
    public enum StreamGroupEventType
    {
        AddStreamToStreamGroup, RemoveStreamFromStreamGroup
    }
}
