using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.GuiFramework.Navigation.Commands;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// This class provides helper methods to perform navigation related tasks 
    /// that would otherwise clutter up the main navigation service.
    /// </summary>
    class NavigationHelper
    {
        internal static string CreateUniqueContextKey(string scopeKey, string contextKey)
        {
            // Joins with an underscore, e.g. scope "S1" and context "C2" give "S1_C2".
            return string.Format("{0}_{1}", scopeKey, contextKey);
        }

        internal static void ParseUniqueContextKey(string uniqueContextKey, out string scopeKey, out string contextKey)
        {
            // Splits at the first underscore, so a scope key containing '_' is split wrongly while
            // the context key may contain it; a key without '_' makes Substring throw.
            int indexOfDelimiter = uniqueContextKey.IndexOf('_');
            scopeKey = uniqueContextKey.Substring(0, indexOfDelimiter);
            contextKey = uniqueContextKey.Substring(indexOfDelimiter + 1);
        }

    }

}
