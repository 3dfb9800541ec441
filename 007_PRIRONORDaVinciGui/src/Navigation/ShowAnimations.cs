/*
 * String constants naming show animations, each equal to its member name except NoAnimation, which
 * is null; most In names pair with the Out names in HideAnimations.
 */
namespace PRIRONOR.DaVinci.Gui.Navigation {
    public static class ShowAnimations {
        public const string NoAnimation = null;
        public const string ShortAnimation = "ShortAnimation";
        public const string ZoomIn = "ZoomIn";
        public const string SlideInLeft = "SlideInLeft";
        public const string SlideInRight = "SlideInRight";
        public const string SlideInTop = "SlideInTop";
        public const string SlideInBottom = "SlideInBottom";
        public const string FadeIn = "FadeIn";
        public const string FlipIn = "FlipIn";
    }
}
