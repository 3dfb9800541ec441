namespace PRIRONOR.DaVinci.BusinessLogic.HardKeyLed
{
    using System;
    using System.ComponentModel;
    using Base;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Service for displaying state of tare and zero led states.
    /// </summary>
    public class HardKeyLedDisplayService : IActivatableService
    {
        /// <summary>
        /// Hard key LED controller.
        /// </summary>
        private readonly PRIRONOR.DaVinci.Devices.DigitalIO.IHardKeyLedController _hardKeyLedController;

        /// <summary>
        /// Automatic weighing service.
        /// </summary>
        private readonly PRIRONOR.DaVinci.BusinessLogic.Loadcell.IAutomaticWeighingService _automaticWeighingService;

        /// <summary>
        /// Functional test service.
        /// </summary>
        private readonly PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests.IFunctionalTestService _functionalTestService;

        /// <summary>
        /// Weighing task service.
        /// </summary>
        private readonly PRIRONOR.DaVinci.BusinessLogic.Methods.IWeighingTaskService _weighingTaskService;

        /// <summary>
        /// Hard key LED test.
        /// </summary>
        private PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests.IHardKeyLedTest _hardKeyLedTest;

        /// <summary>
        /// Initializes a new instance of the <see cref="HardKeyLedDisplayService"/> class.
        /// </summary>
        /// <param name="hardKeyLedController">Hard key LED controller.</param>
        /// <param name="automaticWeighingService">Automatic weighing service.</param>
        /// <param name="functionalTestService">Functional test service.</param>
        /// <param name="weighingTaskService">Weighing task service.</param>
        public HardKeyLedDisplayService(
            PRIRONOR.DaVinci.Devices.DigitalIO.IHardKeyLedController hardKeyLedController,
            PRIRONOR.DaVinci.BusinessLogic.Loadcell.IAutomaticWeighingService automaticWeighingService,
            PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests.IFunctionalTestService functionalTestService,
            PRIRONOR.DaVinci.BusinessLogic.Methods.IWeighingTaskService weighingTaskService)
        {
            _hardKeyLedController = hardKeyLedController.ThrowIfNull("hardKeyLedController");
            _automaticWeighingService = automaticWeighingService.ThrowIfNull("automaticWeighingService");
            _functionalTestService = functionalTestService.ThrowIfNull("functionalTestService");
            _weighingTaskService = weighingTaskService.ThrowIfNull("weighingTaskService");
            _automaticWeighingService = automaticWeighingService.ThrowIfNull("automaticWeighingService");
        }

        /// <summary>
        /// Activates the service.
        /// </summary>
        public void Activate()
        {
            _functionalTestService.PropertyChanged += OnFunctionalTestServicePropertyChanged;
            _weighingTaskService.CurrentTaskChanged += OnWeighingTaskServiceOnCurrentTaskChanged;
            _weighingTaskService.CurrentTasksPropertyChanged += OnWeighingTaskServiceOnCurrentTasksPropertyChanged;
            _automaticWeighingService.AutoTareStateChanged += OnAutomaticWeighingServiceOnAutoTareStateChanged;
            _automaticWeighingService.AutoZeroStateChanged += OnAutomaticWeighingServiceOnAutoZeroStateChanged;
            UpdateLed();
        }

        /// <summary>
        /// Deactivates the service.
        /// </summary>
        public void Deactivate()
        {
            _functionalTestService.PropertyChanged -= OnFunctionalTestServicePropertyChanged;
            _weighingTaskService.CurrentTaskChanged -= OnWeighingTaskServiceOnCurrentTaskChanged;
            _weighingTaskService.CurrentTasksPropertyChanged -= OnWeighingTaskServiceOnCurrentTasksPropertyChanged;
            _automaticWeighingService.AutoTareStateChanged -= OnAutomaticWeighingServiceOnAutoTareStateChanged;
            _automaticWeighingService.AutoZeroStateChanged -= OnAutomaticWeighingServiceOnAutoZeroStateChanged;
            if (_hardKeyLedTest != null)
            {
                _hardKeyLedTest.PropertyChanged -= OnHardKeyLedTestOnPropertyChanged;
            }
        }

        /// <summary>
        /// Update LEDs.
        /// </summary>
        private void UpdateLed()
        {
            bool isTareLedSwitchedOn;
            bool isZeroLedSwitchedOn;
            if (CurrentHardKeyFunctionTest != null)
            {
                isTareLedSwitchedOn = CurrentHardKeyFunctionTest.IsTareLedSwitchedOn;
                isZeroLedSwitchedOn = CurrentHardKeyFunctionTest.IsZeroLedSwitchedOn;
            }
            else
            {
                isTareLedSwitchedOn = ((IsAutoTareAfterResultEnabledInMethodSettings()) ||
                                       (IsAutoTareEnabledInMethodSettings()) &&
                                          _automaticWeighingService.AutoTareState.Activated) &&
                                      !_automaticWeighingService.AutoTareState.Suspended;
                isZeroLedSwitchedOn = IsAutoZeroEnabledInMethodSettings() && _automaticWeighingService.AutoZeroState.Activated;
                isZeroLedSwitchedOn = isZeroLedSwitchedOn && !_automaticWeighingService.AutoZeroState.Suspended;
            }
            
            _hardKeyLedController.SwitchTareLed(isTareLedSwitchedOn);
            _hardKeyLedController.SwitchZeroLed(isZeroLedSwitchedOn);
        }

        /// <summary>
        /// Indicates if Automatic Tare After Result is enabled in the current method settings.
        /// </summary>
        /// <returns>Is Automatic Tare After Result enabled.</returns>
        private bool IsAutoTareAfterResultEnabledInMethodSettings()
        {
            var automaticTareAfterResultConfigurationProvider =
                (_weighingTaskService.CurrentTask != null ? 
                     _weighingTaskService.CurrentTask.Method as
                     PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.IAutomaticTareAfterResultConfigurationProvider : 
                     null);
            if (automaticTareAfterResultConfigurationProvider == null)
            {
                return false;
            }
            return automaticTareAfterResultConfigurationProvider.AutomaticTareAfterResultConfiguration.IsAutomaticTareAfterResultEnabled;
        }

        /// <summary>
        /// Indicates if Auto Tare is enabled in the current method settings.
        /// </summary>
        /// <returns>Is Auto Tare enabled.</returns>
        private bool IsAutoTareEnabledInMethodSettings()
        {
            var automaticZeroTareConfigurationProvider =
                (_weighingTaskService.CurrentTask != null ? 
                    _weighingTaskService.CurrentTask.Method as PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.IAutomaticZeroTareConfigurationProvider : 
                    null);
            return (automaticZeroTareConfigurationProvider != null &&
                    automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration != null &&
                    (automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.TareMode ==
                     DaVinci.BusinessLogic.Methods.Fundamentals.TareMode.AutomaticTare));
        }

        /// <summary>
        /// Indicates if Automatic Zero is enabled in the current method settings.
        /// </summary>
        /// <returns>Is Automatic Zero enabled.</returns>
        private bool IsAutoZeroEnabledInMethodSettings()
        {
            var automaticZeroTareConfigurationProvider =
                (_weighingTaskService.CurrentTask != null ? 
                    _weighingTaskService.CurrentTask.Method as PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.IAutomaticZeroTareConfigurationProvider : 
                    null);
            return (automaticZeroTareConfigurationProvider != null &&
                    automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration != null &&
                    automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticZero);
        }

        /// <summary>
        /// Gets the HardKeyLedTest if the current function test is HardKeyLedTest.
        /// </summary>
        /// <value>The current HardKeyLedTest or null if the current function test isn't a HardKeyLedTest.</value>
        private PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests.IHardKeyLedTest CurrentHardKeyFunctionTest
        {
            get
            {
                return _functionalTestService.CurrentTest as PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests.IHardKeyLedTest;
            }
        }

        /// <summary>
        /// Handler of the PropertyChanged event of the current function test.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="propertyChangedEventArgs">Arguments of the event.</param>
        private void OnFunctionalTestServicePropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != "CurrentTest")
            {
                return;
            }
            SetHardKeyLedTest(_functionalTestService.CurrentTest as PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests.IHardKeyLedTest);
            UpdateLed();
        }

        /// <summary>
        /// Subscribes to and unsubscribes from LED test events.
        /// </summary>
        /// <param name="hardKeyLedTest">Function test of type <see cref="DaVinci.BusinessLogic.Production.FunctionalTests.IHardKeyLedTest"/>.</param>
        private void SetHardKeyLedTest(DaVinci.BusinessLogic.Production.FunctionalTests.IHardKeyLedTest hardKeyLedTest)
        {
            if (hardKeyLedTest == _hardKeyLedTest)
            {
                return;
            }
            if (_hardKeyLedTest != null)
            {
                _hardKeyLedTest.PropertyChanged -= OnHardKeyLedTestOnPropertyChanged;
            }

            _hardKeyLedTest = hardKeyLedTest;
            if (_hardKeyLedTest != null)
            {
                _hardKeyLedTest.PropertyChanged += OnHardKeyLedTestOnPropertyChanged;
            }
        }

        /// <summary>
        /// Handler of the PropertyChanged event of the LED test function test.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="propertyChangedEventArgs">Arguments of the event.</param>
        private void OnHardKeyLedTestOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            UpdateLed();
        }

        /// <summary>
        /// Handler of the CurrentTaskChanged event of the weighing task service.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="eventArgs">Arguments of the event.</param>
        private void OnWeighingTaskServiceOnCurrentTaskChanged(object sender, EventArgs eventArgs)
        {
            UpdateLed();
        }

        /// <summary>
        /// Handler of the CurrentTasksPropertyChanged event of the weighing task service.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="eventArgs">Arguments of the event.</param>
        private void OnWeighingTaskServiceOnCurrentTasksPropertyChanged(object sender, EventArgs eventArgs)
        {
            UpdateLed();
        }

        /// <summary>
        /// Handler of the AutoZeroStateChanged event of the automatic weighing service.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="autoZeroStateEventArgs">Arguments of the event.</param>
        private void OnAutomaticWeighingServiceOnAutoZeroStateChanged(object sender, PRIRONOR.DaVinci.BusinessLogic.Loadcell.AutoZeroStateEventArgs autoZeroStateEventArgs)
        {
            UpdateLed();
        }

        /// <summary>
        /// Handler of the AutoTareStateChanged event of the automatic weighing service.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="autoTareStateEventArgs">Arguments of the event.</param>
        private void OnAutomaticWeighingServiceOnAutoTareStateChanged(object sender, PRIRONOR.DaVinci.BusinessLogic.Loadcell.AutoTareStateEventArgs autoTareStateEventArgs)
        {
            UpdateLed();
        }
    }
}
