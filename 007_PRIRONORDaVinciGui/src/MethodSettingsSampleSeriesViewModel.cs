using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// ViewModel class holding the settings of an <see cref="ISampleSeriesConfigurationProvider"/> section in the present <see cref="Method"/>.
    /// </summary>
    public class MethodSettingsSampleSeriesViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<MethodSettingsSampleSeriesViewModel> TypeDescriptor = GetTypeDescriptor<MethodSettingsSampleSeriesViewModel>();

        /// <summary>
        /// This is an alias for the same service-wide lock the sample changer view model uses, so
        /// both serialize against the same holders.
        /// </summary>
        private static readonly ReentrantLock Lock = ServiceLock.Instance;

        private bool _disposed;

        private ISampleSeriesConfigurationProvider _sampleSeriesConfigurationProvider;

        private IWeighingMethod _method;

        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ILocalization _localization;

        #region TypeDescriptor Initializer

        static MethodSettingsSampleSeriesViewModel()
        {
            TypeDescriptor.MapProperty(nameof(IsSampleSeriesConfigurable), vm => vm.IsSampleSeriesConfigurable);
            TypeDescriptor.MapProperty(nameof(NumberOfItemsToFeedManually), vm => vm.NumberOfItemsToFeedManually, (vm, value) => vm.NumberOfItemsToFeedManually = value);
        }

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodSettingsSampleSeriesViewModel"/>.
        /// </summary>
        /// <param name="method">The <see cref="IWeighingMethod"/> wih the targeted configuration.</param>
        /// <param name="messageBoxGuiService">The service to show message boxes to the user.</param>
        /// <param name="localization">The service to translate texts and messages.</param>
        /// <exception cref="ParameterNullException"><paramref name="method"/> is <c>null</c>.</exception>
        ///  <exception cref="ParameterNullException"><paramref name="messageBoxGuiService"/> is <c>null</c>.</exception>
        ///  <exception cref="ParameterNullException"><paramref name="localization"/> is <c>null</c>.</exception>
        public MethodSettingsSampleSeriesViewModel(IWeighingMethod method, IMessageBoxGuiService messageBoxGuiService, ILocalization localization)
            : base(TypeDescriptor)
        {
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, nameof(messageBoxGuiService));
            _localization = ParameterHelper.ThrowIfNull(localization, nameof(localization));

            ParameterHelper.ThrowIfNull(method, nameof(method));

            // This is the first assignment, so _method is still null and UpdateMethod always
            // subscribes and returns true. The constructor has checked that method is not null.
            UpdateMethod(method);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is sample series configurable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is sample series configurable; otherwise, <c>false</c>.
        /// </value>
        public bool IsSampleSeriesConfigurable
        {
            // This property is read without the lock. The null check covers methods without a
            // provider and the disposed state.
            get { return _sampleSeriesConfigurationProvider != null && _sampleSeriesConfigurationProvider.IsSampleSeriesConfigurable; }
        }

        /// <summary>
        /// Gets or sets the number of items to feed manually.
        /// </summary>
        public string NumberOfItemsToFeedManually
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // If the method offers no sample series configuration, the field shows an
                    // empty string instead of throwing.
                    if (_sampleSeriesConfigurationProvider == null)
                        return string.Empty;

                    int? numberOfItemsToFeedManually = _sampleSeriesConfigurationProvider.SampleSeriesConfiguration.NumberOfItemsToFeedManually;
                    return NumberHelper.ToString(numberOfItemsToFeedManually);
                }
            }

            set
            {
                // The changeability check runs before the value check. When changes are locked,
                // the user gets the warning whatever text was typed, and the view reverts to the
                // stored value.
                string configurationChangeErrorText = MethodsValidation.ValidateSampleSeriesConfigurationChangeable(_method);
                if (!string.IsNullOrEmpty(configurationChangeErrorText))
                {
                    ShowSettingsChangeNotAllowedWarning(configurationChangeErrorText);
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(nameof(NumberOfItemsToFeedManually));
                    return;
                }

                string validationErrorText = MethodsValidation.ValidateNumberOfItemsToFeedManually(value);
                if (!string.IsNullOrEmpty(validationErrorText))
                {
                    // Invalid input shows no message box here. The only feedback is that the field
                    // reverts to the stored value.
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(nameof(NumberOfItemsToFeedManually));
                    return;
                }

                using (new LockScope(Lock))
                {
                    // This field is null when the method does not implement
                    // ISampleSeriesConfigurationProvider, or after disposal. In that case a valid
                    // value is silently dropped.
                    if (_sampleSeriesConfigurationProvider == null)
                        return;

                    int? numberOfItemsToFeedManually = NumberHelper.ParseInt(value);
                    // The configuration is replaced with a new object returned by
                    // ChangeNumberOfItemsToFeedManually rather than edited in place. This
                    // assignment is what lets the method raise SampleSeriesConfiguration changed,
                    // which reaches OnMethodPropertyChanged and refreshes this property.
                    _sampleSeriesConfigurationProvider.SampleSeriesConfiguration = _sampleSeriesConfigurationProvider.SampleSeriesConfiguration.ChangeNumberOfItemsToFeedManually(numberOfItemsToFeedManually);
                }
            }
        }

        #endregion

        #region Method Methoden

        /// <summary>
        /// Updates the method reference.
        /// </summary>
        /// <param name="method">The method.</param>
        public void UpdateMethodReference(IWeighingMethod method)
        {
            if (UpdateMethod(method))
            {
                OnPropertyChanged(nameof(NumberOfItemsToFeedManually));
                OnPropertyChanged(nameof(IsSampleSeriesConfigurable));
            }
        }

        /// <summary>
        /// Updates <see cref="_method"/> with the specified value.
        /// </summary>
        /// <param name="method">The new <see cref="IWeighingMethod"/> update <see cref="_method"/> with.</param>
        /// <returns><c>true</c> if <see cref="_method"/> was updated; otherwise, <c>false</c>.</returns>
        private bool UpdateMethod(IWeighingMethod method)
        {
            // Passing the same instance again does nothing, which avoids subscribing the handler
            // twice and sending needless notifications. Passing null is allowed here: it
            // unsubscribes and clears both fields.
            if (method == _method)
                return false;
          
            if (_method != null)
                _method.PropertyChanged -= OnMethodPropertyChanged;

            _method = method;
            // A method that does not implement the provider interface leaves this null.
            // IsSampleSeriesConfigurable then reads false and the number field stays empty.
            _sampleSeriesConfigurationProvider = method as ISampleSeriesConfigurationProvider;

            if (_method != null)
                _method.PropertyChanged += OnMethodPropertyChanged;
        
            return true;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the method control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnMethodPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This is checked again on the re-dispatched pass, because disposal can happen while
            // the call is queued.
            if (IsDisposed)
                return;

            // The method may raise PropertyChanged from a worker thread. The handler marshals
            // itself onto the UI thread, then handles the event there on a second pass.
            Dispatcher dispatcher = Application.Current.Dispatcher;
            if (dispatcher.CheckAccess() == false)
            {
                dispatcher.BeginInvoke(() =>
                {
                    OnMethodPropertyChanged(sender, e);
                });

                return;
            }

            switch (e.PropertyName)
            {
                case nameof(ISampleSeriesConfigurationProvider.SampleSeriesConfiguration):
                {
                    OnPropertyChanged(nameof(NumberOfItemsToFeedManually));
                    break;
                }
                case nameof(ISampleSeriesConfigurationProvider.IsSampleSeriesConfigurable):
                {
                    OnPropertyChanged(nameof(IsSampleSeriesConfigurable));
                    break;
                }
            }
        }

        #endregion

        #region Lokale Methoden

        /// <summary>
        /// Starts the asynchronous execution of <see cref="PropertyChangedEventHandler"/>. Called only if the instance is not disposed.
        /// <para>This method is an ansynchronous call.</para>
        /// </summary>
        /// <param name="propertyName">The changed property's name.</param>
        private void BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(string propertyName)
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                if (!IsDisposed)
                    OnPropertyChanged(propertyName);
            });
        }

        /// <summary>
        /// Shows a warning that changing the settings is currently not allowed.
        /// </summary>
        /// <param name="validationErrorMessage">The last validation error message.</param>
        private void ShowSettingsChangeNotAllowedWarning(string validationErrorMessage)
        {
            _messageBoxGuiService.ShowSmallMessageBox(_localization.Translate("{MethodSettingsChangeNotPossibleTitle}"),
                                                      MessageBoxIcon.Warning,
                                                      null,
                                                      new List<Workaction> { Workaction.Close },
                                                      new[] { new TextArea(new TextElement(validationErrorMessage, 1, TextStyle.Normal)) },
                                                      null);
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
            // Only the provider is cleared. _method keeps its PropertyChanged subscription, so
            // incoming events are filtered out by the IsDisposed check in the handler instead.
            _sampleSeriesConfigurationProvider = null;
        }

        #endregion
    }
}
