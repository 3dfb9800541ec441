/*
 * Shared base for property adapters. Subclasses supply the name, the type and the raw get and set.
 * ConvertValue coerces incoming values to the property type, and the two throw helpers give the
 * same kind of error for a missing accessor.
 */
using System;
using System.Globalization;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Mvvm
{
    using log4net;

    internal abstract class PropertyAdapterBase : IPropertyAdapter
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PropertyAdapterBase));
        private static readonly CultureInfo InvariantCulture = CultureInfo.InvariantCulture;

        public abstract string PropertyName { get; }
        public abstract Type PropertyType { get; }

        public abstract void SetValue(object instance, object value);
        public abstract object GetValue(object instance);

        /// <summary>
        /// Tries these cases in order: null, a value already of or assignable to the property type,
        /// string to Uri, and IConvertible conversion with the invariant culture. If none applies,
        /// it returns false with the original value. For example, an int 5 written to a double
        /// property becomes 5.0, while the string "abc" for an int property hits FormatException,
        /// is logged and yields false.
        /// </summary>
        protected bool ConvertValue(object value, out object converted)
        {
            // Null passes through unchanged and counts as success.
            if (ReferenceEquals(value, null))
            {
                converted = null;
                return true;
            }

            var valueType = value.GetType();
            var propertyType = PropertyType;
            if (valueType == propertyType || propertyType.IsInstanceOfType(value))
            {
                converted = value;
                return true;
            }

            if (propertyType == typeof(Uri) && valueType == typeof(string))
            {
                converted = new Uri(value as string);
                return true;
            }

            // Only these three exception types are caught and fall through to the warning below;
            // any other exception from ChangeType reaches the caller.
            if (value is IConvertible)
            {
                try
                {
                    converted = System.Convert.ChangeType(value, propertyType, InvariantCulture);
                    return true;
                }
                catch (InvalidCastException e)
                {
                    Logger.Error("IConvertible conversion failed.", e);
                }
                catch (OverflowException e)
                {
                    Logger.Error(string.Format(InvariantCulture, "Cannot change value '{0}' to {1}", value, propertyType), e);
                }
                catch (FormatException e)
                {
                    Logger.Error(string.Format(InvariantCulture, "Cannot change value '{0}' to {1}", value, propertyType), e);
                }
            }
            Logger.Warn(string.Format(InvariantCulture, "The returned value of type {0} cannot be converted to the property type {1}.", valueType, propertyType));
            converted = value;
            return false;
        }

        protected void ThrowNoGetAccess()
        {
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Cannot read property value because the property '{0}' has no getter.", this.PropertyName));
        }

        protected void ThrowNoSetAccess()
        {
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Cannot write property value because the property '{0}' has no setter.", this.PropertyName));
        }
    }
}
