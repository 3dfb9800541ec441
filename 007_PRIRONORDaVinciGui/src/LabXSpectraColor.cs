/*
 * Holds the fixed colors of the LabX GUI as static readonly fields, built once when each nested
 * class is first used. They are grouped into a foreground set and a background set, so callers
 * pick, for example, LabXSpectraColor.Foreground.Red for text and LabXSpectraColor.Background.Red
 * behind it.
 */
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.Spectra.XamlBridge.Framework;

namespace PRIRONOR.DaVinci.Gui
{
    // Colors used by LabX Gui
    public static class LabXSpectraColor
    {
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Class used to group constants.")]
        public static class Foreground
        {
            public static readonly Color Yellow = new Color(255, 204, 150, 0);

            public static readonly Color Red = new Color(255, 230, 34, 58);

            public static readonly Color Green = new Color(255, 52, 178, 27);

            public static readonly Color Blue = new Color(255, 5, 50, 173);

            public static readonly Color White = new Color(255, 178, 178, 178);
                        
            public static readonly Color Black = new Color(255, 51, 51, 51);

            // Platin DarkBlue
            public static readonly Color DefaultDarkBlue = new Color(0xFF002366);
        }

        /// <summary>
        /// Background Red, Green and Blue reuse the last three components of their foreground
        /// namesakes with a smaller first component. White and Transparent are taken directly from
        /// Color.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Class used to group constants.")]
        public static class Background
        {
            public static readonly Color Yellow = new Color(76, 255, 207, 51);

            public static readonly Color Red = new Color(38, 230, 34, 58);

            public static readonly Color Green = new Color(38, 52, 178, 27);

            public static readonly Color Blue = new Color(30, 5, 50, 173);

            public static readonly Color White = Color.White;

            /// <summary>
            /// Unlike the foreground Black, the background Black uses zero for its last three
            /// components.
            /// </summary>
            public static readonly Color Black = new Color(25, 0, 0, 0);

            public static readonly Color Transparent = Color.Transparent;
        }
    }
}
