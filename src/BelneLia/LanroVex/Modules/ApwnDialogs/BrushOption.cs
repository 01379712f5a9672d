/*
 * Holds a brush with a change mark. SetValue marks it changed unless told not to, and each
 * GetValue clears the mark as it returns the brush.
 */
using System.Windows.Media;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class BrushOption
    {
        public Brush value;
        public bool changed;

        public BrushOption(Brush val = null)
        {
            this.value = val;
        }

        public void SetValue(Brush val, bool ch = true)
        {
            value = val;
            changed = ch;
        }

        public Brush GetValue()
        {
            changed = false;
            return value;
        }
    }
}
