using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.XamlBridge.Bridge;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Managed proxy of an object of the native view. It holds the bridge handle of its native
    /// peer and releases the peer when disposed.
    /// </summary>
    public class DependencyObject : IDependencyObjectProxy
    {
        private readonly List<IDependencyObjectProxy> _components = new List<IDependencyObjectProxy>();
        private IBridgeHandle _handle;
        private bool _disposed;

        public DependencyObject()
        {
        }

        /// <summary>
        /// Wraps an existing native object; the handle is the IBridgeHandle of that object.
        /// </summary>
        internal DependencyObject(object handle)
        {
            ((IBridgeProxy)this).Handle = (IBridgeHandle)handle;
        }

        public event EventHandler Disposed;

        public string Name { get; internal set; }

        public bool IsDisposed
        {
            get { return _disposed; }
        }

        internal IViewBridge Bridge
        {
            get { return BridgeRoot.ViewBridge; }
        }

        IBridgeHandle IBridgeProxy.Handle
        {
            get { return _handle; }
            set
            {
                if (!ReferenceEquals(_handle, value))
                {
                    var oldHandle = _handle;
                    _handle = value;
                    if (oldHandle != null)
                    {
                        oldHandle.Release();
                    }
                    if (_handle != null)
                    {
                        BridgeRoot.MaintenanceBridge.TrackObjectLifetime(this);
                    }
                }
            }
        }

        void IDependencyObjectProxy.InvokeEvent(string eventName, params object[] args)
        {
            InvokeEvent(eventName, args);
        }

        /// <summary>
        /// Called when the native peer raises an event.
        /// </summary>
        protected internal virtual void InvokeEvent(string eventName, params object[] args)
        {
        }

        /// <summary>
        /// Finds the element of the given name in this element's name scope.
        /// </summary>
        public TDependencyObject FindName<TDependencyObject>(string name)
            where TDependencyObject : DependencyObject
        {
            return Bridge.FindDependencyObject<TDependencyObject>(this, name);
        }

        /// <summary>
        /// Keeps a child proxy referenced as long as it is part of this object.
        /// </summary>
        internal void AddComponent(IDependencyObjectProxy component)
        {
            _components.Add(component);
        }

        internal void RemoveComponent(IDependencyObjectProxy component)
        {
            _components.Remove(component);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                if (disposing)
                {
                    _components.Clear();
                    if (Disposed != null)
                    {
                        Disposed(this, EventArgs.Empty);
                        Disposed = null;
                    }
                }
                if (_handle != null && BridgeRoot.IsInitialized)
                {
                    Bridge.ReleaseDependencyObject(this);
                }
            }
        }
    }
}
