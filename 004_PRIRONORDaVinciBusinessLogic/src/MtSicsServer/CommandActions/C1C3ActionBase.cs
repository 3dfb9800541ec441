/*
 * Shared base for commands that run an adjustment and answer once it ends. Execute subscribes to
 * the adjustment service and asks the launcher to start. The start result, service and adjustment
 * change notifications, and cancel completion are all dispatched to one worker, where the tracked
 * adjustment and the pending reply sender are updated. A reply is pending only while the sender is
 * non-null; events without one are ignored, and completion or cancel sends one reply and clears
 * it. Derived classes handle the start result and intermediate adjustment states.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    [SuppressMessage("Microsoft.Naming", "CA1722:IdentifiersShouldNotHaveIncorrectPrefix")]
    public abstract class C1C3ActionBase : CancelableSicsCommandActionBase
    {
        private readonly object _lock = new object();

        /// <summary>
        /// Every cancel request adds its callback to this multicast delegate. All of them are
        /// invoked together once, then cleared.
        /// </summary>
        private Action _cancelCompletedCallback;
        private BaseAdjustment _adjustmentInExecution;
        private CommandSender _responseSender;

        protected C1C3ActionBase(IAdjustmentLauncher adjustmentLauncher, IAdjustmentService adjustmentService, IMtSicsAdjustmentConfiguration mtSicsConfiguration,
            IDaVinciApplication daVinciApplication, IWorker worker, SicsCommandDescriptor commandDescriptor) : base(commandDescriptor)
        {
            MtSicsAdjustmentConfiguration = ParameterHelper.ThrowIfNull(mtSicsConfiguration, "mtSicsConfiguration");
            AdjustmentLauncher = ParameterHelper.ThrowIfNull(adjustmentLauncher, "adjustmentLauncher");
            AdjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
            DaVinciApplication = ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");

            var checkedWorker = ParameterHelper.ThrowIfNull(worker, "worker");

            // The dispatcher is given a way to ask whether this action has been disposed.
            WorkerDispatcher = new WorkerDispatcher(checkedWorker, () => IsDisposed);

        }

        /// <summary>
        /// Subscribing before the start means an AdjustmentInExecution change raised during the
        /// start is seen. No reply sender is set here.
        /// </summary>
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            AdjustmentService.PropertyChanged += AdjustmentServiceOnPropertyChanged;
            AdjustmentLauncher.StartAdjustment(AdjustmentTrigger.SicsCommand, StartedCallback, false, false, SuppressUserInteractions.All);
        }

        /// <summary>
        /// With a reply pending, the launcher cancels and calls CancelCompleted when done, which
        /// answers "I". With none, CancelCompleted runs at once and only unsubscribes and fires the
        /// callbacks.
        /// </summary>
        public override void RequestCancel(Action cancelCompletedCallback)
        {
            _cancelCompletedCallback += cancelCompletedCallback;

            if (ResponseSender != null)
            {
                AdjustmentLauncher.CancelAdjustment(CancelCompleted);
            }
            else
            {
                CancelCompleted();
            }
        }

        protected BaseAdjustment AdjustmentInExecution
        {
            get { return _adjustmentInExecution; }
            // Moves the PropertyChanged subscription from the old adjustment to the new one.
            // Setting the same value returns early, so the handler is never attached twice;
            // setting null only detaches.
            set
            {
                if (_adjustmentInExecution == value)
                {
                    return;
                }

                if (_adjustmentInExecution != null)
                {
                    _adjustmentInExecution.PropertyChanged -= AdjustmentInExecutionOnPropertyChanged;
                }

                _adjustmentInExecution = value;

                if (_adjustmentInExecution != null)
                {
                    _adjustmentInExecution.PropertyChanged += AdjustmentInExecutionOnPropertyChanged;
                }
            }
        }

        protected IAdjustmentService AdjustmentService { get; private set; }
        protected IDaVinciApplication DaVinciApplication { get; private set; }
        protected IAdjustmentLauncher AdjustmentLauncher { get; private set; }
        protected IMtSicsAdjustmentConfiguration MtSicsAdjustmentConfiguration { get; private set; }
        protected WorkerDispatcher WorkerDispatcher { get; private set; }

        protected CommandSender ResponseSender
        {
            get
            {
                lock (_lock)
                {
                    return _responseSender;
                }
            }

            set
            {
                lock (_lock)
                {
                    _responseSender = value;
                }
            }
        }

        /// <summary>
        /// Called on the worker for each AdjustmentState change while a reply is pending.
        /// </summary>
        protected abstract void HandleAdjustmentState(AdjustmentState adjustmentState);

        /// <summary>
        /// Called on the worker with the launcher's start result.
        /// </summary>
        protected abstract void HandleAdjustmentStartResult(AdjustmentStartResult adjustmentStartResult);


        /// <summary>
        /// Marshals the start result to the worker, so it runs in sequence with the property change
        /// handlers.
        /// </summary>
        private void StartedCallback(AdjustmentStartResult adjustmentStartResult)
        {
            WorkerDispatcher.DispatchToWorker(() => HandleAdjustmentStartResult(adjustmentStartResult));
        }

        private void AdjustmentInExecutionOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            WorkerDispatcher.DispatchToWorker(() =>
            {
                // Without a pending reply or a tracked adjustment, the event is stale. Clearing
                // the property also detaches this handler.
                if (_responseSender == null || AdjustmentInExecution == null)
                {
                    AdjustmentInExecution = null;
                    return;
                }

                switch (propertyChangedEventArgs.PropertyName)
                {
                    case "ExecutionState":
                        HandleExecutionState(AdjustmentInExecution.ExecutionState);
                        break;

                    case "AdjustmentState":
                        HandleAdjustmentState(AdjustmentInExecution.AdjustmentState);
                        break;
                }
            });
        }

        /// <summary>
        /// Execution states other than Canceled and Completed are ignored.
        /// </summary>
        private void HandleExecutionState(AdjustmentExecutionState executionState)
        {
            switch (executionState)
            {
                case AdjustmentExecutionState.Canceled:
                    CancelCompleted();
                    break;

                case AdjustmentExecutionState.Completed:
                    AdjustmentCompleted();
                    break;
            }
        }

        /// <summary>
        /// A Passed outcome gives "A"; anything else gives "I". The sender is cleared right after
        /// replying and the subscriptions are dropped, so later notifications cannot produce a
        /// second reply. Pending cancel callbacks then run because the request has ended. The final
        /// CancelAdjustment uses an empty callback, so it does not lead to CancelCompleted.
        /// </summary>
        private void AdjustmentCompleted()
        {
            var argument = BaseAdjustment.GetAdjustmentOutcomeSummary(AdjustmentInExecution.ResultData.Result) == AdjustmentOutcome.Passed
                ? "A"
                : "I";

            _responseSender.Invoke(Descriptor.CommandName, argument);
            _responseSender = null;

            AdjustmentService.PropertyChanged -= AdjustmentServiceOnPropertyChanged;
            AdjustmentInExecution = null;

            if (_cancelCompletedCallback != null)
            {
                _cancelCompletedCallback();
                _cancelCompletedCallback = null;
            }

            AdjustmentLauncher.CancelAdjustment(() => { });
        }

        private void AdjustmentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            WorkerDispatcher.DispatchToWorker(() =>
            {
                // Service changes are ignored before a reply is pending and after it has been
                // sent.
                if (_responseSender == null)
                {
                    return;
                }

                if (propertyChangedEventArgs.PropertyName == "AdjustmentInExecution")
                {
                    // A stop on another thread can drop the adjustment from the service before its end reaches this
                    // worker; the command keeps it until that end is answered.
                    AdjustmentInExecution = AdjustmentService.AdjustmentInExecution ?? AdjustmentInExecution;

                    // In mtsics adjustment we never need to show an user interaction.
                    if (AdjustmentInExecution != null)
                    {
                        AdjustmentInExecution.SuppressUserInteractions = SuppressUserInteractions.All;
                    }
                }
            });
        }

        /// <summary>
        /// Sends "I" only if a reply is still pending, so a cancel arriving after completion sends
        /// nothing more.
        /// </summary>
        private void CancelCompleted()
        {
            WorkerDispatcher.DispatchToWorker(() =>
            {
                AdjustmentService.PropertyChanged -= AdjustmentServiceOnPropertyChanged;

                if (_responseSender != null)
                {
                    _responseSender.Invoke(Descriptor.CommandName, "I");
                    _responseSender = null;
                }

                AdjustmentInExecution = null;

                if (_cancelCompletedCallback != null)
                {
                    _cancelCompletedCallback();
                    _cancelCompletedCallback = null;
                }
            });
        }

        /// <summary>
        /// While a reply is pending, the running adjustment is cancelled with an empty callback, so
        /// no reply is sent on dispose. Clearing AdjustmentInExecution detaches its handler, and
        /// base.Dispose runs even when already disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (_responseSender != null)
                    {
                        AdjustmentLauncher.CancelAdjustment(() => { });
                    }

                    AdjustmentInExecution = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
