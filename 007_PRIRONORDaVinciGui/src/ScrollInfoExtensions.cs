using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Carries scroll positions between the scroll viewers of a view and the visual state string
    /// that LabX keeps for a window. The visual state lists the areas as
    /// "name:orientation:position" separated by ';'.
    /// </summary>
    public static class ScrollInfoExtensions
    {
        private const char AreaSeparator = ';';
        private const char FieldSeparator = ':';

        /// <summary>
        /// Adds the areas of the visual state to the list. A badly formatted entry throws an
        /// ArgumentException; the entries read before it stay in the list.
        /// </summary>
        public static void RetrieveScrollInfo(this string visualState, ICollection<ScrollInfo> list)
        {
            foreach (var area in visualState.Split(new[] { AreaSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                var fields = area.Split(FieldSeparator);
                Orientation orientation;
                float position;
                if (fields.Length != 3
                    || string.IsNullOrEmpty(fields[0])
                    || !Enum.TryParse(fields[1], out orientation)
                    || !float.TryParse(fields[2], NumberStyles.Float, CultureInfo.InvariantCulture, out position))
                {
                    throw new ArgumentException("Invalid scroll area entry: " + area, "visualState");
                }

                list.Add(new ScrollInfo { Name = fields[0], Orientation = orientation, ScrollPosition = position });
            }
        }

        /// <summary>
        /// Scrolls each area of the provider to the position given for it; positions of areas the
        /// provider does not have are ignored.
        /// </summary>
        public static void UpdateScrollPositions(this IScrollAreasProvider provider, ScrollInfo[] scrollInfos, ILog logger)
        {
            foreach (var area in provider.ScrollAreas)
            {
                var scrollInfo = scrollInfos.FirstOrDefault(info => info.Name == area.Name);
                if (scrollInfo == null)
                {
                    continue;
                }

                try
                {
                    if (area.Orientation == Orientation.Vertical)
                    {
                        ScrollController.ScrollToVerticalOffset(area.Name, scrollInfo.ScrollPosition);
                    }
                    else
                    {
                        ScrollController.ScrollToHorizontalOffset(area.Name, scrollInfo.ScrollPosition);
                    }
                }
                catch (InvalidOperationException ex)
                {
                    logger.Warn("Scroll area " + area.Name + " could not be scrolled.", ex);
                }
            }
        }

        /// <summary>
        /// Writes the current positions of the provider's areas into the reply's visual state.
        /// </summary>
        public static void AddScrollInfos(this ShowLabXWindowReply reply, IScrollAreasProvider provider, ILog logger)
        {
            var visualState = new StringBuilder();
            foreach (var area in provider.ScrollAreas)
            {
                float position;
                try
                {
                    position = area.Orientation == Orientation.Vertical
                        ? ScrollController.GetVerticalScrollOffset(area.Name)
                        : ScrollController.GetHorizontalScrollOffset(area.Name);
                }
                catch (InvalidOperationException ex)
                {
                    logger.Warn("Scroll area " + area.Name + " could not be read.", ex);
                    continue;
                }

                visualState.Append(area.Name).Append(FieldSeparator)
                           .Append(area.Orientation).Append(FieldSeparator)
                           .Append(position.ToString(CultureInfo.InvariantCulture)).Append(AreaSeparator);
            }

            reply.PreviousVisualState = visualState.ToString();
        }
    }
}
