namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Enumeration helpers for this assembly.
    /// </summary>
    internal static class EnumHelper
    {
        /// <summary>
        /// Returns the constants of an enumeration type in declaration order.
        /// </summary>
        internal static Array GetValues(Type enumType)
        {
            object[] values = enumType.GetFields(BindingFlags.Public | BindingFlags.Static)
                .OrderBy(field => field.MetadataToken)
                .Select(field => field.GetValue(null))
                .ToArray();
            Array result = Array.CreateInstance(enumType, values.Length);
            Array.Copy(values, result, values.Length);
            return result;
        }
    }
}
