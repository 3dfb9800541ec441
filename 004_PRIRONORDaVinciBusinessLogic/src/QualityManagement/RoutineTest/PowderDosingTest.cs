/*
 * Runs a routine test that doses powder repeatedly from one dosing head and judges the dosed net
 * weights and dosing times against limits. The constructor copies the head and limit data from the
 * parameters and builds the fixed step list in GenerateSteps. Start creates the PowderTestData
 * record. OnExecutingStepChanged then auto-captures results for sample changer moves and dosing
 * steps, and ResultCallback forwards step errors. DosePowderTest and MoveVialOneToPosition wrap
 * asynchronous calls on RoutineTestExecutionSupport: they set IsProcessing while a call runs and
 * fail the test on a fault. GetResult fills the statistics from the non-initialization dosing
 * steps and decides Passed, Failed or Canceled.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using log4net;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Mathematics;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

    public sealed class PowderDosingTest : BaseRoutineTest
    {
        /// <summary>
        /// Number of non-initialization dosing steps GenerateSteps adds, numbered 1 to 10; an
        /// optional initialization step comes on top of these.
        /// </summary>
        public const int NumberOfDosages = 10;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PowderDosingTest));
        private readonly ISampleChangerService _sampleChangerService;
        /// <summary>
        /// Backing field of RemainingDoses; the constructor seeds it directly, so no change
        /// notification is raised for the initial value.
        /// </summary>
        private int _remainingDoses;
        private bool _isAbortedDueToHeadRemove;
        /// <summary>
        /// All properties and the step list are set before ResetChanged is called last.
        /// </summary>
        public PowderDosingTest(ILocalization localization, PowderDosingTestParameters parameters, ISampleChangerService sampleChangerService)
            : base(new RoutineTestEntity { TestType = (short)RoutineTestType.PowderDosing })
        {
            ParameterHelper.ThrowIfNull(localization, "localization");
            ParameterHelper.ThrowIfNull(parameters, "parameters");
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            UseWeightTrigger = false;
            UseActualWeight = false;
            ShowInstructionBefore = false;
            Abbreviation = "Powder dosing";
            TargetWeight = parameters.TargetWeight;
            Tolerance = parameters.Tolerance;
            StandardDeviationLimit = parameters.StandardDeviationLimit;
            DosingTimeLimitInS = parameters.DosingTimeLimitInS;
            DosingHeadId = parameters.DosingHeadId;
            HeadType = parameters.HeadType;
            HeadId = parameters.HeadId;
            DosingHeadSubstance = parameters.DosingHeadSubstance;
            DosingHeadExpiryDate = parameters.DosingHeadExpiryDate;
            _remainingDoses = parameters.RemainingDoses;
            RemainingQuantityInMilligram = parameters.RemainingQuantityInMilligram;
            // GenerateSteps reads _sampleChangerService, so it must run after that field is
            // assigned above.
            TestSteps = GenerateSteps(localization, parameters);
            ResetChanged();
        }

        public Weight TargetWeight { get; private set; }
        public Weight Tolerance { get; private set; }
        public Weight StandardDeviationLimit { get; private set; }
        public int DosingTimeLimitInS { get; private set; }
        public Guid DosingHeadId { get; private set; }
        public string HeadType { get; private set; }
        public string HeadId { get; private set; }
        public string DosingHeadSubstance { get; private set; }
        public DateTime DosingHeadExpiryDate { get; private set; }
        /// <summary>
        /// Raises the change notification only when the value actually differs.
        /// </summary>
        public int RemainingDoses
        {
            get
            {
                return _remainingDoses;
            }

            set
            {
                if (value != _remainingDoses)
                {
                    _remainingDoses = value;
                    OnPropertyChanged("RemainingDoses");
                }
            }
        }

        public decimal RemainingQuantityInMilligram { get; private set; }

        /// <summary>
        /// Once true, Start refuses to run and GetResult returns Canceled whatever the step data
        /// holds.
        /// </summary>
        public bool IsAbortedDueToHeadRemove
        {
            get
            {
                return _isAbortedDueToHeadRemove;
            }

            internal set
            {
                if (value != _isAbortedDueToHeadRemove)
                {
                    _isAbortedDueToHeadRemove = value;
                    OnPropertyChanged("IsAbortedDueToHeadRemove");
                }
            }
        }

        /// <summary>
        /// Counts every PowderDosingTestStep including the initialization step, e.g. 11 with
        /// AddInitializationStep set and 10 without; the validator compares this count against
        /// remaining doses and substance quantity.
        /// </summary>
        public int NumberOfDosingSteps
        {
            get { return TestSteps.OfType<PowderDosingTestStep>().Count(); }
        }

        public override bool IsAuditTrailEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The step index is passed as the format argument of the localized item name.
        /// </summary>
        protected override string GetRoutineTestStepName(int index)
        {
            return BlUtilities.Localization.Translate("{RoutineTestStepsDosingItemName}", index);
        }

        /// <summary>
        /// The null check runs even when the test is aborted. When aborted, base.Start is never
        /// called. PowderTestData is created only after a successful base start; GetResult and
        /// UpdateDosingStepCountError write into that object.
        /// </summary>
        internal override bool Start(RoutineTestTrigger trigger, IRoutineTestExecutionSupport routineTestExecutionSupport)
        {
            ParameterHelper.ThrowIfNull(routineTestExecutionSupport, "routineTestExecutionSupport");
            if (IsAbortedDueToHeadRemove)
            {
                return false;
            }

            bool result = base.Start(trigger, routineTestExecutionSupport);
            if (result)
            {
                PreparePowderTestData();
            }

            return result;
        }

        /// <summary>
        /// Outside execution this returns the stored result, or Unknown when there is none. While
        /// executing it evaluates GetResult, which also rewrites the statistics. Any non-passed
        /// outcome becomes Failed if some dosing step (the initialization step included) has result
        /// data, else Canceled. For example, a cancel after two doses gives Failed, while a cancel
        /// before any dose gives Canceled. This also applies to the Canceled that GetResult returns
        /// after a head removal.
        /// </summary>
        public override RoutineTestResult GetCancelResult()
        {
            RoutineTestResult result = ResultData != null ? ResultData.Result : RoutineTestResult.Unknown;
            if (ExecutionState == RoutineTestExecutionState.Executing)
            {
                result = GetResult(TestStepError.None);
                if (result != RoutineTestResult.Passed)
                {
                    bool anyStepFinished = TestSteps.OfType<PowderDosingTestStep>().Any(step => step.ResultData != null);
                    result = anyStepFinished ? RoutineTestResult.Failed : RoutineTestResult.Canceled;
                }
            }

            Logger.Debug("GetCancelResult: " + result);
            return result;
        }

        /// <summary>
        /// IsProcessing is set before the call and cleared first in the callback. A completed call
        /// passes its result on. A canceled call passes null, so the callback must accept null. A
        /// fault logs only a SpectraException and then fails the test. Any other exception type
        /// escapes the try and skips FailTest.
        /// </summary>
        internal void DosePowderTest(Action<DosePowderTestResult> dosePowderTestFinished)
        {
            IsProcessing = true;
            RoutineTestExecutionSupport.DosePowderTest(DosingHeadId, asyncResult =>
            {
                IsProcessing = false;
                asyncResult.Handle(
                    completedResult =>
                    {
                        dosePowderTestFinished(completedResult.Result);
                    },
                    canceledResult =>
                    {
                        dosePowderTestFinished(null);
                    },
                    faultedResult =>
                    {
                        try
                        {
                            faultedResult.RethrowException();
                        }
                        catch (SpectraException spectraException)
                        {
                            Logger.Warn("DosePowderTest() finished with exception.", spectraException);
                        }

                        FailTest(RoutineTestResult.Failed);
                    });
            });
        }

        internal void CancelPowderTest(AsyncCallback cancelDoneCallback)
        {
            RoutineTestExecutionSupport.CancelPowderTest(cancelDoneCallback);
        }

        /// <summary>
        /// If the sample changer is disconnecting or disconnected, the test fails at once:
        /// onMoveFinished is never invoked and IsProcessing is not touched. Otherwise this follows
        /// the same pattern as DosePowderTest: a completed move is wrapped in a
        /// MoveSampleChangerPowderTestResult, a canceled one yields null, and a fault fails the
        /// test.
        /// </summary>
        internal void MoveVialOneToPosition(
            SampleChangerPredefinedPosition predefinedPosition,
            Action<MoveSampleChangerPowderTestResult> onMoveFinished)
        {
            if (_sampleChangerService.ConnectionState == UsbRpcPeripheralConnectionState.Disconnecting
                || _sampleChangerService.ConnectionState == UsbRpcPeripheralConnectionState.Disconnected)
            {
                FailTest(RoutineTestResult.Failed);
                return;
            }

            IsProcessing = true;
            RoutineTestExecutionSupport.MoveVialOneToPosition(
                predefinedPosition,
                asyncResult =>
                {
                    IsProcessing = false;
                    asyncResult.Handle(completedResult =>
                    {
                        onMoveFinished(
                            new MoveSampleChangerPowderTestResult(completedResult.Result));
                    },
                    canceledResult =>
                    {
                        onMoveFinished(null);
                    },
                    faultedResult =>
                    {
                        try
                        {
                            faultedResult.RethrowException();
                        }
                        catch (SpectraException spectraException)
                        {
                            Logger.Warn("MoveVialOneToPosition() finished with exception.", spectraException);
                        }

                        FailTest(RoutineTestResult.Failed);
                    });
                });
        }

        internal void CancelMoveVialOneToPosition(AsyncCallback cancelDoneCallback)
        {
            RoutineTestExecutionSupport.CancelMoveVialOneToPosition(cancelDoneCallback);
        }

        /// <summary>
        /// True while any non-initialization dosing step has no result. Move, placement, finish and
        /// initialization steps are ignored.
        /// </summary>
        public override bool IsUncompleted()
        {
            bool anyUncompletedPowderDosingStep = RelevantPowderTestSteps.Any(powderDosingTestStep => powderDosingTestStep.ResultData == null);
            return anyUncompletedPowderDosingStep;
        }

        /// <summary>
        /// Lazily evaluated, so each enumeration rereads TestSteps and sees the current result
        /// data.
        /// </summary>
        private IEnumerable<PowderDosingTestStep> RelevantPowderTestSteps
        {
            get
            {
                IEnumerable<PowderDosingTestStep> relevantPowderDosingTestSteps =
                    TestSteps
                        .OfType<PowderDosingTestStep>()
                        .Where(powderDosingTestStep => !powderDosingTestStep.IsInitializationStep);

                return relevantPowderDosingTestSteps;
            }
        }

        /// <summary>
        /// Empty override: this test adds no configuration permission check of its own.
        /// </summary>
        protected internal override void CheckConfigurationPermission()
        {
        }

        /// <summary>
        /// Empty override: no execution permission check is added here either.
        /// </summary>
        protected internal override void CheckExecutionPermission()
        {
        }

        /// <summary>
        /// Every step is displayed in the target weight's unit.
        /// </summary>
        protected override WeightUnit? DetermineDisplayUnit(BaseRoutineTestStep newStep)
        {
            return TargetWeight.Unit;
        }

        /// <summary>
        /// The base handler runs first. Executable sample changer and vial-two moves are captured
        /// automatically. A dosing step is captured only when there was a previous step and the
        /// dosing step has no result yet, so a step that already holds data is not dosed again.
        /// </summary>
        protected override void OnExecutingStepChanged(BaseRoutineTestStep newStep, BaseRoutineTestStep oldStep)
        {
            base.OnExecutingStepChanged(newStep, oldStep);

            if (newStep != null && newStep.StepType == RoutineTestStepType.PowderDosingMoveSampleChanger
                && newStep.IsExecutable)
            {
                IsAutoStepActive = true;
                CaptureStepResult(ResultCallback);
            }
            else if (newStep != null && newStep.StepType == RoutineTestStepType.PowderDosingMoveVialTwo
              && newStep.IsExecutable)
            {
                IsAutoStepActive = true;
                CaptureStepResult(ResultCallback);
            }
            else if (oldStep != null && newStep != null && newStep.StepType == RoutineTestStepType.PowderDosing
                && newStep.IsExecutable && newStep.ResultData == null)
            {
                IsAutoStepActive = true;
                CaptureStepResult(ResultCallback);
            }
        }

        /// <summary>
        /// A head removal wins over all data. Otherwise the checks run in order: standard
        /// deviation, dosing duration, dosed weight, then step count, and the first failure returns
        /// Failed.
        /// </summary>
        protected override RoutineTestResult GetResult(TestStepError lastStepError)
        {
            if (IsAbortedDueToHeadRemove)
            {
                return RoutineTestResult.Canceled;
            }

            // Refreshed first so the step count flag is current even when no step has usable data.
            UpdateDosingStepCountError();

            // Only steps whose result carries both a net weight and a dosing duration count as
            // usable results.
            RoutineTestStepData[] availableResults =
                RelevantPowderTestSteps
                    .Where(
                        step => 
                            step.ResultData != null 
                            && step.ResultData.NetWeightValue.HasValue 
                            && step.ResultData.DosingDurationInS.HasValue)
                    .Select(step => step.ResultData)
                    .ToArray();

            if (availableResults.Any())
            {
                RoutineTestStepData any = availableResults.First();
                // The unit of the first result is used for all statistics, so it must have a
                // value.
                WeightUnit weightUnit = any.WeightUnit.Value;
                int precision = weightUnit.GetPrecision();

                UpdatePowderTestDataStatistic(availableResults, weightUnit, precision);

                // A deviation needs at least two values; with a single dose the deviation check is
                // skipped entirely.
                if (availableResults.Length > 1)
                {
                    double standardDeviation = Statistics.CalculateStandardDeviation(availableResults.Select(x => x.NetWeightValue.Value));
                    // Rounded to one digit more than the unit precision, e.g. precision 2 gives
                    // three decimals; the limit check below uses this rounded value.
                    decimal roundedStandardDeviation = NumberHelper.RoundAndAddUnwantedTrailingZeros((decimal)standardDeviation, precision + 1);

                    RoutineTestData.PowderTestData.StandardDeviation = Weight.Create(roundedStandardDeviation, weightUnit);
 
                    RoutineTestData.DeviationResult = CalculateDeviationResult(StandardDeviationLimit, roundedStandardDeviation);
                    if (RoutineTestData.DeviationResult != RoutineTestDeviationResult.Ok)
                    {
                        return RoutineTestResult.Failed;
                    }
                }

                if (IsAnyDosingDurationOutsideOfLimit(availableResults))
                {
                    return RoutineTestResult.Failed;
                }

                if (IsAnyDosedWeightOutsideOfLimit(availableResults))
                {
                    return RoutineTestResult.Failed;
                }
            }

            // This fails the test even when every usable result passed, e.g. when only 9 of the 10
            // doses have an Ok result.
            if (RoutineTestData.PowderTestData.IsDosingStepCountError)
            {
                return RoutineTestResult.Failed;
            }

            return RoutineTestResult.Passed;
        }

        /// <summary>
        /// Minimum and maximum use the unit precision, while the average uses one extra digit. The
        /// average dosing time is rounded to one decimal, e.g. durations 4, 5 and 5 s give 4.666…
        /// and store 4.7.
        /// </summary>
        private void UpdatePowderTestDataStatistic(RoutineTestStepData[] availableResults, WeightUnit weightUnit, int precision)
        {
            RoutineTestData.PowderTestData.Count = availableResults.Length;

            decimal? minimumWeightValue = availableResults.Min(resultData => resultData.NetWeightValue);
            RoutineTestData.PowderTestData.Minimum = Weight.Create(minimumWeightValue, precision, weightUnit);

            decimal? maximumWeightValue = availableResults.Max(resultData => resultData.NetWeightValue);
            RoutineTestData.PowderTestData.Maximum = Weight.Create(maximumWeightValue, precision, weightUnit);

            decimal? averageWeightValue = availableResults.Average(resultData => resultData.NetWeightValue);
            RoutineTestData.PowderTestData.Average = Weight.Create(averageWeightValue, precision + 1, weightUnit);

            decimal dosingTimeAverage = availableResults.Average(resultData => (decimal)resultData.DosingDurationInS.Value);
            RoutineTestData.PowderTestData.AverageDosingTimeInS = NumberHelper.RoundAndAddUnwantedTrailingZeros(dosingTimeAverage, 1);
        }

        /// <summary>
        /// IsDosingStepCountError starts true, so the test counts as incomplete until
        /// UpdateDosingStepCountError recomputes it from the steps.
        /// </summary>
        private void PreparePowderTestData()
        {
            RoutineTestData.PowderTestData = new PowderTestRoutineData
            {
                DosingHeadType = HeadType,
                DosingHeadId = HeadId,
                SubstanceName = DosingHeadSubstance,
                TargetWeight = TargetWeight,
                Tolerance = Tolerance,
                DosingTimeLimitInS = DosingTimeLimitInS,
                StandardDeviationLimit = StandardDeviationLimit,
                IsDosingStepCountError = true
            };
        }

        /// <summary>
        /// Checks the deviation against the range bounded by zero and the limit, with all values
        /// taken in the limit's unit. Anything outside that range is OutsideControlLimits.
        /// </summary>
        internal static RoutineTestDeviationResult CalculateDeviationResult(Weight standardDeviationLimit, decimal standardDeviation)
        {
            if (WeightHelper.IsInsideLimit(standardDeviationLimit.Value, standardDeviationLimit.Unit, 0m, standardDeviationLimit.Unit, standardDeviation, standardDeviationLimit.Unit))
            {
                return RoutineTestDeviationResult.Ok;
            }
            else
            {
                return RoutineTestDeviationResult.OutsideControlLimits;
            }
        }

        /// <summary>
        /// A single step whose duration result is not Ok is enough to report true.
        /// </summary>
        private static bool IsAnyDosingDurationOutsideOfLimit(IEnumerable<RoutineTestStepData> availableResults)
        {
            return availableResults.Any(resultData => resultData.DosingDurationResult != RoutineTestDosingDurationResult.Ok);
        }

        /// <summary>
        /// A single step whose dosing result is not Ok is enough to report true.
        /// </summary>
        private static bool IsAnyDosedWeightOutsideOfLimit(IEnumerable<RoutineTestStepData> availableResults)
        {
            return availableResults.Any(resultData => resultData.DosingResult != RoutineTestDosingResult.Ok);
        }

        /// <summary>
        /// The flag is true if any non-initialization dosing step lacks a result or has a non-Ok
        /// result. For example, 10 steps that all finished Ok give false.
        /// </summary>
        private void UpdateDosingStepCountError()
        {
            IEnumerable<PowderDosingTestStep> powderDosingSteps = TestSteps.OfType<PowderDosingTestStep>().Where(step => !step.IsInitializationStep);
            bool isDosingStepCountError = powderDosingSteps.Any(step => step.ResultData == null || step.ResultData.Result != RoutineTestStepResult.Ok);
            RoutineTestData.PowderTestData.IsDosingStepCountError = isDosingStepCountError;
        }

        /// <summary>
        /// TestStepError.None needs no action. Each listed error clears IsProcessing and reports
        /// the step as executed with that error. MinWeighTestHeadNotAttached and unlisted values
        /// throw.
        /// </summary>
        private void ResultCallback(BaseRoutineTestStep step, TestStepError stepError)
        {
            switch (stepError)
            {
                case TestStepError.None:
                    return;
                case TestStepError.Error:
                case TestStepError.Canceled:
                case TestStepError.Timeout:
                case TestStepError.OutOfSpecification:
                case TestStepError.Overload:
                case TestStepError.Underload:
                case TestStepError.NegativeGrossWeight:
                case TestStepError.AboveZeroRange:
                case TestStepError.BelowZeroRange:
                    {
                        IsProcessing = false;
                        OnTestStepExecuted(new TestStepExecutedEventArgs(step, stepError));
                    }

                    return;
                case TestStepError.MinWeighTestHeadNotAttached:
                    throw new ArgumentOutOfRangeException("Invalid stepError " + stepError);
                default:
                    throw new ArgumentOutOfRangeException("Unknown stepError " + stepError);
            }
        }

        /// <summary>
        /// With a sample changer and an initialization step, the list is: TakeOut (loading), place
        /// container, Home, initialization, doses 1–10, TakeOut (unloading), finish, giving 16
        /// steps. Without either, it is: place container, doses 1–10, finish, giving 12 steps.
        /// </summary>
        private IEnumerable<BaseRoutineTestStep> GenerateSteps(ILocalization localization, PowderDosingTestParameters parameters)
        {
            List<BaseRoutineTestStep> routineTestSteps = new List<BaseRoutineTestStep>();
            // Sample changer availability is read only here at construction, so the step list does
            // not follow later changes.
            if (_sampleChangerService.IsSampleChangerAvailable)
            {
                routineTestSteps.Add(new PowderDosingMoveVialOneTestStep(
                    SampleChangerPredefinedPosition.TakeOut,
                    isLoadingVial: true,
                    isExecutable: true));

                routineTestSteps.Add(new PowderDosingPlaceContainerTestStep());

                routineTestSteps.Add(new PowderDosingMoveVialOneTestStep(
                    SampleChangerPredefinedPosition.Home,
                    isLoadingVial: false,
                    isExecutable: true));
            }
            else
            {
                routineTestSteps.Add(new PowderDosingPlaceContainerTestStep());
            }

            if (parameters.AddInitializationStep)
            {
                // Built with the initialization flag set and index -1. RelevantPowderTestSteps and
                // UpdateDosingStepCountError leave out steps marked IsInitializationStep.
                routineTestSteps.Add(new PowderDosingTestStep(localization, parameters.TargetWeight, true, -1));
            }

            for (int i = 0; i < NumberOfDosages; ++i)
            {
                routineTestSteps.Add(new PowderDosingTestStep(localization, parameters.TargetWeight, false, i + 1));
            }

            if (_sampleChangerService.IsSampleChangerAvailable)
            {
                routineTestSteps.Add(new PowderDosingMoveVialOneTestStep(
                    SampleChangerPredefinedPosition.TakeOut,
                    isLoadingVial: false,
                    isExecutable: true));
            }

            routineTestSteps.Add(new PowderDosingFinishTestStep());
            return routineTestSteps;
        }
    }
}
