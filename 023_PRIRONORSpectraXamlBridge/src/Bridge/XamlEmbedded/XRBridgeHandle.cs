using System;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    /// <summary>
    /// Pairs a native object handle with its value type and provides a one-time release
    /// notification.
    /// </summary>
    internal class XRBridgeHandle : IBridgeHandle
    {
        /// <summary>
        /// Backing field for the Released event.
        /// </summary>
        Action<IBridgeHandle> _releasedHandlers;

        /// <summary>
        /// State indicating whether the native object has already been released through
        /// calling the native interface's ReleaseObject function.
        /// </summary>
        bool _released;

        /// <summary>
        /// Initializes a new instance of the <see cref="XRBridgeHandle"/> class.
        /// </summary>
        /// <param name="valueType">The type of the native object.</param>
        /// <param name="nativeHandle">The handle of the native object.</param>
        internal XRBridgeHandle(XRValueType valueType, IntPtr nativeHandle)
        {
            ValueType = valueType;
            NativeHandle = nativeHandle;
        }

        #region IBridgeHandle Members

        /// <summary>
        /// An event, called with a notification is reported that the object has been released. Managed
        /// wrappers using this instance may want to clear any copies of this instance when receiving this call.
        /// There is no guarantee that this event will ever be called.
        /// </summary>
        public event Action<IBridgeHandle> Released
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Synchronized accessors lock on this instance; Release itself does not take that
                // lock.
                _releasedHandlers += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _releasedHandlers -= value;
            }
        }

        /// <summary>
        /// Gets the type of the native handle.
        /// </summary>
        /// <value>The type of the native handle.</value>
        public XRValueType ValueType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the actual native handle encapsulated through this instance.
        /// </summary>
        /// <value>The native handle.</value>
        public IntPtr NativeHandle
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets a value indicating whether the native object is managed. In managed state a native object is created with
        /// a reference count of 1, guarding against object destruction through idle time garbage collection. By calling
        /// the native object's Release method, a managed object will immediately be freed, rather than being guarded
        /// by the ordinary reference count guard.
        /// </summary>
        /// <exception cref="InvalidOperationException">A native exception is thrown.</exception>
        public bool Guarded
        {
            set
            {
                // Set the value by calling the native function.
                if(NativeMethods.XamlBridgeTestSetObjectGuarded(NativeHandle, value) != 0)
                {
                    // Any nonzero native result is reported without the native error detail.
                    throw new InvalidOperationException("The guarded state cannot be set.");
                }
            }
        }

        /// <summary>
        /// Releases this instance.
        /// </summary>
        public void Release()
        {
            // This method is only called when the native object is not referenced anymore.
            // Disable additonal Release calls, to prevent baffling situations.
            if(!_released)
            {
                // Set before the handlers run, so a handler that calls Release again returns at
                // once.
                _released = true;

                if(_releasedHandlers != null)
                {
                    // Notify managed object that its based native object was released.
                    _releasedHandlers(this);
                }

                // Clear all event handlers when the release method is called.
                _releasedHandlers = null;
            }
        }

        #endregion
    }
}
