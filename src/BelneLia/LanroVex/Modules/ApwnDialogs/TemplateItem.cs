using System.Windows.Media;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// One template in the new-file dialog: its caption, icon and file path (for the blank
    /// entries the path is the caption itself).
    /// </summary>
    public class TemplateItem
    {
        public string Text { get; set; }

        public ImageSource Image { get; set; }

        public string Path { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
