using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Mvvm
{
    /// <summary>
    /// Every <see cref="IPropertyAdapter"/> provides access to read and write the value of a specified
    /// XAML property.
    /// </summary>
    public interface IPropertyAdapter
    {
        /// <summary>
        /// Retrieves the name of the property.
        /// </summary>
        string PropertyName { get; }

        /// <summary>
        /// Retrieves the type of the property value.
        /// </summary>
        Type PropertyType { get; }

        /// <summary>
        /// Sets the current value of the adapter.
        /// </summary>
        /// <param name="instance">The instance of which the property value should be set.</param>
        /// <param name="value">The new property value.</param>
        void SetValue (object instance, object value);

        /// <summary>
        /// Retrieves the underlying value for the current <see cref="IPropertyAdapter"/> instance.
        /// </summary>
        /// <param name="instance">The instance from which the property value should be retrieved.</param>
        /// <returns>The property value.</returns>
        object GetValue (object instance);
    }
}
