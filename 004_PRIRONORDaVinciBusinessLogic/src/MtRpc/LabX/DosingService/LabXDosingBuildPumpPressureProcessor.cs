/*
 * Builds pump pressure for the liquid dosing head attached in the dosing module, using the
 * pressure stored in that head's algorithm data. Execute checks the pump and the head, then
 * reserves the head's data source; the reservation ID is used to read the algorithm data, and the
 * data source is released once the read ends. The pressure value is then passed to the pump under
 * a pump reservation. Every step runs in a callback, so Execute returns before any pressure is
 * built, and failures only end in warning logs, with cancellations left unlogged.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
	public class LabXDosingBuildPumpPressureProcessor : ILabXDosingBuildPumpPressureProcessor
	{
		/// <summary>
		/// Timeout for the pump reservation, passed to IPumpService.Reserve.
		/// </summary>
		private const Int32 ReservationTimeout = 5000;
		private readonly IPumpService _pumpService;
		private readonly ILiquidDosingHeadDataService _liquidDataService;

		private static readonly ILog Log = LogManager.GetLogger(typeof(LabXDosingBuildPumpPressureProcessor));

		public LabXDosingBuildPumpPressureProcessor(IPumpService pumpService, ILiquidDosingHeadDataService liquidDataService)
		{
			_pumpService = pumpService.ThrowIfNull("pumpService");
			_liquidDataService = liquidDataService.ThrowIfNull("liquidDataService");
		}

		public void Execute()
		{
			if (_pumpService.IsPumpAvailable)
			{
				// A default (empty) Guid here means no compatible head is attached, which the next
				// check relies on.
				var dosingHeadId = _liquidDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
				if (dosingHeadId != default(Guid))
				{
					_liquidDataService.ReserveDosingHeadDataSource(dosingHeadId, -1, reservationResult =>
					{
						// RethrowException brings back the stored exception so the catch can
						// filter it by type; only SpectraException types are caught, so any other
						// type escapes the callback.
						reservationResult.HandleWithNotCompleted(
								success =>
								{
									BuildPumpPressure(success.Result);
								},
								notCompletedResult =>
								{
									try
									{
										notCompletedResult.RethrowException();
									}
									catch (SpectraException)
									{
										// A cancelled reservation is a normal outcome and is
										// dropped without a log entry.
										if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
										{
											Log.Warn("Dosing head reservation failed.", notCompletedResult.Exception);
										}
									}
								});
					});
				}
				else
				{
					Log.Warn("Dosing head is not attached.");
				}
			}
			else
			{
				Log.Warn("Pump is not available.");
			}
		}

		/// <summary>
		/// First stage, keyed by the data-source reservation: it reads the algorithm data, and both
		/// outcomes release the reservation so the head's data source is not held.
		/// </summary>
		private void BuildPumpPressure(Guid dosingHeadReservationId)
		{
			_liquidDataService.ReadLiquidDosingAlgorithmData(
			  dosingHeadReservationId,
			  asyncResult =>
			  {
				  asyncResult.HandleWithNotCompleted(
						success =>
						{
							_liquidDataService.ReleaseDosingHeadDataSource(dosingHeadReservationId);
							// Here success.Result is the algorithm parameter data, so this picks
							// the other overload, which works with the pump.
							BuildPumpPressure(success.Result);
						},
						notCompletedResult =>
						{
							_liquidDataService.ReleaseDosingHeadDataSource(dosingHeadReservationId);

							try
							{
								notCompletedResult.RethrowException();
							}
							catch (SpectraException)
							{
								if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
								{
									Log.Warn("ReadLiquidDosingAlgorithmData failed.", notCompletedResult.Exception);
								}
							}
						});
			  });
		}

		/// <summary>
		/// Second stage: it reserves the pump and asks it to build PumpPressure bar.
		/// </summary>
		private void BuildPumpPressure(Rfid.TagData.LiquidAlgorithmParameterData algorithmParameterData)
		{
			_pumpService.Reserve(ReservationTimeout,
								 reservationResult =>
								 {
									 reservationResult.Handle(
									   completedResult =>
									   {
										   Log.InfoFormat("Call of BuildPressure {0} bar on the pump service.", (Object)algorithmParameterData.PumpPressure);

										   try
										   {
											   // The completed reservation result is the pump
											   // reservation handle that BuildPressure and Release
											   // take.
											   _pumpService.BuildPressure(completedResult.Result, algorithmParameterData.PumpPressure,
													 buildPressureResult =>
													 {
														 buildPressureResult.Handle(
														   success =>
														   {
														   },
														   canceled =>
														   {
															   Log.InfoFormat("BuildPressure {0} bar canceled.", (Object)algorithmParameterData.PumpPressure);
														   },
														   failed =>
														   {
															   try
															   {
																   failed.RethrowException();
															   }
															   catch (SpectraOperationFailedException exception)
															   {
																   Log.Warn("BuildPressure {0} bar failed.".FormatInvariant(algorithmParameterData.PumpPressure), exception);
															   }
														   });
													 });
										   }
										   finally
										   {
											   // This runs as soon as BuildPressure returns or
											   // throws, which is before its callback may fire.
											   _pumpService.Release(completedResult.Result);
										   }
									   },
									   canceled =>
									   {
									   },
									   failedResult =>
									   {
										   try
										   {
											   failedResult.RethrowException();
										   }
										   catch (SpectraOperationFailedException exception)
										   {
											   Log.Warn("Pump reservation failed.", exception);
										   }
									   });
								 });
		}
	}
}
