using System;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    ///     ViewModel for a interval weighing.
    /// </summary>
    /// <seealso cref="MethodSettingsSpecificConfigurationViewModel" />
    public sealed class MethodSettingsIntervalWeighingViewModel : MethodSettingsSpecificConfigurationViewModel
    {
        private static readonly ITypeDescriptor<MethodSettingsIntervalWeighingViewModel> TypeDescriptor =
            GetTypeDescriptor<MethodSettingsIntervalWeighingViewModel>();

        // the method instance
        private IIntervalWeighingMethod _method;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static MethodSettingsIntervalWeighingViewModel()
        {
            MapProperties(TypeDescriptor);

            TypeDescriptor.MapProperty("EffectiveDuration", vm => vm.EffectiveDuration);
            TypeDescriptor.MapProperty("ApproximateIntervalBetweenWeights", vm => vm.ApproximateIntervalBetweenWeights,
                                       (vm, value) => vm.ApproximateIntervalBetweenWeights = value);
            TypeDescriptor.MapProperty("NumberOfMeasurements", vm => vm.NumberOfMeasurements,
                                       (vm, value) => vm.NumberOfMeasurements = value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodSettingsIntervalWeighingViewModel"/> class.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="method"/> is null.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public MethodSettingsIntervalWeighingViewModel(IIntervalWeighingMethod method)
            : base(method, TypeDescriptor)
        {
            // The field is set directly from the typed argument. The base constructor also
            // receives the method and may route it through OnUpdateMethodReference.
            UpdateMethod(method);
        }

        /// <summary>
        ///     Gets or sets the approximate interval between weights.
        /// </summary>
        /// <value>
        ///     The approximate interval between weights.
        /// </value>
        public string ApproximateIntervalBetweenWeights
        {
            get
            {
                string approximateIntervalBetweenWeights;

                using (new LockScope(ServiceLock.Instance))
                {
                    approximateIntervalBetweenWeights = _method.ApproximateIntervalBetweenWeights.ToString();
                }

                return approximateIntervalBetweenWeights;
            }
            set
            {
                // A rejected value is not stored. The property change is raised asynchronously so
                // the bound view re-reads and shows the stored value. Raising it synchronously
                // inside the setter would happen during the binding's own update.
                if (!string.IsNullOrEmpty(MethodsValidation.ValidateApproximateIntervalBetweenWeights(value)))
                {
                    // Set the view back to the original value
                    Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            // If the view model was disposed while the message was still waiting to be processed then
                            // the dispatcher will contain a message for the view model even though it does not exist anymore.
                            // An invalid OnPropertyChanged call is then triggered and the view will crash. To avoid
                            // this situation we must check this special case before calling the method.
                            if (!IsDisposed)
                            {
                                OnPropertyChanged("ApproximateIntervalBetweenWeights");
                            }
                        });
                    return;
                }

                decimal actualValue;
                int? precision;

                using (new LockScope(ServiceLock.Instance))
                {
                    // If parsing yields null after validation passed, 1.0 is stored as a fallback.
                    actualValue = NumberHelper.ParseDecimalNormalized(value) ?? 1.0M;
                    // The input text's precision is kept with the value, so the getter's ToString
                    // reproduces the digits the user typed.
                    precision = NumberHelper.GetPrecision(value);

                    _method.ApproximateIntervalBetweenWeights = ValueWithPrecision.Create(actualValue, precision);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the number of measurements.
        /// </summary>
        /// <value>
        ///     The number of measurements.
        /// </value>
        public string NumberOfMeasurements
        {
            get
            {
                string numberOfMeasurements;

                using (new LockScope(ServiceLock.Instance))
                {
                    // Invariant culture keeps the displayed count free of culture-specific
                    // formatting, so it round-trips through ParseInt.
                    numberOfMeasurements = _method.NumberOfMeasurements.ToString(CultureInfo.InvariantCulture);
                }

                return numberOfMeasurements;
            }
            set
            {
                // Check if value is valid
                var error = MethodsValidation.ValidateNumberOfMeasurements(value);

                // A validation error leaves the method unchanged and only asks the view to
                // redisplay the current count.
                if (!string.IsNullOrEmpty(error))
                {
                    // Set the view back to the original value
                    Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            // If the view model was disposed while the message was still waiting to be processed then
                            // the dispatcher will contain a message for the view model even though it does not exist anymore.
                            // An invalid OnPropertyChanged call is then triggered and the view will crash. To avoid
                            // this situation we must check this special case before calling the method.
                            if (!IsDisposed)
                            {
                                OnPropertyChanged("NumberOfMeasurements");
                            }
                        });

                    return;
                }

                // Everything is fine, so set the value
                using (new LockScope(ServiceLock.Instance))
                {
                    // Falls back to 1 measurement if the validated text still does not parse as an
                    // integer.
                    _method.NumberOfMeasurements = NumberHelper.ParseInt(value) ?? 1;
                }
            }
        }

        /// <summary>
        ///     Gets the effective duration.
        /// </summary>
        /// <value>
        ///     The effective duration.
        /// </value>
        public string EffectiveDuration
        {
            get
            {
                string effectiveDurationStr;

                using (new LockScope(ServiceLock.Instance))
                {
                    effectiveDurationStr = ConvertEffectiveDurationToString();
                }

                return effectiveDurationStr;
            }
        }

        /// <summary>
        /// Callers must hold the service lock, because it reads _method, which can be nulled on
        /// release.
        /// </summary>
        private string ConvertEffectiveDurationToString()
        {
            // EffectiveDuration is treated as seconds. For example, 90 becomes 1 minute 30 seconds
            // before formatting. The double conversion may lose precision on very large decimals.
            var timeSpan = TimeSpan.FromSeconds((double)_method.EffectiveDuration);
            return timeSpan.ToDurationString(true);
        }

        #region Base overrides

        /// <summary>
        ///     Gets the title for the process data item
        /// </summary>
        public override string Title
        {
            get
            {
                return LocalizationHelper.Translate("{MethodSettingsListItemSpecificConfigurationIntervalWeighing}");
            }
        }

        /// <summary>
        /// Gets the information on the underlying view.
        /// </summary>
        public override string ViewKey
        {
            get
            {
                return ViewKeys.MethodSettingsIntervalWeighing;
            }
        }

        #endregion

        #region Method 

        /// <summary>
        /// Updates the method reference.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="method"/> is null.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when <paramref name="method"/> is of unexpected type.</exception>
        protected override void OnUpdateMethodReference(IWeighingMethod method)
        {
            // Any non-interval method is rejected with InvalidOperationException, since every
            // property here depends on the interval-specific members.
            ParameterHelper.ThrowIfNull(method, "method");

            var intervalWeighingMethod = method as IIntervalWeighingMethod;
            if (intervalWeighingMethod == null)
            {
                throw new InvalidOperationException("Provided method is not of expected type");
            }

            using (new LockScope(ServiceLock.Instance))
            {
                _method = intervalWeighingMethod;
            }
        }

        private void UpdateMethod(IIntervalWeighingMethod method)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                _method = method;
            }
        }

        /// <summary>
        /// Intentionally empty. This view model raises no extra notifications when method
        /// properties change.
        /// </summary>
        protected override void ApplyMethodPropertyChange(string propertyName)
        {
        }

        /// <summary>
        ///     Releases the resources.
        /// </summary>
        protected override void ReleaseResources()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // Clearing the method under the lock means any getter called after release throws
                // rather than reading stale data. The dispatcher callbacks check IsDisposed for
                // this reason.
                _method = null;
            }
        }

        #endregion
    }
}
