using System;
using PRIRONOR.Spectra.XamlBridge.Bridge;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Controller
{
    /// <summary>
    /// Provides access to the functions of the scroll viewers.
    /// </summary>
    public static class ScrollController
    {
        /// <summary>
        /// Get horizontal offset from a scroll viewer
        /// </summary>
        /// <param name="uniqueName">UniqueName of the scroll viewer.</param>
        public static float GetHorizontalScrollOffset(string uniqueName)
        {
            // All scroll calls forward to the view bridge by unique name; resolving the name and
            // handling an unknown one are left to the bridge.
            return BridgeRoot.ViewBridge.GetHorizontalScrollOffset(uniqueName);
        }

        /// <summary>
        /// Get vertical offset from a scroll viewer
        /// </summary>
        /// <param name="uniqueName">UniqueName of the scroll viewer.</param>
        public static float GetVerticalScrollOffset(string uniqueName)
        {
            return BridgeRoot.ViewBridge.GetVerticalScrollOffset(uniqueName);
        }

        /// <summary>
        /// Programmatically scroll a ScrollViewer to a horizontal offset.
        /// </summary>
        /// <param name="uniqueName">UniqueName of the scroll viewer.</param>
        /// <param name="horizontalOffset">Horizontal offset to scroll to.</param>
        public static void ScrollToHorizontalOffset(string uniqueName, float horizontalOffset)
        {
            // Offsets are passed as float unchanged; no clamping to the scrollable range happens
            // here.
            BridgeRoot.ViewBridge.ScrollToHorizontalOffset(uniqueName, horizontalOffset);
        }

        /// <summary>
        /// Programmatically scroll a ScrollViewer to a vertical offset.
        /// </summary>
        /// <param name="uniqueName">UniqueName of the scroll viewer.</param>
        /// <param name="verticalOffset">Vertical offset to scroll to.</param>
        public static void ScrollToVerticalOffset(string uniqueName, float verticalOffset)
        {
            BridgeRoot.ViewBridge.ScrollToVerticalOffset(uniqueName, verticalOffset);
        }

        /// <summary>
        /// Scrolls the content of a ListBox into view.
        /// </summary>
        /// <param name="listBoxName">Name of the ListBox.</param>
        /// <param name="itemIndex">Index of the ListBoxItem.</param>
        public static void ScrollIntoView(string listBoxName, int itemIndex)
        {
            // The index is forwarded as given, with no bounds check, so an out-of-range index is
            // handled only by the bridge.
            BridgeRoot.ViewBridge.ListBoxScrollIntoView(listBoxName, itemIndex);
        }
    }
}
