namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Value with a change mark; SetValue sets it by default, GetValue clears it unless
    /// cleanAfterQueried has been turned off.
    /// </summary>
    public class IntegerOption
    {
        public int value;
        public bool changed;
        public bool cleanAfterQueried = true;

        public IntegerOption(int val = 0)
        {
            this.value = val;
        }

        public void SetValue(int val, bool ch = true)
        {
            value = val;
            changed = ch;
        }

        public int GetValue()
        {
            if (cleanAfterQueried)
            {
                changed = false;
            }
            return value;
        }
    }
}
