/*
 * Exposes localized text by identifier for a settable Culture. GetLocalizedText reports success
 * through its Boolean result and yields the text through an out parameter. An overload accepts
 * extra parameters, Keys lists the identifiers, and CultureChanged signals a culture change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Manages the localized text about a view.
    /// </summary>
    public interface ILocalizationManager
    {
        event EventHandler CultureChanged;
        [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#",
            Justification = "")]
        Boolean GetLocalizedText (String textId, out String value);
        [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#",
            Justification = "")]
        Boolean GetLocalizedText (String textId, out String value, params Object [] parameters);
        IEnumerable<String> Keys { get; }
        CultureInfo Culture { get; set; }
    }
}
