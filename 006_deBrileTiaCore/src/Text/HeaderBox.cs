/*
 * Writes a bordered box to a TextWriter, using BorderCharacters. The box has a top row, optionally
 * word-wrapped text, optionally a key/value table with the values aligned in one column, a blank
 * row, and a bottom row. Each text is split into lines of words by SplitTextToSingleWords.
 * WriteText then writes those words, padding every row out to the right border. Every row comes to
 * the same width: two border characters, two padding columns and bodyWidth columns of content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace de.BrileTia.Core.Text
{
    public static class HeaderBox
    {
        public static void WriteHeaderBox(this TextWriter writer, string text, BorderCharacters borderChars = null, int maxWith = 100, Dictionary<string,string> table = null)
        {
            if(writer == null )
            {
                throw new ArgumentNullException(nameof(writer));
            }
            if(borderChars == null)
            {
                borderChars = BorderCharacters.Default;
            }

            // With maxWith 100, bodyWidth is 96. The top row repeats the edge character 98 times
            // between its two corners, which gives 100 columns.
            int bodyWidth = maxWith - 4;//2 Border + 2 padding

            //write header top row
            writer.Write(borderChars.CornerTopLeft);
            writer.WriteRepeat(bodyWidth + 2, borderChars.TopBottom.ToString());
            writer.WriteLine(borderChars.CornerTopRight);

            // A blank row separates the text from the top border. The text rows write their own
            // left border.
            if (!string.IsNullOrEmpty(text))
            {
                HeaderBox.AppendEmptyRow(writer, borderChars, bodyWidth);
                HeaderBox.WriteText(writer, text, borderChars, bodyWidth, 0, true);
            }
            if (!table.IsEmpty())
            {
                HeaderBox.AppendEmptyRow(writer, borderChars, bodyWidth);
                // Finds the widest key so that every value starts in the same column.
                int maxKeyWidth = 0;
                foreach (var row in table)
                {
                    if (row.Key.Length > maxKeyWidth)
                    {
                        maxKeyWidth = row.Key.Length;
                    }
                }
                foreach (var row in table)
                {
                    writer.Write(borderChars.LeftRight);
                    writer.Write(' ');
                    writer.Write(row.Key);
                    writer.Write(':');

                    // Example: with keys "Name" and "Id", maxKeyWidth is 4 and "Id" gets 3 spaces
                    // after its colon. Either way the prefix "| key: " is maxKeyWidth + 4 wide.
                    int leftpadding = maxKeyWidth - row.Key.Length + 1;
                    writer.WriteRepeat(leftpadding, " ");

                    // The key prefix already occupies the start of the first row, so WriteText
                    // skips it for that row. Continuation rows are indented by maxKeyWidth + 3
                    // spaces after the border, matching the prefix width.
                    WriteText( writer, row.Value, borderChars, bodyWidth, maxKeyWidth+2, false);
                }
            }
            // A closing blank row is always written, even when there is no text and no table.
            HeaderBox.AppendEmptyRow(writer, borderChars, bodyWidth);

            //write header bottom row
            writer.Write(borderChars.CornerBottomLeft);
            writer.WriteRepeat(bodyWidth + 2, borderChars.TopBottom.ToString());
            writer.WriteLine(borderChars.CornerBottomRight);
        }

        private static void AppendEmptyRow(TextWriter writer, BorderCharacters chars, int bodyWidth)
        {
            writer.Write(chars.LeftRight);
            writer.WriteRepeat(bodyWidth + 2, " ");
            writer.WriteLine(chars.LeftRight);
        }

        /// <summary>
        /// Returns one list of words per input line. "\r", "\n" and "\r\n" each count as a single
        /// line break. A break always closes the current word, even an empty one. The result always
        /// holds at least one list, so empty or null text gives one empty line.
        /// </summary>
        private static List<List<Word>> SplitTextToSingleWords(string text)
        {
            List<List<Word>> result = new List<List<Word>>();
            List<Word> list = new List<Word>();

            result.Add(list);
            if (string.IsNullOrEmpty(text))
            {
                return result;
            }
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\r' || c == '\n')
                {
                    // Skips the "\n" of a "\r\n" pair so the pair does not produce two line
                    // breaks.
                    if(c == '\r' && text.Length > (i+1) && text[i+1] == '\n')
                    {
                        i++;
                    }
                    //End of line
                    list.Add(new Word(sb));
                    sb.Clear();
                    list = new List<Word>();
                    result.Add(list);
                }
                else if (char.IsWhiteSpace(c))
                {
                    //end o word
                    list.Add(new Word(sb));
                    // Consecutive whitespace adds empty words. Each empty word still gets a
                    // trailing space, so a run of spaces keeps its width.
                    sb.Clear();
                }
                else if (!char.IsLetterOrDigit(c) && text.Length > i + 1 && !char.IsWhiteSpace(text[i + 1]))
                {
                    //special char
                    sb.Append(c);
                    // A symbol followed directly by a non-whitespace character ends the word
                    // there, with no space after it. For example, "foo/bar" becomes "foo/" and
                    // "bar", so a row can wrap after the slash.
                    list.Add(new Word(sb, false));
                    sb.Clear();
                }
                else
                {
                    sb.Append(c);
                }
            }
            if (sb.Length > 0)
            {
                // Keeps the last word when the text does not end in whitespace or a line break.
                list.Add(new Word(sb));
            }
            return result;
        }

        /// <summary>
        /// Writes each line from SplitTextToSingleWords on one or more rows. A word that no longer
        /// fits closes the current row with padding and a right border, and starts a new row
        /// indented by leftPadding + 1.
        /// </summary>
        private static void WriteText(TextWriter writer, string text, BorderCharacters borderChars, int bodyWidth, int leftPadding, bool writeStartOfFirstLine)
        {            
            var myText = HeaderBox.SplitTextToSingleWords(text);

            bool firstLine = true;
            foreach (var rowList in myText)
            {

                // When writeStartOfFirstLine is false, only the first row skips the border and
                // indent, because the caller has already written them.
                if (writeStartOfFirstLine || (writeStartOfFirstLine == false && firstLine == false))
                {
                    writer.Write(borderChars.LeftRight);
                    writer.WriteRepeat(leftPadding+1, " ");
                }
                firstLine = false;
                // Content width: with bodyWidth 96 and leftPadding 6, each row takes 90 characters
                // of words and spaces.
                int remaining = bodyWidth - leftPadding;
                int remainingInLine = remaining;
                foreach (var word in rowList)
                {
                    if (remainingInLine - word.String.Length < 0)
                    {
                        writer.WriteRepeat(remainingInLine + 1, " ");
                        writer.WriteLine(borderChars.LeftRight);
                        writer.Write(borderChars.LeftRight);
                        remainingInLine = remaining;
                        writer.WriteRepeat(leftPadding+1, " ");
                    }
                    writer.Write(word.String);
                    remainingInLine -= word.String.Length;
                    // A space is added only while room is left. When a word fills the row exactly,
                    // the +1 of the final padding supplies the column before the border.
                    if (remainingInLine > 0 && word.AddTrailingSpace)
                    {
                        writer.Write(' ');
                        remainingInLine--;
                    }
                }
                // Pads the rest of the row plus the padding column, then writes the right border.
                writer.WriteRepeat(remainingInLine + 1, " ");
                writer.WriteLine(borderChars.LeftRight);
            }
        }

        /// <summary>
        /// One wrapped unit, together with whether a space follows it when written.
        /// </summary>
        private class Word
        {
            public Word(StringBuilder sb) : this(sb, true)
            {

            }
            public Word(StringBuilder sb, bool addTrailingSpace)
            {
                this.String = sb.ToString();
                this.AddTrailingSpace = addTrailingSpace;
            }

            public bool AddTrailingSpace { get; }
            public string String { get; }
        }
    }
}
