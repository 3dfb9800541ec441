/*
 * Mirrors the weight input view model's IsWeightSet flag into a visibility flag and raises
 * IsEvaluationVisibleChanged when that flag flips. The constructor subscribes to PropertyChanged
 * and computes the initial value only when the instance is exactly this type. After that, each
 * IsWeightSet change re-evaluates through the overridable DetermineIsEvaluationVisible. Dispose
 * removes the subscription.
 */
using PRIRONOR.Spectra.BaseFramework;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.VelroNo.Gui
{
    /// <summary>
    /// Provides the <see cref="ISmartTracEvaluationVisibilityStateProvider.IsEvaluationVisible"/> 
    /// property based on <see cref="IWeightInputViewModel"/>.
    /// </summary>
    public class WeightInputViewModelSmartTracEvaluationStateProvider : ISmartTracEvaluationVisibilityStateProvider, IDisposable
    {
        private readonly IWeightInputViewModel _inputViewModel;
        /// <summary>
        /// Starts false and is changed only through the IsEvaluationVisible setter, so the event
        /// fires only on real changes.
        /// </summary>
        private bool _isEvaluationVisible;
        private bool _disposed;

        public event EventHandler IsEvaluationVisibleChanged;

        /// <summary>
        /// Initializes the <see cref="WeightInputViewModelSmartTracEvaluationStateProvider"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Considered in constructor. Method is only called if not inherited.")]
        public WeightInputViewModelSmartTracEvaluationStateProvider(IWeightInputViewModel weightInputViewModel)
        {
            _inputViewModel = ParameterHelper.ThrowIfNull(weightInputViewModel, "weightInputViewModel");
            _inputViewModel.PropertyChanged += OnWeightInputViewModelPropertyChanged;

            // The overridable DetermineIsEvaluationVisible() will only be called here if the type is not inherited.
            if (GetType() == typeof(WeightInputViewModelSmartTracEvaluationStateProvider))
            {
                // Skipped for subclasses so an override does not run before the subclass
                // constructor body; a subclass keeps false until UpdateIsEvaluationVisible is
                // called.
                UpdateIsEvaluationVisible();
            }
        }

        /// <summary>
        /// Gets/Sets if a smartTrac evaluation is visible.
        /// </summary>
        public bool IsEvaluationVisible
        {
            get { return _isEvaluationVisible; }
            set
            {
                // Setting the current value returns here, so no event is raised.
                if (value == _isEvaluationVisible)
                {
                    return;
                }

                _isEvaluationVisible = value;
                OnIsEvaluationVisibleChanged();
            }
        }

        protected void UpdateIsEvaluationVisible()
        {
            bool? result = DetermineIsEvaluationVisible();
            // A null result leaves the current value unchanged and raises nothing; the base
            // version never returns null.
            if (result != null)
            {
                IsEvaluationVisible = (bool)result;
            }
        }

        protected virtual bool? DetermineIsEvaluationVisible()
        {
            return _inputViewModel.IsWeightSet;
        }

        private void OnWeightInputViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any other property name is ignored.
            if (e.PropertyName == "IsWeightSet")
            {
                UpdateIsEvaluationVisible();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls unsubscribe only once; a false argument does
            // nothing.
            if (disposing && !_disposed)
            {
                DisposeManagedResources();
                _disposed = true;
            }
        }

        protected virtual void DisposeManagedResources()
        {
            _inputViewModel.PropertyChanged -= OnWeightInputViewModelPropertyChanged;
        }

        protected virtual void OnIsEvaluationVisibleChanged()
        {
            // Copying to a local means the handler cannot become null between the check and the
            // call if the last subscriber is removed meanwhile.
            var handler = IsEvaluationVisibleChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
