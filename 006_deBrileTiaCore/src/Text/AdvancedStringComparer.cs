/*
 * Orders strings in two groups: those for which ParserHelpers.ParseNumber reports a number part (a
 * part length above zero) come after those without one. Two strings that both have a number part
 * are ordered by the parsed values. Equal values fall back to the text that follows each part. Two
 * strings without a number part use plain culture-sensitive string.Compare.
 */
using de.BrileTia.Core.Parser;
using System;
using System.Collections.Generic;

namespace de.BrileTia.Core.Text
{
    public class AdvancedStringComparer : IComparer<string>
    {
        public static readonly AdvancedStringComparer Instance = new AdvancedStringComparer();

        public int Compare(string a, string b)
        {
            int partLengthA = 0;
            int partLengthB = 0;
            long numberA = ParserHelpers.ParseNumber(a, ref partLengthA);
            long numberB = ParserHelpers.ParseNumber(b, ref partLengthB);

            bool containesNumberA = partLengthA > 0;
            bool containesNumberB = partLengthB > 0;

            // A mixed pair is decided by the number part alone, so the rest of the text is never
            // looked at.
            if (containesNumberA && !containesNumberB)
            {
                return 1;
            }
            if (!containesNumberA && containesNumberB)
            {
                return -1;
            }
            if (containesNumberA && containesNumberB)
            {
                var cmpNumbers = numberA.CompareTo(numberB);

                // Equal numbers: the part length is used as an offset, so only the tails after
                // each number part are compared.
                if (cmpNumbers == 0)
                {
                    var aRest = a.Substring(partLengthA);
                    var bRest = b.Substring(partLengthB);

                    return string.Compare(aRest, bRest);
                }
                return cmpNumbers;
            }
            return string.Compare(a, b) ;
        }
    }
}
