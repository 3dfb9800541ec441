/*
 * Builds resource paths for PNG icons and visuals in the Blend assembly by joining a folder
 * prefix, a name and an extension. Icon paths for a given state come from GetIconPath(name,
 * state). GetIconPath(name) calls it with the Regular state, and GetLabXIconPath first makes sure
 * the name ends in the regular suffix. Icon states are told apart only by a trailing suffix, so a
 * state variant is produced only for a name that ends in the regular suffix.
 */
using System;
using System.Text;
using System.Globalization;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Provides paths for the available instances of icons.
    /// </summary>
    public static class PathProvider
    {
        // icons that have different types
        private const string IconPathPrefix = "/PRIRONOR.DaVinci.Gui.Blend;component/Icons/";
        private const string IconFileExtension = ".png";
        /// <summary>
        /// The regular suffix marks an icon that has state variants. The pressed and disabled
        /// suffixes replace it, and they have the same length.
        /// </summary>
        private const string RegularIconSuffix = "_re";
        private const string DisabledIconSuffix = "_di";
        private const string PressedIconSuffix = "_pr";

        private const string VisualPathPrefix = "/PRIRONOR.DaVinci.Gui.Blend;component/Visuals/";
        private const string VisualFileExtension = ".png";

        public static string GetVisualPath(string visualName)
        {
            return VisualPathPrefix + visualName + VisualFileExtension;
        }

        public static string GetIconPath(string iconName)
        {
            return GetIconPath(iconName, IconState.Regular);
        }

        public static string GetLabXIconPath(string labXIconName)
        {
            if (string.IsNullOrEmpty(labXIconName))
            {
                // Null or empty input is returned unchanged, whereas GetIconPath returns
                // string.Empty.
                return labXIconName;
            }
            // This check is ordinal and case-sensitive, unlike the case-insensitive one in
            // GetIconPath. So "Save_RE" is not matched here and becomes "Save_RE_re".
            if (labXIconName.EndsWith(RegularIconSuffix, StringComparison.Ordinal))
            {
                return GetIconPath(labXIconName);
            }
            return GetIconPath(labXIconName + RegularIconSuffix);
        }

        // all icons with states have the name format Icon_Name_{RegularIconSuffix|DisabledIconSuffix|PressedIconSuffix}.IconFileExtension
        // if it doesn't have any states it will always return the original icon path Icons/Icon_Name.IconFileExtension
        public static string GetIconPath(string iconName, IconState state)
        {
            if (string.IsNullOrEmpty(iconName))
            {
                return string.Empty;
            }

            var iconStr = new StringBuilder(iconName.Length);
            iconStr.Append(iconName);

            // A name without the suffix, or any name requested in the Regular state, keeps its
            // original text. For example, "Save_re" with Pressed becomes
            // "/PRIRONOR.DaVinci.Gui.Blend;component/Icons/Save_pr.png".
            if (iconName.EndsWith(RegularIconSuffix, StringComparison.OrdinalIgnoreCase))
            {
                switch (state)
                {
                    case IconState.Pressed:
                        // The removal index uses iconName.Length, which is correct because iconStr
                        // still holds exactly iconName at this point.
                        iconStr.Remove(iconName.Length - RegularIconSuffix.Length, RegularIconSuffix.Length)
                               .Append(PressedIconSuffix);
                        break;
                    case IconState.Disabled:
                        iconStr.Remove(iconName.Length - RegularIconSuffix.Length, RegularIconSuffix.Length)
                               .Append(DisabledIconSuffix);
                        break;
                }
            }

            var path = new StringBuilder(IconPathPrefix.Length + iconStr.Length + IconFileExtension.Length);
            // All arguments are strings, so the invariant culture has no effect on the output,
            // which is a plain concatenation of the three parts.
            path.AppendFormat(CultureInfo.InvariantCulture, "{0}{1}{2}", IconPathPrefix, iconStr, IconFileExtension);
            return path.ToString();
        }
    }
}
