/*
 * Lets the user switch the automatic zero function of the current weighing method on or off, set
 * its threshold, and save the change. On entering the context it reads the current task's method
 * under the service lock. From the method's lock state, the user's permission and the historicized
 * status it derives IsLocked and IsEnabled. It then fills a sorted list of unit selector items and
 * builds a threshold input seeded from the stored configuration. The on/off switch is read from
 * whether that input holds a weight. Accept saves an edited copy of the method only when the
 * threshold changed, and both commands leave the context, which releases the unit items and the
 * input model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupTaskZeroConfigurationViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Shared by all instances and filled once in the static constructor; each mapped name must
        /// match the property name used in OnPropertyChanged.
        /// </summary>
        private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<PopupTaskZeroConfigurationViewModel>
            TypeDescriptor = GetTypeDescriptor<PopupTaskZeroConfigurationViewModel>();

        private bool _disposed;
        private bool _isLocked;
        private bool _isEnabled;

        private ObservableCollection<GridSelectorItemViewModel> _availableUnits = new ObservableCollection<GridSelectorItemViewModel>();

        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        #region Construction and termination

        /// <summary>
        /// Initializes the type descriptor
        /// with definitions for all public properties of this type.
        /// </summary>
        static PopupTaskZeroConfigurationViewModel()
        {
            // Only this mapping supplies a setter, so IsAutomaticZeroEnabled is the one property
            // the view can write through the descriptor.
            TypeDescriptor.MapProperty(
                "IsAutomaticZeroEnabled",
                model => model.IsAutomaticZeroEnabled,
                (model, value) => model.IsAutomaticZeroEnabled = value);

            TypeDescriptor.MapProperty(
                "AvailableUnits",
                model => model.AvailableUnits);

            TypeDescriptor.MapProperty(
                "AutomaticZeroThresholdViewModel",
                model => model.AutomaticZeroThresholdViewModel);

            TypeDescriptor.MapProperty(
                "IsLocked",
                model => model.IsLocked);

            TypeDescriptor.MapProperty(
                "IsEnabled",
                model => model.IsEnabled);

            TypeDescriptor.MapProperty(
                "CancelCommand",
                model => model.CancelCommand);

            TypeDescriptor.MapProperty(
                "AcceptCommand",
                model => model.AcceptCommand);
        }

        public PopupTaskZeroConfigurationViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            CancelCommand = new RelayCommand(HandleCancelCommand);
            AcceptCommand = new RelayCommand(HandleAcceptCommand);
            // The validator is keyed by the text box name and reads the unit from
            // AutomaticZeroThresholdViewModel when it runs, so that model must exist; it is null
            // before OnEnterContext and after ReleaseResources.
            RegisterValidator("AutomaticZeroThresholdTextBox", (text, intermediate) => GuiValidationHelper.ValidateThreshold(text, AutomaticZeroThresholdViewModel.WeightUnit, intermediate));
        }

        #endregion


        #region Navigation

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();

            IWeighingTask weighingTask;
            IWeighingMethod method;
            bool permittedChangeZeroSettings;
            IEnumerable<WeightUnit> availableUnits;
            IAutomaticZeroTareConfigurationProvider provider;
            DefaultWeightUnitStringConverter weightUnitConverter;

            // All reads of the task and method happen inside this scope, and the lock is released
            // when the using block ends.
            using (var lockScope = new LockScope(ServiceLock.Instance))
            {
                weighingTask = _weighingTaskApplicationFacade.CurrentTask;
                method = weighingTask.Method;

                // The popup only informs the user; entering continues and the view still opens,
                // with IsEnabled computed as false below.
                if (method.Status == MethodStatus.Historicized)
                {
                    ServiceLocator.Default.GetInstance<IWeighingTaskGuiService>().
                        ShowMethodHistoricizedPopup();
                }

                permittedChangeZeroSettings = ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ConfigureZeroFunction);
                // Example: an unlocked method with permission gives IsLocked false and IsEnabled
                // true unless historicized, while a locked method, or a missing permission, gives
                // IsLocked true and IsEnabled false.
                IsLocked = method.Locked || !permittedChangeZeroSettings;
                IsEnabled = (method.Status != MethodStatus.Historicized) && !IsLocked;

                availableUnits = GetAvailableThresholdUnitsInSortedOrder(method);
                // Each unit becomes an enabled selector item labelled by WeightUnitStringMapper,
                // appended to the same collection that ReleaseResources empties on leaving.
                foreach (WeightUnit unit in availableUnits)
                {
                    _availableUnits.Add(new GridSelectorItemViewModel()
                    {
                        ItemContent = WeightUnitStringMapper.GetStringValue(unit),
                        IsEnabled = true,
                    });
                }

                // The cast assumes the method implements this provider interface; otherwise an
                // InvalidCastException ends the entry.
                provider = (IAutomaticZeroTareConfigurationProvider)method;
                weightUnitConverter = new DefaultWeightUnitStringConverter(method.CurrentCustomUnitDefinition);

                // The input accepts a weight when MethodsValidation returns a null or empty
                // message, checked with no custom unit definition, while the converter uses the
                // method's current custom unit definition.
                AutomaticZeroThresholdViewModel = new WeightInputViewModel(
                    (weightValue, weightUnit) => string.IsNullOrEmpty(MethodsValidation.ValidateThreshold(weightValue, weightUnit, (CustomUnitDefinition)null)),
                    weightUnitConverter)
                {
                    // The stored threshold becomes the starting weight, and IsAutomaticZeroEnabled
                    // is read back from this input's IsWeightSet.
                    Weight = provider.AutomaticZeroTareConfiguration.AutomaticZeroThreshold,
                };
            }

            // Assigned after the lock is released; it is the same collection instance exposed
            // through AvailableUnits.
            AutomaticZeroThresholdViewModel.AvailableUnits = _availableUnits;
            // A null property name notifies all bindings at once, so the view picks up the newly
            // created input model and the other values together.
            OnPropertyChanged(null);
            ShowView(ViewKeys.PopupTaskZeroConfiguration, navigationTicket);
        }

        private static IEnumerable<WeightUnit> GetAvailableThresholdUnitsInSortedOrder(IWeighingMethod method)
        {
            // ToList makes a copy, so sorting leaves the method's own collection untouched.
            var forSorting = method.AvailableThresholdUnits.ToList();
            forSorting.Sort(); // Sort enumerations ordered by their values.
            return forSorting;
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Only the unit items and the input model are released here; the facade is kept, and
            // re-entering rebuilds both.
            ReleaseResources();
        }

        public override void OnCancelEdit()
        {
            base.OnCancelEdit();

            // Runs after the base cancel to remove any validation message left by the threshold
            // text box.
            GuiValidationHelper.HideValidationMessageIfShown();
        }
        #endregion

        #region View model properties

        /// <summary>
        /// Gets or sets the value of switch (whether the automatic zero configuration is enabled).
        /// </summary>
        public bool IsAutomaticZeroEnabled
        {
            get
            {
                return AutomaticZeroThresholdViewModel.IsWeightSet;
            }

            set
            {
                // Nothing happens when the requested state equals the current one, so no change
                // notification is raised then.
                if (AutomaticZeroThresholdViewModel.IsWeightSet != value)
                {
                    if (value)
                    {
                        // Turn on => Set default threshold value of the current method
                        using (var lockScope = new LockScope(ServiceLock.Instance))
                        {
                            // The default is read through a second interface on the same method,
                            // under the lock; the cast assumes the method implements it.
                            var provider = (IAutomaticZeroTareConfigurationDefaultsProvider)_weighingTaskApplicationFacade.CurrentTask.Method;
                            AutomaticZeroThresholdViewModel.Weight = provider.DefaultAutomaticZeroThreshold;
                        }
                    }
                    else
                    {
                        // Turning off clears the weight, so a later Accept stores a null threshold
                        // if the stored one was set.
                        AutomaticZeroThresholdViewModel.Weight = null;
                    }

                    OnPropertyChanged("IsAutomaticZeroEnabled");
                }
            }
        }

        public WeightInputViewModel AutomaticZeroThresholdViewModel { get; private set; }

        public IEnumerable<GridSelectorItemViewModel> AvailableUnits
        {
            get { return _availableUnits; }
        }

        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }

            private set
            {
                if (_isLocked != value)
                {
                    _isLocked = value;
                    OnPropertyChanged("IsLocked");
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }

            private set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        #endregion

        #region Commands

        public ICommand CancelCommand { get; private set; }

        public ICommand AcceptCommand { get; private set; }

        private void HandleCancelCommand()
        {
            LeaveContext();
        }

        // Propagate the changes of the zero function configuration to the method configuration
        // => persist it and reload the configuration.
        private void HandleAcceptCommand()
        {
            var weighingMethodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();

            try
            {
                using (var lockScope = new LockScope(ServiceLock.Instance))
                {
                    IWeighingMethod method = _weighingTaskApplicationFacade.CurrentTask.Method;

                    var provider = (IAutomaticZeroTareConfigurationProvider)method;
                    // Example: stored threshold 5 g and input 5 g returns early without starting
                    // an edit, but the finally block still leaves the context.
                    if (provider.AutomaticZeroTareConfiguration.AutomaticZeroThreshold == AutomaticZeroThresholdViewModel.Weight)
                    {
                        return;
                    }

                    // Changes go to the editing instance from StartEdit, not to the live method.
                    // ChangeAutomaticZeroThreshold returns a configuration that must be assigned
                    // back.
                    IWeighingMethod editingMethod = weighingMethodService.StartEdit(method);
                    provider = (IAutomaticZeroTareConfigurationProvider)editingMethod;
                    provider.AutomaticZeroTareConfiguration = provider.AutomaticZeroTareConfiguration.ChangeAutomaticZeroThreshold(AutomaticZeroThresholdViewModel.Weight);
                    // Saving runs on the "BlockableBusinessWorker" worker while the busy indicator
                    // is shown, with SaveChanges itself wrapped by DoSafe on the service lock.
                    ServiceLocator.Default.GetInstance<IBusyIndicatorService>().ShowDuringAction(
                        ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker"),
                        () =>
                        {
                            ServiceLock.Instance.DoSafe(() => weighingMethodService.SaveChanges(editingMethod));
                        });
                }
            }
            finally
            {
                // The popup closes whether the method was unchanged, saved, or an exception came
                // from editing or saving.
                LeaveContext();
            }
        }

        #endregion

        #region IDisposable implementation

        private void ReleaseResources()
        {
            // Clear disposes each item but keeps the collection itself, so a later entry can
            // refill it.
            _availableUnits.Clear(disposeItems: true);

            // The null check lets this run twice, from leaving and again from Dispose, without
            // disposing the input model twice.
            if (AutomaticZeroThresholdViewModel != null)
            {
                AutomaticZeroThresholdViewModel.Dispose();
                AutomaticZeroThresholdViewModel = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The _disposed flag makes repeated Dispose calls do nothing for this class's own
            // resources after the first.
            if (disposing && !_disposed)
            {
                _disposed = true;

                ReleaseResources();

                // Unlike ReleaseResources, final disposal also disposes and drops the collection
                // itself.
                _availableUnits.Dispose();
                _availableUnits = null;

                _weighingTaskApplicationFacade = null;
            }
        }

        #endregion
    }
}
