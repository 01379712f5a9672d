namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Selects which large/small image pair to use for built-in browser tree icons.
    /// </summary>
    public enum BrowserNodeImageSet
    {
        /// <summary>Use <see cref="BrowserNodeMetadata.LargeImage"/> and <see cref="BrowserNodeMetadata.SmallImage"/>.</summary>
        Default,

        /// <summary>Folder template icons (open/closed expand state).</summary>
        Folder,

        /// <summary>Leaf form icons (never expanded folder images).</summary>
        Form
    }
}
