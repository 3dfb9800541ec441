namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;

    using log4net;

    using PRIRONOR.DaVinci.Base.Progress;
    using PRIRONOR.DaVinci.BusinessLogic.Communication;
    using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Bundles all SR commands because they share the same code and just differ in a few flags.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SR", Justification = "SR is well known command name")]
    public abstract class SRBaseAction : CancelableSicsCommandActionBase, ISicsCommandActionWithDependencies
    {
        #region Constants

        private const int DeadLoadCheckInterval = 5;

        #endregion

        #region Fields

        private readonly ILoadcellSettings _loadcellSettings;

        private readonly ILoadcell _loadcell;

        private readonly CancelableCommandList _dependentCommands;

        private bool _isRequestCancelPending;

        /// <summary>
        /// "Execute" is waiting for a result that will indicate whether the command can be executed
        /// and no "RequestCancel" has occured that triggered command cancel.
        /// </summary>
        private bool _checkIfNotInUnderloadOrOverloadPending;

        private Action _cancelCompletedCallback;

        /// <summary>
        /// "CreateHostResult" has been called but "hostResultCreatedCallback" has not been invoked yet.
        /// </summary>
        private bool _isCreateStableResultPending;

        private FullWeightSample _lastStableFullWeight;

        private SignalProcessingSample _referenceDeadload;

        private CommandSender _responseSender;

        private WeightUnit _presetWeightUnit;

        private decimal? _presetDeflectionLoad;

        private bool _expectingNewUnstableWeightChange;

        private int _periodicDeadLoadCheckCounter;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SRBaseAction"/> class.
        /// </summary>
        /// <param name="weighingService">
        /// The weighing service.
        /// </param>
        /// <param name="loadcellSettings">
        /// The loadcell Settings.
        /// </param>
        /// <param name="loadcell">
        /// The loadcell.
        /// </param>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        protected SRBaseAction(IBasicRemoteWeighingService weighingService, ILoadcellSettings loadcellSettings,
            ILoadcell loadcell, SicsCommandDescriptor descriptor)
            : base(descriptor)
        {
            ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            ParameterHelper.ThrowIfNull(loadcell, "loadcell");

            this.WeighingService = weighingService;
            this._loadcellSettings = loadcellSettings;
            this._loadcell = loadcell;

            this._dependentCommands = new CancelableCommandList(this.Descriptor);
        }
        #endregion

        #region Properties

        protected abstract ILog Logger { get; }

        /// <summary>
        /// Gets my weighing service.
        /// </summary>
        protected IBasicRemoteWeighingService WeighingService { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// if the SIR|SNR(U) immediate response of instable weight should be send.
        /// </summary>
        protected abstract bool SendInstableWeightValue { get; }

        #endregion

        /// <summary>
        /// Gets the response sender.
        /// </summary>
        protected CommandSender ResponseSender
        {
            get
            {
                return this._responseSender;
            }
        }

        /// <summary>
        /// Gets the operating weight unit.
        /// </summary>
        protected abstract WeightUnit WorkingWeightUnit { get; }

        #region Public Methods and Operators

        /// <summary>
        /// Register commands that can only run when administrator is in command and therefore need to
        /// be cancelled when this command is cancelled.
        /// </summary>
        /// <param name="dependentCommandActions">
        /// The dependent command actions.
        /// </param>
        public void RegisterDependentCommands(params ICancelableSicsCommandAction[] dependentCommandActions)
        {
            this._dependentCommands.AddMultiple(dependentCommandActions);
        }

        /// <summary>
        /// The execute.
        /// </summary>
        /// <param name="command">
        /// The command.
        /// </param>
        /// <param name="responseSender">
        /// The response Sender.
        /// </param>
        public sealed override void Execute(SicsCommand command, CommandSender responseSender)
        {
            this.EnsureNotDisposed();

            var arguments = command.ParseArgumentList();

            // possible options (TF = toleranz field parameter x is in y is unit):
            // SRI
            // SRI TF weightvalue unit 
            if (((ICollection<string>)arguments).Count != 0 && ((ICollection<string>)arguments).Count != 2)
            {
                responseSender(this.Descriptor.CommandName, "L");
                return;
            }

            // if request cancel is pending, this command execution will end with ES because it would
            // result in conflicting commands anyhow
            if (this._isRequestCancelPending)
            {
                this.Logger.Debug("Execute() skipped - request cancel is pending");
                return;
            }

            // cancel them that need to stop because admin is about to work
            this.RequestCancel(
                () =>
                    {
                        this._dependentCommands.RequestCancelAndContinueWith(
                            () =>
                                {
                                    if (!this.InitializePresetValues(arguments.ToArray()))
                                    {
                                        responseSender(this.Descriptor.CommandName, "L");
                                        return;
                                    }

                                    // we still have to check on result to ensure that window policy is not triggered
                                    this._responseSender = responseSender;

                                    this._expectingNewUnstableWeightChange = false;

                                    // Set before the check so that a RequestCancel arriving in the
                                    // meantime waits for its callback instead of completing at
                                    // once.
                                    this._checkIfNotInUnderloadOrOverloadPending = true;

                                    this.CheckIfNotInUnderloadOrOverload(
                                        weightCondition =>
                                            {
                                                this._checkIfNotInUnderloadOrOverloadPending = false;
                                                if (this._isRequestCancelPending)
                                                {
                                                    // answer moved to CancelCompleted because response must
                                                    // depend on current wait state
                                                    this.CancelCompleted();
                                                    return;
                                                }

                                                if (weightCondition == WeightCondition.NotAvailable)
                                                {
                                                    // current result will request result being created; but we don't care
                                                    // and don't want to block further results in this case
                                                    return;
                                                }

                                                // The first stable result is requested before
                                                // subscribing. Stop before Start keeps the handler
                                                // from being attached twice when Execute runs again.
                                                this.CreateStableResult();
                                                
                                                // start listening NOW
                                                this.StopListeningToWeightUpdate();
                                                this.StartListeningToWeightUpdate();
                                            });
                                });
                    });
        }

        /// <summary>
        /// Request cancel.
        /// </summary>
        /// <param name="cancelCompletedCallback">
        /// The cancel Completed Callback.
        /// </param>
        public sealed override void RequestCancel(Action cancelCompletedCallback)
        {
            // Pending callbacks are combined, so every caller's callback runs once when the cancel
            // completes.
            this._isRequestCancelPending = true;
            this._expectingNewUnstableWeightChange = false;
            this._cancelCompletedCallback += cancelCompletedCallback;

            // If a result request is outstanding, completion is deferred to OnStableResultCreated.
            // If the underload/overload check is outstanding, it is deferred to that callback
            // instead.
            if (this._isCreateStableResultPending)
            {
                try
                {
                    this.Logger.Debug("RequestCancel() create host result pending");

                    // cancel host result, which will cause immediate answer to user, cause it does not rely on user action
                    // other conditions, i.e. adpater which waits for balance Q Response depend on the commands. Nested Requests after
                    // balance Response to Q will cancel the command
                    this.CancelCreateStableResult();
                }
                catch (OperationRefusedException)
                {
                    // csome operational specific behaviour, i.e. DaVinci with external EnvironmentOn trigger
                    // OperationRefusedException indicates that environment trigger is active, so result will not be generated
                    // anyhow
                    this.CancelCompleted();
                }
            }
            else if (!this._checkIfNotInUnderloadOrOverloadPending)
            {
                // nothing pending at the moment, so we can finish immediatley
                this.CancelCompleted();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The on weight update.
        /// </summary>
        /// <param name="streamState">
        /// The stream state.
        /// </param>
        /// <param name="netWeightSample">
        /// The weight sample.
        /// </param>
        /// <param name="customUnitDefinition">
        /// The custom unit Definition.
        /// </param>
        protected void OnWeightUpdate(StreamState streamState, NetWeightSample netWeightSample, CustomUnitDefinition customUnitDefinition)
        {
            // checked means the counter throws on overflow instead of wrapping. It increments on
            // every update, including ignored ones, and is reset only in TriggerWasNotReached.
            this._periodicDeadLoadCheckCounter = checked(this._periodicDeadLoadCheckCounter + 1);

            if (DoesNotExpectUnstableValueOrIsInExceptionalState(streamState, netWeightSample))
            {
                return;
            }

            if (this.TriggerWasNotReached(netWeightSample.NetValue.Value, netWeightSample.Properties.Unit))
            {
                // wait for next trigger
                return;
            }

            // first stable result triggers this command to finish
            this._expectingNewUnstableWeightChange = false;

            if (this.SendInstableWeightValue)
            {
                // Sent before the next stable result is requested. Both subclasses shown disable
                // it.
                this._responseSender.Invoke(SAction.CommandDescriptor.CommandName, SicsResponseArgument.CreateForNetWeightSample(netWeightSample, customUnitDefinition));
            }

            this.CreateStableResult();
        }

        /// <summary>
        /// Hosted instance uses DaVinci command layer, which has to ensure command is cancelled
        /// correctly on disconnection.
        /// 
        /// Windows instance uses PRIRONOR.DaVinci.WinScale.MtSics.Adapter, which does not need cancel
        /// in case of disconnection.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing keeps the weighing service event from holding this instance after
                // disposal.
                this.StopListeningToWeightUpdate();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// implemented ins subclasses
        /// </summary>
        protected abstract void CheckIfNotInUnderloadOrOverload(Action<WeightCondition> actionCallback);

        /// <summary>
        /// implemented ins subclasses
        /// </summary>
        /// <param name="resultCreatedCallback"></param>
        protected abstract void CreateStableResult(Action<ResultState, FullWeightSample> resultCreatedCallback);
        /// <summary>
        /// implemented in subclass
        /// </summary>
        protected abstract void CancelCreateStableResult();
        
        /// <summary>
        /// to be implemented in subclass
        /// </summary>
        protected abstract void StartListeningToWeightUpdate();

        /// <summary>
        /// to be implemented in subclass
        /// </summary>
        protected abstract void StopListeningToWeightUpdate();

        /// <summary>
        /// Called after a "host result" was created.
        /// </summary>
        /// <param name="resultState">
        /// The result state.
        /// </param>
        /// <param name="fullWeightSample">
        /// The weight sample.
        /// </param>
        private void OnStableResultCreated(ResultState resultState, FullWeightSample fullWeightSample)
        {
            // The pending flag is cleared first so that a RequestCancel arriving after this point
            // completes immediately rather than waiting for a callback that will not come.
            this._isCreateStableResultPending = false;

            // this may happen because window policy sets ><, MIN or MAX into balance display
            // which results in ES answer - note: if host automation is idle delayed, there may
            // be false hostresult created messages after cancel, which will be caught by this
            // check
            if (this._isRequestCancelPending)
            {
                this.Logger.Debug("OnStableResultCreated() host result with state Cancel detected");
                this.CancelCompleted();
                return;
            }

            var isInOverloadOrUnderload = IsWeightInOverloadOrUnderload(fullWeightSample);

            // S* causes an immediate response with "overload", "underload" or instable weight
            if (resultState != ResultState.Ok)
            {
                // Any non-OK state first sends an intermediate line on the S command name: the
                // weight when over or under load, otherwise "I".
                this._responseSender.Invoke(
                    SAction.CommandDescriptor.CommandName, 
                    isInOverloadOrUnderload
                        ? SicsResponseArgument.CreateForFullWeightSample(fullWeightSample, this._loadcellSettings.GetCustomUnit(CustomUnit.Unit3))
                        : "I");
            }

            // Instable weight attached to ES response
            bool instableSend = !isInOverloadOrUnderload && resultState == ResultState.FinishedWeightInKgNotStable 
                && SendInstableWeightValue;

            // actual response as final result of this command
            if (resultState == ResultState.Ok || instableSend)
            {
                string response = SicsResponseArgument.CreateForFullWeightSample(fullWeightSample, this._loadcellSettings.GetCustomUnit(CustomUnit.Unit3));
                this.Logger.DebugFormat("OnStableResultCreated() 'S {0}'", response);
                this._responseSender.Invoke(SAction.CommandDescriptor.CommandName, response);
            }

            switch (resultState)
            {
                case ResultState.FinishedWeightInKgNotStable:
                    // to some balances (AX605) the command will result in instable values for some time
                    // so we delay S*x answer until weight is really stable
                    this.CreateStableResult();
                    break;
                case ResultState.Ok:
                    // Storing the reference weight and dead load and setting the expecting flag
                    // arms OnWeightUpdate for the next change.
                    this._lastStableFullWeight = fullWeightSample;
                    this._referenceDeadload = this._loadcell.CurrentDeadLoad;

                    // Note: The AT730 does not send any unstable weight update events. So be in this "expecting" does not
                    // make any sense. Reset created reference weight immediately.
                    this._expectingNewUnstableWeightChange = true;

                    break;
                default:
                    // Any other state clears the reference, which makes OnWeightUpdate ignore
                    // further updates until a new stable result is created.
                    this._lastStableFullWeight = null;
                    this._referenceDeadload = null;
                    break;
            }
        }

        /// <summary>
        /// The is weight in overload or underload.
        /// </summary>
        /// <param name="weight">
        /// The weight sample.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool IsWeightInOverloadOrUnderload(FullWeightSample weight)
        {
            // A null sample or null net value counts as neither overload nor underload.
            if (weight != null && weight.NetValue != null)
            {
                switch (weight.NetValue.Status)
                {
                        case WeightStatus.Overload:
                        case WeightStatus.TypeOver:
                        case WeightStatus.Underload:
                        case WeightStatus.TypeUnder:
                            return true;
                        default:
                            break;
                }
            }

            return false;
        }

        /// <summary>
        /// The create host result.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", 
            Justification = "General catch needed to reset _isCreateHostResultPending flag")]
        private void CreateStableResult()
        {
            try
            {
                // The flag is set before the call because the callback may run synchronously and
                // clear it.
                this._isCreateStableResultPending = true;
                this.CreateStableResult(OnStableResultCreated);
            }
            catch (Exception)
            {
                // Any failure from the subclass is reported as a Cancel with a null sample, which
                // clears the pending flag and the references.
                this.OnStableResultCreated(ResultState.Cancel, null);
            }
        }

        /// <summary>
        /// Cancel was completed.
        /// </summary>
        private void CancelCompleted()
        {
            this.Logger.Debug("CancelCompleted()");

            // Only an active run owns the subscription and the reference values. A cancel with
            // nothing running leaves them untouched.
            if (this._responseSender != null)
            {
                this.StopListeningToWeightUpdate();
                this._responseSender = null;

                this._lastStableFullWeight = null;
                this._referenceDeadload = null;
            }

            this._isRequestCancelPending = false;

            if (this._cancelCompletedCallback == null)
            {
                return;
            }

            // The callback field is cleared after the call, so callbacks added while it runs are
            // discarded.
            this._cancelCompletedCallback();
            this._cancelCompletedCallback = null;
        }

        /// <summary>
        /// The trigger was not reached.
        /// </summary>
        /// <param name="weightValue">
        /// The weight ranges.
        /// </param>
        /// <param name="weightValueUnit">
        /// The weight value Unit.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool TriggerWasNotReached(string weightValue, WeightUnit weightValueUnit)
        {
            decimal currentWeightValueInPresetUnit;
            decimal referenceWeightValueInPresetUnit;

            if (!this.TryConvertToPresetUnit(weightValueUnit, weightValue, out currentWeightValueInPresetUnit)
                || !this.TryConvertToPresetUnit(this._lastStableFullWeight.Properties.Unit, this._lastStableFullWeight.NetValue.Value, out referenceWeightValueInPresetUnit))
            {
                // If either value cannot be parsed or converted, false is returned, which the
                // caller treats as "trigger reached" and so starts a new stable result.
                return false;
            }

            decimal deflectionLoad;

            if (this._presetDeflectionLoad.HasValue)
            {
                deflectionLoad = this._presetDeflectionLoad.Value;
            }
            else
            {
                // L2612 / L3033
                var resolution = this.GetResolution(this._presetWeightUnit);
                // Without a preset threshold it is derived per comparison: the larger of 30
                // resolution steps and 12.5 % of the last stable weight, both in the preset unit.
                // Example: resolution 0.01 g and reference 10 g give max(0.3, 1.25) = 1.25 g;
                // reference 1 g gives max(0.3, 0.125) = 0.3 g.
                deflectionLoad = Math.Max(30 * resolution, Math.Abs(referenceWeightValueInPresetUnit) * 0.125m);
            }

            var isTriggerReached = IsTriggerReached(currentWeightValueInPresetUnit, referenceWeightValueInPresetUnit, deflectionLoad);

            // The dead-load comparison runs when the weight trigger fires and also on every call
            // once more than DeadLoadCheckInterval updates have passed since the last reset. The
            // counter is reset only here or when the instance is created.
            if (isTriggerReached || this._periodicDeadLoadCheckCounter > DeadLoadCheckInterval)
            {
                this._periodicDeadLoadCheckCounter = 0;

                // A dead-load shift of at least the threshold makes this return false, so
                // processing continues as if the trigger had been reached. When the weight trigger
                // fired but the dead load has not moved, this returns true and the update is
                // ignored.
                return !this.IsTriggerReached(this._loadcell.CurrentDeadLoad, this._referenceDeadload, deflectionLoad);
            }

            return true;
        }

        /// <summary>
        /// The is trigger reached.
        /// </summary>
        /// <param name="currentDeadload">
        /// The current Deadload.
        /// </param>
        /// <param name="referenceDeadload">
        /// The reference Deadload.
        /// </param>
        /// <param name="deflectionLoad">
        /// The deflection Load.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool IsTriggerReached(SignalProcessingSample currentDeadload, SignalProcessingSample referenceDeadload, decimal deflectionLoad)
        {
            // When there is no dead-load sample, the dead-load shift counts as reached, so
            // TriggerWasNotReached returns false and the weight change alone decides.
            if (currentDeadload == null || referenceDeadload == null)
            {
                return true;
            }

            decimal currentDeadloadValueInPresetUnit;
            decimal referenceDeadloadValueInPresetUnit;

            // The converted reference comes from the _referenceDeadload field, not from the
            // referenceDeadload parameter. The only caller passes that field.
            if (!this.TryConvertToPresetUnit(WeightUnit.Kilogram, currentDeadload.Value, out currentDeadloadValueInPresetUnit)
                    || !this.TryConvertToPresetUnit(WeightUnit.Kilogram, this._referenceDeadload.Value, out referenceDeadloadValueInPresetUnit))
            {
                // A failed conversion also counts as reached.
                return true;
            }

            return IsTriggerReached(currentDeadloadValueInPresetUnit, referenceDeadloadValueInPresetUnit, deflectionLoad);
        }

        /// <summary>
        /// The is trigger reached.
        /// </summary>
        /// <param name="currentWeight">
        /// The current Weight.
        /// </param>
        /// <param name="referenceWeight">
        /// The reference Weight.
        /// </param>
        /// <param name="deflectionLoad">
        /// The deflection Load.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool IsTriggerReached(decimal currentWeight, decimal referenceWeight, decimal deflectionLoad)
        {
            // The threshold is inclusive: a change exactly equal to deflectionLoad fires.
            return Math.Abs(currentWeight - referenceWeight) >= deflectionLoad;
        }

        /// <summary>
        /// The initialize preset values.
        /// </summary>
        /// <param name="arguments">
        /// The arguments.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool InitializePresetValues(string[] arguments)
        {
            if (arguments.Length == 0)
            {
                // With no arguments the threshold is derived later, and all comparisons use the
                // working unit: host unit or display unit, depending on the subclass.
                this._presetDeflectionLoad = null;
                this._presetWeightUnit = this.WorkingWeightUnit;

                return true;
            }

            // arguments[0] is the threshold value and arguments[1] is its unit. Execute has
            // already ensured that the count is 0 or 2.
            decimal? newPreset = WeightHelper.GetWeightValueNormalized(arguments[0]);
            WeightUnit unit = WeightUnitStringMapper.GetWeightUnit(arguments[1]);

            if (newPreset == null || unit == WeightUnit.NoComm || !this.ValidateUnitAndPrecision(newPreset.Value, unit))
            {
                return false;
            }

            this._presetWeightUnit = unit;
            this._presetDeflectionLoad = newPreset.Value;
            return true;
        }

        /// <summary>
        /// The validate unit and precision.
        /// </summary>
        /// <param name="deflectionLoad">
        /// The deflection Load.
        /// </param>
        /// <param name="weightUnit">
        /// The weight unit.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool ValidateUnitAndPrecision(decimal deflectionLoad, WeightUnit weightUnit)
        {
            var resolution = this.GetResolution(weightUnit);
            var maxCapacity = this.GetMaxCapacity(weightUnit);

            // A given threshold must lie between one resolution step and the total-range maximum,
            // both converted to the requested unit. If the capacity conversion yields null, the
            // comparison with a null decimal is false, so the command is rejected.
            return deflectionLoad >= resolution && deflectionLoad <= maxCapacity;
        }

        /// <summary>
        /// The get resolution.
        /// </summary>
        /// <param name="inUnit">
        /// The in Unit.
        /// </param>
        /// <returns>
        /// The <see cref="decimal"/>.
        /// </returns>
        private decimal GetResolution(WeightUnit inUnit)
        {
            var result =
                WeightUnit.Kilogram.ConvertTo(inUnit, this._loadcellSettings.BalanceResolution);
            if (result == null)
            {
                // BalanceResolution is held in kilograms. An unconvertible target unit throws
                // here, from Execute's callback or from the weight-update handler.
                throw new ArgumentException("error in convert of balance resolution");
            }

            return result.Value;
        }

        /// <summary>
        /// The get max capacity.
        /// </summary>
        /// <param name="inUnit">
        /// The in Unit.
        /// </param>
        /// <returns>
        /// The <see cref="decimal"/>.
        /// </returns>
        private decimal? GetMaxCapacity(WeightUnit inUnit)
        {
            return this._loadcellSettings.DefinitionUnit.ConvertTo(inUnit, this._loadcellSettings.TotalRange.Range.Maximum);
        }

        private bool DoesNotExpectUnstableValueOrIsInExceptionalState(StreamState streamState, NetWeightSample netWeightSample)
        {
            // An update is accepted only while a stable reference exists, the reply channel is
            // open, no cancel is pending, and the sample is an unstable update on the stable
            // stream whose status is not NoWeightAvailable. Any other state drops it.
            return !this._expectingNewUnstableWeightChange
                || streamState != StreamState.WeightStableUpdate
                || netWeightSample == null
                || netWeightSample.NetValue.Status == WeightStatus.NoWeightAvailable
                || netWeightSample.Properties.Stable
                || this._responseSender == null
                || this._lastStableFullWeight == null
                || this._isRequestCancelPending;
        }

        /// <summary>
        /// Converts the taut result into preset unit.
        /// </summary>
        /// <param name="weightValueUnit">The taut result.</param>
        /// <param name="weightValue"></param>
        /// <param name="weightInPresetUnit">The weight in preset unit.</param>
        /// <returns>
        /// True if taut result was successfully converted into preset unit; false otherwise.
        /// </returns>
        private bool TryConvertToPresetUnit(WeightUnit weightValueUnit, string weightValue, out decimal weightInPresetUnit)
        {
            var weightInHostUnit = WeightHelper.GetWeightValueNormalized(weightValue);
            if (weightInHostUnit == null)
            {
                weightInPresetUnit = 0;
                return false;
            }

            // The source unit's conversion returns null for unsupported pairs, and that is
            // reported as failure.
            var weightInPresetUnitConverted = weightValueUnit.ConvertTo(this._presetWeightUnit, weightInHostUnit.Value);

            if (weightInPresetUnitConverted == null)
            {
                weightInPresetUnit = 0;
                return false;
            }

            weightInPresetUnit = weightInPresetUnitConverted.Value;
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Bundles all SRH commands because they share the same code and just differ in a few flags.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SR", Justification = "SR is well known command name")]
    public abstract class SRHostWeightBaseAction : SRBaseAction
    {
        #region Fields

        /// <summary>
        /// The result strategy.
        /// </summary>
        private readonly IHostResultStrategy _resultStrategy;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SRHostWeightBaseAction"/> class.
        /// </summary>
        /// <param name="resultStrategy">
        /// The result strategy.
        /// </param>
        /// <param name="weighingService">
        /// The weighing service.
        /// </param>
        /// <param name="loadcellSettings">
        /// The loadcell Settings.
        /// </param>
        /// <param name="loadcell">
        /// The loadcell.
        /// </param>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        protected SRHostWeightBaseAction(IHostResultStrategy resultStrategy, IBasicRemoteWeighingService weighingService, ILoadcellSettings loadcellSettings, ILoadcell loadcell, SicsCommandDescriptor descriptor)
            : base(weighingService, loadcellSettings, loadcell, descriptor)
        {
            this._resultStrategy = ParameterHelper.ThrowIfNull(resultStrategy, "resultStrategy");
        }

        /// <summary>
        /// Gets the operating weight unit.
        /// </summary>
        protected sealed override WeightUnit WorkingWeightUnit
        {
            get
            {
                return this.WeighingService.HostUnit;
            }
        }

        /// <summary>
        /// will be implemented in subclasses because underload/overload method may be different with
        /// weighing services
        /// </summary>
        protected override void CheckIfNotInUnderloadOrOverload(Action<WeightCondition> actionCallback)
        {
            UnderloadOverloadPrecondition.CheckHostWeight(WeighingService, ResponseSender, SAction.CommandDescriptor.CommandName, actionCallback);
        }
        
        /// <summary>
        /// Creates a host result.
        /// </summary>
        protected sealed override void CreateStableResult(Action<ResultState, FullWeightSample> resultCreatedCallback)
        {
            // The result callback is called with Cancel and null when the host result has no
            // properties or no weight, so OnStableResultCreated never sees a partial result.
            this._resultStrategy.CreateHostResult(0, -1, true, result =>
                {
                    var hostResult = result.HostResult;

                    if (hostResult.Properties != null && hostResult.HostWeight != null)
                    {
                        resultCreatedCallback(hostResult.Properties.State, hostResult.HostWeight);
                    }
                    else
                    {
                        resultCreatedCallback(ResultState.Cancel, null);
                    }
                });
        }

        #region Methods

        /// <summary>
        /// From IRemoteWeighingService documentation:
        /// 
        /// The status ResultState.FinishedWeightInKgNotStable should be considered as finished
        /// result but weighing result is not stable yet. The UIAutomation should use this state
        /// to abort the weighing process. No HostResultCreatedChange event will be thrown.
        /// </summary>
        protected sealed override void CancelCreateStableResult()
        {
            this._resultStrategy.CancelHostResult();
        }

        /// <summary>
        /// Starts listening to Host weight changes.
        /// </summary>
        protected sealed override void StartListeningToWeightUpdate()
        {
            this.WeighingService.HostWeightUpdate += this.WeighingServiceOnHostWeightUpdate;
        }

        /// <summary>
        /// Stops listening to Host weight changes.
        /// </summary>
        protected sealed override void StopListeningToWeightUpdate()
        {
            this.WeighingService.HostWeightUpdate -= this.WeighingServiceOnHostWeightUpdate;
        }

        /// <summary>
        /// The weighing service on host weight changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="hostWeightUpdateEventArgs">
        /// The event data.
        /// </param>
        private void WeighingServiceOnHostWeightUpdate(object sender, HostWeightUpdateEventArgs hostWeightUpdateEventArgs)
        {
            this.OnWeightUpdate(hostWeightUpdateEventArgs.StreamState, hostWeightUpdateEventArgs.HostWeight, hostWeightUpdateEventArgs.CustomUnit);
        }

        #endregion
    }

    /// <summary>
    /// The "SNR" command.
    /// 
    /// That is basically "every" SRx command in this file behave exactly the same; so
    /// this class is here just for better demonstration. Also hint classes like
    ///SNRAction, SNRUAction, MSNRAction not required anymore.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SNR", Justification = "SNR is well known command name")]
    public class SNRAction : SRHostWeightBaseAction
    {
        #region Constants

        /// <summary>
        /// The command descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor =
            new SicsCommandDescriptor("SNR", 1);

        #endregion

        #region Static Fields

        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SNRAction"/> class.
        /// </summary>
        /// <param name="resultStrategy">
        /// The result strategy.
        /// </param>
        /// <param name="weighingService">
        /// The weighing service.
        /// </param>
        /// <param name="loadcellSettings">
        /// The loadcell Settings.
        /// </param>
        /// <param name="loadcell">
        /// The loadcell.
        /// </param>
        public SNRAction(IHostResultStrategy resultStrategy, IBasicRemoteWeighingService weighingService, ILoadcellSettings loadcellSettings, ILoadcell loadcell)
            : base(resultStrategy, weighingService, loadcellSettings, loadcell, CommandDescriptor)
        {
        }
        #endregion

        #region Properties

        protected override ILog Logger { get { return Log; } }

        /// <summary>
        /// if the SIR|SNR(U) immediate response of instable weight should be send.
        /// </summary>
        protected override bool SendInstableWeightValue
        {
            get { return false; }
        }
        #endregion
    }

    /// <summary>
    /// Bundles all SRu commands because they share the same code and just differ in a few flags.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SR", Justification = "SR is well known command name")]
    public abstract class SRDisplayWeightBaseAction : SRBaseAction
    {
        #region Fields

        /// <summary>
        /// The remote weighing service.
        /// </summary>
        private readonly IRemoteWeighingService _remoteWeighingService;

        /// <summary>
        /// The loadcell;
        /// </summary>
        private readonly ILoadcell _loadcell;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SRDisplayWeightBaseAction"/> class.
        /// </summary>
        /// <param name="remoteWeighingService">
        /// The remote weighing service.
        /// </param>
        /// <param name="loadcellSettings">
        /// The loadcell settings.
        /// </param>
        /// <param name="loadcell">The loadcell.</param>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        protected SRDisplayWeightBaseAction(IRemoteWeighingService remoteWeighingService, ILoadcellSettings loadcellSettings, ILoadcell loadcell, SicsCommandDescriptor descriptor)
            : base(remoteWeighingService, loadcellSettings, loadcell, descriptor)
        {
            // The same service object is also passed to the base class. This typed reference adds
            // the main-result and environment-aware calls.
            this._remoteWeighingService = ParameterHelper.ThrowIfNull(remoteWeighingService, "remoteWeighingService");
            this._loadcell = ParameterHelper.ThrowIfNull(loadcell, "loadcell");
        }

        /// <summary>
        /// Gets the operating weight unit.
        /// </summary>
        protected override WeightUnit WorkingWeightUnit
        {
            get
            {
                return this._loadcell.DisplayUnit;
            }
        }

        /// <summary>
        /// will be implemented in subclasses because underload/overload method may be different with
        /// weighing services
        /// </summary>
        protected override void CheckIfNotInUnderloadOrOverload(Action<WeightCondition> actionCallback)
        {
            UnderloadOverloadPrecondition.CheckDisplayWeight(WeighingService, ResponseSender, SAction.CommandDescriptor.CommandName, actionCallback);
        }

        /// <summary>
        /// Creates a main result.
        /// </summary>
        protected sealed override void CreateStableResult(Action<ResultState, FullWeightSample> resultCreatedCallback)
        {
            this._remoteWeighingService.CreateMainResultEnvironmentAware(0, -1, true, new WeighingProcessProgress<EnvironmentAwareMainResult>(
                (progress, outcome) =>
                {
                    ProcessResult((IWeighingProcessProgress<EnvironmentAwareMainResult>)progress, outcome, resultCreatedCallback);
                },
                true,
                true));
        }

        private static void ProcessResult(IWeighingProcessProgress<EnvironmentAwareMainResult> progress, ProcessOutcome outcome, Action<ResultState, FullWeightSample> resultCreatedCallback)
        {
            // Any outcome other than Success, or a result missing its main result, display weight
            // or properties, is reported as Cancel with a null sample.
            if (outcome != ProcessOutcome.Success
                || progress.ProcessResult.MainResult == null || progress.ProcessResult.MainResult.DisplayWeight == null || progress.ProcessResult.MainResult.Properties == null)
            {
                resultCreatedCallback(ResultState.Cancel, null);
                return;
            }

            resultCreatedCallback(progress.ProcessResult.MainResult.Properties.State, progress.ProcessResult.MainResult.DisplayWeight);
        }

        /// <summary>
        /// From IRemoteWeighingService documentation:
        /// 
        /// The status ResultState.FinishedWeightInKgNotStable should be considered as finished
        /// result but weighing result is not stable yet. The UIAutomation should use this state
        /// to abort the weighing process. No HostResultCreatedChange event will be thrown.
        /// </summary>
        protected override void CancelCreateStableResult()
        {
            this._remoteWeighingService.CancelEnvironmentAwareWeighing();
        }

        /// <summary>
        /// Starts listening to Display weight changes.
        /// </summary>
        protected override void StartListeningToWeightUpdate()
        {
            this.WeighingService.MainWeightUpdate += this.WeighingServiceOnMainWeightUpdate;
        }

        /// <summary>
        /// Stops listening to Display weight changes.
        /// </summary>
        protected override void StopListeningToWeightUpdate()
        {
            this.WeighingService.MainWeightUpdate -= this.WeighingServiceOnMainWeightUpdate;
        }

        /// <summary>
        /// The weighingService on main weight changed.
        /// </summary>
        private void WeighingServiceOnMainWeightUpdate(object sender, MainWeightUpdateEventArgs mainWeightUpdateEventArgs)
        {
            // The display weight is converted to a net sample so that the shared trigger logic
            // handles both streams the same way.
            OnWeightUpdate(mainWeightUpdateEventArgs.StreamState, mainWeightUpdateEventArgs.DisplayWeight.ToNetWeight(), mainWeightUpdateEventArgs.CustomUnit);
        }
    }

    /// <summary>
    /// The "SNRU" command.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SNRU", Justification = "SNRU is well known command name")]
    public class SNRUAction : SRDisplayWeightBaseAction
    {
        #region Constants

        /// <summary>
        /// The command descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor =
            new SicsCommandDescriptor("SNRU", 1);
        #endregion

        #region Static Fields

        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SNRUAction"/> class.
        /// </summary>
        /// <param name="remoteWeighingService">
        /// The weighing service.
        /// </param>
        /// <param name="loadcellSettings">
        /// The loadcell Settings.
        /// </param>
        /// <param name="loadcell"> The loadcell.</param>
        public SNRUAction(IRemoteWeighingService remoteWeighingService, ILoadcellSettings loadcellSettings, ILoadcell loadcell)
            : base(remoteWeighingService, loadcellSettings, loadcell, CommandDescriptor)
        {
        }
        #endregion

        #region Properties

        protected override ILog Logger { get { return Log; } }
        /// <summary>
        /// if the SIR|SNR(U) immediate response of instable weight should be send.
        /// </summary>
        protected override bool SendInstableWeightValue
        {
            get { return false; }
        }
        #endregion
    }
}
