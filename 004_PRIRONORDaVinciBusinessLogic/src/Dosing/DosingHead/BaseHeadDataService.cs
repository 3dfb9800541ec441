/*
 * Tracks the dosing heads whose RFID tags sit on the Dosing or External reader, and lets
 * subclasses reserve, read and write those tags. After Activate, tag connection changes and
 * tag-data updates arrive from the reader layer. A newly connected tag is reserved, its head-type
 * block is read and the reservation is released. If the subclass accepts the designation, and for
 * the Dosing reader the module is compatible, the head is stored under a new Guid and subscribers
 * are notified through the business worker. A disconnect removes the entry, notifies subscribers
 * and withdraws any stored incompatibility message, with the dictionary and message guarded by one
 * lock object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using log4net;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Subclasses supply the head type, its tag block and the acceptance test, and build their
    /// typed reads and writes on ReadData and WriteData.
    /// </summary>
    public abstract class BaseHeadDataService : IDosingHeadDataService, IDosingHeadDataEventSource, IActivatableService, IDisposable
    {
        /// <summary>
        /// Guards _dosingHeads and _systemMessage and serializes Activate, Deactivate and
        /// subscription changes; reader-service calls that may take long are made outside it.
        /// </summary>
        private readonly object _lockObj = new object();
        private readonly IRfidReaderService _rfidReaderService;
        private readonly IRfidTagEventSource _tagEventSource;
        private readonly ISystemMessageService _systemMessageService;
        private readonly IDosingModuleService _dosingModuleService;
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Multicast backing field. The notify methods read it without a lock and keep that
        /// snapshot, so a later unsubscribe does not affect a notification already captured.
        /// </summary>
        private DosingHeadConnectionStateChangedNotificationHandler _dosingHeadConnectionStateChangedNotificationHandlers;
        /// <summary>
        /// Keys come only from Guid.NewGuid in AddDosingHeadAndNotify. A FirstOrDefault that finds
        /// nothing returns a default pair whose Key is Guid.Empty, and the lookups in this class
        /// treat that as "not found".
        /// </summary>
        private readonly IDictionary<Guid, DosingHead> _dosingHeads;
        /// <summary>
        /// Holds at most one incompatibility message, set when a Dosing-reader head fails the
        /// module check; it is cleared on a disconnect or in Dispose.
        /// </summary>
        private IncompatibleDosingHeadSystemMessage _systemMessage;
        /// <summary>
        /// Volatile so the unlocked checks at the start of public methods see the value last
        /// written under _lockObj by Activate or Deactivate.
        /// </summary>
        private volatile bool _activated;

        /// <summary>
        /// Private event used only by the public subscribe and unsubscribe methods; its accessors
        /// lock on the instance itself rather than _lockObj.
        /// </summary>
        private event DosingHeadConnectionStateChangedNotificationHandler DosingHeadConnectionStateChangedNotificationHandlers
        {
            add
            {
                lock (this)
                    this._dosingHeadConnectionStateChangedNotificationHandlers = (DosingHeadConnectionStateChangedNotificationHandler)Delegate.Combine((Delegate)this._dosingHeadConnectionStateChangedNotificationHandlers, (Delegate)value);
            }
            remove
            {
                lock (this)
                    this._dosingHeadConnectionStateChangedNotificationHandlers = (DosingHeadConnectionStateChangedNotificationHandler)Delegate.Remove((Delegate)this._dosingHeadConnectionStateChangedNotificationHandlers, (Delegate)value);
            }
        }

        /// <summary>
        /// Backing delegate for TagDataUpdated, read as a snapshot in
        /// OnRfidReaderServiceTagDataUpdated.
        /// </summary>
        private EventHandler<TagDataUpdatedEventArgs> _tagDataUpdated;

        /// <summary>
        /// Raised only for tags that belong to a registered head, and carries the head id, type and
        /// location instead of the raw UID.
        /// </summary>
        public event EventHandler<TagDataUpdatedEventArgs> TagDataUpdated
        {
            add
            {
                lock (this)
                    this._tagDataUpdated = (EventHandler<TagDataUpdatedEventArgs>)Delegate.Combine((Delegate)this._tagDataUpdated, (Delegate)value);
            }
            remove
            {
                lock (this)
                    this._tagDataUpdated = (EventHandler<TagDataUpdatedEventArgs>)Delegate.Remove((Delegate)this._tagDataUpdated, (Delegate)value);
            }
        }

        /// <summary>
        /// Backing delegate read as a snapshot by FireTagDataReadWriteStateChanged.
        /// </summary>
        private EventHandler<DosingHeadDataReadWriteStateChangedEventArgs> _dosingHeadDataReadWriteStateChanged;

        /// <summary>
        /// Raised with Reading or Writing before an RFID operation starts and with Idle after its
        /// callback has run, on the thread that performs each step.
        /// </summary>
        public event EventHandler<DosingHeadDataReadWriteStateChangedEventArgs> DosingHeadDataReadWriteStateChanged
        {
            add
            {
                lock (this)
                    this._dosingHeadDataReadWriteStateChanged = (EventHandler<DosingHeadDataReadWriteStateChangedEventArgs>)Delegate.Combine((Delegate)this._dosingHeadDataReadWriteStateChanged, (Delegate)value);
            }
            remove
            {
                lock (this)
                    this._dosingHeadDataReadWriteStateChanged = (EventHandler<DosingHeadDataReadWriteStateChangedEventArgs>)Delegate.Remove((Delegate)this._dosingHeadDataReadWriteStateChanged, (Delegate)value);
            }
        }

        /// <summary>
        /// Checked only for heads on the Dosing reader. Any value other than Compatible blocks
        /// registration and posts a system message built from it.
        /// </summary>
        protected abstract DosingHeadModuleCompatibility DosingHeadTypeCompatibleWithModule { get; }

        /// <summary>
        /// The single block read from each newly connected tag; its Size is the number of leading
        /// bytes decoded as the ASCII designation.
        /// </summary>
        protected abstract DataBlockDefinition HeadTypeBlock { get; }

        /// <summary>
        /// Recorded for every head this service registers and sent in its connected notifications.
        /// </summary>
        protected abstract DosingHeadType HeadType { get; }

        /// <summary>
        /// Receives the decoded designation. False leaves the head unregistered, with only a debug
        /// log entry.
        /// </summary>
        protected abstract bool IsSupportedDosingHead(string headTypeDesignation);

        /// <summary>
        /// Every dependency is checked with ParameterHelper.ThrowIfNull. The logger is named after
        /// the runtime type, so log lines show the concrete subclass.
        /// </summary>
        protected BaseHeadDataService(IRfidReaderService rfidReaderService, IRfidTagEventSource tagEventSource, ISystemMessageService systemMessageService, IDosingModuleService dosingModuleService, IWorker businessWorker)
        {
            this.Log = LogManager.GetLogger(this.GetType());
            this._rfidReaderService = ParameterHelper.ThrowIfNull<IRfidReaderService>(rfidReaderService, "rfidReaderService");
            this._tagEventSource = ParameterHelper.ThrowIfNull<IRfidTagEventSource>(tagEventSource, "tagEventSource");
            this._systemMessageService = ParameterHelper.ThrowIfNull<ISystemMessageService>(systemMessageService, "systemMessageService");
            this._dosingModuleService = ParameterHelper.ThrowIfNull<IDosingModuleService>(dosingModuleService, "dosingModuleService");
            this._businessWorker = ParameterHelper.ThrowIfNull<IWorker>(businessWorker, "businessWorker");
            this._dosingHeads = (IDictionary<Guid, DosingHead>)new Dictionary<Guid, DosingHead>();
        }

        /// <summary>
        /// Copies the head dictionary and adds the handler in the same locked section, so a head is
        /// either in the copy or registered later through AddDosingHeadAndNotify, which notifies
        /// while holding the lock. The replay is queued on the business worker and never runs on
        /// the caller's thread.
        /// </summary>
        public void SubscribeForDosingHeadConnectionStateChangedNotifications(DosingHeadConnectionStateChangedNotificationHandler dosingHeadConnectionStateChangedNotificationHandler)
        {
            lock (this._lockObj)
            {
                IDictionary<Guid, DosingHead> dictionary = (IDictionary<Guid, DosingHead>)new Dictionary<Guid, DosingHead>(this._dosingHeads);
                this.DosingHeadConnectionStateChangedNotificationHandlers += dosingHeadConnectionStateChangedNotificationHandler;
                // The replay task is queued only when at least one head is registered.
                if (dictionary.Any<KeyValuePair<Guid, DosingHead>>())
                    this._businessWorker.DoTask((Action)(() => this.NotifyAlreadyAttachedDosingHeads(dosingHeadConnectionStateChangedNotificationHandler, dictionary)));
            }
        }

        /// <summary>
        /// Sends AlreadyConnected notifications to the one new handler only, not to every
        /// subscriber. Entries exist only for Dosing and External readers, so the location
        /// conversion cannot throw here.
        /// </summary>
        private void NotifyAlreadyAttachedDosingHeads(DosingHeadConnectionStateChangedNotificationHandler dosingHeadConnectionStateChangedNotificationHandler, IDictionary<Guid, DosingHead> dosingHeads)
        {
            foreach (KeyValuePair<Guid, DosingHead> keyValuePair in (IEnumerable<KeyValuePair<Guid, DosingHead>>)dosingHeads)
            {
                DosingHead dosingHead = keyValuePair.Value;
                DosingHeadLocation dosingHeadLocation = BaseHeadDataService.ToDosingHeadLocation(dosingHead.ReaderType);
                if (this.Log.IsDebugEnabled)
                    this.Log.DebugFormat("Notifying already attached dosing head (ID: {0}, location: {1}).", BaseHeadDataService.ConvertTagUidToString(dosingHead.TagUid), dosingHeadLocation);
                DosingHeadConnectionStateChangedNotification notification = DosingHeadConnectionStateChangedNotification.CreateAlreadyConnected(keyValuePair.Key, dosingHead.DosingHeadType, dosingHeadLocation);
                dosingHeadConnectionStateChangedNotificationHandler(notification);
            }
        }

        /// <summary>
        /// Tasks already queued on the business worker with an earlier handler snapshot still run
        /// after this returns.
        /// </summary>
        public void UnsubscribeFromDosingHeadConnectionStateChangedNotifications(DosingHeadConnectionStateChangedNotificationHandler dosingHeadConnectionStateChangedNotificationHandler)
        {
            lock (this._lockObj)
                this.DosingHeadConnectionStateChangedNotificationHandlers -= dosingHeadConnectionStateChangedNotificationHandler;
        }

        protected bool IsActivated
        {
            get
            {
                return this._activated;
            }
        }

        public int CurrentGeneralVersion
        {
            get
            {
                return 6;
            }
        }

        public int CurrentDosingDataVersion
        {
            get
            {
                return 3;
            }
        }

        public int CurrentUserDataVersion
        {
            get
            {
                return 3;
            }
        }

        protected ILog Log { get; private set; }

        protected IRfidReaderService ReaderService
        {
            get
            {
                return this._rfidReaderService;
            }
        }

        protected IDosingModuleService DosingModuleService
        {
            get
            {
                return this._dosingModuleService;
            }
        }

        /// <summary>
        /// Only a Completed result gets its Uid filled, using the reservation's tag UID from the
        /// reader service. Faulted or canceled results reach onProductionDataRead unchanged.
        /// </summary>
        protected void ReadProductionData(Guid headReservationId, ITagDataConverter<DosingHeadProductionData> converter, IEnumerable<DataBlockDefinition> blockDefinitions, AsyncCallback<DosingHeadProductionData> onProductionDataRead)
        {
            this.ReadData<DosingHeadProductionData>("ReadProductionData", headReservationId, converter, blockDefinitions, (AsyncCallback<DosingHeadProductionData>)(readProductionDataResult =>
            {
                if (((AsyncResult)readProductionDataResult).Status == AsyncResultStatus.Completed)
                {
                    byte[] tagUid = this.ReaderService.GetTagUid(headReservationId);
                    readProductionDataResult.Result.Uid = tagUid;
                }
            onProductionDataRead(readProductionDataResult);
            }));
        }

        /// <summary>
        /// Before activation the callback is faulted at once and no state event is raised.
        /// Otherwise the reservation's reader type gives the location, which throws
        /// ArgumentOutOfRangeException for a reader other than Dosing or External before any event
        /// fires.
        /// </summary>
        protected void ReadData<TData>(string methodName, Guid headReservationId, ITagDataConverter<TData> converter, IEnumerable<DataBlockDefinition> blockDefinitions, AsyncCallback<TData> onDataRead) where TData : class
        {
            if (!this._activated)
            {
                AsyncResult<TData>.NotifyFaulted(onDataRead, BaseHeadDataService.CreateOperationFailedServiceNotActivatedException());
            }
            else
            {
                RfidReaderType deviceRfidReaderType = this.ReaderService.GetReaderType(headReservationId);
                DosingHeadLocation dosingHeadLocation = BaseHeadDataService.ToDosingHeadLocation(deviceRfidReaderType);
                this.FireTagDataReadWriteStateChanged(DosingHeadDataReadWriteState.Reading, dosingHeadLocation);
                this.ReaderService.ReadTagData(headReservationId, blockDefinitions, (AsyncCallback<IEnumerable<TagDataBlock>>)(readTagDataResult =>
                {
                // The caller's callback runs first, then Idle is raised, so handlers of onDataRead
                // still see the Reading state.
                this.NotifyAsyncCallbackWithConvertedResult<TData>(onDataRead, methodName, readTagDataResult, (DaVinciFunc<IEnumerable<TagDataBlock>, TData>)(tagDataBlocks => converter.Convert(tagDataBlocks)));
                this.FireTagDataReadWriteStateChanged(DosingHeadDataReadWriteState.Idle, dosingHeadLocation);
                }));
            }
        }

        /// <summary>
        /// ArithmeticException, ArgumentOutOfRangeException and IndexOutOfRangeException escaping
        /// NotifyInherit, for example from a converter indexing past a short block, are logged and
        /// passed to onDataRead as a faulted result wrapping the original. Any other exception type
        /// leaves this method toward the reader service's callback.
        /// </summary>
        private void NotifyAsyncCallbackWithConvertedResult<TResponse>(AsyncCallback<TResponse> onDataRead, string methodName, AsyncResult<IEnumerable<TagDataBlock>> readTagDataResult, DaVinciFunc<IEnumerable<TagDataBlock>, TResponse> convert) where TResponse : class
        {
            // Only methodName and convert are checked; onDataRead is not.
            ParameterHelper.ThrowIfNull<string>(methodName, "methodName");
            ParameterHelper.ThrowIfNull<DaVinciFunc<IEnumerable<TagDataBlock>, TResponse>>(convert, "convert");
            try
            {
                readTagDataResult.NotifyInherit<TResponse>(onDataRead, (Func<IEnumerable<TagDataBlock>, TResponse>)(tagDataBlocks => convert(tagDataBlocks)));
            }
            catch (ArithmeticException ex)
            {
                string message = StringHelper.Format("'{0}' failed.)", methodName);
                this.Log.Error(message, ex);
                SpectraOperationFailedException asyncResultException = new SpectraOperationFailedException(message, ex);
                AsyncResult<TResponse>.NotifyFaulted(onDataRead, asyncResultException);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                string message = StringHelper.Format("'{0}' failed.)", methodName);
                this.Log.Error(message, ex);
                SpectraOperationFailedException asyncResultException = new SpectraOperationFailedException(message, ex);
                AsyncResult<TResponse>.NotifyFaulted(onDataRead, asyncResultException);
            }
            catch (IndexOutOfRangeException ex)
            {
                string message = StringHelper.Format("'{0}' failed.)", methodName);
                this.Log.Error(message, ex);
                SpectraOperationFailedException asyncResultException = new SpectraOperationFailedException(message, ex);
                AsyncResult<TResponse>.NotifyFaulted(onDataRead, asyncResultException);
            }
        }

        /// <summary>
        /// ConvertBack runs before the reader lookup and the Writing event, so a conversion
        /// exception reaches the caller synchronously and no state event is raised.
        /// </summary>
        protected void WriteData<TData>(Guid headReservationId, TData dataToWrite, AsyncCallback onDataWritten, ITagDataConverter<TData> converter) where TData : class
        {
            if (!this._activated)
            {
                AsyncResult.NotifyFaulted(onDataWritten, BaseHeadDataService.CreateOperationFailedServiceNotActivatedException());
            }
            else
            {
                IEnumerable<TagDataBlock> pDataBlocks = converter.ConvertBack(dataToWrite);
                RfidReaderType deviceRfidReaderType = this.ReaderService.GetReaderType(headReservationId);
                DosingHeadLocation dosingHeadLocation = BaseHeadDataService.ToDosingHeadLocation(deviceRfidReaderType);
                this.FireTagDataReadWriteStateChanged(DosingHeadDataReadWriteState.Writing, dosingHeadLocation);
                this.ReaderService.WriteTagData(headReservationId, pDataBlocks, (AsyncCallback<CommandState>)(writeTagDataResult =>
                {
                // As with reads, the caller's callback runs before Idle is raised.
                BaseHeadDataService.NotifyAsyncCallbackForWrite(onDataWritten, writeTagDataResult);
                this.FireTagDataReadWriteStateChanged(DosingHeadDataReadWriteState.Idle, dosingHeadLocation);
                }));
            }
        }

        /// <summary>
        /// Used for calls made before Activate or after Deactivate, whether it is thrown or passed
        /// into a callback.
        /// </summary>
        protected static SpectraOperationFailedException CreateOperationFailedServiceNotActivatedException()
        {
            return new SpectraOperationFailedException("Service not activated");
        }

        /// <summary>
        /// A completed write counts as success only when its CommandState is Ok. Any other state
        /// becomes an RfidReadWriteException that carries that state. Results that did not complete
        /// go through the second delegate and are passed on to onDataWritten through NotifyInherit.
        /// </summary>
        private static void NotifyAsyncCallbackForWrite(AsyncCallback onDataWritten, AsyncResult<CommandState> writeTagDataResult)
        {
            writeTagDataResult.HandleWithNotCompleted((AsyncCallback<CommandState>)(completed =>
            {
                if (completed.Result == CommandState.Ok)
                {
                    AsyncResult.NotifyCompleted(onDataWritten);
                }
                else
                {
                    AsyncResult.NotifyFaulted(onDataWritten, new RfidReadWriteException("Writing the head failed with error", completed.Result));
                }
            }), (AsyncCallback<CommandState>)(notCompleted => ((AsyncResult)notCompleted).NotifyInherit(onDataWritten)));
        }

        private void FireTagDataReadWriteStateChanged(DosingHeadDataReadWriteState state, DosingHeadLocation dosingHeadLocation)
        {
            // Copying the field first means a concurrent unsubscribe cannot null it between the
            // check and the call.
            EventHandler<DosingHeadDataReadWriteStateChangedEventArgs> eventHandler = this._dosingHeadDataReadWriteStateChanged;
            if (eventHandler == null)
                return;
            eventHandler(this, new DosingHeadDataReadWriteStateChangedEventArgs(state, dosingHeadLocation));
        }

        /// <summary>
        /// True when a tag is present on the location's reader but no registered head uses that
        /// reader. That covers unsupported designations, heads rejected by the module check, failed
        /// reservations or reads, and heads whose connect flow has not yet finished. Example: an
        /// unsupported tag on the Dosing reader gives a non-null attached tag and no entry for that
        /// reader, so the result is true.
        /// </summary>
        public bool IsIncompatibleDosingHeadAttached(DosingHeadLocation dosingHeadLocation)
        {
            if (!this._activated)
            {
                return false;
            }
            // Locations other than the two mapped values throw ArgumentOutOfRangeException.
            RfidReaderType readerType = BaseHeadDataService.ToRfidReaderType(dosingHeadLocation);
            TagInfo attachedTag = this._rfidReaderService.GetAttachedTag(readerType);
            if (attachedTag == null)
            {
                return false;
            }
            lock (this._lockObj)
            {
                return !this._dosingHeads.Any<KeyValuePair<Guid, DosingHead>>((Func<KeyValuePair<Guid, DosingHead>, bool>)(x => x.Value.ReaderType == readerType));
            }
        }

        /// <summary>
        /// Returns Guid.Empty when inactive or when no head is registered for that reader. If
        /// several entries share the reader, the one returned depends on dictionary enumeration
        /// order.
        /// </summary>
        public Guid GetAttachedCompatibleDosingHeadId(DosingHeadLocation dosingHeadLocation)
        {
            if (!this._activated)
            {
                return Guid.Empty;
            }
            RfidReaderType readerType = BaseHeadDataService.ToRfidReaderType(dosingHeadLocation);
            lock (this._lockObj)
            {
                KeyValuePair<Guid, DosingHead> keyValuePair = this._dosingHeads.FirstOrDefault<KeyValuePair<Guid, DosingHead>>((Func<KeyValuePair<Guid, DosingHead>, bool>)(entry => entry.Value.ReaderType == readerType));
                return keyValuePair.Key;
            }
        }

        /// <summary>
        /// Returns null when inactive or the id is unknown. Passing Guid.Empty also gives null,
        /// because the default pair from FirstOrDefault has an empty Key.
        /// </summary>
        public CommonDosingHeadData GetCommonDosingHeadData(Guid headId)
        {
            if (!this._activated)
            {
                return (CommonDosingHeadData)null;
            }
            lock (this._lockObj)
            {
                KeyValuePair<Guid, DosingHead> keyValuePair = this._dosingHeads.FirstOrDefault<KeyValuePair<Guid, DosingHead>>((Func<KeyValuePair<Guid, DosingHead>, bool>)(entry => entry.Key == headId));
                return keyValuePair.Key != new Guid() ? new CommonDosingHeadData(keyValuePair.Value.TagUid, keyValuePair.Value.HeadTypeDesignation) : (CommonDosingHeadData)null;
            }
        }

        /// <summary>
        /// For fire-and-forget callbacks. If the rethrown exception is of the caught cancellation
        /// type, it is logged at debug level and swallowed; any other exception leaves this method.
        /// </summary>
        protected void NullHandler(AsyncResult asyncResult)
        {
            try
            {
                asyncResult.RethrowException();
            }
            catch (SpectraOperationCanceledException ex)
            {
                this.Log.Debug("Unhandled exception", ex);
            }
        }

        /// <summary>
        /// Returns false with reservationId set to Guid.Empty when inactive or the head is unknown.
        /// The head record is used after the lock is released, so a disconnect in between is not
        /// rechecked here.
        /// </summary>
        public bool TryReserveDosingHeadDataSource(Guid headId, out Guid reservationId)
        {
            reservationId = Guid.Empty;
            if (!this._activated)
            {
                return false;
            }
            DosingHead dosingHead;
            lock (this._lockObj)
            {
                if (!this._dosingHeads.TryGetValue(headId, out dosingHead))
                {
                    string message = string.Format((IFormatProvider)CultureInfo.InvariantCulture, "TryReserveDosingHeadDataSource - The dosing head {0} could not be reserved because it is not available.", new object[1]
                    {
            headId
                    });
                    this.Log.Error(message);
                    return false;
                }
            }
            this.LogReaderReservation("TryReserveRfidTag");
            return this._rfidReaderService.TryReserveRfidTag(dosingHead.ReaderType, dosingHead.TagUid, out reservationId);
        }

        /// <summary>
        /// The timeout is passed to the reader service unchanged. An unknown head faults the
        /// callback with an error message that names its id.
        /// </summary>
        public void ReserveDosingHeadDataSource(Guid headId, int timeout, AsyncCallback<Guid> onDosingHeadDataSourceReserved)
        {
            if (!this._activated)
            {
                AsyncResult<Guid>.NotifyFaulted(onDosingHeadDataSourceReserved, BaseHeadDataService.CreateOperationFailedServiceNotActivatedException());
            }
            else
            {
                DosingHead dosingHead;
                bool isAvailable;
                // Only the lookup is locked; the asynchronous reservation below starts without
                // holding _lockObj.
                lock (this._lockObj)
                {
                    isAvailable = this._dosingHeads.TryGetValue(headId, out dosingHead);
                }
                if (!isAvailable)
                {
                    string message = string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ReserveDosingHeadDataSource: The dosing head {0} could not be reserved because it is not available.", new object[1]
                    {
            headId
                    });
                    this.Log.Error(message);
                    AsyncResult<Guid>.NotifyFaulted(onDosingHeadDataSourceReserved, new SpectraOperationFailedException(message));
                }
                else
                {
                    this.LogReaderReservation("ReserveRfidTag");
                    this._rfidReaderService.ReserveRfidTag(dosingHead.ReaderType, dosingHead.TagUid, timeout, onDosingHeadDataSourceReserved);
                }
            }
        }

        /// <summary>
        /// No activation check, so reservations taken earlier can still be released after
        /// Deactivate.
        /// </summary>
        public void ReleaseDosingHeadDataSource(Guid headReservationId)
        {
            this.LogReaderReservation("ReleaseRfidTag");
            this._rfidReaderService.ReleaseRfidTag(headReservationId);
        }

        /// <summary>
        /// Throws when inactive, or when the reservation's tag UID matches no head registered here.
        /// Heads rejected by IsSupportedDosingHead or by the module check never enter this
        /// dictionary, so reservations for them fail this check.
        /// </summary>
        protected void AssertReservationAndHeadType(Guid headReservationId)
        {
            if (!this._activated)
            {
                throw BaseHeadDataService.CreateOperationFailedServiceNotActivatedException();
            }
            byte[] tagUid = this._rfidReaderService.GetTagUid(headReservationId);
            lock (this._lockObj)
            {
                if (this._dosingHeads.Values.FirstOrDefault<DosingHead>((Func<DosingHead, bool>)(dosingHead => dosingHead.TagUid.ArrayEquals(tagUid))) == null)
                    throw new SpectraOperationFailedException("Dosing head type of reservation is not supported by this service or head has been disconnected.");
            }
        }

        /// <summary>
        /// Calling it again while active does nothing. The flag is set after both subscriptions,
        /// inside the lock.
        /// </summary>
        public void Activate()
        {
            lock (this._lockObj)
            {
                if (this._activated)
                    return;
                this._tagEventSource.SubscribeForTagConnectionStateChangedNotifications(new TagConnectionStateChangedNotificationHandler(this.HandleTagConnectionStateChanged));
                this._rfidReaderService.TagDataUpdated += new EventHandler<Rfid.TagDataUpdatedEventArgs>(this.OnRfidReaderServiceTagDataUpdated);
                this._activated = true;
            }
        }

        /// <summary>
        /// Registered heads stay in the dictionary. While inactive, the public queries return empty
        /// results because of the flag, not because the entries are gone.
        /// </summary>
        public void Deactivate()
        {
            lock (this._lockObj)
            {
                if (!this._activated)
                    return;
                // Removal works with a new delegate instance, because delegates for the same
                // target and method compare equal.
                this._rfidReaderService.TagDataUpdated -= new EventHandler<Rfid.TagDataUpdatedEventArgs>(this.OnRfidReaderServiceTagDataUpdated);
                this._tagEventSource.UnsubscribeForTagConnectionStateChangedNotifications(new TagConnectionStateChangedNotificationHandler(this.HandleTagConnectionStateChanged));
                this._activated = false;
            }
        }

        private void HandleTagConnectionStateChanged(RfidReaderType readerType, TagInfo tagInfo)
        {
            bool ferAccessoryHead = readerType == RfidReaderType.Dosing || readerType == RfidReaderType.External;
            if (!ferAccessoryHead)
                return;
            if (tagInfo.TagConnState == TagConnState.Connected)
            {
                if (this.Log.IsDebugEnabled)
                    this.Log.DebugFormat("Handling connected head (reader: '{0}', UID: '{1}').", new object[2]
                    {
            readerType,
                        BaseHeadDataService.ConvertTagUidToString(tagInfo.UID)
                    });
                this.HandleTagConnected(readerType, tagInfo);
            }
            else
            {
                if (this.Log.IsDebugEnabled)
                    this.Log.DebugFormat("Handling disconnected head (reader: '{0}', UID: '{1}').", new object[2]
                    {
            readerType,
                        BaseHeadDataService.ConvertTagUidToString(tagInfo.UID)
                    });
                this.HandleTagDisconnected(readerType, tagInfo);
            }
        }

        /// <summary>
        /// Formats each byte as two upper-case hex digits, for example {0x04, 0xA1} becomes "0x04,
        /// 0xA1"; used only for log text.
        /// </summary>
        private static string ConvertTagUidToString(byte[] tagUid)
        {
            return string.Join(", ", ((IEnumerable<byte>)tagUid).Select<byte, string>((Func<byte, string>)(value => string.Format((IFormatProvider)CultureInfo.InvariantCulture, "0x{0:X2}", new object[1]
      {
        value
      }))).ToArray<string>());
        }

        /// <summary>
        /// Maps an update from the reader layer to a head id by UID; unregistered tags are ignored.
        /// The event is raised outside the lock, on the thread that delivered the update.
        /// </summary>
        private void OnRfidReaderServiceTagDataUpdated(object sender, Rfid.TagDataUpdatedEventArgs args)
        {
            KeyValuePair<Guid, DosingHead> keyValuePair;
            lock (this._lockObj)
                keyValuePair = Enumerable.FirstOrDefault<KeyValuePair<Guid, DosingHead>>((IEnumerable<KeyValuePair<Guid, DosingHead>>)this._dosingHeads, (Func<KeyValuePair<Guid, DosingHead>, bool>)(entry => entry.Value.TagUid.ArrayEquals(args.TagUid)));
            Guid key = keyValuePair.Key;
            if (key == new Guid())
                return;
            DosingHead dosingHead = keyValuePair.Value;
            EventHandler<TagDataUpdatedEventArgs> eventHandler = this._tagDataUpdated;
            if (eventHandler == null)
                return;
            eventHandler(this, new TagDataUpdatedEventArgs(key, dosingHead.DosingHeadType, BaseHeadDataService.ToDosingHeadLocation(dosingHead.ReaderType)));
        }

        /// <summary>
        /// A UID that is already registered gets a Connected notification again, with its stored
        /// type and the location of the reader now reporting it, but its stored ReaderType is not
        /// changed.
        /// </summary>
        private void HandleTagConnected(RfidReaderType readerType, TagInfo tagInfo)
        {
            lock (this._lockObj)
            {
                KeyValuePair<Guid, DosingHead> keyValuePair = Enumerable.FirstOrDefault<KeyValuePair<Guid, DosingHead>>( (IEnumerable<KeyValuePair<Guid, DosingHead>>)this._dosingHeads, (Func<KeyValuePair<Guid, DosingHead>, bool>)(entry => entry.Value.TagUid.ArrayEquals(tagInfo.UID)));
                Guid key = keyValuePair.Key;
                if (key != new Guid())
                {
                    string message = string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Already connected head {0} has been reconnected, without previous disconnection", new object[1]
                    {
            key
                    });
                    this.Log.Warn(message);
                    DosingHead dosingHead = keyValuePair.Value;
                    this.NotifyDosingHeadStateChangedForConnectedHead(key, dosingHead.DosingHeadType, BaseHeadDataService.ToDosingHeadLocation(readerType));
                    return;
                }
            }
            // An unknown UID starts the asynchronous reserve-and-read check, outside the lock.
            this.CheckHeadTypeAndNotify(readerType, tagInfo.UID);
        }

        private void CheckHeadTypeAndNotify(RfidReaderType readerType, byte[] tagId)
        {
            // Passes -1 as the reservation timeout. A completed reservation goes on to the block
            // read, and a failed one is rethrown so that exceptions of the caught family are
            // logged as warnings.
            this._rfidReaderService.ReserveRfidTag(readerType, tagId, -1, (AsyncCallback<Guid>)(reservationResult => reservationResult.HandleWithNotCompleted((AsyncCallback<Guid>)(completed => this.ReadTagDataAndNotify(readerType, tagId, completed.Result)), (AsyncCallback<Guid>)(failed =>
           {
               try
               {
                   ((AsyncResult)failed).RethrowException();
               }
               catch (SpectraException)
               {
                   string message = StringHelper.Format("Newly connected head (id: {0}) could not be reserved (reservation has failed) and has therefore not been handled. DosingHeadConnectionStateChangedNotificationHandlers are not notified.", new object[1]
                   {
            BaseHeadDataService.ConvertTagUidToString(tagId)
                   });
                   this.Log.Warn(message, ((AsyncResult)failed).Exception);
               }
           }))));
        }

        /// <summary>
        /// An empty reservation id means no read is attempted and only a warning is logged.
        /// </summary>
        private void ReadTagDataAndNotify(RfidReaderType readerType, byte[] tagId, Guid reservationId)
        {
            if (reservationId == Guid.Empty)
            {
                string message = StringHelper.Format("Newly connected head (id: {0}) could not be reserved (no valid reservation ID received) and has therefore not been handled. DosingHeadConnectionStateChangedNotificationHandlers are not notified.", new object[1]
                {
          BaseHeadDataService.ConvertTagUidToString(tagId)
                });
                this.Log.Warn(message);
            }
            else
            {
                this.FireTagDataReadWriteStateChanged(DosingHeadDataReadWriteState.Reading, BaseHeadDataService.ToDosingHeadLocation(readerType));
                this.ReaderService.ReadTagData(reservationId, new DataBlockDefinition[1]
                {
          this.HeadTypeBlock
                }, (AsyncCallback<IEnumerable<TagDataBlock>>)(readTagResult =>
                {
               // The reservation is released and Idle is raised before the result is examined, so
               // the tag is no longer held while the head is checked and registered, whether the
               // read succeeded or not.
               this._rfidReaderService.ReleaseRfidTag(reservationId);
               this.FireTagDataReadWriteStateChanged(DosingHeadDataReadWriteState.Idle, BaseHeadDataService.ToDosingHeadLocation(readerType));
               readTagResult.HandleWithNotCompleted((AsyncCallback<IEnumerable<TagDataBlock>>)(completed => this.CheckHeadTypeAndAddHeadAndNotify(readerType, tagId, completed.Result)), (AsyncCallback<IEnumerable<TagDataBlock>>)(failed =>
               {
               try
               {
                   ((AsyncResult)failed).RethrowException();
               }
               catch (SpectraException)
               {
                   string message = StringHelper.Format("Newly connected head (id: {0}) could not be read and has therefore not been handled. DosingHeadConnectionStateChangedNotificationHandlers are not notified.", new object[1]
                   {
            BaseHeadDataService.ConvertTagUidToString(tagId)
                   });
                   this.Log.Warn(message, ((AsyncResult)failed).Exception);
               }
               }));
                }));
            }
        }

        /// <summary>
        /// Single throws unless exactly one block came back. GetString throws if the data is
        /// shorter than HeadTypeBlock.Size. Example: with Size 8, the first 8 bytes become an
        /// 8-character string, and non-ASCII bytes decode as '?'.
        /// </summary>
        private void CheckHeadTypeAndAddHeadAndNotify(RfidReaderType readerType, byte[] tagId, IEnumerable<TagDataBlock> tagDataBlocks)
        {
            byte[] array = tagDataBlocks.Single<TagDataBlock>().Data.ToArray<byte>();
            string headTypeDesignation = Encoding.ASCII.GetString(array, 0, this.HeadTypeBlock.Size);
            if (this.IsSupportedDosingHead(headTypeDesignation))
            {
                // Heads on the External reader skip the module check and are registered whenever
                // the designation is accepted.
                if (readerType == RfidReaderType.Dosing)
                {
                    DosingHeadModuleCompatibility dosingHeadTypeCompatibleWithModule = this.DosingHeadTypeCompatibleWithModule;
                    if (dosingHeadTypeCompatibleWithModule != DosingHeadModuleCompatibility.Compatible)
                    {
                        // An incompatible head is not registered and no connected notification is
                        // sent. IsIncompatibleDosingHeadAttached therefore reports it, and the
                        // message is posted to the system message service.
                        IncompatibleDosingHeadSystemMessage dosingHeadSystemMessage = new IncompatibleDosingHeadSystemMessage(dosingHeadTypeCompatibleWithModule, this._dosingModuleService.ModuleType);
                        // The message is stored so that a disconnect or Dispose can withdraw it.
                        lock (this._lockObj)
                            this._systemMessage = dosingHeadSystemMessage;
                        this._systemMessageService.Add(dosingHeadSystemMessage);
                        return;
                    }
                }
                this.AddDosingHeadAndNotify(readerType, tagId, this.HeadType, headTypeDesignation);
            }
            else
                this.Log.Debug("CheckHeadTypeAndAddHeadAndNotify: Dosing head is not supported by this service.");
        }

        /// <summary>
        /// Checks again for the UID under the lock, because the reserve-and-read path ran without
        /// it. Two overlapping connect flows for one tag end with a single entry and a reused id.
        /// </summary>
        private void AddDosingHeadAndNotify(RfidReaderType readerType, byte[] tagUid, DosingHeadType dosingHeadType, string headTypeDesignation)
        {
            lock (this._lockObj)
            {
                KeyValuePair<Guid, DosingHead> keyValuePair = Enumerable.FirstOrDefault<KeyValuePair<Guid, DosingHead>>((IEnumerable<KeyValuePair<Guid, DosingHead>>)this._dosingHeads, (Func<KeyValuePair<Guid, DosingHead>, bool>)(entry => entry.Value.TagUid.ArrayEquals(tagUid)));
                Guid key = keyValuePair.Key;
                Guid id;
                if (key != new Guid())
                {
                    string message = string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Already connected head {0} has been reconnected, without previous disconnection", new object[1]
                    {
            key
                    });
                    this.Log.Warn(message);
                    id = key;
                }
                else
                {
                    DosingHead dosingHead = new DosingHead()
                    {
                        ReaderType = readerType,
                        TagUid = tagUid,
                        DosingHeadType = dosingHeadType,
                        HeadTypeDesignation = headTypeDesignation
                    };
                    id = Guid.NewGuid();
                    this._dosingHeads.Add(id, dosingHead);
                }
                // Sends this.HeadType, which is also what the only caller passes as
                // dosingHeadType. Notifying inside the lock only queues a task on the business
                // worker.
                this.NotifyDosingHeadStateChangedForConnectedHead(id, this.HeadType, BaseHeadDataService.ToDosingHeadLocation(readerType));
            }
        }

        /// <summary>
        /// Removes the entry when the UID is known. A disconnected notification is sent even for an
        /// unknown UID, with Guid.Empty as the id, for example when an unsupported or incompatible
        /// head is pulled.
        /// </summary>
        private void HandleTagDisconnected(RfidReaderType readerType, TagInfo tagInfo)
        {
            IncompatibleDosingHeadSystemMessage dosingHeadSystemMessage;
            lock (this._lockObj)
            {
                KeyValuePair<Guid, DosingHead> keyValuePair = Enumerable.FirstOrDefault<KeyValuePair<Guid, DosingHead>>((IEnumerable<KeyValuePair<Guid, DosingHead>>)this._dosingHeads, (Func<KeyValuePair<Guid, DosingHead>, bool>)(entry => entry.Value.TagUid.ArrayEquals(tagInfo.UID)));
                Guid key = keyValuePair.Key;
                if (key != new Guid())
                    this._dosingHeads.Remove(key);
                this.NotifyDosingHeadStateChangedForDisconnectedHead(key, BaseHeadDataService.ToDosingHeadLocation(readerType));
                // Any stored incompatibility message is taken and cleared, whichever reader
                // reported the disconnect. It is removed from the service outside the lock.
                dosingHeadSystemMessage = this._systemMessage;
                this._systemMessage = (IncompatibleDosingHeadSystemMessage)null;
            }
            if (dosingHeadSystemMessage == null)
                return;
            this._systemMessageService.Remove(dosingHeadSystemMessage);
        }

        /// <summary>
        /// Handlers are passed to the business worker as a task instead of being called here.
        /// Handlers subscribed after the snapshot miss this notification.
        /// </summary>
        private void NotifyDosingHeadStateChangedForDisconnectedHead(Guid headId, DosingHeadLocation location)
        {
            DosingHeadConnectionStateChangedNotificationHandler notificationHandlers = this._dosingHeadConnectionStateChangedNotificationHandlers;
            if (notificationHandlers == null)
                return;
            DosingHeadConnectionStateChangedNotification disconnectedNotification = DosingHeadConnectionStateChangedNotification.CreateDisconnected(headId, location);
            this._businessWorker.DoTask((Action)(() => notificationHandlers(disconnectedNotification)));
        }

        /// <summary>
        /// Same hand-off to the business worker as the disconnect path. Subscribers that receive
        /// the AlreadyConnected replay may also get this notification for a head that reconnects.
        /// </summary>
        private void NotifyDosingHeadStateChangedForConnectedHead(Guid headId, DosingHeadType headType, DosingHeadLocation location)
        {
            DosingHeadConnectionStateChangedNotificationHandler notificationHandlers = this._dosingHeadConnectionStateChangedNotificationHandlers;
            if (notificationHandlers == null)
                return;
            DosingHeadConnectionStateChangedNotification connectedNotification = DosingHeadConnectionStateChangedNotification.CreateConnected(headId, headType, location);
            this._businessWorker.DoTask((Action)(() => notificationHandlers(connectedNotification)));
        }

        /// <summary>
        /// Dosing maps to DosingModule and External to the other location; any other reader type
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private static DosingHeadLocation ToDosingHeadLocation(RfidReaderType readerType)
        {
            switch (readerType)
            {
                case RfidReaderType.Dosing:
                    return DosingHeadLocation.DosingModule;
                case RfidReaderType.External:
                    return DosingHeadLocation.EasyScan;
                default:
                    throw new ArgumentOutOfRangeException("readerType");
            }
        }

        private static RfidReaderType ToRfidReaderType(DosingHeadLocation dosingHeadLocation)
        {
            switch (dosingHeadLocation)
            {
                case DosingHeadLocation.DosingModule:
                    return RfidReaderType.Dosing;
                case DosingHeadLocation.EasyScan:
                    return RfidReaderType.External;
                default:
                    throw new ArgumentOutOfRangeException("dosingHeadLocation");
            }
        }

        /// <summary>
        /// Debug only. Finds the first stack trace line that contains the class name and logs the
        /// line after it as the caller. Example: "x BaseHeadDataService y\nCaller z\r\nrest" gives
        /// callerLineStart at 'C'; the next '\n' minus one points at '\r', so the caller is "Caller
        /// z".
        /// </summary>
        private void LogReaderReservation(string methodName)
        {
            if (!this.Log.IsDebugEnabled)
                return;
            string stackTrace = StackTrace.Get();
            string className = nameof(BaseHeadDataService);
            int classNameIndex = stackTrace.IndexOf(className, StringComparison.Ordinal);
            int callerLineStart = stackTrace.IndexOf("\n", classNameIndex, StringComparison.Ordinal) + 1;
            int callerLineEnd = stackTrace.IndexOf("\n", callerLineStart, StringComparison.Ordinal) - 1;
            string caller = stackTrace.Substring(callerLineStart, callerLineEnd - callerLineStart);
            this.Log.DebugFormat("{0} called by {1}", methodName, caller);
        }

        /// <summary>
        /// Runs the cleanup below and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deactivates first so no more tag events arrive, then disposes the stored incompatibility
        /// message after clearing the field under the lock.
        /// </summary>
        private void Dispose(bool dispose)
        {
            if (!dispose)
                return;
            this.Deactivate();
            IncompatibleDosingHeadSystemMessage dosingHeadSystemMessage;
            lock (this._lockObj)
            {
                dosingHeadSystemMessage = this._systemMessage;
                this._systemMessage = (IncompatibleDosingHeadSystemMessage)null;
            }
            if (dosingHeadSystemMessage == null)
                return;
            dosingHeadSystemMessage.Dispose();
        }

        /// <summary>
        /// Per-head record. TagUid is compared element-wise with ArrayEquals, and ReaderType
        /// decides the reported location.
        /// </summary>
        private class DosingHead
        {
            public RfidReaderType ReaderType { get; set; }

            public byte[] TagUid { get; set; }

            public DosingHeadType DosingHeadType { get; set; }

            public string HeadTypeDesignation { get; set; }
        }
    }
}
