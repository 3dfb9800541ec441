/*
 * Describes a property-bag type for data binding by holding one adapter per bindable property and
 * resolving binding paths against them. Get returns the descriptor already registered with
 * BridgeRoot, or builds one. The build walks up the base types that derive from
 * NotifyPropertyChangedBase and adds a reflection adapter for each public instance property, and
 * MapProperty adds delegate-backed adapters. Update pushes the adapters to the data-binding
 * bridge. Property reads and writes look adapters up by name and log instead of throwing when a
 * name is unknown.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Mvvm
{
    using log4net;
    using Framework.Base;
    using Bridge;

    internal class PropertyBagTypeDescriptor<TPropertyBag> : BridgeTypeDescriptor, IPropertyBagTypeDescriptor, ITypeDescriptor<TPropertyBag>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PropertyBagTypeDescriptor<TPropertyBag>));
        private static readonly CultureInfo ConversionCulture = CultureInfo.InvariantCulture;

        private BridgeTypeDescriptor _baseDescriptor;

        internal PropertyBagTypeDescriptor()
            : base(typeof(TPropertyBag))
        {
        }

        /// <summary>
        /// Links this descriptor to the one for the direct base type when that type is a
        /// NotifyPropertyChangedBase. The base type is only known at run time, so the static
        /// non-public Get of the closed generic descriptor is found and invoked through reflection.
        /// The result is null if it is not a BridgeTypeDescriptor.
        /// </summary>
        public void Initialize()
        {
            var baseType = typeof(TPropertyBag).BaseType;
            if (typeof(NotifyPropertyChangedBase).IsAssignableFrom(baseType))
            {
                var baseDescribedType = typeof(PropertyBagTypeDescriptor<>).MakeGenericType(baseType);
                var getMethod = baseDescribedType.GetMethod("Get", BindingFlags.Static | BindingFlags.NonPublic);
                _baseDescriptor = getMethod.Invoke(null, null) as BridgeTypeDescriptor;
            }
        }

        public override void Update()
        {
            base.Update();
            // With no data-binding bridge present, the adapters stay local and nothing is
            // registered.
            var bridge = BridgeRoot.DataBindingBridge;
            if (bridge != null)
            {
                foreach (var property in PropertyAdapters)
                {
                    bridge.RegisterBagProperty(this, property);
                }
            }
        }

        internal override BridgeTypeDescriptor BaseDescriptor
        {
            get { return _baseDescriptor; }
            set { _baseDescriptor = value; }
        }

        public void MapProperty<TValue>(string propertyName, MapPropertyFunc<TPropertyBag, TValue> getValueCallback, MapPropertyAction<TPropertyBag, TValue> setValueCallback)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("The property name must be specified.");
            }
            // A null callback disables only that direction; the missing getter or setter surfaces
            // later as an InvalidOperationException from the adapter.
            if (getValueCallback == null && setValueCallback == null)
            {
                throw new ArgumentException("Either the get value or set value callback must be specified.");
            }

            RegisterPropertyAdapter(new DelegatePropertyAdapter<TPropertyBag, TValue>(propertyName, getValueCallback, setValueCallback));
        }

        public void MapProperty<TValue>(string propertyName, MapPropertyFunc<TPropertyBag, TValue> getValueCallback)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("The property name must be specified.");
            }
            if (getValueCallback == null)
            {
                throw new ArgumentException("The get value callback must be specified.");
            }

            // The setter is fixed to null, so a binding that writes this property throws
            // InvalidOperationException.
            RegisterPropertyAdapter(new DelegatePropertyAdapter<TPropertyBag, TValue>(propertyName, getValueCallback, null));
        }

        public override object GetPropertyValue(object instance, string propertyName)
        {
            object value = null;
            // The do-while(false) is a block that break can leave early, so every path reaches the
            // single return, with value still null unless an adapter was read.
            do
            {
                // quick check for redirecting property paths starting with _ (not supported)
                if (propertyName.Length > 0 && propertyName[0] == '_' && (propertyName.Length == 1 || propertyName[1] != '_'))
                {
                    // A path whose first character is a single underscore stops here: "_" and
                    // "_Name" are rejected, while "__Name" goes on to the normal lookup.
                    Logger.DebugFormat(ConversionCulture, "Unsupported redirecting binding path 'Path={0}, DataItem={1}'", propertyName, this);
                    break;
                }

                var property = GetProperty(propertyName);
                if (property != null)
                {
                    value = property.GetValue(instance);
                    // A null bool? result is reported as the integer 2 instead of null.
                    if (property.PropertyType == typeof(bool?) && value == null)
                    {
                        value = 2;
                    }
                }
                else
                {
                    Logger.DebugFormat(ConversionCulture, "Cannot find property for binding with reference 'Path={0}, DataItem={1}'", propertyName, DescribedType);
                }
            }
            while (false);
            return value;
        }

        public override void SetPropertyValue(object instance, string propertyName, object value)
        {
            var property = GetProperty(propertyName);
            if (property != null)
            {
                property.SetValue(instance, value);
            }
            else
            {
                Logger.DebugFormat(ConversionCulture, "Cannot find property for binding with reference 'Path={0}, DataItem={1}'", propertyName, DescribedType);
            }
        }

        /// <summary>
        /// Lookup is by TPropertyBag in BridgeRoot, and only a miss starts the recursive build. The
        /// build registers each descriptor it creates, so later calls find it there.
        /// </summary>
        internal static ITypeDescriptor<TPropertyBag> Get()
        {
            var typeDescriptor = BridgeRoot.GetTypeDescriptor<TPropertyBag>();
            if (typeDescriptor == null)
            {
                typeDescriptor = BuildTypeDescriptorRecursive(typeof(TPropertyBag)) as ITypeDescriptor<TPropertyBag>;
            }
            return typeDescriptor;
        }

        /// <summary>
        /// Base descriptors are built and registered before the derived one, and the recursion ends
        /// at the first base type that is not a NotifyPropertyChangedBase. GetProperties without
        /// DeclaredOnly also returns inherited public properties, so a derived descriptor carries
        /// adapters for those too.
        /// </summary>
        private static BridgeTypeDescriptor BuildTypeDescriptorRecursive(Type bagType)
        {
            var typeDescriptor = CreateTypeDescriptor(bagType);

            var baseType = bagType.BaseType;
            if (typeof(NotifyPropertyChangedBase).IsAssignableFrom(baseType))
            {
                typeDescriptor.BaseDescriptor = BuildTypeDescriptorRecursive(baseType);
            }

            foreach (var property in bagType.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                typeDescriptor.RegisterPropertyAdapter(new ReflectionPropertyAdapter(property));
            }

            BridgeRoot.RegisterTypeDescriptor(typeDescriptor);
            return typeDescriptor;
        }

        private static BridgeTypeDescriptor CreateTypeDescriptor(Type bagType)
        {
            // Reuses a descriptor already registered for the type instead of creating a second
            // one.
            var typeDescriptor = (BridgeTypeDescriptor)BridgeRoot.GetTypeDescriptor(bagType);
            if (typeDescriptor == null)
            {
                var descriptorType = typeof(PropertyBagTypeDescriptor<>).MakeGenericType(bagType);
                // The non-public binding flag is needed because the parameterless constructor is
                // internal.
                var constructor = descriptorType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null);
                if (constructor != null)
                {
                    typeDescriptor = (BridgeTypeDescriptor)constructor.Invoke(new object[0]);
                }
                else
                {
                    throw new InvalidOperationException("The TypeDescriptor constructor was not found.");
                }
            }
            return typeDescriptor;
        }
    }
}
