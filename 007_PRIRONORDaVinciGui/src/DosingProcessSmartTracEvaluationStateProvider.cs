/*
 * Decides whether the SmartTrac evaluation is shown during a dosing workflow. It combines the
 * verdict of the weight-input base provider with the current step of the dosing process. The
 * constructor subscribes to the dosing state provider's change event. Each change is moved onto
 * the GUI worker's thread before UpdateIsEvaluationVisible runs. Visibility is tri-state: false
 * hides, true shows, and null is returned for setup and preparation steps. Disposal removes the
 * subscription again.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Base.Events;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Evaluation State Provider handling the visibility of the evaluation
    /// in context of the dosing workflow. Remains virtual intentionally. 
    /// </summary>
    public class DosingProcessSmartTracEvaluationStateProvider : WeightInputViewModelSmartTracEvaluationStateProvider
    {
        #region Fields

        /// <summary>
        /// Source of the current DosingProcessState and its change event. The constructor
        /// subscribes to that event and DisposeManagedResources unsubscribes, and readonly
        /// guarantees both act on the same instance.
        /// </summary>
        private readonly IDosingProcessStateProvider _dosingProcessStateProvider;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingProcessSmartTracEvaluationStateProvider"/> class.
        /// </summary>
        /// <param name="weightInputViewModel">Used weight input view model.</param>
        /// <param name="dosingProcessStateProvider">State provider for current dosing process state.</param>
        /// <param name="guiWorker">The worker for GUI synchronization.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Considered in constructor. Method is only called if not inherited.")]
        public DosingProcessSmartTracEvaluationStateProvider(IWeightInputViewModel weightInputViewModel, IDosingProcessStateProvider dosingProcessStateProvider, IWorker guiWorker)
            : base(weightInputViewModel)
        {
            // Both values are stored before the event subscription below, because the handler
            // reads GuiWorker and the visibility check reads the provider. An event raised right
            // after subscribing therefore never sees an unset field.
            _dosingProcessStateProvider = ParameterHelper.ThrowIfNull(dosingProcessStateProvider, "dosingProcessStateProvider");
            GuiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");

            // Subscribing before the initial update means any state change from this point on
            // triggers a re-evaluation.
            _dosingProcessStateProvider.DosingProcessStateChanged += OnDosingProcessStateChanged;

            // initialize current state
            if (GetType() == typeof(DosingProcessSmartTracEvaluationStateProvider))
            {
                // Runs only when the runtime type is exactly this class. In a subclass, this
                // overridable path would reach the subclass's overrides before that subclass's
                // constructor body has run.
                UpdateIsEvaluationVisible();
            }
        }

        #region Properties

        /// <summary>
        /// Gets the GUI worker.
        /// </summary>
        /// <value>
        /// The GUI worker.
        /// </value>
        protected IWorker GuiWorker { get; private set; }

        #endregion Properties

        /// <summary>
        /// Evaluates whether the evaluation is visible.
        /// </summary>
        /// <returns>Visibility of evaluation.</returns>
        protected override bool? DetermineIsEvaluationVisible()
        {
            // The base check and the read of the dosing state all happen under
            // ServiceLock.Instance. The using block releases the lock on every return and when the
            // default case throws.
            using (var serviceLock = new LockScope(ServiceLock.Instance))
            {
                // Only an explicit false from the base vetoes visibility. True or null falls
                // through, so the step decides: for example, base true with step Taring yields
                // null.
                bool? isEvaluationVisible = base.DetermineIsEvaluationVisible();

                if (isEvaluationVisible == false)
                {
                    return false;
                }

                var currentDosingState = _dosingProcessStateProvider.DosingProcessState;

                // With no dosing state available, the evaluation is hidden, just as it is when the
                // base returns false.
                if (currentDosingState == null)
                {
                    return false;
                }

                DosingProcessStep currentDosingStep = currentDosingState.DosingProcessStep;

                // Every known step is mapped to one of three results: hide, show, or null.
                switch (currentDosingStep)
                {
                    // Completion, cancel and removal steps, and no dosing running, hide the evaluation.
                    case DosingProcessStep.CompleteDosingProcessWithProtocol:
                    case DosingProcessStep.CompleteDosingProcessWithProtocolWithDynamicEvaluation:
                    case DosingProcessStep.CompleteDosingProcessWithPrintLabelProtocol:
                    case DosingProcessStep.CompleteDosingProcessWithPrintLabelProtocolWithDynamicEvaluation:
                    case DosingProcessStep.WaitForMetrologicalTolerance:
                    case DosingProcessStep.DosingFinished:
                    case DosingProcessStep.RemoveSample:
                    case DosingProcessStep.ActionCanceled:
                    case DosingProcessStep.ActionCanceledResultNotRelevantForProtocol:
                    case DosingProcessStep.NotAvailable:
                    case DosingProcessStep.Completing:
                    case DosingProcessStep.OpeningAutoDoors:
                        {
                            return false;
                        }

                    // These completion paths, and the dosing with its captured and stored weight,
                    // keep the evaluation shown.
                    case DosingProcessStep.CompleteDosingProcessWithContactlessEmptying:
                    case DosingProcessStep.CompleteDosingProcessWithContactlessEmptyingWithDynamicEvaluation:
                    case DosingProcessStep.CompleteDosingProcessWithoutValuesLowToleranceRecognition:
                    case DosingProcessStep.CompleteDosingProcessWithProtocolAndEmptyingAndLowToleranceRecognition:
                    case DosingProcessStep.Dosing:
                    case DosingProcessStep.CapturingWeight:
                    case DosingProcessStep.PersistingResult:
                        {
                            return true;
                        }

                    // Setup and preparation steps return null instead of forcing the evaluation to
                    // be shown or hidden.
                    case DosingProcessStep.CreateProtocol:
                    case DosingProcessStep.EnforceMetrologicalTolerance:
                    case DosingProcessStep.InitTolerances:
                    case DosingProcessStep.Initializing:
                    case DosingProcessStep.BuildingPressure:
                    case DosingProcessStep.Preparing:
                    case DosingProcessStep.DetectingStaticCharge:
                    case DosingProcessStep.WaitingForStaticChargeDetectedHandling:
                    case DosingProcessStep.Taring:
                    case DosingProcessStep.MovingLiftToDosingPosition:
                    case DosingProcessStep.Taping:
                        {
                            return null;
                        }

                    // Any DosingProcessStep value not listed above throws, so a new enum member
                    // must be added to one of the groups or every evaluation during that step
                    // fails. The message contains the step value and the enum's full type name,
                    // formatted with the invariant culture.
                    default:
                        {
                            throw new NotSupportedException("Value {0}.{1} is not yet supported.".FormatInvariant(currentDosingStep, typeof(DosingProcessStep).FullName));
                        }
                }
            }
        }

        /// <summary>
        /// Can be raised on any thread. Off the GUI thread, it re-posts itself with the same sender
        /// and arguments through GuiWorker and returns. The re-posted call then passes CheckAccess
        /// and performs the update.
        /// </summary>
        private void OnDosingProcessStateChanged(object sender, StateChangedEventArgs<DosingProcessState> e)
        {
            // return on GUI thread
            if (!GuiWorker.CheckAccess())
            {
                // The lambda captures sender and e, so the re-posted call sees the same event
                // data.
                GuiWorker.DoTask(() => OnDosingProcessStateChanged(sender, e));
                return;
            }

            // use real GUI thread containing the control element
            UpdateIsEvaluationVisible();
        }

        /// <summary>
        /// Disposes the managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Unsubscribing before base disposal means state changes no longer reach this
            // instance, and the provider stops holding a reference to it.
            _dosingProcessStateProvider.DosingProcessStateChanged -= OnDosingProcessStateChanged;
            base.DisposeManagedResources();
        }
    }
}
