/*
 * Sorts ButtonStyle values into four groups (dummy, standard, primary, navigation) through
 * extension predicates, each comparing the value against its own fixed list of members.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public static class ButtonStyleExtensions
    {
        /// <summary>
        /// A value matched by none of the listed members, such as an undefined integer cast to
        /// ButtonStyle, makes this and each other predicate return false.
        /// </summary>
        public static bool IsDummy(this ButtonStyle style)
        {
            return style == ButtonStyle.DummyXprOnly
                || style == ButtonStyle.DummyXsrOnly
                || style == ButtonStyle.DummyAlways;
        }

        public static bool IsStandard(this ButtonStyle style)
        {
            return style == ButtonStyle.StandardAutoInMore
                || style == ButtonStyle.StandardXsrOnlyInMore
                || style == ButtonStyle.StandardAlwaysInMore;
        }

        /// <summary>
        /// Both the plain and the destructive primary styles count as primary.
        /// </summary>
        public static bool IsPrimary(this ButtonStyle style)
        {
            return style == ButtonStyle.Primary
                || style == ButtonStyle.PrimaryDestructive;
        }

        public static bool IsNavigation(this ButtonStyle style)
        {
            return style == ButtonStyle.NavigationAutoSize
                || style == ButtonStyle.NavigationFixSize
                || style == ButtonStyle.NavigationFixSizeXprOnly;
        }
    }
}
