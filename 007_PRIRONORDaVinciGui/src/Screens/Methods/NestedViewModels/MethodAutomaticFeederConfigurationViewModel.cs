/*
 * Exposes the automatic feeder settings of a weighing method as bindable properties, with a
 * command that lets the user pick a feed rate from a list. Each setting is read from the method
 * through IAutomaticFeederConfigurationProvider, which comes from casting the method. Each write
 * replaces the whole configuration with the result of a Change call instead of mutating it in
 * place. Reads and writes of the configuration are serialized on one static lock shared with every
 * other user of ServiceLock.Instance. Change events from the method are moved onto the UI
 * dispatcher and re-raised here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels
{
    public class MethodAutomaticFeederConfigurationViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<MethodAutomaticFeederConfigurationViewModel> TypeDescriptor;
        /// <summary>
        /// Static, so every instance and every other holder of ServiceLock.Instance contend for the
        /// same lock; hold it only briefly.
        /// </summary>
        private static readonly ReentrantLock Lock = ServiceLock.Instance;

        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static MethodAutomaticFeederConfigurationViewModel()
        {
            // Properties registered with only a getter are exposed read-only through the
            // descriptor; those given a setter lambda can also be written through it.
            TypeDescriptor = GetTypeDescriptor<MethodAutomaticFeederConfigurationViewModel>();
            TypeDescriptor.MapProperty("IsEnabled", vm => vm.IsEnabled);
            TypeDescriptor.MapProperty("IsLocked", vm => vm.IsLocked);
            TypeDescriptor.MapProperty("IsDefinable", vm => vm.IsDefinable);
            TypeDescriptor.MapProperty("FeederFeedRate", vm => vm.FeederFeedRate);
            TypeDescriptor.MapProperty("IsFeederSupportEnabled", vm => vm.IsFeederSupportEnabled, (vm, value) => vm.IsFeederSupportEnabled = value);
            TypeDescriptor.MapProperty("NumberOfItemsToFeed", vm => vm.NumberOfItemsToFeed, (vm, value) => vm.NumberOfItemsToFeed = value);
            TypeDescriptor.MapProperty("PlausibilityLimits", vm => vm.PlausibilityLimits, (vm, value) => vm.PlausibilityLimits = value);
            TypeDescriptor.MapProperty("DischargeFeederAtTheEnd", vm => vm.DischargeFeederAtTheEnd, (vm, value) => vm.DischargeFeederAtTheEnd = value);
            TypeDescriptor.MapProperty("FeedRateCommand", vm => vm.FeedRateCommand);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public MethodAutomaticFeederConfigurationViewModel(ISelectionService selectionService, ILocalizationManager localizationManager, ILocalization localization, IWeighingMethod method) : base(TypeDescriptor)
        {
            _selectionService = selectionService;
            _localizationManager = localizationManager;
            _localization = localization;
            // Subscribes to the method's PropertyChanged before the command exists, so a change
            // event can arrive while FeedRateCommand is still null.
            UpdateMethodReference(method);
            FeedRateCommand = new RelayCommand(HandleAutomaticFeederFeedRateCommand);
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Raises PropertyChanged on every assignment, even when the value is unchanged.
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                _isLocked = value;
                OnPropertyChanged("IsLocked");
            }
        }

        public bool IsDefinable
        {
            // Not taken under the lock, unlike the other configuration reads. Returns false
            // without a provider or when SetDefinableToFalse(true) was called. Otherwise it
            // returns the configuration's own flag.
            get { return _automaticFeederConfigurationProvider != null && !_forceDefinableToFalse && _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederIsDefinable; }
        }

        public bool IsFeederSupportEnabled
        {
            get
            {
                // DoSafe runs the lambda under the lock and returns its result; with no provider
                // the answer is false.
                return Lock.DoSafe(() => (_automaticFeederConfigurationProvider != null) && _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederSupport);
            }
            set
            {
                Lock.DoSafe(() =>
                {
                    if (_automaticFeederConfigurationProvider != null)
                    {
                        var newValue = value;
                        var currentValue = _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederSupport;
                        // The configuration is replaced only on a real change, so setting the same
                        // value again does not raise IsAutomaticResultChangeable.
                        if (newValue != currentValue)
                        {
                            _automaticFeederConfigurationProvider.AutomaticFeederConfiguration = _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.ChangeIsSupportEnabled(newValue);
                            OnPropertyChanged("IsAutomaticResultChangeable");
                        }
                    }
                });
            }
        }

        public string NumberOfItemsToFeed
        {
            get
            {
                using (new LockScope(Lock))
                {
                    if (_automaticFeederConfigurationProvider == null)
                    {
                        return string.Empty;
                    }

                    var numberOfItemsToFeed = _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederNumberOfItemsToFeed;
                    // Formatted with the localization manager's culture, so the text matches what
                    // the user typed in that culture.
                    return numberOfItemsToFeed.ToString(_localizationManager.Culture);
                }
            }
            set
            {
                // Validation runs outside the lock and reports failure as a non-empty message. On
                // failure nothing is stored. Instead, a deferred change notification makes the
                // binding re-read the stored value, which puts the rejected text back to the last
                // good number.
                if (!string.IsNullOrEmpty(MethodsValidation.ValidateAutomaticFeederNumberOfItemsToFeed(value)))
                {
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("NumberOfItemsToFeed");
                    return;
                }
                using (new LockScope(Lock))
                {
                    if (_automaticFeederConfigurationProvider == null)
                    {
                        return;
                    }

                    // A null result means the text was not an integer; the setter then leaves the
                    // configuration unchanged and raises no notification.
                    var numberOfItemsToFeed = NumberHelper.ParseInt(value);
                    if (numberOfItemsToFeed == null)
                    {
                        return;
                    }

                    _automaticFeederConfigurationProvider.AutomaticFeederConfiguration = _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.ChangeNumberOfItemsToFeed(numberOfItemsToFeed.Value);
                }
            }
        }

        public string PlausibilityLimits
        {
            get
            {
                using (new LockScope(Lock))
                {
                    if (_automaticFeederConfigurationProvider == null)
                    {
                        return string.Empty;
                    }

                    var plausibilityLimits = _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederPlausibilityLimits;
                    // Same culture formatting as NumberOfItemsToFeed; returns an empty string when
                    // the method has no feeder configuration.
                    return plausibilityLimits.ToString(_localizationManager.Culture);
                }
            }
            set
            {
                // Same reject-and-refresh path as NumberOfItemsToFeed, using the
                // plausibility-limits validator.
                if (!string.IsNullOrEmpty(MethodsValidation.ValidateAutomaticFeederPlausibilityLimits(value)))
                {
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("PlausibilityLimits");
                    return;
                }
                using (new LockScope(Lock))
                {
                    if (_automaticFeederConfigurationProvider == null)
                    {
                        return;
                    }

                    // Parsed as an integer, so only whole-number limits reach
                    // ChangePlausibilityLimits.
                    var plausibilityLimits = NumberHelper.ParseInt(value);
                    if (plausibilityLimits == null)
                    {
                        return;
                    }

                    _automaticFeederConfigurationProvider.AutomaticFeederConfiguration = _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.ChangePlausibilityLimits(plausibilityLimits.Value);
                }
            }
        }

        public bool DischargeFeederAtTheEnd
        {
            get
            {
                using (new LockScope(Lock))
                {
                    return (_automaticFeederConfigurationProvider != null) && _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederDischarge;
                }
            }
            set
            {
                using (new LockScope(Lock))
                {
                    if (_automaticFeederConfigurationProvider == null)
                    {
                        return;
                    }

                    // Writes unconditionally, unlike IsFeederSupportEnabled, so assigning the
                    // current value still replaces the configuration.
                    _automaticFeederConfigurationProvider.AutomaticFeederConfiguration = _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.ChangeIsDischarged(value);
                }
            }
        }

        public string FeederFeedRate
        {
            get
            {
                // Shows the translated label of the current feed rate.
                // HandleAutomaticFeederFeedRateCommand compares this same label with the user's
                // pick.
                return Lock.DoSafe(() =>
                    _automaticFeederConfigurationProvider != null
                    ? MethodsValueTranslator.Translate(_automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederFeedRate)
                    : string.Empty);
            }
        }

        public ICommand FeedRateCommand { get; private set; }

        /// <summary>
        /// Only stores the flag and raises no notification; IsDefinable reads it on each get.
        /// </summary>
        public void SetDefinableToFalse(bool forceDefinableToFalse)
        {
            _forceDefinableToFalse = forceDefinableToFalse;
        }

        public bool IsPlausibilityDefinable
        {
            get 
            {
                // Not registered in the type descriptor, so it is reachable only as an ordinary
                // property.
                using (new LockScope(Lock))
                {
                    return (_automaticFeederConfigurationProvider != null) && _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederIsPlausibilityDefinable;
                }
            }
        }

        public void UpdateMethodReference(IWeighingMethod method)
        {
            // Unhooks the old method first, so one instance never listens to two methods and never
            // subscribes twice to the same one.
            if (_method != null)
            {
                _method.PropertyChanged -= OnMethodPropertyChanged;
            }

            _method = method;
            // The provider is null when the method does not implement the interface or is null.
            // The configuration getters then return false or an empty string, and the setters do
            // nothing.
            _automaticFeederConfigurationProvider = method as IAutomaticFeederConfigurationProvider;
            
            if (_method != null)
            {
                _method.PropertyChanged += OnMethodPropertyChanged;
            }
        }

        private void HandleAutomaticFeederFeedRateCommand()
        {

            // Keys are the translated labels, so a picked label maps straight back to its
            // FeedRate. If two rates translated to the same text, building the dictionary would
            // throw.
            var feedRateOptions = new Dictionary<string, FeedRate>
                                      {
                                          {MethodsValueTranslator.Translate(FeedRate.Off), FeedRate.Off},
                                          {MethodsValueTranslator.Translate(FeedRate.Optimal), FeedRate.Optimal},
                                          {MethodsValueTranslator.Translate(FeedRate.Slow), FeedRate.Slow},
                                          {MethodsValueTranslator.Translate(FeedRate.Safe), FeedRate.Safe}
                                      };

            // The current label is passed so the list can show the present choice. The callback
            // runs only if the user accepts.
            SelectValue(_localization.Translate("{MethodSettingsAutomaticFeederFeedRate}"), feedRateOptions.Keys, FeederFeedRate, selectedItem =>
            {
                using (new LockScope(Lock))
                {
                    FeedRate newFeedRate;
                    // Skips the write when there is no provider, no selection, the same rate as
                    // now, or a label not in the dictionary. For example, picking the label
                    // already shown changes nothing.
                    if (_automaticFeederConfigurationProvider != null && !string.IsNullOrEmpty(selectedItem) && selectedItem != FeederFeedRate && feedRateOptions.TryGetValue(selectedItem, out newFeedRate))
                    {
                        _automaticFeederConfigurationProvider.AutomaticFeederConfiguration = _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.ChangeFeedRate(newFeedRate);
                    }
                }
            });
        }

        private void OnMethodPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events that arrive after disposal are dropped, both here and again after being
            // re-posted below.
            if (IsDisposed)
            {
                return;
            }
            Dispatcher dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                // Re-posts the same call onto the UI thread and returns; the re-posted call passes
                // the access check and falls through to the switch.
                dispatcher.BeginInvoke(() => OnMethodPropertyChanged(sender, e));
                return;
            }
            switch (e.PropertyName)
            {
                // A new configuration object can change any of its fields, so every property
                // derived from it is re-announced.
                case "AutomaticFeederConfiguration":
                    OnPropertyChanged("FeederFeedRate");
                    OnPropertyChanged("IsFeederSupportEnabled");
                    OnPropertyChanged("NumberOfItemsToFeed");
                    OnPropertyChanged("PlausibilityLimits");
                    OnPropertyChanged("DischargeFeederAtTheEnd");
                    break;
            }

            // The original name is forwarded too, so a change to a method property reaches
            // listeners under the same name.
            OnPropertyChanged(e.PropertyName);
        }

        private void SelectValue(string title, IEnumerable<string> values, string current, Action<string> callback)
        {
            // The service reports whether the input was accepted; cancelled selections never reach
            // the callback.
            _selectionService.ShowSelection(title, values, current, (selection, isInputAccepted) =>
            {
                if (isInputAccepted)
                {
                    callback(selection);
                }
            });
        }

        private void BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(string propertyName)
        {
            // Raised later on the dispatcher rather than inside the running setter. The disposal
            // check is repeated because the view model may be disposed before the queued call
            // runs.
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                if (IsDisposed)
                {
                    return;
                }
                OnPropertyChanged(propertyName);
            });
        }

        #region fields

        /// <summary>
        /// Both refer to the same method object, or the provider is null; UpdateMethodReference
        /// sets them together.
        /// </summary>
        private IWeighingMethod _method;
        private IAutomaticFeederConfigurationProvider _automaticFeederConfigurationProvider;

        private readonly ISelectionService _selectionService;
        private readonly ILocalizationManager _localizationManager;
        private readonly ILocalization _localization;

        /// <summary>
        /// Plain UI state set from outside; unlike the configuration, these flags are not guarded
        /// by the lock.
        /// </summary>
        private bool _isEnabled;
        private bool _isLocked;
        private bool _forceDefinableToFalse;

        #endregion
    }
}
