/*
 * Connects the weighing display device to the business logic. Button presses on the display become
 * command-service keys with a Gui source. Device status, custom unit and icon properties are read
 * from and written to the device directly. The service holds the weighing-in configuration and
 * pushes it into the calculator passed to Activate. Each calculator ConfigurationChanged event is
 * translated into SmartTracProperties on the display. The constructor subscribes to buttons,
 * Initialize must supply the command service before the first button press, and Dispose detaches
 * both event subscriptions.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.WeighingDisplay;
using PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay
{
    internal sealed class WeighingDisplayService : IWeighingDisplayService, IDisposable
    {
        private readonly IWeighingDisplay _weighingDisplay;

        /// <summary>
        /// Guards _calculator, _disposed and writes to _weighingInConfiguration.
        /// </summary>
        private readonly object _lock = new object();

        private bool _disposed;

        /// <summary>
        /// Volatile because it is also read outside _lock, in the configuration setter after
        /// unlocking and in CalculatorOnConfigurationChanged.
        /// </summary>
        private volatile IWeighingInConfiguration _weighingInConfiguration;

        /// <summary>
        /// Replaced on each Activate call; the service is subscribed to ConfigurationChanged of the
        /// current instance only.
        /// </summary>
        private IWeighingInCalculator _calculator;

        /// <summary>
        /// Stays null until Initialize runs; the button handler uses it without a null check.
        /// </summary>
        private ICommandService _commandService;

        internal WeighingDisplayService(IWeighingDisplay weighingDisplay)
        {
            // ThrowIfNull returns its argument, so validation and assignment happen in one step.
            _weighingDisplay = ParameterHelper.ThrowIfNull(weighingDisplay, "weighingDisplay");

            _weighingDisplay.WeighingDisplayButtonPressed += WeighingDisplayOnWeighingDisplayButtonPressed;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Initialize(ICommandService commandService)
        {
            _commandService = ParameterHelper.ThrowIfNull(commandService, "commandService");
        }

        public bool IsInErrorState
        {
            // Both status properties query the device on each read rather than caching.
            get { return _weighingDisplay.ServiceStatus == ServiceStatus.Error; }
        }

        public bool IsDeactivated
        {
            get { return _weighingDisplay.ServiceStatus == ServiceStatus.Deactivated; }
        }

        public CustomUnitDefinition CustomUnit
        {
            get { return _weighingDisplay.CustomUnit; }

            set { _weighingDisplay.CustomUnit = value; }
        }

        public GwpIcon GwpIcon
        {
            get
            {
                return _weighingDisplay.GwpIcon;
            }

            set
            {
                _weighingDisplay.GwpIcon = value;
            }
        }

        public MessageIcon MessageIcon
        {
            get
            {
                return _weighingDisplay.MessageIcon;
            }

            set
            {
                _weighingDisplay.MessageIcon = value;
            }
        }

        /// <summary>
        /// Both accessors throw ObjectDisposedException once Dispose has set the flag.
        /// </summary>
        public IWeighingInConfiguration WeighingInConfiguration
        {
            get
            {
                lock (_lock)
                {
                    CheckDisposed();
                    return _weighingInConfiguration;
                }
            }

            set
            {
                IWeighingInCalculator calculator;
                lock (_lock)
                {
                    CheckDisposed();

                    // Setting an equal configuration returns early, with no PropertyChanged event
                    // and no calculator update.
                    if (Equals(_weighingInConfiguration, value))
                    {
                        return;
                    }

                    _weighingInConfiguration = value;
                    // The calculator is snapshotted inside the lock, so the event and the
                    // calculator update below run without holding _lock.
                    calculator = _calculator;
                }

                FirePropertyChanged("WeighingInConfiguration");
                if (calculator != null)
                {
                    calculator.Configuration = _weighingInConfiguration;
                }
            }
        }

        private void WeighingDisplayOnWeighingDisplayButtonPressed(
            object sender,
            WeighingDisplayButtonPressedEventArgs weighingDisplayButtonPressedEventArgs)
        {
            // Zero, Tare and Door map to keys of the same name and Transfer maps to AddResult. Any
            // other button value throws InvalidOperationException on the device event thread.
            switch (weighingDisplayButtonPressedEventArgs.WeighingDisplayButton)
            {
                case WeighingDisplayButton.Zero:
                    _commandService.Execute(Key.Zero, RequestSource.Gui);
                    break;
                case WeighingDisplayButton.Tare:
                    _commandService.Execute(Key.Tare, RequestSource.Gui);
                    break;
                case WeighingDisplayButton.Door:
                    _commandService.Execute(Key.Door, RequestSource.Gui);
                    break;
                case WeighingDisplayButton.Transfer:
                    _commandService.Execute(Key.AddResult, RequestSource.Gui);
                    break;
                default:
                    throw new InvalidOperationException(
                        "Unexpected button: " + weighingDisplayButtonPressedEventArgs.WeighingDisplayButton);
            }
        }

        private void CalculatorOnConfigurationChanged(object sender, EventArgs eventArgs)
        {
            // The global ServiceLock is taken before _lock here, giving a fixed order: service
            // lock outer, instance lock inner.
            using (var l = new PRIRONOR.DaVinci.Base.Threading.LockScope(PRIRONOR.DaVinci.Base.Threading.ServiceLock.Instance))
            {
                IWeighingInCalculator calculator;
                lock (_lock)
                {
                    if (_calculator == null)
                    {
                        // With no calculator activated, the display keeps its current SmartTrac
                        // properties.
                        return;
                    }

                    calculator = _calculator;
                }

                var smartTracConfiguration = calculator.SmartTracConfiguration;
                var smartTracProperties = new SmartTracProperties();
                
                if (smartTracConfiguration == null)
                {
                    // No configuration yields Mode None with every other property left at its
                    // default, and that object is still sent at the end.
                    smartTracProperties.Mode = ToleranceMode.None;
                }
                else
                {
                    // For example, TargetAndLowerToleranceAreSet gives Mode Lower, so only the
                    // lower tolerance fields are filled further down.
                    switch (smartTracConfiguration.State)
                    {
                        case WeighingInState.TargetIsSet:
                            smartTracProperties.Mode = ToleranceMode.Nominal;
                            break;
                        case WeighingInState.TargetAndBothTolerancesAreSet:
                            smartTracProperties.Mode = ToleranceMode.Both;
                            break;
                        case WeighingInState.TargetAndLowerToleranceAreSet:
                            smartTracProperties.Mode = ToleranceMode.Lower;
                            break;
                        case WeighingInState.TargetAndUpperToleranceAreSet:
                            smartTracProperties.Mode = ToleranceMode.Upper;
                            break;
                        default:
                            throw new InvalidOperationException(
                                "Unknown WeighingInState: " + smartTracConfiguration.State);
                    }
                }
                
                if (smartTracConfiguration != null)
                {
                    // The unit defaults to gram and takes the target weight's unit only when the
                    // stored configuration has a target weight.
                    PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit weightUnit = PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit.Gram;
                    var weighingInConfiguration = _weighingInConfiguration;
                    if (weighingInConfiguration != null && weighingInConfiguration.TargetWeight != null)
                    {
                        weightUnit = weighingInConfiguration.TargetWeight.Unit; 
                    }
 
                    smartTracProperties.Unit = weightUnit;

                    if (smartTracProperties.Unit == PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit.Cnt && CustomUnit == null)
                    {
                        // M-Sics may send an SetSmartTracProperties even if the balance is not ready yet.
                        // And therefore no CustomUnit is set.
                        return;
                    }

                    // The display-unit nominal value uses GetFormattedWeight, while the absolute
                    // values below go through FormatClip with the same argument 12.
                    smartTracProperties.NominalValueInDisplayUnit =
                        WeightHelper.GetFormattedWeight(smartTracConfiguration.TargetWeightInDisplayUnit);

                    smartTracProperties.NominalValue = WeightHelper.FormatClip(
                        smartTracConfiguration.TargetWeight,
                        12);

                    smartTracProperties.StartValue = WeightHelper.FormatClip(
                        smartTracConfiguration.Start,
                        12);

                    smartTracProperties.EndValue = WeightHelper.FormatClip(
                        smartTracConfiguration.End,
                        12);

                    // The lower tolerance fields are set only for modes Both and Lower, and the
                    // upper ones only for Both and Upper; otherwise they keep their defaults.
                    if (smartTracProperties.Mode == ToleranceMode.Both
                        || smartTracProperties.Mode == ToleranceMode.Lower)
                    {
                        smartTracProperties.LowerTolerance = WeightHelper.FormatClip(
                            smartTracConfiguration.LowerToleranceAbsolute,
                            12);

                        smartTracProperties.LowerToleranceInDisplayUnit = WeightHelper.FormatClip(
                            smartTracConfiguration.LowerToleranceAbsoluteInDisplayUnit,
                            12);
                    }

                    if (smartTracProperties.Mode == ToleranceMode.Both
                        || smartTracProperties.Mode == ToleranceMode.Upper)
                    {
                        smartTracProperties.UpperTolerance = WeightHelper.FormatClip(
                            smartTracConfiguration.UpperToleranceAbsolute,
                            12);

                        smartTracProperties.UpperToleranceInDisplayUnit = WeightHelper.FormatClip(
                            smartTracConfiguration.UpperToleranceAbsoluteInDisplayUnit,
                            12);
                    }

                }

                // Sent on every path that gets past the early returns, including Mode None.
                _weighingDisplay.SmartTracProperties = smartTracProperties;
            }
        }

        /// <summary>
        /// Detaches from the previous calculator first, so events from an older calculator no
        /// longer reach this service. The current configuration is then pushed into the new
        /// calculator, outside the lock.
        /// </summary>
        public void Activate(IWeighingInCalculator calculator)
        {
            lock (_lock)
            {
                if (_calculator != null)
                {
                    _calculator.ConfigurationChanged -= CalculatorOnConfigurationChanged;
                }

                _calculator = calculator;
                _calculator.ConfigurationChanged += CalculatorOnConfigurationChanged;
            }

            _calculator.Configuration = _weighingInConfiguration;
        }

        public bool SetTestMode(bool enabled)
        {
            return _weighingDisplay.SetTestMode(enabled);
        }

        private void FirePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void CheckDisposed()
        {
            // Callers already hold _lock; Monitor lets the same thread enter it again.
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
            }
        }

        /// <summary>
        /// After the disposed flag is set, the property accessors throw. The button and calculator
        /// events are detached, and the calculator's configuration is cleared to null. A second
        /// call repeats the unsubscriptions, which has no effect on handlers that are already
        /// removed.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
            _weighingDisplay.WeighingDisplayButtonPressed -= WeighingDisplayOnWeighingDisplayButtonPressed;
            if (_calculator != null)
            {
                _calculator.ConfigurationChanged -= CalculatorOnConfigurationChanged;
                _calculator.Configuration = null;
            }

            GC.SuppressFinalize(this);
        }
    }
}
