/*
 * Translates between MtSicsLanguage and the application's Language enum, and reads the display
 * name attached to each MtSicsLanguage field. The two switches map the same twelve languages in
 * both directions but treat unknown input differently: conversion to Language yields null, while
 * conversion back throws. A language added to either enum needs a case in both switches, or it
 * falls into those defaults.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
    using System;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;

    public static class MtSicsLanguageHelper
    {
        public static string GetDisplayName(this MtSicsLanguage language)
        {
            // First() throws if the helper returns no attribute, so each member passed here needs
            // an EnumDisplayNameAttribute.
            return EnumHelper.GetEnumFieldAttributes<MtSicsLanguage, EnumDisplayNameAttribute>(language).First().DisplayName;
        }

        /// <summary>
        /// Returns null for any MtSicsLanguage with no matching Language, so callers can reject it
        /// without catching an exception.
        /// </summary>
        public static Language? ConvertToLanguage(this MtSicsLanguage language)
        {
            switch (language)
            {
                case MtSicsLanguage.English:
                    return Language.English;
                case MtSicsLanguage.German:
                    return Language.German;
                case MtSicsLanguage.French:
                    return Language.French;
                case MtSicsLanguage.Spanish:
                    return Language.Spanish;
                case MtSicsLanguage.Italian:
                    return Language.Italian;
                case MtSicsLanguage.Russian:
                    return Language.Russian;
                case MtSicsLanguage.Polish:
                    return Language.Polish;
                case MtSicsLanguage.Czech:
                    return Language.Czech;
                case MtSicsLanguage.Hungarian:
                    return Language.Hungarian;
                case MtSicsLanguage.Japanese:
                    return Language.Japanese;
                case MtSicsLanguage.Portuguese:
                    return Language.Portuguese;
                case MtSicsLanguage.Chinese:
                    return Language.Chinese;

                default:
                    return null;
            }
        }

        public static MtSicsLanguage ConvertToMtSicsLanguage(this Language language)
        {
            switch (language)
            {
                case Language.English:
                    return MtSicsLanguage.English;
                case Language.German:
                    return MtSicsLanguage.German;
                case Language.French:
                    return MtSicsLanguage.French;
                case Language.Spanish:
                    return MtSicsLanguage.Spanish;
                case Language.Italian:
                    return MtSicsLanguage.Italian;
                case Language.Russian:
                    return MtSicsLanguage.Russian;
                case Language.Polish:
                    return MtSicsLanguage.Polish;
                case Language.Czech:
                    return MtSicsLanguage.Czech;
                case Language.Hungarian:
                    return MtSicsLanguage.Hungarian;
                case Language.Japanese:
                    return MtSicsLanguage.Japanese;
                case Language.Portuguese:
                    return MtSicsLanguage.Portuguese;
                case Language.Chinese:
                    return MtSicsLanguage.Chinese;

                default:
                    // Unlike the reverse conversion, an unmapped Language is an error here,
                    // because the return type has no null value.
                    throw new ArgumentOutOfRangeException("language");
            }
        }
    }
}
