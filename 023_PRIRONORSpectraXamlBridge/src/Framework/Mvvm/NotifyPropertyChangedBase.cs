namespace PRIRONOR.Spectra.XamlBridge.Framework.Mvvm
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.Spectra.XamlBridge.Bridge;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;

    /// <summary>
    ///     The notify property changed base.
    /// </summary>
    [SuppressMessage(
        category: "StyleCop.CSharp.MaintainabilityRules",
        checkId: "SA1402:FileMayOnlyContainASingleClass",
        Justification = "Generic version of the same class in this file for convenience.")]
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged, IPropertyBagProxy, IEditableObject,
                                                      ISupportInitialize
    {
        #region Fields

        /// <summary>
        ///     The _bridge.
        /// </summary>
        private readonly IDataBindingBridge _bridge;

        /// <summary>
        ///     The _type descriptor.
        /// </summary>
        private readonly IPropertyBagTypeDescriptor _typeDescriptor;

        /// <summary>
        ///     The _handle.
        /// </summary>
        private IBridgeHandle _handle;

        /// <summary>
        ///     The _disposed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        ///     The initializing flag.
        /// </summary>
        private bool _initializing;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="NotifyPropertyChangedBase" /> class.
        /// </summary>
        /// <param name="typeDescriptor">
        ///     The type descriptor.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Raised when the type descriptor is null.
        /// </exception>
        protected NotifyPropertyChangedBase(ITypeDescriptor typeDescriptor)
        {
            // A null descriptor is rejected before any bridge work happens.
            if (typeDescriptor == null)
            {
                throw new ArgumentNullException("typeDescriptor");
            }

            // The cast throws InvalidCastException if the descriptor does not implement
            // IPropertyBagTypeDescriptor.
            _typeDescriptor = (IPropertyBagTypeDescriptor)typeDescriptor;
            // CreateBag receives this from the base constructor, before any derived constructor
            // has run.
            _bridge = BridgeRoot.DataBindingBridge;

            // Connect to the target via the data binding bridge.
            _bridge.CreateBag(_typeDescriptor, this);
        }

        #endregion

        #region Public Events

        /// <summary>
        ///     The disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        ///     The property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Explicit Interface Properties

        /// <summary>
        ///     The handle.
        /// </summary>
        IBridgeHandle IBridgeProxy.Handle
        {
            get { return _handle; }

            set
            {
                // Assigning the same handle again is a no-op, with no release and no re-tracking.
                if (_handle != value)
                {
                    var oldhandle = _handle;
                    _handle = value;

                    // Release the previous handle AFTER we have updated the
                    // local field to avoid re-entrancy problems if the unreferenced
                    // handler in turn invokes code the will access the handle.
                    if (oldhandle != null)
                    {
                        // Setting null releases the old handle and does not track the object.
                        oldhandle.Release();
                    }

                    // If we have a valid handle, tell the maintenance bridge
                    // that this object is now tracked as well.
                    if (_handle != null)
                    {
                        BridgeRoot.MaintenanceBridge.TrackObjectLifetime(this);
                    }
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed
        {
            get { return _disposed; }
        }
        #endregion

        #region Properties

        /// <summary>
        ///     Gets the type descriptor object.
        /// </summary>
        protected internal ITypeDescriptor TypeDescriptorObject
        {
            get { return _typeDescriptor; }
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     The on property changed.
        /// </summary>
        /// <param name="propertyName">
        ///     The property name.
        /// </param>
        /// <exception cref="ObjectDisposedException">Raised when this object has already been disposed.</exception>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            // This throws after disposal, including for a null or empty name.
            if (IsDisposed)
            {
                throw new ObjectDisposedException("This view model has already been disposed.");
            }

            // A null or empty name fans out to one notification per mapped property, then one with
            // the empty name. For example, three mapped properties give four notifications.
            if (string.IsNullOrEmpty(propertyName))
            {
                foreach (var mappedProperty in _typeDescriptor.MappedProperties)
                {
                    RaisePropertyChanged(mappedProperty);
                }

                RaisePropertyChanged(string.Empty);
            }
            else
            {
                RaisePropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void RaisePropertyChanged(string propertyName)
        {
            // Between BeginInit and EndInit, notifications are dropped rather than queued. EndInit
            // does not replay them.
            if (!_initializing)
            {
                // The thread check runs before both the .NET event and the bridge notification, so
                // neither is raised off the dispatcher thread.
                if (!BridgeRoot.Dispatcher.CheckAccess())
                {
                    throw new InvalidOperationException("Invalid Cross-Thread Access");
                }

                //// Call directly local event baked in to .NET
                var eventHandler = PropertyChanged;
                if (eventHandler != null)
                {
                    eventHandler(this, new PropertyChangedEventArgs(propertyName));
                }

                //// Also call bridge event for native C/C++ widget observers
                _bridge.BagPropertyChanged(this, propertyName);
            }
        }

        /// <summary>
        /// Invoked when a data context is being placed in a state to receive input.
        /// </summary>
        public virtual void OnBeginEdit()
        {
        }

        /// <summary>
        ///     Registers a validator associated with a specific <paramref name="key" />.
        /// </summary>
        /// <param name="key">
        ///     The key.
        /// </param>
        /// <param name="validator">
        ///     The validator.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        protected bool RegisterValidator(string key, ValidationHandler validator)
        {
            // The first registration wins. A duplicate key returns false and keeps the existing
            // validator, and a null key makes the dictionary throw ArgumentNullException.
            if (_validators.ContainsKey(key))
            {
                return false;
            }

            _validators.Add(key, validator);
            return true;
        }

        /// <summary>
        /// Invoked when a data context is requested to complete changes internally (no user input).
        /// </summary>
        public virtual void OnEndEdit()
        {
        }

        /// <summary>
        /// Invoked when a data context is requested to stop editing and discard changes.
        /// </summary>
        public virtual void OnCancelEdit()
        {
        }

        /// <summary>
        ///     The validate.
        /// </summary>
        /// <param name="textBoxName">
        ///     The key.
        /// </param>
        /// <param name="text">
        ///     The text.
        /// </param>
        /// <param name="intermediate">
        ///     If true, the validation is performed on intermediate input,
        ///     i.e. matching of partial input for a potential valid end result.
        /// </param>
        /// <returns>
        ///     True if the input could be matched as a valid input, false otherwise.
        /// </returns>
        public bool Validate(string textBoxName, string text, bool intermediate)
        {
            ValidationHandler validator;
            // A name with no validator, or with a null validator, is accepted. A null textBoxName
            // makes TryGetValue throw ArgumentNullException.
            return !_validators.TryGetValue(textBoxName, out validator) || validator == null
                   || validator(text, intermediate);
        }

        /// <summary>The get type descriptor.</summary>
        /// <typeparam name="T">The type for which the metadata is produced.</typeparam>
        /// <returns>The <see cref="TypeDescriptor"/>.</returns>
        [SuppressMessage(
            category: "Microsoft.Design",
            checkId: "CA1004:GenericMethodsShouldProvideTypeParameter",
            Justification = "There is no type parameter that could be passed.")]
        public static ITypeDescriptor<T> GetTypeDescriptor<T>()
        {
            return PropertyBagTypeDescriptor<T>.Get();
        }

        /// <summary>
        /// The begin edit.
        /// </summary>
        public void BeginEdit()
        {
            OnBeginEdit();
        }

        /// <summary>
        /// The end edit.
        /// </summary>
        public void EndEdit()
        {
            OnEndEdit();
        }

        /// <summary>
        /// The cancel edit.
        /// </summary>
        public void CancelEdit()
        {
            OnCancelEdit();
        }

        /// <summary>The init.</summary>
        /// <returns>The <see cref="IDisposable"/>.</returns>
        public IDisposable DoInit()
        {
            // The returned object brackets an edit by calling BeginEdit and EndEdit. It does not
            // call BeginInit or EndInit, so it does not suppress notifications.
            return new ResourceUse(
                o => this.BeginEdit(),
                o => this.EndEdit());
        }

        /// <summary>The begin init.</summary>
        public void BeginInit()
        {
            // The flag is not counted, so with nested pairs the first EndInit ends suppression.
            _initializing = true;
        }

        /// <summary>The end init.</summary>
        public void EndInit()
        {
            _initializing = false;
        }

        #endregion

        /// <summary>
        /// The _validators.
        /// </summary>
        private readonly Dictionary<string, ValidationHandler> _validators = new Dictionary<string, ValidationHandler>();

        #region Methods

        /// <summary>
        ///     The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The flag is set first, so re-entry from a Disposed handler returns early.
                _disposed = true;

                if (disposing)
                {
                    // Property-changed handlers are removed before Disposed is raised. Disposed
                    // fires at most once and is then cleared.
                    this.PropertyChanged = null;
                    if (this.Disposed != null)
                    {
                        this.Disposed(this, EventArgs.Empty);
                        this.Disposed = null;
                    }
                }

                // The bag is released on both paths, including from the finalizer.
                _bridge.DisposeBag(this);
            }
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

#pragma warning disable 1591

        ~NotifyPropertyChangedBase()
        {
            this.Dispose(false);
        }

#pragma warning restore 1591
        #endregion
    }
}
