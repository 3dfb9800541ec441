/*
 * Wraps a TareTestStep for data binding, showing its tare name, weight and unit as strings. Every
 * read or write of the step's values happens under a shared service lock. Setters validate their
 * input first. On a rejected value they queue a change notification on the application dispatcher,
 * so the bound field shows the stored value again. Change events raised by the step are forwarded,
 * and they are moved onto the dispatcher passed to the constructor when they arrive on another
 * thread. Dispose detaches the step, and after that no notifications are raised.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;

    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    /// <summary>
    /// ViewModel for a routine test step tare container.
    /// </summary>
    public class TareContainerViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Upper bound for the TareName length check; the lower bound is 1.
        /// </summary>
        internal const int MaxTextLength = 22;
        /// <summary>
        /// Shared by all instances; the static constructor maps the three string properties by name
        /// so the base class can get and set them through it.
        /// </summary>
        private static readonly ITypeDescriptor<TareContainerViewModel> TypeDescriptor;
        /// <summary>
        /// The process-wide ServiceLock instance, so these accesses are serialized with any other
        /// code that takes the same lock.
        /// </summary>
        private static readonly ReentrantLock Lock;

        /// <summary>
        /// Set once in Dispose; OnPropertyChanged and the step event handler check it to drop
        /// notifications after disposal.
        /// </summary>
        private bool _disposed;
        private TareTestStep _tareContainer;
        /// <summary>
        /// Used only to marshal step events to the UI thread; it is null after Dispose.
        /// </summary>
        private Dispatcher _dispatcher;

        #region Construction

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static TareContainerViewModel()
        {
            // Must be assigned before the MapProperty calls and before any instance constructor
            // passes it to the base class.
            TypeDescriptor = GetTypeDescriptor<TareContainerViewModel>();

            Lock = ServiceLock.Instance;

            TypeDescriptor.MapProperty(
                "TareName",
                vm => vm.TareName,
                (vm, value) => vm.TareName = value);

            TypeDescriptor.MapProperty(
                "TareValue",
                vm => vm.TareValue,
                (vm, value) => vm.TareValue = value);

            TypeDescriptor.MapProperty(
                "TareValueUnit",
                vm => vm.TareValueUnit,
                (vm, value) => vm.TareValueUnit = value);
        }
 
        /// <summary>
        /// Initializes a new instance of the <see cref="TareContainerViewModel"/> class.
        /// </summary>
        /// <param name="tareContainer">The tare container.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        public TareContainerViewModel(TareTestStep tareContainer, Dispatcher dispatcher) :
            base(TypeDescriptor)
        {
            // Assigned before TareContainer, because hooking the step lets its events reach
            // OnTareContainerPropertyChanged, which needs the dispatcher.
            _dispatcher = dispatcher;

            TareContainer = tareContainer;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets a value indicating whether the tare container is configured.
        /// </summary>
        public bool IsConfigured
        {
            get
            {
                // TareValueUnit returns null when no unit is set, so an unset unit alone makes
                // this false.
                return !string.IsNullOrEmpty(TareName) &&
                       !string.IsNullOrEmpty(TareValue) &&
                       !string.IsNullOrEmpty(TareValueUnit);
            }
        }

        /// <summary>
        /// Gets the tare test step container.
        /// </summary>
        public TareTestStep TareContainer
        {
            get
            {
                return _tareContainer;
            }

            set
            {
                // Returning on the same reference avoids subscribing twice to one step and avoids
                // raising notifications needlessly.
                if (ReferenceEquals(_tareContainer, value))
                {
                    return;
                }

                // Unhook existing container
                if (_tareContainer != null)
                {
                    // Detach from the old step so its later changes no longer reach this view
                    // model.
                    _tareContainer.PropertyChanged -= OnTareContainerPropertyChanged;
                }

                _tareContainer = value;

                // Hook up the new container
                if (_tareContainer != null)
                {
                    _tareContainer.PropertyChanged += OnTareContainerPropertyChanged;
                }

                // All three values now come from the new step, or fall back to empty or null when
                // it is null, so bindings must re-read them.
                OnPropertyChanged("TareName");
                OnPropertyChanged("TareValue");
                OnPropertyChanged("TareValueUnit");
            }
        }

        /// <summary>
        /// Gets or sets the name of the tare.
        /// </summary>
        public string TareName
        {
            get
            {
                using (new LockScope(Lock))
                {
                    return TareContainer != null ? TareContainer.TareName : string.Empty;
                }
            }

            set
            {
                // Returns an error text for lengths outside 1 to 22; for example, an empty string
                // or a 23-character name is rejected.
                var errorCheckResult = ValidationHelper.ValidateTextLength(value, 1, MaxTextLength);
                if (!string.IsNullOrEmpty(errorCheckResult))
                {
                    // The notification is queued instead of raised inline, so it runs after this
                    // setter returns, and the getter then supplies the unchanged stored name.
                    // IsDisposed is checked because the queued call may run after disposal.
                    PRIRONOR.Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher.BeginInvoke(
                        delegate
                        {
                            // Reset user input to current value
                            if (!IsDisposed)
                            {
                                OnPropertyChanged("TareName");
                            }
                        });

                    return;
                }

                // Validation runs even without a step, and valid input is then discarded without
                // notice.
                if (TareContainer == null)
                {
                    return;
                }

                using (new LockScope(Lock))
                {
                    TareContainer.TareName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the tare.
        /// </summary>
        public string TareValue
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // The stored weight is shown through WeightHelper formatting; the setter
                    // parses it back with WeightHelper.GetWeightValue.
                    return TareContainer != null
                            ? WeightHelper.GetFormattedWeight(TareContainer.TareValue)
                            : string.Empty;
                }
            }

            set
            {
                // The weight is checked against the step's current unit, or WeightUnit.None when
                // there is no step or no unit. This check runs outside the lock.
                var errorCheckResult = RoutineTestValidation.ValidateRoutineTestTareWeight(
                    value,
                    TareContainer != null
                        ? TareContainer.TareValueUnit ?? Devices.MtRpc.Weighing.WeightUnit.None
                        : Devices.MtRpc.Weighing.WeightUnit.None);

                if (!string.IsNullOrEmpty(errorCheckResult))
                {
                    PRIRONOR.Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher.BeginInvoke(
                        delegate
                        {
                            // Reset user input to current value
                            if (!IsDisposed)
                            {
                                OnPropertyChanged("TareValue");
                            }
                        });

                    return;
                }

                if (TareContainer == null)
                {
                    return;
                }

                using (new LockScope(Lock))
                {
                    TareContainer.TareValue = WeightHelper.GetWeightValue(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the unit of the tare value.
        /// </summary>
        public string TareValueUnit
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // Returns null rather than an empty string when there is no step or no unit.
                    return TareContainer != null && TareContainer.TareValueUnit != null
                            ? WeightUnitStringMapper.GetStringValue(TareContainer.TareValueUnit.Value)
                            : null;
                }
            }

            set
            {
                // Unlike the other setters, the unit is not validated here; the mapper alone
                // converts the string.
                if (TareContainer == null)
                {
                    return;
                }

                using (new LockScope(Lock))
                {
                    // A null value is passed to the mapper as an empty string.
                    TareContainer.TareValueUnit = WeightUnitStringMapper.GetWeightUnit(value ?? string.Empty);
                }
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Loads default.
        /// </summary>
        public void LoadDefaults()
        {
            // Requires a non-null TareContainer; it sets the unit to grams, and the step's change
            // event then reaches this view model through the handler.
            using (new LockScope(Lock))
            {
                TareContainer.TareValueUnit = Devices.MtRpc.Weighing.WeightUnit.g;
            }
        }

        #endregion

        #region Disposing

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> the Dispose was called directly.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the first disposing call clears state. Setting TareContainer to null unhooks
            // the step and raises the three notifications while _disposed is still false. Only
            // after that does disposal start suppressing notifications.
            if (disposing && !_disposed)
            {
                TareContainer = null;
                _disposed = true;
                _dispatcher = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Internals

        /// <summary>
        /// Raises the <see cref="NotifyPropertyChangedBase.PropertyChanged"/> event directly.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void OnPropertyChanged(string propertyName)
        {
            // After disposal every notification is dropped, including the queued input resets.
            if (_disposed)
            {
                return;
            }

            base.OnPropertyChanged(propertyName);
        }

        private void OnTareContainerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_disposed)
            {
                return;
            }

            // Step events may arrive on any thread. Off the dispatcher thread, the same handler is
            // re-posted, and on arrival it re-checks _disposed before touching the dispatcher
            // again.
            if (_dispatcher.CheckAccess())
            {
                // The step's property name is forwarded unchanged, so only names the view model
                // also exposes affect its bindings.
                OnPropertyChanged(e.PropertyName);
            }
            else
            {
                _dispatcher.BeginInvoke(() => OnTareContainerPropertyChanged(sender, e));
            }
        }
        #endregion
    }
}
