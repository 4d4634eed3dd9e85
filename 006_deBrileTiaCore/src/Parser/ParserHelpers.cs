namespace de.BrileTia.Core.Parser
{
    public static class ParserHelpers
    {
        /// <summary>
        /// Reads the decimal digits at the start of the text; partLength gets the number of
        /// characters read, 0 when the text does not start with a digit.
        /// </summary>
        public static long ParseNumber(string text, ref int partLength)
        {
            long number = 0;
            partLength = 0;

            while (text != null && partLength < text.Length && text[partLength] >= '0' && text[partLength] <= '9')
            {
                number = number * 10 + (text[partLength] - '0');
                partLength++;
            }

            return number;
        }
    }
}
