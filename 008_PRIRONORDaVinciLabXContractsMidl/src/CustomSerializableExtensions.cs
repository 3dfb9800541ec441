/*
 * Builds a readable text dump of an ICustomSerializable instance for debug logs by walking its
 * object graph recursively with reflection. Strings, primitives, enums and values of nullable type
 * are printed as single values. Arrays are printed as their element type name and length followed
 * by their elements. Any other object is printed as its runtime type name followed by each public
 * instance property as Name=value. Array elements and property values go through the same
 * recursion, so nested objects appear inline within their parent's parentheses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public static class CustomSerializableExtensions
    {
        /// <summary>
        /// Gets a string, which can be used for debugging. This is useful when dumping debug logs.
        /// </summary>
        /// <param name="instance">This custom serializable's instance</param>
        /// <returns>A string, which can be used for logging</returns>
        /// <remarks>
        /// This implementation supports legal values of <see cref="CustomSerializer"/> only.
        /// Only public properties are included.
        /// </remarks>
        public static string ToDebugString(this ICustomSerializable instance)
        {
            // A null instance yields "<null>" instead of throwing, so the method can be called on
            // any reference in log statements.
            if (instance == null)
            {
                return "<null>";
            }

            // The runtime type is used, so properties of a derived class are shown even when the
            // caller holds a base or interface reference.
            return GetDebugString(instance.GetType(), instance);
        }

        private static string GetDebugString(Type type, object instance)
        {
            ParameterHelper.ThrowIfNull(type, "type");
            
            // Null is handled before any type check, because the passed type is the declared type
            // and may be a class whose properties cannot be read without an instance.
            if (object.ReferenceEquals(instance, null))
            {
                return GetDebugValueString(instance);
            }

            // The scalar check uses the passed type, which for properties and elements is the
            // declared one. A boxed int? holding 5 arrives as a boxed int, so it prints as "5".
            if (type == typeof(string)
                || ReflectionHelper.IsPrimitive(type)
                || ReflectionHelper.IsEnum(type)
                || Nullable.GetUnderlyingType(type) != null)
            {
                return GetDebugValueString(instance);
            }
            
            var sb = new StringBuilder();

            if (type.IsArray)
            {
                var array = (Array)instance;
                var elementType = array.GetType().GetElementType();
                // The doubled brace writes a literal "{". For example, new[] {1, 2, 3} renders as
                // "Int32[3] {1, 2, 3}".
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0}[{1}] {{", elementType.Name, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append(GetDebugString(elementType, array.GetValue(i)));
                }

                sb.Append("}");

                return sb.ToString();
            }

            sb.AppendFormat(CultureInfo.InvariantCulture, "{0}(", instance.GetType().Name);
            // The length just after "(" marks the position before any property is written, so a
            // separator is added only before the second and later properties. For example, X=1 and
            // Y=2 give "Point(X=1, Y=2)", and an object with no properties gives "Point()".
            int originalLength = sb.Length;

            // Render the public properties.

            List<PropertyInfo> properties = new List<PropertyInfo>();
            // Inherited public instance properties are included. They appear in the order
            // GetProperties returns them, which .NET does not guarantee.
            properties.AddRange(instance.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty));
            foreach (PropertyInfo property in properties)
            {
                if (sb.Length > originalLength)
                {
                    sb.Append(", ");
                }

                var propertyValue = property.GetValue(instance, null);
                // Each property value is rendered with the property's declared type, which decides
                // whether it is printed as a scalar or expanded further.
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0}={1}", property.Name, GetDebugString(property.PropertyType, propertyValue));
            }
            
            sb.Append(")");

            return sb.ToString();
        }

        private static string GetDebugValueString(object value)
        {
            if (object.ReferenceEquals(null, value))
            {
                return "<null>";
            }

            if (value is string)
            {
                // Strings are wrapped in single quotes, so an empty string shows as '' and stays
                // distinct from the "<null>" marker.
                return string.Format(CultureInfo.InvariantCulture, "'{0}'", value);
            }

            return value.ToString();
        }

        /// <summary>
        /// This static class provides alternatives of reflection methods that are not available in portable class libraries.
        /// </summary>
        private static class ReflectionHelper
        {
            public static bool IsEnum(Type type)
            {
                return type.IsEnum;
            }

            public static bool IsPrimitive(Type type)
            {
                return type.IsPrimitive;
            }
        }
    }
}
