/*
 * Splits one template line into a label and a value using three tag pairs: '{{...}}' for label
 * text, '{%...%}' for a variable, and '#{...}#' as a fallback for both. Parse combines FindLabel
 * and FindValue. It treats a line with neither '{{...}}' nor a value as plain text.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    using System;

    using PRIRONOR.Spectra.BaseFramework;

    internal class ReportTemplateLine
    {
        private ReportTemplateLine(string label, string value)
        {
            this.Label = label;
            this.Value = value;
        }

        public const string BeginText = "{{";
        public const string EndText = "}}";

        public const string BeginIndexText = "#{";
        public const string EndIndexText = "}#";

        public const string BeginVar = "{%";
        public const string EndVar = "%}";

        public string Label { get; private set; }

        public string Value { get; private set; }

        internal static ReportTemplateLine Parse(string line)
        {
            ParameterHelper.ThrowIfNull(line, "line");

            var label = FindLabel(line);
            var value = FindValue(line);

            // For example, "Total" becomes label "Total" with no value, while "{{Net}} {%Weight%}"
            // gives label "{Net}" and value "Weight".
            if (ExtractString(line, BeginText, EndText) == null && value == null)
            {
                return new ReportTemplateLine(line, null);
            }

            // When the label and value are the same text, the value is dropped, so the line keeps
            // only the label.
            if (label != null && value != null && label.Equals(value))
            {
                value = null;
            }

            return new ReportTemplateLine(label, value);
        }

        public static string FindValue(string line)
        {
            // With several variables, the last one wins: "{%a%} {%b%}" gives "b".
            return ExtractLastString(line, BeginVar, EndVar)
                ?? ExtractString(line, BeginIndexText, EndIndexText);
        }

        public static string FindLabel(string line)
        {
            // This never returns null: when no tag is found, the concatenation yields "{}".
            return '{' + (ExtractString(line, BeginText, EndText) ?? ExtractString(line, BeginIndexText, EndIndexText)) + '}';
        }

        private static string ExtractString(string s, string startTag, string endTag)
        {
            // Uses the first start tag and the first end tag after it. A missing tag of either
            // kind gives null, while an empty pair such as "{{}}" gives an empty string.
            var start = s.IndexOf(startTag, StringComparison.Ordinal);
            if (start < 0)
            {
                return null;
            }

            var xStart = start + startTag.Length;
            var xEnd = s.IndexOf(endTag, xStart, StringComparison.Ordinal);
            if (xEnd < 0)
            {
                return null;
            }

            var result = s.Substring(xStart, xEnd - xStart);
            return result;
        }

        private static string ExtractLastString(string s, string startTag, string endTag)
        {
            var start = s.LastIndexOf(startTag, StringComparison.Ordinal);
            if (start < 0)
            {
                return null;
            }

            var xStart = start + startTag.Length;
            var xEnd = s.IndexOf(endTag, xStart, StringComparison.Ordinal);
            if (xEnd < 0)
            {
                return null;
            }

            var result = s.Substring(xStart, xEnd - xStart);
            return result;
        }
    }
}
