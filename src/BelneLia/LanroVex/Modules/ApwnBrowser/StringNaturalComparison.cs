/*
 * Orders strings so that runs of digits compare by numeric value, which puts "item2" before
 * "item10". Compare strips spaces, splits both strings into alternating text and digit tokens, and
 * hands the first differing pair to TokenCompare. If one token list is a prefix of the other, the
 * shorter one sorts first.
 */
namespace BelneLia.LanroVex.Modules.ApwnBrowser
{
    using System.Text.RegularExpressions;

    public class StringNaturalComparison
    {
        #region Public Methods and Operators

        /// <summary>The compare.</summary>
        /// <param name="lhs">The lhs.</param>
        /// <param name="rhs">The rhs.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public static int Compare(string lhs, string rhs)
        {
            if (lhs == rhs)
            {
                return 0;
            }

            Regex regex = new Regex("([0-9]+)");

           // Because the pattern has a capture group, Split keeps the digit runs as tokens:
           // "item10" becomes "item", "10" and a trailing empty string.
           string[] lhsTokens = regex.Split(lhs.Replace(" ", string.Empty));
            string[] rhsTokens = regex.Split(rhs.Replace(" ", string.Empty));

            for (int i = 0; i < lhsTokens.Length && i < rhsTokens.Length; i++)
            {
                if (lhsTokens[i] != rhsTokens[i])
                {
                    return TokenCompare(lhsTokens[i], rhsTokens[i]);
                }
            }

            if (rhsTokens.Length == lhsTokens.Length)
            {
                return 0;
            }

            if (rhsTokens.Length > lhsTokens.Length)
            {
                return -1;
            }

            return 1;
        }

        #endregion

        #region Methods

        /// <summary>The token compare.</summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see cref="int"/>.</returns>
        private static int TokenCompare(string left, string right)
        {
            // Comparison is numeric only when both tokens parse as int. Otherwise, including digit
            // runs too long for int, the tokens are compared with the culture-sensitive string
            // CompareTo.
            if (!int.TryParse(left, out var iLeft))
            {
                return left.CompareTo(right);
            }

            if (!int.TryParse(right, out var iRight))
            {
                return left.CompareTo(right);
            }

            return iLeft.CompareTo(iRight);
        }

        #endregion
    }
}
