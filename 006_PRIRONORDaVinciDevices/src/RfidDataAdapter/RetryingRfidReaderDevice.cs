/*
 * Wraps another RFID reader device, passing most members and events straight through, but
 * reissuing tag reads and writes when the inner device's result is null or reports a nonzero
 * command state. Each read or write stores its arguments in a RetryRequestData object that the
 * completion handler captures. That handler either hands the result to the caller or calls the
 * matching retry method. The retry method bumps the counter and reissues the same call with the
 * same handler, so retries chain through callbacks instead of a blocking loop. Results that did
 * not complete go to the caller at once without a retry, and the tag-info event subscription made
 * in the constructor is removed on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using JetBrains.Annotations;
using log4net;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.RfidDataAdapter
{
    public class RetryingRfidReaderDevice : IRfidReaderDevice
    {
        /// <summary>
        /// Retries allowed after the first attempt: the first call runs with RetryCount 0, and
        /// failures reissue with counts 1, 2 and 3. Whatever the attempt at count 3 returns goes to
        /// the caller, so there are at most four inner calls.
        /// </summary>
        private const int MaxRetryCount = 3;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RetryingRfidReaderDevice));
        private readonly IRfidReaderDevice _rfidDevice;

        public RetryingRfidReaderDevice([NotNull] IRfidReaderDevice rfidDevice)
        {
            _rfidDevice = ParameterHelper.ThrowIfNull(rfidDevice, "rfidDevice");
            // The inner event is re-raised through TagInfoReceived with this wrapper as sender;
            // Dispose(bool) removes this subscription.
            _rfidDevice.TagInfoReceived += OnRfidDeviceTagInfoReceived;
        }

        public bool IsAvailable
        {
            get { return _rfidDevice.IsAvailable; }
        }

        public ServiceStatus ServiceStatus
        {
            get { return _rfidDevice.ServiceStatus; }
        }

        /// <summary>
        /// Handlers are attached to the inner device itself, so the sender they see is the inner
        /// device, unlike TagInfoReceived.
        /// </summary>
        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged
        {
            add { _rfidDevice.ServiceStatusChanged += value; }
            remove { _rfidDevice.ServiceStatusChanged -= value; }
        }

        public DeviceInfo DeviceInfo
        {
            get { return _rfidDevice.DeviceInfo; }
        }

        public int NumberOfDrivers
        {
            get { return _rfidDevice.NumberOfDrivers; }
        }

        public IEnumerable<DriverInfo> GetDriverInfos()
        {
            return _rfidDevice.GetDriverInfos();
        }

        public void ScanningStart(IEnumerable<int> drivers)
        {
            _rfidDevice.ScanningStart(drivers);
        }

        public void ScanningStop(IEnumerable<int> drivers)
        {
            _rfidDevice.ScanningStop(drivers);
        }

        public void TagReadData(byte driver, byte[] uid, uint address, byte size,
            AsyncCallback<TagReadData> onTagDataRead)
        {
            Logger.Debug(
                string.Format(CultureInfo.InvariantCulture, "TagReadData: UID [{0}]", CreateHeadIdFromUid(uid)));

            // A null callback is replaced so the completion paths can always invoke it;
            // NullHandler then discards cancellation and rethrows any other exception.
            onTagDataRead = onTagDataRead ?? NullHandler;

            // One request object is shared by every retry of this call and carries the retry
            // count, which starts at 0; Data stays unset for reads.
            var readDataRequest = new RetryRequestData
            {
                Driver = driver,
                UId = uid,
                Address = address,
                Size = size
            };

            // The lambda captures the request and the caller's callback, which lets the handler
            // reissue the read without the original arguments.
            _rfidDevice.TagReadData(driver, uid, address, size,
                tagReadResult => OnRfidDeviceTagDataRead(readDataRequest, tagReadResult, onTagDataRead));
        }

        public void TagWriteData(byte driver, byte[] uid, uint address, byte[] tagData,
            AsyncCallback<TagWriteState> onTagDataWritten)
        {
            Logger.Debug(
                string.Format(CultureInfo.InvariantCulture, "TagWriteData: UID [{0}]", CreateHeadIdFromUid(uid)));

            onTagDataWritten = onTagDataWritten ?? NullHandler;

            var writeDataRequest = new RetryRequestData
            {
                Driver = driver,
                UId = uid,
                Address = address,
                Data = tagData
            };

            _rfidDevice.TagWriteData(driver, uid, address, tagData,
                tagWriteResult => OnRfidDeviceTagDataWritten(writeDataRequest, tagWriteResult, onTagDataWritten));
        }

        /// <summary>
        /// Used when the caller passes no callback: only SpectraOperationCanceledException is
        /// swallowed, and any other exception escapes from the callback.
        /// </summary>
        private static void NullHandler<TResult>(AsyncResult<TResult> asyncResult)
        {
            // Just rethrow exceptions that are not already known. Others are not interesting at this point...
            try
            {
                asyncResult.RethrowException();
            }
            catch (SpectraOperationCanceledException)
            {
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        private void OnRfidDeviceTagDataRead(RetryRequestData readDataRequest, AsyncResult<TagReadData> tagReadResult,
            AsyncCallback<TagReadData> onTagDataRead)
        {
            // The first delegate decides between delivering and retrying; the second delivers a
            // result that did not complete straight away, with no retry.
            tagReadResult.HandleWithNotCompleted(
                completedResult =>
                {
                    if (WasReadSuccessfulOrMaxRetryReached(readDataRequest, completedResult.Result))
                    {
                        onTagDataRead(completedResult);
                    }
                    else
                    {
                        RetryTagReadData(readDataRequest, onTagDataRead);
                    }
                },
                notCompletedResult =>
                {
                    // Cancellation is expected and not logged as an error; every other exception
                    // is logged before the result is passed on unchanged.
                    if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                    {
                        Logger.Error("Retrying reading data failed", notCompletedResult.Exception);
                    }

                    onTagDataRead(notCompletedResult);
                });
        }

        private void OnRfidDeviceTagDataWritten(RetryRequestData writeDataRequest, AsyncResult<TagWriteState> tagWriteResult,
            AsyncCallback<TagWriteState> onTagDataWritten)
        {
            tagWriteResult.HandleWithNotCompleted(
                completedResult =>
                {
                    // Same decision as for reads, using the write check and the write retry path.
                    if (WasWriteSuccessfulOrMaxRetryReached(writeDataRequest, completedResult.Result))
                    {
                        onTagDataWritten(completedResult);
                    }
                    else
                    {
                        RetryTagWriteData(writeDataRequest, onTagDataWritten);
                    }
                },
                notCompletedResult =>
                {
                    if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                    {
                        Logger.Error("Retrying writing data failed", notCompletedResult.Exception);
                    }

                    onTagDataWritten(notCompletedResult);
                });
        }

        /// <summary>
        /// Raised only from OnRfidDeviceTagInfoReceived, with this wrapper as sender.
        /// </summary>
        public event EventHandler<TagInfoEventArgs> TagInfoReceived;

        private void OnRfidDeviceTagInfoReceived(object sender, TagInfoEventArgs args)
        {
            Logger.Debug(string.Format(CultureInfo.InvariantCulture, "OnRfidDeviceTagInfoReceived: UID [{0}], State [{1}]",
                CreateHeadIdFromUid(args.TagInfo.UID), args.TagInfo.TagConnState));

            // The null-conditional call skips raising the event when nothing is subscribed.
            TagInfoReceived?.Invoke(this, args);
        }

        private static bool WasReadSuccessfulOrMaxRetryReached(RetryRequestData readDataRequest, TagReadData tagReadData)
        {
            // A null result is only warned about here; below it counts as a failure, so it
            // triggers retries until the limit is reached.
            if (Logger.IsWarnEnabled && tagReadData == null)
            {
                Logger.Warn("WasReadSuccessfulOrMaxRetryReached() tagReadData is null.");
            }

            // Success means CommandState cast to ushort equals 0. For example, a nonzero state at
            // RetryCount 1 returns false and causes a retry, while a nonzero state at RetryCount 3
            // returns true and the failing result reaches the caller.
            var wasReadSuccessfulOrMaxRetryReached = (tagReadData != null && (ushort) tagReadData.CommandState == 0) || readDataRequest.RetryCount >= MaxRetryCount;
            return wasReadSuccessfulOrMaxRetryReached;
        }

        private static bool WasWriteSuccessfulOrMaxRetryReached(RetryRequestData writeDataRequest, TagWriteState tagWriteState)
        {
            if (Logger.IsWarnEnabled && tagWriteState == null)
            {
                Logger.Warn("WasWriteSuccessfulOrMaxRetryReached() tagWriteState is null.");
            }

            // Same rule as for reads: a zero command state or an exhausted retry count ends the
            // chain.
            var wasWriteSuccessfulOrMaxRetryReached = (tagWriteState != null && (ushort) tagWriteState.CommandState == 0) ||
                                                      writeDataRequest.RetryCount >= MaxRetryCount;
            return wasWriteSuccessfulOrMaxRetryReached;
        }

        private void RetryTagReadData(RetryRequestData readDataRequest,
            AsyncCallback<TagReadData> onTagDataRead)
        {

            // The increment happens before reissuing, so the check on this attempt's result sees
            // the updated count.
            readDataRequest.RetryCount++;
            Logger.Debug(
                string.Format(CultureInfo.InvariantCulture, "RetryTagReadData: UID [{0}], RetryCount [{1}]",
                    CreateHeadIdFromUid(readDataRequest.UId), readDataRequest.RetryCount));

            // The same handler is passed again, so this result loops back through the
            // success-or-limit check.
            _rfidDevice.TagReadData(readDataRequest.Driver, readDataRequest.UId,
                readDataRequest.Address, readDataRequest.Size,
                tagReadDataResult => OnRfidDeviceTagDataRead(readDataRequest, tagReadDataResult, onTagDataRead));
        }

        private void RetryTagWriteData(RetryRequestData writeDataRequest,
            AsyncCallback<TagWriteState> onTagDataWritten)
        {
            // Incremented before the reissue for the same reason as in RetryTagReadData.
            writeDataRequest.RetryCount++;
            Logger.Debug(
                string.Format(CultureInfo.InvariantCulture, "RetryTagWriteData: UID [{0}], RetryCount [{1}]",
                    CreateHeadIdFromUid(writeDataRequest.UId), writeDataRequest.RetryCount));

            _rfidDevice.TagWriteData(writeDataRequest.Driver, writeDataRequest.UId,
                writeDataRequest.Address, writeDataRequest.Data,
                tagWriteResult => OnRfidDeviceTagDataWritten(writeDataRequest, tagWriteResult, onTagDataWritten));
        }

        /// <summary>
        /// Used only to build log text: a 4-byte UID becomes its bytes zero-padded to three digits
        /// each, e.g. {1, 22, 3, 255} gives "001022003255". A null UID or any other length gives
        /// "---".
        /// </summary>
        private static string CreateHeadIdFromUid(byte[] tagUid)
        {
            if (tagUid != null && tagUid.Length == 4)
            {
                var headId = string.Format(CultureInfo.InvariantCulture, "{0:000}{1:000}{2:000}{3:000}", tagUid[0],
                    tagUid[1],
                    tagUid[2], tagUid[3]);
                return headId;
            }
            return "---";
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches from the inner device so it no longer calls into this wrapper; only the
                // public Dispose passes true.
                _rfidDevice.TagInfoReceived -= OnRfidDeviceTagInfoReceived;
            }
        }

        /// <summary>
        /// Mutable per-call state: one instance per outer TagReadData or TagWriteData call, updated
        /// in place by each retry.
        /// </summary>
        private class RetryRequestData
        {
            public byte Driver { get; set; }
            public byte[] UId { get; set; }
            public uint Address { get; set; }
            public byte Size { get; set; }
            public byte[] Data { get; set; }
            public int RetryCount { get; set; }
        }
    }
}
