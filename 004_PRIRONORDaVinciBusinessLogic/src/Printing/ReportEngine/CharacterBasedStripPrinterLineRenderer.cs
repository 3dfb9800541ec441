/*
 * Lays out one label/value pair for a strip printer whose width is a fixed number of characters,
 * returning one or more lines. A pair that fits is printed as the label followed by the value
 * right-aligned to the line end. Otherwise the label is word-wrapped and the value is split at
 * line breaks. The value's first line is right-aligned onto the last label line when there is
 * room, and the remaining value lines are wrapped under an indent as wide as the original one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    public class CharacterBasedStripPrinterLineRenderer : IPrinterLineRenderer
    {
        private readonly int _maxLineLength;

        public CharacterBasedStripPrinterLineRenderer(int maxLineLength)
        {
            _maxLineLength = maxLineLength;
        }

        public int MaxLatinCharsPerLine { get { return _maxLineLength; } }

        public IEnumerable<string> Render(string indent, string label, string value)
        {
            // Null parts are treated as empty strings, so the length arithmetic below never sees
            // null.
            indent = indent ?? string.Empty;
            label = label ?? string.Empty;
            value = value ?? string.Empty;

            // The indent must leave at least one character of room. Otherwise SplitLine would keep
            // re-adding an indent that fills the whole line and never shorten the text.
            if (indent.Length >= _maxLineLength)
            {
                throw new ArgumentOutOfRangeException(indent, "Indent string is too long for current line length.");
            }

            var lines = new List<string>();

            if (CanRenderOnSingleLine(indent, label, value))
            {
                lines.Add(RenderOnSingleLine(indent, label, value));
            }
            else
            {
                lines.AddRange(RenderOnMultipleLines(indent, label, value));
            }
            return lines;
        }

        private bool CanRenderOnSingleLine(string indent, string label, string value)
        {
            // Example with width 20: indent "", label "Weight" and value "12.5 g" need 6 + 6 + 1 =
            // 13 characters, so they fit on one line.
            int length = indent.Length + label.Length + value.Length;
            // Any line break in the value forces the multi-line path, even for short text.
            var indexOfNewLine = value.IndexOfAny(new[] { '\n', '\r' });
            bool containsNewLine = indexOfNewLine >= 0;

            if (containsNewLine)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(value))
            {
                ++length; // One space between label and value
            }

            return length <= _maxLineLength;
        }

        private string RenderOnSingleLine(string indent, string label, string value)
        {
            var line = indent + label;
            if (!string.IsNullOrEmpty(value))
            {
                // Padding the value to the remaining width right-aligns it. In the example above,
                // "12.5 g" is padded to 14 characters, giving a 20-character line.
                line += value.PadLeft(_maxLineLength - line.Length);
            }
            return line;
        }

        private IEnumerable<string> RenderOnMultipleLines(string indent, string label, string value)
        {
            var lines = new List<string>();

            lines.AddRange(SplitLine(indent, label));

            var newLineChars = new[] { '\n', '\r' };
            var lineBreakInValue = value.Split(newLineChars);
            // Empty pieces are dropped, so a CRLF pair or blank lines in the value produce no
            // empty output lines.
            var valueLines = lineBreakInValue.Where(line => !string.IsNullOrEmpty(line)).ToList();

            if (valueLines.Count > 0)
            {
                // When indent and label produced no lines, an empty line is added so the value has
                // a line to be aligned onto.
                if (lines.Count == 0)
                {
                    lines.Add(string.Empty);
                }
                // Strict less-than keeps at least one padding space between the label text and the
                // value.
                if (lines.Last().Length + valueLines.First().Length < _maxLineLength)
                {
                    // Right align the first line in the value
                    var lineWithoutMark = lines.Last() + valueLines.First().PadLeft(_maxLineLength - lines.Last().Length);
                    // Remove last line that we rendered to be replaced by the line containing the value aligned right
                    lines.RemoveAt(lines.Count - 1);
                    // Removed the rendered value line, now containing the value rendered right aligned with the label
                    valueLines.RemoveAt(0);
                    // Add the line containing the value aligned right
                    lines.Add(lineWithoutMark);
                }
                else if (valueLines.Count == 1 && indent.Length + valueLines.First().Length < _maxLineLength)
                {
                    // A single value line that cannot sit beside the label gets its own line,
                    // padded from the left to the full width. The unsplit value string is padded
                    // here.
                    lines.Add(value.PadLeft(_maxLineLength));
                    valueLines.Clear();
                }

                foreach (var valueLine in valueLines)
                {
                    lines.AddRange(SplitLine(new string(' ', indent.Length), valueLine));
                }
            }

            return lines;
        }

        /// <summary>
        /// Greedily breaks text into lines of at most the maximum width, breaking at the last space
        /// in each chunk. Example with width 10, indent "  " and text "alpha beta gamma": the chunk
        /// "  alpha be" is cut back to "  alpha", then "  beta" and "  gamma" follow.
        /// </summary>
        private IEnumerable<string> SplitLine(string indent, string text)
        {
            var lines = new List<string>();

            var indentLength = new string(' ', indent.Length);
            var line = indent + text;
            while (line.Length > _maxLineLength)
            {
                var firstPart = line.Substring(0, _maxLineLength);
                var lastSpace = firstPart.LastIndexOf(' ');
                // A space inside the indent is not used as a break point. Without a later space,
                // the chunk is cut hard at the maximum width, splitting the word.
                if (lastSpace > indentLength.Length)
                {
                    firstPart = firstPart.Substring(0, lastSpace + 1);
                }

                lines.Add(firstPart.TrimEnd());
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
