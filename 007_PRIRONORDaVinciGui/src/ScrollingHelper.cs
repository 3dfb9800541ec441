using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;

namespace PRIRONOR.DaVinci.Gui
{
    public static class ScrollingHelper
    {
        /// <summary>
        /// Scrolls the i-th element in the list into view (with ScrollIntoView), but tries to keep as many other elements in the list as possible in the visible scroll area.
        /// 
        /// List items need to have fixed sizes!
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "pos+1")]
        public static void ScrollListBoxVerticalToPosition(string name, int pos, int itemHeight, int maxItemsAtOnce)
        {
            // Offsets are in pixels, and item positions below assume every row is exactly
            // itemHeight tall.
            float visibleTop = ScrollController.GetVerticalScrollOffset(name);
            float visibleBottom = visibleTop + maxItemsAtOnce * itemHeight;

            int startPos = pos * itemHeight;
            // Last pixel of the row; for pos 3 and height 40 the row spans 120 to 159.
            int endPos = (pos + 1) * itemHeight - 1;
            float scrollTo = visibleTop;

            // is the start of the item outside the visible area?
            if (startPos < visibleTop)
            {
                // Scrolls up just far enough that the row's top edge meets the viewport top.
                scrollTo = scrollTo - (visibleTop - startPos);
            }

            else if (endPos > visibleBottom)
            {
                // Scrolls down only by the overhang, so the row sits at the bottom and earlier
                // rows stay visible.
                scrollTo = scrollTo + (endPos - visibleBottom);
            }

            // Clamped at zero because the offset cannot be negative.
            ScrollController.ScrollToVerticalOffset(name, Math.Max(0, scrollTo));
        }
    }
}
