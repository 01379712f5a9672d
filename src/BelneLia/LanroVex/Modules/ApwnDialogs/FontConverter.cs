/*
 * Converts between a System.Drawing Font and the text "<size> pt. <name>", with " Bold", " Italic"
 * or " Bold Italic" appended for those styles. GetFontString writes this form and GetFont parses
 * it back. The size is rounded to a whole number, so a 9.5-point font does not come back
 * unchanged.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using BelneLia.LanroVex.Modules.ApwnDialogs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public static class FontConverter
    {
        public static Font GetFont(string fontString)
        {
            int length = fontString.Length;
            int ptIndex = fontString.IndexOf("pt.");
            float emSize = 8f;
            if (ptIndex != -1)
            {
                // The "- 1" drops the space before "pt."; for "10 pt. Arial Bold", ptIndex is 3
                // and the size text is "10".
                emSize = System.Convert.ToSingle(fontString.Substring(0, ptIndex - 1));
            }
            Font result;
            // "Bold Italic" must be tested first because such strings also end with "Italic".
            if (fontString.EndsWith("Bold Italic"))
            {
                // For "10 pt. Arial Bold Italic" (length 24), this takes 24-(3+3+12)=6 characters
                // from index 7, giving "Arial " and then "Arial" after Trim.
                result = new Font(fontString.Substring(ptIndex + 4, length - (ptIndex + 3 + 12)).Trim(), emSize, FontStyle.Bold | FontStyle.Italic);
            }
            else
            {
                if (fontString.EndsWith("Bold"))
                {
                    result = new Font(fontString.Substring(ptIndex + 4, length - (ptIndex + 3 + 5)).Trim(), emSize, FontStyle.Bold);
                }
                else
                {
                    if (fontString.EndsWith("Italic"))
                    {
                        result = new Font(fontString.Substring(ptIndex + 4, length - (ptIndex + 3 + 7)).Trim(), emSize, FontStyle.Italic);
                    }
                    else
                    {
                        result = new Font(fontString.Substring(ptIndex + 4).Trim(), emSize);
                    }
                }
            }
            return result;
        }

        public static string GetFontString(Font font)
        {
            string text = System.Convert.ToInt32(font.Size).ToString() + " pt. " + font.Name;
            if (font.Bold && font.Italic)
            {
                text += " Bold Italic";
            }
            else if (font.Bold)
            {
                text += " Bold";
            }
            else if (font.Italic)
            {
                text += " Italic";
            }
            return text;
        }
    }
}
