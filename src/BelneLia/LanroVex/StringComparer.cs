/*
 * Orders search-result names so that names sharing everything before their last '.' compare their
 * final segment in natural order. Compare splits off that segment, and SplitString breaks it into
 * alternating number and text runs. Numbers compare by value and text by string.Compare. For
 * example, "B.S9" sorts before "B.S10", whereas a plain string comparison puts "S10" first. Any
 * other pair falls back to string.Compare on the whole names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneLia.LanroVex
{
    /// <summary>
    /// For sorting the search results
    /// </summary>
    class StringComparer:IComparer<string>
    {
        public int Compare(string A, string B)
        {

            // Null or empty input uses string.Compare, which orders null before empty and both
            // before any text.
            if (string.IsNullOrEmpty(A) || string.IsNullOrEmpty(B))
            {
                return string.Compare(A,B);
            }

            // If either name lacks a dot, control skips to the whole-string comparison at the end.
            if (A.Contains(".") && B.Contains("."))
            {
                string strRetA1 = A.Substring(0, A.LastIndexOf('.'));
                string strRetA2 = A.Substring(A.LastIndexOf('.') + 1);

                string strRetB1 = B.Substring(0, B.LastIndexOf('.'));
                string strRetB2 = B.Substring(B.LastIndexOf('.') + 1);

                // Different prefixes compare as whole strings, so natural ordering applies only
                // among siblings.
                if (string.Compare(strRetA1, strRetB1) != 0)
                {
                    return string.Compare(A, B);
                }

                List<object> splitNumA = new List<object>();
                List<object> splitNumB = new List<object>();

                splitNumA = SplitString(strRetA2);
                splitNumB = SplitString(strRetB2);

                int retValue = 0;
                // Tokens compare pairwise. At the same position a number precedes text; for
                // example, "A.1x" sorts before "A.x1".
                for (int i = 0; i < splitNumA.Count && i < splitNumB.Count; ++i)
                {
                    if ((splitNumA[i] is int) && (splitNumB[i] is int))
                    {
                        int intNumA = (int)splitNumA[i];
                        int intNumB = (int)splitNumB[i];

                        if (intNumA == intNumB)
                        {
                            retValue = 0;
                        }
                        else if (intNumA < intNumB)
                        {
                            retValue = -1;
                        }
                        else if (intNumA > intNumB)
                        {
                            retValue = 1;
                        }
                    }
                    else if ((splitNumA[i] is int) && (splitNumB[i] is string))
                    {
                        retValue = -1;
                    }
                    else if ((splitNumA[i] is string) && (splitNumB[i] is int))
                    {
                        retValue = 1;
                    }
                    else if ((splitNumA[i] is string) && (splitNumB[i] is string))
                    {
                        string strNumA = (string)splitNumA[i];
                        string strNumB = (string)splitNumB[i];
                        retValue = string.Compare(strNumA, strNumB);
                    }

                    if (retValue != 0)
                    {
                        return retValue;
                    }
                }

                // When all shared tokens are equal, the shorter token list sorts first; for
                // example, "A.S1" (["S",1]) sorts before "A.S1B" (["S",1,"B"]).
                if (retValue == 0)
                {
                    if (splitNumA.Count > splitNumB.Count)
                    {
                        return 1;
                    }
                    else if (splitNumA.Count < splitNumB.Count)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            return string.Compare(A, B);
        }

        /// <summary>
        /// Tokenizes into runs of ASCII digits, stored as int, and runs of other characters, stored
        /// as string. For example, "S10B" gives ["S",10,"B"] and an empty input gives an empty
        /// list.
        /// </summary>
        private List<object> SplitString(string str)
        {
            List<object> objs = new List<object>();
            if (string.IsNullOrEmpty(str))
            {
                return objs;
            }

            for (int i = 0; i < str.Length; ++i)
            {
                if (str[i] >= '0' && str[i] <= '9')
                {
                    string strSubstr = string.Empty;
                    for (int j = i; j < str.Length; ++j)
                    {
                        if (str[j] < '0' || str[j] > '9')
                        {
                            strSubstr = str.Substring(i, j - i);
                            
                            // Setting i to j-1 lets the outer ++i resume at the first character of
                            // the next run.
                            i = j - 1;
                        }
                        else if (j == str.Length - 1)
                        {
                            strSubstr = str.Substring(i);

                            i = j;
                        }

                        if (!string.IsNullOrEmpty(strSubstr))
                        {
                            int intStr = 0;
                            // A digit run too long for int fails TryParse and is stored as 0.
                            int.TryParse(strSubstr, out intStr);
                            objs.Add(intStr);
                            break;
                        }
                    }
                }
                else
                {
                    string strSubstr = string.Empty;
                    for (int j = i; j < str.Length; ++j)
                    {
                        if (str[j] >= '0' && str[j] <= '9')
                        {
                            strSubstr = str.Substring(i, j - i);
                            i = j - 1;
                        }
                        else if (j == str.Length - 1)
                        {
                            strSubstr = str.Substring(i);
                            i = j;
                        }

                        if (!string.IsNullOrEmpty(strSubstr))
                        {
                            objs.Add(strSubstr);
                            break;
                        }
                    }
                }
            }

            return objs;
        }
    }
}
