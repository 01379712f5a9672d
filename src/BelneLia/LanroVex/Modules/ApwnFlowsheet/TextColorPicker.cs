using BelneLia.LanroVex.Controls;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// The colour picker of the flowsheet's text, line and fill menus: ColorSelect is the index of
    /// the chosen colour in the drawing's sixteen-colour palette.
    /// </summary>
    public class TextColorPicker : ColorPicker
    {
        public int ColorSelect
        {
            get { return SelectedColorIndex; }
            set { SelectedColorIndex = value; }
        }
    }
}
