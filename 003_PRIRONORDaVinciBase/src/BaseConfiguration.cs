using System;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using log4net;

namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Provides basic access to configuration parameters.
    /// </summary>
    public abstract class BaseConfiguration : IConfiguration
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(BaseConfiguration));
        
        #region IConfiguration Members

        /// <summary>
        /// Reads the configuration file in the <see cref="BaseConfiguration"/>.
        /// </summary>
        public abstract void ReadConfiguration();

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The property value, or defaultValue as a string if the
        /// property is unknown.</returns>
        public abstract string GetProperty(string propertyName, string defaultValue);

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <typeparam name="T">Type of the property, or {T}.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value to return when the property is unknown.</param>
        /// <returns>
        /// The property value, or defaultValue as a <c>T</c> when the property value is empty
        /// or if the property is unknown.
        /// </returns>
        public virtual T GetProperty<T>(String propertyName, T defaultValue) where T : struct,  IConvertible
        {
            // A null from the nullable overload (empty value) falls back to defaultValue, so this
            // overload never returns "empty".
            return GetProperty(propertyName, (T?)defaultValue) ?? defaultValue;
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <typeparam name="T">Type of the property, or {T}.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value to return when the property is unknown.</param>
        /// <returns>
        /// The property value as a <c>T</c>, or <c>null</c> when the property value is empty,
        /// or defaultValue when the property value is unknown or cannot be converted.
        /// </returns>
        public virtual T? GetProperty<T>(String propertyName, T? defaultValue) where T : struct, IConvertible
        {
            // Passing null as the default lets an unknown property be told apart from one stored
            // as an empty string.
            String sValue = GetProperty(propertyName, null);

            if (sValue == null)
            {
                return defaultValue;
            }

            // Only the empty string reaches here, since null was handled above; empty means
            // "explicitly no value" and yields null rather than the default.
            if (String.IsNullOrEmpty(sValue))
            {
                return null;
            }

            try
            {
                // Invariant culture keeps stored values portable, e.g. "1.5" parses the same on
                // every machine locale.
                return (T)Convert.ChangeType(
                    sValue, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException) { }
            catch (FormatException) { }
            catch (OverflowException) { }

            // Only the three conversion failures are caught and logged; any other exception from
            // the conversion propagates to the caller.
            Logger.ErrorFormat("Unexpected value of setting {0}='{1}', returning default {2}.",
                propertyName, sValue, defaultValue);

            return defaultValue;
        }

        /// <summary>
        /// Gets the enumeration property.
        /// </summary>
        /// <typeparam name="T">Type of the enum-property, or {T}.</typeparam>
        /// <param name="propertyName">Name of the enum-property.</param>
        /// <param name="defaultValue">The default value to return when the property is unknown.</param>
        /// <returns>
        /// The property value of the enum-property, or defaultValue as a <c>T?</c> when the property
        /// value is empty or if the property is unknown.
        /// </returns>
        public virtual T GetEnumProperty<T>(String propertyName, T defaultValue) where T : struct, IConvertible
        {
            return GetEnumProperty(propertyName, (T?)defaultValue) ?? defaultValue;
        }

        /// <summary>
        /// Gets the enumeration property.
        /// </summary>
        /// <typeparam name="T">Type of the enum-property, or {T}.</typeparam>
        /// <param name="propertyName">Name of the enum-property.</param>
        /// <param name="defaultValue">The default value to return when the property is unknown.</param>
        /// <returns>
        /// The property value of the enum-property, or defaultValue as a <c>T?</c> when the property
        /// value is empty, if the property is unknown or if the value cannot be converted.
        /// </returns>
        public virtual T? GetEnumProperty<T>(String propertyName, T? defaultValue) where T : struct, IConvertible
        {
            // Enums are read through their underlying integer; only UInt16-based enums get their
            // own path, every other underlying type is read as Int64 and then converted to the
            // underlying type.
            Type fromattype = Enum.GetUnderlyingType(typeof(T));

            object enumValue = fromattype == typeof(UInt16)
                ? (object)GetProperty<UInt16>(propertyName, defaultValue.HasValue
                    ? Convert.ToUInt16(defaultValue.Value, CultureInfo.InvariantCulture) : (UInt16?)null)
                : GetProperty<Int64>(propertyName, defaultValue.HasValue
                    ? Convert.ToInt64(defaultValue.Value, CultureInfo.InvariantCulture) : (Int64?)null);

            // Null here means the stored value was empty; an unknown property already produced the
            // converted default instead.
            if (enumValue == null)
            {
                return null;
            }

            try
            {
                enumValue = Convert.ChangeType(enumValue, fromattype, CultureInfo.InvariantCulture);
            }
            catch (OverflowException)
            {
                Logger.ErrorFormat("Unexpected value of setting {0}='{1}', returning default {2}.",
                    propertyName, enumValue, defaultValue);

                return defaultValue;
            }

            // Flags enums can hold combinations that IsDefined rejects, e.g. 3 for flags 1 and 2,
            // so they get a second check.
            if (!Enum.IsDefined(typeof(T), enumValue))
            {
                bool isFlags = typeof(T).GetCustomAttributes(typeof(FlagsAttribute), true).Any();
                if (isFlags)
                {
                    // OR of every declared member gives the mask of all allowed bits; a value is
                    // accepted when it sets no bit outside it, e.g. mask 7 accepts 5 but rejects
                    // 8.
                    long combinedFlags = EnumHelper.GetValues(typeof(T)).Cast<object>()
                        .Select(v => Convert.ToInt64(v, CultureInfo.InvariantCulture)).Aggregate((i1, i2) => i1 | i2);
                    // Values are compared as Int64 so every underlying type is handled alike.
                    if ((combinedFlags | Convert.ToInt64(enumValue, CultureInfo.InvariantCulture)) == combinedFlags)
                    {
                        return (T)Enum.ToObject(typeof(T), enumValue);
                    }
                }
                Logger.ErrorFormat("Unexpected value of setting {0}='{1}', returning default {2}.",
                    propertyName, enumValue, defaultValue);

                return defaultValue;
            }

            return (T)Enum.ToObject(typeof(T), enumValue);
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        public abstract void SetProperty(string propertyName, string value);

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <typeparam name="T">Type of the property, or {T}.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        public void SetProperty<T>(String propertyName, T value) where T : struct, IConvertible
        {
            SetProperty(propertyName, (T?)value);
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <typeparam name="T">Type of the property, or {T}.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        public void SetProperty<T>(String propertyName, T? value) where T : struct, IConvertible
        {
            // A null value is stored as an empty string, which the nullable getter reads back as
            // null.
            SetProperty(propertyName, value.HasValue
                ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty);
        }

        /// <summary>
        /// Sets the enum property.
        /// </summary>
        /// <typeparam name="T">Type of the enum-property, or {T}.</typeparam>
        /// <param name="propertyName">Name of the enum-property.</param>
        /// <param name="value">The value.</param>
        public void SetEnumProperty<T>(String propertyName, T value) where T : struct, IConvertible
        {
            SetEnumProperty(propertyName, (T?)value);
        }

        /// <summary>
        /// Sets the enum property.
        /// </summary>
        /// <typeparam name="T">Type of the enum-property, or {T}.</typeparam>
        /// <param name="propertyName">Name of the enum-property.</param>
        /// <param name="value">The value.</param>
        public void SetEnumProperty<T>(String propertyName, T? value) where T : struct, IConvertible
        {
            // Enums are stored as their integer value, not their name, to match how
            // GetEnumProperty reads them.
            SetProperty(propertyName, value.HasValue
                ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : (int?)null);
        }
        #endregion
    }
}
