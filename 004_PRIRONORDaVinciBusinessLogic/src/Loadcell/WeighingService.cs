/*
 * Wraps one loadcell and its settings as the weighing service, forwarding most calls, properties
 * and events straight to the loadcell. Tare, zero and initial-zero operations get extra handling:
 * they raise action-state events before and after the loadcell call and log the outcome. Result
 * requests also log the weights they return. The current tolerance profile, and the weighing
 * settings inside it, are pushed into the loadcell settings on the business worker thread each
 * time either one changes. Main and host weight-update subscribers are tracked in lists so
 * duplicates are refused and Dispose can detach them all, and secret-weight display suspensions
 * are tracked by id.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.BaseFramework.WeightUpdateFramePosting;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using System.Collections.Generic;
using System.Linq;

using CustomUnitDefinition = PRIRONOR.DaVinci.Devices.Helpers.CustomUnitDefinition;
using CustomUnit = PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnit;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.BusinessLogic.Formula.Plan;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class WeighingService : WeighingServiceBase, IDaVinciWeighingService
    {
        /// <summary>
        /// Placeholder written into log lines when a tare value, a weight sample, or one of its
        /// gross, net or tare values is null.
        /// </summary>
        private const string NotAvailable = "n/a";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(WeighingService));

        /// <summary>
        /// Handlers attached to the loadcell's MainWeightUpdate through this service. The list is
        /// used to refuse duplicates and to detach every handler on Dispose. Guarded by _eventLock.
        /// </summary>
        private readonly List<EventHandler<MainWeightUpdateEventArgs>> _mainWeightUpdateEventHandler;

        /// <summary>
        /// Handlers attached to the loadcell's HostWeightUpdate through this service, kept for the
        /// same reasons and under the same lock as the main-weight list.
        /// </summary>
        private readonly List<EventHandler<HostWeightUpdateEventArgs>> _hostWeightUpdateEventHandlers;

        /// <summary>
        /// Set once, under _eventLock, by Dispose. After that the weight-update add accessors
        /// silently drop new handlers.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Guards both handler lists and _disposed. It is kept apart from _lock, so event
        /// subscription never waits on a tolerance profile update or a secret-weight call.
        /// </summary>
        private readonly object _eventLock = new object();
        private readonly ILoadcell _loadcell;
        private readonly ILoadcellSettings _loadcellSettings;
        /// <summary>
        /// Guards the tolerance profile swap, the weighing-settings subscription and the
        /// secret-weight id dictionary.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// ApplyCurrentToleranceProfile runs only on this worker's thread and re-queues itself here
        /// when called from any other thread.
        /// </summary>
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Volatile so the lock-free getter sees the latest reference the setter wrote under _lock.
        /// </summary>
        private volatile IToleranceProfile _currentToleranceProfile;
        /// <summary>
        /// The weighing settings object whose PropertyChanged is currently subscribed. It is kept
        /// so the subscription can be removed when the profile supplies a different object.
        /// </summary>
        private IWeighingSettings _currentWeighingSettings;
        private readonly IBridgeInfo _bridgeInfo;
        /// <summary>
        /// Suspension ids handed out by EnableSecretWeight. Only the keys matter: secret weight
        /// counts as enabled while any key is present.
        /// </summary>
        private readonly Dictionary<Guid, bool> _secretWeightDisableIds;

        /// <summary>
        /// Every argument must be non-null. The loadcell PropertyChanged subscription made here
        /// stays in place until Dispose(true) removes it.
        /// </summary>
        public WeighingService(IBridgeInfo bridgeInfo, ILoadcell loadcell, ILoadcellSettings loadcellSettings, IWorker businessWorker)
            : base(loadcell, loadcellSettings)
        {
            _bridgeInfo = ParameterHelper.ThrowIfNull(bridgeInfo, "bridgeInfo");
            _loadcell = ParameterHelper.ThrowIfNull(loadcell, "loadcell");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _mainWeightUpdateEventHandler = new List<EventHandler<MainWeightUpdateEventArgs>>();
            _hostWeightUpdateEventHandlers = new List<EventHandler<HostWeightUpdateEventArgs>>();
            _loadcell.PropertyChanged += OnLoadcellPropertyChanged;
            _secretWeightDisableIds = new Dictionary<Guid, bool>();
        }

        public bool IsInitialZeroAvailable
        {
            // Initial zero depends only on whether legal-for-trade is configured, not on the
            // loadcell's current state.
            get { return _loadcellSettings.IsLegalForTradeConfigured; }
        }

        /// <summary>
        ///   Ignores <paramref name = "sender" />, always uses the current loadcell.
        /// </summary>
        private void OnLoadcellPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Turns loadcell property notifications into the two parameterless result-state
            // events, with this service as sender. Notifications for any other property are
            // ignored.
            if (propertyChangedEventArgs.IsPropertyNotified("MainResultCreationState"))
            {
                MainResultCreationStateUpdate.WhenNotNull(eventHandler => eventHandler(this, EventArgs.Empty));
            }
            if (propertyChangedEventArgs.IsPropertyNotified("MeanValueResultCreationState"))
            {
                MeanValueResultCreationStateUpdate.WhenNotNull(eventHandler => eventHandler(this, EventArgs.Empty));
            }
        }

        /// <summary>
        /// Pass-through events: handlers go straight onto the loadcell and are not tracked, so
        /// Dispose does not detach them.
        /// </summary>
        public event EventHandler<StateChangedEventArgs> StateChanged
        {
            add { _loadcell.StateChanged += value; }
            remove { _loadcell.StateChanged -= value; }
        }

        public event EventHandler<IntervalWeighingUpdateEventArgs> IntervalWeighingUpdate
        {
            add { _loadcell.IntervalWeighingUpdate += value; }
            remove { _loadcell.IntervalWeighingUpdate -= value; }
        }

        /// <summary>
        /// The add accessor records the handler before attaching it to the loadcell. A second add
        /// of an equal delegate throws ArgumentException, and after Dispose an add is silently
        /// ignored.
        /// </summary>
        public event EventHandler<MainWeightUpdateEventArgs> MainWeightUpdate
        {
            add
            {
                lock (_eventLock)
                {
                    if (_disposed)
                    {
                        return;
                    }

                    // Delegate equality applies here, so the same method on the same target counts
                    // as a duplicate even when it comes from a new delegate instance.
                    if (_mainWeightUpdateEventHandler.Contains(value))
                    {
                        throw new System.ArgumentException("duplicate event registration");
                    }

                    _mainWeightUpdateEventHandler.Add(value);
                    _loadcell.MainWeightUpdate += value;
                }
            }

            remove
            {
                lock (_eventLock)
                {
                    // Removing a handler that was never added through this service does nothing,
                    // because the helper only detaches from the loadcell after a successful list
                    // removal.
                    UnregisterMainWeightUpdateHandler(value);
                }
            }
        }

        /// <summary>
        /// Same tracked pattern as MainWeightUpdate, using the host handler list.
        /// </summary>
        public event EventHandler<HostWeightUpdateEventArgs> HostWeightUpdate
        {
            add
            {
                lock (_eventLock)
                {
                    if (_disposed)
                    {
                        return;
                    }

                    if (_hostWeightUpdateEventHandlers.Contains(value))
                    {
                        throw new System.ArgumentException("duplicate event registration");
                    }

                    _hostWeightUpdateEventHandlers.Add(value);
                    _loadcell.HostWeightUpdate += value;
                }
            }

            remove
            {
                lock (_eventLock)
                {
                    UnregisterHostWeightUpdateHandler(value);
                }
            }
        }

        public event EventHandler<BalanceWeightStateUpdateEventArgs> BalanceWeightStateUpdate
        {
            add { _loadcell.BalanceWeightStateUpdate += value; }
            remove { _loadcell.BalanceWeightStateUpdate -= value; }
        }

        /// <summary>
        /// Raised by the CurrentToleranceProfile setter after every assignment, including null and
        /// re-assignment of the same profile.
        /// </summary>
        public event EventHandler<CurrentToleranceProfileChangedEventArgs> CurrentToleranceProfileChanged;

        /// <summary>
        /// The three action-state events follow one sequence: Requested before the loadcell call,
        /// then Succeeded or Aborted on completion, or NotExecuted if the call throws a non-fatal
        /// exception.
        /// </summary>
        public event EventHandler<ZeroActionStateChangedEventArgs> ZeroActionStateChanged;
        public event EventHandler<InitialZeroActionStateChangedEventArgs> InitialZeroActionStateChanged;
        public event EventHandler<TareActionStateChangedEventArgs> TareActionStateChanged;

        public IToleranceProfile CurrentToleranceProfile
        {
            get { return _currentToleranceProfile; }

            set
            {
                lock (_lock)
                {
                    // Unsubscribe from the old profile first, so edits to a replaced profile no
                    // longer reapply settings.
                    if (_currentToleranceProfile != null)
                    {
                        _currentToleranceProfile.PropertyChanged -= CurrentToleranceProfileOnPropertyChanged;
                    }
                    _currentToleranceProfile = value;
                    if (_currentToleranceProfile != null)
                    {
                        _currentToleranceProfile.PropertyChanged += CurrentToleranceProfileOnPropertyChanged;
                        // Settings are applied only for a non-null profile. Assigning null leaves
                        // the loadcell settings as they were.
                        ApplyCurrentToleranceProfile();
                    }
                }

                // The event is raised after _lock is released, so handlers do not run while
                // holding it.
                EventHandler<CurrentToleranceProfileChangedEventArgs> eventHandler = CurrentToleranceProfileChanged;
                if (eventHandler != null)
                {
                    eventHandler(this, new CurrentToleranceProfileChangedEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Moves the PropertyChanged subscription from the previous weighing settings object to the
        /// new one. The reference check returns early, so the handler is never attached twice to
        /// the same object.
        /// </summary>
        private void UpdateCurrentWeighingSettings(IWeighingSettings value)
        {
            if (ReferenceEquals(_currentWeighingSettings, value))
            {
                return;
            }

            if (_currentWeighingSettings != null)
            {
                _currentWeighingSettings.PropertyChanged -= CurrentToleranceProfileOnPropertyChanged;
            }

            _currentWeighingSettings = value;

            if (_currentWeighingSettings != null)
            {
                // Weighing-settings changes use the same handler as profile changes, so editing a
                // setting such as readability reapplies the whole profile.
                _currentWeighingSettings.PropertyChanged += CurrentToleranceProfileOnPropertyChanged;
            }
        }

        private void CurrentToleranceProfileOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The property name is not inspected: every change triggers a full reapply.
            ApplyCurrentToleranceProfile();
        }

        /// <summary>
        /// If the caller is not on the business worker thread, the method queues itself on the
        /// worker and returns at once. A setter called from another thread may therefore return
        /// before the loadcell settings are written.
        /// </summary>
        private void ApplyCurrentToleranceProfile()
        {
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(ApplyCurrentToleranceProfile);
                return;
            }

            IToleranceProfile toleranceProfile;
            // The profile read and the re-subscription happen together under _lock so they stay
            // consistent with a concurrent setter. The loadcell writes below run outside the lock.
            lock (_lock)
            {
                toleranceProfile = CurrentToleranceProfile;
                UpdateCurrentWeighingSettings(toleranceProfile == null ? null : toleranceProfile.WeighingSettings);
            }

            if (toleranceProfile == null)
            {
                return;
            }

            try
            {
                var minWeigh = toleranceProfile.MinWeigh;
                // A missing or undefined MinWeigh selects SetWeighingSettings with the four mode
                // values. A defined MinWeigh selects SetMinWeighValues with the same four values
                // plus MinWeigh.
                if (minWeigh == null || !minWeigh.IsDefined)
                {
                    _loadcellSettings.SetWeighingSettings(
                        toleranceProfile.WeighingSettings.EnvironmentMode,
                        toleranceProfile.WeighingSettings.WeighingMode,
                        toleranceProfile.WeighingSettings.ValueReleaseMode,
                        toleranceProfile.WeighingSettings.AutomaticZeroDriftCompensation);
                }
                else
                {
                    _loadcellSettings.SetMinWeighValues(
                        toleranceProfile.WeighingSettings.EnvironmentMode,
                        toleranceProfile.WeighingSettings.WeighingMode,
                        toleranceProfile.WeighingSettings.ValueReleaseMode,
                        toleranceProfile.WeighingSettings.AutomaticZeroDriftCompensation,
                        minWeigh);
                }

                // In both branches, readability is written to the loadcell after the mode
                // settings.
                _loadcell.Readability = toleranceProfile.WeighingSettings.Readability;
            }
            catch (OperationRefusedException e)
            {
                // A refused loadcell operation is logged together with the loadcell's operating
                // state, then rethrown to the caller.
                Logger.Error("Error updating loadcell: " + _loadcell.OperatingState, e);
                throw;
            }
        }

        public OperatingState OperatingState
        {
            get { return _loadcell.OperatingState; }
        }

        public BalanceWeightState BalanceWeightState
        {
            get { return _loadcell.BalanceWeightState; }
        }

        public byte HostWeightUpdateRate
        {
            get { return _loadcell.HostWeightUpdateRate; }
            set { _loadcell.HostWeightUpdateRate = value; }
        }

        private void FireTareActionStateChanged(TareActionState state)
        {
            // The delegate is copied to a local, so a handler unsubscribing between the null check
            // and the call cannot cause a NullReferenceException. The same pattern is used in the
            // other Fire helpers.
            var eventHandler = TareActionStateChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new TareActionStateChangedEventArgs(state));
            }
        }

        /// <summary>
        ///   Starts a tare adjustment to determine the current tare value.
        /// </summary>
        /// <param name = "resultCallback">The callback to invoked when the adjustment state is requested.</param>
        public void StartTare(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            // Requested is raised synchronously before the loadcell call. Completion then arrives
            // through the callback below.
            ParameterHelper.ThrowIfNull(resultCallback, "resultCallback");

            FireTareActionStateChanged(TareActionState.Requested);

            try
            {
                _loadcell.StartTare(adjustmentState =>
                {
                    string resultLog = CreateAdjustmentStateLog(adjustmentState);
                    Logger.InfoFormat("StartTare executed: initiator: {0} - {1}", initiator, resultLog);

                    // Only ACCEPTED maps to Succeeded; every other adjustment state maps to
                    // Aborted. The action-state event is raised before the caller's callback runs.
                    var actionState = adjustmentState == AdjustmentState.ACCEPTED ? TareActionState.Succeeded : TareActionState.Aborted;
                    FireTareActionStateChanged(actionState);
                    resultCallback(adjustmentState);
                }, initiator);
            }
                // ReSharper disable CatchAllClause
            catch (Exception ex)
                // ReSharper restore CatchAllClause
            {
                // A non-fatal failure of the start call raises NotExecuted before rethrowing. A
                // fatal exception is rethrown with no event.
                if (!ex.IsFatal())
                {
                    FireTareActionStateChanged(TareActionState.NotExecuted);
                }

                throw;
            }
        }

        private static string CreateAdjustmentStateLog(AdjustmentState adjustmentState)
        {
            string adjustmentStateLog = StringHelper.Format("adjustmentState: {0}", adjustmentState);
            return adjustmentStateLog;
        }

        public bool TareImmediately()
        {
            FireTareActionStateChanged(TareActionState.Requested);

            try
            {
                // Succeeded is raised whenever the loadcell call returns without throwing. The
                // returned flag is passed through to the caller unchanged.
                var succeeded = _loadcell.TareImmediately();

                FireTareActionStateChanged(TareActionState.Succeeded);

                return succeeded;
            }
                
                // ReSharper disable CatchAllClause
            catch (Exception ex)
                // ReSharper restore CatchAllClause
            {
                if (!ex.IsFatal())
                {
                    FireTareActionStateChanged(TareActionState.NotExecuted);
                }

                throw;
            }
        }
        private void FireZeroActionStateChanged(ZeroActionState state)
        {
            var eventHandler = ZeroActionStateChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new ZeroActionStateChangedEventArgs(state));
            }
        }

        /// <summary>
        ///   Starts a zero adjustment to determine the current zero value.
        /// </summary>
        /// <param name = "resultCallback">The callback to be invoked when the zero adjustment state is determined.</param>
        public void StartZero(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            // Same sequence as StartTare, raising ZeroActionState events instead.
            ParameterHelper.ThrowIfNull(resultCallback, "resultCallback");

            FireZeroActionStateChanged(ZeroActionState.Requested);

            try
            {
                _loadcell.StartZero(adjustmentState =>
                {
                    string resultLog = CreateAdjustmentStateLog(adjustmentState);
                    Logger.InfoFormat("StartZero executed: initiator: {0} - {1}", initiator, resultLog);

                    var actionState = adjustmentState == AdjustmentState.ACCEPTED ? ZeroActionState.Succeeded : ZeroActionState.Aborted;
                    FireZeroActionStateChanged(actionState);
                    resultCallback(adjustmentState);
                }, initiator);
            }
                
                // ReSharper disable CatchAllClause
            catch (Exception ex)
                // ReSharper restore CatchAllClause
            {
                if (!ex.IsFatal())
                {
                    FireZeroActionStateChanged(ZeroActionState.NotExecuted);
                }

                throw;
            }
        }

        private void FireInitialZeroActionStateChanged(InitialZeroActionState state)
        {
            var eventHandler = InitialZeroActionStateChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new InitialZeroActionStateChangedEventArgs(state));
            }
        }

        /// <summary>
        ///   Starts an initial zero adjustment to determine the current zero value.
        /// </summary>
        /// <param name = "resultCallback">The callback to be invoked when the initial zero adjustment state is determined.</param>
        public void StartInitialZero(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            // Same sequence as StartTare, raising InitialZeroActionState events instead.
            ParameterHelper.ThrowIfNull(resultCallback, "resultCallback");

            FireInitialZeroActionStateChanged(InitialZeroActionState.Requested);

            try
            {
                _loadcell.StartInitialZero(adjustmentState =>
                {
                    string resultLog = CreateAdjustmentStateLog(adjustmentState);
                    Logger.InfoFormat("StartInitialZero executed: initiator: {0} - {1}", initiator, resultLog);

                    var actionState = adjustmentState == AdjustmentState.ACCEPTED
                                          ? InitialZeroActionState.Succeeded
                                          : InitialZeroActionState.Aborted;
                    FireInitialZeroActionStateChanged(actionState);
                    resultCallback(adjustmentState);
                }, initiator);
            }
                
                // ReSharper disable CatchAllClause
            catch (Exception ex)
                // ReSharper restore CatchAllClause
            {
                if (!ex.IsFatal())
                {
                    FireInitialZeroActionStateChanged(InitialZeroActionState.NotExecuted);
                }

                throw;
            }
        }

        /// <summary>
        /// Synchronous. The log entry and Succeeded come only after the loadcell accepted the
        /// value, and a non-fatal failure raises NotExecuted and rethrows.
        /// </summary>
        public void SetTare(WeightValue tareValue)
        {
            FireTareActionStateChanged(TareActionState.Requested);

            try
            {
                _loadcell.SetTare(tareValue);
                LogSetTare(tareValue);

                FireTareActionStateChanged(TareActionState.Succeeded);
            }
                
                // ReSharper disable CatchAllClause
            catch (Exception ex)
                // ReSharper restore CatchAllClause
            {
                if (!ex.IsFatal())
                {
                    FireTareActionStateChanged(TareActionState.NotExecuted);
                }

                throw;
            }
        }

        /// <summary>
        /// Invariant culture keeps the decimal separator fixed in the log: a weight of 12.5 is
        /// written as "12.5" whatever the thread culture. A null tare value logs "n/a n/a".
        /// </summary>
        private static void LogSetTare(WeightValue tareValue)
        {
            string tareWeight = NotAvailable;
            string unit = NotAvailable;

            if (tareValue != null)
            {
                tareWeight = tareValue.Weight.ToString(CultureInfo.InvariantCulture);
                unit = tareValue.Unit.ToString();
            }

            Logger.InfoFormat("SetTare executed: tareValue: {0} {1}", tareWeight, unit);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Function calls proxy method each time.")]
        public TareWeightResult GetTare()
        {
            return _loadcell.GetTare();
        }

        public void ClearTare()
        {
            // Unlike SetTare, this raises no tare action-state events.
            _loadcell.ClearTare();
        }

        public bool ZeroImmediately()
        {
            // Same sequence as TareImmediately, raising ZeroActionState events.
            FireZeroActionStateChanged(ZeroActionState.Requested);

            try
            {
                var succeeded = _loadcell.ZeroImmediately();

                FireZeroActionStateChanged(ZeroActionState.Succeeded);

                return succeeded;
            }
                
                // ReSharper disable CatchAllClause
            catch (Exception ex)
                // ReSharper restore CatchAllClause
            {
                if (!ex.IsFatal())
                {
                    FireZeroActionStateChanged(ZeroActionState.NotExecuted);
                }

                throw;
            }
        }

        public Initiator ZeroTareInitiator
        {
            get { return _loadcell.ZeroTareInitiator; }
        }

        public FullWeightSample DisplayWeight
        {
            get { return _loadcell.DisplayWeight; }
        }

        public WeightUnit DisplayUnit
        {
            get { return _loadcell.DisplayUnit; }
            set { _loadcell.DisplayUnit = value; }
        }

        public WeightUnit InfoUnit
        {
            get { return _loadcell.InfoUnit; }
            set { _loadcell.InfoUnit = value; }
        }

        /// <summary>
        /// Does nothing while the application is in bridge error. An OperationRefusedException from
        /// the loadcell is swallowed and only logged at info level.
        /// </summary>
        public void Clear()
        {
            if (IsInBridgeError)
            {
                return;
            }

            try
            {
                _loadcell.Clear();
            }
            catch (OperationRefusedException)
            {
                Logger.Info("Loadcell.Clear called during initial zero.");
            }
        }

        /// <summary>
        /// Resolves the application through the service locator on every access, so it reflects the
        /// current operation state, not a cached one.
        /// </summary>
        private static bool IsInBridgeError
        {
            get
            {
                IDaVinciApplication daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
                return daVinciApplication.OperationState == OperationState.BridgeError;
            }
        }

        public decimal GetUnitRangeResolution(WeightUnit unit, int rangeIndex)
        {
            return _loadcell.GetUnitRangeResolution(unit, rangeIndex);
        }

        public void CancelMainResult()
        {
            if (IsInBridgeError)
            {
                return;
            }

            _loadcell.CancelMainResult();
        }

        /// <summary>
        /// Passes false as the fourth loadcell argument. The dosing-stability variant below is the
        /// one that passes true.
        /// </summary>
        public void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<MainResult> resultCallback)
        {
            ParameterHelper.ThrowIfNull(resultCallback, "resultCallback");


            // The loadcell result is logged with the request parameters before it is handed to the
            // caller's callback.
            _loadcell.CreateMainResult(timeout, captureDelay, suppressAlibiId, false, mainResult =>
            {
                string resultLog = CreateResultLog(mainResult);
                Logger.InfoFormat(CultureInfo.InvariantCulture, "CreateMainResult executed: timeout: {0}, captureDelay: {1}, suppressAlibiId: {2} - {3}", timeout, captureDelay, suppressAlibiId, resultLog);
                resultCallback(mainResult);
            });
        }

        public void CreateMainResultWithDosingStability(bool suppressAlibiId, Action<MainResult> resultCallback)
        {
            ParameterHelper.ThrowIfNull(resultCallback, "resultCallback");

            // Timeout, capture delay and the flag are fixed here rather than taken from the
            // caller; only suppressAlibiId is passed through.
            _loadcell.CreateMainResult(0, -1, suppressAlibiId, true, mainResult =>
            {
                string resultLog = CreateResultLog(mainResult);
                Logger.InfoFormat(CultureInfo.InvariantCulture, "CreateMainResultWithDosingStability suppressAlibiId: {0} - {1}", suppressAlibiId, resultLog);
                resultCallback(mainResult);
            });
        }

        /// <summary>
        /// Logs a main result by its DisplayWeight. A null result is logged with every weight shown
        /// as n/a.
        /// </summary>
        private string CreateResultLog(MainResult mainResult)
        {
            FullWeightSample fullWeightSample = mainResult == null ? null : mainResult.DisplayWeight;
            string result = CreateResultLog(fullWeightSample);
            return result;
        }

        /// <summary>
        /// Each of gross, net and tare falls back to n/a on its own when null. The unit text is
        /// mapped using the application custom unit definition, so a custom unit is named by its
        /// configured definition.
        /// </summary>
        private string CreateResultLog(FullWeightSample fullWeightSample)
        {
            string gross = NotAvailable;
            string net = NotAvailable;
            string tare = NotAvailable;
            // Stays null when there is no sample, so the unit slot in the log line is left without
            // a unit name.
            string unit = null;

            if (fullWeightSample != null)
            {
                CustomUnitDefinition customUnit = _loadcellSettings.GetCustomUnit(CustomUnit.app);
                unit = WeightUnitStringMapper.GetStringValue(fullWeightSample.Properties.Unit, customUnit);

                gross = fullWeightSample.GrossValue == null ? NotAvailable : fullWeightSample.GrossValue.Value;
                net = fullWeightSample.NetValue == null ? NotAvailable : fullWeightSample.NetValue.Value;
                tare = fullWeightSample.TareValue == null ? NotAvailable : fullWeightSample.TareValue.Value;
            }

            string result = StringHelper.Format("result (weight in [{0}]): gross: {1}, net: {2}, tare: {3}", unit, gross, net, tare);
            return result;
        }

        public ResultCreationState MainResultCreationState
        {
            get { return _loadcell.MainResultCreationState; }
        }

        /// <summary>
        /// Raised from OnLoadcellPropertyChanged, not by the loadcell directly, so the sender is
        /// this service.
        /// </summary>
        public event EventHandler MainResultCreationStateUpdate;

        public bool IsCreateMeanValueResultAvailable
        {
            get { return _loadcell.IsCreateMeanValueResultAvailable; }
        }

        public void CreateMeanValueResult(ushort captureDelay, ushort captureDuration, Action<MainResult> resultCallback)
        {
            ParameterHelper.ThrowIfNull(resultCallback, "resultCallback");

            // The loadcell result is logged with both capture parameters before it is handed to
            // the caller's callback.
            _loadcell.CreateMeanValueResult(captureDelay, captureDuration, mainResult =>
            {
                string resultLog = CreateResultLog(mainResult);
                Logger.InfoFormat("CreateMeanValueResult executed: captureDelay: {0}, captureDuration: {1} - {2}", captureDelay, captureDuration, resultLog);
                resultCallback(mainResult);
            });
        }

        public ResultCreationState MeanValueResultCreationState
        {
            get { return _loadcell.MeanValueResultCreationState; }
        }

        public event EventHandler MeanValueResultCreationStateUpdate;

        /// <summary>
        /// Like the other cancel methods, this becomes a no-op while the application reports bridge
        /// error.
        /// </summary>
        public void CancelMeanValueResult()
        {
            if (IsInBridgeError)
            {
                return;
            }

            _loadcell.CancelMeanValueResult();
        }

        public void CancelHostResult()
        {
            if (IsInBridgeError)
            {
                return;
            }

            _loadcell.CancelHostResult();
        }

        /// <summary>
        /// Unlike CreateMainResult, the capture delay here is a decimal. The result is logged by
        /// its HostWeight.
        /// </summary>
        public void CreateHostResult(ushort timeout, decimal captureDelay, bool suppressAlibiId, Action<HostResult> resultCallback)
        {
            ParameterHelper.ThrowIfNull(resultCallback, "resultCallback");

            _loadcell.CreateHostResult(timeout, captureDelay, suppressAlibiId, hostResult =>
            {
                string resultLog = CreateResultLog(hostResult);
                Logger.InfoFormat(CultureInfo.InvariantCulture, "CreateHostResult executed: timeout: {0}, captureDelay: {1}, suppressAlibiId: {2} - {3}", timeout, captureDelay, suppressAlibiId, resultLog);
                resultCallback(hostResult);
            });
        }

        /// <summary>
        /// A null host result is logged with every weight shown as n/a.
        /// </summary>
        private string CreateResultLog(HostResult hostResult)
        {
            FullWeightSample fullWeightSample = hostResult == null ? null : hostResult.HostWeight;
            string result = CreateResultLog(fullWeightSample);
            return result;
        }

        public void StartIntervalWeighingStream(ushort sampleRatio)
        {
            _loadcell.StartIntervalWeighingStream(sampleRatio);
        }

        public void StopIntervalWeighingStream()
        {
            _loadcell.StopIntervalWeighingStream();
        }

        public WeightUnit HostUnit
        {
            get { return _loadcell.HostUnit; }
            set { _loadcell.HostUnit = value; }
        }

        public SensorValues GetSensorValues()
        {
            return _loadcell.GetSensorValues();
        }

        public void SetInternalWeightPosition(InternalWeightPosition internalWeightPosition)
        {
            _loadcell.InternalWeightPosition = internalWeightPosition;
        }

        public InternalWeightPosition GetInternalWeightPosition()
        {
            return _loadcell.InternalWeightPosition;
        }

        public IEnumerable<SignalProcessingBlock> GetSignalProcessingBlocks()
        {
            // Five block ids are always requested. One more is added only when the loadcell
            // reports exactly two internal weights, and a final one is chosen by bridge type.
            // Example: two internal weights on a non-Dibas2ch bridge requests 1, 7, 8, 9, 16, 34,
            // 35.
            var signalProcessingBlockIds = new List<ushort>(new ushort[] { 1, 7, 8, 9, 16 });
            
            if (_loadcell.InternalWeightCount == 2)
            {
                signalProcessingBlockIds.Add(34);
            }

            ushort temperatureId = _bridgeInfo.BridgeType == BridgeType.Dibas2ch ? (ushort) 32 : (ushort) 35;
            signalProcessingBlockIds.Add(temperatureId);
            return _loadcellSettings.GetSignalProcessingBlocks(signalProcessingBlockIds.ToArray());
        }

        public Guid SuspendWeighingDisplay()
        {
            // Plain pass-through: ids from this call are not tracked, so they do not count as
            // secret weight.
            return _loadcell.SuspendWeighingDisplay();
        }

        public void ResumeWeighingDisplay(Guid resumeId)
        {
            _loadcell.ResumeWeighingDisplay(resumeId);
        }

        /// <summary>
        /// Each call starts a new display suspension and records its id. Dictionary.Add throws if
        /// the loadcell ever returns an id that is already recorded.
        /// </summary>
        public Guid EnableSecretWeight()
        {
            lock (_lock)
            {
                Guid disableId = _loadcell.SuspendWeighingDisplay();
                _secretWeightDisableIds.Add(disableId, true);

                return disableId;
            }
        }

        public void DisableSecretWeight(Guid disableId)
        {
            lock (_lock)
            {
                // Only ids recorded by EnableSecretWeight are resumed. An unknown or
                // already-disabled id does nothing, so disabling the same id twice resumes it
                // once.
                bool secretWeightDisableIdRemoved = _secretWeightDisableIds.Remove(disableId);
                if (secretWeightDisableIdRemoved)
                {
                    _loadcell.ResumeWeighingDisplay(disableId);
                }
            }
        }

        public bool IsSecretWeightEnabled
        {
            get
            {
                lock (_lock)
                {
                    // True while at least one EnableSecretWeight id has not been disabled. With
                    // two enables and one disable, it stays true.
                    bool isSecretWeightEnabled = _secretWeightDisableIds.Count > 0;
                    return isSecretWeightEnabled;
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Idempotent under _eventLock. Only the disposing path does any work. Pass-through event
        /// handlers and open display suspensions are left as they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (_eventLock)
                {
                    if (_disposed)
                    {
                        return;
                    }

                    _disposed = true;

                    // ToArray copies each list first, because the unregister helpers remove
                    // entries from the lists being walked.
                    _mainWeightUpdateEventHandler.ToArray().DoForEach(UnregisterMainWeightUpdateHandler);
                    _hostWeightUpdateEventHandlers.ToArray().DoForEach(UnregisterHostWeightUpdateHandler);
                    _loadcell.PropertyChanged -= OnLoadcellPropertyChanged;
                }
            }
        }

        private void UnregisterMainWeightUpdateHandler(EventHandler<MainWeightUpdateEventArgs> value)
        {
            // Detaches from the loadcell only when the handler was in the list, keeping the list
            // and the loadcell subscriptions in step. Callers hold _eventLock.
            if (_mainWeightUpdateEventHandler.Remove(value))
            {
                _loadcell.MainWeightUpdate -= value;
            }
        }

        private void UnregisterHostWeightUpdateHandler(EventHandler<HostWeightUpdateEventArgs> value)
        {
            // Same rule as the main-weight helper, applied to the host handler list.
            if (_hostWeightUpdateEventHandlers.Remove(value))
            {
                _loadcell.HostWeightUpdate -= value;
            }
        }
    }
}
