/*
 * Holds the six characters used to draw a text box: one for the top and bottom edges, one for the
 * left and right edges, and one per corner. Each shorter constructor fills in the missing values
 * and chains to the six-argument constructor. The properties stay settable after construction.
 */
namespace de.BrileTia.Core.Text
{
    public sealed class BorderCharacters
    {
        public BorderCharacters(char allChars) : this(allChars, allChars, allChars, allChars, allChars, allChars)
        {
        }

        /// <summary>
        /// Uses allSides for both edge directions and keeps the four corners separate.
        /// </summary>
        public BorderCharacters(char allSides, char cornerTopLeft, char cornerTopRight, char cornerBottomLeft, char cornerBottomRight) : this(allSides, allSides, cornerTopLeft, cornerTopRight, cornerBottomLeft, cornerBottomRight)
        {
        }

        public BorderCharacters(char topBottom, char leftRight, char cornerTopLeft, char cornerTopRight, char cornerBottomLeft, char cornerBottomRight)
        {
            this.TopBottom = topBottom;
            this.LeftRight = leftRight;
            this.CornerTopLeft = cornerTopLeft;
            this.CornerTopRight = cornerTopRight;
            this.CornerBottomLeft = cornerBottomLeft;
            this.CornerBottomRight = cornerBottomRight;
        }

        /// <summary>
        /// Each access builds a new instance, so changing the setters on one result does not affect
        /// later results.
        /// </summary>
        public static BorderCharacters Default => new BorderCharacters('*');

        public static BorderCharacters SourceCodeComment => new BorderCharacters('*','/', '*', '*', '/');

        public char CornerBottomLeft { get; set; }

        public char CornerBottomRight { get; set; }

        public char CornerTopLeft { get; set; }

        public char CornerTopRight { get; set; }

        public char LeftRight { get; set; }

        public char TopBottom { get; set; }
    }
}
