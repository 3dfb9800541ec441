/*
 * Drives an RFID reader for titration tags through a Stateless state machine. It reads a tag when
 * it arrives, writes new data or zeros on request and checks each write by reading the tag back.
 * Reader and tag events from IRfidReaderService and IRfidTagEventSource, and the public Write,
 * FormatRfidTag, Cancel and Retry calls, are turned into triggers queued on the IWorker, so most
 * firing happens on that worker. Each read or write first reserves the tag by UID, then issues the
 * asynchronous command, releases the reservation in its completion callback and queues a success
 * or error trigger. Tag info, cached data, state, last trigger and retry counter are guarded by
 * one lock, and each transition raises StateChanged with a snapshot of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Concurrency;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using Stateless;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// Construction subscribes to reader and tag events and fires the first reader triggers, so the
    /// state machine is live once the constructor returns; Dispose fires a last disconnect and
    /// undoes the subscriptions.
    /// </summary>
    public class TitrationRfidController : ITitrationRfidController, IDisposable
    {
        /// <summary>
        /// Tag events are acted on only when the tag's driver equals the driver the reader reports
        /// for this ISO 14443A protocol; all other tag events are dropped in
        /// HandleTagConnectionStateChanged.
        /// </summary>
        private const Protocol SupportedProtocol = PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated.Protocol.ISO_14443A;
        /// <summary>
        /// Passed unchanged as the timeout argument of every ReserveRfidTag call.
        /// </summary>
        private const int RfidReservationTimeout = 5000;
        /// <summary>
        /// Caps the bytes read and zeroed: the block size is the smaller of the tag's reported Size
        /// and 128, so a 256-byte tag yields 128 and a 64-byte tag yields 64.
        /// </summary>
        private const int MaximumTagDataSize = 128;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(TitrationRfidController));

        /// <summary>
        /// Guards the mutable fields below; Monitor locks are reentrant, so CreateSnapshot can hold
        /// this lock while the property getters take it again.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Queue for trigger firing: reader callbacks and public calls hand their triggers to the
        /// worker rather than firing them where they arrive.
        /// </summary>
        private readonly IWorker _worker;
        private readonly IRfidReaderService _rfidReaderService;
        private readonly IRfidTagEventSource _rfidTagEventSource;

        private StateMachine<TitrationRfidControllerState, TitrationRfidControllerStateTrigger> _stateMachine;
        /// <summary>
        /// Triggers that carry an argument: the arriving tag's info, the raw bytes read back, and
        /// the data to write. They are built in InitStateMachine, and the parameterized callbacks
        /// receive their argument only when fired through these objects.
        /// </summary>
        private StateMachine<TitrationRfidControllerState, TitrationRfidControllerStateTrigger>.TriggerWithParameters<TagInfo> _tagConnectedTrigger;
        private StateMachine<TitrationRfidControllerState, TitrationRfidControllerStateTrigger>.TriggerWithParameters<byte[]> _readingTagCompleteTrigger;
        private StateMachine<TitrationRfidControllerState, TitrationRfidControllerStateTrigger>.TriggerWithParameters<RfidTagData> _startWritingTagTrigger;
        /// <summary>
        /// Both are refreshed from the reader service on every reader connect and cleared on
        /// disconnect; a null driver makes HandleTagConnectionStateChanged ignore every tag event.
        /// </summary>
        private bool _isProtocolSupported;
        private byte? _driverOfSupportedProtocol;
        /// <summary>
        /// _tagInfo is the tag currently on the reader, null after it leaves. _savedTagInfo
        /// remembers the tag a write or format was aimed at when it left or failed, so a later tag
        /// can be matched against it by UID.
        /// </summary>
        private TagInfo _tagInfo;
        private TagInfo _savedTagInfo;
        /// <summary>
        /// Data passed to Write, kept so a retry or reconnect can write it again and the read-back
        /// can be compared with it; cleared once a read-back matches.
        /// </summary>
        private RfidTagData _tagDataToWrite;
        /// <summary>
        /// Counts re-reads after ErrorByReadingOrWritingTag in ReadingTag; StartReadingTag and some
        /// read failures reset it to 0.
        /// </summary>
        private int _readTryCounter;

        private RfidTagData _dataCache;
        private TitrationRfidControllerState _state;
        private TitrationRfidControllerStateTrigger _stateTrigger;

        /// <summary>
        /// Order matters: the reader type is fixed before the state machine is built, because
        /// InitController switches on Type and SetActualReaderType decides whether external
        /// connection changes are watched. InitController then fires the first triggers.
        /// </summary>
        public TitrationRfidController(
            IWorker worker, IRfidReaderService rfidReaderService, IRfidTagEventSource rfidTagEventSource, RfidReaderType preferredRfidReaderType)
        {
            _worker = worker.ThrowIfNull(nameof(worker));
            _rfidReaderService = rfidReaderService.ThrowIfNull(nameof(rfidReaderService));
            _rfidTagEventSource = rfidTagEventSource.ThrowIfNull(nameof(rfidTagEventSource));

            DataCache = null;
            // Written directly before the machine exists; the Stateless machine later reads and
            // writes this same value through the accessor pair given in InitStateMachine.
            State = TitrationRfidControllerState.ReaderDisconnected;
            _rfidTagEventSource.SubscribeForTagConnectionStateChangedNotifications(HandleTagConnectionStateChanged);
            _rfidReaderService.TagDataUpdated += OnRfidReaderServiceTagDataUpdated;
            var actualReaderType = DetermineReaderType(preferredRfidReaderType);
            SetActualReaderType(actualReaderType);
            InitStateMachine();
            InitController();
        }

        /// <summary>
        /// External is returned when it was preferred and is connected; otherwise Internal if
        /// available, else External. Preferring External while it is disconnected and no internal
        /// reader exists still yields External, which InitController then treats as disconnected.
        /// </summary>
        private RfidReaderType DetermineReaderType(RfidReaderType preferredRfidReaderType)
        {
            if (preferredRfidReaderType == RfidReaderType.External)
            {
                if (_rfidReaderService.ExternalReaderConnectionState == ExternalReaderConnectionState.Connected)
                {
                    return RfidReaderType.External;
                }
                return _rfidReaderService.IsInternalReaderAvailable ? RfidReaderType.Internal : RfidReaderType.External;
            }
            return _rfidReaderService.IsInternalReaderAvailable ? RfidReaderType.Internal : RfidReaderType.External;
        }

        /// <summary>
        /// Only an external reader gets the connection-change subscription; ReleaseResources checks
        /// Type the same way to unsubscribe.
        /// </summary>
        private void SetActualReaderType(RfidReaderType actualReaderType)
        {
            Type = actualReaderType;
            if (Type == RfidReaderType.External)
            {
                _rfidReaderService.ExternalReaderConnectionStateChanged += OnRfidReaderServiceExternalRfidReaderConnectionStateChanged;
            }
        }

        public event EventHandler<TitrationRfidControllerStateChangedEventArgs> StateChanged;

        /// <summary>
        /// The getter never returns null: a null backing value is replaced by a new
        /// EmptyRfidTagData on every read, so after DataCache = null callers read back an
        /// empty-data object.
        /// </summary>
        public RfidTagData DataCache
        {
            get
            {
                RfidTagData dataCache;
                lock (_lock)
                {
                    dataCache = _dataCache;
                }
                return dataCache ?? new EmptyRfidTagData();
            }
            private set
            {
                lock (_lock)
                {
                    _dataCache = value;
                }
            }
        }

        /// <summary>
        /// Backing store for the state machine's externally held state; every read and write goes
        /// through the lock.
        /// </summary>
        public TitrationRfidControllerState State
        {
            get
            {
                TitrationRfidControllerState state;
                lock (_lock)
                {
                    state = _state;
                }
                return state;
            }
            private set
            {
                lock (_lock)
                {
                    _state = value;
                }
            }
        }

        /// <summary>
        /// Trigger of the last completed transition, set in Transitioned before StateChanged is
        /// raised so snapshots carry it.
        /// </summary>
        public TitrationRfidControllerStateTrigger StateTrigger
        {
            get
            {
                TitrationRfidControllerStateTrigger stateTrigger;
                lock (_lock)
                {
                    stateTrigger = _stateTrigger;
                }
                return stateTrigger;
            }
            private set
            {
                lock (_lock)
                {
                    _stateTrigger = value;
                }
            }
        }

        public RfidReaderType Type { get; private set; }
        
        public bool IsInternalReaderAvailable
        {
            get { return _rfidReaderService.IsInternalReaderAvailable; }
        }

        #region Setup RFID Controller

        /// <summary>
        /// The first disconnect trigger arrives while the machine is already in ReaderDisconnected,
        /// which does not permit it, so UnhandledTrigger drops it, but the protocol fields are
        /// still cleared. An internal reader is then treated as connected, an external one only if
        /// the service reports it connected.
        /// </summary>
        private void InitController()
        {
            RfidTagReaderDisconnected();
            switch (Type)
            {
                case RfidReaderType.Internal:
                    RfidTagReaderConnected();
                    break;
                case RfidReaderType.External:
                    if (_rfidReaderService.ExternalReaderConnectionState == ExternalReaderConnectionState.Connected)
                    {
                        RfidTagReaderConnected();
                    }
                    else
                    {
                        // ReaderDisconnected does not permit this trigger, so it only reaches
                        // UnhandledTrigger and the state stays as it is.
                        _stateMachine.Fire(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected);
                    }
                    break;
            }
        }

        [SuppressMessage(
            "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Keep state machine definition in one place")]
        private void InitStateMachine()
        {
            // State is kept outside Stateless through the State property, and OnUnhandledTrigger
            // replaces the library's exception for triggers not permitted in the current state.
            _stateMachine = new StateMachine<TitrationRfidControllerState, TitrationRfidControllerStateTrigger>(() => State, s => State = s);
            _stateMachine.OnUnhandledTrigger(UnhandledTrigger);
            _stateMachine.OnTransitioned(Transitioned);

            _tagConnectedTrigger = new StateMachine<TitrationRfidControllerState, TitrationRfidControllerStateTrigger>.TriggerWithParameters<TagInfo>(TitrationRfidControllerStateTrigger.TagConnected);
            _readingTagCompleteTrigger = new StateMachine<TitrationRfidControllerState, TitrationRfidControllerStateTrigger>.TriggerWithParameters<byte[]>(TitrationRfidControllerStateTrigger.ReadingTagComplete);
            _startWritingTagTrigger = new StateMachine<TitrationRfidControllerState, TitrationRfidControllerStateTrigger>.TriggerWithParameters<RfidTagData>(TitrationRfidControllerStateTrigger.StartWritingTag);

            // Only a reader connection leaves ReaderDisconnected.
            _stateMachine.Configure(TitrationRfidControllerState.ReaderDisconnected)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderConnected, TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected);

            // Idle state: each transition into it clears the current tag, the saved tag and the
            // cached data.
            _stateMachine.Configure(TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected)
                         .OnTransition(OnTransitionToIdle)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnected)
                         .Permit(TitrationRfidControllerStateTrigger.TagConnected, TitrationRfidControllerState.ReadingTag);

            // ReadingTag starts a read on entry from TagConnected or Cancel. On re-entry from
            // ErrorByReadingOrWritingTag it retries up to five times, after which
            // ErrorByInitialReading moves it to ReadingTagFailed.
            _stateMachine.Configure(TitrationRfidControllerState.ReadingTag)
                         .OnTransitionFrom(_tagConnectedTrigger, OnTransitionToReadingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.TagConnected, OnEntryFromStartAutomaticallyReadingTagToReadingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.Cancel, OnEntryFromCancelToReadingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag, OnEntryFromErrorByReadingOrWritingTagToReadingTag)
                         .PermitReentry(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag)
                         .Permit(TitrationRfidControllerStateTrigger.ReadingTagComplete, TitrationRfidControllerState.TagRead)
                         .Permit(TitrationRfidControllerStateTrigger.TagHasNotSupportedFormat, TitrationRfidControllerState.NotSupportedTagTypeRecognized)
                         .Permit(TitrationRfidControllerStateTrigger.TagDisconnected, TitrationRfidControllerState.ReadingTagFailed)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnected)
                         .Permit(TitrationRfidControllerStateTrigger.ErrorByInitialReading, TitrationRfidControllerState.ReadingTagFailed);

            // Once reading has given up, only a new tag or removal of the current one moves on.
            _stateMachine.Configure(TitrationRfidControllerState.ReadingTagFailed)
                         .Permit(TitrationRfidControllerStateTrigger.TagConnected, TitrationRfidControllerState.ReadingTag)
                         .Permit(TitrationRfidControllerStateTrigger.TagDisconnected, TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected);

            // TagRead is the resting state after a good read, write or format. TagDataUpdated
            // sends it back to ReadingTag; no entry action is registered for that trigger, so the
            // read is started by OnRfidReaderServiceTagDataUpdated before firing.
            _stateMachine.Configure(TitrationRfidControllerState.TagRead)
                         .Permit(TitrationRfidControllerStateTrigger.StartWritingTag, TitrationRfidControllerState.WritingTag)
                         .Permit(TitrationRfidControllerStateTrigger.StartFormattingTag, TitrationRfidControllerState.FormattingTag)
                         .Permit(TitrationRfidControllerStateTrigger.TagDisconnected, TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnected)
                         .Permit(TitrationRfidControllerStateTrigger.TagDataUpdated, TitrationRfidControllerState.ReadingTag);

            // Writing over an unsupported tag is permitted only while IsDeveloperStickAvailable
            // returns true.
            _stateMachine.Configure(TitrationRfidControllerState.NotSupportedTagTypeRecognized)
                         .Permit(TitrationRfidControllerStateTrigger.TagDisconnected, TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnected)
                         .PermitIf(
                             TitrationRfidControllerStateTrigger.StartWritingTag, TitrationRfidControllerState.WritingTag, IsDeveloperStickAvailable);

            // WritingTag covers the whole write cycle by re-entry. InternalWritingTagComplete
            // re-enters it to read the tag back, and ReadingTagComplete re-enters it to compare
            // the bytes; on a match WritingTagComplete leads to TagRead.
            _stateMachine.Configure(TitrationRfidControllerState.WritingTag)
                         .OnTransitionFrom(_tagConnectedTrigger, OnTransitionFromTagConnectedToWritingTag)
                         .OnTransitionFrom(_readingTagCompleteTrigger, OnTransitionFromTagReadingCompleteToWritingTag)
                         .OnTransitionFrom(TitrationRfidControllerStateTrigger.Retry, OnTransitionFromRetryToWritingTag)
                         .OnEntryFrom(_startWritingTagTrigger, OnEntryFromStartWritingTagToWritingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.InternalWritingTagComplete, OnEntryFromTagWritingCompleteToWritingTag)
                         .OnEntryFrom(_readingTagCompleteTrigger, OnEntryFromTagReadingCompleteToWritingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.RfidTagReaderConnected, OnEntryFromRetryOrTagConnectedToWritingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.Retry, OnEntryFromRetryOrTagConnectedToWritingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.TagConnected, OnEntryFromRetryOrTagConnectedToWritingTag)
                         .PermitReentry(TitrationRfidControllerStateTrigger.InternalWritingTagComplete)
                         .PermitReentry(TitrationRfidControllerStateTrigger.ReadingTagComplete)
                         .Permit(TitrationRfidControllerStateTrigger.DifferentTagConnected, TitrationRfidControllerState.WrongTagConnectedForWriting)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnectedWhileWritingTag)
                         .Permit(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag, TitrationRfidControllerState.WritingTagFailed)
                         .Permit(TitrationRfidControllerStateTrigger.WritingTagComplete, TitrationRfidControllerState.TagRead)
                         .Permit(TitrationRfidControllerStateTrigger.TagDisconnected, TitrationRfidControllerState.WaitingForTagToWrite);

            // After a failed write, a returning tag is read first here; a completed read then
            // continues in WritingTag.
            _stateMachine.Configure(TitrationRfidControllerState.ReadingTagAfterWritingTagFailed)
                         .OnTransitionFrom(_tagConnectedTrigger, OnTransitionToWritingTagAndPreparingToWrite)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.TagConnected, OnEntryFromTagConnectedToWritingTagAndPreparingToWrite)
                         .Permit(TitrationRfidControllerStateTrigger.ReadingTagComplete, TitrationRfidControllerState.WritingTag)
                         .Permit(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag, TitrationRfidControllerState.WritingTagFailed)
                         .Permit(TitrationRfidControllerStateTrigger.TagDisconnected, TitrationRfidControllerState.WaitingForTagToWrite)
                         .Permit(TitrationRfidControllerStateTrigger.Cancel, TitrationRfidControllerState.ReadingTag)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnectedWhileWritingTag);

            // On reconnect, writing resumes only if a tag is still recorded; otherwise the machine
            // falls back to idle.
            _stateMachine.Configure(TitrationRfidControllerState.ReaderDisconnectedWhileWritingTag)
                         .PermitDynamic(
                             TitrationRfidControllerStateTrigger.RfidTagReaderConnected,
                             () =>
                                 IsTagConnected
                                     ? TitrationRfidControllerState.WritingTag
                                     : TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected)
                         .Permit(TitrationRfidControllerStateTrigger.Cancel, TitrationRfidControllerState.ReaderDisconnected);

            // A wrong tag during writing has to be removed first; its removal leads to
            // WaitingForCorrectTagToWrite.
            _stateMachine.Configure(TitrationRfidControllerState.WrongTagConnectedForWriting)
                         .Permit(TitrationRfidControllerStateTrigger.TagDisconnected, TitrationRfidControllerState.WaitingForCorrectTagToWrite)
                         .Permit(TitrationRfidControllerStateTrigger.Cancel, TitrationRfidControllerState.ReadingTag)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnectedWhileWritingTag);

            // The transition callback clears tag info and cache but keeps the saved target, and a
            // tag placed here is read before writing continues.
            _stateMachine.Configure(TitrationRfidControllerState.WaitingForCorrectTagToWrite)
                         .OnTransitionFrom(
                             TitrationRfidControllerStateTrigger.TagDisconnected, OnTransitionFromTagDisconnectedToWritingTagAndDifferentTagConnectedAndWaitingForTagToWrite)
                         .Permit(TitrationRfidControllerStateTrigger.TagConnected, TitrationRfidControllerState.ReadingTagAfterWrongTagConnectedForWriting)
                         .Permit(TitrationRfidControllerStateTrigger.Cancel, TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnected);

            _stateMachine.Configure(TitrationRfidControllerState.ReadingTagAfterWrongTagConnectedForWriting)
                         .OnTransitionFrom(_tagConnectedTrigger, OnTransitionToWritingTagAndDifferentTagConnectedAndReadingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.TagConnected, OnEntryFromTagConnectedToWritingTagAndDifferentTagConnectedAndReadingTag)
                         .Permit(TitrationRfidControllerStateTrigger.ReadingTagComplete, TitrationRfidControllerState.WritingTag)
                         .Permit(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag, TitrationRfidControllerState.WritingTagFailed)
                         .Permit(TitrationRfidControllerStateTrigger.TagDisconnected, TitrationRfidControllerState.WaitingForCorrectTagToWrite)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnected);

            // Retry goes straight to WritingTag when IsTagRead is true, otherwise through a fresh
            // read in ReadingTagAfterWritingTagFailed.
            _stateMachine.Configure(TitrationRfidControllerState.WritingTagFailed)
                         .OnTransitionFrom(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag, OnTransitionFromErrorByReadingOrWritingTagToWritingAndFail)
                         .OnTransitionFrom(_tagConnectedTrigger, OnTransitionFromTagConnectedToWritingTagAndFail)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.TagConnected, OnEntryFromTagConnectedToWritingTagAndFail)
                         .Permit(TitrationRfidControllerStateTrigger.TagDisconnected, TitrationRfidControllerState.WaitingForTagToWrite)
                         .PermitIf(TitrationRfidControllerStateTrigger.Retry, TitrationRfidControllerState.WritingTag, () => IsTagRead)
                         .PermitIf(TitrationRfidControllerStateTrigger.Retry, TitrationRfidControllerState.ReadingTagAfterWritingTagFailed, () => !IsTagRead)
                         .Permit(TitrationRfidControllerStateTrigger.Cancel, TitrationRfidControllerState.ReadingTag)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnectedWhileWritingTag);

            // Waits for the tag to return after it left during a write; its arrival triggers a
            // read before writing resumes.
            _stateMachine.Configure(TitrationRfidControllerState.WaitingForTagToWrite)
                         .OnTransitionFrom(TitrationRfidControllerStateTrigger.TagDisconnected, OnTransitionFromTagDisconnectedToWritingAndFailAndWaitingForTagToWrite)
                         .Permit(TitrationRfidControllerStateTrigger.Cancel, TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected)
                         .Permit(TitrationRfidControllerStateTrigger.TagConnected, TitrationRfidControllerState.ReadingTagAfterWritingTagFailed)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnectedWhileWritingTag);

            // FormattingTag mirrors WritingTag: a zeroed block is written,
            // InternalWritingTagComplete re-enters to read it back, and ReadingTagComplete
            // re-enters to check it before FormattingTagComplete leads to TagRead.
            _stateMachine.Configure(TitrationRfidControllerState.FormattingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.StartFormattingTag, OnEntryFromStartFormattingTagToFormattingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.Retry, OnEntryFromRetryToFormattingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.RfidTagReaderConnected, OnEntryFromRetryToFormattingTag)
                         .OnTransitionFrom(_tagConnectedTrigger, OnTransitionFromTagConnectedToFormattingTag)
                         .OnEntryFrom(_tagConnectedTrigger, OnEntryFromTagConnectedToFormattingTag)
                         .OnEntryFrom(TitrationRfidControllerStateTrigger.InternalWritingTagComplete, OnEntryFromTagWritingCompleteToFormattingTag)
                         .OnTransitionFrom(_readingTagCompleteTrigger, OnTransitionFromTagReadingCompleteToFormattingTag)
                         .OnEntryFrom(_readingTagCompleteTrigger, OnEntryFromTagReadingCompleteToFormattingTag)
                         .PermitReentry(TitrationRfidControllerStateTrigger.InternalWritingTagComplete)
                         .PermitReentry(TitrationRfidControllerStateTrigger.ReadingTagComplete)
                         .Permit(
                             TitrationRfidControllerStateTrigger.DifferentTagConnected, TitrationRfidControllerState.TagDisconnectedWhileFormattingAndWaitingForTagToFormat)
                         .Permit(TitrationRfidControllerStateTrigger.FormattingTagComplete, TitrationRfidControllerState.TagRead)
                         .Permit(TitrationRfidControllerStateTrigger.TagDisconnected, TitrationRfidControllerState.FormattingTagFailed)
                         .Permit(TitrationRfidControllerStateTrigger.Cancel, TitrationRfidControllerState.ReadingTag)
                         .Permit(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag, TitrationRfidControllerState.FormattingTagFailed)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnectedWhileFormattingTag);

            // On reconnect, formatting resumes if a tag is still recorded; otherwise the machine
            // waits for one.
            _stateMachine.Configure(TitrationRfidControllerState.ReaderDisconnectedWhileFormattingTag)
                         .PermitDynamic(
                             TitrationRfidControllerStateTrigger.RfidTagReaderConnected,
                             () =>
                                 IsTagConnected
                                     ? TitrationRfidControllerState.FormattingTag
                                     : TitrationRfidControllerState.WaitingForTagToFormat)
                         .Permit(TitrationRfidControllerStateTrigger.Cancel, TitrationRfidControllerState.ReaderDisconnected);

            _stateMachine.Configure(TitrationRfidControllerState.TagDisconnectedWhileFormattingAndWaitingForTagToFormat)
                         .PermitReentry(TitrationRfidControllerStateTrigger.TagDisconnected)
                         .Permit(TitrationRfidControllerStateTrigger.TagConnected, TitrationRfidControllerState.FormattingTag)
                         .Permit(TitrationRfidControllerStateTrigger.Cancel, TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnectedWhileFormattingTag);

            // Retry and Cancel depend on whether a tag is recorded. Cancel while a tag is still
            // present is not permitted, so it reaches UnhandledTrigger, which drops it.
            _stateMachine.Configure(TitrationRfidControllerState.FormattingTagFailed)
                         .OnTransitionFrom(TitrationRfidControllerStateTrigger.TagDisconnected, OnTransitionFromTagDisconnectedToFormattingAndFail)
                         .OnTransitionFrom(_tagConnectedTrigger, OnTransitionFromTagConnectedToFormattingTagAndFail)
                         .PermitReentry(TitrationRfidControllerStateTrigger.TagDisconnected)
                         .PermitReentry(TitrationRfidControllerStateTrigger.TagConnected)
                         .PermitIf(TitrationRfidControllerStateTrigger.Retry, TitrationRfidControllerState.WaitingForTagToFormat, () => !IsTagConnected)
                         .PermitIf(TitrationRfidControllerStateTrigger.Retry, TitrationRfidControllerState.FormattingTag, () => IsTagConnected)
                         .PermitIf(
                             TitrationRfidControllerStateTrigger.Cancel, TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected, () => !IsTagConnected)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnectedWhileFormattingTag);

            _stateMachine.Configure(TitrationRfidControllerState.WaitingForTagToFormat)
                         .Permit(TitrationRfidControllerStateTrigger.Cancel, TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected)
                         .Permit(TitrationRfidControllerStateTrigger.TagConnected, TitrationRfidControllerState.FormattingTag)
                         .Permit(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected, TitrationRfidControllerState.ReaderDisconnectedWhileFormattingTag);
        }

        /// <summary>
        /// True while _tagInfo holds a tag; the idle and tag-disconnected transition callbacks set
        /// it back to null.
        /// </summary>
        private bool IsTagConnected
        {
            get
            {
                var isTagConnected = false;
                lock (_lock)
                {
                    isTagConnected = _tagInfo != null;
                }
                return isTagConnected;
            }
        }

        private bool IsTagRead
        {
            get { return DataCache != null; }
        }

        #endregion

        #region State Machine Callbacks

        /// <summary>
        /// Replaces the library's default exception for disallowed triggers. Only
        /// StartFormattingTag in the listed states raises StateChanged, so the caller still
        /// receives a snapshot; every other disallowed trigger is dropped without notice.
        /// </summary>
        private void UnhandledTrigger(TitrationRfidControllerState s, TitrationRfidControllerStateTrigger t)
        {
            switch (t)
            {
                case TitrationRfidControllerStateTrigger.StartFormattingTag:
                    switch (s)
                    {
                        case TitrationRfidControllerState.ReaderDisconnected:
                        case TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected:
                        case TitrationRfidControllerState.ReadingTag:
                        case TitrationRfidControllerState.FormattingTag:
                        case TitrationRfidControllerState.TagDisconnectedWhileFormattingAndWaitingForTagToFormat:
                            RaiseStateChangedEvent();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs after every transition: logs it, records the trigger, clears cached data when the
        /// reader is gone, and raises StateChanged.
        /// </summary>
        private void Transitioned(StateMachine<TitrationRfidControllerState, TitrationRfidControllerStateTrigger>.Transition tr)
        {
            Logger.Debug(" *** RFID CONTROLLER STATE MACHINE *** " + tr.Source + " ==[" + tr.Trigger + "]==> " + tr.Destination);

            StateTrigger = tr.Trigger;

            switch (tr.Destination)
            {
                case TitrationRfidControllerState.ReaderDisconnected:
                case TitrationRfidControllerState.ReaderDisconnectedWhileWritingTag:
                case TitrationRfidControllerState.ReaderDisconnectedWhileFormattingTag:
                    DataCache = null;
                    break;
                case TitrationRfidControllerState.WaitingForTagToReadAndReaderConnected:
                case TitrationRfidControllerState.WaitingForTagToWrite:
                case TitrationRfidControllerState.WaitingForTagToFormat:
                    {
                        // A tag already lying on a reader that has just connected is picked up
                        // here. The attached tag is queried and fed in as TagConnected when it is
                        // connected and its driver matches the supported protocol's.
                        if (StateTrigger == TitrationRfidControllerStateTrigger.RfidTagReaderConnected && _isProtocolSupported)
                        {
                            var tagInfo = _rfidReaderService.GetAttachedTag(Type);
                            if (tagInfo != null && tagInfo.TagConnState == TagConnState.Connected &&
                                tagInfo.Driver == _driverOfSupportedProtocol && _driverOfSupportedProtocol != null)
                            {
                                _stateMachine.Fire(_tagConnectedTrigger, tagInfo);
                            }
                        }
                    }
                    break;
            }

            RaiseStateChangedEvent();
        }

        /// <summary>
        /// _savedTagInfo is filled only while it is empty, so a target saved earlier survives later
        /// disconnects; the current tag and the cache are then cleared.
        /// </summary>
        private void OnTransitionFromTagDisconnectedToFormattingAndFail()
        {
            lock (_lock)
            {
                if (_savedTagInfo == null)
                {
                    _savedTagInfo = _tagInfo;
                }
                _tagInfo = null;
                DataCache = null;
            }
        }

        private void OnTransitionFromTagDisconnectedToWritingAndFailAndWaitingForTagToWrite()
        {
            lock (_lock)
            {
                if (_savedTagInfo == null)
                {
                    _savedTagInfo = _tagInfo;
                }
                _tagInfo = null;
                DataCache = null;
            }
        }

        /// <summary>
        /// Unlike the other disconnect callbacks, this one leaves _savedTagInfo untouched, so the
        /// tag the write is waiting for is still known.
        /// </summary>
        private void OnTransitionFromTagDisconnectedToWritingTagAndDifferentTagConnectedAndWaitingForTagToWrite()
        {
            lock (_lock)
            {
                _tagInfo = null;
                DataCache = null;
            }
        }

        /// <summary>
        /// Records the target tag of a failed write, so Retry and later TagConnected events can
        /// compare UIDs against it.
        /// </summary>
        private void OnTransitionFromErrorByReadingOrWritingTagToWritingAndFail()
        {
            lock (_lock)
            {
                if (_savedTagInfo == null)
                {
                    _savedTagInfo = _tagInfo;
                }
            }
        }

        /// <summary>
        /// The tag is accepted when no write target is saved, or when its UID equals the saved one,
        /// which also clears the saved entry. A different UID fires DifferentTagConnected after the
        /// lock is released.
        /// </summary>
        private void OnTransitionFromTagConnectedToWritingTag(TagInfo ti)
        {
            var aDifferentTagIsConnected = false;
            lock (_lock)
            {
                if (_savedTagInfo != null)
                {
                    if (_savedTagInfo.UID.ArrayEquals(ti.UID))
                    {
                        _tagInfo = ti;
                        _savedTagInfo = null;
                    }
                    else
                    {
                        aDifferentTagIsConnected = true;
                    }
                }
                else
                {
                    _tagInfo = ti;
                }
            }
            if (aDifferentTagIsConnected)
            {
                _stateMachine.Fire(TitrationRfidControllerStateTrigger.DifferentTagConnected);
            }
        }

        private void OnTransitionFromTagConnectedToWritingTagAndFail(TagInfo ti)
        {
            lock (_lock)
            {
                _tagInfo = ti;
            }
        }

        private void OnTransitionFromTagConnectedToFormattingTagAndFail(TagInfo ti)
        {
            lock (_lock)
            {
                _tagInfo = ti;
            }
        }

        private void OnEntryFromTagReadingCompleteToFormattingTag(byte[] tagData)
        {
            _stateMachine.Fire(TitrationRfidControllerStateTrigger.FormattingTagComplete);
        }

        private void OnEntryFromTagReadingCompleteToWritingTag(byte[] tagData)
        {
            _stateMachine.Fire(TitrationRfidControllerStateTrigger.WritingTagComplete);
        }

        /// <summary>
        /// Checks a format by its read-back. Bytes that IsEmpty accepts become the cache, stamped
        /// with the current tag's UID; anything else clears the cache and fires
        /// ErrorByReadingOrWritingTag, which leads to FormattingTagFailed.
        /// </summary>
        private void OnTransitionFromTagReadingCompleteToFormattingTag(byte[] tagData)
        {
            if (tagData.IsEmpty())
            {
                DataCache = RfidTagDataAdapter.FromByteArray(tagData);
                lock (_lock)
                {
                    DataCache.Uid = _tagInfo.UID;
                }
            }
            else
            {
                DataCache = null;
                _stateMachine.Fire(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag);
            }
        }

        /// <summary>
        /// Verifies a write. A UID that differs from the saved target fires DifferentTagConnected.
        /// Otherwise the read-back is parsed and compared with the data given to Write: a match is
        /// cached with the UID and the pending data is forgotten, while a mismatch clears the cache
        /// and fires ErrorByReadingOrWritingTag, leading to WritingTagFailed.
        /// </summary>
        private void OnTransitionFromTagReadingCompleteToWritingTag(byte[] tagData)
        {
            TagInfo ti;
            TagInfo savedTagInfo;
            RfidTagData tagDataToWrite;
            lock (_lock)
            {
                // Copied under the lock so the checks below work on one consistent set of values.
                savedTagInfo = _savedTagInfo;
                ti = _tagInfo;
                tagDataToWrite = _tagDataToWrite;
            }
            if (savedTagInfo != null && !ti.UID.ArrayEquals(savedTagInfo.UID))
            {
                _stateMachine.Fire(TitrationRfidControllerStateTrigger.DifferentTagConnected);
                return;
            }
            if (tagDataToWrite.Equals(RfidTagDataAdapter.FromByteArray(tagData)))
            {
                DataCache = RfidTagDataAdapter.FromByteArray(tagData);
                // Uid is set on the object just stored, which the getter returns as is because it
                // is not null.
                DataCache.Uid = ti.UID;
                lock (_lock)
                {
                    _tagDataToWrite = null;
                }
            }
            else
            {
                DataCache = null;
                _stateMachine.Fire(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag);
            }
        }

        /// <summary>
        /// A finished zero-write is read back here; a failed read fires ErrorByReadingOrWritingTag
        /// and leaves the retry counter alone.
        /// </summary>
        private void OnEntryFromTagWritingCompleteToFormattingTag()
        {
            ReserveAndReadRfidTag(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag, false, nameof(OnEntryFromTagWritingCompleteToFormattingTag));
        }

        private void OnEntryFromTagWritingCompleteToWritingTag()
        {
            ReserveAndReadRfidTag(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag, false, nameof(OnEntryFromTagWritingCompleteToWritingTag));
        }

        /// <summary>
        /// When the arriving tag's UID equals the recorded one, the recorded info is replaced by
        /// the saved target and the block is zeroed again; any other tag fires
        /// DifferentTagConnected.
        /// </summary>
        private void OnEntryFromTagConnectedToFormattingTag(TagInfo ti)
        {
            var sameTagConnected = false;
            lock (_lock)
            {
                if (_tagInfo != null && _tagInfo.UID.ArrayEquals(ti.UID))
                {
                    _tagInfo = _savedTagInfo;
                    sameTagConnected = true;
                }
            }
            if (sameTagConnected)
            {
                ReserveAndWriteEmptyRfidTag(nameof(OnEntryFromTagConnectedToFormattingTag));
            }
            else
            {
                _stateMachine.Fire(TitrationRfidControllerStateTrigger.DifferentTagConnected);
            }
        }

        /// <summary>
        /// Restores the saved target as the current tag when the arriving UID matches it; this
        /// reads _savedTagInfo without a null check.
        /// </summary>
        private void OnTransitionFromTagConnectedToFormattingTag(TagInfo ti)
        {
            lock (_lock)
            {
                if (_savedTagInfo.UID.ArrayEquals(ti.UID))
                {
                    _tagInfo = _savedTagInfo;
                }
            }
        }

        /// <summary>
        /// A retry is carried out only on the tag that failed; a UID that differs from the saved
        /// target fires DifferentTagConnected.
        /// </summary>
        private void OnTransitionFromRetryToWritingTag()
        {
            var sameTagConnected = false;
            lock (_lock)
            {
                sameTagConnected = _tagInfo.UID.ArrayEquals(_savedTagInfo.UID);
            }
            if (!sameTagConnected)
            {
                _stateMachine.Fire(TitrationRfidControllerStateTrigger.DifferentTagConnected);
            }
        }

        /// <summary>
        /// Sends the pending Write data again, read under the lock, after a retry or reconnect.
        /// </summary>
        private void OnEntryFromRetryOrTagConnectedToWritingTag()
        {
            RfidTagData dataToWrite;
            lock (_lock)
            {
                dataToWrite = _tagDataToWrite;
            }
            ReserveAndWriteRfidTag(dataToWrite, nameof(OnEntryFromRetryOrTagConnectedToWritingTag));
        }

        private void OnEntryFromRetryToFormattingTag()
        {
            ReserveAndWriteEmptyRfidTag(nameof(OnEntryFromRetryToFormattingTag));
        }

        /// <summary>
        /// Stores the data before writing, so retries, reconnects and the read-back comparison all
        /// use the same object.
        /// </summary>
        private void OnEntryFromStartWritingTagToWritingTag(RfidTagData rfidTagData)
        {
            lock (_lock)
            {
                _tagDataToWrite = rfidTagData;
            }
            ReserveAndWriteRfidTag(rfidTagData, nameof(OnEntryFromStartWritingTagToWritingTag));
        }

        /// <summary>
        /// Formatting is skipped when the cached data already has type EmptyTag:
        /// FormattingTagComplete is fired at once and the machine returns to TagRead.
        /// </summary>
        private void OnEntryFromStartFormattingTagToFormattingTag()
        {
            if (DataCache != null && DataCache.RfidTagDataType != RfidTagDataType.EmptyTag)
            {
                ReserveAndWriteEmptyRfidTag(nameof(OnEntryFromStartFormattingTagToFormattingTag));
            }
            else
            {
                _stateMachine.Fire(TitrationRfidControllerStateTrigger.FormattingTagComplete);
            }
        }

        /// <summary>
        /// While _readTryCounter is below 5 it is raised by one and the read restarted; at 5 it is
        /// reset to 0 and ErrorByInitialReading moves to ReadingTagFailed. Starting from 0, five
        /// re-reads are made and the sixth error gives up.
        /// </summary>
        private void OnEntryFromErrorByReadingOrWritingTagToReadingTag()
        {
            var hasMoreTries = false;
            const int retryCount = 5;
            lock (_lock)
            {
                hasMoreTries = (_readTryCounter < retryCount);
                if (hasMoreTries)
                {
                    _readTryCounter++;
                }
                else
                {
                    _readTryCounter = 0;
                }
            }
            if (hasMoreTries)
            {
                ReserveAndReadRfidTag(TitrationRfidControllerStateTrigger.ErrorByInitialReading, true, 
                    nameof(OnEntryFromErrorByReadingOrWritingTagToReadingTag));
            }
            else
            {
                _stateMachine.Fire(TitrationRfidControllerStateTrigger.ErrorByInitialReading);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails")]
        private void OnEntryFromStartAutomaticallyReadingTagToReadingTag()
        {
            StartReadingTag();
        }

        private void OnEntryFromCancelToReadingTag()
        {
            StartReadingTag();
        }

        /// <summary>
        /// Every fresh read starts its retry count at 0. RPC and framework failures of this read
        /// fire ErrorByInitialReading and reset the counter, while an RfidReadWriteException
        /// becomes ErrorByReadingOrWritingTag and so takes the retry path in ReadingTag.
        /// </summary>
        private void StartReadingTag()
        {
            lock (_lock)
            {
                _readTryCounter = 0;
            }
            ReserveAndReadRfidTag(TitrationRfidControllerStateTrigger.ErrorByInitialReading, true, nameof(StartReadingTag));
        }

        /// <summary>
        /// Records the arriving tag; ReserveRfidTag reads the UID to reserve from _tagInfo.
        /// </summary>
        private void OnTransitionToReadingTag(TagInfo ti)
        {
            lock (_lock)
            {
                _tagInfo = ti;
            }
        }

        private void OnTransitionToWritingTagAndPreparingToWrite(TagInfo ti)
        {
            lock (_lock)
            {
                _tagInfo = ti;
            }
        }

        private void OnTransitionToWritingTagAndDifferentTagConnectedAndReadingTag(TagInfo ti)
        {
            lock (_lock)
            {
                _tagInfo = ti;
            }
        }

        private void OnEntryFromTagConnectedToWritingTagAndPreparingToWrite()
        {
            StartReadingTag();
        }

        private void OnEntryFromTagConnectedToWritingTagAndDifferentTagConnectedAndReadingTag()
        {
            StartReadingTag();
        }

        private void OnEntryFromTagConnectedToWritingTagAndFail()
        {
            StartReadingTag();
        }

        /// <summary>
        /// Entering idle forgets the current tag, the saved tag and the cached data.
        /// </summary>
        private void OnTransitionToIdle()
        {
            lock (_lock)
            {
                _tagInfo = null;
                _savedTagInfo = null;
            }
            DataCache = null;
        }

        /// <summary>
        /// A connect first fires a disconnect, so the machine passes through a reader-disconnected
        /// state before RfidTagReaderConnected and protocol data is fetched afresh. Connection
        /// states other than these two are ignored.
        /// </summary>
        private void OnRfidReaderServiceExternalRfidReaderConnectionStateChanged(
            object sender, ExternalReaderConnectionStateChangedEventArgs externalReaderConnectionStateChangedEventArgs)
        {
            if (externalReaderConnectionStateChangedEventArgs.ReaderConnectionState == ExternalReaderConnectionState.Connected)
            {
                RfidTagReaderDisconnected();
                RfidTagReaderConnected();
            }
            else if (externalReaderConnectionStateChangedEventArgs.ReaderConnectionState == ExternalReaderConnectionState.Disconnected)
            {
                RfidTagReaderDisconnected();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Protocol support and driver are queried before the trigger fires, because Transitioned
        /// and HandleTagConnectionStateChanged read these fields.
        /// </summary>
        private void RfidTagReaderConnected()
        {
            _isProtocolSupported = _rfidReaderService.IsProtocolSupported(Type, SupportedProtocol);
            _driverOfSupportedProtocol = _rfidReaderService.GetDriverOfProtocol(Type, SupportedProtocol);
            _stateMachine.Fire(TitrationRfidControllerStateTrigger.RfidTagReaderConnected);
        }

        /// <summary>
        /// Clearing the driver makes HandleTagConnectionStateChanged drop tag events until the
        /// reader connects again.
        /// </summary>
        private void RfidTagReaderDisconnected()
        {
            _isProtocolSupported = false;
            _driverOfSupportedProtocol = null;
            _stateMachine.Fire(TitrationRfidControllerStateTrigger.RfidTagReaderDisconnected);
        }

        /// <summary>
        /// The public entry points only queue a trigger on the worker and return, and the outcome
        /// arrives through StateChanged. A trigger not permitted in the current state is handled by
        /// UnhandledTrigger.
        /// </summary>
        public void Write(RfidTagData rfidTagData)
        {
            _worker.DoTask(delegate { _stateMachine.Fire(_startWritingTagTrigger, rfidTagData); });
        }

        public void FormatRfidTag()
        {
            _worker.DoTask(() => _stateMachine.Fire(TitrationRfidControllerStateTrigger.StartFormattingTag));
        }

        public void Cancel()
        {
            _worker.DoTask(() => _stateMachine.Fire(TitrationRfidControllerStateTrigger.Cancel));
        }

        public void Retry()
        {
            _worker.DoTask(() => _stateMachine.Fire(TitrationRfidControllerStateTrigger.Retry));
        }

        /// <summary>
        /// Reserves the current tag by UID and needs _tagInfo to be set. On success the reservation
        /// id goes to onTagReserved, whose read or write completion releases it; on failure the
        /// error is logged and ErrorByReadingOrWritingTag is queued.
        /// </summary>
        private void ReserveRfidTag(Action<Guid> onTagReserved, string callerName)
        {
            byte[] tagUid;
            lock (_lock)
            {
                tagUid = _tagInfo.UID;
            }
            _rfidReaderService.ReserveRfidTag(
                Type, tagUid, RfidReservationTimeout, reservationResult =>
                    {
                        reservationResult.HandleWithNotCompleted(completedResult => onTagReserved(completedResult.Result),
                                                                 notCompletedResult =>
                                                                     {
                                                                         HandleFailedReserveRfidTagResult(notCompletedResult, callerName);
                                                                         _worker.DoTask(
                                                                             () => _stateMachine.Fire(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag));
                                                                     });
                    });
        }

        #region Write Tag

        /// <summary>
        /// Formatting writes zero bytes from address 0: for a tag reporting Size 48 the block holds
        /// 48 zeros, and for Size 512 it holds 128.
        /// </summary>
        private void ReserveAndWriteEmptyRfidTag(string callerName)
        {
            TagDataBlock tagDataBlock;
            int dataSize;
            DataBlockDefinition dataBlockDefinition;
            lock (_lock)
            {
                dataSize = Math.Min((int)_tagInfo.Size, MaximumTagDataSize);
                dataBlockDefinition = new DataBlockDefinition { Address = 0, Size = dataSize };
                tagDataBlock = new TagDataBlock { Data = new byte[dataSize], Definition = dataBlockDefinition };
            }
            ReserveAndWriteRfidTag(tagDataBlock, callerName);
        }

        /// <summary>
        /// Serializes the data and writes it from address 0 at its full length; this length is not
        /// capped by MaximumTagDataSize.
        /// </summary>
        private void ReserveAndWriteRfidTag(RfidTagData rfidTagData, string callerName)
        {
            var byteArray = RfidTagDataAdapter.ToByteArray(rfidTagData);
            var tagDataBlock = new TagDataBlock { Data = byteArray, Definition = new DataBlockDefinition { Address = 0, Size = byteArray.Length } };
            ReserveAndWriteRfidTag(tagDataBlock, callerName);
        }

        private void ReserveAndWriteRfidTag(TagDataBlock tagDataBlock, string callerName)
        {
            ReserveRfidTag(reservationId => WriteRfidTag(reservationId, tagDataBlock, callerName), callerName);
        }

        private void WriteRfidTag(Guid reservationId, TagDataBlock tagDataBlock, string callerName)
        {
            var tagDataBlocks = new[] { tagDataBlock };
            _rfidReaderService.WriteTagData(reservationId, tagDataBlocks, writeTagDataResult => OnRfidReaderTagDataWritten(reservationId, writeTagDataResult, callerName));
        }

        /// <summary>
        /// The reservation is released before the result is examined, on success and failure alike.
        /// RPC errors and framework errors other than cancellation are logged, and after a caught
        /// failure ErrorByReadingOrWritingTag is queued.
        /// </summary>
        private void OnRfidReaderTagDataWritten(Guid reservationId, AsyncResult<CommandState> writeTagDataResult, string callerName)
        {
            _rfidReaderService.ReleaseRfidTag(reservationId);
            writeTagDataResult.HandleWithNotCompleted(
                completedResult => HandleTagDataWriteSucceeded(completedResult.Result), notCompletedResult =>
                    {
                        try
                        {
                            notCompletedResult.RethrowException();
                        }
                        catch (RpcException)
                        {
                            Logger.Warn(StringHelper.Format("TagWriteData in '{0}' failed.", callerName), notCompletedResult.Exception);
                        }
                        catch (SpectraException)
                        {
                            if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                            {
                                Logger.Warn(StringHelper.Format("TagWriteData in '{0}' failed.", callerName), notCompletedResult.Exception);
                            }
                        }
                        _worker.DoTask(() => _stateMachine.Fire(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag));
                    });
        }

        /// <summary>
        /// A completed command counts as success only when its state is Ok;
        /// InternalWritingTagComplete then starts the read-back by re-entering WritingTag or
        /// FormattingTag.
        /// </summary>
        private void HandleTagDataWriteSucceeded(CommandState commandState)
        {
            _worker.DoTask(
                delegate
                    {
                        if (commandState == CommandState.Ok)
                        {
                            _stateMachine.Fire(TitrationRfidControllerStateTrigger.InternalWritingTagComplete);
                        }
                        else
                        {
                            _stateMachine.Fire(TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag);
                        }
                    });
        }

        #endregion

        #region Read Tag

        private void ReserveAndReadRfidTag(
            TitrationRfidControllerStateTrigger controllerStateTrigger, bool resetTryCounterOnException, string callerName)
        {
            ReserveRfidTag(reservationId => ReadRfidTag(reservationId, controllerStateTrigger, resetTryCounterOnException, callerName), callerName);
        }

        /// <summary>
        /// Reads one block from address 0, sized as the smaller of the tag's Size and 128, with the
        /// size taken under the lock.
        /// </summary>
        private void ReadRfidTag(Guid reservationId, TitrationRfidControllerStateTrigger controllerStateTrigger, 
            bool resetTryCounterOnException, string callerName)
        {
            DataBlockDefinition[] dataBlockDefinitions;
            int dataSize;
            lock (_lock)
            {
                dataSize = Math.Min((int)_tagInfo.Size, MaximumTagDataSize);
                dataBlockDefinitions = new[] { new DataBlockDefinition { Address = 0, Size = dataSize } };
            }
            // Caution:
            // After ReadTagData the tagInfo could change, for example in case of formatting tag.
            // With saving the old uid in readTagDataCallback, the read data is easy to delete, because we have a local copy.
            _rfidReaderService.ReadTagData(reservationId, dataBlockDefinitions, 
                readTagDataResult => OnRfidReaderTagDataRead(reservationId, readTagDataResult, controllerStateTrigger, resetTryCounterOnException, callerName));
        }

        /// <summary>
        /// Only logs; the caller queues the error trigger. Cancellation is not logged.
        /// </summary>
        private static void HandleFailedReserveRfidTagResult(AsyncResult notCompletedResult, string callerName)
        {
            try
            {
                notCompletedResult.RethrowException();
            }
            catch (RpcException)
            {
                Logger.Warn(StringHelper.Format("ReserveRfidTag in '{0}' failed.", callerName), notCompletedResult.Exception);
            }
            catch (SpectraException)
            {
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.Warn(StringHelper.Format("ReserveRfidTag in '{0}' failed.", callerName), notCompletedResult.Exception);
                }
            }
        }

        /// <summary>
        /// The reservation is released first, and a successful read must return exactly one block,
        /// as Single requires. On failure an RfidReadWriteException replaces the given trigger with
        /// ErrorByReadingOrWritingTag. RPC and other framework errors keep the given trigger and,
        /// if requested, reset the retry counter.
        /// </summary>
        private void OnRfidReaderTagDataRead(Guid reservationId, AsyncResult<IEnumerable<TagDataBlock>> readTagDataResult, 
            TitrationRfidControllerStateTrigger readFailedControllerStateTrigger,
            bool resetTryCounterOnException, string callerName)
        {
            _rfidReaderService.ReleaseRfidTag(reservationId);
            readTagDataResult.HandleWithNotCompleted(completedResult => HandleTagDataReadSucceeded(completedResult.Result.Single()),
                                                     notCompletedResult =>
                                                         {
                                                             try
                                                             {
                                                                 notCompletedResult.RethrowException();
                                                             }
                                                             catch (RpcException)
                                                             {
                                                                 if (resetTryCounterOnException)
                                                                 {
                                                                     lock (_lock)
                                                                     {
                                                                         _readTryCounter = 0;
                                                                     }
                                                                 }
                                                                 Logger.Warn(StringHelper.Format("TagReadData in '{0}' failed.", callerName), 
                                                                     notCompletedResult.Exception);
                                                             }
                                                             catch (RfidReadWriteException exception)
                                                             {
                                                                 Logger.Warn(
                                                                    StringHelper.Format("TagReadData in '{0}' failed, command state: '{1}'.", callerName, exception.CommandState), exception);
                                                                 readFailedControllerStateTrigger = TitrationRfidControllerStateTrigger.ErrorByReadingOrWritingTag;
                                                             }
                                                             catch (SpectraException)
                                                             {
                                                                 if (resetTryCounterOnException)
                                                                 {
                                                                     lock (_lock)
                                                                     {
                                                                         _readTryCounter = 0;
                                                                     }
                                                                 }
                                                                 if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                                                                 {
                                                                     Logger.Warn(StringHelper.Format("TagReadData in '{0}' failed.", callerName), 
                                                                         notCompletedResult.Exception);
                                                                 }
                                                             }
                                                             _worker.DoTask(() => _stateMachine.Fire(readFailedControllerStateTrigger));
                                                         });
        }

        /// <summary>
        /// Parses the block on the worker, stamps it with the current UID and validates it. It
        /// fires ReadingTagComplete with the bytes, unless the data is a method card seen outside
        /// ReadingTagAfterWritingTagFailed, which fires TagHasNotSupportedFormat instead.
        /// </summary>
        private void HandleTagDataReadSucceeded(TagDataBlock tagDataBlock)
        {
            _worker.DoTask(
                delegate
                    {
                        TagInfo tiLocalVariable;
                        lock (_lock)
                        {
                            tiLocalVariable = _tagInfo;
                        }
                        // The tagInfo may be null, in which case the read data is outdated.
                        if (tiLocalVariable != null)
                        {
                            // Copied to an array, so the bytes parsed here are the same ones
                            // passed with ReadingTagComplete for the later comparison.
                            var data = tagDataBlock.Data.ToArray();
                            DataCache = RfidTagDataAdapter.FromByteArray(data);
                            DataCache.Uid = tiLocalVariable.UID;

                            VerifyDatacache();

                            if (
                                DataCache.RfidTagDataType == RfidTagDataType.MethodCardTag &&
                                State != TitrationRfidControllerState.ReadingTagAfterWritingTagFailed)
                            {
                                _stateMachine.Fire(TitrationRfidControllerStateTrigger.TagHasNotSupportedFormat);
                            }
                            else
                            {
                                _stateMachine.Fire(_readingTagCompleteTrigger, data);
                            }
                        }
                    });
        }

        /// <summary>
        /// Titration data is downgraded to UnknownTag when density or correction factor fails
        /// validation, a non-empty message meaning failure; other data types pass unchanged.
        /// </summary>
        private void VerifyDatacache()
        {
            var titrationRfidTagData = DataCache as TitrationRfidTagData;
            if (titrationRfidTagData != null)
            {
                var validationResultDensity = MethodsValidation.ValidateTitrationDensity(titrationRfidTagData.Density);
                if (!string.IsNullOrEmpty(validationResultDensity))
                {
                    titrationRfidTagData.RfidTagDataType = RfidTagDataType.UnknownTag;
                }

                var validationResultFactor = MethodsValidation.ValidateTitrationFactor(titrationRfidTagData.CorrectionFactor);
                if (!string.IsNullOrEmpty(validationResultFactor))
                {
                    titrationRfidTagData.RfidTagDataType = RfidTagDataType.UnknownTag;
                }
            }
        }
        #endregion 

        /// <summary>
        /// Runs on the worker. Events from the other reader type, or with a driver other than the
        /// supported protocol's, or while no driver is known, are ignored.
        /// </summary>
        private void HandleTagConnectionStateChanged(RfidReaderType readerType, TagInfo tagInfo)
        {
            _worker.DoTask(
                delegate
                    {
                        if (readerType != Type ||
                            tagInfo.Driver != _driverOfSupportedProtocol || _driverOfSupportedProtocol == null)
                        {
                            return;
                        }

                        if (tagInfo.TagConnState == TagConnState.Connected)
                        {
                            _stateMachine.Fire(_tagConnectedTrigger, tagInfo);
                        }
                        else
                        {
                            _stateMachine.Fire(TitrationRfidControllerStateTrigger.TagDisconnected);
                        }
                    });
        }

        /// <summary>
        /// Only a tag resting in TagRead is reread; the read is started here because ReadingTag has
        /// no entry action for TagDataUpdated.
        /// </summary>
        private void OnRfidReaderServiceTagDataUpdated(object sender, TagDataUpdatedEventArgs e)
        {
            _worker.DoTask(
                delegate
                    {
                        if (State == TitrationRfidControllerState.TagRead)
                        {
                            StartReadingTag();
                            _stateMachine.Fire(TitrationRfidControllerStateTrigger.TagDataUpdated);
                        }
                    });
        }

        private void RaiseStateChangedEvent()
        {
            StateChanged.WhenNotNull(handler => handler(this, new TitrationRfidControllerStateChangedEventArgs(CreateSnapshot())));
        }

        /// <summary>
        /// All values are read under one lock so the snapshot is consistent; the nested locks taken
        /// by the getters are reentrant.
        /// </summary>
        public TitrationRfidControllerSnapshot CreateSnapshot()
        {
            TitrationRfidControllerSnapshot snapshot;
            lock (_lock)
            {
                snapshot = new TitrationRfidControllerSnapshot(IsTagConnected, DataCache, State, StateTrigger);
            }
            return snapshot;
        }

        private static IFileSystem FileSystem
        {
            get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
        }

        /// <summary>
        /// Guard for writing to an unsupported tag: asks the IFileSystem from ServiceLocator
        /// whether a fixed file path exists.
        /// </summary>
        private static bool IsDeveloperStickAvailable()
        {
            return FileSystem.File.Exists(@"\windows\regedit.exe");
        }
        #endregion

        #region Dispose Patter Members

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// StateChanged is cleared first, so subscribers are not notified of the final disconnect.
        /// When that trigger reaches a reader-disconnected state, Transitioned also clears the
        /// cached data.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            StateChanged = null;
            RfidTagReaderDisconnected();
            ReleaseResources();
        }

        private void ReleaseResources()
        {
            // Mirrors SetActualReaderType, which subscribes only for an external reader.
            if (Type == RfidReaderType.External)
            {
                _rfidReaderService.ExternalReaderConnectionStateChanged -= OnRfidReaderServiceExternalRfidReaderConnectionStateChanged;
            }
            _rfidReaderService.TagDataUpdated -= OnRfidReaderServiceTagDataUpdated;
            _rfidTagEventSource.UnsubscribeForTagConnectionStateChangedNotifications(HandleTagConnectionStateChanged);
        }
        #endregion
    }
}
