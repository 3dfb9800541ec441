/*
 * Exposes a navigation history: whether going back is possible, the current entry, all entries,
 * and removal of back entries one at a time or all at once.
 */
using System.Collections.Generic;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// CA1711 is suppressed so the name can end in Stack without the type being a stack collection.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public interface INavigationStack
    {
        bool CanGoBack { get; }

        void ClearBackEntries();

        NavigationEntry RemoveBackEntry();

        NavigationEntry CurrentEntry { get; }

        IEnumerable<NavigationEntry> Entries { get; }
    }
}
