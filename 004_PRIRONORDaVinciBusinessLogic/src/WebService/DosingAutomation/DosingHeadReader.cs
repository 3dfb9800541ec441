/*
 * Finds the dosing head connected to the dosing module through the configuration service, then
 * asks that service asynchronously for powder or liquid viewing data, depending on the head type.
 * The service's callback forwards a completed result, together with the head id, to the caller's
 * matching action. A failed result is rethrown, logged as a warning unless it is a cancellation,
 * and passed to the error action. A volatile stop flag set by StopReading is checked only before a
 * request is issued, and the result callbacks do not look at it.
 */
using System;

using log4net;
using log4net.Core;

using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using DosingJobList = PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    /// <summary>
    /// Reads dosing head data from the connected dosing head.
    /// </summary>
    public class DosingHeadReader
    {
        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;
        /// <summary>
        /// Volatile so a write from StopReading on one thread is seen by a later check on another.
        /// It is never reset, so once set, this instance issues no further reads.
        /// </summary>
        private volatile bool _stopRequested;

        public DosingHeadReader(IDosingHeadConfigurationService dosingHeadConfigurationService)
        {
            _dosingHeadConfigurationService = ParameterHelper.ThrowIfNull(dosingHeadConfigurationService, "dosingHeadConfigurationService");
        }

        /// <summary>
        ///     Starts reading of configuration and data of dosing head attached.
        /// </summary>
        /// <param name="onPowderDosingHeadRead">Action that is called on successful dosing head data synchronization for powder head.</param>
        /// <param name="onLiquidDosingHeadRead">Action that is called on successful dosing head data synchronization for liquid head.</param>
        /// <param name="onError">Action that is called when dosing head data synchronization failed.</param>
        public void StartReading(Action<Guid, PowderDosingHeadDataForViewingData> onPowderDosingHeadRead, Action<Guid, LiquidDosingHeadDataForViewingData> onLiquidDosingHeadRead, Action<DosingJobList.ReadDosingHeadErrorState, string> onError)
        {
            // Each call reports through at most one callback. If stop was already requested, the
            // read helpers return without calling any.
            DosingHeadDescriptor connectedHead = _dosingHeadConfigurationService.ConnectedHeadOnDosingModule;

            if (connectedHead == null)
            {
                // A missing head is reported without issuing any request, and with an empty detail
                // message.
                onError(DosingJobList.ReadDosingHeadErrorState.NoDosingHeadAttached, string.Empty);
            }
            else if (connectedHead.DosingHeadType == Dosing.DosingHead.DosingHeadType.Powder)
            {
                ReadPowderDosingHeadData(connectedHead.HeadId, onPowderDosingHeadRead, onError);
            }
            else if (connectedHead.DosingHeadType == Dosing.DosingHead.DosingHeadType.Liquid)
            {
                ReadLiquidDosingHeadData(connectedHead.HeadId, onLiquidDosingHeadRead, onError);
            }
            else
            {
                // Any head type other than Powder or Liquid is reported as incompatible instead of
                // being read.
                onError(DosingJobList.ReadDosingHeadErrorState.NoCompatibleDosingHeadAttached, string.Empty);
            }
        }

        /// <summary>
        ///     Stops reading of dosing head data.
        /// </summary>
        public void StopReading()
        {
            _stopRequested = true;
        }

        private void ReadPowderDosingHeadData(Guid headId, Action<Guid, PowderDosingHeadDataForViewingData> onPowderDosingHeadRead, Action<DosingJobList.ReadDosingHeadErrorState, string> onError)
        {
            // This check happens only before the request, so a request already issued still
            // forwards its result.
            if (_stopRequested)
            {
                return;
            }

            _dosingHeadConfigurationService.ReadPowderDosingHeadDataForViewing(
                headId,
                (AsyncResult<PowderDosingHeadDataForViewingData> result) =>
                {
                    // The completed branch passes the head id captured from the argument, so the
                    // caller can tell which head the data belongs to.
                    result.HandleWithNotCompleted(
                        completedResult => { onPowderDosingHeadRead(headId, completedResult.Result); },
                        notCompletedResult => { FinishWithSpecificErrorResponse(notCompletedResult, "ReadPowderDosingHeadDataForViewing", onError); });
                });
        }

        private void ReadLiquidDosingHeadData(Guid headId, Action<Guid, LiquidDosingHeadDataForViewingData> onLiquidDosingHeadRead, Action<DosingJobList.ReadDosingHeadErrorState, string> onError)
        {
            if (_stopRequested)
            {
                return;
            }

            _dosingHeadConfigurationService.ReadLiquidDosingHeadDataForViewing(
                headId,
                (AsyncResult<LiquidDosingHeadDataForViewingData> result) =>
                {
                    // Mirrors the powder path. Only the data type, the success action and the call
                    // name used in the log differ.
                    result.HandleWithNotCompleted(
                        completedResult => { onLiquidDosingHeadRead(headId, completedResult.Result); },
                        notCompletedResult => { FinishWithSpecificErrorResponse(notCompletedResult, "ReadLiquidDosingHeadDataForViewing", onError); });
                });
        }

        private static void FinishWithSpecificErrorResponse(AsyncResult notCompletedResult, string failedCall, Action<DosingJobList.ReadDosingHeadErrorState, string> onError)
        {
            try
            {
                // Rethrowing the stored failure lets the catch below receive it typed as a
                // SpectraException. Any other exception type escapes this method into the service
                // callback.
                notCompletedResult.RethrowException();
            }
            catch (SpectraException ex)
            {
                // The test uses the stored Exception rather than ex. Cancellations still reach
                // onError, but they are not logged.
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.LogSpectraException(Level.Warn, StringHelper.Format("{0} failed", failedCall), ex);
                }

                // The exception message becomes the detail text handed to the caller.
                onError(DosingJobList.ReadDosingHeadErrorState.ErrorReadingDosingHead, ex.Message);
            }
        }

        /// <summary>
        /// A single static logger, named after this class, serves every instance.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingHeadReader));
    }
}
