namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Globalization;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;

    /// <summary>
    /// Implementation of the IScreenInfoService.
    /// </summary>
    public class ScreenInfoService : IScreenInfoService
    {
        /// <summary>
        /// Gets a value indicating whether this is a terminal of type XSR (otherwise it is of type XPR).
        /// </summary>
        public bool IsXsrTerminal
        {
            // Read on every call, so a change to the terminal type in the settings shows up in the
            // next lookup.
            get { return TypeDataSettings.IsXsrTerminal; }
        }

        /// <summary>
        /// Gets the screen size.
        /// </summary>
        /// <param name="screenKind">The screen kind.</param>
        /// <returns>
        /// The screen size
        /// </returns>
        public Size GetScreenSize(ScreenKind screenKind)
        {
            // All the getters below go through GetScreenInfo, so an unsupported ScreenKind throws
            // NotSupportedException here as well.
            return GetScreenInfo(screenKind).ScreenSize;
        }

        /// <inheritdoc />
        public int GetTabNavigationWidth(ScreenKind screenKind)
        {
            return GetScreenInfo(screenKind).TabNavigationWidth;
        }

        /// <inheritdoc />
        public int GetTabNavigationContentWidth(ScreenKind screenKind)
        {
            return GetScreenInfo(screenKind).TabNavigationContentWidth;
        }

        /// <inheritdoc />
        public Size GetPrimaryWorkactionSize(ScreenKind screenKind)
        {
            return GetScreenInfo(screenKind).PrimaryWorkactionSize;
        }

        /// <inheritdoc />
        public int GetMaxWorkactionButtonCount(ScreenKind screenKind)
        {
            return GetScreenInfo(screenKind).MaxWorkactionButtonCount;
        }

        /// <inheritdoc />
        public int GetContentMargin(ScreenKind screenKind)
        {
            return GetScreenInfo(screenKind).ContentMargin;
        }

        /// <inheritdoc />
        public int GetBorderMargin(ScreenKind screenKind)
        {
            // The property name BordertMargin is used as it stands; the value comes from the
            // constructor's borderMargin argument.
            return GetScreenInfo(screenKind).BordertMargin;
        }

        /// <summary>
        /// Gets the screen information.
        /// </summary>
        /// <param name="screenKind">The screen kind.</param>
        /// <returns>
        /// The screen information.
        /// </returns>
        /// <exception cref="System.NotSupportedException"></exception>
        private static ScreenInfoService.ScreenInfo GetScreenInfo(ScreenKind screenKind)
        {
            // Each ScreenKind maps to a fixed XSR/XPR pair of shared static instances, so callers
            // get the same object on every call and nothing is allocated per lookup.
            switch (screenKind)
            {
                case ScreenKind.FullScreen:
                    // The terminal type is checked on each branch, so both tables must define an
                    // entry for every supported ScreenKind.
                    return TypeDataSettings.IsXsrTerminal ? ScreenInfoService.ScreenInfo.Xsr.FullScreen : ScreenInfoService.ScreenInfo.Xpr.FullScreen;

                case ScreenKind.LabXDialog:
                    return TypeDataSettings.IsXsrTerminal ? ScreenInfoService.ScreenInfo.Xsr.PopupContent : ScreenInfoService.ScreenInfo.Xpr.PopupContent;

                case ScreenKind.RightFlyInContent:
                    return TypeDataSettings.IsXsrTerminal ? ScreenInfoService.ScreenInfo.Xsr.RightFlyInContent : ScreenInfoService.ScreenInfo.Xpr.RightFlyInContent;

                case ScreenKind.TopFlyInContent:
                    return TypeDataSettings.IsXsrTerminal ? ScreenInfoService.ScreenInfo.Xsr.TopFlyInContent : ScreenInfoService.ScreenInfo.Xpr.TopFlyInContent;
                case ScreenKind.LabXWeighingView:
                    return TypeDataSettings.IsXsrTerminal ? ScreenInfoService.ScreenInfo.Xsr.LabXWeighingViewWorkActionArea : ScreenInfoService.ScreenInfo.Xpr.LabXWeighingViewWorkActionArea;

                default:
                    // Any ScreenKind without a case, including a newly added enum member, ends up
                    // here instead of falling back to a default layout. The message is built with
                    // the invariant culture, e.g. "ScreenKind.X is not supported.".
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "{0}.{1} is not supported.", typeof(ScreenKind).Name, screenKind));
            }
        }

        /// <summary>
        /// Encapsulates the screen size and tab navigation width of a given screen kind.
        /// </summary>
        private class ScreenInfo
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ScreenInfoService.ScreenInfo"/> class.
            /// </summary>
            private ScreenInfo(Size screenSize, int tabNavigationWidth, int tabNavigationContentWidth, Size primaryWorkactionSize, int maxWorkactionButtonCount, int contentMargin, int borderMargin)
            {
                // The values are set once here and only read afterwards (private setters), so the
                // static table entries stay fixed at runtime. Argument order matters because all
                // seven arguments are positional: screen size, tab navigation width, tab
                // navigation content width, primary work action size, max button count, content
                // margin, border margin. In every XPR entry the two tab widths add up to 790 (245
                // + 545 or 179 + 611), which is 10 less than the 800 full-screen width. In every
                // XSR entry they add up to 470 (207 + 263 or 154 + 316). Changing one width
                // without the other breaks that sum. The weighing view entries differ from full
                // screen mainly in width (339 on XPR, 211 on XSR) and in the lower button count (3
                // and 2). The XSR weighing view also uses a work action height of 62 instead of
                // 52.
                this.ScreenSize = screenSize;
                this.TabNavigationWidth = tabNavigationWidth;
                this.TabNavigationContentWidth = tabNavigationContentWidth;
                this.PrimaryWorkactionSize = primaryWorkactionSize;
                this.MaxWorkactionButtonCount = maxWorkactionButtonCount;
                this.ContentMargin = contentMargin;
                this.BordertMargin = borderMargin;
            }

            /// <summary>
            /// Gets the size of the screen.
            /// </summary>
            /// <value>
            /// The size of the screen.
            /// </value>
            public Size ScreenSize { get; private set; }

            /// <summary>
            /// Gets the width of the tab navigation buttons.
            /// </summary>
            /// <value>
            /// The width of the tab navigation.
            /// </value>
            public int TabNavigationWidth { get; private set; }

            /// <summary>
            /// Gets the width of the tab navigation content area.
            /// </summary>
            /// <value>
            /// The width of the tab navigation content.
            /// </value>
            public int TabNavigationContentWidth { get; private set; }

            /// <summary>
            /// Gets the size of the primary work action area.
            /// </summary>
            /// <value>
            /// The size of the primary work action area.
            /// </value>
            public Size PrimaryWorkactionSize { get; private set; }

            /// <summary>
            /// Gets the maximum number of work action buttons.
            /// </summary>
            /// <value>
            /// The maximum number of work action buttons.
            /// </value>
            public int MaxWorkactionButtonCount { get; private set; }

            /// <summary>
            /// Gets the content margin.
            /// </summary>
            /// <value>
            /// The content margin.
            /// </value>
            public int ContentMargin { get; private set; }

            /// <summary>
            /// Gets the bordert margin.
            /// </summary>
            /// <value>
            /// The bordert margin.
            /// </value>
            public int BordertMargin { get; private set; }

            /// <summary>
            /// Provides screen information for XPR
            /// </summary>
            public static class Xpr
            {
                /// <summary>
                /// Screen information XPR fullscreen
                /// </summary>
                public static readonly ScreenInfoService.ScreenInfo FullScreen = new ScreenInfoService.ScreenInfo
                                                        (new Size(800, 480),
                                                        245,
                                                        545,
                                                        new Size(169, 62),
                                                        5,
                                                        17,
                                                        10);

                /// <summary>
                /// Screen information XPR dialog content
                /// </summary>
                public static readonly ScreenInfoService.ScreenInfo PopupContent = new ScreenInfoService.ScreenInfo
                                                        (new Size(614, 231),
                                                        245,
                                                        545,
                                                        new Size(169, 62),
                                                        5,
                                                        17,
                                                        10);

                /// <summary>
                /// Screen information XPR fly in content right
                /// </summary>
                public static readonly ScreenInfoService.ScreenInfo RightFlyInContent = new ScreenInfoService.ScreenInfo
                                                         (new Size(763, 480),
                                                          179,
                                                          611,
                                                          new Size(169, 62),
                                                          5,
                                                          17,
                                                          10);

                /// <summary>
                /// Screen information XPR fly in content from top
                /// </summary>
                public static readonly ScreenInfoService.ScreenInfo TopFlyInContent = new ScreenInfoService.ScreenInfo
                                                         (new Size(800, 480),
                                                          245,
                                                          545,
                                                          new Size(169, 62),
                                                          5,
                                                          17,
                                                          10);

                /// <summary>
                /// Screen information XPR fly in content for WeighingView
                /// </summary>
                public static readonly ScreenInfoService.ScreenInfo LabXWeighingViewWorkActionArea = new ScreenInfoService.ScreenInfo
                                                         (new Size(339, 480),
                                                          179,
                                                          611,
                                                          new Size(169, 62),
                                                          3,
                                                          17,
                                                          10);
            }

            /// <summary>
            /// Provides screen information for XSR
            /// </summary>
            public static class Xsr
            {
                /// <summary>
                /// Screen information XSR fullscreen
                /// </summary>
                public static readonly ScreenInfoService.ScreenInfo FullScreen = new ScreenInfoService.ScreenInfo
                                                        (new Size(480, 272),
                                                        207,
                                                        263,
                                                        new Size(141, 52),
                                                        5,
                                                        9,
                                                        9);

                /// <summary>
                /// Screen information XSR dialog content
                /// </summary>
                public static readonly ScreenInfoService.ScreenInfo PopupContent = new ScreenInfoService.ScreenInfo
                                                        (new Size(462, 164),
                                                        207,
                                                        263,
                                                        new Size(141, 52),
                                                        5,
                                                        9,
                                                        9);

                /// <summary>
                /// Screen information XSR fly in content right
                /// </summary>
                public static readonly ScreenInfoService.ScreenInfo RightFlyInContent = new ScreenInfoService.ScreenInfo
                                                         (new Size(480, 272),
                                                          154,
                                                          316,
                                                          new Size(141, 52),
                                                          5,
                                                          9,
                                                          9);

                /// <summary>
                /// Screen information XSR fly in content from top
                /// </summary>
                public static readonly ScreenInfoService.ScreenInfo TopFlyInContent = new ScreenInfoService.ScreenInfo
                                                         (new Size(480, 272),
                                                          207,
                                                          263,
                                                          new Size(141, 52),
                                                          5,
                                                          9,
                                                          9);

                /// <summary>
                /// Screen information XSR fly in content for WeighingView
                /// </summary>
                public static readonly ScreenInfoService.ScreenInfo LabXWeighingViewWorkActionArea = new ScreenInfoService.ScreenInfo
                                                         (new Size(211, 272),
                                                          207,
                                                          263,
                                                          new Size(141, 62),
                                                          2,
                                                          9,
                                                          9);
            }
        }
    }
}
