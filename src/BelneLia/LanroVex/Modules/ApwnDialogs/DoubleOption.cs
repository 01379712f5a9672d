/*
 * Holds a double with a change mark. SetValue sets the mark by default, and each GetValue clears
 * it, so changed shows a set since the last read.
 */
namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class DoubleOption
    {
        public double value;
        public bool changed;

        public DoubleOption(double val = 0)
        {
            this.value = val;
        }

        public void SetValue(double val, bool ch = true)
        {
            value = val;
            changed = ch;
        }

        public double GetValue()
        {
            changed = false;
            return value;
        }
    }
}
