/*
 * Exposes one named property through a pair of delegates, so callers can read and write it without
 * reflection. The setter passes the incoming value through the shared ConvertValue step before
 * casting. Either delegate may be null, and the matching access then throws an
 * InvalidOperationException.
 */
using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Mvvm
{
    using Framework.Base;

    internal class DelegatePropertyAdapter<TOwner, TValue> : PropertyAdapterBase
    {
        private readonly string _propertyName;
        private readonly MapPropertyFunc<TOwner, TValue> _getValueCallback;
        private readonly MapPropertyAction<TOwner, TValue> _setValueCallback;

        public DelegatePropertyAdapter(
            string propertyName,
            MapPropertyFunc<TOwner, TValue> getValueCallback,
            MapPropertyAction<TOwner, TValue> setValueCallback)
        {
            _propertyName = propertyName;
            _getValueCallback = getValueCallback;
            _setValueCallback = setValueCallback;
        }

        public override string PropertyName
        {
            get { return _propertyName; }
        }

        public override Type PropertyType
        {
            get { return typeof(TValue); }
        }

        /// <summary>
        /// A value that ConvertValue rejects is dropped after its warning is logged, so the write
        /// does nothing.
        /// </summary>
        public override void SetValue(object instance, object value)
        {
            if (_setValueCallback != null)
            {
                if (ConvertValue(value, out value))
                {
                    _setValueCallback((TOwner)instance, (TValue)value);
                }
            }
            else
            {
                ThrowNoSetAccess();
            }
        }

        public override object GetValue(object instance)
        {
            if (_getValueCallback != null)
            {
                return _getValueCallback((TOwner)instance);
            }
            else
            {
                // ThrowNoGetAccess always throws, so the return that follows is never reached.
                ThrowNoGetAccess();
                return null;
            }
        }
    }
}
