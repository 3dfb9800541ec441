/*
 * Connects the managed view layer to a native XAML engine through P/Invoke, in both directions.
 * The constructor registers two native callbacks: one carries view events into
 * HandleEventCallback, and the other asks this class to run one queued dispatcher operation in
 * HandlePostCallback. Incoming events are converted to managed objects and routed to the frame
 * registry, the keyboard controller, or the frame proxies whose native handle matches the sender.
 * Nearly all public members follow one pattern: check for the UI thread, call one native function,
 * and turn a non-success HRESULT into an InvalidOperationException. Dispatching shares a queue, a
 * suspend flag and a list of recorded operations, all guarded by one lock on the queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using log4net;
using PRIRONOR.Spectra.XamlBridge.Bridge.Base;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using Application = PRIRONOR.Spectra.XamlBridge.Framework.View.Application;
using Frame = PRIRONOR.Spectra.XamlBridge.Framework.View.Frame;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    internal class XRViewBridge : XRBridgeBase, IViewBridge
    {
        /// <summary>
        /// Used only to warn when a post callback finds nothing queued.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XRViewBridge));

        /// <summary>
        /// Assigned inside the registration call in the constructor and never read afterwards;
        /// holding it in a field ties the delegate's lifetime to this object rather than to a
        /// local.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields",
            Justification = "Avoid garbage collection")] // Keep a reference to callback object
        private readonly NativeMethods.DispatcherPostDelegate _dispatcherPostDelegate;

        /// <summary>
        /// Wraps HandleEventCallback once and is handed to the native side, so it keeps that same
        /// delegate alive for as long as this bridge exists.
        /// </summary>
        private readonly ViewEventDelegate _viewEventDelegate;
        /// <summary>
        /// Read and written only under the lock on _dispatcherQueue; while it is true,
        /// HandlePostCallback records dequeued operations instead of running them.
        /// </summary>
        private bool _isDispatchingSuspended;
        /// <summary>
        /// Holds posted operations in FIFO order, one entry for each successful native post
        /// request, so each post callback consumes one entry. It is also the lock object for the
        /// suspend flag and the recorded list.
        /// </summary>
        private readonly Queue<DispatcherOperation> _dispatcherQueue = new Queue<DispatcherOperation>();

        /// <summary>
        /// Holds operations dequeued while dispatching was suspended, in arrival order, and may
        /// contain null entries when a callback found the queue empty; ResumeDispatching replays
        /// and empties it.
        /// </summary>
        private IList<DispatcherOperation> _recordedDispatcherOperations;

        /// <summary>
        /// Registers view callbacks first and then the dispatcher callback; a non-success result
        /// from either throws out of the constructor.
        /// </summary>
        internal XRViewBridge(XRBridgeInitializer initializer)
            : base(initializer)
        {
            _viewEventDelegate = HandleEventCallback;
            _recordedDispatcherOperations = new List<DispatcherOperation>();

            int nativeError = NativeMethods.XamlBridgeRegisterViewCallbacks(_viewEventDelegate);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Unable to register view callbacks.");
            }

            // The assignment inside the argument stores the delegate in its field in the same
            // expression that registers it.
            nativeError = NativeMethods.XamlBridgeDispatcherRegisterCallback(_dispatcherPostDelegate = HandlePostCallback);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to register callback.");
            }
        }

        /// <summary>
        /// Native entry point for view events, returning an HRESULT. Each non-null argument is
        /// converted in order and appended to args, so list positions shift when an earlier
        /// argument is null; for example, with eventArg1 null and eventArg2 set, args[0] holds the
        /// converted eventArg2. Any exception is turned into a result code, so none propagates back
        /// into the native caller.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "This s a P/Invoke callback. Exceptions must be caught and handled at this level.")]
        private int HandleEventCallback(IntPtr element, string eventName, XRValue eventArg1, XRValue eventArg2, XRValue eventArg3)
        {
            int result;
            try
            {
                // Declared outside the conversion block so the frame and control handlers can
                // receive it; it stays null when eventArg1 is null.
                object evArg1 = null;
                List<object> args = new List<object>();

                if (eventArg1 != null)
                {
                    // A failed conversion throws, and the catch below turns that into the returned
                    // code, so no handler runs for this event.
                    if (!XRDataConverter.ConvertToObject(eventArg1, out evArg1))
                    {
                        throw new InvalidOperationException("Unable to convert event argument.");
                    }

                    args.Add(evArg1);
                }

                if (eventArg2 != null)
                {
                    object evArg2 = null;
                    if (!XRDataConverter.ConvertToObject(eventArg2, out evArg2))
                    {
                        throw new InvalidOperationException("Unable to convert event argument.");
                    }

                    args.Add(evArg2);
                }

                if (eventArg3 != null)
                {
                    object evArg3 = null;
                    if (!XRDataConverter.ConvertToObject(eventArg3, out evArg3))
                    {
                        throw new InvalidOperationException("Unable to convert event argument.");
                    }

                    args.Add(evArg3);
                }

                // Frame events and text box events are matched by exact name; every other event
                // name is treated as a control event and offered to the registered frames.
                switch (eventName)
                {
                    case "AttachFrame":
                    case "DetachFrame":
                        XRViewBridge.HandleFrameEvent(element, eventName, evArg1);
                        break;
                    case "TextBoxActivated":
                    case "TextBoxDeactivated":
                    case "ValidateText":
                    case "OnEndEdit":
                        // Text box events get the whole argument array because they read up to
                        // three values; the frame and control handlers use only the first.
                        bool success = XRViewBridge.HandleTextBoxEvent(eventName, args.ToArray());
                        if (!success)
                        {
                            // A false result from the text box handler is reported as this fixed
                            // failure code, and the early return skips the success assignment
                            // below.
                            return unchecked((int)0x80070057);
                        }
                        break;
                    default:
                        XRViewBridge.HandleControlEvent(element, eventName, evArg1);
                        break;
                }

                result = (int)NativeMethods.HResult.ERROR_SUCCESS;
            }
            catch (Exception ex)
            {
                // This also catches casts and index errors thrown inside the handlers; the base
                // class handler decides the code that is returned.
                result = XRBridgeBase.OnUnhandledExceptionOccured("HandleEventCallback", ex);
            }

            return result;
        }

        /// <summary>
        /// Returns false only when a validation is actually run and fails; activation, deactivation
        /// without validation, and end of edit always yield true.
        /// </summary>
        private static bool HandleTextBoxEvent(string eventName, object[] args)
        {
            bool valid = true;
            switch (eventName)
            {
                case "TextBoxActivated":
                    // Activation tolerates missing or wrongly typed arguments by passing null for
                    // each one.
                    NotifyPropertyChangedBase dataModel = args.Length > 0 ? args[0] as NotifyPropertyChangedBase : null;
                    string propertyName = args.Length > 1 ? args[1] as string : null;
                    NotifyPropertyChangedBase dataContext = args.Length > 2 ? args[2] as NotifyPropertyChangedBase : null;
                    KeyboardController.Instance.ActivateEditing(dataModel, propertyName, dataContext);
                    break;

                case "TextBoxDeactivated":
                    // Deactivation needs at least three arguments with a boolean third; fewer
                    // arguments, a null, or another type throws here, and HandleEventCallback
                    // turns that into an error code.
                    bool validate = (bool)args[2];
                    // With validation requested, editing is deactivated only when the text passes,
                    // so a rejected value leaves editing active and reports failure.
                    if (validate)
                    {
                        valid = KeyboardController.Instance.Validate(args[0] as string, args[1] as string, intermediate: false);
                        if (valid)
                        {
                            KeyboardController.Instance.DeactivateEditing();
                        }
                    }
                    else
                    {
                        KeyboardController.Instance.DeactivateEditing();
                    }
                    break;

                case "ValidateText":
                    // Validation here uses intermediate: true and does not change the editing
                    // state.
                    valid = KeyboardController.Instance.Validate(args[0] as string, args[1] as string, intermediate: true);
                    break;

                case "OnEndEdit":
                    KeyboardController.Instance.OnEndEdit();
                    break;
            }

            return valid;
        }

        /// <summary>
        /// The frame id comes from the first event argument; a null or non-string value makes the
        /// event a no-op. Attach wraps the native element in a new handle and Frame stored under
        /// the id, replacing any earlier entry, while detach stores null under that id.
        /// </summary>
        private static void HandleFrameEvent(IntPtr element, string eventName, object eventArg)
        {
            string frameID = eventArg as string;
            if (frameID != null)
            {
                if (eventName == "AttachFrame")
                {
                    XRBridgeHandle elementHandle = new XRBridgeHandle(XRValueType.DependencyObject, element);
                    Frame frame = new Frame(elementHandle);
                    BridgeRoot.Frames[frameID] = frame;
                }
                else if (eventName == "DetachFrame")
                {
                    BridgeRoot.Frames[frameID] = null;
                }
            }
        }

        /// <summary>
        /// Iterates over a copy of the frame objects so that handlers run by InvokeEvent can change
        /// the registry without disturbing the loop. Every frame whose native handle equals the
        /// sender pointer receives the event, with a one-element argument array that may hold null.
        /// </summary>
        private static void HandleControlEvent(IntPtr element, string eventName, object eventArg)
        {
            List<Frame> frames = new List<Frame>(BridgeRoot.Frames.FrameObjects);
            foreach (IDependencyObjectProxy frameElem in frames)
            {
                    // Frames for which no handle is returned are skipped.
                    XRBridgeHandle bridgeHandle = frameElem.GetXRHandle(false);
                    if (bridgeHandle != null)
                    {
                        if (bridgeHandle.NativeHandle == element)
                        {
                            frameElem.InvokeEvent(eventName, new[] { eventArg });
                        }
                    }
            }
        }

        /// <summary>
        /// Unregisters view callbacks, then dispatcher callbacks, and then calls the base class,
        /// whatever the value of disposing. A failure in an earlier step throws before the later
        /// steps run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            int nativeError = NativeMethods.XamlBridgeUnregisterViewCallbacks();
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "The view callbacks could not be unregistered.");
            }

            nativeError = NativeMethods.XamlBridgeDispatcherUnregisterCallback();
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "The dispatcher callbacks could not be unregistered.");
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Must run on the UI thread. The CLR type's simple name and namespace go to the native
        /// side. The class id is a fresh Guid unless XamlControlAttribute supplies a non-empty one,
        /// and the resource id is 0 without XamlResourceAttribute. For example, a type with neither
        /// attribute gets a different class id each time it is registered.
        /// </summary>
        public void RegisterUserControl(IDependencyObjectTypeDescriptor typeDescriptor)
        {
            if (typeDescriptor == null)
            {
                throw new ArgumentNullException("typeDescriptor");
            }

            EnsureUIThread();

            Type userControlType = typeDescriptor.DescribedType;
            string name = userControlType.Name;
            string xmlNamespace = userControlType.Namespace;
            Guid classId = Guid.NewGuid();
            int resourceId = 0;

            XamlResourceAttribute resourceAttr = XamlResourceAttribute.Get(userControlType);
            if (resourceAttr != null)
            {
                resourceId = resourceAttr.ResourceId;
            }

            XamlControlAttribute classAttr = XamlControlAttribute.Get(userControlType);
            if (classAttr != null && classAttr.GuidValue != Guid.Empty)
            {
                classId = classAttr.GuidValue;
            }

            // classId is passed by ref, so the value stored in TypeInfo below is whatever the
            // native call leaves in it.
            int nativeError = NativeMethods.XamlBridgeRegisterUserControl(IntPtr.Zero, resourceId, ref classId, name, xmlNamespace, out int objectId);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to register UserControl: " + typeDescriptor.DescribedType);
            }

            // CreateUserControl depends on this XRTypeInfo; until it is set, creation throws.
            typeDescriptor.TypeInfo = new XRTypeInfo
            {
                IID = classId,
                ObjectId = objectId,
            };
        }

        /// <summary>
        /// Creates a native element from the class id stored by RegisterUserControl and attaches a
        /// new handle for it to the proxy. Any descriptor whose TypeInfo is not an XRTypeInfo
        /// throws.
        /// </summary>
        public void CreateUserControl(IDependencyObjectTypeDescriptor type, IDependencyObjectProxy proxy)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            EnsureUIThread();

            XRTypeInfo typeInfo = type.TypeInfo as XRTypeInfo;
            if (typeInfo != null)
            {
                Guid classId = typeInfo.IID;
                int nativeError = NativeMethods.XamlBridgeViewCreate(ref classId, out IntPtr element);
                if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
                {
                    ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, string.Format(CultureInfo.InvariantCulture, "XAML engine could not create control of type {0}.", type.DescribedType));
                }

                proxy.Handle = new XRBridgeHandle(XRValueType.DependencyObject, element);
            }
            else
            {
                throw new InvalidOperationException("The DependencyObject type has not been registered.");
            }
        }

        /// <summary>
        /// Disposes the proxy's native element and clears the proxy's handle in the finally block,
        /// so the handle is dropped even when the native dispose fails and an exception is thrown.
        /// The reference count returned by the native side is not used.
        /// </summary>
        public void ReleaseDependencyObject(IDependencyObjectProxy proxy)
        {
            if (proxy == null)
            {
                throw new ArgumentNullException("proxy");
            }

            EnsureUIThread();

            XRBridgeHandle bridgeHandle = proxy.GetXRHandle(true);

            try
            {
                int nativeError = NativeMethods.XamlBridgeViewDispose(bridgeHandle.NativeHandle, out int refCount);
                if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
                {
                    // This one code gets a message about the engine being shut down; every other
                    // failure gets the generic message. Both paths throw.
                    if (nativeError == unchecked((int)0x80004005))
                    {
                        ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Attempt to dispose DependencyObject while the XAML engine is shut down.");
                    }
                    else
                    {
                        ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Unable to dispose DependencyObject.");
                    }
                }
            }
            finally
            {
                proxy.Handle = null;
            }
        }

        /// <summary>
        /// Looks up a named element under the given element's native handle. A zero pointer returns
        /// the default value, null for these reference types. A missing or mismatched type
        /// descriptor throws, as does any native failure, with a fixed message rather than one
        /// built from the HRESULT.
        /// </summary>
        public TDependencyObject FindDependencyObject<TDependencyObject>(IDependencyObjectProxy element, string name) where TDependencyObject : DependencyObject
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The specified name is not valid.");
            }

            EnsureUIThread();

            XRBridgeHandle bridgeHandle = element.GetXRHandle(true);
            int nativeError = NativeMethods.XamlBridgeViewFindDependencyObject(bridgeHandle.NativeHandle, name, out IntPtr foundHandle);

            if (nativeError == (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                if (foundHandle != IntPtr.Zero)
                {
                    DependencyObjectTypeDescriptor<TDependencyObject> descriptor = BridgeRoot.GetTypeDescriptor<TDependencyObject>() as DependencyObjectTypeDescriptor<TDependencyObject>;
                    if (descriptor != null)
                    {
                        // The proxy is built by the descriptor registered for TDependencyObject
                        // around a new handle for the found pointer.
                        TDependencyObject proxy = (TDependencyObject)descriptor.CreateProxy(new XRBridgeHandle(XRValueType.DependencyObject, foundHandle));
                        return proxy;
                    }
                    else
                    {
                        throw new InvalidOperationException("Unsupported DependencyObject type.");
                    }
                }
                else
                {
                    return default(TDependencyObject);
                }
            }
            else
            {
                throw new InvalidOperationException("Error while finding a named element.");
            }
        }

        /// <summary>
        /// Follows the same pattern as FindDependencyObject, but without a starting element or
        /// name: zero gives default(T), and a missing descriptor or native failure throws.
        /// </summary>
        public T GetRootFrameworkElement<T>() where T : DependencyObject
        {
            EnsureUIThread();

            int nativeError = NativeMethods.XamlBridgeViewFindRootFrameworkElement(out IntPtr rootHandle);

            if (nativeError == (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                if (rootHandle != IntPtr.Zero)
                {
                    DependencyObjectTypeDescriptor<T> descriptor = BridgeRoot.GetTypeDescriptor<T>() as DependencyObjectTypeDescriptor<T>;
                    if (descriptor != null)
                    {
                        return (T)descriptor.CreateProxy(new XRBridgeHandle(XRValueType.DependencyObject, rootHandle));
                    }
                    else
                    {
                        throw new InvalidOperationException("Unsupported DependencyObject type.");
                    }
                }
                else
                {
                    return default(T);
                }
            }
            else
            {
                throw new InvalidOperationException("No root framework element found.");
            }
        }

        /// <summary>
        /// A null view is sent as a zero pointer; the storyboard name is passed on unchanged and
        /// may be null.
        /// </summary>
        public void NavigateFrame(IDependencyObjectProxy element, IDependencyObjectProxy view, string storyboardName)
        {
            EnsureUIThread();

            XRBridgeHandle elementHandle = element.GetXRHandle(true);
            XRBridgeHandle viewHandle = view != null ? view.GetXRHandle(true) : null;

            int nativeError = NativeMethods.XamlBridgeViewChange(elementHandle.NativeHandle, viewHandle != null ? viewHandle.NativeHandle : IntPtr.Zero, storyboardName);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Unable to navigate to view.");
            }
        }

        /// <summary>
        /// A null content proxy is sent as a zero pointer; index and clear are passed on unchanged.
        /// </summary>
        public void SetFrameworkElementContent(IDependencyObjectProxy element, IDependencyObjectProxy content, int index, bool clear)
        {
            EnsureUIThread();

            XRBridgeHandle elementHandle = element.GetXRHandle(true);
            XRBridgeHandle contentHandle = content != null ? content.GetXRHandle(true) : null;

            int nativeError = NativeMethods.XamlBridgeViewSetFrameworkElementContent(elementHandle.NativeHandle, contentHandle != null ? contentHandle.NativeHandle : IntPtr.Zero, index, clear);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Error while setting the content of the framework element.");
            }
        }

        public void LoadResourceDictionary(Uri resourceDictionary)
        {
            EnsureUIThread();

            string dictResource = resourceDictionary.IsAbsoluteUri ? resourceDictionary.AbsolutePath : resourceDictionary.OriginalString;
            int nativeError = NativeMethods.XamlBridgeLoadResourceDictionaryEx(dictResource);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Error loading resource dictionary");
            }
        }

        /// <summary>
        /// Passes the exit code to the native side and throws if it does not report success.
        /// </summary>
        public void RequestShutdown(int exitCode)
        {
            EnsureUIThread();

            int nativeError = NativeMethods.XamlBridgeShutdown(exitCode);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Unable to terminate the message loop.");
            }
        }

        /// <summary>
        /// A null property bag is sent as XRValue.Null. Otherwise the bag is converted using its
        /// runtime type, and the extra value info from the conversion is discarded.
        /// </summary>
        public void SetDataContext(FrameworkElement frameworkElement, IPropertyBagProxy propertyBag)
        {
            EnsureUIThread();

            XRBridgeHandle elementHandle = frameworkElement.GetXRHandle(true);

            XRValue propertyBagValue = XRValue.Null;
            if (propertyBag != null)
            {
                XRDataConverter.ConvertToXRValue(propertyBag, propertyBag.GetType(), out propertyBagValue, out XRValueInfo xrValueInfo);
            }

            int nativeError = NativeMethods.XamlBridgeViewSetDataContext(elementHandle.NativeHandle, propertyBagValue);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Unable to set DataContext.");
            }
        }

        /// <summary>
        /// Has an event-handler signature. It sets the root UserControl's DataContext to null and
        /// back to the same object, so the same data context is applied again. It does nothing when
        /// the root visual is not a UserControl.
        /// </summary>
        public void HandleCultureChanged(object sender, EventArgs e)
        {
            EnsureUIThread();

            UserControl rootControl = Application.Current.RootVisual as UserControl;
            if (rootControl != null)
            {
                object dataContext = rootControl.DataContext;
                rootControl.DataContext = null;
                rootControl.DataContext = dataContext;
            }
        }

        /// <summary>
        /// The string is forwarded as is; a non-success result throws.
        /// </summary>
        public void KeyboardInsert(string value)
        {
            EnsureUIThread();

            int nativeError = NativeMethods.XamlBridgeViewKeyboardInsert(value);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send key to text box.");
            }
        }

        /// <summary>
        /// The state value appears in the exception message, formatted with the current culture.
        /// </summary>
        public void KeyboardSetEditState(KeyboardEditState state)
        {
            EnsureUIThread();

            int nativeError = NativeMethods.XamlBridgeViewKeyboardSetEditState(state);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, string.Format(CultureInfo.CurrentCulture, "Failed to send the editing state {0}.", state));
            }
        }

        /// <summary>
        /// Each KeyboardControl member follows this shape: the native call fills handled, a
        /// non-success HRESULT throws, and otherwise the handled flag is returned to the caller.
        /// </summary>
        public bool KeyboardControlMoveCursorRight(int numCharacters)
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlMoveCursorRight(numCharacters, out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlMoveCursorRight.");
            }

            return handled;
        }

        public bool KeyboardControlMoveCursorLeft(int numCharacters)
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlMoveCursorLeft(numCharacters, out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlMoveCursorLeft.");
            }

            return handled;
        }

        public bool KeyboardControlMoveCursorUp(int numLines)
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlMoveCursorUp(numLines, out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlMoveCursorUp.");
            }

            return handled;
        }

        public bool KeyboardControlMoveCursorDown(int numLines)
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlMoveCursorDown(numLines, out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlMoveCursorDown.");
            }

            return handled;
        }

        public bool KeyboardControlBackspace(int numCharacters)
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlBackspace(numCharacters, out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlBackspace.");
            }

            return handled;
        }

        /// <summary>
        /// Takes no count; only the handled flag and the HRESULT come back.
        /// </summary>
        public bool KeyboardControlReverseSign()
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlReverseSign(out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlReverseSign.");
            }

            return handled;
        }

        public bool KeyboardControlDiscardChanges()
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlDiscardChanges(out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlDiscardChanges.");
            }

            return handled;
        }

        public bool KeyboardControlHide()
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlHide(out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlHide.");
            }

            return handled;
        }

        public bool KeyboardControlHideLongPressPopup()
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlHideLongPressPopup(out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlHideLongPressPopup.");
            }

            return handled;
        }

        /// <summary>
        /// The height is passed on without range checks.
        /// </summary>
        public bool KeyboardControlSetScreenHeight(int height)
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlSetScreenHeight(height, out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlSetScreenHeight.");
            }

            return handled;
        }

        /// <summary>
        /// Suspend and resume go only to the native keyboard; neither touches the dispatcher
        /// suspend flag in this class.
        /// </summary>
        public bool KeyboardControlSuspend()
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlSuspend(out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlSuspend.");
            }

            return handled;
        }

        public bool KeyboardControlResume()
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlResume(out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlResume.");
            }

            return handled;
        }

        /// <summary>
        /// The text is forwarded unchanged and may be null.
        /// </summary>
        public bool KeyboardControlSetText(string text)
        {
            EnsureUIThread();

            bool handled = false;
            int nativeError = NativeMethods.XamlBridgeViewKeyboardControlSetText(text, out handled);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Failed to send the control command of type XamlBridgeViewKeyboardControlSetText.");
            }

            return handled;
        }

        /// <summary>
        /// The byte array is passed straight to the native call without checks.
        /// </summary>
        public void KeyboardEnableKeyPressSound(byte[] soundResource)
        {
            EnsureUIThread();

            int nativeError = NativeMethods.XamlBridgeViewKeyboardEnableKeyPressSound(soundResource);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, string.Format(CultureInfo.CurrentCulture, "Failed to enable the key press sound."));
            }
        }

        public void KeyboardDisableKeyPressSound()
        {
            EnsureUIThread();

            int nativeError = NativeMethods.XamlBridgeViewKeyboardDisableKeyPressSound();
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, string.Format(CultureInfo.CurrentCulture, "Failed to disable the key press sound."));
            }
        }

        /// <summary>
        /// The native side returns a pointer to a string buffer. PtrToStringUni copies it into a
        /// managed string, and a zero pointer yields null. The finally block frees any non-zero
        /// buffer with FreeCoTaskMem, including when a failure result throws.
        /// </summary>
        public string KeyboardGetSelectedItem()
        {
            EnsureUIThread();

            IntPtr ptrToSelectedItemName = IntPtr.Zero;

            try
            {
                int nativeError = NativeMethods.XamlBridgeKeyboardGetSelectedItem(out ptrToSelectedItemName);
                if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
                {
                    ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, string.Format(CultureInfo.CurrentCulture, "Failed to receive the selected item."));
                }

                return Marshal.PtrToStringUni(ptrToSelectedItemName);
            }
            finally
            {
                if (ptrToSelectedItemName != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(ptrToSelectedItemName);
                }
            }
        }

        /// <summary>
        /// The scroll viewer is chosen by its unique name, and the offset comes back through an out
        /// parameter only when the call succeeds.
        /// </summary>
        public float GetHorizontalScrollOffset(string uniqueName)
        {
            EnsureUIThread();

            float offset;
            int nativeError = NativeMethods.XamlBridgeGetHorizontalScrollOffset(uniqueName, out offset);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, string.Format(CultureInfo.CurrentCulture, "Failed to receive the horizontal scroll offset."));
            }
            return offset;
        }

        public float GetVerticalScrollOffset(string uniqueName)
        {
            EnsureUIThread();

            float offset;
            int nativeError = NativeMethods.XamlBridgeGetVerticalScrollOffset(uniqueName, out offset);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, string.Format(CultureInfo.CurrentCulture, "Failed to receive the vertical scroll offset."));
            }
            return offset;
        }

        /// <summary>
        /// The offset is sent as given; any clamping is left to the native side.
        /// </summary>
        public void ScrollToHorizontalOffset(string uniqueName, float horizontalOffset)
        {
            EnsureUIThread();

            int nativeError = NativeMethods.XamlBridgeScrollToHorizontalOffset(uniqueName, horizontalOffset);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, string.Format(CultureInfo.CurrentCulture, "Failed to set the horizontal scroll offset."));
            }
        }

        public void ScrollToVerticalOffset(string uniqueName, float verticalOffset)
        {
            EnsureUIThread();

            int nativeError = NativeMethods.XamlBridgeScrollToVerticalOffset(uniqueName, verticalOffset);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, string.Format(CultureInfo.CurrentCulture, "Failed to set the vertical scroll offset."));
            }
        }

        /// <summary>
        /// The list box is chosen by name, and the item index is passed on unchecked.
        /// </summary>
        public void ListBoxScrollIntoView(string listBoxName, int itemIndex)
        {
            EnsureUIThread();

            int nativeError = NativeMethods.XamlBridgeListBoxScrollIntoView(listBoxName, itemIndex);
            if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, string.Format(CultureInfo.CurrentCulture, "Failed to scroll the ListBox."));
            }
        }

        /// <summary>
        /// Has no UI thread check, so it may be called from any thread; the lock keeps the flag
        /// consistent with HandlePostCallback.
        /// </summary>
        public void SuspendDispatching()
        {
            lock (_dispatcherQueue)
            {
                _isDispatchingSuspended = true;
            }
        }

        /// <summary>
        /// Clears the flag and takes a snapshot of the recorded list under the lock, then runs the
        /// snapshot outside it, so operations that post more work can take the lock again. Null
        /// entries, recorded when a callback found the queue empty, are skipped.
        /// </summary>
        public void ResumeDispatching()
        {
            IList<DispatcherOperation> suspendedOperations;

            lock (_dispatcherQueue)
            {
                _isDispatchingSuspended = false;

                suspendedOperations = _recordedDispatcherOperations.ToArray();
                _recordedDispatcherOperations.Clear();
            }

            foreach (DispatcherOperation operation in suspendedOperations)
            {
                if (operation != null)
                {
                    operation.Invoke(true);
                }
            }
        }

        /// <summary>
        /// Enqueues and requests the native callback under one lock, so the queue order matches the
        /// order of successful requests. When the request fails, the queue is rebuilt without its
        /// last element, which is the one just added because the lock kept other posts out. For
        /// example, [A, B] plus a failed C becomes [A, B, C] and then [A, B] again.
        /// </summary>
        public void DispatcherPost(DispatcherOperation operation)
        {
            lock (_dispatcherQueue)
            {
                _dispatcherQueue.Enqueue(operation);
                int nativeError = NativeMethods.XamlBridgeDispatcherPostOperation();
                if (nativeError != (int)NativeMethods.HResult.ERROR_SUCCESS)
                {
                    // The callback is not executed, we need to delete the pushed element.
                    DispatcherOperation[] queued = _dispatcherQueue.ToArray();
                    _dispatcherQueue.Clear();
                    for (int i = 0; i < queued.Length - 1; i++)
                    {
                        _dispatcherQueue.Enqueue(queued[i]);
                    }

                    ExceptionTranslator.ThrowInvalidOperationFromHResult(nativeError, "Posting operation failed.");
                }
            }
        }

        /// <summary>
        /// Off the UI thread, it posts the operation and blocks until the operation completes. On
        /// the UI thread, it calls the operation directly instead of posting it. Either way, the
        /// operation's Result is returned.
        /// </summary>
        public object DispatcherSend(DispatcherOperation operation)
        {
            if (!this.DispatcherCheckAccess())
            {
                DispatcherPost(operation);
                operation.Wait();
            }
            else
            {
                operation.Invoke(false);
            }

            return operation.Result;
        }

        /// <summary>
        /// True only when the current managed thread id equals the UI thread id kept by the base
        /// class.
        /// </summary>
        public bool DispatcherCheckAccess()
        {
            return UIThreadId == Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Each native callback consumes at most one queued operation. While dispatching is
        /// suspended, the dequeued operation, or null from an empty queue, is recorded instead of
        /// run. Otherwise, an operation is invoked outside the lock, and an empty queue only logs a
        /// warning.
        /// </summary>
        private void HandlePostCallback()
        {
            DispatcherOperation operation = null;
            lock (_dispatcherQueue)
            {
                if (_dispatcherQueue.Count > 0)
                {
                    operation = _dispatcherQueue.Dequeue();
                }

                if (_isDispatchingSuspended)
                {
                    _recordedDispatcherOperations.Add(operation);
                    return;
                }
            }

            if (operation != null)
            {
                operation.Invoke(true);
            }
            else
            {
                Logger.Warn("Operation Queue empty");
            }
        }
    }
}
