/*
 * Reads a dosing head's RFID tag and hands the result to a caller's callback. It looks up the tag
 * on the given reader and reserves it by UID. It then reads two 128-byte blocks and releases the
 * reservation. The tag UID and both blocks go into a DosingHeadData. A missing tag, an empty
 * reservation ID, a cancellation or a Spectra failure reaches the callback as canceled or faulted.
 */
using System;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using RfidReaderType = PRIRONOR.DaVinci.Devices.RfidDataAdapter.RfidReaderType;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
	public class LabXDosingHeadReader : ILabXDosingHeadReader
	{
		/// <summary>
		/// Timeout for the tag reservation, passed to ReserveRfidTag.
		/// </summary>
		private const Int32 RfidReservationTimeout = 5000;

		private readonly IRfidReaderService _rfidReader;
	    private readonly ILog _logger;

		public LabXDosingHeadReader(IRfidReaderService rfidReader, ILog logger)
		{
			_rfidReader = rfidReader;
		    _logger = logger;
		}

		public void ReadDosingHeadData(RfidReaderType readerType, AsyncCallback<DosingHeadData> onReadFinished)
		{
			var tagInfo = _rfidReader.GetAttachedTag(readerType);
			// With no tag attached, the callback is faulted at once and no reservation is
			// attempted.
			if (tagInfo == null)
			{
                var exception = new SpectraOperationFailedException(StringHelper.Format("No tag attached to the reader ({0}).", readerType));
                _logger.Warn("ReadTagData failed", exception);
				AsyncResult<DosingHeadData>.NotifyFaulted(onReadFinished, exception);
				return;
			}

			var tagUid = tagInfo.UID;
			_rfidReader.ReserveRfidTag(readerType, tagUid, RfidReservationTimeout, reservationResult => reservationResult.Handle(completedResult =>
				{
					// An empty reservation ID is reported to the caller as a cancellation, not as
					// a fault.
					if (completedResult.Result != Guid.Empty)
					{
						ReadTagData(completedResult.Result, tagUid, onReadFinished);
					}
					else
					{
						AsyncResult<DosingHeadData>.NotifyCanceled(onReadFinished);
					}
				}, 
					canceledResult => AsyncResult<DosingHeadData>.NotifyCanceled(onReadFinished), 
					faultedResult =>
						{
							try
							{
								faultedResult.RethrowException();
							}
							catch (SpectraException)
							{
							    _logger.Warn("ReadTagData failed", faultedResult.Exception);
								AsyncResult<DosingHeadData>.NotifyFaulted(onReadFinished, faultedResult.Exception);
							}
						}));
		}

		private void ReadTagData(Guid reservationId, Byte[] uid, AsyncCallback<DosingHeadData> onReadFinished)
		{
			// Two blocks cover addresses 0–127 and 128–255 of the tag.
			_rfidReader.ReadTagData(reservationId, new[] { new DataBlockDefinition { Address = 0, Size = 128 },
				new DataBlockDefinition { Address = 128, Size = 128 } }, readTagResult => readTagResult.HandleWithNotCompleted(
					completedResult =>
					{
						_rfidReader.ReleaseRfidTag(reservationId);

						// The first and second read results are taken, in order, as block 1 and
						// block 2, matching the order of the block definitions.
						var headData = new DosingHeadData
						{
							HeadId = uid,
							HeadDataBlock1 = completedResult.Result.ElementAt(0).Data.ToArray(),
							HeadDataBlock2 = completedResult.Result.ElementAt(1).Data.ToArray()
						};

						AsyncResult<DosingHeadData>.NotifyCompleted(onReadFinished, headData);
					},
					notCompletedResult =>
					{
						_rfidReader.ReleaseRfidTag(reservationId);

						try
						{
							notCompletedResult.RethrowException();
						}
						catch (SpectraException)
						{
							// A cancelled read is not logged, but it still goes to the caller
							// through NotifyFaulted, carrying the cancellation exception.
							if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
							{
							    _logger.Warn("ReadTagData failed", notCompletedResult.Exception);
							}
                            AsyncResult<DosingHeadData>.NotifyFaulted(onReadFinished, notCompletedResult.Exception);
						}
					}));
		}
	}
}
