/*
 * Wraps an RFID reader device to read, write and format the memory of the tag currently reported
 * as connected, splitting each requested data block into device calls of at most 128 bytes.
 * Connection messages from the device set the current tag info and a per-byte cache sized to the
 * tag, and are passed on to subscribers. A read, write or format call checks under a lock that a
 * tag is connected, that its UID matches and that each block fits, then queues the blocks and
 * starts a chain in which each device completion handler issues the next chunk or moves to the
 * next queued block. Bytes read stay in the cache so later reads of the same range skip the
 * device, and confirmed written bytes are cleared from it. All shared state sits behind one lock
 * object, and the queue and chunk cursor fields are shared by reads and writes, so only one chain
 * is tracked at a time.
 */
namespace PRIRONOR.DaVinci.Devices.RfidDataAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using log4net;

    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Tracks one connected tag and one transfer in progress; starting any read, write or format
    /// clears blocks still queued by an earlier one.
    /// </summary>
    public class RfidTagReader : IRfidTagReader, IDisposable
    {
        /// <summary>
        /// Largest chunk sent to the device per call; a 300-byte block goes out as chunks of 128,
        /// 128 and 44 bytes.
        /// </summary>
        private const byte MaxReadWriteBlockSize = 128;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RfidTagReader));
        /// <summary>
        /// Guards the tag state, the cache, the request queue and the chunk cursor fields; device
        /// calls are issued after the lock is released.
        /// </summary>
        private readonly object _lockObj = new object();

        private readonly IRfidReaderDevice _rfidReaderDevice;
        private readonly IWorker _businessWorker;
        private readonly RfidReaderType _readerType;
        /// <summary>
        /// Blocks of the current operation still waiting to be transferred, dequeued one at a time
        /// by BeginReadNextTagDataBlock or BeginWriteNextTagDataBlock.
        /// </summary>
        private readonly Queue<TagDataBlock> _openRequests;

        /// <summary>
        /// Info of the connected tag, or null after a disconnect; its Size bounds every block and
        /// sizes the cache.
        /// </summary>
        private TagInfo _currentTagInfo;
        /// <summary>
        /// Block whose chunks are in flight; when its last read chunk arrives, its bytes are copied
        /// into it from the cache.
        /// </summary>
        private TagDataBlock _currentRequestBlock;
        /// <summary>
        /// One entry per tag byte address; null means the byte is not known, because it has not
        /// been read since connect or was written since. Recreated all-null on each connect and
        /// dropped on disconnect.
        /// </summary>
        private byte?[] _dataCache;
        private bool _isTagConnected;
        /// <summary>
        /// Result list reported when the current read finishes, in the order of the caller's
        /// definitions, including blocks served from the cache.
        /// </summary>
        private IEnumerable<TagDataBlock> _tagDataBlocks;

        /// <summary>
        /// Chunk cursor: tag address of the chunk in flight, bytes of the current block not yet
        /// confirmed, and size of the chunk in flight. A 300-byte block at address 10 gives chunks
        /// at 10, 138 and 266, with remaining size 300, 172, 44, then 0.
        /// </summary>
        private uint _currentReadWriteAddress;
        private int _currentRemainingSize;
        private byte _currentBlockSize;

        #region EventHandler  

        private EventHandler<TagInfoEventArgs> _TagConnectionStateChanged;

        /// <summary>
        /// Raised after every tag info message from the device, connected or not, once the internal
        /// state has been updated.
        /// </summary>
        public event EventHandler<TagInfoEventArgs> TagConnectionStateChanged
        {
            add
            {
                _TagConnectionStateChanged += value;
            }

            remove
            {
                _TagConnectionStateChanged -= value;
            }
        }

        #endregion
   
        /// <summary>
        /// Subscribes to the device's tag info messages at once, so connection state is tracked
        /// from construction until Dispose. Callbacks at the start of an operation are posted to
        /// businessWorker.
        /// </summary>
        public RfidTagReader(IRfidReaderDevice rfidReaderDevice, RfidReaderType readerType, IWorker businessWorker)
        {
            this._rfidReaderDevice = ParameterHelper.ThrowIfNull(rfidReaderDevice, "rfidReaderDevice");
            this._readerType = readerType;
            this._businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");

            this._rfidReaderDevice.TagInfoReceived += this.OnRfidReaderDeviceTagInfoReceived;

            this._openRequests = new Queue<TagDataBlock>();
        }

        public RfidReaderType ReaderType
        {
            get { return this._readerType; }
        }

        public TagInfo CurrentTagInfo
        {
            get
            {
                lock (this._lockObj)
                {
                    return this._currentTagInfo;
                }
            }
        }

        public int NumberOfDrivers
        {
            get
            {
                return this._rfidReaderDevice.NumberOfDrivers;
            }
        }

        public IEnumerable<DriverInfo> GetDriverInfos()
        {
            return this._rfidReaderDevice.GetDriverInfos();
        }

        /// <summary>
        /// Delegated to the device without checks or locking; the driver list is passed through as
        /// given.
        /// </summary>
        public void StartScanning(IEnumerable<int> drivers)
        {
            this._rfidReaderDevice.ScanningStart(drivers);
        }

        public void StopScanning(IEnumerable<int> drivers)
        {
            this._rfidReaderDevice.ScanningStop(drivers);
        }

        /// <summary>
        /// Reads each requested block of the tag with the given UID and reports the filled blocks
        /// through onTagDataRead. Blocks fully present in the cache are filled at once; the rest
        /// are queued and read from the device chunk by chunk. If every block is cached, the queue
        /// stays empty and completion is posted to the business worker without any device call.
        /// </summary>
        public void ReadTagData(byte[] tagUid, IEnumerable<DataBlockDefinition> tagDataBlockDefinitions, AsyncCallback<IEnumerable<TagDataBlock>> onTagDataRead)
        {
            // A null callback is replaced by a no-op so every later notify call can be made
            // unconditionally.
            onTagDataRead = onTagDataRead ?? NullHandler;

            bool isTagConnected;
            bool isTagUidCurrent;
            bool doesDataBlockFitOnTag;
            string exceptionMessage;
            RfidReadWriteException exception;
            lock (this._lockObj)
            {
                isTagConnected = this._isTagConnected;
                if (this._isTagConnected)
                {
                    // Throws InvalidOperationException if the connected tag reports no UID.
                    isTagUidCurrent = this.IsTagUidCurrent(tagUid, "ReadTagData");
                    if (!isTagUidCurrent)
                    {
                        this.EnqueueCallbackCallForTagUidNotCurrent(tagUid, "ReadTagData", onTagDataRead); 
                        return;
                    }

                    // Materialized with ToList so the same block objects are both queued and
                    // returned as the result; each starts with a zeroed buffer of its defined
                    // size.
                    this._tagDataBlocks = tagDataBlockDefinitions.Select(
                                layout => new TagDataBlock
                                {
                                    Definition = layout, 
                                    Data = new byte[layout.Size], 
                                }).ToList();

                    // Drops blocks left from any earlier read, write or format that has not
                    // finished.
                    this._openRequests.Clear();
                    foreach (TagDataBlock dataBlock in this._tagDataBlocks)
                    {
                        // A block at address 100 with size 40 on a 128-byte tag ends at 140 and is
                        // rejected; this check runs before the cache lookup, which would otherwise
                        // index past the end of the cache.
                        doesDataBlockFitOnTag = this.DoesDataBlockFitOnTag(dataBlock);
                        if (!doesDataBlockFitOnTag)
                        {
                            exceptionMessage = StringHelper.Format("ReadTagData: Requested data block exceeds size of current tag (data block: address: {0}, size: {1} - tag size: {2}).", dataBlock.Definition.Address, dataBlock.Definition.Size, this._currentTagInfo.Size);
                            exception = new RfidReadWriteException(exceptionMessage);
                            // Reported directly on the calling thread, not through the business
                            // worker.
                            AsyncResult<IEnumerable<TagDataBlock>>.NotifyFaulted(onTagDataRead, exception);
                            return; 
                        }

                        if (!this.IsDataCached(dataBlock))
                        {
                            this._openRequests.Enqueue(dataBlock);
                        }
                        else
                        {
                            // Served from the cache: every byte in range has a value, so b.Value
                            // cannot throw here.
                            dataBlock.Data = this._dataCache.Skip(checked((int)dataBlock.Definition.Address)).Take(dataBlock.Definition.Size).Select(b => b.Value).ToList();
                        }
                    }
                }
            }

            // Checked after leaving the lock; the fault is reported synchronously on the calling
            // thread.
            if (!isTagConnected)
            {
                exception = new RfidReadWriteException(StringHelper.Format("Tag '{0}' not available. No tag is connected to read from.", ConvertTagUidToString(tagUid)));
                AsyncResult<IEnumerable<TagDataBlock>>.NotifyFaulted(onTagDataRead, exception);
                return;
            }

            // enqueueCallback true: the first completion or fault of the chain is posted to the
            // business worker rather than run on the caller's thread.
            this.BeginReadNextTagDataBlock(tagUid, onTagDataRead, true);
        }

        /// <summary>
        /// Compares byte by byte with the connected tag's UID; must run under the lock with a tag
        /// connected, since it reads _currentTagInfo.
        /// </summary>
        private bool IsTagUidCurrent(byte[] tagUid, string context)
        {
            if (this._currentTagInfo.UID == null)
            {
                throw new InvalidOperationException(StringHelper.Format("{0}: Could not verify requested tag UID ({1}). Tag UID is not available for current tag.", context, ConvertTagUidToString(tagUid)));
            }

            bool isTagCurrent = this._currentTagInfo.UID.SequenceEqual(tagUid);
            return isTagCurrent;
        }

        /// <summary>
        /// Builds the mismatch message now, while _currentTagInfo is still valid under the caller's
        /// lock, and posts the fault notification to the business worker.
        /// </summary>
        private void EnqueueCallbackCallForTagUidNotCurrent<TResult>(byte[] tagUid, string context, AsyncCallback<TResult> callback)
        {
            SpectraOperationFailedException operationFailedException = new SpectraOperationFailedException(StringHelper.Format("{0}: Requested tag UID ({1}) is not equal to UID of current tag ({2}).", context, ConvertTagUidToString(tagUid), ConvertTagUidToString(this._currentTagInfo.UID)));
            this._businessWorker.DoTask(() => AsyncResult<TResult>.NotifyFaulted(callback, operationFailedException));
        }

        /// <summary>
        /// Address plus size may equal the tag size: a block at address 96 with size 32 fits a
        /// 128-byte tag exactly.
        /// </summary>
        private bool DoesDataBlockFitOnTag(TagDataBlock dataBlock)
        {
            if (dataBlock.Definition.Address + dataBlock.Definition.Size > this._currentTagInfo.Size)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only if every byte of the block's range has a cached value; one missing byte sends
        /// the whole block to the device.
        /// </summary>
        private bool IsDataCached(TagDataBlock dataBlock)
        {
            for (uint position = dataBlock.Definition.Address; position < dataBlock.Definition.Address + dataBlock.Definition.Size; position++)
            {
                if (!this._dataCache[position].HasValue)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes each block's Data to the tag at its address in chunks of up to 128 bytes and
        /// reports CommandState.Ok once all are done. All blocks are queued, with no cache
        /// shortcut; the cache is cleared for each chunk as its write is confirmed.
        /// </summary>
        public void WriteTagData(byte[] tagUid, IEnumerable<TagDataBlock> tagDataBlocks, AsyncCallback<CommandState> onTagDataWritten)
        {
            onTagDataWritten = onTagDataWritten ?? NullHandler;   

            bool isTagConnected;
            bool isTagUidCurrent;
            bool doesDataBlockFitOnTag;
            string exceptionMessage; 
            RfidReadWriteException exception;
            lock (this._lockObj)
            {
                isTagConnected = this._isTagConnected;
                if (this._isTagConnected)
                {
                    isTagUidCurrent = this.IsTagUidCurrent(tagUid, "WriteTagData");
                    if (!isTagUidCurrent)
                    {
                        this.EnqueueCallbackCallForTagUidNotCurrent(tagUid, "WriteTagData", onTagDataWritten);
                        return;
                    }

                    this._openRequests.Clear();
                    foreach (TagDataBlock dataBlock in tagDataBlocks)
                    {
                        doesDataBlockFitOnTag = this.DoesDataBlockFitOnTag(dataBlock);
                        if (!doesDataBlockFitOnTag)
                        {
                            exceptionMessage = StringHelper.Format("WriteTagData: Requested data block exceeds size of current tag (data block: address: {0}, size: {1} - tag size: {2}).", dataBlock.Definition.Address, dataBlock.Definition.Size, this._currentTagInfo.Size);
                            exception = new RfidReadWriteException(exceptionMessage);
                            AsyncResult<CommandState>.NotifyFaulted(onTagDataWritten, exception);
                            return;
                        }

                        this._openRequests.Enqueue(dataBlock);
                    }
                }
            }

            if (!isTagConnected)
            {
                exception = new RfidReadWriteException(StringHelper.Format("Tag '{0}' not available. No tag is connected to write to.", ConvertTagUidToString(tagUid)));
                AsyncResult<CommandState>.NotifyFaulted(onTagDataWritten, exception);
                return;
            }

            // Same dispatch rule as the read path: the first callback of the chain goes through
            // the business worker.
            this.BeginWriteNextTagDataBlock(tagUid, onTagDataWritten, true);
        }

        /// <summary>
        /// Formats by writing zeros over the whole tag: one block from address 0 with the tag's
        /// full size and a fresh zero-filled buffer, sent through the normal write chain. A
        /// 300-byte tag is written as chunks of 128, 128 and 44 bytes.
        /// </summary>
        public void FormatTag(byte[] tagUid, AsyncCallback<CommandState> onTagFormatted)
        {
            onTagFormatted = onTagFormatted ?? NullHandler;

            bool isTagConnected;
            bool isTagUidCurrent;
            TagDataBlock dataBlock;
            RfidReadWriteException exception; 
            lock (this._lockObj)
            {
                isTagConnected = this._isTagConnected;
                if (this._isTagConnected)
                {
                    isTagUidCurrent = this.IsTagUidCurrent(tagUid, "FormatTag");
                    if (!isTagUidCurrent)
                    {
                        this.EnqueueCallbackCallForTagUidNotCurrent(tagUid, "FormatTag", onTagFormatted);
                        return;
                    }

                    // The checked cast throws OverflowException if the tag size exceeds
                    // int.MaxValue.
                    dataBlock = new TagDataBlock { Definition = new DataBlockDefinition { Address = 0, Size = checked((int)this.CurrentTagInfo.Size) }, Data = new byte[(long)this.CurrentTagInfo.Size], };

                    this._openRequests.Clear();
                    this._openRequests.Enqueue(dataBlock);
                }
            }

            if (!isTagConnected)
            {
                exception = new RfidReadWriteException(StringHelper.Format("Tag '{0}' not available. No tag to format is connected.", ConvertTagUidToString(tagUid)));
                AsyncResult<CommandState>.NotifyFaulted(onTagFormatted, exception);
                return;
            }

            this.BeginWriteNextTagDataBlock(tagUid, onTagFormatted, true);
        }

        /// <summary>
        /// No-op target used when a caller passes a null callback.
        /// </summary>
        private static void NullHandler<TResult>(AsyncResult<TResult> asyncResult)
        {
        }

        /// <summary>
        /// Detaches from the device's tag info event; the device itself is not disposed here.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Starts the next queued block: resets the cursor to the block's address and requests its
        /// first chunk, or, if the queue is empty, notifies completion with the full result list.
        /// ReadTagData calls it with enqueueCallback true, HandleSuccessfulTagRead after a block's
        /// last chunk with false, so then completion runs on the thread that delivered the device
        /// result.
        /// </summary>
        private void BeginReadNextTagDataBlock(byte[] tagUid, AsyncCallback<IEnumerable<TagDataBlock>> onTagDataRead, bool enqueueCallback)
        {
            bool hasNextEntry;
            uint? nextStartAddress = null;
            byte? nextBlockSize = null;
            TagInfo tagInfo = null;
            lock (this._lockObj)
            {
                hasNextEntry = this._openRequests.Count > 0;
                if (hasNextEntry)
                {
                    this._currentRequestBlock = this._openRequests.Dequeue();
                    this._currentRemainingSize = this._currentRequestBlock.Definition.Size;
                    nextStartAddress = this._currentRequestBlock.Definition.Address;
                    this._currentReadWriteAddress = nextStartAddress.Value;
                    // First chunk size is min(remaining, 128): remaining 40 gives 40, remaining
                    // 300 gives 128. The checked cast only sees values up to 128.
                    nextBlockSize = this._currentRemainingSize <= MaxReadWriteBlockSize ? checked((byte)this._currentRemainingSize) : MaxReadWriteBlockSize;
                    this._currentBlockSize = nextBlockSize.Value;

                    // Read through the property, which takes the same lock again; Monitor locks
                    // are reentrant, so this does not block.
                    tagInfo = this.CurrentTagInfo;
                }
            }

            if (hasNextEntry)
            {
                try
                {
                    // The result arrives asynchronously in OnRfidReaderRpcServiceTagDataRead; the
                    // lambda captures tagUid and onTagDataRead so the chain carries them to every
                    // later chunk.
                    this._rfidReaderDevice.TagReadData(tagInfo.Driver, tagUid, nextStartAddress.Value, nextBlockSize.Value, tagReadResult => this.OnRfidReaderRpcServiceTagDataRead(tagUid, tagReadResult, onTagDataRead));
                }
                catch (SpectraException spectraException)
                {
                    Logger.ErrorFormat("Could not read data from tag '{0}'", ConvertTagUidToString(tagUid), spectraException);
                    // Only SpectraException from issuing the call is caught and turned into a
                    // fault; other exceptions propagate to the caller.
                    this.EnqueueIfNecessaryAndCallCallback(() => AsyncResult<IEnumerable<TagDataBlock>>.NotifyFaulted(onTagDataRead, spectraException), enqueueCallback);
                }
            }
            else
            {
                this.EnqueueIfNecessaryAndCallCallback(
                        () =>
                        {
                            IEnumerable<TagDataBlock> result;
                            lock (this._lockObj)
                            {
                                // Read under the lock since a new ReadTagData replaces the list;
                                // it holds the blocks filled from the cache and from the device.
                                result = this._tagDataBlocks;
                            }

                            AsyncResult<IEnumerable<TagDataBlock>>.NotifyCompleted(onTagDataRead, result);
                        }, enqueueCallback);
            }
        }

        /// <summary>
        /// Write counterpart of BeginReadNextTagDataBlock: dequeues the next block, resets the
        /// cursor and sends its first chunk, or reports CommandState.Ok when nothing is left.
        /// </summary>
        private void BeginWriteNextTagDataBlock(byte[] tagUid, AsyncCallback<CommandState> onTagDataWritten, bool enqueueCallback)
        {
            bool hasNextEntry;
            uint? nextStartAddress = null;
            byte[] data = null;
            TagInfo tagInfo = null;
            lock (this._lockObj)
            {
                hasNextEntry = this._openRequests.Count > 0;
                if (hasNextEntry)
                {
                    this._currentRequestBlock = this._openRequests.Dequeue();
                     this._currentRemainingSize = this._currentRequestBlock.Definition.Size;
                    this._currentBlockSize = (this._currentRemainingSize <= MaxReadWriteBlockSize) ? checked((byte)this._currentRemainingSize) : MaxReadWriteBlockSize;

                    this._currentReadWriteAddress = this._currentRequestBlock.Definition.Address;
                    nextStartAddress = this._currentReadWriteAddress;
                    // Offset into the block's Data is cursor minus block address, which is 0 for
                    // the first chunk; HandleSuccessfulTagWrite uses the same formula for later
                    // chunks, giving 128, then 256.
                    data = this._currentRequestBlock.Data.Skip(checked((int)(this._currentReadWriteAddress - this._currentRequestBlock.Definition.Address))).Take(this._currentBlockSize).ToArray();

                    tagInfo = this.CurrentTagInfo;
                }
            }

            if (hasNextEntry)
            {
                try
                {
                    // Confirmation of each chunk comes back in
                    // OnRfidReaderRpcServiceTagDataWritten.
                    this._rfidReaderDevice.TagWriteData(tagInfo.Driver, tagUid, nextStartAddress.Value, data, tagWriteResult => this.OnRfidReaderRpcServiceTagDataWritten(tagUid, tagWriteResult, onTagDataWritten));
                }
                catch (SpectraException spectraException)
                {
                    Logger.Error(StringHelper.Format("Could not write data to tag '{0}'", ConvertTagUidToString(tagUid)), spectraException);
                    this.EnqueueIfNecessaryAndCallCallback(() => AsyncResult<CommandState>.NotifyFaulted(onTagDataWritten, spectraException), enqueueCallback);
                }
            }
            else
            {
                this.EnqueueIfNecessaryAndCallCallback(
                        () => AsyncResult<CommandState>.NotifyCompleted(onTagDataWritten, CommandState.Ok), enqueueCallback);
            }
        }

        /// <summary>
        /// Posts the callback to the business worker when enqueue is true; otherwise runs it inline
        /// on the current thread.
        /// </summary>
        private void EnqueueIfNecessaryAndCallCallback(Action callCallback, bool enqueue)
        {
            if (enqueue)
            {
                this._businessWorker.DoTask(callCallback);

                return;
            }

            callCallback();
        }

        /// <summary>
        /// Handles each tag info message from the device. A Connected state makes the tag current
        /// and gives it a new all-null cache of its size, so bytes cached for an earlier connection
        /// are not served; any other state clears tag, cache and connected flag, which makes later
        /// steps of a running chain end as not connected.
        /// </summary>
        private void OnRfidReaderDeviceTagInfoReceived(object sender, TagInfoEventArgs args)
        {
            EventHandler<TagInfoEventArgs> tagConnectionStateChangedEventHandler;
            lock (this._lockObj)
            {
                if (args.TagInfo.TagConnState == TagConnState.Connected)
                {
                    this._currentTagInfo = args.TagInfo;

                    this._dataCache = new byte?[(long)this.CurrentTagInfo.Size];
                    this._isTagConnected = true;
                }
                else
                {
                    this._isTagConnected = false;
                    this._dataCache = null;
                    this._currentTagInfo = null;
                }
            }

            // Invoked outside the lock so subscribers do not run while it is held; the local copy
            // keeps a concurrent unsubscribe from nulling the delegate between check and call.
            tagConnectionStateChangedEventHandler = this._TagConnectionStateChanged;
            if (tagConnectionStateChangedEventHandler != null)
            {
                tagConnectionStateChangedEventHandler(this, new TagInfoEventArgs(args.TagInfo));
            }
        }

        /// <summary>
        /// Routes a chunk's device result: completed results go on to HandleSuccessfulTagRead,
        /// other outcomes are passed on to the caller's callback with an empty block list as the
        /// converted result.
        /// </summary>
        private void OnRfidReaderRpcServiceTagDataRead(byte[] tagUid, AsyncResult<TagReadData> tagReadResult, AsyncCallback<IEnumerable<TagDataBlock>> onTagDataRead)
        {
            tagReadResult.HandleWithNotCompleted(completedResult => this.HandleSuccessfulTagRead(tagUid, completedResult.Result, onTagDataRead), failedResult => failedResult.NotifyInherit(onTagDataRead, data => new List<TagDataBlock>()));
        }

        /// <summary>
        /// Processes one read chunk: stores its bytes in the cache, advances the cursor, and either
        /// requests the next chunk of the same block or, when the block is done, copies the block
        /// from the cache and moves on to the next queued block. Device command errors, a changed
        /// UID and disconnects end the chain with a fault.
        /// </summary>
        private void HandleSuccessfulTagRead(byte[] tagUid, TagReadData tagReadData, AsyncCallback<IEnumerable<TagDataBlock>> onTagDataRead)
        {
            if (tagReadData.CommandState != CommandState.Ok)
            {
                Logger.ErrorFormat("Could not read data from tag '{0}'. Command state is {1}", ConvertTagUidToString(tagUid), tagReadData.CommandState);
                RfidReadWriteException exception = new RfidReadWriteException(StringHelper.Format("Could not read data from tag '{0}'.", ConvertTagUidToString(tagUid)), tagReadData.CommandState);
                AsyncResult<IEnumerable<TagDataBlock>>.NotifyFaulted(onTagDataRead, exception);
                return;
            }

            bool isTagConnected;
            bool isTagUidCurrent;
            uint? nextStartAddress = null;
            bool? hasNextEntry = null;
            byte? nextBlockSize = null;
            TagInfo tagInfo = null;
            lock (this._lockObj)
            {
                isTagConnected = this._isTagConnected;
                if (this._isTagConnected)
                {
                    isTagUidCurrent = this.IsTagUidCurrent(tagUid, "HandleSuccessfulTagRead");
                    if (!isTagUidCurrent)
                    {
                        Logger.WarnFormat("HandleSuccessfulTagRead: Tag '{0}' is not current.", ConvertTagUidToString(tagUid));
                        this.EnqueueCallbackCallForTagUidNotCurrent(tagUid, "HandleSuccessfulTagRead", onTagDataRead);
                        return;
                    }

                    // The device must return exactly the requested chunk length; otherwise this
                    // exception is thrown rather than passed to the callback.
                    if (tagReadData.TagData.Length != this._currentBlockSize)
                    {
                        throw new InvalidOperationException(StringHelper.Format("Size of received tag data ({0}) is not equal to expected size ({1}) for tag '{2}'.", tagReadData.TagData.Length, this._currentBlockSize, ConvertTagUidToString(tagUid)));
                    }

                    // Chunk byte i lands at cache address cursor + i; cursor 138 with 128 bytes
                    // fills addresses 138 through 265.
                    for (uint readPos = this._currentReadWriteAddress;
                        readPos < this._currentReadWriteAddress + this._currentBlockSize;
                        readPos++)
                    {
                        this._dataCache[readPos] = tagReadData.TagData[readPos - this._currentReadWriteAddress];
                    }

                    // Cursor 10, chunk 128 and remaining 300 become cursor 138 and remaining 172;
                    // the next chunk is 128, then cursor 266 leaves 44 for the last chunk.
                    this._currentReadWriteAddress += this._currentBlockSize;
                    nextStartAddress = this._currentReadWriteAddress;
                    this._currentRemainingSize -= this._currentBlockSize;

                    hasNextEntry = this._currentRemainingSize > 0;
                    if (hasNextEntry.Value)
                    {
                        this._currentBlockSize = this._currentRemainingSize <= MaxReadWriteBlockSize ? checked((byte)this._currentRemainingSize) : MaxReadWriteBlockSize;
                        nextBlockSize = this._currentBlockSize;

                        tagInfo = this.CurrentTagInfo;
                    }
                    else
                    {
                        // The block is complete, so every byte of its range has a cached value and
                        // b.Value cannot throw; the new list replaces the zeroed buffer in the
                        // same object that the result list holds.
                        this._currentRequestBlock.Data = this._dataCache.Skip(checked((int)this._currentRequestBlock.Definition.Address)).Take(this._currentRequestBlock.Definition.Size).Select(b => b.Value).ToList();
                    }
                }
            }

            if (!isTagConnected)
            {
                Logger.InfoFormat("HandleSuccessfulTagRead: Tag '{0}' is not connected anymore.", ConvertTagUidToString(tagUid));
                RfidReadWriteException exception = new RfidReadWriteException(StringHelper.Format("Tag '{0}' is not connected anymore.", ConvertTagUidToString(tagUid)));
                AsyncResult<IEnumerable<TagDataBlock>>.NotifyFaulted(onTagDataRead, exception);
                return;
            }

            // Reached only when the tag was connected and current, the one case in which
            // hasNextEntry is set.
            if (hasNextEntry.Value)
            {
                try
                {
                    this._rfidReaderDevice.TagReadData(tagInfo.Driver, tagUid, nextStartAddress.Value, nextBlockSize.Value, nextTagReadResult => this.OnRfidReaderRpcServiceTagDataRead(tagUid, nextTagReadResult, onTagDataRead));
                }
                catch (SpectraException spectraException)
                {
                    Logger.Error(StringHelper.Format("Could not read data from tag '{0}'", ConvertTagUidToString(tagUid)), spectraException);
                    // Faulted inline on this thread, not through the business worker.
                    AsyncResult<IEnumerable<TagDataBlock>>.NotifyFaulted(onTagDataRead, spectraException);
                }
            }
            else
            {
                // enqueueCallback false: the chain already runs on the device result's thread, so
                // final completion or a next-block failure is delivered directly.
                this.BeginReadNextTagDataBlock(tagUid, onTagDataRead, enqueueCallback: false);
            }
        }

        /// <summary>
        /// Routes a chunk's write result: completed results go to HandleSuccessfulTagWrite; other
        /// outcomes are passed on with CommandState.CommunicationError as the converted result.
        /// </summary>
        private void OnRfidReaderRpcServiceTagDataWritten(byte[] tagUid, AsyncResult<TagWriteState> tagWriteResult, AsyncCallback<CommandState> onTagDataWritten)
        {
            tagWriteResult.HandleWithNotCompleted(completedResult => this.HandleSuccessfulTagWrite(tagUid, completedResult.Result, onTagDataWritten), failedResult => failedResult.NotifyInherit(onTagDataWritten, tagWriteState => CommandState.CommunicationError));
        }

        /// <summary>
        /// Processes one confirmed write chunk: invalidates those bytes in the cache, advances the
        /// cursor, and sends the next slice of the same block or moves to the next queued block.
        /// </summary>
        private void HandleSuccessfulTagWrite(byte[] tagUid, TagWriteState tagWriteState, AsyncCallback<CommandState> onTagDataWritten)
        {
            if (tagWriteState.CommandState != CommandState.Ok)
            {
                Logger.ErrorFormat("Could not write data to tag ({0}). Command state is {1}", ConvertTagUidToString(tagUid), tagWriteState.CommandState);
                RfidReadWriteException exception = new RfidReadWriteException(StringHelper.Format("Could not write data to tag '{0}'.", ConvertTagUidToString(tagUid)), tagWriteState.CommandState);
                AsyncResult<CommandState>.NotifyFaulted(onTagDataWritten, exception);
                return;
            }

            bool isTagConnected;
            bool isTagUidCurrent;
            uint? nextStartAddress = null;
            bool? hasNextEntry = null;
            byte[] data = null;
            TagInfo tagInfo = null;
            lock (this._lockObj)
            {
                isTagConnected = this._isTagConnected;
                if (isTagConnected)
                {
                    isTagUidCurrent = this.IsTagUidCurrent(tagUid, "HandleSuccessfulTagWrite"); 
                    if (!isTagUidCurrent)
                    {
                        Logger.WarnFormat("HandleSuccessfulTagWrite: Tag '{0}' is not current.", ConvertTagUidToString(tagUid)); 
                        this.EnqueueCallbackCallForTagUidNotCurrent(tagUid, "HandleSuccessfulTagWrite", onTagDataWritten);
                        return;
                    }

                    // Written bytes are set to null rather than to the sent values, so the next
                    // read of this range fetches it from the tag again.
                    for (uint writePos = this._currentReadWriteAddress; writePos < this._currentReadWriteAddress + this._currentBlockSize; writePos++)
                    {
                        this._dataCache[writePos] = null;
                    }

                    this._currentReadWriteAddress += this._currentBlockSize;
                    nextStartAddress = this._currentReadWriteAddress;
                    this._currentRemainingSize -= this._currentBlockSize;

                    hasNextEntry = this._currentRemainingSize > 0;
                    if (hasNextEntry.Value)
                    {
                        this._currentBlockSize = (this._currentRemainingSize <= MaxReadWriteBlockSize) ? checked((byte)this._currentRemainingSize) : MaxReadWriteBlockSize;
                        // Slice of the block's Data for the next chunk; for a block at address 10
                        // and cursor 138, the offset is 128.
                        data = this._currentRequestBlock.Data.Skip(checked((int)(this._currentReadWriteAddress - this._currentRequestBlock.Definition.Address))).Take(this._currentBlockSize).ToArray();

                        tagInfo = this.CurrentTagInfo;
                    }
                }
            }

            if (!isTagConnected)
            {
                Logger.InfoFormat("HandleSuccessfulTagWrite: Tag '{0}' is not connected anymore.", ConvertTagUidToString(tagUid));
                RfidReadWriteException exception = new RfidReadWriteException(StringHelper.Format("Tag '{0}' is not connected anymore.", ConvertTagUidToString(tagUid)));
                AsyncResult<CommandState>.NotifyFaulted(onTagDataWritten, exception);
                return;
            }

            if (hasNextEntry.Value)
            {
                try
                {
                    this._rfidReaderDevice.TagWriteData(tagInfo.Driver, tagUid, nextStartAddress.Value, data, nextTagWriteResult => this.OnRfidReaderRpcServiceTagDataWritten(tagUid, nextTagWriteResult, onTagDataWritten));
                }
                catch (SpectraException spectraException)
                {
                    Logger.Error(StringHelper.Format("Could not write data to tag '{0}'.", ConvertTagUidToString(tagUid)), spectraException);
                    AsyncResult<CommandState>.NotifyFaulted(onTagDataWritten, spectraException);
                }
            }
            else
            {
                // An empty queue here ends the chain with CommandState.Ok, delivered inline.
                this.BeginWriteNextTagDataBlock(tagUid, onTagDataWritten, enqueueCallback: false);
            }
        }

        /// <summary>
        /// Formats a UID as decimal byte values joined by comma and space; {4, 200, 17} becomes "4,
        /// 200, 17", independent of the current culture.
        /// </summary>
        private static string ConvertTagUidToString(byte[] tagUid)
        {
            string tagUidString = string.Join(", ", tagUid.Select(value => value.ToString(CultureInfo.InvariantCulture)).ToArray());
            return tagUidString;
        }

        /// <summary>
        /// Only the event subscription is released; the class holds nothing else to free.
        /// </summary>
        private void Dispose(bool dispose)
        {
            if (dispose)
            {
                this._rfidReaderDevice.TagInfoReceived -= this.OnRfidReaderDeviceTagInfoReceived;
            }
        }
    }
}
