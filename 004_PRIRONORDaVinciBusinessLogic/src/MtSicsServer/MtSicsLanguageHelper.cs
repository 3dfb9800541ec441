namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
    using System;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;

    public static class MtSicsLanguageHelper
    {
        /// <summary>
        /// First throws if the value's field carries no EnumDisplayNameAttribute, so every
        /// MtSicsLanguage member needs one.
        /// </summary>
        public static string GetDisplayName(MtSicsLanguage language)
        {
            return EnumHelper.GetEnumFieldAttributes<MtSicsLanguage, EnumDisplayNameAttribute>(language).First().DisplayName;
        }

        /// <summary>
        /// Returns null for any MtSicsLanguage without a mapped Language, so callers must handle an
        /// unsupported language.
        /// </summary>
        public static Language? ConvertToLanguage(MtSicsLanguage language)
        {
            switch (language)
            {
                case MtSicsLanguage.English:
                    return Language.En;
                case MtSicsLanguage.German:
                    return Language.De;
                case MtSicsLanguage.French:
                    return Language.Fr;
                case MtSicsLanguage.Spanish:
                    return Language.Es;
                case MtSicsLanguage.Italian:
                    return Language.It;
                case MtSicsLanguage.Russian:
                    return Language.Ru;
                case MtSicsLanguage.Polish:
                    return Language.Pl;
                case MtSicsLanguage.Czech:
                    return Language.Cs;
                case MtSicsLanguage.Hungarian:
                    return Language.Hu;
                case MtSicsLanguage.Japanese:
                    return Language.Ja;
                case MtSicsLanguage.Portuguese:
                    return Language.Pt;
                case MtSicsLanguage.Chinese:
                    return Language.Zh;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Reverse of ConvertToLanguage for the same twelve pairs; an unmapped Language throws
        /// ArgumentOutOfRangeException instead of returning null.
        /// </summary>
        public static MtSicsLanguage ConvertToMtSicsLanguage(Language language)
        {
            switch (language)
            {
                case Language.En:
                    return MtSicsLanguage.English;
                case Language.De:
                    return MtSicsLanguage.German;
                case Language.Fr:
                    return MtSicsLanguage.French;
                case Language.Es:
                    return MtSicsLanguage.Spanish;
                case Language.It:
                    return MtSicsLanguage.Italian;
                case Language.Ru:
                    return MtSicsLanguage.Russian;
                case Language.Pl:
                    return MtSicsLanguage.Polish;
                case Language.Cs:
                    return MtSicsLanguage.Czech;
                case Language.Hu:
                    return MtSicsLanguage.Hungarian;
                case Language.Ja:
                    return MtSicsLanguage.Japanese;
                case Language.Pt:
                    return MtSicsLanguage.Portuguese;
                case Language.Zh:
                    return MtSicsLanguage.Chinese;

                default:
                    throw new ArgumentOutOfRangeException("language");
            }
        }
    }
}
