using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    /// <summary>
    /// A property bag type as registered with the native engine. The engine hands the GCHandle of
    /// this object back with every property callback.
    /// </summary>
    internal class PropertyBagType
    {
        private readonly Dictionary<string, IPropertyAdapter> _properties = new Dictionary<string, IPropertyAdapter>();

        public PropertyBagType(IPropertyBagTypeDescriptor descriptor)
        {
            Descriptor = descriptor;
            ManagedHandle = GCHandle.Alloc(this);
        }

        public IPropertyBagTypeDescriptor Descriptor { get; private set; }

        public GCHandle ManagedHandle { get; private set; }

        public IntPtr NativeType { get; set; }

        public void RegisterProperty(IPropertyAdapter propertyAdapter)
        {
            _properties[propertyAdapter.PropertyName] = propertyAdapter;
        }

        /// <summary>
        /// The declared type of a registered property, or null for an unknown name.
        /// </summary>
        public Type GetPropertyType(string propertyName)
        {
            IPropertyAdapter adapter;
            return _properties.TryGetValue(propertyName, out adapter) ? adapter.PropertyType : null;
        }
    }
}
