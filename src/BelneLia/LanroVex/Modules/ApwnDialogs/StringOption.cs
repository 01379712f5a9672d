/*
 * Pairs a string with a changed flag: SetValue marks it changed unless told otherwise, and
 * GetValue returns the string and clears the flag.
 */
namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class StringOption
    {
        public string value;
        public bool changed;

        public StringOption(string val = null)
        {
            this.value = val;
        }

        public void SetValue(string val, bool ch = true)
        {
            value = val;
            changed = ch;
        }

        public string GetValue()
        {
            changed = false;
            return value;
        }
    }
}
