using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace PRIRONOR.DaVinci.Base.Localization
{
    /// <summary>
    /// The localization of the terminal: texts by id from the text resources of this assembly in
    /// the selected culture. Translate replaces each "{TextId}" of a known id in a text by its
    /// localized text and leaves everything else as it is.
    /// </summary>
    public class Localization : ILocalization
    {
        private static readonly Regex TextIdPattern = new Regex(@"\{([A-Za-z_][A-Za-z0-9_]*)\}", RegexOptions.Compiled);
        private static readonly Regex FormatItemPattern = new Regex(@"\{(\d+)((,-?\d+)?(:[^{}]*)?)\}", RegexOptions.Compiled);

        private CultureInfo _culture = CultureInfo.GetCultureInfo("en-US");

        public event EventHandler CultureChanged;

        public CultureInfo Culture
        {
            get { return _culture; }
            set
            {
                if (Equals(value, _culture))
                {
                    return;
                }

                _culture = value;
                var cultureChanged = CultureChanged;
                if (cultureChanged != null)
                {
                    cultureChanged(this, EventArgs.Empty);
                }
            }
        }

        public IEnumerable<string> Keys
        {
            get
            {
                var resources = TextResources.TextResources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
                return resources.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToArray();
            }
        }

        /// <summary>
        /// The text of the id (written with or without braces); false and null for an unknown id.
        /// </summary>
        public bool GetLocalizedText(string textId, out string value)
        {
            value = textId == null ? null : TextResources.TextResources.ResourceManager.GetString(textId.Trim('{', '}'), _culture);
            return value != null;
        }

        public bool GetLocalizedText(string textId, out string value, params object[] parameters)
        {
            if (!GetLocalizedText(textId, out value))
            {
                return false;
            }

            value = FormatParameters(value, parameters);
            return true;
        }

        public string Translate(string text)
        {
            if (text == null)
            {
                return null;
            }

            return TextIdPattern.Replace(text, match =>
            {
                string localized;
                return GetLocalizedText(match.Groups[1].Value, out localized) ? localized : match.Value;
            });
        }

        public string Translate(string text, params object[] parameters)
        {
            var translated = Translate(text);
            return translated == null ? null : FormatParameters(translated, parameters);
        }

        /// <summary>
        /// Fills the format items {0}, {1,5}, {0:F2} with the parameters in the culture; other
        /// braces (e.g. a text id without text) stay as they are.
        /// </summary>
        private string FormatParameters(string text, object[] parameters)
        {
            return FormatItemPattern.Replace(text, match =>
            {
                var index = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                return parameters != null && index < parameters.Length
                    ? string.Format(_culture, "{0" + match.Groups[2].Value + "}", parameters[index])
                    : match.Value;
            });
        }
    }
}
