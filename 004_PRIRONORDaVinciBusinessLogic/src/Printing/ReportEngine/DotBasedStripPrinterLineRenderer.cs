/*
 * Lays out label/value pairs for strip printers measured in dots, where Asian characters are wider
 * than Latin ones. LinePrinterFixedFontInfo holds the dot metrics of one fixed-width font.
 * DotBasedStripPrinterAligner uses a Latin and an Asian instance to measure strings and find how
 * much of a string fits on a line. It also right-aligns a value by filling the gap with Latin and
 * Asian spaces whose widths add up to the gap in dots where possible.
 * DotBasedStripPrinterLineRenderer uses the same single-line or wrap-and-align layout as the
 * character-based renderer, but makes every fitting decision in dots through the aligner.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Collections;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    public class LinePrinterFixedFontInfo
    {
        public LinePrinterFixedFontInfo(int dotsPerLine, int dotsPerChar, char space)
        {
            DotsPerLine = dotsPerLine;
            DotsPerChar = dotsPerChar;
            // Integer division, so any remainder of dots is dropped: 384 dots at 24 dots per
            // character gives 16 characters.
            MaxCharsPerLine = dotsPerLine / dotsPerChar;
            SpaceChar = space;
        }

        public int DotsPerLine { get; private set; }
        public int MaxCharsPerLine { get; private set; }
        public int DotsPerChar { get; private set; }
        public char SpaceChar { get; private set; }
    }

    public class DotBasedStripPrinterAligner
    {
        /// <summary>
        /// Ideographic space, used as the Asian filler when padding.
        /// </summary>
        public const char AsianSpace = '\u3000'; // U+3000

        private const char FirstHiraganaChar = '\u3040'; // U+3040
        private const char LastHiraganaChar = '\u309F';  // U+309F
        private const char FirstKatakanaChar = '\u30A0'; // U+30A0
        private const char LastKatakanaChar = '\u30FF';  // U+30FF
        private const char FirstUnifiedIdeographsChar = '\u4E00'; // U+4E00
        private const char LastUnifiedIdeographsChar = '\u9FFF'; // U+9FFF
        private const char CjkPointChar = '\u3002'; // U+3002
        private const char CjkOpenBracketChar = '\uFF08'; // U+FF08
        private const char CjkCloseBracketChar = '\uFF09'; // U+FF09

        private readonly LinePrinterFixedFontInfo _asian;
        /// <summary>
        /// Latin metrics; they set MaxLatinCharsPerLine and supply the filler in RightAlign's
        /// single-space and fallback cases.
        /// </summary>
        private readonly LinePrinterFixedFontInfo _latin;

        public DotBasedStripPrinterAligner(int dotsPerLine, int dotsPerLatinChar, int dotsPerAsianChar)
        {
            _latin = new LinePrinterFixedFontInfo(dotsPerLine, dotsPerLatinChar, ' ');
            _asian = new LinePrinterFixedFontInfo(dotsPerLine, dotsPerAsianChar, AsianSpace);

            // Both widths must divide the line width exactly, so a full line of either space kind
            // leaves no leftover dots.
            if (dotsPerLine % dotsPerLatinChar != 0)
            {
                throw new System.ArgumentException("Dots per line must be a muliple of dotsPerLatinChar");
            }

            if (dotsPerLine % dotsPerAsianChar != 0)
            {
                throw new System.ArgumentException("Dots per line must be a muliple of dotsPerAsianChar");
            }


            // Both font infos were built with the same dotsPerLine, so either one gives the line
            // width.
            DotsPerLine = _asian.DotsPerLine; // Note: Asian takes the same amount of space as latin
            MaxLatinCharsPerLine = _latin.MaxCharsPerLine;
        }

        public int MaxLatinCharsPerLine { get; private set; }
        public int DotsPerLine { get; private set; }

        public int CalcDotsWidth(string text)
        {
           // Each character costs the Asian width if it falls in the Asian ranges below, otherwise
           // the Latin width. With 12 and 24 dots, two Latin letters and one ideograph measure 48
           // dots.
           return string.IsNullOrEmpty(text) ? 0 : text.Sum(x => IsAsianChar(x) ? _asian.DotsPerChar : _latin.DotsPerChar);
        }

        public string RightAlign(string existingText, string textToAlign)
        {
            existingText = existingText ?? string.Empty;

            if (string.IsNullOrEmpty(textToAlign))
            {
                return existingText;
            }

            var existingTextDotsWidth = CalcDotsWidth(existingText);
            var textToAlignDotsWidth = CalcDotsWidth(textToAlign);

            // Clamped at 0, so an over-long line does not produce a negative fill.
            var dotsToFill = System.Math.Max(0, DotsPerLine - existingTextDotsWidth - textToAlignDotsWidth);

            // When the gap is at most one Latin space wide, exactly one Latin space is inserted,
            // so label and value stay apart even if the line then exceeds the width.
            if (dotsToFill <= _latin.DotsPerChar)
            {
                return existingText + _latin.SpaceChar + textToAlign;
            }

            // Example with 384 dots, 12 per Latin and 24 per Asian character: "Total" (60 dots)
            // and "5 kg" (48 dots) leave 276 dots, which is 23 Latin spaces.
            if (dotsToFill % _latin.DotsPerChar == 0)
            {
                return existingText + string.Empty.PadRight(dotsToFill / _latin.DotsPerChar, _latin.SpaceChar) + textToAlign;
            }

            if (dotsToFill % _asian.DotsPerChar == 0)
            {
                return existingText + string.Empty.PadRight(dotsToFill / _asian.DotsPerChar, _asian.SpaceChar) + textToAlign;
            }

            // Tries increasing numbers of Asian spaces until the rest is a whole number of Latin
            // spaces. Example with 360 dots, 12 per Latin and 18 per Asian character: one Asian
            // character plus a one-letter value leave 330 dots, which neither width divides. One
            // Asian space leaves 312 dots, which is 26 Latin spaces.
            for (int asianCharCount = 1; asianCharCount <= dotsToFill / _asian.DotsPerChar; asianCharCount++)
            {
                var asianWidth = asianCharCount * _asian.DotsPerChar;
                var diff = dotsToFill - asianWidth;

                if (diff % _latin.DotsPerChar == 0)
                {
                    var latinCount = diff / _latin.DotsPerChar;
                    return existingText + string.Empty.PadRight(asianCharCount, _asian.SpaceChar) + string.Empty.PadRight(latinCount, _latin.SpaceChar) + textToAlign;
                }

            }
            // if no useful combination was found, fill it with latin, the generic character (as of now)
            return existingText + string.Empty.PadRight(dotsToFill / _latin.DotsPerChar, _latin.SpaceChar) + textToAlign;
        }

        /// <summary>
        /// Returns the longest prefix whose dot width does not exceed DotsPerLine. Example with 48
        /// dots, 12 per Latin and 24 per Asian character: two Latin letters and one ideograph reach
        /// exactly 48 and are kept, and any following character is not.
        /// </summary>
        public string GetFittingSubstring(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            var width = 0;
            // The lambda adds to the captured width for each character. TakeWhile stops at the
            // first character that would overflow, so nothing after it is included even if it is
            // narrower.
            return new string(text.TakeWhile(x => (width += IsAsianChar(x) ? _asian.DotsPerChar : _latin.DotsPerChar) <= DotsPerLine).ToArray());
        }

        /// <summary>
        /// Hiragana, Katakana, the CJK Unified Ideographs block, the ideographic space and full
        /// stop, and the full-width parentheses count as Asian. Every other character, including
        /// other full-width forms, is measured as Latin.
        /// </summary>
        private static bool IsAsianChar(char ch)
        {
            if (ch >= FirstHiraganaChar && ch <= LastHiraganaChar)
            {
                return true;
            }
            if (ch >= FirstKatakanaChar && ch <= LastKatakanaChar)
            {
                return true;
            }
            if (ch >= FirstUnifiedIdeographsChar && ch <= LastUnifiedIdeographsChar)
            {
                return true;
            }
            if (ch == AsianSpace || ch == CjkPointChar || ch == CjkOpenBracketChar || ch == CjkCloseBracketChar)
            {
                return true;
            }
            return false;
        }
    }


    public class DotBasedStripPrinterLineRenderer : IPrinterLineRenderer
    {
        private readonly DotBasedStripPrinterAligner _aligner;

        public DotBasedStripPrinterLineRenderer(int dotsPerLine, int dotsPerLatinChar, int dotsPerAsianChar)
        {
            _aligner = new DotBasedStripPrinterAligner(dotsPerLine, dotsPerLatinChar, dotsPerAsianChar);
        }

        public int MaxLatinCharsPerLine { get { return _aligner.MaxLatinCharsPerLine; } }

        public IEnumerable<string> Render(string indent, string label, string value)
        {
            indent = indent ?? string.Empty;
            label = label ?? string.Empty;
            value = value ?? string.Empty;

            // Compared by character count against the Latin characters per line, not in dots.
            if (indent.Length >= _aligner.MaxLatinCharsPerLine)
            {
                throw new System.ArgumentOutOfRangeException("indent", "Indent string is too long for current line length: " + indent);
            }

            var lines = new List<string>();

            if (CanRenderOnSingleLine(indent, label, value))
            {
                // RightAlign fills the gap between label and value with spaces totalling the
                // remaining dots.
                var line = _aligner.RightAlign(indent + label, value);
                lines.Add(line);
            }
            else
            {
                lines.AddRange(RenderOnMultipleLines(indent, label, value));
            }
            return lines;
        }

        private bool CanRenderOnSingleLine(string indent, string label, string value)
        {
            // The separating space is included in the measure. Strict less-than sends a pair that
            // needs exactly the full line to the multi-line path.
            return _aligner.CalcDotsWidth(indent + label + " " + value) < _aligner.DotsPerLine;
        }

        private IEnumerable<string> RenderOnMultipleLines(string indent, string label, string value)
        {
            var lines = new List<string>();

            lines.AddRange(SplitLine(indent, label));

            var newLineChars = new[] { '\n', '\r' };
            var lineBreakInValue = value.Split(newLineChars);
            // Empty pieces are dropped, so CRLF pairs and blank lines in the value add no empty
            // lines.
            var valueLines = lineBreakInValue.Where(line => !string.IsNullOrEmpty(line)).ToList();

            if (valueLines.Count > 0)
            {
                // An empty line is added so the value has something to be aligned onto when indent
                // and label gave no lines.
                if (lines.Count == 0)
                {
                    lines.Add(string.Empty);
                }
                // Measured with a separating space, like the single-line test, so at least one
                // filler space fits between label and value.
                if (_aligner.CalcDotsWidth(lines.Last() + " " + valueLines.First()) < _aligner.DotsPerLine)
                {
                    // Right align the first line in the value
                    var lineWithoutMark = _aligner.RightAlign(lines[lines.Count - 1], valueLines.First());
                    // Remove last line that we rendered to be replaced by the line containing the value aligned right
                    lines.RemoveAt(lines.Count - 1);
                    // Removed the rendered value line, now containing the value rendered right aligned with the label
                    valueLines.RemoveAt(0);
                    // Add the line containing the value aligned right
                    lines.Add(lineWithoutMark);
                }
                else if (valueLines.Count == 1 && _aligner.CalcDotsWidth(indent + value) < _aligner.DotsPerLine)
                {
                    // Passing null aligns against an empty prefix, which pushes the value to the
                    // right edge on its own line.
                    lines.Add(_aligner.RightAlign(null, value));
                    valueLines.Clear();
                }

                foreach (var valueLine in valueLines)
                {
                    // Continuation lines get a space indent with the same character count as the
                    // original indent.
                    lines.AddRange(SplitLine(new string(' ', indent.Length), valueLine));
                }
            }

            return lines;
        }

        private IEnumerable<string> SplitLine(string indent, string text)
        {
            // Leading and trailing spaces are removed before wrapping.
            text = text.Trim();
            string indentLength = new string(' ', indent.Length);

            // Shortens the continuation indent until one Asian character still fits after it, so
            // every continuation line has room for at least one character of either width.
            while (_aligner.CalcDotsWidth(indentLength + DotBasedStripPrinterAligner.AsianSpace) > _aligner.DotsPerLine)
            {
                indentLength = indentLength.Substring(0, indentLength.Length - 1);
            }

            var line = indent + text;
            var lines = new List<string>();

            while (_aligner.CalcDotsWidth(line) > _aligner.DotsPerLine)
            {
                // The chunk is the longest prefix that fits in dots. It is cut back to its last
                // space when that space lies beyond the indent; otherwise the word is broken at
                // the dot limit.
                var firstPart = _aligner.GetFittingSubstring(line);

                var lastSpace = firstPart.LastIndexOf(' ');
                if (lastSpace > indentLength.Length)
                {
                    firstPart = firstPart.Substring(0, lastSpace + 1);
                }

                lines.Add(firstPart.TrimEnd());
                // The rest continues after the possibly shortened space indent, with its own
                // leading spaces removed.
                line = indentLength + line.Substring(firstPart.Length, line.Length - firstPart.Length).TrimStart();
            }

            if (line.Length > 0)
            {
                lines.Add(line.TrimEnd());
            }
            return lines;
        }
    }
}
