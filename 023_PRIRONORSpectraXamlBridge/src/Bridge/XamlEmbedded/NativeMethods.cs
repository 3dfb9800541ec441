/*
 * Declares the P/Invoke entry points into the native XAML bridge DLL and the delegate signatures
 * that DLL calls back through. Managed code registers callbacks for logging, property bags, view
 * events and the dispatcher by passing delegates. It creates native bags, collections and views
 * that come back as IntPtr handles, and releases them through the matching Dispose calls, which
 * report a reference count. Most calls return an int status that callers compare against the
 * constants here. The marshaler keeps a passed delegate alive only for the duration of the call,
 * so the caller must hold a reference to each registered delegate for as long as native code may
 * invoke it.
 */
using System;
using System.Text;
using PRIRONOR.Spectra.XamlBridge.Bridge.Base;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    // Class containing all external function declarations.
    internal static partial class NativeMethods
    {
        /// <summary>
        /// Zero is the success code. Under the same sign convention, any negative int signals
        /// failure.
        /// </summary>
        public const int S_OK = 0; // 0x00000000
        /// <summary>
        /// This value is non-negative and differs from S_OK. A success test by sign accepts it,
        /// while an equality test against S_OK does not.
        /// </summary>
        public const int S_OK_CANNOT_EXECUTE = 536871467; // 0x2000022B
        public const int E_NOTFOUND = unchecked((int)0x80004005);
        public const int E_INVALIDARG = unchecked((int)0x80070057);
        public const int E_UNEXPECTED = -65535;

        // Constants to make the module more readable.
        private const string XamlBridgeCoreDllName = "PRIRONOR.Spectra.XamlBridgeCore.dll";
        #region Unmanaged API
        /// <summary>
        /// No CharSet is set on any import here, so string parameters marshal with the DllImport
        /// default, ANSI, as null-terminated narrow strings. The default Winapi calling convention
        /// also applies.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeInitialize")]
        public static extern int XamlBridgeInitialize ();
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeTerminate")]
        public static extern int XamlBridgeTerminate ();
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeSetViewDllPath")]
        public static extern int XamlBridgeSetViewDllPath (string path);
        /// <summary>
        /// Returns a handle rather than a status. SetLastError lets the caller read the native
        /// error with Marshal.GetLastWin32Error, but only right after the call, before another
        /// P/Invoke overwrites it.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeLoadViewDLL", SetLastError=true)]
        public static extern IntPtr XamlBridgeLoadViewDLL (string dllName);
        /// <summary>
        /// Identifies the dictionary by module handle and integer resource identifier. The Ex
        /// variant below takes a URI string instead.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeLoadResourceDictionary")]
        public static extern int XamlBridgeLoadResourceDictionary (IntPtr instanceHandle, int resourceIdentifier);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeLoadResourceDictionaryEx")]
        public static extern int XamlBridgeLoadResourceDictionaryEx (string dictionaryUri);
        /// <summary>
        /// controlIid is passed by reference, so native code receives a pointer to the caller's
        /// Guid. Native code writes objectIdentifier before returning.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeRegisterUserControl")]
        public static extern int XamlBridgeRegisterUserControl(IntPtr instanceHandle, int resourceIdentifier, ref Guid controlIid, string controlName, string controlNamespace, out int objectIdentifier);

        // More complex ops.
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeRun")]
        public static extern int XamlBridgeRun (IntPtr parentWindowHandle, [MarshalAs (UnmanagedType.Bool)] bool allowMultipleThreadAccess,
            ApplicatonStartupDelegate startup, ApplicatonExitDelegate exit);
        /// <summary>
        /// XamlBridgeRun above passes allowMultipleThreadAccess as a 4-byte BOOL. Native code
        /// controls when its startup and exit delegates are invoked, so both must stay reachable
        /// while the run lasts.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeShutdown")]
        public static extern int XamlBridgeShutdown (int exitCode);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeApplicationGetExitCode")]
        public static extern int XamlBridgeApplicationGetExitCode ();

        // Logging.
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeRegisterLogger")]
        public static extern int XamlBridgeRegisterLogger(LoggerCallback logger);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeDumpToLogger")]
        public static extern int XamlBridgeDumpToLogger ();

        // Error handling.
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeGetError")]
        public static extern int XamlBridgeGetError(int hResult,
            StringBuilder errorCode, StringBuilder errorMessage);

        // Property bag callbacks
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeRegisterCallbacks")]
        public static extern int XamlBridgeRegisterCallbacks (
            PropertyBagGetValueDelegate getValueCallback,
            PropertyBagSetValueDelegate setValueCallback,
            PropertyBagCommandDelegate executeCommandCallback,
            PropertyBagKeyCommandDelegate executeKeyCommandCallback,
            PropertyBagBarcodeEventDelegate executeBarcodeEventCallback,
            ViewGetLocalizedTextDelegate getLocalizedTextCallback);

        // Barcode Scanner callbacks
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeBarcodeScannerGetTimeDelta")]
        public static extern uint XamlBridgeBarcodeScannerGetTimeDelta ();
        /// <summary>
        /// Returns void, so unlike most imports here no status is available. Its getter counterpart
        /// returns the uint directly.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeBarcodeScannerSetTimeDelta")]
        public static extern void XamlBridgeBarcodeScannerSetTimeDelta (uint newValue);

        // Callback
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeRegisterViewCallbacks")]
        public static extern int XamlBridgeRegisterViewCallbacks (ViewEventDelegate eventCallback);
        /// <summary>
        /// Counterpart to XamlBridgeRegisterCallbacks. Keep the six delegates passed there
        /// referenced until this returns, or native code may call into a collected delegate.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeUnregisterCallbacks")]
        public static extern int XamlBridgeUnregisterCallbacks ();
        /// <summary>
        /// Counterpart to XamlBridgeRegisterViewCallbacks. Keep the ViewEventDelegate referenced
        /// until this call.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeUnregisterViewCallbacks")]
        public static extern int XamlBridgeUnregisterViewCallbacks ();

        // Generic property bag
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeRegisterBagType")]
        public static extern int XamlBridgeRegisterBagType (IntPtr managedBagType,
            string typeName, out IntPtr nativeBagType);
        /// <summary>
        /// Pairs a native type handle from XamlBridgeRegisterBagType with an opaque managed
        /// pointer. The new native bag comes back through nativeBag.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeBagCreate")]
        public static extern int XamlBridgeBagCreate (IntPtr nativeBagType, IntPtr managedBag, out IntPtr nativeBag);
        /// <summary>
        /// Returns a managed pointer and a reference count through out parameters. SetLastError
        /// preserves the native error code for Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeBagDispose", SetLastError=true)]
        public static extern int XamlBridgeBagDispose (IntPtr nativeBag, out IntPtr managedBag, out uint referenceCount);
        /// <summary>
        /// Sends only a property name for a native bag. Values travel the other way through
        /// PropertyBagGetValueDelegate, which takes a bag and a property name.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeBagPropertyChanged")]
        public static extern int XamlBridgeBagPropertyChanged (IntPtr nativeBag, string propertyName);
        /// <summary>
        /// Takes only a key and no bag handle, unlike the property notification above.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeBagLocalizationTextChanged")]
        public static extern int XamlBridgeBagLocalizationTextChanged (string key);

        // Collection.
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeCollectionCreate")]
        public static extern int XamlBridgeCollectionCreate (CollectionType collectionType, out IntPtr collection);
        /// <summary>
        /// Reports the collection's reference count through referenceCount as an int.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeCollectionDispose")]
        public static extern int XamlBridgeCollectionDispose (IntPtr collection, out int referenceCount);
        /// <summary>
        /// Shares its signature with InsertItem below. The choice of entry point decides whether
        /// the item at index is replaced or a new one is inserted.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeCollectionSetItem")]
        public static extern int XamlBridgeCollectionSetItem (IntPtr collection, int index, XRValue value);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeCollectionInsertItem")]
        public static extern int XamlBridgeCollectionInsertItem (IntPtr collection, int index, XRValue value);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeCollectionRemoveItem")]
        public static extern int XamlBridgeCollectionRemoveItem (IntPtr collection, int index);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeCollectionClear")]
        public static extern int XamlBridgeCollectionClear (IntPtr collection);

        // Dependency object.
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewFindRootFrameworkElement")]
        public static extern int XamlBridgeViewFindRootFrameworkElement (out IntPtr rootElement);
        /// <summary>
        /// viewType is passed by reference as a pointer to a Guid. The created element comes back
        /// as a handle of the kind XamlBridgeViewDispose takes.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewCreate")]
        public static extern int XamlBridgeViewCreate (ref Guid viewType, out IntPtr element);
        /// <summary>
        /// Takes a host element handle and a name, and returns the found object's handle through
        /// element alongside the status.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewFindDependencyObject")]
        public static extern int XamlBridgeViewFindDependencyObject (IntPtr hostElement, string name, out IntPtr element);
        /// <summary>
        /// UnmanagedType.Bool marshals clear as a 4-byte Win32 BOOL, so native code sees it as an
        /// int, 0 or 1.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewSetFrameworkElementContent")]
        public static extern int XamlBridgeViewSetFrameworkElementContent (IntPtr element, IntPtr content, int index,
            [MarshalAs (UnmanagedType.Bool)] bool clear);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewChange")]
        public static extern int XamlBridgeViewChange (IntPtr elementHandle, IntPtr viewHandle, string storyboardName);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewSetDataContext")]
        public static extern int XamlBridgeViewSetDataContext (IntPtr element, XRValue context);
        /// <summary>
        /// Returns the element's reference count through referenceCount as an int.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewDispose")]
        public static extern int XamlBridgeViewDispose (IntPtr element, out int referenceCount);
        /// <summary>
        /// typeIdentification is passed by reference. The int status is the only result.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewValidateElementType")]
        public static extern int XamlBridgeViewValidateElementType (IntPtr element, ref Guid typeIdentification);

        // Virtual keyboard calls.
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardInsert")]
        public static extern int XamlBridgeViewKeyboardInsert (string value);
        /// <summary>
        /// KeyboardEditState marshals as its underlying integer value.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardSetEditState")]
        public static extern int XamlBridgeViewKeyboardSetEditState (KeyboardEditState state);
        /// <summary>
        /// Each keyboard control call yields two results: the int status of the call and
        /// returnValue, a 4-byte BOOL converted to bool. Check both.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlMoveCursorRight")]
        public static extern int XamlBridgeViewKeyboardControlMoveCursorRight (int numCharacters,
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlMoveCursorLeft")]
        public static extern int XamlBridgeViewKeyboardControlMoveCursorLeft (int numCharacters,
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlMoveCursorUp")]
        public static extern int XamlBridgeViewKeyboardControlMoveCursorUp (int numLines,
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlMoveCursorDown")]
        public static extern int XamlBridgeViewKeyboardControlMoveCursorDown (int numLines,
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlBackspace")]
        public static extern int XamlBridgeViewKeyboardControlBackspace (int numCharacters,
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlReverseSign")]
        public static extern int XamlBridgeViewKeyboardControlReverseSign (
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlDiscardChanges")]
        public static extern int XamlBridgeViewKeyboardControlDiscardChanges (
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlHide")]
        public static extern int XamlBridgeViewKeyboardControlHide (
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlHideLongPressPopup")]
        public static extern int XamlBridgeViewKeyboardControlHideLongPressPopup (
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        /// <summary>
        /// height is passed as a plain int, unchanged on the managed side.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlSetScreenHeight")]
        public static extern int XamlBridgeViewKeyboardControlSetScreenHeight (int height,
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlSuspend")]
        public static extern int XamlBridgeViewKeyboardControlSuspend (
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlResume")]
        public static extern int XamlBridgeViewKeyboardControlResume (
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardControlSetText")]
        public static extern int XamlBridgeViewKeyboardControlSetText (string text,
            [MarshalAs (UnmanagedType.Bool)] out bool returnValue);
        /// <summary>
        /// The array marshals as a pointer to its first element, and no length is passed, so this
        /// call gives native code no size.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardEnableKeyPressSound")]
        public static extern int XamlBridgeViewKeyboardEnableKeyPressSound (byte[] soundResource);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeViewKeyboardDisableKeyPressSound")]
        public static extern int XamlBridgeViewKeyboardDisableKeyPressSound ();

        // Keyboard
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeKeyboardGetSelectedItem")]
        public static extern int XamlBridgeKeyboardGetSelectedItem (out IntPtr outNativeString);
        
        // TextBox
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeGetHorizontalScrollOffset")]
        public static extern int XamlBridgeGetHorizontalScrollOffset (string uniqueName,
            out float horizontalPosition);
        /// <summary>
        /// Identifies the control by the uniqueName string. The offset comes back through a float
        /// out parameter alongside the status.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeGetVerticalScrollOffset")]
        public static extern int XamlBridgeGetVerticalScrollOffset (string uniqueName,
            out float verticalPosition);
        /// <summary>
        /// The scroll-to calls take the offset by value, the reverse of the getters above.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeScrollToHorizontalOffset")]
        public static extern int XamlBridgeScrollToHorizontalOffset (string uniqueName,
            float horizontalPosition);
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeScrollToVerticalOffset")]
        public static extern int XamlBridgeScrollToVerticalOffset (string uniqueName,
            float verticalPosition);

        // Listbox
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeListBoxScrollIntoView")]
        public static extern int XamlBridgeListBoxScrollIntoView (string listBoxName,
            int itemIndex);

        // Testing
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeTestGetDependencyObjectPropertyValue", SetLastError=true)]
        public static extern int XamlBridgeTestGetDependencyObjectPropertyValue (IntPtr control, string controlName, string propertyName,
            [Out] XRValue value, [MarshalAs (UnmanagedType.Bool)] out bool found);
        /// <summary>
        /// statusString is passed by reference so native code can write a pointer into it. The
        /// caller converts that pointer to a string with a Marshal.PtrToString method.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint="XamlBridgeQueryObjectInfo", SetLastError=true)]
        public static extern int XamlBridgeQueryObjectInfo (IntPtr objectHandle, ref IntPtr statusString);
        /// <summary>
        /// Unlike the other bool parameters here, guarded marshals as a single byte (U1). The
        /// CA1400 suppression only silences the analyzer's export check. If the export is absent at
        /// run time, the first call throws EntryPointNotFoundException.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint="XamlBridgeTestSetObjectGuarded", SetLastError=true)]
        [SuppressMessage ("Microsoft.Interoperability", "CA1400:PInvokeEntryPointsShouldExist")]
        public static extern int XamlBridgeTestSetObjectGuarded (IntPtr objectHandle, [MarshalAs (UnmanagedType.U1)] bool guarded);

        // Dispatcher
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeDispatcherRegisterCallback")]
        public static extern int XamlBridgeDispatcherRegisterCallback (DispatcherPostDelegate postCallback);
        /// <summary>
        /// Counterpart to XamlBridgeDispatcherRegisterCallback. Keep the DispatcherPostDelegate
        /// referenced until this call.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeDispatcherUnregisterCallback")]
        public static extern int XamlBridgeDispatcherUnregisterCallback ();
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeDispatcherPostOperation")]
        public static extern int XamlBridgeDispatcherPostOperation ();
        /// <summary>
        /// The thread id arrives through the out parameter, and the return value is the status.
        /// </summary>
        [DllImport (XamlBridgeCoreDllName, EntryPoint = "XamlBridgeDispatcherGetUserInterfaceThreadID")]
        public static extern int XamlBridgeDispatcherGetUserInterfaceThreadID (out int uiThreadId);
        #endregion

        #region Callback Delegates
        /// <summary>
        /// These delegates are the startup and exit callbacks for XamlBridgeRun. Delegates used as
        /// unmanaged callbacks use the platform default calling convention, stdcall on 32-bit
        /// Windows, unless marked otherwise.
        /// </summary>
        internal delegate void ApplicatonExitDelegate();
        internal delegate void ApplicatonStartupDelegate();
        // Delegate to be registered to receive callbacks from bridge.
        internal delegate void DispatcherPostDelegate();
        /// <summary>
        /// LogLevel comes from the bridge Base namespace, and the text arrives as a marshaled
        /// string.
        /// </summary>
        internal delegate void LoggerCallback (LogLevel logLevel, string text);
        /// <summary>
        /// Like the other bag callbacks, returns an int status to native code. commandParameter
        /// carries the marshaled command argument.
        /// </summary>
        internal delegate int PropertyBagCommandDelegate (IntPtr managedTypeHandle, IntPtr bag, string commandName, XRValue commandParameter);
        /// <summary>
        /// Fills valueInfo and value through out parameters, so the XRValueInfo flags such as Uri
        /// or Redirecting travel with the value.
        /// </summary>
        internal delegate int PropertyBagGetValueDelegate (IntPtr managedTypeHandle, IntPtr bag, string propertyName,
            out XRValueInfo valueInfo, out XRValue value);
        /// <summary>
        /// Carries two uint identifiers, for the action and the key, alongside the command name.
        /// </summary>
        internal delegate int PropertyBagKeyCommandDelegate (IntPtr managedTypeHandle, IntPtr bag, string commandName, uint actionId, uint keyId);
        /// <summary>
        /// The reverse of the getter: valueInfo and value arrive as inputs from native code.
        /// </summary>
        internal delegate int PropertyBagSetValueDelegate (IntPtr managedTypeHandle, IntPtr bag, string propertyName,
            XRValueInfo valueInfo, XRValue value);
        /// <summary>
        /// Returns a status and hands the text back as an XRValue through value.
        /// </summary>
        internal delegate int ViewGetLocalizedTextDelegate (string textIdentifier, out XRValue value);
        /// <summary>
        /// Receives only the barcode string and returns a status.
        /// </summary>
        internal delegate int PropertyBagBarcodeEventDelegate (string barcode);

        #endregion
    }
}
