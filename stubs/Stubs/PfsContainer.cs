// Stand-in for the host of the WPF flowsheet editor (PfsContainer): the container with its editor,
// and the model icon palette that drops new blocks on an editor.
using System.Windows.Controls;

namespace PfsContainer
{
    /// <summary>Hosts one flowsheet editor; printing is not rebuilt.</summary>
    public partial class PfsContainer : UserControl
    {
        private readonly PfsCtrl.PfsCtrl _pfsctrl = new PfsCtrl.PfsCtrl();

        public PfsContainer()
        {
            Content = _pfsctrl;
        }

        public PfsCtrl.PfsCtrl pfsctrl
        {
            get { return _pfsctrl; }
        }

        public void PrintPreview(object sender, object args) { }

        public void PageSetup(object sender, object args) { }
    }

    /// <summary>The window of model icons by category; drops go to the editor it points at.</summary>
    public partial class IconPalette : System.Windows.Window
    {
        public PfsCtrl.PfsCtrl PFSCtrl { get; set; }

        /// <summary>The category list the palette shows.</summary>
        public System.Xml.XmlDocument Categories { get; private set; }

        public void LoadCategory(System.Xml.XmlDocument categories, PfsCtrl.PfsCtrl pfsCtrl)
        {
            Categories = categories;
            PFSCtrl = pfsCtrl;
        }
    }
}
