using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interface for providing the scroll areas of a view
    /// </summary>
    public interface IScrollAreasProvider
    {
        /// <summary>
        /// Gets the areas of the view that are scrollable
        /// </summary>
        IEnumerable<ScrollAreaInfo> ScrollAreas { get; }
    }
}
