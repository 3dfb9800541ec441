using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Database.Proxies;
using PRIRONOR.DaVinci.Devices.Modules.Linear;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Utilities;
using PRIRONOR.Spectra.Database.Utilities;
using PhysicalValues;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    /// <summary>
    /// Executes dosing jobs
    /// </summary>
    /// <remarks>
    /// This component safely uses the dispose pattern for cleanup as it uses <see cref="WorkingThreadEvent"/>, 
    /// which needs to be released (<see cref="IDisposable.Dispose"/>). This is an intensional limitation for cleanup 
    /// of all other resources, because it is expected, that the <see cref="DosingJobExecutor"/> lives as long as the
    /// application. 
    /// Because of this, the component systematically uses the ability to put back aborted or failed operations as long as 
    /// the component was not disposed. Otherwise, dosing heads could remain reserved after users were logged off.
    /// 
    /// The component executes the dosing job steps to check, obtain and validate a dosing head, 
    /// move the balance to the required position with doors opened/closed, and start the actual dosing or balance reset 
    /// operation. Upon successful completion or occurring errors it notifies the registered callbacks.
    /// To cancel any running operation, call <see cref="Cancel"/>.
    /// </remarks>
    internal class DosingJobExecutor : IDosingJobExecutor, IDisposable
    {
        private readonly IDosingHeadDataValidator _dosingHeadDataValidator;

        private DoorAbstraction _doorAbstraction;
        private DosingAbstraction _dosingAbstraction;
        private volatile bool _disposed;

        public DosingJobExecutor(
            ILiquidDosingHeadDataService liquidDosingHeadDataService,
            IPowderDosingHeadDataService powderDosingHeadDataService,
            IDosingHeadReserverFactory dosingHeadReservationFactory,
            IGoToHomeProcessFactory goToHomeProcessFactory,
            IDosingProcessFactory dosingProcessFactory,
            IDoorAutomationService doorAutomationService,
            IDosingHeadDataValidator dosingHeadDataValidator,
            IWeighingTaskService weighingTaskService,
            PRIRONOR.DaVinci.BusinessLogic.Loadcell.IDaVinciWeighingService weighingService)
        {
            _dosingHeadDataValidator = ParameterHelper.ThrowIfNull(dosingHeadDataValidator, nameof(dosingHeadDataValidator));

            // Both abstractions are created here and owned by this executor; ReleaseResources
            // disposes them.
            _dosingAbstraction = new DosingAbstraction(liquidDosingHeadDataService, powderDosingHeadDataService,
                dosingHeadReservationFactory, goToHomeProcessFactory, dosingProcessFactory, weighingTaskService, weighingService);

            _doorAbstraction = new DoorAbstraction(doorAutomationService);
        }

        /// <summary>
        /// Used only by test
        /// </summary>
        internal static bool IsVialValid(IDosingJob dosingJob, string vialName)
        {
            // A null or empty vial name is never valid, even when the job's VialName is also
            // empty; the comparison is ordinal and case-sensitive.
            return !string.IsNullOrEmpty(vialName) && vialName.Equals(dosingJob.VialName);
        }

        #region IDosingJobExecutor
        /// <summary>
        /// <see cref="IDosingJobExecutor.EnsureCurrentDosingHeadInfo"/>
        /// </summary>
        public void EnsureCurrentDosingHeadInfo(Action<DosingHeadInfo> onDosingInfoReceived, Action<DosingJobError> onFailure)
        {
            _dosingAbstraction.ReadDosingHeadInfo(onDosingInfoReceived, onFailure);
        }

        /// <summary>
        /// Validates the given <paramref name="dosingHeadInfo"/> in the context of the given <paramref name="dosingJob"/>
        /// </summary>
        /// <returns>A <see cref="DosingJobError"/> describing the occurred reason in case the dosing head validation was
        /// not successful; <c>null</c> in case of a successful validation.</returns>
        public DosingJobError ValidateDosingHead(IDosingJob dosingJob, DosingHeadInfo dosingHeadInfo)
        {
            // A valid result needs a head info with a non-empty HeadId and substance data.
            if (dosingHeadInfo != null && dosingHeadInfo.HeadId != Guid.Empty && dosingHeadInfo.DosingHeadSubstanceData != null)
            {
                var dosingValidationTarget = new DosingValidationTarget(dosingJob.SubstanceName, dosingJob.TargetWeight);

                var dosingWorkflowValidationErrors = DosingDataValidator.ValidateDosingHeadData(dosingValidationTarget,
                        dosingHeadInfo.DosingHeadSubstanceData,
                        dosingHeadInfo.LiquidAlgorithmParameterData,
                        dosingHeadInfo.DosingHeadProductionData,
                        dosingHeadInfo.DosingHeadProductionData.GeneralVersion,
                        _dosingHeadDataValidator).ToList();

                // Any single validation error fails the head; all errors are passed on together in
                // one DosingJobError.
                if (dosingWorkflowValidationErrors.Any())
                {
                    return new DosingJobError(DosingJobErrorState.DosingHeadInvalid, dosingWorkflowValidationErrors);
                }

                return null;
            }

            // Missing head data yields the same DosingHeadInvalid state as a failed validation,
            // with SubstanceDoesNotMatch as the only listed error.
            return new DosingJobError(DosingJobErrorState.DosingHeadInvalid,
                new List<DosingWorkflowValidationError>
                {
                    DosingWorkflowValidationError.SubstanceDoesNotMatch
                });
        }

        /// <summary>
        /// <see cref="IDosingJobExecutor.EnsureDoorsOpen"/>
        /// </summary>
        public void EnsureDoorsOpen(
            Action onDoorsOpen,
            Action<DosingJobError> onFailure)
        {
            _doorAbstraction.TryOpenDoors(onDoorsOpen, onFailure);
        }

        /// <summary>
        /// <see cref="IDosingJobExecutor.EnsureLiftOnHomePosition"/>
        /// </summary>
        public void EnsureLiftOnHomePosition(
            Action onHomePositionReached,
            Action<DosingJobError> onFailure)
        {
            _dosingAbstraction.GoToHomePosition(onHomePositionReached, onFailure);
        }

        /// <summary>
        /// <see cref="IDosingJobExecutor.Dose"/>
        /// </summary>
        public void Dose(
            IDosingJob dosingJob,
            DosingHeadInfo dosingHeadInfo,
            Action<DosingProcessResult> onDosingFinished,
            Action<DosingJobError> onFailure)
        {
            _dosingAbstraction.ExecuteDosing(dosingJob, dosingHeadInfo, onDosingFinished, onFailure);
        }

        /// <summary>
        /// <see cref="IDosingJobExecutor.ResetBalanceForAdjustment"/>
        /// </summary>
        public void ResetBalanceForAdjustment(Action onFinished, Action<DosingJobError> onFailure)
        {
            // The lift is moved home before the doors close; if the lift fails, onFailure is
            // called and the doors are not touched.
            EnsureLiftOnHomePosition(
                () => _doorAbstraction.TryCloseDoors(onFinished, onFailure),
                onFailure);
        }

        /// <summary>
        /// <see cref="IDosingJobExecutor.ResetBalance"/>
        /// </summary>
        public void ResetBalance(Action onFinished, Action<DosingJobError> onFailure)
        {
            // Same order as ResetBalanceForAdjustment, but the doors end open instead of closed.
            EnsureLiftOnHomePosition(
                    () => EnsureDoorsOpen(onFinished, onFailure),
                    onFailure);
        }

        /// <summary>
        /// <see cref="IDosingJobExecutor.Cancel"/>
        /// </summary>
        public void Cancel(Action onCancellationFinished)
        {
            CancelDoorAbstraction(() => CancelDosingAbstraction(onCancellationFinished));
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// <see cref="IDisposable.Dispose"/>
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Set before releasing so a second Dispose call does nothing; Dispose(false)
                    // releases nothing.
                    _disposed = true;

                    // Dispose child components that use WorkingThreadEvent.
                    ReleaseResources();
                }
            }
        }
        #endregion

        #region Cancellation
        private void CancelDoorAbstraction(Action onCancellationFinished)
        {
            // Copied to a local so that ReleaseResources setting the field to null between the
            // check and the call cannot cause a NullReferenceException.
            var doorAbstraction = _doorAbstraction;
            if (doorAbstraction != null)
            {
                doorAbstraction.Cancel(onCancellationFinished);
                return;
            }

            // After disposal there is nothing to cancel, but the continuation is still invoked so
            // the cancel chain always completes.
            onCancellationFinished();
        }

        private void CancelDosingAbstraction(Action onCancellationFinished)
        {
            var dosingAbstraction = _dosingAbstraction;
            if (dosingAbstraction != null)
            {
                dosingAbstraction.Cancel(onCancellationFinished);
                return;
            }

            onCancellationFinished();
        }
        #endregion

        #region IDisposable

        private void ReleaseResources()
        {
            if (_doorAbstraction != null)
            {
                _doorAbstraction.Dispose();
                // Nulling the field is what lets the cancel methods skip a disposed abstraction
                // and continue the chain directly.
                _doorAbstraction = null;
            }

            if (_dosingAbstraction != null)
            {
                _dosingAbstraction.Dispose();
                _dosingAbstraction = null;
            }
        }
        #endregion
    }
}
