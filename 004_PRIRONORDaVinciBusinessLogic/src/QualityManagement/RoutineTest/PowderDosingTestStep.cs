/*
 * Runs one dosing of a powder dosing routine test and turns its outcome into step result data. The
 * step is backed by a PowderDosing-type entity that stores the target as the nominal weight.
 * CaptureResult stores the caller's callback; an ordinary step doses at once, while an
 * initialization step marks itself non-executable and doses only when ConfirmInitialization is
 * called. Each dosing goes through the owning PowderDosingTest. Its result is judged against that
 * test's target, tolerance and time limit, the test's remaining doses are decremented, and a
 * TestStepError is reported once through the stored callback.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Class that handles one dosing step in powder dosing routine test
    /// </summary>
    public partial class PowderDosingTestStep : BaseRoutineTestStep
    {
        /// <summary>
        /// Set by CaptureResult and cleared after its first invocation, so each capture is reported
        /// at most once.
        /// </summary>
        private Action<TestStepError> _resultCallback;
        /// <summary>
        /// Replaced by every non-null dosing result, including with null when that dosing reported
        /// no abort reason.
        /// </summary>
        private PowderDosingTestProcessAbortReason? _abortReason;

        /// <summary>
        /// Initializes a new instance of the <see cref="PowderDosingTestStep"/> class.
        /// </summary>
        /// <param name="localization">Object used to translate items names.</param>
        /// <param name="targetWeight">Recipe target weight.</param>
        /// <param name="isInitializationStep">Flag idicationg if this test step is the initialization dosing.</param>
        /// <param name="stepIndex">Step index inside the test.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PowderDosingTestStep(
            ILocalization localization,
            Weight targetWeight,
            bool isInitializationStep,
            int stepIndex) : base(new RoutineTestStepEntity
                {
                    StepType = (int)RoutineTestStepType.PowderDosing
                })
        {
            localization.ThrowIfNull("localization");
            targetWeight.ThrowIfNull("targetWeight");

            IsInitializationStep = isInitializationStep;
            StepIndex = stepIndex;

            // The setter writes value, precision and unit into the entity and registers a change.
            // ResetChanged runs after all of these assignments, once the step is fully set up.
            NominalWeight = targetWeight;
            // The dosing name passes stepIndex to the translation. The initialization name takes
            // no index.
            ItemName = isInitializationStep ?
                        localization.Translate("{RoutineTestStepsInitializationItemName}") :
                            localization.Translate("{RoutineTestStepsDosingItemName}", stepIndex);

            ResultId = ItemName.Truncate(32);
            // Starts executable so that the first CaptureResult is accepted.
            IsExecutable = true;
            ResetChanged();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is initialization step.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is initialization step; otherwise, <c>false</c>.
        /// </value>
        public bool IsInitializationStep { get; private set; }

        /// <summary>
        /// Gets the step index.
        /// </summary>
        public int StepIndex { get; private set; }

        /// <summary>
        /// Gets the name of this setp.
        /// </summary>
        public string ItemName { get; private set; }

        /// <summary>
        /// Gets this step specification/description.
        /// </summary>
        public string ItemSpecification { get { return NominalWeight.GetFormattedWeight(); } }

        /// <summary>
        /// Gets the dosing process abort reason if it exists.
        /// </summary>
        public PowderDosingTestProcessAbortReason? AbortReason
        {
            get
            {
                return _abortReason;
            }
        }

        /// <summary>
        /// Gets or sets the nominal weight.
        /// </summary>
        public Weight NominalWeight
        {
            get
            {
                // Returns null unless both value and precision are stored. The unit is cast to a
                // nullable enum.
                return Entity.NominalWeight.HasValue
                        && Entity.NominalWeightPrecision.HasValue ?
                                Weight.Create(
                                Entity.NominalWeight,
                                Entity.NominalWeightPrecision,
                                (WeightUnit?)Entity.NominalWeightUnit) : null;
            }

            set
            {
                // Null is rejected, so once a nominal weight is set it cannot be cleared.
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Null cannot be assigned.");
                }

                // An unchanged value skips the permission check and change registration. Only a
                // real change needs configuration permission and records the old and new weights.
                if (NominalWeight != value)
                {
                    CheckConfigurationPermission();
                    Weight oldValue = NominalWeight;

                    Entity.NominalWeight = value.Value;
                    Entity.NominalWeightPrecision = value.Precision;
                    Entity.NominalWeightUnit = (int)value.Unit;
                    RegisterChange("NominalWeight", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Once the initialization step is reached in TestSeqeuncer, it can be confirmed.
        /// </summary>
        public void ConfirmInitialization()
        {
            // For an initialization step, CaptureResult only stores the callback and sets
            // IsExecutable to false; this call starts the actual dosing. If it runs before
            // CaptureResult, the result is still recorded, but no callback is invoked.
            if (!IsInitializationStep)
            {
                throw new InvalidOperationException("ConfirmInitialization() must be called only for initialization step.");
            }
            PerformDosing();
        }

        /// <inheritdoc />
        internal override void CaptureResult(Action<TestStepError> resultCallback)
        {
            if (!IsExecutable)
            {
                throw new InvalidOperationException("Step is not executable!");
            }
            // Stored before dosing starts, because the result arrives asynchronously in
            // PerformDosing's handler.
            _resultCallback = resultCallback;

            if (IsInitializationStep)
            {
                IsExecutable = false;
            }
            else
            {
                PerformDosing();
            }
        }

        private void PerformDosing()
        {
            PowderDosingTest.DosePowderTest(
                dosePowderTestResult =>
                {
                    // A null result counts as a cancellation. The abort reason, result data and
                    // remaining doses are left untouched.
                    if (dosePowderTestResult == null)
                    {
                        FinishCaptureResult(TestStepError.Canceled);
                        return;
                    }

                    _abortReason = dosePowderTestResult.AbortReason;
                    // The error type depends only on the abort reason. A failed main result with
                    // no abort reason is still reported as None.
                    var errorType = _abortReason.HasValue ? TestStepError.Error : TestStepError.None;
                    // The step counts as done only when the main result state is Ok. Otherwise it
                    // stays executable so it can be captured again.
                    if (dosePowderTestResult.HasDosingProcessResult)
                    {
                        CreateAndAssignResult(dosePowderTestResult.DosingProcessResult);
                        IsExecutionDone = dosePowderTestResult.DosingProcessResult.MainResult.Properties.State == ResultState.Ok;
                        IsExecutable = !IsExecutionDone;
                    }

                    if (dosePowderTestResult.HasDosingProcessResult)
                    {
                        // Decremented for every dosing that produced a result, whether Ok or not,
                        // and including the initialization dosing.
                        PowderDosingTest.RemainingDoses--;
                    }

                    // Runs after the state updates, so the callback sees the new IsExecutionDone
                    // and result data.
                    FinishCaptureResult(errorType);
                });
        }

        private void FinishCaptureResult(TestStepError testStepError)
        {
            if (_resultCallback != null)
            {
                _resultCallback(testStepError);
                _resultCallback = null;
            }
        }

        private void CreateAndAssignResult(DosingProcessResult dosePowderTestResult)
        {
            var routineTestStepData = CreateData(dosePowderTestResult.MainResult);

            if (dosePowderTestResult.MainResult.Properties.State == ResultState.Ok)
            {
                // The checked cast throws OverflowException if the duration is outside the int
                // range. With the 70 s limit, 70 s gives Ok and 71 s gives LimitExceeded, because
                // the comparison is strict.
                routineTestStepData.DosingDurationInS = checked((int)dosePowderTestResult.DosingDurationInS);
                int? dosingDurationInSeconds = routineTestStepData.DosingDurationInS;
                int dosingTimeLimitInS = PowderDosingTest.DosingTimeLimitInS;
                bool dosingDurationInvalid = dosingDurationInSeconds > dosingTimeLimitInS && dosingDurationInSeconds != null;
                routineTestStepData.DosingDurationResult = dosingDurationInvalid ?
                    RoutineTestDosingDurationResult.LimitExceeded : RoutineTestDosingDurationResult.Ok;
            }
            else
            {
                // When the state is not Ok, only the duration is cleared. DosingDurationResult
                // keeps whatever CreateData produced.
                routineTestStepData.DosingDurationInS = null;
            }

            if (dosePowderTestResult.MainResult.Properties.State == ResultState.Ok)
            {
                Weight tolerance = PowderDosingTest.Tolerance;
                Weight target = PowderDosingTest.TargetWeight;
                // Compares the net weight against the test's target and tolerance. NetWeightValue
                // and WeightUnit must have values here, or .Value throws
                // InvalidOperationException.
                bool isInsideLimit = WeightHelper.IsInsideLimit(
                    tolerance.Value,
                    tolerance.Unit,
                    target.Value,
                    target.Unit,
                    routineTestStepData.NetWeightValue.Value,
                    routineTestStepData.WeightUnit.Value);
                routineTestStepData.DosingResult = isInsideLimit ? RoutineTestDosingResult.Ok : RoutineTestDosingResult.OutsideControlLimits;
            }
            else
            {
                // A null dosing result cannot equal Ok, so SetResult will mark this step as Error.
                routineTestStepData.DosingResult = null;
            }

            SetResult(dosePowderTestResult.MainResult, routineTestStepData);

            // The initialization dosing is evaluated but never stored as ResultData, so it does
            // not count among the reported dosings.
            if (!IsInitializationStep)
            {
                ResultData = routineTestStepData;
            }
        }

        /// <inheritdoc />
        protected override void SetResult(MainResult result, RoutineTestStepData routineTestStepData)
        {
            // All three checks must pass. For example, state Ok, a 65 s duration and an
            // in-tolerance weight give Ok, while a 75 s duration gives Error even when the weight
            // is within tolerance.
            if (result.Properties.State == ResultState.Ok
                    && routineTestStepData.DosingDurationResult == RoutineTestDosingDurationResult.Ok
                    && routineTestStepData.DosingResult == RoutineTestDosingResult.Ok)
            {
                routineTestStepData.Result = RoutineTestStepResult.Ok;
            }
            else
            {
                routineTestStepData.Result = RoutineTestStepResult.Error;
            }
        }

        /// <inheritdoc />
        internal override void Cancel(AsyncCallback cancelDoneCallback)
        {
            // Cancellation is delegated to the owning test. This step's state changes only when a
            // dosing result arrives.
            PowderDosingTest.CancelPowderTest(cancelDoneCallback);
        }

        /// <summary>
        /// Get casted <see cref="RoutineTest"/> to <see cref="PowderDosingTest"/>.
        /// </summary>
        private PowderDosingTest PowderDosingTest
        {
            get
            {
                // Throws InvalidCastException if the step is attached to a routine test of another
                // type.
                return (PowderDosingTest)RoutineTest;
            }
        }
    }
}
