namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// One category in the new-file dialog's list: Blank lists the blank documents, Separator
    /// only heads the installed categories.
    /// </summary>
    public class TemplateCategory
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool Blank { get; set; }

        public bool Separator { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
