/*
 * Builds a PowderDosingTest for one dosing head through a chain of asynchronous calls. It reserves
 * the head's data source, reads production data to get the head type name and head id, reads
 * substance data, and then builds the test with fixed limits. Each step starts from the previous
 * step's completion handler, and every result reaches the caller only through the callback passed
 * in. When a failure happens after the reservation succeeded, the reservation is released before
 * the failure is reported. A failed reservation is passed straight on, because there is nothing to
 * release.
 */
using System;

using JetBrains.Annotations;

using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Creates a <see cref="PowderDosingTest"/>.
    /// </summary>
    public class PowderDosingTestFactory : IPowderDosingTestFactory
    {
        private readonly ILocalization _localization;
        /// <summary>
        /// Used for the reservation, both reads and the release. Each completion or fault handler
        /// reached after a successful reservation ends in ReleaseDosingHeadDataSource, so the
        /// reservation is not left held.
        /// </summary>
        private readonly IPowderDosingTestHeadDataService _powderDosingTestHeadDataService;
        private readonly ISampleChangerService _sampleChangerService; 

        /// <summary>
        /// Initializes a new instance of the <see cref="PowderDosingTestFactory"/> class.
        /// </summary>
        /// <param name="localization">Localization.</param>
        /// <param name="powderDosingTestHeadDataService"><see cref="IPowderDosingTestHeadDataService"/> to read <see cref="PowderDosingHeadSubstanceData"/>.</param>
        /// <param name="sampleChangerService"><see cref="ISampleChangerService"/> to dose powder test.</param>
        [UsedImplicitly]
        public PowderDosingTestFactory(
            ILocalization localization, 
            IPowderDosingTestHeadDataService powderDosingTestHeadDataService, 
            ISampleChangerService sampleChangerService)
        {
            _localization = localization.ThrowIfNull("localization");
            _powderDosingTestHeadDataService = powderDosingTestHeadDataService.ThrowIfNull("powderDosingTestHeadDataService");
            _sampleChangerService = sampleChangerService.ThrowIfNull("sampleChangerService");
        }

        /// <inheritdoc />
        public void CreatePowderDosingTestAsync(Guid dosingHeadId, AsyncCallback<PowderDosingTest> onPowderDosingTestCreated)
        {
            // An empty id is rejected synchronously, before any asynchronous work starts, so the
            // caller gets an exception instead of a callback.
            if (dosingHeadId == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("dosingHeadId", "Expecting non empty Guid.");
            }

            // Checked before reserving, so a missing callback fails the call up front rather than
            // after a reservation has been taken that could never be reported.
            onPowderDosingTestCreated.ThrowIfNull("onPowderDosingTestCreated");

            // The reservation result carries the reservation Guid. Every later read and the final
            // release use that Guid, not dosingHeadId.
            _powderDosingTestHeadDataService.ReserveDosingHeadDataSource(
                dosingHeadId, 
                -1, 
                reservationResult => reservationResult.HandleWithNotCompleted(
                    completedResult =>
                    {
                        ReadProductionAndSubstanceDataAndCreateTest(dosingHeadId, completedResult.Result, onPowderDosingTestCreated);
                    },
                    faultedResult =>
                    {
                        // The reservation itself failed, so no release is needed and the fault is
                        // forwarded unchanged.
                        ReportFailedReservation(faultedResult, onPowderDosingTestCreated);
                    }));
        }

        /// <summary>
        /// Second stage. It runs only after a completed reservation and hands HeadTypeName and
        /// HeadId from the production data on to the substance read.
        /// </summary>
        private void ReadProductionAndSubstanceDataAndCreateTest(
            Guid dosingHeadId,
            Guid reservationId,
            AsyncCallback<PowderDosingTest> onPowderDosingTestCreated)
        {
            _powderDosingTestHeadDataService.ReadProductionData(
                reservationId,
                readSubstanceDataResult => readSubstanceDataResult.HandleWithNotCompleted(
                    completedResult =>
                    {
                        ReadSubstanceDataAndCreateTest(
                            dosingHeadId,
                            reservationId,
                            completedResult.Result.HeadTypeName,
                            completedResult.Result.HeadId,
                            onPowderDosingTestCreated);
                    },
                    faultedResult =>
                    {
                        // Releases first and then forwards the fault, so a failed production read
                        // does not keep the head reserved.
                        ReleasePowderDosingTestHeadReservationAndReportNotCompleted(
                            reservationId, 
                            faultedResult,
                            onPowderDosingTestCreated);
                    }));
        }

        /// <summary>
        /// Third stage. On completion it builds the test while the reservation is still held and
        /// only then releases and reports. On a fault it releases and forwards the fault.
        /// </summary>
        private void ReadSubstanceDataAndCreateTest(
            Guid dosingHeadId,
            Guid reservationId, 
            string headType,
            string headId,
            AsyncCallback<PowderDosingTest> onPowderDosingTestCreated)
        {
            _powderDosingTestHeadDataService.ReadSubstanceData(
                reservationId,
                readSubstanceDataResult => readSubstanceDataResult.HandleWithNotCompleted(
                    completedResult =>
                    {
                        PowderDosingTest powderDosingTest = CreatePowderDosingTest(dosingHeadId, headType, headId, completedResult.Result);
                        ReleasePowderDosingTestHeadReservationAndReportCompleted(reservationId, powderDosingTest, onPowderDosingTestCreated);
                    },
                    faultedResult =>
                    {
                        ReleasePowderDosingTestHeadReservationAndReportNotCompleted(
                            reservationId,
                            faultedResult,
                            onPowderDosingTestCreated);
                    }));
        }

        private PowderDosingTest CreatePowderDosingTest(
            Guid dosingHeadId,
            string headType,
            string headId,
            PowderDosingHeadSubstanceData substanceData)
        {
            // A head whose substance data reports zero dosages gets an initialization step. For
            // example, NumberOfDosages 0 gives true and 3 gives false.
            bool addInitializationStep = substanceData.NumberOfDosages == 0;

            // The limits are fixed rather than read from the head: target 50 mg at precision 0,
            // tolerance 0.6 mg and standard deviation limit 0.5 mg at precision 1, and 70 s per
            // dosing. PowderDosingTestStep later checks each dosing's net weight and duration
            // against these values.
            Weight targetWeight = Weight.Create(50, 0, WeightUnit.Milligram);
            Weight tolerance = Weight.Create(0.6m, 1, WeightUnit.Milligram);
            Weight standardDeviationLimit = Weight.Create(0.5m, 1, WeightUnit.Milligram);
            const int DosingTimeLimitInS = 70;
            // The checked cast throws OverflowException if QuantosRemainingDosages is outside the
            // int range. The parameters constructor also throws on a null or empty headType or
            // headId.
            var powderDosingTestParameters = new PowderDosingTestParameters(
                targetWeight, 
                tolerance, 
                standardDeviationLimit, 
                DosingTimeLimitInS, 
                dosingHeadId,
                headType,
                headId,
                substanceData.SubstanceName,
                substanceData.ExpiryDate,
                checked((int)substanceData.QuantosRemainingDosages),
                addInitializationStep,
                substanceData.RemainingQuantity);

            // The test shares this factory's localization and sample changer service. Its display
            // name comes from a localization key, not from the substance.
            PowderDosingTest powderDosingTest =
                new PowderDosingTest(_localization, powderDosingTestParameters, _sampleChangerService)
                {
                    Name = _localization.Translate("{RoutineTestPowderDosingTestName}")
                };

            return powderDosingTest;
        }

        /// <summary>
        /// Forwards the not-completed state of the failed call to a callback of any result type,
        /// passing the exception through unchanged.
        /// </summary>
        private static void ReportFailedReservation<TResult>(AsyncResult failedResult, AsyncCallback<TResult> onAsyncCallFailed)
        {
            failedResult.NotifyInheritNotCompleted(onAsyncCallFailed, exception => exception);
        }

        /// <summary>
        /// Release comes before notification, so the reservation is already freed when the caller
        /// learns of the failure.
        /// </summary>
        private void ReleasePowderDosingTestHeadReservationAndReportNotCompleted<TResult>(
            Guid reservationId,
            AsyncResult failedResult, 
            AsyncCallback<TResult> onAsyncCallFailed)
        {
            _powderDosingTestHeadDataService.ReleaseDosingHeadDataSource(reservationId);
            failedResult.NotifyInheritNotCompleted(onAsyncCallFailed, exception => exception);
        }

        /// <summary>
        /// Same ordering on success: the reservation is released, and then the finished test is
        /// delivered as a completed result.
        /// </summary>
        private void ReleasePowderDosingTestHeadReservationAndReportCompleted(
            Guid reservationId,
            PowderDosingTest powderDosingTest,
            AsyncCallback<PowderDosingTest> onAsyncCallFinished)
        {
            _powderDosingTestHeadDataService.ReleaseDosingHeadDataSource(reservationId);
            AsyncResult<PowderDosingTest>.NotifyCompleted(onAsyncCallFinished, powderDosingTest);
        }
    }
}
