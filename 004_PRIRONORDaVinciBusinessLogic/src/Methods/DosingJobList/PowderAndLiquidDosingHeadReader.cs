/*
 * Finds the dosing head attached at the dosing module and reads it in an asynchronous chain:
 * reserve, then production data, then substance data, then the algorithm parameters for its kind.
 * Each step starts the next inside the previous step's completion callback and passes the data
 * gathered so far, so the last step can build a DosingHeadInfo. The reserver lives in a shared
 * field so StopReading can release it, and a volatile stop flag is checked between steps and in
 * OnFinish. Success and each failure end in OnFinish, which releases the reservation before
 * calling back.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Extensions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    public class PowderAndLiquidDosingHeadReader
    {
        private const int ReservationTimeout = 2000;
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(PowderAndLiquidDosingHeadReader));
        private readonly ILiquidDosingHeadDataService  _liquidDosingHeadDataService;
        private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;
        private readonly IDosingHeadReserverFactory _dosingHeadReserverFactory;
        /// <summary>
        /// Only ever set to true in this class, so after one stop the steps and OnFinish callbacks
        /// of any later read are skipped too; volatile so each check sees the latest write.
        /// </summary>
        private volatile bool _stopRequested;
        /// <summary>
        /// Null until the first read, then replaced on each read by a new reserver from the
        /// factory. Shared by the chain, which reads its Reservation id after reserving, by
        /// OnFinish and by StopReading.
        /// </summary>
        private IDosingHeadReserver _dosingHeadReserver;

        public PowderAndLiquidDosingHeadReader(ILiquidDosingHeadDataService liquidDosingHeadDataService, IPowderDosingHeadDataService powderDosingHeadDataService, IDosingHeadReserverFactory dosingHeadReservationFactory)
        {
            _liquidDosingHeadDataService = ParameterHelper.ThrowIfNull(liquidDosingHeadDataService, "liquidDosingHeadDataService");
            _powderDosingHeadDataService = ParameterHelper.ThrowIfNull(powderDosingHeadDataService, "powderDosingHeadDataService");
            _dosingHeadReserverFactory = ParameterHelper.ThrowIfNull(dosingHeadReservationFactory, "dosingHeadReservationFactory");
        }

        /// <summary>
        /// Results arrive later through the callbacks, not through a return value. Powder wins when
        /// both ids are set: powder X and liquid Y both non-empty reads only X. With both ids
        /// Guid.Empty, onError gets NoDosingHeadAttached and an empty message at once, without
        /// checking the stop flag.
        /// </summary>
        public void StartReading(Action<DosingHeadInfo> onDosingHeadRead, Action<ReadDosingHeadErrorState, string> onError)
        {
            var powderDosingHeadId =
                _powderDosingHeadDataService.GetAttachedCompatibleDosingHeadId(
                    DosingHeadLocation.DosingModule);
            var liquidDosingHeadId =
                _liquidDosingHeadDataService.GetAttachedCompatibleDosingHeadId(
                    DosingHeadLocation.DosingModule);

            if (powderDosingHeadId == Guid.Empty && liquidDosingHeadId == Guid.Empty)
            {
                onError(ReadDosingHeadErrorState.NoDosingHeadAttached, string.Empty);
            }
            else if (powderDosingHeadId != Guid.Empty)
            {
                ReadPowderDosingHead(powderDosingHeadId, onDosingHeadRead, onError);
            }
            else if (liquidDosingHeadId != Guid.Empty)
            {
                ReadLiquidDosingHead(liquidDosingHeadId, onDosingHeadRead, onError);
            }
            else
            {
                onError(ReadDosingHeadErrorState.NoCompatibleDosingHeadAttached, string.Empty);
            }
        }

        /// <summary>
        /// Sets the flag first so any step finishing from now on sees it, then releases the current
        /// reservation if a read has created one. A chain cut short by the flag ends without
        /// calling OnFinish, so this is its release.
        /// </summary>
        public void StopReading()
        {
            _stopRequested = true;

            var dosingHeadReserver = _dosingHeadReserver;
	        if (dosingHeadReserver != null)
	        {
		        _dosingHeadReserver.Release();
	        }
        }

        /// <summary>
        /// On reservation success the production read starts with the reserver's reservation id; on
        /// failure OnFinish releases and reports ErrorReadingDosingHead with a fixed message.
        /// </summary>
        private void ReadPowderDosingHead(Guid dosingHeadId, Action<DosingHeadInfo> onPowderDosingHeadRead,
            Action<ReadDosingHeadErrorState, string> onError)
        {
			// Assigned before Reserve so StopReading, and OnFinish on failure, can reach this
			// reserver while the reservation is pending.
			_dosingHeadReserver = _dosingHeadReserverFactory.CreateDosingHeadReserver(DosingHeadType.Powder, dosingHeadId);
			_dosingHeadReserver.Reserve(ReservationTimeout, result =>
            {
                result.HandleWithNotCompleted(completedResult =>
                {
	                ReadPowderProductionData(_dosingHeadReserver.Reservation, dosingHeadId,
                        onPowderDosingHeadRead, onError);
                }, notCompletedResult =>
                {
	                OnFinish(() =>
                    {
                        onError(ReadDosingHeadErrorState.ErrorReadingDosingHead, "Reservation failed!");
                    });
                });
            });
        }

        /// <summary>
        /// A failed read ends in OnFinish, which releases the head and turns the stored exception
        /// into an onError call, logging the call name ReadProductionData.
        /// </summary>
        private void ReadPowderProductionData(Guid reservationId, Guid headId,
            Action<DosingHeadInfo> onPowderDosingHeadRead, Action<ReadDosingHeadErrorState, string> onError)
        {
            _powderDosingHeadDataService.ReadProductionData(reservationId, result =>
                {
                    result.HandleWithNotCompleted(completedResult =>
                    {
                        ContinueOrStop(() =>
                        {
                        	ReadPowderSubstanceData(reservationId, headId, completedResult.Result,
                                onPowderDosingHeadRead, onError);
                        });
                    }, notCompletedResult =>
                    {
	                    OnFinish(() => FinishWithSpecificErrorResponse(notCompletedResult, "ReadProductionData", onError));
                    });
                });
        }

        private void ReadPowderSubstanceData(Guid reservationId, Guid headId, DosingHeadProductionData dosingHeadProduction,
            Action<DosingHeadInfo> onPowderDosingHeadRead, Action<ReadDosingHeadErrorState, string> onError)
        {
            _powderDosingHeadDataService.ReadSubstanceData(reservationId, result =>
            {
                result.HandleWithNotCompleted(completedResult =>
                {
                    ContinueOrStop(() =>
                    {
                        ReadPowderAlgoData(reservationId, headId, dosingHeadProduction, completedResult.Result, onPowderDosingHeadRead, onError);
                    });
                }, notCompletedResult =>
                {
	                OnFinish(() => FinishWithSpecificErrorResponse(notCompletedResult, "ReadSubstanceData", onError));
                });
            });
        }

        /// <summary>
        /// Last powder step, so no ContinueOrStop is needed: OnFinish releases the reservation,
        /// checks the stop flag itself and then hands the combined DosingHeadInfo to the caller.
        /// </summary>
        private void ReadPowderAlgoData(Guid reservationId, Guid headId, DosingHeadProductionData dosingHeadProduction,
            DosingHeadSubstanceData dosingHeadSubstanceData,
            Action<DosingHeadInfo> onPowderDosingHeadRead, Action<ReadDosingHeadErrorState, string> onError)
        {
            _powderDosingHeadDataService.ReadPowderDosingAlgorithmData(reservationId, result =>
            {
                result.HandleWithNotCompleted(completedResult =>
                {
                    OnFinish(() =>
                    {
                        onPowderDosingHeadRead(new DosingHeadInfo(headId, dosingHeadProduction, dosingHeadSubstanceData,
                            completedResult.Result));
                    });
                }, notCompletedResult =>
                {
	                OnFinish(() => FinishWithSpecificErrorResponse(notCompletedResult, "ReadPowderDosingAlgorithmData", onError));
                });
            });
        }

        /// <summary>
        /// Liquid counterpart of ReadPowderDosingHead, with a liquid reserver, the same timeout and
        /// the same fixed failure message.
        /// </summary>
        private void ReadLiquidDosingHead(Guid dosingHeadId, Action<DosingHeadInfo> onLiquidDosingHeadRead,
            Action<ReadDosingHeadErrorState, string> onError)
        {
			_dosingHeadReserver = _dosingHeadReserverFactory.CreateDosingHeadReserver(DosingHeadType.Liquid, dosingHeadId);
			_dosingHeadReserver.Reserve(ReservationTimeout, result =>
            {
                result.HandleWithNotCompleted(completedResult =>
                {
                    ContinueOrStop(() =>
                    {
	                    ReadLiquidProductionData(_dosingHeadReserver.Reservation, dosingHeadId,
                            onLiquidDosingHeadRead, onError);
                    });
                }, notCompletedResult =>
                {
	                OnFinish(() =>
                    {
                        onError(ReadDosingHeadErrorState.ErrorReadingDosingHead, "Reservation failed!");
                    });
                });
            });
        }

        /// <summary>
        /// The onPowderDosingHeadRead parameter here receives the onLiquidDosingHeadRead callback
        /// passed down from ReadLiquidDosingHead.
        /// </summary>
        private void ReadLiquidProductionData(Guid reservationId, Guid headId,
            Action<DosingHeadInfo> onPowderDosingHeadRead, Action<ReadDosingHeadErrorState, string> onError)
        {
            _liquidDosingHeadDataService.ReadProductionData(reservationId, result =>
            {
                result.HandleWithNotCompleted(completedResult =>
                {
                    ContinueOrStop(() =>
                    {
                        ReadLiquidSubstanceData(reservationId, headId, completedResult.Result,
                            onPowderDosingHeadRead, onError);
                    });
                }, notCompletedResult =>
                {
	                OnFinish(() => FinishWithSpecificErrorResponse(notCompletedResult, "ReadProductionData", onError));
                });
            });
        }

        private void ReadLiquidSubstanceData(Guid reservationId, Guid headId, DosingHeadProductionData dosingHeadProduction,
            Action<DosingHeadInfo> onPowderDosingHeadRead, Action<ReadDosingHeadErrorState, string> onError)
        {
            _liquidDosingHeadDataService.ReadSubstanceData(reservationId, result =>
            {
                result.HandleWithNotCompleted(completedResult =>
                {
                    ContinueOrStop(() =>
                    {
                        ReadLiquidAlgoData(reservationId, headId, dosingHeadProduction, completedResult.Result, onPowderDosingHeadRead, onError);
                    });
                }, notCompletedResult =>
                {
	                OnFinish(() => FinishWithSpecificErrorResponse(notCompletedResult, "ReadSubstanceData", onError));
                });
            });
        }

        /// <summary>
        /// On success OnFinish releases the head and, unless stopped, builds a DosingHeadInfo from
        /// the head id and the three reads.
        /// </summary>
        private void ReadLiquidAlgoData(Guid reservationId, Guid headId, DosingHeadProductionData dosingHeadProduction,
            DosingHeadSubstanceData dosingHeadSubstanceData,
            Action<DosingHeadInfo> onPowderDosingHeadRead, Action<ReadDosingHeadErrorState, string> onError)
        {
            _liquidDosingHeadDataService.ReadLiquidDosingAlgorithmData(reservationId, result =>
            {
                result.HandleWithNotCompleted(completedResult =>
                {
                    OnFinish(() =>
                    {
                        onPowderDosingHeadRead(new DosingHeadInfo(headId, dosingHeadProduction, dosingHeadSubstanceData,
                            completedResult.Result));
                    });
                }, notCompletedResult =>
                {
	                OnFinish(() => FinishWithSpecificErrorResponse(notCompletedResult, "ReadLiquidDosingAlgorithmData", onError));
                });
            });
        }

        /// <summary>
        /// Release comes before the stop check, so the head is freed even when the caller is no
        /// longer told. The field is copied to a local so the null check and Release act on the
        /// same reserver.
        /// </summary>
        private void OnFinish(Action finishAction)
        {
            var dosingHeadReserver = _dosingHeadReserver;
            if (dosingHeadReserver != null)
            {
	            dosingHeadReserver.Release();
            }

            if (_stopRequested)
            {
                return;
            }

            ContinueOrStop(finishAction);
        }

        /// <summary>
        /// Rethrows the stored exception and catches it as SpectraException. When it is a
        /// SpectraOperationCanceledException nothing is logged; otherwise a Warn entry
        /// "&lt;failedCall&gt; failed" is written first. Either way onError gets
        /// ErrorReadingDosingHead and the exception message. Other exception types are not caught
        /// here and leave through the calling callback.
        /// </summary>
        private static void FinishWithSpecificErrorResponse(AsyncResult notCompletedResult, string failedCall, Action<ReadDosingHeadErrorState, string> onError)
        {
            try
            {
                notCompletedResult.RethrowException();
            }
            catch (SpectraException ex)
            {
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.LogSpectraException(log4net.Core.Level.Warn,
                        StringHelper.Format("{0} failed", failedCall), ex);
                }

                onError(ReadDosingHeadErrorState.ErrorReadingDosingHead, ex.Message);
            }
        }

        /// <summary>
        /// A skipped step ends the chain without calling either callback and without releasing,
        /// leaving release to StopReading.
        /// </summary>
        private void ContinueOrStop(Action continueAction)
        {
            if (_stopRequested)
            {
                return;
            }

            continueAction();
        }
    }
}
