/*
 * Converts between spreadsheet column letters and column numbers, where 1-based column numbers and
 * 0-based array indexes differ by one.
 */
using System;
using System.Text;

namespace de.BrileTia.Core.Data
{
    public static class Excel
    {
        /// <summary>
        /// Index -1 becomes 0 here and is rejected by the check below.
        /// </summary>
        public static string ExcelColumnFromArrayIndex(int index) => ExcelColumnFromExcelIndex((uint)(index + 1));

        public static string ExcelColumnFromExcelIndex(uint index)
        {
            if (index == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Value must start at 1");
            }

            var columnStringBuilder = new StringBuilder(16);
            while (index > 0)
            {
                // Bijective base 26: subtracting 1 before the remainder maps 1..26 to A..Z with no
                // zero digit, e.g. 28 gives modulo 1 ('B') and index (28-1)/26 = 1, then modulo 0
                // ('A') and index 0, giving "AB".
                var modulo = (index - 1) % 26;
                index = (index - modulo) / 26;
                columnStringBuilder.Insert(0, (char)(modulo + 65));
            }

            return columnStringBuilder.ToString();
        }

        public static int ExcelColumnToArrayIndex(string str) => (int)ExcelColumnToExcelIndex(str) - 1;

        public static uint ExcelColumnToExcelIndex(string str)
        {
            uint intCol = 0;
            for (int iChar = 0; iChar < str.Length; iChar++)
            {
                var cChar = str[iChar];
                // Lowercase letters are accepted, so "ab" reads the same as "AB".
                cChar = char.ToUpperInvariant(cChar);
                if (cChar < 'A' || cChar > 'Z')
                {
                    throw new ArgumentException(string.Format("'{0}' at {1} is not a valid char!", cChar, iChar));
                }

                var iCol = cChar - 'A' + 1;
                // Each letter is a digit 1..26, so "AB" gives 1*26 + 2 = 28; an empty string
                // returns 0, which ExcelColumnToArrayIndex turns into -1.
                intCol = (intCol * 26) + (uint)iCol;
            }

            return intCol;
        }
    }
}
