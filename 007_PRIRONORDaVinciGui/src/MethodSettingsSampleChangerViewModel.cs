using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// ViewModel class holding the settings of the <see cref="IAutomatedDosingMethod"/> sample changer config section in the present <see cref="Method"/>.
    /// </summary>
    public class MethodSettingsSampleChangerViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<MethodSettingsSampleChangerViewModel> TypeDescriptor = GetTypeDescriptor<MethodSettingsSampleChangerViewModel>();

        private bool _disposed;

        private ISampleChangerSettings _sampleChangerSettings;

        #region TypeDescriptor Initializer

        static MethodSettingsSampleChangerViewModel()
        {
            TypeDescriptor.MapProperty(nameof(IsNumberOfSamplesDefinable), vm => vm.IsNumberOfSamplesDefinable);
            TypeDescriptor.MapProperty(nameof(NumberOfSamples), vm => vm.NumberOfSamples, (vm, value) => vm.NumberOfSamples = value);
        }

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodSettingsSampleChangerViewModel"/>.
        /// </summary>
        /// <param name="sampleChangerSettings">The <see cref="ISampleChangerSettings"/> provider holding the settings to viewmodel.</param>
        /// <exception cref="ParameterNullException"><paramref name="sampleChangerSettings"/> is <c>null</c>.</exception>
        public MethodSettingsSampleChangerViewModel(ISampleChangerSettings sampleChangerSettings)
            : base(TypeDescriptor)
        {
            _sampleChangerSettings = ParameterHelper.ThrowIfNull(sampleChangerSettings, nameof(sampleChangerSettings));
        }

        /// <summary>
        /// Updates the configuration provider reference.
        /// </summary>
        /// <exception cref="ParameterNullException"><paramref name="sampleChangerSettings"/> is <c>null</c>.</exception>
        public void UpdateSampleChangerConfigurationProviderReference(ISampleChangerSettings sampleChangerSettings)
        {
            // This swaps the settings source for an existing view model and raises
            // PropertyChanged, so bound views re-read the values from the new source.
            _sampleChangerSettings = ParameterHelper.ThrowIfNull(sampleChangerSettings, nameof(sampleChangerSettings));

            OnPropertyChanged(nameof(IsNumberOfSamplesDefinable));
            OnPropertyChanged(nameof(NumberOfSamples));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the number of samples is definable (e.g. via gui).
        /// </summary>
        /// <value>
        ///   <c>true</c> if the number of samples is definable (e.g. via gui); otherwise, <c>false</c>.
        /// </value>
        public bool IsNumberOfSamplesDefinable
        {
            get
            {
                bool result;

                // Reads of the settings happen under the shared service lock so the UI never sees
                // a value that another thread is writing at the same moment.
                using (new LockScope(ServiceLock.Instance))
                {
                    result = _sampleChangerSettings.IsNumberOfSamplesDefinable;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the number of samples.
        /// </summary>
        public string NumberOfSamples
        {
            get
            {
                string result;
                using (new LockScope(ServiceLock.Instance))
                {
                    result = NumberHelper.ToString(_sampleChangerSettings.NumberOfSamples);
                }

                return result;
            }

            set
            {
                // Validation and the write run under one lock scope, so no other holder of the
                // service lock can change the settings between the check and the store.
                using (new LockScope(ServiceLock.Instance))
                {
                    string validation = MethodsValidation.ValidateDosingNumberOfSamples(value);
                    if (!string.IsNullOrEmpty(validation))
                    {
                        // The value is rejected without touching the settings, but the bound
                        // control still shows the invalid text. Raising PropertyChanged later on
                        // the dispatcher makes the view read the stored value back and overwrite
                        // the input. Raising it synchronously inside the setter could be ignored
                        // by the binding that is still writing.
                        Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            // The callback runs after the setter has returned, so the instance may
                            // have been disposed in between. Once disposed, _sampleChangerSettings
                            // is null and the getter would throw.
                            if (!IsDisposed)
                                OnPropertyChanged(nameof(NumberOfSamples));
                        });

                        return;
                    }

                    // Validation has already succeeded, and .Value relies on it: if the validator
                    // ever accepted text that ParseInt cannot read, this line would throw.
                    _sampleChangerSettings.NumberOfSamples = NumberHelper.ParseInt(value).Value;

                    OnPropertyChanged(nameof(NumberOfSamples));
                }
            }
        }

        #endregion

        #region Disposing

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // dispose managed resources
                ReleaseResources();

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases this instance.
        /// </summary>
        private void ReleaseResources()
        {
            // After disposal, every property access throws here because the getters dereference
            // this field without a null check.
            _sampleChangerSettings = null;
        }

        #endregion
    }
}
