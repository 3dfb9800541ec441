using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    /// <summary>
    /// Connects property bags (view models) and collections with their native peers. The engine
    /// reads and writes bag properties, runs bag commands, reports hard keys and barcodes and asks
    /// for localized texts through the callbacks registered here. Callbacks return an HRESULT and
    /// never let an exception cross into native code.
    /// </summary>
    internal class XRDataBindingBridge : XRBridgeBase, IDataBindingBridge
    {
        private readonly Dictionary<IPropertyBagTypeDescriptor, PropertyBagType> _bagTypes = new Dictionary<IPropertyBagTypeDescriptor, PropertyBagType>();

        // The delegates are kept in fields so they live as long as the engine may call them.
        private readonly NativeMethods.PropertyBagGetValueDelegate _getValueCallback;
        private readonly NativeMethods.PropertyBagSetValueDelegate _setValueCallback;
        private readonly NativeMethods.PropertyBagCommandDelegate _commandCallback;
        private readonly NativeMethods.PropertyBagKeyCommandDelegate _keyCommandCallback;
        private readonly NativeMethods.PropertyBagBarcodeEventDelegate _barcodeCallback;
        private readonly NativeMethods.ViewGetLocalizedTextDelegate _localizedTextCallback;

        private ILocalizationManager _localizationManager;

        internal XRDataBindingBridge(XRBridgeInitializer initializer)
            : base(initializer)
        {
            _getValueCallback = HandleGetValue;
            _setValueCallback = HandleSetValue;
            _commandCallback = HandleCommand;
            _keyCommandCallback = HandleKeyCommand;
            _barcodeCallback = HandleBarcode;
            _localizedTextCallback = HandleGetLocalizedText;

            int result = NativeMethods.XamlBridgeRegisterCallbacks(_getValueCallback, _setValueCallback, _commandCallback,
                _keyCommandCallback, _barcodeCallback, _localizedTextCallback);
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Unable to register the property bag callbacks.");
        }

        public event EventHandler<KeyPressedEventArgs> KeyPressed;

        public event EventHandler<BarcodeReceivedEventArgs> BarcodeReceived;

        public int BarcodeScannerTimeDelta
        {
            get { return (int)NativeMethods.XamlBridgeBarcodeScannerGetTimeDelta(); }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                NativeMethods.XamlBridgeBarcodeScannerSetTimeDelta((uint)value);
            }
        }

        public bool DisableHardKeys { get; set; }

        /// <summary>
        /// The engine asks the manager for texts; a culture change makes it fetch them again and
        /// lets the view rebind.
        /// </summary>
        public void RegisterLocalizationManager(ILocalizationManager localizationManager)
        {
            _localizationManager = localizationManager;
            localizationManager.CultureChanged += OnCultureChanged;
            var viewBridge = BridgeRoot.ViewBridge as XRViewBridge;
            if (viewBridge != null)
            {
                localizationManager.CultureChanged += viewBridge.HandleCultureChanged;
            }
        }

        public void RegisterBagType(IPropertyBagTypeDescriptor bagType)
        {
            GetBagType(bagType);
        }

        public void RegisterBagProperty(IPropertyBagTypeDescriptor bagType, IPropertyAdapter propertyAdapter)
        {
            GetBagType(bagType).RegisterProperty(propertyAdapter);
        }

        public void CreateBag(IPropertyBagTypeDescriptor bagType, IPropertyBagProxy bag)
        {
            PropertyBagType type = GetBagType(bagType);
            GCHandle managedBag = GCHandle.Alloc(bag);
            IntPtr nativeBag;
            int result = NativeMethods.XamlBridgeBagCreate(type.NativeType, GCHandle.ToIntPtr(managedBag), out nativeBag);
            if (result != NativeMethods.S_OK)
            {
                managedBag.Free();
                ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Unable to create the property bag.");
            }
            bag.Handle = new XRBridgeHandle(XRValueType.PropertyBag, nativeBag);
        }

        /// <summary>
        /// The managed handle is freed only when the engine holds no more references to the bag.
        /// </summary>
        public void DisposeBag(IPropertyBagProxy bag)
        {
            XRBridgeHandle handle = bag.GetXRHandle(false);
            if (handle == null)
            {
                return;
            }
            IntPtr managedBag;
            uint referenceCount;
            int result = NativeMethods.XamlBridgeBagDispose(handle.NativeHandle, out managedBag, out referenceCount);
            bag.Handle = null;
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Unable to dispose the property bag.");
            if (referenceCount == 0 && managedBag != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(managedBag).Free();
            }
        }

        public void BagPropertyChanged(IPropertyBagProxy bag, string propertyName)
        {
            XRBridgeHandle handle = bag.GetXRHandle(true);
            int result = NativeMethods.XamlBridgeBagPropertyChanged(handle.NativeHandle, propertyName);
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Unable to notify the property change.");
        }

        public void CreateCollection(ICollectionProxy collection)
        {
            IntPtr nativeCollection;
            int result = NativeMethods.XamlBridgeCollectionCreate(collection.CollectionType, out nativeCollection);
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Unable to create the collection.");
            collection.Handle = new XRBridgeHandle(XRValueType.Enumerable, nativeCollection);
        }

        public void DisposeCollection(ICollectionProxy collection)
        {
            XRBridgeHandle handle = collection.GetXRHandle(false);
            if (handle == null)
            {
                return;
            }
            int referenceCount;
            int result = NativeMethods.XamlBridgeCollectionDispose(handle.NativeHandle, out referenceCount);
            collection.Handle = null;
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Unable to dispose the collection.");
        }

        public void CollectionClearItems(ICollectionProxy collection)
        {
            int result = NativeMethods.XamlBridgeCollectionClear(collection.GetXRHandle(true).NativeHandle);
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Unable to clear the collection.");
        }

        public void CollectionSetItem(ICollectionProxy collection, int index, object value)
        {
            int result = NativeMethods.XamlBridgeCollectionSetItem(collection.GetXRHandle(true).NativeHandle, index, ToItemValue(value));
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Unable to set the collection item.");
        }

        public void CollectionInsertItem(ICollectionProxy collection, int index, object value)
        {
            int result = NativeMethods.XamlBridgeCollectionInsertItem(collection.GetXRHandle(true).NativeHandle, index, ToItemValue(value));
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Unable to insert the collection item.");
        }

        public void CollectionRemoveItem(ICollectionProxy collection, int index)
        {
            int result = NativeMethods.XamlBridgeCollectionRemoveItem(collection.GetXRHandle(true).NativeHandle, index);
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Unable to remove the collection item.");
        }

        protected override void Dispose(bool disposing)
        {
            NativeMethods.XamlBridgeUnregisterCallbacks();
            base.Dispose(disposing);
        }

        private static XRValue ToItemValue(object value)
        {
            XRValue item = XRValue.Null;
            if (value != null)
            {
                XRValueInfo info;
                XRDataConverter.ConvertToXRValue(value, value.GetType(), out item, out info);
            }
            return item;
        }

        /// <summary>
        /// Registers the bag type with the engine on first use.
        /// </summary>
        private PropertyBagType GetBagType(IPropertyBagTypeDescriptor descriptor)
        {
            lock (_bagTypes)
            {
                PropertyBagType type;
                if (!_bagTypes.TryGetValue(descriptor, out type))
                {
                    type = new PropertyBagType(descriptor);
                    IntPtr nativeType;
                    int result = NativeMethods.XamlBridgeRegisterBagType(GCHandle.ToIntPtr(type.ManagedHandle), descriptor.DescribedType.FullName, out nativeType);
                    ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Unable to register the property bag type.");
                    type.NativeType = nativeType;
                    _bagTypes.Add(descriptor, type);
                }
                return type;
            }
        }

        private void OnCultureChanged(object sender, EventArgs e)
        {
            NativeMethods.XamlBridgeBagLocalizationTextChanged(null);
        }

        private int HandleGetValue(IntPtr managedTypeHandle, IntPtr bag, string propertyName, out XRValueInfo valueInfo, out XRValue value)
        {
            valueInfo = XRValueInfo.Plain;
            value = XRValue.Null;
            try
            {
                PropertyBagType type;
                IPropertyBagProxy instance;
                XRDataConverter.ResolvePropertyBag(managedTypeHandle, bag, out type, out instance);
                object propertyValue = type.Descriptor.GetPropertyValue(instance, propertyName);
                if (propertyValue != null)
                {
                    Type propertyType = type.GetPropertyType(propertyName);
                    if (propertyType == null || !propertyType.IsInstanceOfType(propertyValue))
                    {
                        propertyType = propertyValue.GetType();
                    }
                    XRDataConverter.ConvertToXRValue(propertyValue, propertyType, out value, out valueInfo);
                }
                return NativeMethods.S_OK;
            }
            catch (Exception ex)
            {
                return OnUnhandledExceptionOccured("PropertyBagGetValue", ex);
            }
        }

        private int HandleSetValue(IntPtr managedTypeHandle, IntPtr bag, string propertyName, XRValueInfo valueInfo, XRValue value)
        {
            try
            {
                PropertyBagType type;
                IPropertyBagProxy instance;
                XRDataConverter.ResolvePropertyBag(managedTypeHandle, bag, out type, out instance);
                object propertyValue = null;
                if (value != null && !XRDataConverter.ConvertToObject(value, out propertyValue))
                {
                    return NativeMethods.E_INVALIDARG;
                }
                type.Descriptor.SetPropertyValue(instance, propertyName, propertyValue);
                return NativeMethods.S_OK;
            }
            catch (Exception ex)
            {
                return OnUnhandledExceptionOccured("PropertyBagSetValue", ex);
            }
        }

        /// <summary>
        /// Runs the command that the bag exposes under the command name, if it can execute.
        /// </summary>
        private int HandleCommand(IntPtr managedTypeHandle, IntPtr bag, string commandName, XRValue commandParameter)
        {
            try
            {
                object parameter = null;
                if (commandParameter != null && !XRDataConverter.ConvertToObject(commandParameter, out parameter))
                {
                    return NativeMethods.E_INVALIDARG;
                }
                return ExecuteCommand(managedTypeHandle, bag, commandName, parameter);
            }
            catch (Exception ex)
            {
                return OnUnhandledExceptionOccured("PropertyBagCommand", ex);
            }
        }

        /// <summary>
        /// A hard key first goes to the KeyPressed handlers; unless one cancels it, the command
        /// bound to the key runs with the key code as parameter. Disabled hard keys do nothing.
        /// </summary>
        private int HandleKeyCommand(IntPtr managedTypeHandle, IntPtr bag, string commandName, uint actionId, uint keyId)
        {
            try
            {
                if (DisableHardKeys)
                {
                    return NativeMethods.S_OK;
                }
                var args = new KeyPressedEventArgs((KeyCode)keyId);
                var handler = KeyPressed;
                if (handler != null)
                {
                    handler(this, args);
                }
                if (args.Cancel || bag == IntPtr.Zero || string.IsNullOrEmpty(commandName))
                {
                    return NativeMethods.S_OK;
                }
                return ExecuteCommand(managedTypeHandle, bag, commandName, args.Key);
            }
            catch (Exception ex)
            {
                return OnUnhandledExceptionOccured("PropertyBagKeyCommand", ex);
            }
        }

        private int HandleBarcode(string barcode)
        {
            try
            {
                var handler = BarcodeReceived;
                if (handler != null)
                {
                    handler(this, new BarcodeReceivedEventArgs(barcode));
                }
                return NativeMethods.S_OK;
            }
            catch (Exception ex)
            {
                return OnUnhandledExceptionOccured("BarcodeEvent", ex);
            }
        }

        private int HandleGetLocalizedText(string textIdentifier, out XRValue value)
        {
            value = XRValue.Null;
            try
            {
                string text;
                if (_localizationManager == null || !_localizationManager.GetLocalizedText(textIdentifier, out text))
                {
                    return NativeMethods.E_NOTFOUND;
                }
                value.StringVal = text;
                return NativeMethods.S_OK;
            }
            catch (Exception ex)
            {
                return OnUnhandledExceptionOccured("GetLocalizedText", ex);
            }
        }

        private static int ExecuteCommand(IntPtr managedTypeHandle, IntPtr bag, string commandName, object parameter)
        {
            PropertyBagType type;
            IPropertyBagProxy instance;
            XRDataConverter.ResolvePropertyBag(managedTypeHandle, bag, out type, out instance);
            var command = type.Descriptor.GetPropertyValue(instance, commandName) as ICommand;
            if (command == null)
            {
                return NativeMethods.E_NOTFOUND;
            }
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
                return NativeMethods.S_OK;
            }
            return NativeMethods.S_OK_CANNOT_EXECUTE;
        }
    }
}
