namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Two display modes: PURESHOW is 0 and MIXSHOW is 1.
    /// </summary>
    public enum TDEResultShow
    {
        PURESHOW = 0, MIXSHOW
    }
}
