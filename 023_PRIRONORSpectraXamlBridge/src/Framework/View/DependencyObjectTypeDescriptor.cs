/*
 * Describes a view type that derives from DependencyObject. It creates proxy objects around bridge
 * handles and, when constructed, registers user-control subclasses with the view bridge. Property
 * mapping, property access and base descriptors are all refused with NotSupportedException, so
 * these descriptors never form a base chain.
 */
using System;
using System.Reflection;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    using Bridge;
    using Framework.Base;

    internal class DependencyObjectTypeDescriptor<TDependencyObject> : BridgeTypeDescriptor, IDependencyObjectTypeDescriptor, ITypeDescriptor<TDependencyObject>
        where TDependencyObject : DependencyObject
    {
        private readonly IViewBridge _bridge;

        public DependencyObjectTypeDescriptor()
            : base(typeof(TDependencyObject))
        {
            // The view bridge is read from BridgeRoot once, at construction, and the registration
            // below relies on it being set already.
            _bridge = BridgeRoot.ViewBridge;

            // UserControl itself is skipped. A subclass registers unless its XamlControlAttribute
            // sets Register to false, and having no attribute counts as registering.
            var type = typeof(TDependencyObject);
            var userControlType = typeof(UserControl);
            if (type != userControlType && userControlType.IsAssignableFrom(type))
            {
                var xamlControlAttribute = XamlControlAttribute.Get(type);
                if (xamlControlAttribute == null || xamlControlAttribute.Register)
                {
                    _bridge.RegisterUserControl(this);
                }
            }
        }

        public object TypeInfo
        {
            get;
            set;
        }

        public override object CreateProxy(IBridgeHandle handle)
        {
            if (handle == null)
            {
                throw new ArgumentNullException("handle");
            }
            // Looks for a constructor of any visibility that takes exactly one object parameter,
            // such as Panel(object handle), and passes the handle to it. A type without one yields
            // null, not an exception.
            var constructor = typeof(TDependencyObject).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(object) }, null);
            if (constructor != null)
            {
                return constructor.Invoke(new object[] { handle });
            }
            return null;
        }

        public void MapProperty<TValue>(string propertyName, MapPropertyFunc<TDependencyObject, TValue> getValueCallback, MapPropertyAction<TDependencyObject, TValue> setValueCallback)
        {
            throw new NotSupportedException("Access to properties of DependencyObjects is not supported.");
        }

        public void MapProperty<TValue>(string propertyName, MapPropertyFunc<TDependencyObject, TValue> getValueCallback)
        {
            throw new NotSupportedException("Access to properties of DependencyObjects is not supported.");
        }

        public override object GetPropertyValue(object instance, string propertyName)
        {
            throw new NotSupportedException();
        }

        public override void SetPropertyValue(object instance, string propertyName, object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always null, and assigning throws, so a walk over base descriptors stops at these types.
        /// </summary>
        internal override BridgeTypeDescriptor BaseDescriptor
        {
            get { return null; }
            set { throw new NotSupportedException("Setting this property is not supported."); }
        }
    }
}
