namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Text and graphics conversions the strip printers share.
    /// </summary>
    internal static class StripPrinterUtility
    {
        public static Encoding StripPrinterCodePageToEncoding(StripPrinterCodePage codePage)
        {
            switch (codePage)
            {
                case StripPrinterCodePage.IbmDos:
                    return Encoding.GetEncoding(437);
                case StripPrinterCodePage.Ibm850:
                    return Encoding.GetEncoding(850);
                case StripPrinterCodePage.AnsiWinLatin:
                case StripPrinterCodePage.CWI100:
                    return Encoding.GetEncoding(1252);
                case StripPrinterCodePage.AnsiWinCyrillic:
                    return Encoding.GetEncoding(1251);
                case StripPrinterCodePage.CWA00:
                    return Encoding.ASCII;
                case StripPrinterCodePage.CWL100:
                    return Encoding.GetEncoding(28591);
                case StripPrinterCodePage.Utf8:
                    return new UTF8Encoding(false);
                default:
                    throw new NotSupportedException("Unknown code page: " + codePage);
            }
        }

        /// <summary>
        /// A text that reads like one of the printer's commands is printed, not executed: it gets
        /// <paramref name="prefix"/> in front.
        /// </summary>
        public static string PrefixCommand(string text, IEnumerable<string> commandPatterns, char prefix)
        {
            return commandPatterns.Any(pattern => Regex.IsMatch(text, pattern)) ? prefix + text : text;
        }

        public static string ReplaceSpecialCharacters(string text, IDictionary<char, string> specialCharacters)
        {
            var result = new StringBuilder(text.Length);
            foreach (char character in text)
            {
                string replacement;
                if (specialCharacters.TryGetValue(character, out replacement))
                {
                    result.Append(replacement);
                }
                else
                {
                    result.Append(character);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Replaces each character that the code page cannot encode, unless it lies in one of the
        /// printer's supported Unicode blocks. Control characters (escape sequences) pass.
        /// </summary>
        public static string ReplaceUnsupportedCharacters(string text, char replacement, StripPrinterCodePage codePage, IEnumerable<UnicodeBlock> supportedBlocks)
        {
            Encoding encoding = Encoding.GetEncoding(
                StripPrinterCodePageToEncoding(codePage).CodePage, EncoderFallback.ExceptionFallback, DecoderFallback.ReplacementFallback);
            var result = new StringBuilder(text.Length);
            foreach (char character in text)
            {
                bool supported = char.IsControl(character)
                                 || supportedBlocks.Any(block => IsInBlock(character, block))
                                 || CanEncode(encoding, character);
                result.Append(supported ? character : replacement);
            }
            return result.ToString();
        }

        /// <summary>
        /// Draws the text black on white in the given font, as large as it needs.
        /// </summary>
        public static Bitmap RenderTextAsBitmap(string text, string fontName, float fontEmSize)
        {
            using (var font = new Font(fontName, fontEmSize))
            {
                SizeF size;
                using (var measure = new Bitmap(1, 1))
                using (var graphics = Graphics.FromImage(measure))
                {
                    size = graphics.MeasureString(text, font);
                }

                var bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(size.Width)), Math.Max(1, (int)Math.Ceiling(size.Height)));
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    graphics.DrawString(text, font, Brushes.Black, 0, 0);
                }
                return bitmap;
            }
        }

        /// <summary>
        /// One line per pixel row, for the graphic printing command: the row's dots in hexadecimal,
        /// four dots per digit, leftmost dot in the highest bit, a dark pixel is a printed dot.
        /// </summary>
        public static IEnumerable<string> GetGraphicPrintingLinesFromBitmap(Bitmap bitmap)
        {
            for (int y = 0; y < bitmap.Height; y++)
            {
                var line = new StringBuilder();
                for (int x = 0; x < bitmap.Width; x += 4)
                {
                    int nibble = 0;
                    for (int bit = 0; bit < 4; bit++)
                    {
                        nibble <<= 1;
                        if (x + bit < bitmap.Width && bitmap.GetPixel(x + bit, y).GetBrightness() < 0.5f)
                        {
                            nibble |= 1;
                        }
                    }
                    line.Append(nibble.ToString("X1"));
                }
                yield return line.ToString();
            }
        }

        private static bool CanEncode(Encoding encoding, char character)
        {
            try
            {
                encoding.GetBytes(new[] { character });
                return true;
            }
            catch (EncoderFallbackException)
            {
                return false;
            }
        }

        private static bool IsInBlock(char character, UnicodeBlock block)
        {
            switch (block)
            {
                case UnicodeBlock.BasicLatin:
                    return character <= '\u007F';
                case UnicodeBlock.Latin_1Supplement:
                    return character >= '\u0080' && character <= '\u00FF';
                case UnicodeBlock.Cyrillic:
                    return character >= '\u0400' && character <= '\u04FF';
                case UnicodeBlock.Arabic:
                    return character >= '\u0600' && character <= '\u06FF';
                case UnicodeBlock.Katakana:
                    return character >= '\u30A0' && character <= '\u30FF';
                case UnicodeBlock.CJKUnifiedIdeographs:
                    return character >= '\u4E00' && character <= '\u9FFF';
                default:
                    return false;
            }
        }
    }
}
