using System;
using System.Linq;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    /// <summary>
    /// The values of an enum type, in the order of their numeric values.
    /// </summary>
    public static class EnumHelper
    {
        public static Array GetValues(Type enumType)
        {
            return Enum.GetValues(enumType);
        }

        public static T[] GetValues<T>()
        {
            return GetValues(typeof(T)).Cast<T>().ToArray();
        }
    }
}
