namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Data class for a styled text of a text area.
    /// </summary>
    public class TextElement
    {
        private readonly string _text;
        private readonly TextStyle _style;
        /// <summary>
        /// Unsigned line count; TextAreaViewModel multiplies it to derive the area height.
        /// </summary>
        private readonly ushort _lines;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextElement"/> class.
        /// </summary>
        /// <param name="text">Text content.</param>
        /// <param name="lines">Number of lines the text occupies.</param>
        /// <param name="style">Text style.</param>
        public TextElement(string text)
            : this(text, 1, TextStyle.Normal)
        {
        }

        public TextElement(string text, ushort lines)
            : this(text, lines, TextStyle.Normal)
        {
        }

        public TextElement(string text, TextStyle textStyle, ushort lines = 1)
            : this(text, lines, textStyle)
        {
        }

        public TextElement(string text, ushort lines, TextStyle style)
        {
            // Plain immutable holder; values are stored as given, with no null or range check.
            _lines = lines;
            _style = style;
            _text = text;
        }

        /// <summary>
        /// Gets the text content.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
        }

        /// <summary>
        /// Gets the text style.
        /// </summary>
        public TextStyle Style
        {
            get
            {
                return _style;
            }
        }

        /// <summary>
        /// Gets the number of lines.
        /// </summary>
        public ushort Lines
        {
            get
            {
                return _lines;
            }
        }
    }
}
