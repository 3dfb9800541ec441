/*
 * Runs a repeatability routine test in which a coupled min-weigh test head serves as the test
 * weight, and pin moves put it on and take it off the pan. Control moves through device callbacks:
 * a change of step moves the pin up or down, and the move's result either runs the step through
 * ExecuteStep or cancels the test. Confirming the coupling step couples the head and, on the
 * execution worker, builds one transient test weight from the head data for every weight step. The
 * first tare pass is a tare check; once it succeeds, the balance goes to the repeatability
 * position, and later tare confirmations lift the pin first. IsProcessing is set before each
 * asynchronous device call and cleared on its completion path.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using System.Collections.ObjectModel;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using log4net;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Routine test that includes dosing automation.
    /// </summary>
    public class RepeatabilityTestWithDosingAutomation : RepeatabilityTest
    {
        /// <summary>
        /// Shared by all instances; it logs device failures that are not user cancellations.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(RepeatabilityTestWithDosingAutomation));

        #region Instantiation

        /// <summary>
        ///		Initializes a new instance of the <see cref = "RepeatabilityTestWithDosingAutomation" /> class for database instantiation.
        /// </summary>
        public RepeatabilityTestWithDosingAutomation() : this(false)
        {
        }

        /// <summary>
        /// 	Initializes a new instance of the <see cref="RepeatabilityTestWithDosingAutomation"/> class.
        /// </summary>
        public RepeatabilityTestWithDosingAutomation(bool isTransient)
            : this(new RoutineTestEntity
            {
                TestType = (int)RoutineTestType.RepeatabilityTestWithDosingAutomation,
                Automation = (int)RoutineTestAutomation.Dosing
            }, null, true, isTransient)
        {
            Abbreviation = "ARPT1";
            Name = Abbreviation;
            // The generated steps must include a TareTestStep, a TarePinUp step and a Weight step,
            // because Start, ConfirmStep and SetTestWeights look them up with First, which throws
            // when no match exists.
            TestSteps = GenerateSteps(true);
            // A new test defaults to 10 repetitions, written straight to the entity.
            Entity.RepetitionCount = 10;
            // Clears change tracking after the defaults are set, so a fresh instance starts
            // unmodified.
            ResetChanged();
        }

        /// <summary>
        ///		Initializes a new instance of the <see cref = "RepeatabilityTestWithDosingAutomation" /> class by wrapping the given <see cref = "RoutineTestEntity" />.
        /// </summary>
        /// <param name = "entity">The entity to work on.</param>
        /// <param name = "steps">The routine test steps to use (for database loading).</param>
        /// <param name="initDefaults">True to initialize default values, false to start with uninitialized target entity</param>
        internal RepeatabilityTestWithDosingAutomation(RoutineTestEntity entity, IEnumerable<RoutineTestStepEntity> steps, bool initDefaults, bool isTransient)
            : base(entity, steps, initDefaults, isTransient)
        {
            // Set again here because the database-loading path reaches this constructor without
            // passing through the public one.
            Abbreviation = "ARPT1";
            // These fixed settings apply on every construction path and replace anything the base
            // constructor or stored entity set.
            ShowInstructionBefore = false;
            UseActualWeight = false;
            ResetChanged();

            // Protocol defaults are filled in for new tests, and also for loaded entities whose
            // ProtocolConfiguration still holds the marker value for a newly introduced
            // configuration.
            if (initDefaults || ProtocolConfiguration == IndicatorForNewlyIntroducedProtocolConfiguration)
            {
                InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();
            }
            // Set after any default initialization, so the weight trigger is always off for this
            // test.
            UseWeightTrigger = false;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Places the weight.
        /// </summary>
        /// <param name="placeWeightFinished">The place weight finished.</param>
        public void PlaceWeight(Action placeWeightFinished)
        {
            // Stays true until OnPinMoved runs, whatever the move's outcome.
            IsProcessing = true;
            // Lowering the pin places the weight; RemoveWeight is the mirror call with MovePinUp
            // and shares the same completion handler.
            RoutineTestExecutionSupport.MovePinDown(delegate(AsyncResult<MovePinResult> result)
            {
                OnPinMoved(result, placeWeightFinished);
            });
        }

        /// <summary>
        /// Removes the weight.
        /// </summary>
        /// <param name="placeWeightFinished">The place weight finished.</param>
        public void RemoveWeight(Action placeWeightFinished)
        {
            IsProcessing = true;
            RoutineTestExecutionSupport.MovePinUp(delegate(AsyncResult<MovePinResult> result)
            {
                OnPinMoved(result, placeWeightFinished);
            });
        }

        /// <summary>
        /// Shared completion for PlaceWeight and RemoveWeight. IsProcessing is cleared first, and
        /// SpectraExceptions are swallowed, so the caller's callback runs whether the move
        /// succeeded or failed. Any other exception type propagates and skips the callback.
        /// </summary>
        private void OnPinMoved(AsyncResult<MovePinResult> result, Action finished)
        {
            try
            {
                IsProcessing = false;
                result.RethrowException();
            }
            catch (SpectraException)
            {
                // Cancellations are expected and are not logged.
                if (result.Exception is SpectraOperationCanceledException == false)
                {
                    Log.Warn("An spectra exception has occurred.", result.Exception);
                }
            }

            // The callback is optional.
            if (finished != null)
            {
                finished();
            }
        }

        /// <summary>
        /// Starts this RoutineTest.
        /// </summary>
        internal override bool Start(RoutineTestTrigger trigger, IRoutineTestExecutionSupport routineTestExecutionSupport)
        {
            // The base start runs first; its result is returned unchanged, but the tare-check flag
            // is set in either case.
            var started = base.Start(trigger, routineTestExecutionSupport);
            var tareTestStep = (TareTestStep)TestSteps.First(s => s is TareTestStep);

            // Marks the coming tare pass as a check. OnStepExecuted clears it after the check
            // succeeds, and ConfirmStep then treats later tare confirmations differently.
            tareTestStep.IsTareCheck = true;
            return started;
        }
        #endregion

        protected override void ActivateTriggerForTare(TareTestStep tareTestStep, BaseRoutineTestStep previousStep)
        {
            // Nothing happens here since the trigger is used after the dosing head ist changed.
        }

        /// <summary>
        ///  Confirms the end of a step.
        /// </summary>
        /// <param name="resultCallback">Called when the result for the step has been calculated.</param>
        public override void ConfirmStep(Action<BaseRoutineTestStep, TestStepError> resultCallback)
        {
            // Confirming the coupling step needs the test head to be attached; otherwise the step
            // reports MinWeighTestHeadNotAttached and base.ConfirmStep is skipped.
            if (ExecutingStep != null && ExecutingStep.StepType == RoutineTestStepType.CouplingPinDown)
            {
                if (RoutineTestExecutionSupport.IsMinWeighTestHeadAttached == false)
                {
                    resultCallback(ExecutingStep, TestStepError.MinWeighTestHeadNotAttached);
                    return;
                }
                IsProcessing = true;
                // Coupling and reading the head data are started as two separate tasks, and
                // control then falls through to base.ConfirmStep at the end of the method.
                RoutineTestExecutionSupport.CoupleHead(OnCoupleHeadFinished);
                RoutineTestExecutionSupport.ExecutionWorker.DoTask(
                    () =>
                    {
                        var minWeighTestHeadData = RoutineTestExecutionSupport.GetMinWeighTestHeadData();
                        SetTestWeights(minWeighTestHeadData);
                    });
            }
            else if (ExecutingStep == TestSteps.First(s => s.StepType == RoutineTestStepType.TarePinUp))
            {
                var tareTestStep = ExecutingStep as TareTestStep;

                // After the tare check (IsTareCheck false), the pin is lifted first and
                // base.ConfirmStep runs only after a successful move; during the check,
                // confirmation goes straight to the base.
                if (tareTestStep != null && tareTestStep.IsTareCheck == false)
                {
                    IsProcessing = true;
                    RoutineTestExecutionSupport.MovePinUp(result => ConfirmStepAfterPinMoved(result, resultCallback));
                    return;
                }
            }
            base.ConfirmStep(resultCallback);
        }

        /// <summary>
        /// Routes a completed move to HandleMovePinCompleted and any other outcome to
        /// HandleMovePinNotCompleted. IsProcessing is cleared only after that handling, so it is
        /// still true while base.ConfirmStep runs.
        /// </summary>
        private void ConfirmStepAfterPinMoved(AsyncResult<MovePinResult> movePinResult, Action<BaseRoutineTestStep, TestStepError> resultCallback)
        {
            movePinResult.HandleWithNotCompleted(
                completed =>
                {
                    HandleMovePinCompleted(completed.Result, resultCallback);
                },
                HandleMovePinNotCompleted);
            IsProcessing = false;
        }

        private void HandleMovePinCompleted(MovePinResult movePinResult, Action<BaseRoutineTestStep, TestStepError> resultCallback)
        {
            // Only Success continues the confirmation; any other pin result cancels the test, and
            // resultCallback is never called.
            if (movePinResult == MovePinResult.Success)
            {
                base.ConfirmStep(resultCallback);
            }
            else
            {
                FailTest(RoutineTestResult.Canceled);
            }
        }

        private void HandleMovePinNotCompleted(AsyncResult<MovePinResult> notCompleted)
        {
            try
            {
                // A SpectraException, cancellation included, cancels the test; other exception
                // types propagate.
                notCompleted.RethrowException();
            }
            catch (SpectraException)
            {
                FailTest(RoutineTestResult.Canceled);
            }
        }

        /// <summary>
        ///		Called when the head attachment step has finished.
        /// </summary>
        /// <param name="result">Couple head task result.</param>
        private void OnCoupleHeadFinished(AsyncResult<CouplingResult> result)
        {
            // A coupling failure is only logged here; whether the test goes on depends on
            // SetTestWeights receiving head data.
            IsProcessing = false;
            try
            {
                result.RethrowException();
            }
            catch (SpectraException)
            {
                if (result.Exception is SpectraOperationCanceledException == false)
                {
                    Log.Warn("An spectra exception has occurred.", result.Exception);
                }
            }
        }

        /// <summary>
        /// Adds the common dosing head data of the linked min test head to the associated test weights.
        /// </summary>
        /// <param name="commonDosingHeadData">Common dosing head data filled with the technical data from the min test head.</param>
        private void SetTestWeights(CommonDosingHeadData commonDosingHeadData)
        {
            // Missing head data cancels the test instead of leaving the weight steps without a
            // test weight.
            if (commonDosingHeadData != null)
            {
                // Runs on the execution worker, so the step changes are made under the service
                // lock.
                using (new LockScope(ServiceLock.Instance))
                {
                    // First throws if there is no Weight step; a Weight step that is not a
                    // WeightTestStep gives null and the explicit exception below.
                    var weightStep = TestSteps.First(s => s.StepType == RoutineTestStepType.Weight) as WeightTestStep;
                    if (weightStep == null)
                    {
                        throw new InvalidOperationException("Invalid routine test definition.");
                    }
                    // A single transient weight with fresh identifiers is created and shared by
                    // every weight step.
                    var testWeight = TestWeightFactory.CreateIndividualTransientTestWeight(Guid.NewGuid(), Guid.NewGuid());
                    // The translated name is cut to at most 22 characters.
                    testWeight.Name = LocalizationHelper.Translate("{MinWeighTestHeadTestWeightName}").Truncate(22);
                    // Nominal value and unit come from the first weight step, each falling back on
                    // its own; for example, a step with neither set gives 0.075 g, and a step with
                    // 0.1 but no unit gives 0.1 g.
                    testWeight.NominalWeight = weightStep.NominalWeight ?? 0.075M;
                    testWeight.NominalWeightUnit = weightStep.NominalWeightUnit ?? WeightUnit.Gram;
                    testWeight.WeightClass = (WeightClass)999;
                    // The head's tag UID, ID and type designation are stored on the weight,
                    // matching the DosingHeadType and DosingHeadId parts offered for the
                    // TestWeight protocol section.
                    testWeight.DosingHeadUid = commonDosingHeadData.TagUid;
                    testWeight.DosingHeadId = commonDosingHeadData.HeadId;
                    testWeight.DosingHeadType = commonDosingHeadData.HeadTypeDesignation;

                    // Every Weight-type step is cast directly here, unlike the lookup above.
                    foreach (var step in TestSteps.Where(s => s.StepType == RoutineTestStepType.Weight))
                    {
                        ((WeightTestStep)step).TestWeight = testWeight;
                    }
                }
            }
            else
            {
                FailTest(RoutineTestResult.Canceled);
            }
        }

        protected override void OnStepExecuted(BaseRoutineTestStep testStep, TestStepError stepError, Action<BaseRoutineTestStep, TestStepError> resultCallback)
        {
            var tareTestStep = testStep as TareTestStep;
            // Only a successful tare check moves the balance to the repeatability position. The
            // flag is cleared at once rather than when the move completes, so the move is started
            // a single time.
            if (tareTestStep != null && stepError == TestStepError.None && tareTestStep.IsTareCheck)
            {
                IsProcessing = true;
                RoutineTestExecutionSupport.GoToRepeatabilityTestPosition(OnGoToRepeatabilityPositionDone);
                tareTestStep.IsTareCheck = false;
            }
            // The base handling runs in every case, while the position move is still in progress.
            base.OnStepExecuted(testStep, stepError, resultCallback);
        }

        protected override void OnExecutingStepChanged(BaseRoutineTestStep newStep, BaseRoutineTestStep oldStep)
        {
            base.OnExecutingStepChanged(newStep, oldStep);
            // No pin move happens when the test starts or ends, that is, when either step is null.
            if (newStep != null && oldStep != null)
            {
                if (oldStep.StepType != RoutineTestStepType.CouplingPinDown)    // CouplingPinDown has it's own way.
                {
                    // Entering a TarePinUp step lifts the pin so the pan is unloaded for taring;
                    // entering a Weight step lowers it. OnWeightMoved then runs the step, so each
                    // tare-weight alternation costs one pin move.
                    IsProcessing = true;
                    switch (newStep.StepType)
                    {
                        case RoutineTestStepType.TarePinUp:
                            RoutineTestExecutionSupport.MovePinUp(OnWeightMoved);
                            break;
                        case RoutineTestStepType.Weight:
                            RoutineTestExecutionSupport.MovePinDown(OnWeightMoved);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Starts the execution of the given step.
        /// </summary>
        /// <param name="newStep">Begin executing this step.</param>
        /// <param name="oldStep">The previous step.</param>
        protected override void StartStepExecution(BaseRoutineTestStep newStep, BaseRoutineTestStep oldStep)
        {
            // Leaving the coupling step opens the auto doors before the next step starts.
            if (oldStep != null)
            {
                if (oldStep.StepType == RoutineTestStepType.CouplingPinDown)
                {
                    RoutineTestExecutionSupport.OpenAutoDoors();
                }
            }
            // The step receives the door open and close actions and decides itself when to use
            // them.
            newStep.StartExecution(RoutineTestExecutionSupport.OpenAutoDoors, RoutineTestExecutionSupport.CloseAutoDoors);
        }

        /// <summary>
        /// Called when the weight has reached its final position.
        /// </summary>
        /// <param name="result">Weight end position.</param>
        private void OnWeightMoved(AsyncResult<MovePinResult> result)
        {
            // Do not use AsyncResult.Handle() here as we have to distinguish between Fault and PositionedFault.
            try
            {
                // Any SpectraException, cancellation included, cancels the test; only
                // non-cancellations are logged.
                result.RethrowException();
            }
            catch (SpectraException)
            {
                if (result.Exception is SpectraOperationCanceledException == false)
                {
                    Log.Warn("SpectraException has occurred. => Test failed.", result.Exception);
                }
                FailTest(RoutineTestResult.Canceled);
                return;
            }

            switch (result.Status)
            {
                case AsyncResultStatus.Completed:
                    if (result.Result == MovePinResult.Success)
                    {
                        // When result creation is globally disallowed, the move still finishes but
                        // the step is not run.
                        if (BaseRoutineTest.IsResultCreationAllowed == false)
                        {
                            IsProcessing = false;
                            return;
                        }
                        // IsProcessing stays true until ResultCallback reports the step's outcome.
                        ExecuteStep(ResultCallback);
                    }
                    else
                    {
                        Log.Warn("Weight movement not positioned. => Test failed.");
                        FailTest(RoutineTestResult.Canceled);
                    }
                    break;

                case AsyncResultStatus.Faulted:
                    Log.Warn("Weight movement failed. => Test failed.", result.Exception);
                    FailTest(RoutineTestResult.Canceled);
                    break;

                // A still-running move needs no action here.
                case AsyncResultStatus.Running:
                    break;

                default:
                    throw new ArgumentOutOfRangeException("Unknown gotoResult.Status " + result.Status);
            }
        }

        /// <summary>
        /// Clears IsProcessing and raises the step-executed event for every known error except
        /// MinWeighTestHeadNotAttached. That error is produced only by the coupling check in
        /// ConfirmStep, so reaching it here is treated as invalid.
        /// </summary>
        private void ResultCallback(BaseRoutineTestStep step, TestStepError stepError)
        {
            switch (stepError)
            {
                case TestStepError.Overload:
                case TestStepError.Underload:
                case TestStepError.NegativeGrossWeight:
                case TestStepError.AboveZeroRange:
                case TestStepError.BelowZeroRange:
                    IsProcessing = false;
                    OnTestStepExecuted(new TestStepExecutedEventArgs(step, stepError));
                    break;

                case TestStepError.MinWeighTestHeadNotAttached:
                    throw new ArgumentOutOfRangeException("Invalid stepError " + stepError);

                case TestStepError.None:
                case TestStepError.Error:
                case TestStepError.Canceled:
                case TestStepError.Timeout:
                case TestStepError.OutOfSpecification:
                    IsProcessing = false;
                    OnTestStepExecuted(new TestStepExecutedEventArgs(step, stepError));
                    break;

                default:
                    throw new ArgumentOutOfRangeException("Unknown stepError " + stepError);
            }
        }

        /// <summary>
        /// Localization key of the default protocol title for this test type.
        /// </summary>
        protected override string DefaultProtocolTitleKey
        {
            get
            {
                return "{StripPrintoutRepeatabilityTestWithDosingAutomationResult}";
            }
        }

        /// <summary>
        /// A false result or a SpectraException fault cancels the test; a canceled move is ignored.
        /// IsProcessing is cleared once handling is done, whatever the outcome.
        /// </summary>
        private void OnGoToRepeatabilityPositionDone(AsyncResult<bool> gotoResult)
        {
            gotoResult.Handle(
                completed =>
                {
                    if (gotoResult.Result == false)
                    {
                        FailTest(RoutineTestResult.Canceled);
                    }
                },
                canceled => { },
                faulted =>
                {
                    try
                    {
                        faulted.RethrowException();
                    }
                    catch (SpectraException)
                    {
                        FailTest(RoutineTestResult.Canceled);
                    }
                });
            IsProcessing = false;
        }

        /// <summary>
        /// Each call returns a new list of the parts enabled by default for one section; a section
        /// not listed throws.
        /// </summary>
        protected override IEnumerable<RoutineTestProtocolPart> GetDefaultActiveProtocolParts(RoutineTestProtocolSection section)
        {
            var defaultActiveProtocolParts = new List<RoutineTestProtocolPart>();

            switch (section)
            {
                case RoutineTestProtocolSection.HeaderFooter:
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.Title);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.HeaderDateTime);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.CurrentUserId);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.Signature);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.SeparatingLines);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.GroupTitles);
                    break;

                case RoutineTestProtocolSection.Balance:
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.BalanceType);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.BalanceId);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.BalanceSerialNumber);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.SoftwareVersion);
                    break;

                case RoutineTestProtocolSection.TestSummary:
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.TestType);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.TestName);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.TestResult);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.StandardDeviation);
                    break;

                case RoutineTestProtocolSection.TestDetails:
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.TestTrigger);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.LevelingAtStart);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.Temperature);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.TestStartDateTime);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.TestEndDateTime);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.TestExecutorUserId);
                    break;

                case RoutineTestProtocolSection.TareSpecification:
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.TareName);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.MinTareWeight);
                    break;

                // Defaults to the dosing head fields that SetTestWeights fills from the coupled
                // head.
                case RoutineTestProtocolSection.TestWeight:
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.NominalWeight);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.DosingHeadType);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.DosingHeadId);
                    break;

                case RoutineTestProtocolSection.TestLimits:
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.WarningLimit);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.ControlLimit);
                    break;

                case RoutineTestProtocolSection.Results:
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.Weight);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.State);
                    defaultActiveProtocolParts.Add(RoutineTestProtocolPart.ZeroTare);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("Unknown protocol section: " + section);
            }

            return defaultActiveProtocolParts;
        }

        /// <summary>
        /// Builds a new read-only list on each access.
        /// </summary>
        protected override ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestDetailsParts
        {
            get
            {
                var availableParts = new List<RoutineTestProtocolPart>
                {
                    RoutineTestProtocolPart.TestTrigger,
                    RoutineTestProtocolPart.LevelingAtStart,
                    RoutineTestProtocolPart.Temperature,
                    RoutineTestProtocolPart.TestStartDateTime,
                    RoutineTestProtocolPart.TestEndDateTime,
                    RoutineTestProtocolPart.TestExecutorUserId
                };

                return new ReadOnlyCollection<RoutineTestProtocolPart>(availableParts);
            }
        }

        /// <summary>
        /// Not an override; CreateProtocolSectionConfigurations uses it for the TareSpecification
        /// section.
        /// </summary>
        private static ReadOnlyCollection<RoutineTestProtocolPart> AvailableTareSpecificationParts
        {
            get
            {
                return new ReadOnlyCollection<RoutineTestProtocolPart>(
                    new[]
                    {
                        RoutineTestProtocolPart.TareName,
                        RoutineTestProtocolPart.MinTareWeight
                    });
            }
        }

        /// <summary>
        /// Offers the dosing head type and ID besides the nominal weight.
        /// </summary>
        protected override ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestWeightParts
        {
            get
            {
                var availableParts = new List<RoutineTestProtocolPart>
                {
                    RoutineTestProtocolPart.NominalWeight,
                    RoutineTestProtocolPart.DosingHeadType,
                    RoutineTestProtocolPart.DosingHeadId
                };

                return new ReadOnlyCollection<RoutineTestProtocolPart>(availableParts);
            }
        }

        /// <summary>
        /// Builds the eight section configurations in a fixed order. Only HeaderFooter receives the
        /// entity's protocol title, and TestDetails, TareSpecification and TestWeight use the part
        /// lists defined in this class.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        protected override List<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>>
            CreateProtocolSectionConfigurations()
        {
            var resultList = new List<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>>
            {
                CreateProtocolSectionConfiguration(RoutineTestProtocolSection.HeaderFooter,
                    AvailableHeaderFooterParts,
                    Entity.ProtocolTitle),
                CreateProtocolSectionConfiguration(
                    RoutineTestProtocolSection.Balance,
                    AvailableBalanceParts),
                CreateProtocolSectionConfiguration(
                    RoutineTestProtocolSection.TestSummary,
                    AvailableTestSummaryParts),
                CreateProtocolSectionConfiguration(
                    RoutineTestProtocolSection.TestDetails,
                    AvailableTestDetailsParts),
                CreateProtocolSectionConfiguration(
                    RoutineTestProtocolSection.TareSpecification,
                    AvailableTareSpecificationParts),
                CreateProtocolSectionConfiguration(
                    RoutineTestProtocolSection.TestWeight,
                    AvailableTestWeightParts),
                CreateProtocolSectionConfiguration(
                    RoutineTestProtocolSection.TestLimits,
                    AvailableTestLimitsParts),
                CreateProtocolSectionConfiguration(
                    RoutineTestProtocolSection.Results,
                    AvailableResultsParts)
            };

            return resultList;
        }
    }
}
