/*
 * Handles ZZ318, which takes no arguments. It reads the powder dosing algorithm data of the
 * compatible head attached at the dosing-module location, overwrites five fields with the
 * service's default parameters and writes the record back. The work is held under a reservation:
 * Execute reserves the head's data source, and the read and the write finish through callbacks.
 * Each path that ends after the reservation releases it before sending the reply. Replies are "L"
 * for any argument, and "I" when no head is attached, the reservation fails or the read or write
 * does not complete. "A" is sent after a successful write.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;

using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
    public class ZZ318Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("ZZ318", "ZZ", 3);
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ZZ318Action));
        private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;

        public ZZ318Action(IPowderDosingHeadDataService powderDosingHeadDataService)
        {
            _powderDosingHeadDataService = powderDosingHeadDataService.ThrowIfNull(nameof(powderDosingHeadDataService));
        }

        #region ISicsCommandAction Members

        public SicsCommandDescriptor Descriptor { get { return CommandDescriptor; } }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            Guid attachedDosingModuleHeadId = _powderDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);

            // Guid.Empty from the service means no compatible head is attached, so nothing is
            // reserved or read.
            if (attachedDosingModuleHeadId == Guid.Empty)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
                return;
            }

            Guid headReservationId;
            // On failure nothing was reserved, so the reply is sent without a release.
            if (_powderDosingHeadDataService.TryReserveDosingHeadDataSource(attachedDosingModuleHeadId, out headReservationId) == false)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
                return;
            }

            // The reply is sent from these callbacks, not from Execute. A completed read goes on
            // to the write, and anything else goes to FinishWithErrorResponse with the failing
            // call's name for the log.
            _powderDosingHeadDataService.ReadPowderDosingAlgorithmData(headReservationId, algorithmDataResult =>
                algorithmDataResult.HandleWithNotCompleted(
                    completedResult => { OnReadAlgorithmDataFinished(headReservationId, responseSender, completedResult.Result); },
                    notCompletedResult => { FinishWithErrorResponse(headReservationId, responseSender, notCompletedResult, nameof(_powderDosingHeadDataService.ReadPowderDosingAlgorithmData)); }));
        }

        #endregion

        private void OnReadAlgorithmDataFinished(Guid headReservationId, CommandSender responseSender, PowderAlgorithmParameterData powderAlgorithmParameterData)
        {
            // Only the two recommended gear numbers (normal and fast mode), the target weight and
            // both tolerances are replaced. Every other field keeps the value read from the head.
            PowderAlgorithmParameterData updatedData = _powderDosingHeadDataService.DefaultAlgorithmParameter;

            powderAlgorithmParameterData.RecommendedGearNumber = updatedData.RecommendedGearNumber;
            powderAlgorithmParameterData.RecommendedGearNumberFastMode = updatedData.RecommendedGearNumberFastMode;
            powderAlgorithmParameterData.TargetWeightInG = updatedData.TargetWeightInG;
            powderAlgorithmParameterData.LowerToleranceInG = updatedData.LowerToleranceInG;
            powderAlgorithmParameterData.UpperToleranceInG = updatedData.UpperToleranceInG;

            // The write result is routed like the read: completion leads to release and "A",
            // anything else to the shared error path.
            _powderDosingHeadDataService.WritePowderDosingAlgorithmData(headReservationId, powderAlgorithmParameterData,
                algorithmDataResult =>
                algorithmDataResult.HandleWithNotCompleted(
                    completedResult => { OnWriteAlgorithmDataFinished(headReservationId, responseSender); },
                    notCompletedResult => { FinishWithErrorResponse(headReservationId, responseSender, notCompletedResult, nameof(_powderDosingHeadDataService.WritePowderDosingAlgorithmData)); }));
        }

        private void OnWriteAlgorithmDataFinished(Guid headReservationId, CommandSender responseSender)
        {
            // The reservation is released before "A" is sent, so the head's data source is free by
            // the time the reply goes out.
            _powderDosingHeadDataService.ReleaseDosingHeadDataSource(headReservationId);
            responseSender.Invoke(CommandDescriptor.CommandName, "A");
        }

        /// <summary>
        /// Rethrowing exposes the failure type. Only SpectraException is caught; a cancellation is
        /// not logged, and any other SpectraException is logged. An exception of another type
        /// escapes after the release and the "I" reply.
        /// </summary>
        private void FinishWithErrorResponse(Guid headReservationId, CommandSender responseSender, AsyncResult notCompletedResult, string failedCall)
        {
            try
            {
                notCompletedResult.RethrowException();
            }
            catch (SpectraException)
            {
                if (notCompletedResult.Exception as SpectraOperationCanceledException == null)
                {
                    Logger.Warn(StringHelper.Format("{0} failed", failedCall), notCompletedResult.Exception);
                }
            }
            finally
            {
                _powderDosingHeadDataService.ReleaseDosingHeadDataSource(headReservationId);
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
        }
    }
}
