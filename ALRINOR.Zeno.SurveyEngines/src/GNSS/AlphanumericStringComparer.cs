#region Using directives

using System;
using System.Collections.Generic;

#endregion

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Class for comparing alphanumeric strings (entire string is compared char by char, but if numbers are encountered they are compared as numeric entites). 
    /// Usefull in listboxes for sorting names
    /// </summary>
    internal class AlphanumericStringComparer : System.Collections.Generic.IComparer<string>
    {
        private System.Text.RegularExpressions.Regex m_regEx = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strPattern">Regular expression pattern that specifies which parts of the input string are number (default value is digit)</param>
        public AlphanumericStringComparer(string strPattern)
        {
            // The pattern decides which runs count as the number part; only the last match is
            // used, and only when it ends the string.
            m_regEx = new System.Text.RegularExpressions.Regex(strPattern);
        }

        /// <summary>
        /// Compare two strings
        /// </summary>
        /// <param name="x">First string</param>
        /// <param name="y">Second string</param>
        /// <returns> Value Condition Less than zero x is less than y.
        ///                               Zero x equals y.
        ///                               Greater than zero x is greater than y.</returns>
        public int Compare(string x, string y)
        {            
            System.Text.RegularExpressions.MatchCollection xMatches = m_regEx.Matches(x);

            if (xMatches != null && xMatches.Count > 0)
            {
                System.Text.RegularExpressions.MatchCollection yMatches = m_regEx.Matches(y);

                if (yMatches != null && yMatches.Count > 0)
                {
                    // Both strings need a match that ends the string; otherwise the comparison
                    // falls back to plain string order. For example, "Rover 2a" falls back because
                    // its last digit run does not end the string.
                    string strNumberPart1 = xMatches[xMatches.Count - 1].Value;

                    if (x.EndsWith(strNumberPart1))
                    {
                        string strNumberPart2 = yMatches[yMatches.Count - 1].Value;

                        if (y.EndsWith(strNumberPart2))
                        {
                            // The text before the number is trimmed, so "Base 10" and "Base10"
                            // count as the same name.
                            string strAlphaPart1 = x.Substring(0, x.Length - strNumberPart1.Length).Trim();
                            string strAlphaPart2 = y.Substring(0, y.Length - strNumberPart2.Length).Trim();

                            int nAlphaCompare = strAlphaPart1.CompareTo(strAlphaPart2);

                            if (nAlphaCompare != 0)
                            {
                                return nAlphaCompare;
                            }
                            else
                            {
                                // This picks out the digits inside the matched part; "[0-9]*" also
                                // yields empty matches, which are skipped. int.Parse throws on
                                // numbers beyond the int range.
                                System.Text.RegularExpressions.Regex regNumber = new System.Text.RegularExpressions.Regex("[0-9]*");

                                xMatches = regNumber.Matches(strNumberPart1);
                                yMatches = regNumber.Matches(strNumberPart2);

                                if (xMatches != null && yMatches != null)
                                {
                                    int nValue1 = 0;
                                    int nValue2 = 0;

                                    foreach (System.Text.RegularExpressions.Match match in xMatches)
                                    {
                                        if (!String.IsNullOrEmpty(match.Value))
                                        {
                                            nValue1 = int.Parse(match.Value);
                                            break;
                                        }
                                    }

                                    foreach (System.Text.RegularExpressions.Match match in yMatches)
                                    {
                                        if (!String.IsNullOrEmpty(match.Value))
                                        {
                                            nValue2 = int.Parse(match.Value);
                                            break;
                                        }
                                    }

                                    // The numbers are compared by value, so "Base 9" sorts before
                                    // "Base 10", and "Base 007" equals "Base 7" (result 0).
                                    if (nValue1 < nValue2)
                                    {
                                        return -1;
                                    }
                                    else if (nValue1 == nValue2)
                                    {
                                        return 0;
                                    }
                                    else
                                    {
                                        return 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Culture-sensitive string comparison; a null x throws here or in Matches.
            return x.CompareTo(y);
        }
    }
}
