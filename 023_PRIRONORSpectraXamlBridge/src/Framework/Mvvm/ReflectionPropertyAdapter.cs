/*
 * Adapts a reflected PropertyInfo to the adapter contract, reading and writing the property
 * directly after converting written values through ConvertValue.
 */
using System;
using System.Reflection;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Mvvm
{
    internal class ReflectionPropertyAdapter : PropertyAdapterBase
    {
        private readonly PropertyInfo _propertyInfo;

        internal ReflectionPropertyAdapter(PropertyInfo propertyInfo)
        {
            _propertyInfo = propertyInfo;
        }

        public override string PropertyName
        {
            get { return _propertyInfo.Name; }
        }

        public override Type PropertyType
        {
            get { return _propertyInfo.PropertyType; }
        }

        public override void SetValue(object instance, object value)
        {
            // ThrowNoSetAccess throws, so a read-only property never reaches the conversion or the
            // write.
            if (!_propertyInfo.CanWrite)
            {
                ThrowNoSetAccess();
            }
            object newValue;
            if (ConvertValue(value, out newValue))
            {
                // A failed conversion skips the write; the null index argument targets a
                // non-indexed property.
                _propertyInfo.SetValue(instance, newValue, null);
            }
        }

        public override object GetValue(object instance)
        {
            if (!_propertyInfo.CanRead)
            {
                ThrowNoGetAccess();
            }
            return _propertyInfo.GetValue(instance, null);
        }
    }
}
