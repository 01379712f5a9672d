namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// How a folder or form node is matched against the active form-type filter.
    /// </summary>
    public enum BrowserFormType
    {
        /// <summary>Matches input-only and mixed folders/forms; exact form type for forms.</summary>
        Input,

        /// <summary>Matches results-only and mixed folders/forms; exact form type for forms.</summary>
        Results,

        /// <summary>Node visible in any form-type presentation mode.</summary>
        Mixed
    }
}
