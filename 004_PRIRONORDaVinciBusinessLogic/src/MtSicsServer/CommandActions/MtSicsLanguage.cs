/*
 * Lists the MT-SICS languages, each tagged with the text shown for it; the values run 0 to 8, skip
 * 9, and continue from 10.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// The suppression records that each value is one language, not a bit flag to combine.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "Enum is not a bitset")]
    public enum MtSicsLanguage
    {
        [EnumDisplayName("English")]
        English,

        [EnumDisplayName("Deutsch")]
        German,

        [EnumDisplayName("Français")]
        French,

        [EnumDisplayName("Español")]
        Spanish,

        [EnumDisplayName("Italiano")]
        Italian,

        [EnumDisplayName("Russian")]
        Russian,

        /// <summary>
        /// The display text comes from the attribute, so this member shows a name unlike its
        /// identifier.
        /// </summary>
        [EnumDisplayName("Katakana")]
        JapaneseSimplified,

        [EnumDisplayName("English US")]
        EnglishUnitedStates,

        [EnumDisplayName("Polski")]
        Polish,

        /// <summary>
        /// The explicit 10 leaves 9 unassigned, and the members after it follow on as 11 through
        /// 21. Changing this value renumbers all of them.
        /// </summary>
        [EnumDisplayName("Cestina")]
        Czech = 10,

        [EnumDisplayName("Magyar")]
        Hungarian,

        [EnumDisplayName("Slovenčina")]
        Slovak,

        [EnumDisplayName("Slovenski")]
        Slovene,

        [EnumDisplayName("Nederlands")]
        Dutch,

        [EnumDisplayName("Português")]
        Portuguese,

        [EnumDisplayName("Chinese")]
        Chinese,

        [EnumDisplayName("Japanese")]
        Japanese,

        [EnumDisplayName("한국어")]
        Korean,

        [EnumDisplayName("Português (Brasil)")]
        PortugueseBrazil,

        [EnumDisplayName("Dansk")]
        Danish,

        [EnumDisplayName("Türkçe")]
        Turkish
    }
}
