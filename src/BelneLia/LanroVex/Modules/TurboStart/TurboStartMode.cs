namespace BelneLia.LanroVex.Modules.TurboStart
{
    /// <summary>
    /// The values TurboStartHelper.GetTurboStartSetting returns: zero when the autostart entry is
    /// not set, one when it is.
    /// </summary>
    public static class TurboStartMode
    {
        public const int Off = 0;
        public const int On = 1;
    }
}
