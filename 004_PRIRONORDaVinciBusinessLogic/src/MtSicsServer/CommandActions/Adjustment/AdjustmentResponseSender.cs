/*
 * Streams the progress of a running balance adjustment back to a SICS client as a series of
 * responses for one command name. CreateResponseSender picks a subclass from the adjustment
 * method. The base class subscribes to the load cell's state and weight-state events as soon as it
 * is constructed, but queues them until Start sends "B" and replays them. After that, each new
 * adjustment step or weight-state change asks the subclass's GetResponseArguments for a line to
 * send. ResultCallback closes the exchange, and Dispose detaches the event handlers. The step
 * counter, the current adjustment state, the current weight state and the nominal load are shared
 * by all of these paths.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Server;

    public abstract class AdjustmentResponseSender : IDisposable
    {
        private readonly string commandName;
        private readonly CommandSender responseSender;
        private readonly ILoadcell loadcell;
        /// <summary>
        /// Last weight state that was not Unset. Until the first such update, it holds the enum's
        /// default value.
        /// </summary>
        private BalanceWeightState currentBalanceWeightState;
        /// <summary>
        /// Step counter sent as the first number of each line. It starts at -1, so the first
        /// adjustment step sends 0.
        /// </summary>
        private int responseSequence = -1;
        /// <summary>
        /// Starts at Adjusted, which IsAdjustmentStep excludes, so the first step state received
        /// always counts as a change.
        /// </summary>
        private AdjustmentState currentAdjustmentState = AdjustmentState.Adjusted;
        private bool started;
        /// <summary>
        /// Events that arrive before Start are kept here in arrival order, and ProcessEvents
        /// replays them.
        /// </summary>
        private List<EventArgs> queuedEvents = new List<EventArgs>();
        private bool disposed;

        protected AdjustmentResponseSender(string commandName, CommandSender responseSender)
        {
            this.commandName = commandName;
            this.responseSender = responseSender;
            // Subscribes immediately, so events may arrive, and be queued, before Start. Dispose
            // must be called to remove these handlers from the load cell.
            this.loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
            this.loadcell.BalanceWeightStateUpdate += this.LoadcellBalanceWeightStateChanged;
            this.loadcell.StateChanged += this.LoadcellStateChanged;
        }

        protected WeightValue NominalLoad
        {
            get;
            set;
        }

        protected string ResultLoadInstruction
        {
            get;
            set;
        }

        /// <summary>
        /// Only the listed methods have a sender. Any other method, for example ExternalCalibration
        /// or UserExternal5PtFineLin, throws ArgumentOutOfRangeException.
        /// </summary>
        public static AdjustmentResponseSender CreateResponseSender(AdjustmentMethod method, string commandName, CommandSender responseSender)
        {
            switch (method)
            {
                case AdjustmentMethod.UserExternal3PtUpLinFine:
                    return new UserExternal3PtUpLinResponseSender(commandName, responseSender);
                case AdjustmentMethod.UserInternal3PtFineLin:
                    return new UserInternal3PtFineLin1ResponseSender(commandName, responseSender);
                case AdjustmentMethod.FactoryExternalCal:
                    return new FactoryExternalCalResponseSender(commandName, responseSender);
                case AdjustmentMethod.UserInternalCal:
                    return new UserInternalCalResponseSender(commandName, responseSender);
                case AdjustmentMethod.FactoryInternalCal:
                    return new FactoryInternalCalResponseSender(commandName, responseSender);
                case AdjustmentMethod.FactoryStandardCalOnInit:
                    return new FactoryStandardCalResponseSender(commandName, responseSender);
                case AdjustmentMethod.FactoryExternalFineLinearization:
                    return new FactoryExternal3PtFineLinResponseSender(commandName, responseSender);
                case AdjustmentMethod.FactoryExternal5PtFineLin:
                    return new FactoryExternal5PtFineLinResponseSender(commandName, responseSender);
                case AdjustmentMethod.FactoryInternalFineLinearization:
                    return new FactoryInternal3PtFineLinResponseSender(commandName, responseSender);
            }

            throw new ArgumentOutOfRangeException("method", "AdjustmentMethod " + method + " is not implemented.");
        }

        /// <summary>
        /// The started flag is set before the replay so that the handlers process the queued events
        /// instead of queuing them again. "B" is sent first so it precedes any progress line.
        /// </summary>
        public void Start(WeightValue nominalLoad)
        {
            this.NominalLoad = nominalLoad;
            this.started = true;
            this.responseSender.Invoke(this.commandName, "B");
            this.ProcessEvents();
        }

        /// <summary>
        /// Only state-change and weight-state arguments are replayed, each through its normal
        /// handler. The queue is emptied afterwards.
        /// </summary>
        private void ProcessEvents()
        {
            foreach (EventArgs args in this.queuedEvents)
            {
                var stateChangedEventArgs = args as StateChangedEventArgs;
                if (stateChangedEventArgs != null)
                {
                    this.LoadcellStateChanged(this, stateChangedEventArgs);
                }
                else
                {
                    var balanceWeightStateUpdateEventArgs = args as BalanceWeightStateUpdateEventArgs;
                    if (balanceWeightStateUpdateEventArgs != null)
                    {
                        this.LoadcellBalanceWeightStateChanged(this, balanceWeightStateUpdateEventArgs);
                    }
                }
            }

            this.queuedEvents.Clear();
        }

        /// <summary>
        /// Sends "I" in place of any progress or result lines.
        /// </summary>
        public void NotifyStartAdjustmentFailed()
        {
            this.responseSender.Invoke(this.commandName, "I");
        }

        /// <summary>
        /// A null result is treated as AbortedUndefined and gives "E 0". On Done, a "C" line with
        /// the rounded as-found deviation is sent first, but only if a subclass has set
        /// ResultLoadInstruction; then "A" follows. Error gives "E 1", and every other state gives
        /// "E 0".
        /// </summary>
        public void ResultCallback(AdjustmentResult adjustmentResult)
        {
            AdjustmentState result = adjustmentResult != null ? adjustmentResult.State : AdjustmentState.AbortedUndefined;

            switch (result)
            {
                case AdjustmentState.Done:
                    if (this.ResultLoadInstruction != null)
                    {
                        var resultString = StringHelper.Format("B {0} {1} {2} {3} {4}", this.responseSequence, "C", this.WeightStateString, GetQuotedString(this.ResultLoadInstruction), GetRoundedAdjustmentResult((decimal)adjustmentResult.AsFoundDeviation));
                        this.responseSender.Invoke(this.commandName, resultString);
                    }

                    this.responseSender.Invoke(this.commandName, "A");
                    break;
                case AdjustmentState.Error:
                    this.responseSender.Invoke(this.commandName, "E 1");
                    break;
                default:
                    this.responseSender.Invoke(this.commandName, "E 0");
                    break;
            }
        }

        /// <summary>
        /// Only states reported while the load cell is Adjusting are tracked, and Undefined or a
        /// repeat of the current state is ignored. Non-step states are still stored, so a later
        /// return to a step counts as a new one and advances the counter.
        /// </summary>
        internal void LoadcellStateChanged(object sender, StateChangedEventArgs e)
        {
            if (!this.started)
            {
                this.queuedEvents.Add(e);
                return;
            }

            if (e.OperatingState == OperatingState.Adjusting)
            {
                if (e.AdjustmentState != AdjustmentState.Undefined && e.AdjustmentState != this.currentAdjustmentState)
                {
                    if (IsAdjustmentStep(e.AdjustmentState))
                    {
                        ++this.responseSequence;
                    }

                    this.currentAdjustmentState = e.AdjustmentState;
                    if (IsAdjustmentStep(e.AdjustmentState))
                    {
                        this.SendResponse();
                    }
                }
            }
        }

        /// <summary>
        /// Step range runs from StabilizingCenter inclusive up to Adjusted exclusive, so it relies
        /// on the declared order of the enum's members.
        /// </summary>
        private static bool IsAdjustmentStep(AdjustmentState adjustmentState)
        {
            return adjustmentState >= AdjustmentState.StabilizingCenter && adjustmentState < AdjustmentState.Adjusted;
        }

        /// <summary>
        /// Unset updates are dropped, so they neither overwrite the stored state nor trigger a
        /// line. Any other update resends the current step's line with the new weight state, even
        /// if that state has not changed.
        /// </summary>
        internal void LoadcellBalanceWeightStateChanged(object sender, BalanceWeightStateUpdateEventArgs e)
        {
            if (!this.started)
            {
                this.queuedEvents.Add(e);
                return;
            }

            if (e.BalanceWeightState == BalanceWeightState.Unset)
            {
                return;
            }

            this.currentBalanceWeightState = e.BalanceWeightState;
            this.SendResponse();
        }

        /// <summary>
        /// A subclass returns null or empty for states that need no line, and in that case nothing
        /// is sent.
        /// </summary>
        private void SendResponse()
        {
            var responseArguments = this.GetResponseArguments(this.currentAdjustmentState);
            if (!string.IsNullOrEmpty(responseArguments))
            {
                this.responseSender.Invoke(this.commandName, responseArguments);
            }
        }

        protected abstract string GetResponseArguments(AdjustmentState adjustmentState);

        /// <summary>
        /// Helper for subclasses. A weight state of Unknown marks the line "D", and any other state
        /// marks it "R". The weight appears only when the state is known and either the step is
        /// external or the current state is StabilizingCenter; otherwise the weight field is blank.
        /// </summary>
        protected string GetResponseArguments(bool externalStep, string loadInstruction, decimal? weight = null)
        {
            bool isBalanceWeightStateUnstable = this.currentBalanceWeightState == BalanceWeightState.Unknown;
            bool adjustmentStepActive = !isBalanceWeightStateUnstable && (externalStep || this.currentAdjustmentState == AdjustmentState.StabilizingCenter);
            return StringHelper.Format(
                "B {0} {1} {2} {3} {4}",
                this.responseSequence,
                isBalanceWeightStateUnstable ? "D" : "R",
                this.WeightStateString,
                GetQuotedString(loadInstruction),
                this.GetWeightString(adjustmentStepActive ? weight : (decimal?)null));
        }

        private string WeightStateString
        {
            get
            {
                switch (this.currentBalanceWeightState)
                {
                    case BalanceWeightState.Plus:
                        return "+";
                    case BalanceWeightState.Minus:
                        return "-";
                    default:
                        return "o";
                }
            }
        }

        /// <summary>
        /// Needs both a weight and a nominal load. The text uses the nominal unit's precision
        /// followed by its ASCII unit name, is left-padded to 16 characters and is quoted. A
        /// missing weight therefore gives 16 spaces inside quotes.
        /// </summary>
        private string GetWeightString(decimal? weight)
        {
            string weightString = weight != null && this.NominalLoad != null ?
                WeightHelper.GetFormattedWeight(weight, this.NominalLoad.Unit.GetPrecision()) + " " + WeightUnitStringMapper.GetAsciiStringValue(this.NominalLoad.Unit) : string.Empty;
            return GetQuotedString(weightString.PadLeft(16));
        }

        private static string GetQuotedString(string text)
        {
            return "\"" + text + "\"";
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path unsubscribes, and the flag stops a second call from detaching
        /// the handlers again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.disposed = true;
                    this.loadcell.BalanceWeightStateUpdate -= this.LoadcellBalanceWeightStateChanged;
                    this.loadcell.StateChanged -= this.LoadcellStateChanged;
                }
            }
        }

        /// <summary>
        /// The number of decimals comes from BaseAdjustment and depends on the deviation value
        /// itself.
        /// </summary>
        private static string GetRoundedAdjustmentResult(decimal value)
        {
            var precision = BaseAdjustment.GetAdjustmentCorrectionPrecision(value);
            return GetQuotedString(WeightHelper.GetFormattedWeight(value, precision));
        }
    }
}
