using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines a service that provides information concerning display
    /// </summary>
    public interface IScreenInfoService
    {
        /// <summary>
        /// Gets a value indicating whether the current terminal has a Xsr display
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xsr")]
        bool IsXsrTerminal { get; }

        /// <summary>
        /// Returns the size of the complete screen for the specified screen kind
        /// </summary>
        /// <param name="screenKind">The screen kind</param>
        /// <returns>The complete screen size</returns>
        Size GetScreenSize(ScreenKind screenKind);

        /// <summary>
        /// Returns the width of the left tab navigation for the specified screen kind
        /// </summary>
        /// <param name="screenKind">The screen kind</param>
        /// <returns>The width of the tab navigation</returns>
        int GetTabNavigationWidth(ScreenKind screenKind);

        /// <summary>
        /// Returns the width of the left tab navigation content area for the specified screen kind
        /// </summary>
        /// <param name="screenKind">The screen kind</param>
        /// <returns>The width of the tab navigation</returns>
        int GetTabNavigationContentWidth(ScreenKind screenKind);

        /// <summary>
        /// Returns the size of the bar for primary worksaction buttons for the specified screen kind
        /// </summary>
        /// <param name="screenKind">The screen kind</param>
        /// <returns>The size of the bar for primary worksaction buttons</returns>
        Size GetPrimaryWorkactionSize(ScreenKind screenKind);

        /// <summary>
        /// Gets the maximum worksaction button count for the specified screen kind.
        /// </summary>
        /// <param name="screenKind">The screen kind</param>
        /// <returns>The maximum worksaction count</returns>
        int GetMaxWorkactionButtonCount(ScreenKind screenKind);

        /// <summary>
        /// Gets the content margin value for the specified screen kind.
        /// </summary>
        /// <param name="screenKind">The screen kind</param>
        /// <returns>The content margin value</returns>
        int GetContentMargin(ScreenKind screenKind);

        /// <summary>
        /// Gets the border margin value for the specified screen kind.
        /// </summary>
        /// <param name="screenKind">The screen kind</param>
        /// <returns>The border margin value</returns>
        int GetBorderMargin(ScreenKind screenKind);
    }
}
