/*
 * Looks up localized text by identifier and translates text, with overloads taking format
 * parameters. It exposes the available keys and a settable Culture, next to a CultureChanged
 * event.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace PRIRONOR.DaVinci.Base.Localization
{
   public interface ILocalization
   {
      event System.EventHandler CultureChanged;

      [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters",MessageId = "1#", Justification = "")]
      bool GetLocalizedText(string textId, out string value);

      [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "")]
      bool GetLocalizedText(string textId, out string value, params object[] parameters);

      string Translate(string text);

      /// <summary>
      /// params lets callers pass the format arguments inline after the text.
      /// </summary>
      string Translate(string text, params object[] parameters);

      IEnumerable<string> Keys { get; }

      CultureInfo Culture { get; set; }
   }
}
