/*
 * Backs the adjustment settings screen. On entering the context it loads the current adjustment
 * configuration from the adjustment service, builds a wizard whose stages depend on the strategy
 * (internal, external or none), and shows the view for the selected stage. Bindable properties
 * read and write through the active configuration. That configuration's PropertyChanged events are
 * forwarded to the view on the dispatcher thread. Switching strategy swaps the active
 * configuration, reusing the loaded internal or external instance when there is one. Confirm
 * saves; exit, GUI-operation cancel and protocol stage switches can ask about unsaved changes
 * first, and leaving the context releases the child view models and detaches from the
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Most members are usable only after OnEnterContext, which assigns the adjustment service,
    /// dispatcher, configuration and both child view models. IsExternalAdjustment,
    /// IsInternalAdjustment, ShouldPrintToStrip and BlockOnError read AdjustmentConfiguration
    /// without a null check, so they need a loaded configuration.
    /// </summary>
    public class UserAdjustmentSettingsViewModel : NavigatableViewModel
    {
        #region Static Members

        #region Fields

        /// <summary>
        /// Shared property map handed to the base constructor. It is built once, in the static
        /// constructor, before any instance exists.
        /// </summary>
        private static readonly ITypeDescriptor<UserAdjustmentSettingsViewModel> TypeDescriptor;

        #endregion

        #region Constructors

        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static UserAdjustmentSettingsViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<UserAdjustmentSettingsViewModel>();

            // Each entry ties a property name to a getter. The strings are the same ones this
            // class passes to OnPropertyChanged, so renaming a property means changing both the
            // map and every notification string.
            TypeDescriptor.MapProperty("WizardStagesViewModel", vm => vm.WizardStagesViewModel);
            TypeDescriptor.MapProperty("ProtocolConfigurationViewModel", vm => vm.ProtocolConfigurationViewModel);
            TypeDescriptor.MapProperty("Title", vm => vm.Title);
            TypeDescriptor.MapProperty("Strategy", vm => vm.Strategy);
            TypeDescriptor.MapProperty("IsExternalAdjustment", vm => vm.IsExternalAdjustment);
            TypeDescriptor.MapProperty("IsInternalAdjustment", vm => vm.IsInternalAdjustment);
            TypeDescriptor.MapProperty("AsFoundOrAsLeftActive", vm => vm.AsFoundOrAsLeftActive);
            TypeDescriptor.MapProperty("WarnLimitUnit", vm => vm.WarnLimitUnit);
            TypeDescriptor.MapProperty("ErrorLimitUnit", vm => vm.ErrorLimitUnit);
            TypeDescriptor.MapProperty("NumberOfStartTimes", vm => vm.NumberOfStartTimes);
            TypeDescriptor.MapProperty("NumberOfStartTimesGreaterThan0", vm => vm.NumberOfStartTimesGreaterThan0);
            TypeDescriptor.MapProperty("NumberOfStartTimesGreaterThan1", vm => vm.NumberOfStartTimesGreaterThan1);
            TypeDescriptor.MapProperty("NumberOfStartTimesGreaterThan2", vm => vm.NumberOfStartTimesGreaterThan2);
            TypeDescriptor.MapProperty("StartTime1", vm => vm.StartTime1);
            TypeDescriptor.MapProperty("StartTime2", vm => vm.StartTime2);
            TypeDescriptor.MapProperty("StartTime3", vm => vm.StartTime3);
            TypeDescriptor.MapProperty("IsTimeTriggerAllowed", vm => vm.IsTimeTriggerAllowed);
            TypeDescriptor.MapProperty("IsFactSwitchable", vm => vm.IsFactSwitchable);
            TypeDescriptor.MapProperty("IsStartAfterTemperatureChangeSwitchable", vm => vm.IsStartAfterTemperatureChangeSwitchable);
            TypeDescriptor.MapProperty("CannotConfigureAdjustment", vm => vm.CannotConfigureAdjustment);
            TypeDescriptor.MapProperty("CannotConfigureAdjustmentOrIsGwpModeEnabled", vm => vm.CannotConfigureAdjustmentOrIsGwpModeEnabled);
            TypeDescriptor.MapProperty("IsEditTestWeightsVisible", vm => vm.IsEditTestWeightsVisible);
            TypeDescriptor.MapProperty("IsBackFromPrintingSubViewVisible", vm => vm.IsBackFromPrintingSubViewVisible);
            TypeDescriptor.MapProperty("IsConfirmPrintingSubViewVisible", vm => vm.IsConfirmPrintingSubViewVisible);

            // Entries with a setter lambda are the properties the view can write back. Every
            // mapping above this one is read-only.
            TypeDescriptor.MapProperty("ShouldPrintToStrip", vm => vm.ShouldPrintToStrip, (vm, value) => vm.ShouldPrintToStrip = value);
            TypeDescriptor.MapProperty("AsFoundActive", vm => vm.AsFoundActive, (vm, value) => vm.AsFoundActive = value);
            TypeDescriptor.MapProperty("AsLeftActive", vm => vm.AsLeftActive, (vm, value) => vm.AsLeftActive = value);
            TypeDescriptor.MapProperty("WarnLimit", vm => vm.WarnLimit, (vm, value) => vm.WarnLimit = value);
            TypeDescriptor.MapProperty("ErrorLimit", vm => vm.ErrorLimit, (vm, value) => vm.ErrorLimit = value);
            TypeDescriptor.MapProperty("BlockOnError", vm => vm.BlockOnError, (vm, value) => vm.BlockOnError = value);
            TypeDescriptor.MapProperty("StartAfterLeveling", vm => vm.StartAfterLeveling, (vm, value) => vm.StartAfterLeveling = value);
            TypeDescriptor.MapProperty("StartAfterTemperatureChange", vm => vm.StartAfterTemperatureChange, (vm, value) => vm.StartAfterTemperatureChange = value);
            TypeDescriptor.MapProperty("ExecuteOnMonday", vm => vm.ExecuteOnMonday, (vm, value) => vm.ExecuteOnMonday = value);
            TypeDescriptor.MapProperty("ExecuteOnTuesday", vm => vm.ExecuteOnTuesday, (vm, value) => vm.ExecuteOnTuesday = value);
            TypeDescriptor.MapProperty("ExecuteOnWednesday", vm => vm.ExecuteOnWednesday, (vm, value) => vm.ExecuteOnWednesday = value);
            TypeDescriptor.MapProperty("ExecuteOnThursday", vm => vm.ExecuteOnThursday, (vm, value) => vm.ExecuteOnThursday = value);
            TypeDescriptor.MapProperty("ExecuteOnFriday", vm => vm.ExecuteOnFriday, (vm, value) => vm.ExecuteOnFriday = value);
            TypeDescriptor.MapProperty("ExecuteOnSaturday", vm => vm.ExecuteOnSaturday, (vm, value) => vm.ExecuteOnSaturday = value);
            TypeDescriptor.MapProperty("ExecuteOnSunday", vm => vm.ExecuteOnSunday, (vm, value) => vm.ExecuteOnSunday = value);

            // Commands are mapped read-only. Each instance is created once in the constructor and
            // never replaced.
            TypeDescriptor.MapProperty("ExitCommand", vm => vm.ExitCommand);
            TypeDescriptor.MapProperty("EditTestWeightsCommand", vm => vm.EditTestWeightsCommand);
            TypeDescriptor.MapProperty("ConfirmCommand", vm => vm.ConfirmCommand);
            TypeDescriptor.MapProperty("StrategyCommand", vm => vm.StrategyCommand);
            TypeDescriptor.MapProperty("NumberOfStartTimesCommand", vm => vm.NumberOfStartTimesCommand);
            TypeDescriptor.MapProperty("StartTime1Command", vm => vm.StartTime1Command);
            TypeDescriptor.MapProperty("StartTime2Command", vm => vm.StartTime2Command);
            TypeDescriptor.MapProperty("StartTime3Command", vm => vm.StartTime3Command);
            TypeDescriptor.MapProperty("BackFromPrintingSubViewCommand", vm => vm.BackFromPrintingSubViewCommand);
            TypeDescriptor.MapProperty("ConfirmPrintingSubViewCommand", vm => vm.ConfirmPrintingSubViewCommand);
        }

        #endregion

        #endregion

        #region Instance Members

        #region Constructors and Destructors

        /// <summary>
        /// Only stores the services and wires commands, validators and the GUI operation. Loading
        /// data and building child view models wait until OnEnterContext.
        /// </summary>
        public UserAdjustmentSettingsViewModel(IContext context, INavigationRoot navigationRoot, IWorker guiWorker, IMessageBoxGuiService messageBoxGuiService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // A null service argument throws through ThrowIfNull before any command or validator
            // is created.
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");

            ExitCommand = new RelayCommand(HandleExitCommand);
            EditTestWeightsCommand = new RelayCommand(HandleEditTestWeightsCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
            StrategyCommand = new RelayCommand(HandleStrategyCommand);
            NumberOfStartTimesCommand = new RelayCommand(HandleNumberOfStartTimesCommand);
            StartTime1Command = new RelayCommand(HandleStartTime1Command);
            StartTime2Command = new RelayCommand(HandleStartTime2Command);
            StartTime3Command = new RelayCommand(HandleStartTime3Command);
            BackFromPrintingSubViewCommand = new RelayCommand(HandleBackFromPrintingSubViewCommand);
            ConfirmPrintingSubViewCommand = new RelayCommand(HandleConfirmPrintingSubViewCommand);

            // Each limit's text box is validated against the other limit's current formatted text,
            // so warn and error tolerances are always checked as a pair. The intermediate flag
            // from the text box is passed through unchanged.
            RegisterValidator("WarnLimitTextBox", (text, intermediate) => GuiValidationHelper.ValidateInternalAdjustmentWarningTolerance(text, ErrorLimit, intermediate));
            RegisterValidator("ErrorLimitTextBox", (text, intermediate) => GuiValidationHelper.ValidateInternalAdjustmentErrorTolerance(text, WarnLimit, intermediate));

            // The operation only runs once OnEnterContext hands it to the operation controller.
            // StartHandler always agrees to start, and cancel requests from the controller go to
            // CancelGuiOperationHandler.
            _guiOperation = new GuiOperation(ServiceLocator.Default.GetInstance<ISyncWorker>("GuiWorker"), CancelGuiOperationHandler)
            {
                StartHandler = () => true
            };
        }

        #endregion

        #region Properties

        public ICommand BackFromPrintingSubViewCommand { get; private set; }

        public ICommand ConfirmCommand { get; private set; }

        public ICommand ConfirmPrintingSubViewCommand { get; private set; }

        /// <summary>
        /// One of seven weekday toggles that share the same pattern over the Weekdays flags of the
        /// internal configuration. At least one day must stay selected.
        /// </summary>
        public bool ExecuteOnFriday
        {
            get
            {
                // Tests the Friday bit. The result is false whenever the active configuration is
                // not internal, because InternalAdjustmentConfiguration is then null.
                return InternalAdjustmentConfiguration != null && (InternalAdjustmentConfiguration.Weekdays & SchedulingWeekdays.Friday) != 0;
            }

            set
            {
                // Unchanged values and non-internal strategies are ignored, so under external or
                // none the checkbox cannot alter anything.
                if (value == ExecuteOnFriday || InternalAdjustmentConfiguration == null)
                {
                    return;
                }

                if (value)
                {
                    InternalAdjustmentConfiguration.Weekdays |= SchedulingWeekdays.Friday;
                }
                else if (InternalAdjustmentConfiguration.Weekdays == SchedulingWeekdays.Friday)
                {
                    // Clearing the only remaining day is refused. With Weekdays equal to Friday
                    // alone, unchecking leaves the flags untouched, shows the message and queues a
                    // notification so the box shows checked again.
                    ShowLastDayMessageAndResetCheckbox("ExecuteOnFriday");
                }
                else
                {
                    // Removes only the Friday bit, so Monday|Friday becomes Monday.
                    InternalAdjustmentConfiguration.Weekdays &= ~SchedulingWeekdays.Friday;
                }

                // Raised on every path that gets here, including the refused one, where the getter
                // still reports true.
                OnPropertyChanged("ExecuteOnFriday");
            }
        }

        /// <summary>
        /// Same rule as the other weekday toggles: setting adds the Monday bit, and clearing
        /// removes it unless Monday is the only day left.
        /// </summary>
        public bool ExecuteOnMonday
        {
            get
            {
                return InternalAdjustmentConfiguration != null && (InternalAdjustmentConfiguration.Weekdays & SchedulingWeekdays.Monday) != 0;
            }

            set
            {
                if (value == ExecuteOnMonday || InternalAdjustmentConfiguration == null)
                {
                    return;
                }

                if (value)
                {
                    InternalAdjustmentConfiguration.Weekdays |= SchedulingWeekdays.Monday;
                }
                else if (InternalAdjustmentConfiguration.Weekdays == SchedulingWeekdays.Monday)
                {
                    // Weekdays equal to Monday alone, so unchecking is refused and the checkbox is
                    // reset through a queued notification.
                    ShowLastDayMessageAndResetCheckbox("ExecuteOnMonday");
                }
                else
                {
                    InternalAdjustmentConfiguration.Weekdays &= ~SchedulingWeekdays.Monday;
                }

                OnPropertyChanged("ExecuteOnMonday");
            }
        }

        /// <summary>
        /// Saturday toggle. The last remaining day cannot be cleared; the message box explains this
        /// instead.
        /// </summary>
        public bool ExecuteOnSaturday
        {
            get
            {
                return InternalAdjustmentConfiguration != null && (InternalAdjustmentConfiguration.Weekdays & SchedulingWeekdays.Saturday) != 0;
            }

            set
            {
                if (value == ExecuteOnSaturday || InternalAdjustmentConfiguration == null)
                {
                    return;
                }

                if (value)
                {
                    InternalAdjustmentConfiguration.Weekdays |= SchedulingWeekdays.Saturday;
                }
                else if (InternalAdjustmentConfiguration.Weekdays == SchedulingWeekdays.Saturday)
                {
                    ShowLastDayMessageAndResetCheckbox("ExecuteOnSaturday");
                }
                else
                {
                    InternalAdjustmentConfiguration.Weekdays &= ~SchedulingWeekdays.Saturday;
                }

                OnPropertyChanged("ExecuteOnSaturday");
            }
        }

        /// <summary>
        /// Sunday toggle. Adding is always allowed, and clearing is refused when Sunday is the only
        /// selected day.
        /// </summary>
        public bool ExecuteOnSunday
        {
            get
            {
                return InternalAdjustmentConfiguration != null && (InternalAdjustmentConfiguration.Weekdays & SchedulingWeekdays.Sunday) != 0;
            }

            set
            {
                if (value == ExecuteOnSunday || InternalAdjustmentConfiguration == null)
                {
                    return;
                }

                if (value)
                {
                    InternalAdjustmentConfiguration.Weekdays |= SchedulingWeekdays.Sunday;
                }
                else if (InternalAdjustmentConfiguration.Weekdays == SchedulingWeekdays.Sunday)
                {
                    ShowLastDayMessageAndResetCheckbox("ExecuteOnSunday");
                }
                else
                {
                    InternalAdjustmentConfiguration.Weekdays &= ~SchedulingWeekdays.Sunday;
                }

                OnPropertyChanged("ExecuteOnSunday");
            }
        }

        /// <summary>
        /// Thursday toggle, following the same guarded add and remove of a single bit in Weekdays.
        /// </summary>
        public bool ExecuteOnThursday
        {
            get
            {
                return InternalAdjustmentConfiguration != null && (InternalAdjustmentConfiguration.Weekdays & SchedulingWeekdays.Thursday) != 0;
            }

            set
            {
                if (value == ExecuteOnThursday || InternalAdjustmentConfiguration == null)
                {
                    return;
                }

                if (value)
                {
                    InternalAdjustmentConfiguration.Weekdays |= SchedulingWeekdays.Thursday;
                }
                else if (InternalAdjustmentConfiguration.Weekdays == SchedulingWeekdays.Thursday)
                {
                    ShowLastDayMessageAndResetCheckbox("ExecuteOnThursday");
                }
                else
                {
                    InternalAdjustmentConfiguration.Weekdays &= ~SchedulingWeekdays.Thursday;
                }

                OnPropertyChanged("ExecuteOnThursday");
            }
        }

        /// <summary>
        /// Tuesday toggle. With Tuesday|Wednesday selected, unchecking Tuesday leaves Wednesday;
        /// with Tuesday alone it is refused.
        /// </summary>
        public bool ExecuteOnTuesday
        {
            get
            {
                return InternalAdjustmentConfiguration != null && (InternalAdjustmentConfiguration.Weekdays & SchedulingWeekdays.Tuesday) != 0;
            }

            set
            {
                if (value == ExecuteOnTuesday || InternalAdjustmentConfiguration == null)
                {
                    return;
                }

                if (value)
                {
                    InternalAdjustmentConfiguration.Weekdays |= SchedulingWeekdays.Tuesday;
                }
                else if (InternalAdjustmentConfiguration.Weekdays == SchedulingWeekdays.Tuesday)
                {
                    ShowLastDayMessageAndResetCheckbox("ExecuteOnTuesday");
                }
                else
                {
                    InternalAdjustmentConfiguration.Weekdays &= ~SchedulingWeekdays.Tuesday;
                }

                OnPropertyChanged("ExecuteOnTuesday");
            }
        }

        /// <summary>
        /// Wednesday toggle, guarded like the others so Weekdays never becomes empty through this
        /// property.
        /// </summary>
        public bool ExecuteOnWednesday
        {
            get
            {
                return InternalAdjustmentConfiguration != null && (InternalAdjustmentConfiguration.Weekdays & SchedulingWeekdays.Wednesday) != 0;
            }

            set
            {
                if (value == ExecuteOnWednesday || InternalAdjustmentConfiguration == null)
                {
                    return;
                }

                if (value)
                {
                    InternalAdjustmentConfiguration.Weekdays |= SchedulingWeekdays.Wednesday;
                }
                else if (InternalAdjustmentConfiguration.Weekdays == SchedulingWeekdays.Wednesday)
                {
                    ShowLastDayMessageAndResetCheckbox("ExecuteOnWednesday");
                }
                else
                {
                    InternalAdjustmentConfiguration.Weekdays &= ~SchedulingWeekdays.Wednesday;
                }

                OnPropertyChanged("ExecuteOnWednesday");
            }
        }

        public ICommand ExitCommand { get; private set; }

        public ICommand NumberOfStartTimesCommand { get; private set; }

        /// <summary>
        /// True when the first start-time slot holds a value. The three GreaterThan flags each test
        /// one slot on its own and do not look at the others.
        /// </summary>
        public bool NumberOfStartTimesGreaterThan0
        {
            get
            {
                return InternalAdjustmentConfiguration != null && InternalAdjustmentConfiguration.StartTime1 != null;
            }
        }

        public bool NumberOfStartTimesGreaterThan1
        {
            get
            {
                return InternalAdjustmentConfiguration != null && InternalAdjustmentConfiguration.StartTime2 != null;
            }
        }

        public bool NumberOfStartTimesGreaterThan2
        {
            get
            {
                return InternalAdjustmentConfiguration != null && InternalAdjustmentConfiguration.StartTime3 != null;
            }
        }

        public ICommand StartTime1Command { get; private set; }

        public ICommand StartTime2Command { get; private set; }

        public ICommand StartTime3Command { get; private set; }

        public ICommand StrategyCommand { get; private set; }

        public ICommand EditTestWeightsCommand { get; private set; }

        /// <summary>
        /// The view model owns this instance. Replacing it disposes the previous one, and it is set
        /// to null in ReleaseResources.
        /// </summary>
        public WizardStagesViewModel WizardStagesViewModel
        {
            get
            {
                return _wizardStagesViewModel;
            }

            private set
            {
                // Reassigning the same instance is ignored so the live view model is not disposed.
                if (ReferenceEquals(_wizardStagesViewModel, value))
                {
                    return;
                }

                if (_wizardStagesViewModel != null)
                {
                    _wizardStagesViewModel.Dispose();
                }

                _wizardStagesViewModel = value;
                OnPropertyChanged("WizardStagesViewModel");
            }
        }

        /// <summary>
        /// Created in OnEnterContext and set to null in ReleaseResources. Its setter raises no
        /// notification of its own; the view picks it up through the all-properties refresh in
        /// UpdateAllProperties.
        /// </summary>
        public ProtocolConfigurationViewModel<AdjustmentProtocolSection> ProtocolConfigurationViewModel { get; private set; }

        public string Title
        {
            get
            {
                // A prefix P and strategy S give "P - S". Title has no notification of its own, so
                // it only refreshes through UpdateAllProperties.
                return StringHelper.Format("{0} - {1}", _titlePrefix, Strategy);
            }
        }

        /// <summary>
        /// Holds the translated strategy name, not the enum value. HandleStrategyCommand compares
        /// it against TranslateStrategy results and the selection list.
        /// </summary>
        public string Strategy { get; private set; }

        public bool IsExternalAdjustment
        {
            get
            {
                return AdjustmentConfiguration.AdjustmentType == AdjustmentType.External;
            }
        }

        public bool IsInternalAdjustment
        {
            get
            {
                return AdjustmentConfiguration.AdjustmentType == AdjustmentType.Internal;
            }
        }

        /// <summary>
        /// Writes straight into the active configuration of any strategy. The setter raises nothing
        /// itself, so the view only learns of a change through OnAdjustmentPropertyChanged.
        /// </summary>
        public bool ShouldPrintToStrip
        {
            get
            {
                return AdjustmentConfiguration.ShouldPrintToStrip;
            }

            set
            {
                AdjustmentConfiguration.ShouldPrintToStrip = value;
            }
        }

        /// <summary>
        /// Reads false and ignores writes unless the active configuration is internal. The same
        /// holds for AsLeftActive below.
        /// </summary>
        public bool AsFoundActive
        {
            get
            {
                return InternalAdjustmentConfiguration != null && InternalAdjustmentConfiguration.AsFoundActive;
            }

            set
            {
                if (InternalAdjustmentConfiguration == null)
                {
                    return;
                }

                InternalAdjustmentConfiguration.AsFoundActive = value;
            }
        }

        public bool AsLeftActive
        {
            get
            {
                return InternalAdjustmentConfiguration != null && InternalAdjustmentConfiguration.AsLeftActive;
            }

            set
            {
                if (InternalAdjustmentConfiguration == null)
                {
                    return;
                }

                InternalAdjustmentConfiguration.AsLeftActive = value;
            }
        }

        /// <summary>
        /// Derived from the two flags above. OnAdjustmentPropertyChanged raises it whenever the
        /// configuration reports either source property changed.
        /// </summary>
        public bool AsFoundOrAsLeftActive
        {
            get
            {
                return AsFoundActive || AsLeftActive;
            }
        }

        public string WarnLimit
        {
            get
            {
                var internalAdjustmentConfiguration = InternalAdjustmentConfiguration;
                // Empty text when there is no internal configuration or no stored warn limit.
                // Otherwise the stored weight is formatted by WeightHelper.
                return internalAdjustmentConfiguration == null || internalAdjustmentConfiguration.WarnLimit == null
                           ? string.Empty
                           : WeightHelper.GetFormattedWeight(internalAdjustmentConfiguration.WarnLimit, 3);
            }

            set
            {
                // A non-empty message from the validator means the text is rejected and nothing is
                // stored. A notification is queued so the view reads back the stored value after
                // this set call has returned, and it is skipped if the view model was disposed
                // meanwhile.
                if (!String.IsNullOrEmpty(AdjustmentValidation.ValidateInternalAdjustmentWarningTolerance(value, ErrorLimit)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("WarnLimit");
                        }
                    });
                    return;
                }

                // The normalized value is stored as returned, null included, because the warn
                // limit is nullable.
                if (InternalAdjustmentConfiguration != null)
                {
                    InternalAdjustmentConfiguration.WarnLimit = WeightHelper.GetWeightValueNormalized(value);
                }
            }
        }

        public string WarnLimitUnit
        {
            get
            {
                // Null when not internal. Otherwise the stored unit is mapped to its display
                // string.
                return InternalAdjustmentConfiguration == null ? null : WeightUnitStringMapper.GetStringValue(InternalAdjustmentConfiguration.WarnLimitUnit);
            }

            set
            {
                if (InternalAdjustmentConfiguration != null)
                {
                    // A null text is mapped as an empty string before lookup.
                    InternalAdjustmentConfiguration.WarnLimitUnit = WeightUnitStringMapper.GetWeightUnit(value ?? string.Empty);
                }
            }
        }

        public string ErrorLimit
        {
            get
            {
                // Unlike WarnLimit, this getter passes the stored value to the formatter without a
                // null check, because the error limit is written as a plain decimal.
                return InternalAdjustmentConfiguration == null ? string.Empty : WeightHelper.GetFormattedWeight(InternalAdjustmentConfiguration.ErrorLimit, 3);
            }

            set
            {
                // Validated against the current WarnLimit text. A rejected value queues a
                // notification so the view restores the stored value, just as in WarnLimit.
                if (!String.IsNullOrEmpty(AdjustmentValidation.ValidateInternalAdjustmentErrorTolerance(value, WarnLimit)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("ErrorLimit");
                        }
                    });
                    return;
                }

                if (InternalAdjustmentConfiguration != null)
                {
                    decimal? weightValue = WeightHelper.GetWeightValueNormalized(value);
                    // A null normalized value leaves the stored error limit unchanged instead of
                    // clearing it.
                    if (weightValue != null)
                    {
                        InternalAdjustmentConfiguration.ErrorLimit = (decimal) weightValue;
                    }
                }
            }
        }

        public string ErrorLimitUnit
        {
            get
            {
                return InternalAdjustmentConfiguration == null ? null : WeightUnitStringMapper.GetStringValue(InternalAdjustmentConfiguration.ErrorLimitUnit);
            }

            set
            {
                if (InternalAdjustmentConfiguration != null)
                {
                    InternalAdjustmentConfiguration.ErrorLimitUnit = WeightUnitStringMapper.GetWeightUnit(value ?? string.Empty);
                }
            }
        }

        /// <summary>
        /// Applies to every strategy, since it goes through the base configuration type.
        /// </summary>
        public bool BlockOnError
        {
            get
            {
                return AdjustmentConfiguration.BlockOnError;
            }

            set
            {
                AdjustmentConfiguration.BlockOnError = value;
            }
        }

        /// <summary>
        /// Internal-only. It reads false and ignores writes otherwise, as does
        /// StartAfterTemperatureChange below.
        /// </summary>
        public bool StartAfterLeveling
        {
            get
            {
                return InternalAdjustmentConfiguration != null && InternalAdjustmentConfiguration.StartAfterLeveling;
            }

            set
            {
                if (InternalAdjustmentConfiguration == null)
                {
                    return;
                }

                InternalAdjustmentConfiguration.StartAfterLeveling = value;
            }
        }

        public bool StartAfterTemperatureChange
        {
            get
            {
                return InternalAdjustmentConfiguration != null && InternalAdjustmentConfiguration.StartAfterTemperatureChange;
            }

            set
            {
                if (InternalAdjustmentConfiguration == null)
                {
                    return;
                }

                InternalAdjustmentConfiguration.StartAfterTemperatureChange = value;
            }
        }

        public string NumberOfStartTimes
        {
            get
            {
                // Slots are checked in order and the first empty one ends the count. With
                // StartTime1 and StartTime2 set and StartTime3 null, the result is the text for 2;
                // with StartTime1 null it is the text for 0, whatever the other slots hold.
                return !NumberOfStartTimesGreaterThan0
                           ? TranslateNumberOfStartTimes(0)
                           : (!NumberOfStartTimesGreaterThan1 ? TranslateNumberOfStartTimes(1) : (!NumberOfStartTimesGreaterThan2 ? TranslateNumberOfStartTimes(2) : TranslateNumberOfStartTimes(3)));
            }
        }

        public string StartTime1
        {
            get
            {
                var internalAdjustmentConfiguration = InternalAdjustmentConfiguration;
                // The stored TimeSpan is added to today's midnight so it can be formatted as a
                // time of day; 12:00:00 becomes today at noon. An empty or missing slot gives
                // empty text.
                return internalAdjustmentConfiguration == null || internalAdjustmentConfiguration.StartTime1 == null
                           ? string.Empty
                           : DateTimeExtensions.ToTimeString(DateTime.Today.Add((TimeSpan)internalAdjustmentConfiguration.StartTime1));
            }
        }

        public string StartTime2
        {
            get
            {
                var internalAdjustmentConfiguration = InternalAdjustmentConfiguration;
                // Second slot, formatted the same way as StartTime1.
                return internalAdjustmentConfiguration == null || internalAdjustmentConfiguration.StartTime2 == null
                           ? string.Empty
                           : DateTimeExtensions.ToTimeString(DateTime.Today.Add((TimeSpan)internalAdjustmentConfiguration.StartTime2));
            }
        }

        public string StartTime3
        {
            get
            {
                var internalAdjustmentConfiguration = InternalAdjustmentConfiguration;
                // Third slot, formatted the same way as StartTime1.
                return internalAdjustmentConfiguration == null || internalAdjustmentConfiguration.StartTime3 == null
                           ? string.Empty
                           : DateTimeExtensions.ToTimeString(DateTime.Today.Add((TimeSpan)internalAdjustmentConfiguration.StartTime3));
            }
        }

        /// <summary>
        /// Set only in UpdateAllProperties, from the loadcell settings combined with IsFactAllowed.
        /// </summary>
        public bool IsTimeTriggerAllowed
        {
            get
            {
                return _isTimeTriggerAllowed;
            }

            private set
            {
                if (_isTimeTriggerAllowed == value)
                {
                    return;
                }

                _isTimeTriggerAllowed = value;
                OnPropertyChanged("IsTimeTriggerAllowed");
            }
        }

        public bool IsFactAllowed
        {
            get
            {
                return _isFactAllowed;
            }

            private set
            {
                if (_isFactAllowed == value)
                {
                    return;
                }

                _isFactAllowed = value;
                OnPropertyChanged("IsFactAllowed");
            }
        }

        public bool IsFactSwitchable
        {
            get
            {
                return _isFactSwitchable;
            }

            private set
            {
                if (_isFactSwitchable == value)
                {
                    return;
                }

                _isFactSwitchable = value;
                OnPropertyChanged("IsFactSwitchable");
            }
        }

        public bool IsStartAfterTemperatureChangeSwitchable
        {
            get
            {
                return _isStartAfterTemperatureChangeSwitchable;
            }

            private set
            {
                if (_isStartAfterTemperatureChangeSwitchable == value)
                {
                    return;
                }

                _isStartAfterTemperatureChangeSwitchable = value;
                OnPropertyChanged("IsStartAfterTemperatureChangeSwitchable");
            }
        }

        /// <summary>
        /// Assigned once per OnEnterContext and has no notification of its own. The view sees it
        /// through the all-properties refresh that OnEnterContext triggers afterwards.
        /// </summary>
        public bool CannotConfigureAdjustment { get; private set; }

        /// <summary>
        /// True when the user lacks the configure permission or GWP approved mode is on. It is
        /// assigned after CannotConfigureAdjustment and derived from it.
        /// </summary>
        public bool CannotConfigureAdjustmentOrIsGwpModeEnabled { get; private set; }

        public bool IsEditTestWeightsVisible
        {
            get
            {
                return _isEditTestWeightsVisible;
            }

            private set
            {
                if (_isEditTestWeightsVisible == value)
                {
                    return;
                }

                _isEditTestWeightsVisible = value;
                OnPropertyChanged("IsEditTestWeightsVisible");
                // Raising "IsMoreVisible" as well makes bindings on that name re-read whenever
                // test-weight visibility flips.
                OnPropertyChanged("IsMoreVisible");
            }
        }

        /// <summary>
        /// Turned on when the protocol section subview opens. It is turned off when that subview is
        /// confirmed or left, or when another wizard stage is shown.
        /// </summary>
        public bool IsBackFromPrintingSubViewVisible
        {
            get
            {
                return _isBackFromPrintingSubViewVisible;
            }

            private set
            {
                if (_isBackFromPrintingSubViewVisible == value)
                {
                    return;
                }

                _isBackFromPrintingSubViewVisible = value;
                OnPropertyChanged("IsBackFromPrintingSubViewVisible");
            }
        }

        public bool IsConfirmPrintingSubViewVisible
        {
            get
            {
                return _isConfirmPrintingSubViewVisible;
            }

            private set
            {
                if (_isConfirmPrintingSubViewVisible == value)
                {
                    return;
                }

                _isConfirmPrintingSubViewVisible = value;
                OnPropertyChanged("IsConfirmPrintingSubViewVisible");
            }
        }

        /// <summary>
        /// Moves the PropertyChanged subscription with the value, so only the active configuration
        /// feeds OnAdjustmentPropertyChanged. Assigning null detaches it.
        /// </summary>
        private BaseAdjustmentConfiguration AdjustmentConfiguration
        {
            get
            {
                return _adjustmentConfiguration;
            }

            set
            {
                // The same instance is ignored so the handler is never attached twice.
                if (ReferenceEquals(_adjustmentConfiguration, value))
                {
                    return;
                }

                if (_adjustmentConfiguration != null)
                {
                    _adjustmentConfiguration.PropertyChanged -= OnAdjustmentPropertyChanged;
                }

                _adjustmentConfiguration = value;

                if (_adjustmentConfiguration != null)
                {
                    _adjustmentConfiguration.PropertyChanged += OnAdjustmentPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Null for external and none strategies. Most internal-only members guard on this before
        /// touching the configuration.
        /// </summary>
        private InternalAdjustmentConfiguration InternalAdjustmentConfiguration
        {
            get
            {
                return AdjustmentConfiguration as InternalAdjustmentConfiguration;
            }
        }

        #endregion

        #region Methods

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Starts the GUI operation first, so cancel requests from the operation controller
            // reach CancelGuiOperationHandler while the screen is shown.
            ServiceLocator.Default.GetInstance<IOperationControllerGuiService>().Start(_guiOperation, true);

            _adjustmentService = ServiceLocator.Default.GetInstance<IAdjustmentService>();
            // Captured for OnAdjustmentPropertyChanged and ShowLastDayMessageAndResetCheckbox,
            // which marshal onto it.
            _dispatcher = Application.Current.Dispatcher;
            // Must come before UpdateWizardStages and UpdateAllProperties below, since both read
            // AdjustmentConfiguration.
            UpdateAdjustment();

            // Created before the wizard because ConfirmWizardStageSelectionChange and
            // ShowWizardStage use it.
            ProtocolConfigurationViewModel = new ProtocolConfigurationViewModel<AdjustmentProtocolSection>(ShowSubViewProtocolConfigurationBlock, _guiWorker, _messageBoxGuiService, BlUtilities.Localization);

            WizardStagesViewModel = new WizardStagesViewModel(ConfirmWizardStageSelectionChange)
            {
                IsShownAsEditor = true
            };
            // Builds the stages for the loaded strategy and selects stage 1 before the handler on
            // the next line is attached, so that initial selection is not handled here.
            UpdateWizardStages();
            WizardStagesViewModel.StageSelectionChanged += OnWizardStagesViewModelStageSelectionChanged;

            _titlePrefix = LocalizationHelper.Translate("{UserAdjustmentSettingsTitlePrefix}");
            UpdateAvailableStrategies();
            UpdateStartTimes();

            // The permission check is made once per entry; later permission changes are not seen
            // until the context is entered again.
            CannotConfigureAdjustment = !ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ConfigureAdjustment);
            CannotConfigureAdjustmentOrIsGwpModeEnabled = CannotConfigureAdjustment || ServiceLocator.Default.GetInstance<IQualityStateService>().GwpApprovedModeEnabled;

            ProtocolConfigurationViewModel.IsEnabled = !CannotConfigureAdjustment;
            ProtocolConfigurationViewModel.IsLocked = CannotConfigureAdjustment;

            // Refreshes all bindings after the permission flags are assigned, because those
            // auto-properties raise nothing themselves.
            UpdateAllProperties(TranslateStrategy(AdjustmentConfiguration.AdjustmentType));

            ShowView(ViewKeys.UserAdjustmentSettings, navigationTicket);
            ShowView(ViewKeys.UserAdjustmentSettingsWizardStages, navigationTicket);
            ShowView(ViewKeys.UserAdjustmentSettingsWorkActions, navigationTicket);

            // Shows the current stage's view directly, because the selection made during
            // UpdateWizardStages happened before StageSelectionChanged was handled.
            ShowWizardStage(WizardStagesViewModel.SelectedStageNumber);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Stops the GUI operation before releasing resources, so no further cancel request
            // reaches a released view model.
            _guiOperation.Stop();

            ReleaseResources();
        }

        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            // Also hides any validation message still shown for the limit text boxes.
            GuiValidationHelper.HideValidationMessageIfShown();
        }

        /// <summary>
        /// Shown when the user tries to clear the only selected weekday. It uses the message box
        /// service from the service locator rather than the injected one.
        /// </summary>
        private void ShowLastDayMessageAndResetCheckbox(string checkboxName)
        {
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(LocalizationHelper.Translate("{UserAdjustmentSettingsLastWeekdayMessageBoxTitle}"),
                                                                      MessageBoxIcon.Critical, null, new[] { Workaction.Close },
                                                                      LocalizationHelper.Translate("{UserAdjustmentSettingsLastWeekdayMessageBoxMessage}"), null);

            // Queued so the notification reaches the checkbox after the current binding update.
            // The getter then reports the unchanged bit and the box shows checked again. This
            // needs _dispatcher, which OnEnterContext assigns.
            _dispatcher.BeginInvoke(() => OnPropertyChanged(checkboxName));
        }

        private void UpdateAdjustment()
        {
            // Remembers the loaded instance. HasNoChanges and SaveAllChanges compare the active
            // configuration against this reference.
            _originalAdjustmentConfiguration = _adjustmentService.AdjustmentConfiguration;
            AdjustmentConfiguration = _originalAdjustmentConfiguration;

            // Caches the loaded configuration under its kind so HandleStrategyCommand can switch
            // back to it instead of creating a new one. For the none strategy neither cache is
            // filled.
            if (IsInternalAdjustment)
            {
                _internalAdjustmentConfiguration = _originalAdjustmentConfiguration as InternalAdjustmentConfiguration;
            }
            else if (IsExternalAdjustment)
            {
                _externalAdjustmentConfiguration = _originalAdjustmentConfiguration as ExternalAdjustmentConfiguration;
            }
        }

        /// <summary>
        /// Passed to WizardStagesViewModel as its confirmation hook. confirmChange(false) keeps the
        /// current stage; true lets the switch proceed.
        /// </summary>
        private void ConfirmWizardStageSelectionChange(Action<Boolean> confirmChange)
        {
            // Only unconfirmed level-1 edits in the protocol section lead to a prompt; otherwise
            // the switch is confirmed at once.
            if (ProtocolConfigurationViewModel.HasUnconfirmedChangesLevel1)
            {
                GlobalDialogs.AskApplyChanges((Workaction workaction) =>
                {
                    if (workaction == Workaction.Cancel)
                    {
                        confirmChange(false); //Revert
                    }
                    else
                    {
                        // Apply keeps the edits and Discard drops them. Level 1 is closed before
                        // level 0 either way.
                        bool saveChanges = (workaction != Workaction.Discard);
                        ProtocolConfigurationViewModel.EndEditLevel1(saveChanges);
                        ProtocolConfigurationViewModel.EndEditLevel0(saveChanges);
                        confirmChange(true); //Confirm
                    }
                });
            }
            else
            {
                confirmChange(true);
            }
        }

        /// <summary>
        /// Internal gets five stages, external two, and any other type one. These counts must match
        /// the stage-to-view map in ShowWizardStage.
        /// </summary>
        private void UpdateWizardStages()
        {
            ObservableCollection<WizardStageViewModel> wizardStageViewModels;
            if (AdjustmentConfiguration.AdjustmentType == AdjustmentType.Internal)
            {
                wizardStageViewModels = new ObservableCollection<WizardStageViewModel>();
                
                wizardStageViewModels.Add(new WizardStageViewModel(LocalizationHelper.Translate("{UserAdjustmentSettingsWizardStep1}")));
                wizardStageViewModels.Add(new WizardStageViewModel(LocalizationHelper.Translate("{UserAdjustmentSettingsWizardStep2}")));
                wizardStageViewModels.Add(new WizardStageViewModel(LocalizationHelper.Translate("{UserAdjustmentSettingsWizardStep3}")));
                wizardStageViewModels.Add(new WizardStageViewModel(LocalizationHelper.Translate("{UserAdjustmentSettingsWizardStep4}")));
                wizardStageViewModels.Add(new WizardStageViewModel(LocalizationHelper.Translate("{UserAdjustmentSettingsWizardStep5Printing}")));
            }
            else if (AdjustmentConfiguration.AdjustmentType == AdjustmentType.External)
            {
                wizardStageViewModels = new ObservableCollection<WizardStageViewModel>();
                
                wizardStageViewModels.Add(new WizardStageViewModel(LocalizationHelper.Translate("{UserAdjustmentSettingsWizardStep1}")));
                wizardStageViewModels.Add(new WizardStageViewModel(LocalizationHelper.Translate("{UserAdjustmentSettingsWizardStep2Printing}")));
            }
            else
            {
                wizardStageViewModels = new ObservableCollection<WizardStageViewModel>();
                
                wizardStageViewModels.Add(new WizardStageViewModel(LocalizationHelper.Translate("{UserAdjustmentSettingsWizardStep1}")));
            }

            WizardStagesViewModel.AssignWizardStages(wizardStageViewModels);
            // Always returns to stage 1, so changing strategy brings the wizard back to the
            // strategy page.
            WizardStagesViewModel.SelectedStageNumber = 1;
        }

        /// <summary>
        /// Builds the selection list in the order internal, external, none. None is offered only
        /// when the loadcell is not legal for trade, and the list is empty if no condition holds.
        /// </summary>
        private void UpdateAvailableStrategies()
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            _availableStrategies = new List<string>();
            
            if (loadcellSettings.IsInternalAdjustmentAllowed)
            {
                _availableStrategies.Add(TranslateStrategy(AdjustmentType.Internal));
            }
            
            if (loadcellSettings.IsExternalAdjustmentAllowed)
            {
                _availableStrategies.Add(TranslateStrategy(AdjustmentType.External));
            }

            if (!loadcellSettings.IsLegalForTrade)
            {
                _availableStrategies.Add(TranslateStrategy(AdjustmentType.None));
            }
        }

        private void UpdateStartTimes()
        {
            // The position of each entry equals its count, which HandleNumberOfStartTimesCommand
            // relies on when it maps the selection back through IndexOf.
            _availableNumbersOfStartTimes = new List<string>
            {
                TranslateNumberOfStartTimes(0),
                TranslateNumberOfStartTimes(1),
                TranslateNumberOfStartTimes(2),
                TranslateNumberOfStartTimes(3)
            };
            // Values written into a slot when it is enabled: 08:00, 12:00 and 16:00.
            _startTime1Default = new TimeSpan(8, 0, 0);
            _startTime2Default = new TimeSpan(12, 0, 0);
            _startTime3Default = new TimeSpan(16, 0, 0);
        }

        private void UpdateAllProperties(string strategy)
        {
            Strategy = strategy;
            // A null name is the INotifyPropertyChanged convention for all properties, so every
            // binding re-reads after the strategy and configuration change.
            OnPropertyChanged(null);

            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            IsFactAllowed = loadcellSettings.IsFactAllowed;
            IsFactSwitchable = loadcellSettings.IsFactSwitchable;
            IsStartAfterTemperatureChangeSwitchable = !loadcellSettings.IsLegalForTradeConfigured;
            // Relies on IsFactAllowed having been assigned on the line above.
            IsTimeTriggerAllowed = IsFactAllowed && loadcellSettings.IsFactTimeTriggerAllowed;
        }

        private void ShowWizardStage(int stageNumber)
        {
            var numberOfWizardStages = WizardStagesViewModel.WizardStages.Count;
            // Stage numbers are 1-based, and anything outside 1..count throws. Under the none
            // strategy only stage 1 exists.
            if (stageNumber < 1 || stageNumber > numberOfWizardStages)
            {
                throw new ArgumentOutOfRangeException("stageNumber");
            }

            // Internal maps stages 1 to 5 to strategy, specification, error management, planning
            // and protocol configuration. Other strategies map stage 2 to protocol configuration;
            // for the none strategy the range check admits only stage 1.
            var viewMap = new Dictionary<int, string>();
            viewMap.Add(1, ViewKeys.UserAdjustmentSettingsStrategy);
            if (IsInternalAdjustment)
            {
                viewMap.Add(2, ViewKeys.UserAdjustmentSettingsSpecification);
                viewMap.Add(3, ViewKeys.UserAdjustmentSettingsErrorManagement);
                viewMap.Add(4, ViewKeys.UserAdjustmentSettingsPlanning);
                viewMap.Add(5, ViewKeys.UserAdjustmentSettingsProtocolConfiguration);
            }
            else
            {
                viewMap.Add(2, ViewKeys.UserAdjustmentSettingsProtocolConfiguration);
            }
            var viewKey = viewMap[stageNumber];

            // The test-weight button appears only on the strategy page of the external strategy.
            IsEditTestWeightsVisible = IsExternalAdjustment && viewKey == ViewKeys.UserAdjustmentSettingsStrategy;
            // The printing subview buttons stay on only if the protocol configuration stage is
            // shown and they were already on. Any other stage turns them off.
            IsBackFromPrintingSubViewVisible = viewKey == ViewKeys.UserAdjustmentSettingsProtocolConfiguration && IsBackFromPrintingSubViewVisible;
            IsConfirmPrintingSubViewVisible = viewKey == ViewKeys.UserAdjustmentSettingsProtocolConfiguration && IsConfirmPrintingSubViewVisible;

            if (viewKey == ViewKeys.UserAdjustmentSettingsProtocolConfiguration)
            {
                var protocolConfigurationProvider = new AdjustmentProtocolConfigurationViewModelAdapter(_guiWorker);
                // Opens a level-0 edit of the protocol section on the active configuration. The
                // cast throws InvalidCastException if that configuration does not implement the
                // provider interface.
                ProtocolConfigurationViewModel.BeginEditLevel0(protocolConfigurationProvider, (IProtocolSectionConfigurationProvider<AdjustmentProtocolSection>)AdjustmentConfiguration);
            }
            else
            {
                // Any other stage closes both edit levels with true, level 1 first.
                ProtocolConfigurationViewModel.EndEditLevel1(true);
                ProtocolConfigurationViewModel.EndEditLevel0(true);
            }

            ShowView(viewKey, new NavigationTicket());
        }

        /// <summary>
        /// Callback given to ProtocolConfigurationViewModel for opening a section. It shows both
        /// subview buttons and begins a level-1 edit before switching the view.
        /// </summary>
        private void ShowSubViewProtocolConfigurationBlock()
        {
            IsBackFromPrintingSubViewVisible = true;
            IsConfirmPrintingSubViewVisible = true;

            ProtocolConfigurationViewModel.BeginEditLevel1();
            ShowView(ViewKeys.UserAdjustmentSettingsProtocolSection, new NavigationTicket());
        }

        private void CancelGuiOperationHandler(Action<bool> cancelGuiOperationCallback, bool forceCancel)
        {
            var myDispatcher = Application.Current.Dispatcher;
            // Re-posts itself to the UI dispatcher when called from another thread, so dialogs and
            // navigation run on the UI thread.
            if (!myDispatcher.CheckAccess())
            {
                myDispatcher.BeginInvoke(() => CancelGuiOperationHandler(cancelGuiOperationCallback, forceCancel));
                return;
            }

            // A forced cancel, or one with nothing changed, leaves without asking.
            if (forceCancel || HasNoChanges())
            {
                LeaveContext();

                // The busy indicator stays up until the operation controller reports a transition
                // state other than TransitionFinished; see
                // OperationControllerOnTransitionStateChangedDuringCancel.
                var busyIndicatorGuid = ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Show();
                EventHandler<TransitionStateChangeEventArgs> handler = null; // required for self-removing trick below
                // The lambda captures the variable, not its value, so when it runs it passes its
                // own delegate on and can be unsubscribed from inside.
                handler = (sender, args) => OperationControllerOnTransitionStateChangedDuringCancel(handler, busyIndicatorGuid, args);
                ServiceLocator.Default.GetInstance<IOperationControllerGuiService>().TransitionStateChanged += handler;

                // True tells the controller the cancel goes ahead.
                cancelGuiOperationCallback(true);
            }
            else
            {
                // With unsaved changes the user chooses: Apply saves, Discard reloads from the
                // service, and Cancel keeps the screen open.
                GlobalDialogs.AskApplyChanges(workaction =>
                {
                    if (workaction == Workaction.Apply)
                    {
                        SaveAllChanges();
                    }
                    else if (workaction == Workaction.Discard)
                    {
                        DiscardAllChanges();
                    }

                    if (workaction != Workaction.Cancel)
                    {
                        LeaveContext();
                    }

                    // The busy indicator and transition handler are set up for every answer,
                    // Cancel included.
                    var busyIndicatorGuid = ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Show();
                    EventHandler<TransitionStateChangeEventArgs> handler = null; // required for self-removing trick below
                    handler = (sender, args) => OperationControllerOnTransitionStateChangedDuringCancel(handler, busyIndicatorGuid, args);
                    ServiceLocator.Default.GetInstance<IOperationControllerGuiService>().TransitionStateChanged += handler;

                    // A Cancel answer passes false, refusing the controller's cancel request.
                    cancelGuiOperationCallback(workaction != Workaction.Cancel);
                });
            }
        }

        private void OperationControllerOnTransitionStateChangedDuringCancel(EventHandler<TransitionStateChangeEventArgs> handler, Guid busyIndicatorGuid, TransitionStateChangeEventArgs args)
        {
            var myDispatcher = Application.Current.Dispatcher;
            if (!myDispatcher.CheckAccess())
            {
                myDispatcher.BeginInvoke(() => OperationControllerOnTransitionStateChangedDuringCancel(handler, busyIndicatorGuid, args));
                return;
            }

            // Only a state other than TransitionFinished hides the indicator and detaches the
            // handler. A TransitionFinished notification leaves both in place until a later event.
            if (args.NewState != TransitionState.TransitionFinished)
            {
                ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide(busyIndicatorGuid);
                ServiceLocator.Default.GetInstance<IOperationControllerGuiService>().TransitionStateChanged -= handler;
            }
        }

        private void HandleExitCommand()
        {
            // Leaves at once when nothing changed. Otherwise only DestructiveAccept discards and
            // leaves, and any other answer keeps the screen.
            if (HasNoChanges())
            {
                LeaveContext();
                return;
            }

            GlobalDialogs.AskDiscardChanges(delegate(Workaction workaction)
            {
                if (workaction == Workaction.DestructiveAccept)
                {
                    DiscardAllChanges();
                    LeaveContext();
                }
            });
        }

        private Boolean HasNoChanges()
        {
            // Swapping the configuration counts as a change even if nothing else is edited. If the
            // loaded configuration is internal, switching to external and back reuses the cached
            // original and the reference check passes again.
            return ReferenceEquals(AdjustmentConfiguration, _originalAdjustmentConfiguration)
               && (AdjustmentConfiguration == null
                   || (!AdjustmentConfiguration.HasChanged && !ProtocolConfigurationViewModel.HasChanged));
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void DiscardAllChanges()
        {
            // Discarding relies on the adjustment service's Reload. A configuration created by a
            // strategy switch is never handed to the service unless SaveAllChanges runs.
            _adjustmentService.Reload();
        }

        private static void HandleEditTestWeightsCommand()
        {
            // Opens the test-weight editor; its button is only visible on the external strategy
            // page.
            ServiceLocator.Default.GetInstance<ITestWeightEditorGuiService>().ShowEditorDuringTestOrAdjustmentEditing();
        }

        private void HandleConfirmCommand()
        {
            // Saves and then leaves. Without the configure permission SaveAllChanges returns
            // early, so the screen is left without saving.
            SaveAllChanges();
            LeaveContext();
        }

        private void HandleStrategyCommand()
        {
            SelectValue(LocalizationHelper.Translate("{UserAdjustmentSettingsStrategy}"), _availableStrategies, Strategy, delegate(string selectedStrategy)
            {
                // An empty selection or the strategy already shown changes nothing.
                if (String.IsNullOrEmpty(selectedStrategy))
                {
                    return;
                }

                if (Strategy == selectedStrategy)
                {
                    return;
                }

                // Internal and external reuse the cached loaded instance when there is one, so
                // edits on it survive switching away and back. None always gets a fresh
                // configuration from the service settings.
                if (selectedStrategy == TranslateStrategy(AdjustmentType.Internal))
                {
                    AdjustmentConfiguration = _internalAdjustmentConfiguration ?? _adjustmentService.CreateAdjustmentConfigurationFromSettings(AdjustmentType.Internal);
                }
                else if (selectedStrategy == TranslateStrategy(AdjustmentType.External))
                {
                    AdjustmentConfiguration = _externalAdjustmentConfiguration ?? _adjustmentService.CreateAdjustmentConfigurationFromSettings(AdjustmentType.External);
                }
                else
                {
                    AdjustmentConfiguration = _adjustmentService.CreateAdjustmentConfigurationFromSettings(AdjustmentType.None);
                }

                // Refreshes all bindings first, then rebuilds the stages, which resets the wizard
                // to stage 1.
                UpdateAllProperties(selectedStrategy);
                UpdateWizardStages();
            });
        }

        private void HandleNumberOfStartTimesCommand()
        {
            SelectValue(LocalizationHelper.Translate("{UserAdjustmentSettingsNumberOfStartTimes}"),
                        _availableNumbersOfStartTimes,
                        NumberOfStartTimes,
                        delegate(String selectedNumberOfStartTimes)
                        {
                            if (string.IsNullOrEmpty(selectedNumberOfStartTimes))
                            {
                                return;
                            }

                            if (NumberOfStartTimes == selectedNumberOfStartTimes)
                            {
                                return;
                            }

                            // The list position equals the number of times: the third entry gives
                            // index 2.
                            var index = _availableNumbersOfStartTimes.IndexOf(selectedNumberOfStartTimes);
                            DefineNumberOfStartTimes(index);
                        });
        }

        /// <summary>
        /// Needs an internal configuration. Every enabled slot is reset to its default; going from
        /// 1 to 2 with StartTime1 at 09:30 sets it back to 08:00 and StartTime2 to 12:00, and
        /// StartTime3 becomes null.
        /// </summary>
        private void DefineNumberOfStartTimes(Int32 numberOfStartTimes)
        {
            InternalAdjustmentConfiguration.StartTime1 = numberOfStartTimes >= 1 ? _startTime1Default : null;
            InternalAdjustmentConfiguration.StartTime2 = numberOfStartTimes >= 2 ? _startTime2Default : null;
            InternalAdjustmentConfiguration.StartTime3 = numberOfStartTimes >= 3 ? _startTime3Default : null;

            // Only the count and the three GreaterThan flags are raised here. The StartTime texts
            // reach the view only if the configuration reports its own changes.
            OnPropertyChanged("NumberOfStartTimes");
            OnPropertyChanged("NumberOfStartTimesGreaterThan0");
            OnPropertyChanged("NumberOfStartTimesGreaterThan1");
            OnPropertyChanged("NumberOfStartTimesGreaterThan2");
        }

        private void HandleStartTime1Command()
        {
            // Returns early only when no configuration is loaded; the slot is then written through
            // InternalAdjustmentConfiguration.
            if (_adjustmentConfiguration == null)
            {
                return;
            }

            SelectTime(InternalAdjustmentConfiguration.StartTime1, LocalizationHelper.Translate("{GlobalAdjustmentStartTime1}"), delegate(TimeSpan? startTime)
            {
                // Written only when the picker input is accepted, as SelectTime guarantees.
                InternalAdjustmentConfiguration.StartTime1 = startTime;
            });
        }

        private void HandleStartTime2Command()
        {
            if (_adjustmentConfiguration == null)
            {
                return;
            }

            // Second slot, handled the same way as the first.
            SelectTime(InternalAdjustmentConfiguration.StartTime2, LocalizationHelper.Translate("{GlobalAdjustmentStartTime2}"), delegate(TimeSpan? startTime)
            {
                InternalAdjustmentConfiguration.StartTime2 = startTime;
            });
        }

        private void HandleStartTime3Command()
        {
            if (_adjustmentConfiguration == null)
            {
                return;
            }

            // Third slot, handled the same way as the first.
            SelectTime(InternalAdjustmentConfiguration.StartTime3, LocalizationHelper.Translate("{GlobalAdjustmentStartTime3}"), delegate(TimeSpan? startTime)
            {
                InternalAdjustmentConfiguration.StartTime3 = startTime;
            });
        }

        private void HandleBackFromPrintingSubViewCommand()
        {
            // Without unconfirmed level-1 edits the subview closes at once. Otherwise the edits
            // are dropped only after DestructiveAccept.
            Boolean hasUnconfirmedChanges = ProtocolConfigurationViewModel.HasUnconfirmedChangesLevel1;
            if (!hasUnconfirmedChanges)
            {
                DiscardAndReturnFromPrintingSubView();
                return;
            }

            GlobalDialogs.AskDiscardChanges(delegate(Workaction workaction)
            {
                if (workaction == Workaction.DestructiveAccept)
                {
                    DiscardAndReturnFromPrintingSubView();
                }
            });
        }

        private void DiscardAndReturnFromPrintingSubView()
        {
            IsBackFromPrintingSubViewVisible = false;
            IsConfirmPrintingSubViewVisible = false;

            // Closes the level-1 edit without keeping it; the level-0 edit of the protocol stage
            // stays open.
            ProtocolConfigurationViewModel.EndEditLevel1(false);

            ShowView(ViewKeys.UserAdjustmentSettingsProtocolConfiguration, new NavigationTicket());
        }

        private void HandleConfirmPrintingSubViewCommand()
        {
            IsBackFromPrintingSubViewVisible = false;
            IsConfirmPrintingSubViewVisible = false;

            // Keeps the section edits, unlike DiscardAndReturnFromPrintingSubView, which differs
            // only in passing false here.
            ProtocolConfigurationViewModel.EndEditLevel1(true);

            ShowView(ViewKeys.UserAdjustmentSettingsProtocolConfiguration, new NavigationTicket());
        }

        private static void SelectValue(String title, IEnumerable<String> values, String current, Action<String> callback)
        {
            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();
            // The callback is forwarded only for accepted input, so dismissing the selection
            // changes nothing.
            selectionService.ShowSelection(title, values, current, delegate(String selection, Boolean isInputAccepted)
            {
                if (isInputAccepted)
                {
                    callback(selection);
                }
            });
        }

        private static void SelectTime(TimeSpan? currentTime, String title, Action<TimeSpan?> callback)
        {
            var pickerService = ServiceLocator.Default.GetInstance<IPickerService>();
            // With no stored time the picker starts at today's midnight.
            var timeToShow = currentTime == null ? DateTime.Today : DateTime.Today.Add((TimeSpan)currentTime);
            pickerService.ShowTimePicker(timeToShow, title, SystemSettings.Balance.IsTimeFormatMeridiem, delegate(DateTime? dateTime, Boolean isInputAccepted)
            {
                // Keeps hour, minute and second and drops the date. A null result becomes
                // 00:00:00, and it is only passed on when input is accepted.
                TimeSpan? time = dateTime == null ? new TimeSpan() : new TimeSpan(dateTime.Value.Hour, dateTime.Value.Minute, dateTime.Value.Second);
                if (isInputAccepted)
                {
                    callback(time);
                }
                // Returns true to the picker whether or not the input was accepted.
                return true;
            },
            time => { });
        }

        private static String TranslateStrategy(AdjustmentType adjustmentType)
        {
            // The doubled braces survive formatting as literal braces, so Internal becomes the key
            // "{AdjustmentTypeNameInternal}".
            return LocalizationHelper.Translate(StringHelper.Format("{{AdjustmentTypeName{0}}}", adjustmentType));
        }

        private static String TranslateNumberOfStartTimes(Int32 numberOfStartTimes)
        {
            // For 2 this builds the key "{UserAdjustmentSettingsNumberOfStartTimes2}".
            var name = "{UserAdjustmentSettingsNumberOfStartTimes" + numberOfStartTimes + "}";
            return LocalizationHelper.Translate(name);
        }

        private void SaveAllChanges()
        {
            // Without the configure permission nothing is saved and the protocol edits stay open.
            if (CannotConfigureAdjustment)
            {
                return;
            }

            // Protocol edits are closed with save before the configuration is persisted, level 1
            // first.
            ProtocolConfigurationViewModel.EndEditLevel1(true);
            ProtocolConfigurationViewModel.EndEditLevel0(true);

            // The loaded instance is saved in place. A configuration from a strategy switch is
            // instead handed to the service as its new configuration.
            if (ReferenceEquals(AdjustmentConfiguration, _originalAdjustmentConfiguration))
            {
                AdjustmentConfiguration.Save();
            }
            else
            {
                _adjustmentService.AdjustmentConfiguration = AdjustmentConfiguration;
            }
        }

        private void OnWizardStagesViewModelStageSelectionChanged(Object sender, WizardStagesSelectionEventArgs e)
        {
            // Raised only after OnEnterContext attaches it, and detached in ReleaseResources.
            ShowWizardStage(e.SelectedStageNumber);
        }

        private void OnAdjustmentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Late events after disposal are ignored, including ones queued to the dispatcher
            // before disposal.
            if (_disposed)
            {
                return;
            }

            if (_dispatcher.CheckAccess())
            {
                OnPropertyChanged(e.PropertyName);

                // The derived flag has no setter of its own, so it is raised here whenever either
                // source property changes.
                if (e.PropertyName == "AsFoundActive" || e.PropertyName == "AsLeftActive")
                {
                    OnPropertyChanged("AsFoundOrAsLeftActive");
                }
            }
            else
            {
                // Re-posted to the UI thread; the disposal check runs again when it executes.
                _dispatcher.BeginInvoke(() => OnAdjustmentPropertyChanged(sender, e));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls release resources only once.
            if (disposing && !_disposed)
            {
                ReleaseResources();

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from both OnLeaveContext and Dispose, so every step tolerates already-released
        /// members.
        /// </summary>
        private void ReleaseResources()
        {
            if (WizardStagesViewModel != null)
            {
                WizardStagesViewModel.StageSelectionChanged -= OnWizardStagesViewModelStageSelectionChanged;
                WizardStagesViewModel.Dispose();
                WizardStagesViewModel = null;
            }

            if (ProtocolConfigurationViewModel != null)
            {
                ProtocolConfigurationViewModel.Dispose();
                ProtocolConfigurationViewModel = null;
            }

            // Going through the setter detaches OnAdjustmentPropertyChanged from the
            // configuration.
            AdjustmentConfiguration = null;
            _originalAdjustmentConfiguration = null;
            _internalAdjustmentConfiguration = null;
            _externalAdjustmentConfiguration = null;
            _dispatcher = Application.Current.Dispatcher;
        }

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Volatile because OnAdjustmentPropertyChanged reads it before its dispatcher check, on
        /// whichever thread raised the event.
        /// </summary>
        private volatile Boolean _disposed;
        private String _titlePrefix;
        private readonly GuiOperation _guiOperation;
        private List<String> _availableStrategies;
        private List<String> _availableNumbersOfStartTimes;
        /// <summary>
        /// Nullable so they can be written straight into the nullable start-time slots.
        /// </summary>
        private TimeSpan? _startTime1Default;
        private TimeSpan? _startTime2Default;
        private TimeSpan? _startTime3Default;
        private Boolean _isTimeTriggerAllowed;
        private Boolean _isFactAllowed;
        private Boolean _isFactSwitchable;
        private Boolean _isStartAfterTemperatureChangeSwitchable;
        private Boolean _isEditTestWeightsVisible;
        private Boolean _isBackFromPrintingSubViewVisible;
        private Boolean _isConfirmPrintingSubViewVisible;
        /// <summary>
        /// Assigned in OnEnterContext; used to marshal configuration notifications and the weekday
        /// checkbox reset.
        /// </summary>
        private Dispatcher _dispatcher;
        private BaseAdjustmentConfiguration _adjustmentConfiguration;
        /// <summary>
        /// The baseline for HasNoChanges and SaveAllChanges; only reference identity matters.
        /// </summary>
        private BaseAdjustmentConfiguration _originalAdjustmentConfiguration;
        /// <summary>
        /// Per-kind caches of the loaded configuration, reused by strategy switching and cleared in
        /// ReleaseResources.
        /// </summary>
        private InternalAdjustmentConfiguration _internalAdjustmentConfiguration;
        private ExternalAdjustmentConfiguration _externalAdjustmentConfiguration;
        private WizardStagesViewModel _wizardStagesViewModel;
        private IAdjustmentService _adjustmentService;
        private readonly IWorker _guiWorker;
        private readonly IMessageBoxGuiService _messageBoxGuiService;

        #endregion
    }
}
