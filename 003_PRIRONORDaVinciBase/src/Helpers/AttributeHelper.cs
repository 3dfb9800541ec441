using System;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    public static class AttributeHelper
    {
        /// <summary>
        /// True when the type (or a base type) carries the attribute, e.g. [Flags] on an enum.
        /// </summary>
        public static bool IsDefined<TAttribute>(Type type) where TAttribute : Attribute
        {
            return Attribute.IsDefined(type, typeof(TAttribute));
        }
    }
}
