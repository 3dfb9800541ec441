/*
 * Attaches a display name to a single enum field; MtSicsLanguageHelper reads it back to name
 * MtSicsLanguage values.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
    using System;

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDisplayNameAttribute : Attribute
    {
        public string DisplayName { get; private set; }

        public EnumDisplayNameAttribute(string displayName)
        {
            DisplayName = displayName;
        }
    }
}
