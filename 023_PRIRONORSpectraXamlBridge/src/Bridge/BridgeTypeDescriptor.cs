using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Common part of the bridge's type descriptors: the described type, its property adapters by
    /// name, and the chain to the descriptor of the base type.
    /// </summary>
    internal abstract class BridgeTypeDescriptor : ITypeDescriptor
    {
        private readonly Dictionary<string, IPropertyAdapter> _propertyAdapters = new Dictionary<string, IPropertyAdapter>();
        private string[] _mappedProperties = new string[0];

        protected BridgeTypeDescriptor(Type describedType)
        {
            DescribedType = describedType;
        }

        public Type DescribedType { get; private set; }

        /// <summary>
        /// The names of this type's and its base types' properties, as of the last Update.
        /// </summary>
        public IEnumerable<string> MappedProperties
        {
            get { return _mappedProperties; }
        }

        /// <summary>
        /// The adapters registered on this descriptor itself.
        /// </summary>
        internal IEnumerable<IPropertyAdapter> PropertyAdapters
        {
            get { return _propertyAdapters.Values; }
        }

        internal abstract BridgeTypeDescriptor BaseDescriptor { get; set; }

        public abstract object GetPropertyValue(object instance, string propertyName);

        public abstract void SetPropertyValue(object instance, string propertyName, object value);

        /// <summary>
        /// Creates the managed proxy for a native object; only view objects have one.
        /// </summary>
        public virtual object CreateProxy(IBridgeHandle handle)
        {
            throw new NotSupportedException();
        }

        public virtual void Update()
        {
            var names = _propertyAdapters.Keys.AsEnumerable();
            if (BaseDescriptor != null)
            {
                BaseDescriptor.Update();
                names = names.Concat(BaseDescriptor.MappedProperties);
            }
            _mappedProperties = names.Distinct().ToArray();
        }

        /// <summary>
        /// A later adapter with the same name replaces the earlier one.
        /// </summary>
        internal void RegisterPropertyAdapter(IPropertyAdapter propertyAdapter)
        {
            _propertyAdapters[propertyAdapter.PropertyName] = propertyAdapter;
        }

        /// <summary>
        /// Looks the property up on this type first, then along the base chain; null if none has it.
        /// </summary>
        internal IPropertyAdapter GetProperty(string propertyName)
        {
            IPropertyAdapter adapter;
            if (_propertyAdapters.TryGetValue(propertyName, out adapter))
            {
                return adapter;
            }
            return BaseDescriptor != null ? BaseDescriptor.GetProperty(propertyName) : null;
        }
    }
}
