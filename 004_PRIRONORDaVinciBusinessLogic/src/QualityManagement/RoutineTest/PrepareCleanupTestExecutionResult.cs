/*
 * Records, for one routine-test prepare or cleanup run, the first failure of each kind: head
 * coupling, sample changer status, sample changer move, dosing lift, and the first
 * SpectraException. Each slot is written at most once, and each Update method passes the values
 * that must not count as failures, so those never fill a slot. A single lock guards every read and
 * write, so several threads can report while others read. Once Freeze is called, any further
 * update or SetCanceled throws InvalidOperationException, while the getters keep working.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    public class PrepareCleanupTestExecutionResult: IPrepareCleanupTestExecutionResult
    {
        /// <summary>
        /// One lock guards every field and Freeze; each getter copies its field under this lock
        /// before returning it.
        /// </summary>
        private readonly object _syncLock = new object();

        /// <summary>
        /// Builds a result that already holds an exception, so HasAnyFailure is true from the
        /// start.
        /// </summary>
        public static PrepareCleanupTestExecutionResult CreateWithSpectraException(SpectraException spectraException)
        {
            PrepareCleanupTestExecutionResult result = new PrepareCleanupTestExecutionResult();

            result.UpdateFirstSpectraException(spectraException);

            return result;
        }

        private CouplingResult? _headCouplingFailure;
        public CouplingResult? HeadCouplingFailure
        {
            get
            {
                CouplingResult? result;

                lock (_syncLock)
                {
                    result = _headCouplingFailure;
                }

                return result;
            }
        }

        internal void UpdateHeadCouplingFailure(CouplingResult couplingResult)
        {
            // The default value of CouplingResult is excluded, so a default-valued coupling result
            // never counts as a failure.
            AssignIfFailureAndNotAssignedYet(ref _headCouplingFailure,
                couplingResult,
                default(CouplingResult));
        }

        private SampleChangerStatus? _sampleChangerStatusFailure;
        public SampleChangerStatus? SampleChangerStatusFailure
        {
            get
            {
                SampleChangerStatus? result;

                lock (_syncLock)
                {
                    result = _sampleChangerStatusFailure;
                }

                return result;
            }
        }

        internal void UpdateSampleChangerStatusFailure(SampleChangerStatus sampleChangerStatus)
        {
            // Ok is excluded, so a healthy status leaves SampleChangerStatusFailure null.
            AssignIfFailureAndNotAssignedYet(ref _sampleChangerStatusFailure,
                sampleChangerStatus,
                SampleChangerStatus.Ok);
        }

        private SampleChangerMoveResult? _sampleChangerMoveFailure;
        public SampleChangerMoveResult? SampleChangerMoveFailure
        {
            get
            {
                SampleChangerMoveResult? result;

                lock (_syncLock)
                {
                    result = _sampleChangerMoveFailure;
                }

                return result;
            }
        }

        internal void UpdateSampleChangerMoveFailure(SampleChangerMoveResult moveResult)
        {
            // A canceled move sets the shared canceled flag, but Canceled is also excluded below.
            // The move slot therefore stays null and only IsAnyCanceled reports it. On a frozen
            // instance, SetCanceled throws before the assignment is tried.
            if (moveResult == SampleChangerMoveResult.Canceled)
            {
                SetCanceled();
            }

            AssignIfFailureAndNotAssignedYet(ref _sampleChangerMoveFailure,
                moveResult,
                SampleChangerMoveResult.Positioned,
                SampleChangerMoveResult.Canceled);
        }

        private DosingLiftResult? _dosingLiftFailure;
        public DosingLiftResult? DosingLiftFailure
        {
            get
            {
                DosingLiftResult? result;

                lock (_syncLock)
                {
                    result = _dosingLiftFailure;
                }

                return result;
            }
        }

        internal void UpdateDosingLiftFailure(DosingLiftResult dosingLiftResult)
        {
            // Same rule as for moves: a canceled lift sets IsAnyCanceled and leaves
            // DosingLiftFailure null.
            if (dosingLiftResult == DosingLiftResult.Canceled)
            {
                SetCanceled();
            }

            AssignIfFailureAndNotAssignedYet(ref _dosingLiftFailure,
                dosingLiftResult,
                DosingLiftResult.Positioned,
                DosingLiftResult.Canceled);
        }

        private SpectraException _firstSpectraException;
        public SpectraException FirstSpectraException
        {
            get
            {
                SpectraException result;

                lock (_syncLock)
                {
                    result = _firstSpectraException;
                }

                return result;
            }
        }

        internal void UpdateFirstSpectraException(SpectraException exception)
        {
            // Null is rejected because a null field is what marks the slot as still empty.
            ParameterHelper.ThrowIfNull(exception, nameof(exception));

            lock (_syncLock)
            {
                // The frozen check comes before the first-wins check, so even an exception that
                // would be ignored throws after Freeze.
                EnsureNotFrozen();

                if (_firstSpectraException != null)
                {
                    return;
                }

                _firstSpectraException = exception;
            }
        }

        public bool HasAnyFailure
        {
            get
            {
                bool result;

                lock (_syncLock)
                {
                    // Cancellation alone does not make this true: canceled values are excluded
                    // from the slots, and _isAnyCanceled is not checked here.
                    result = _firstSpectraException != null ||
                             _headCouplingFailure != null ||
                             _sampleChangerStatusFailure != null ||
                             _sampleChangerMoveFailure != null ||
                             _dosingLiftFailure != null;
                }

                return result;
            }
        }

        private bool _isAnyCanceled;
        internal bool IsAnyCanceled
        {
            get
            {
                bool result;

                lock (_syncLock)
                {
                    result = _isAnyCanceled;
                }

                return result;
            }
        }

        internal void SetCanceled()
        {
            lock (_syncLock)
            {
                EnsureNotFrozen();

                // The flag only ever goes from false to true; nothing resets it.
                _isAnyCanceled = true;
            }
        }

        private bool _isFrozen;
        /// <summary>
        /// Freezing cannot be undone. It blocks writers only; readers are unaffected.
        /// </summary>
        public void Freeze()
        {
            lock (_syncLock)
            {
                _isFrozen = true;
            }
        }

        // Simply ignore if there was already a failure assigned
        private void AssignIfFailureAndNotAssignedYet<T>(ref T? field,
            T value,
            params T[] excludes)
            where T: struct
        {
            // The frozen check, the already-set check and the exclusion check all run inside one
            // lock, so two concurrent reports cannot both fill the slot.
            lock (_syncLock)
            {
                EnsureNotFrozen();

                // First failure wins. For example, after a move reports a failing value A, a later
                // failing value B is dropped and the slot keeps A.
                if (field != null)
                {
                    return;
                }

                // Excluded values are ignored even while the slot is empty. For example, reporting
                // Positioned and then A leaves A stored, because Positioned never filled the slot.
                if (excludes.Contains(value))
                {
                    return;
                }

                field = value;
            }
        }

        private void EnsureNotFrozen()
        {
            // Every mutator calls this while holding the lock, so the check and the write cannot
            // interleave with Freeze.
            if (_isFrozen)
            {
                throw new InvalidOperationException("Instance is frozen.");
            }
        }
    }
}
