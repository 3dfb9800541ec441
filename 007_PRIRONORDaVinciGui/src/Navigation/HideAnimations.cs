/*
 * String constants naming hide animations, each equal to its member name except NoAnimation, which
 * is null.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Gui.Navigation {
    public static class HideAnimations {
        /// <summary>
        /// Holds null, so code receiving an animation key must handle null as well as names.
        /// </summary>
        public const string NoAnimation = null;
        public const string ZoomOut = "ZoomOut";
        public const string SlideOutLeft = "SlideOutLeft";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OutRight")]
        public const string SlideOutRight = "SlideOutRight";
        public const string SlideOutTop = "SlideOutTop";
        public const string SlideOutBottom = "SlideOutBottom";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "FadeOut")]
        public const string FadeOut = "FadeOut";
        public const string FlipOut = "FlipOut";
    }
}
