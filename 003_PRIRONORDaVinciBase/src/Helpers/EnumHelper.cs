using System;
using System.Collections.Generic;
using System.Globalization;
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
        /// <summary>
        /// True when all bits of the flag are set in the value.
        /// </summary>
        public static bool HasFlag<T>(T value, T flag) where T : struct
        {
            return ((Enum)(object)value).HasFlag((Enum)(object)flag);
        }

        /// <summary>
        /// The attributes of the given type on the enum member of the value; none for a value that
        /// is no declared member.
        /// </summary>
        public static IEnumerable<TAttribute> GetEnumFieldAttributes<TEnum, TAttribute>(this TEnum value)
            where TEnum : struct
            where TAttribute : Attribute
        {
            var field = typeof(TEnum).GetField(value.ToString());
            return field == null
                ? Enumerable.Empty<TAttribute>()
                : field.GetCustomAttributes(typeof(TAttribute), false).Cast<TAttribute>();
        }

        /// <summary>
        /// Parses the number text of a declared enum member ("1" for the member with value 1);
        /// false for text that is no integer or no declared value.
        /// </summary>
        public static bool TryParseStringNumber<T>(string text, out T value) where T : struct
        {
            int number;
            value = default(T);
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                || !Enum.IsDefined(typeof(T), Enum.ToObject(typeof(T), number)))
            {
                return false;
            }

            value = (T)Enum.ToObject(typeof(T), number);
            return true;
        }
    }
}
