/*
 * Tracks which dosing heads are attached and runs the asynchronous read, update and write
 * sequences on the RFID tag data of powder, powder test and liquid heads, and also loads and saves
 * the head label print settings. Each sequence reserves the head's data source through the
 * matching data service, chains its reads and writes through AsyncResult callbacks, and releases
 * the reservation before handing the result to the caller's callback. In OperationState.LabX,
 * powder and liquid writes take a raw snapshot of both tag blocks before and after writing and
 * raise DosingHeadUserDataChanged with the pair; the before-snapshot is cached per tag UID in
 * _rawDosingHeadDataBeforeWrite until an edit or copy clears it. HandleDosingHeadAdded and
 * HandleDosingHeadRemoved keep the connected-head dictionary and the head on the dosing module
 * under _lock, and viewing reads set IsDosingHeadInvalid from validation.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
   #region Using-Directives
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Diagnostics.CodeAnalysis;
   using System.Globalization;
   using System.Linq;

   using log4net;

   using PRIRONOR.DaVinci.Base;
   using PRIRONOR.DaVinci.Base.Helpers;
   using PRIRONOR.DaVinci.Base.Localization;
   using PRIRONOR.DaVinci.Base.Threading;
   using PRIRONOR.DaVinci.BusinessLogic.Application;
   using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
   using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
   using PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing;
   using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
   using PRIRONOR.DaVinci.BusinessLogic.Rfid;
   using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
   using PRIRONOR.DaVinci.BusinessLogic.Settings;
   using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
   using PRIRONOR.DaVinci.Database;
   using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
   using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
   using PRIRONOR.Spectra.BaseFramework;
   using PRIRONOR.Spectra.BaseFramework.Exceptions;
   using PRIRONOR.Spectra.BaseFramework.Transactions;
   using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
   #endregion

   /// <summary>
   /// Implements IDisposable: disposing unsubscribes from and then disposes the RFID reader service
   /// passed to the constructor, after which external reader state changes are no longer forwarded
   /// to this class's subscribers.
   /// </summary>
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
   public class DosingHeadConfigurationService : IDosingHeadConfigurationService, IDisposable
   {
      #region Fields
      private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingHeadConfigurationService));

      /// <summary>
      /// Monitor object guarding _isDosingHeadInvalid, _connectedHeadOnDosingModule and the changes
      /// HandleDosingHeadAdded and HandleDosingHeadRemoved make to _connectedDosingHeads. Monitor
      /// locks are reentrant, so the IsDosingHeadInvalid setter can be called while the lock is
      /// already held.
      /// </summary>
      private readonly object _lock = new object();

      private readonly IRfidReaderService _rfidReaderService;

      private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;

      private readonly IPowderDosingTestHeadDataService _powderDosingTestHeadDataService;

      private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;

      private readonly IMinWeighTestHeadDataService _minWeighTestHeadDataService;

      private readonly IServiceHeadDataService _serviceHeadDataService;

      private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;

      private readonly IModulesDosingSettings _modulesDosingSettings;

      private readonly IAuditTrailService _auditTrailService;

      private readonly ILocalization _localization;

      private readonly IDaVinciApplication _application;

      private readonly IDosingModuleService _dosingModuleService;

      /// <summary>
      /// Keyed by the headId Guid given to HandleDosingHeadAdded, so each id has at most one entry;
      /// an add for an id already present is logged and ignored.
      /// </summary>
      private readonly Dictionary<Guid, DosingHeadDescriptor> _connectedDosingHeads;

      /// <summary>
      /// Set by the viewing reads from the validation result and reset to false whenever any head
      /// is removed.
      /// </summary>
      private bool _isDosingHeadInvalid;

      /// <summary>
      /// Descriptor of the most recently added head whose location was DosingModule; null until
      /// such a head is added, and set back to null when that head's id is removed.
      /// </summary>
      private DosingHeadDescriptor _connectedHeadOnDosingModule;

      /// <summary>
      /// Before-write snapshot of both tag blocks, keyed by the tag UID it was read from. The
      /// default value has a null Key, which GetRawDosingHeadDataBeforeWrite treats as nothing
      /// cached.
      /// </summary>
      private KeyValuePair<byte[], RawDosingHeadData> _rawDosingHeadDataBeforeWrite;

      /// <summary>
      /// Starts as the reader service's state at construction and is then overwritten by each state
      /// change event.
      /// </summary>
      private ExternalReaderConnectionState _externalReaderConnectionState;

      /// <summary>
      /// Volatile so the event handler, which may run on another thread, sees the flag as soon as
      /// Dispose sets it.
      /// </summary>
      private volatile bool _disposed;
      #endregion

      #region Constructors
      /// <summary>
      /// Every dependency is passed through ThrowIfNull with its parameter name before any field is
      /// used, then the empty head dictionary is created and the reader event is hooked up.
      /// </summary>
      public DosingHeadConfigurationService(IPowderDosingHeadDataService powderDosingHeadDataService, IPowderDosingTestHeadDataService powderDosingTestHeadDataService, ILiquidDosingHeadDataService liquidDosingHeadDataService, IMinWeighTestHeadDataService minWeighTestHeadDataService, IServiceHeadDataService serviceHeadDataService, IRfidReaderService rfidReaderService, ILockTransactionScopeFactory lockTransactionScopeFactory, IModulesDosingSettings modulesDosingSettings, IAuditTrailService auditTrailService, ILocalization localization, IDaVinciApplication application, IDosingModuleService dosingModuleService)
      {
         _powderDosingHeadDataService = powderDosingHeadDataService.ThrowIfNull("powderDosingHeadDataService");
         _powderDosingTestHeadDataService = powderDosingTestHeadDataService.ThrowIfNull("powderDosingTestHeadDataService");
         _liquidDosingHeadDataService = liquidDosingHeadDataService.ThrowIfNull("liquidDosingHeadDataService");
         _minWeighTestHeadDataService = minWeighTestHeadDataService.ThrowIfNull("minWeighTestHeadDataService");
         _serviceHeadDataService = serviceHeadDataService.ThrowIfNull("serviceHeadDataService");
         _rfidReaderService = rfidReaderService.ThrowIfNull("rfidReaderService");
         _lockTransactionScopeFactory = lockTransactionScopeFactory.ThrowIfNull("lockTransactionScopeFactory");
         _modulesDosingSettings = modulesDosingSettings.ThrowIfNull("modulesDosingSettings");
         _auditTrailService = auditTrailService.ThrowIfNull("auditTrailService");
         _localization = localization.ThrowIfNull("localization");
         _application = application.ThrowIfNull("application");
         _dosingModuleService = dosingModuleService.ThrowIfNull("dosingModuleService");

         _connectedDosingHeads = new Dictionary<Guid, DosingHeadDescriptor>();

         // Subscribing before copying the current state means a change raised between these two
         // lines is not missed: the handler updates the field and the read below picks up the same
         // latest state.
         _rfidReaderService.ExternalReaderConnectionStateChanged += OnRfidReaderServiceExternalReaderConnectionStateChanged;
         _externalReaderConnectionState = _rfidReaderService.ExternalReaderConnectionState;
      }
      #endregion

      #region Properties
      /// <summary>
      /// Both accessors take _lock, so a reader sees either the value before or after a viewing
      /// read or a removal changes it.
      /// </summary>
      public bool IsDosingHeadInvalid
      {
         get
         {
            lock(_lock)
            {
               return _isDosingHeadInvalid;
            }
         }
         // Private: only the viewing reads and HandleDosingHeadRemoved change the flag. Calling it
         // from HandleDosingHeadRemoved, which already holds _lock, works because the monitor is
         // reentrant.
         private set
         {
            lock(_lock)
            {
               _isDosingHeadInvalid = value;
            }
         }
      }

      /// <summary>
      /// True whenever the dosing module service reports any module type other than
      /// DosingModuleType.None.
      /// </summary>
      public bool IsDosingModuleActive => _dosingModuleService.ModuleType != DosingModuleType.None;

      /// <summary>
      /// Read under _lock; null when no head on the dosing module is registered.
      /// </summary>
      public DosingHeadDescriptor ConnectedHeadOnDosingModule
      {
         get
         {
            lock(_lock)
            {
               return _connectedHeadOnDosingModule;
            }
         }
      }

      public PowderAlgorithmParameterData DefaultPowderAlgorithmParameter => _powderDosingHeadDataService.DefaultAlgorithmParameter;

      public LiquidAlgorithmParameterData DefaultLiquidAlgorithmParameter => _liquidDosingHeadDataService.DefaultAlgorithmParameter;

      /// <summary>
      /// Returns the dictionary instance that HandleDosingHeadAdded and HandleDosingHeadRemoved
      /// modify; the getter itself takes no lock and makes no copy.
      /// </summary>
      public IDictionary<Guid, DosingHeadDescriptor> ConnectedDosingHeads => _connectedDosingHeads;

      /// <summary>
      /// Read without _lock; reflects the last value written by the constructor or by the reader
      /// event handler.
      /// </summary>
      public ExternalReaderConnectionState ExternalReaderConnectionState => _externalReaderConnectionState;
      #endregion

      #region Events
      /// <summary>
      /// Raised by OnAttachedDosingHeadPrepared with Finished or Failed at the end of each prepare
      /// sequence.
      /// </summary>
      public event EventHandler<DosingHeadInitializationStateChangedEventArgs> DosingHeadInitializationStateChanged;

      /// <summary>
      /// Raised only in OperationState.LabX after a powder or liquid write, carrying the tag UID,
      /// both blocks before and both blocks after the write, and the change type.
      /// </summary>
      public event EventHandler<DosingHeadUserDataChangedEventArgs> DosingHeadUserDataChanged;

      /// <summary>
      /// Raised on every add and on every removal, and fired while _lock is held.
      /// </summary>
      public event EventHandler<DosingHeadListChangedEventArgs> ConnectedDosingHeadListChanged;

      /// <summary>
      /// Forwards the reader service's event with the same args object, unless this instance has
      /// been disposed.
      /// </summary>
      public event EventHandler<ExternalReaderConnectionStateChangedEventArgs> ExternalReaderConnectionStateChanged;
      #endregion

      #region Methods
      #region Public Methods
      /// <summary>
      /// Registers an attached head: picks the data service for headType, looks up its common data,
      /// stores a descriptor and fires the list changed event. Duplicate ids and heads whose common
      /// data is already gone are logged and return without an event.
      /// </summary>
      public void HandleDosingHeadAdded(Guid headId, DosingHeadType headType, DosingHeadLocation dosingHeadLocation)
      {
         lock(_lock)
         {
            // A repeated add for the same id returns early, so the descriptor and the module head
            // stay as first registered and no second list event fires.
            if(_connectedDosingHeads.ContainsKey(headId))
            {
               Logger.WarnFormat("Dosing head (id: '{0}', type: '{1}', location: '{2}') has already been added.", headId, headType, dosingHeadLocation);
               return;
            }

            IDosingHeadDataService dosingHeadDataService;
            // Each supported head type maps to its own data service; only that service is asked
            // for the head's common data.
            switch(headType)
            {
               case DosingHeadType.Powder:
                  dosingHeadDataService = _powderDosingHeadDataService;
                  break;
               case DosingHeadType.PowderTest:
                  dosingHeadDataService = _powderDosingTestHeadDataService;
                  break;
               case DosingHeadType.Liquid:
                  dosingHeadDataService = _liquidDosingHeadDataService;
                  break;
               case DosingHeadType.MinWeighTest:
                  dosingHeadDataService = _minWeighTestHeadDataService;
                  break;
               case DosingHeadType.Service:
                  dosingHeadDataService = _serviceHeadDataService;
                  break;

               // Any other enum value throws; the lock is released by the lock statement as the
               // exception leaves it, and nothing has been changed yet.
               default:
                  throw new ArgumentOutOfRangeException("headType", StringHelper.Format("Value '{0}' of type '{1}' is not supported.", headType, typeof(DosingHeadType)));
            }

            var commonDosingHeadData = dosingHeadDataService.GetCommonDosingHeadData(headId);
            // A null result means the head was removed before this add was handled, so it is not
            // registered and no event is raised.
            if(commonDosingHeadData == null)
            {
               Logger.DebugFormat("Dosing head (id: '{0}', type: '{1}', location: '{2}') not available anymore and therefore not added.", headId, headType, dosingHeadLocation);
               return;
            }

            // The descriptor takes its designation and head ID from the common data read just
            // above, not from the caller.
            var newDosingHeadDescriptor = new DosingHeadDescriptor(headId, headType, commonDosingHeadData.HeadTypeDesignation, commonDosingHeadData.HeadId, dosingHeadLocation);
            _connectedDosingHeads.Add(headId, newDosingHeadDescriptor);

            // Checked first so the UID text is only formatted when debug output is enabled.
            if(Logger.IsDebugEnabled)
            {
               var message = StringHelper.Format("Dosing head (type: '{0}', UID: '{1}', head ID: '{2}', location: '{3}') added.", headType, ConvertTagUidToString(commonDosingHeadData.TagUid), commonDosingHeadData.HeadId, dosingHeadLocation);
               Logger.Debug(message);
            }

            // Any other location leaves _connectedHeadOnDosingModule untouched; a later module
            // head replaces the earlier one.
            if(dosingHeadLocation == DosingHeadLocation.DosingModule)
            {
               _connectedHeadOnDosingModule = newDosingHeadDescriptor;
            }

            // The event handlers run while _lock is still held. They can re-enter this class on
            // the same thread, but other threads needing _lock wait until the handlers return.
            var args = DosingHeadListChangedEventArgs.CreateAddToListEventArgs(headId, headType, dosingHeadLocation);
            FireDosingHeadListChanged(args);
         }
      }

      /// <summary>
      /// Unregisters a head and fires the remove event. An id that was never added is not an error:
      /// Dictionary.Remove just returns false and the event is still raised with the given id and
      /// location.
      /// </summary>
      public void HandleDosingHeadRemoved(Guid headId, DosingHeadLocation dosingHeadLocation)
      {
         lock(_lock)
         {
            // Only clears the module head when its id matches, so removing a head at another
            // location keeps the module head registered.
            if(_connectedHeadOnDosingModule != null && _connectedHeadOnDosingModule.HeadId == headId)
            {
               _connectedHeadOnDosingModule = null;
            }

            // Cleared for any removal, whichever head the flag was last computed for; the next
            // viewing read sets it again.
            IsDosingHeadInvalid = false;

            // The descriptor is looked up before the Remove call below, because after it the type
            // and UID for the log message would be gone.
            if(Logger.IsDebugEnabled)
            {
               DosingHeadDescriptor removedDosingHeadDescriptor;
               var success = _connectedDosingHeads.TryGetValue(headId, out removedDosingHeadDescriptor);
               if(success)
               {
                  var message = StringHelper.Format("Dosing head (type: '{0}', head ID: '{1}', location: '{2}') removed.", removedDosingHeadDescriptor.DosingHeadType, removedDosingHeadDescriptor.HeadUid, dosingHeadLocation);
                  Logger.Debug(message);
               }
            }

            // dosingHeadLocation is not used for lookup; only the id decides what is removed.
            _connectedDosingHeads.Remove(headId);

            var args = DosingHeadListChangedEventArgs.CreateRemoveFromListEventArgs(headId, dosingHeadLocation);
            FireDosingHeadListChanged(args);
         }
      }
      #endregion

      #region Private Methods
      /// <summary>
      /// Renders each byte as two uppercase hex digits with a 0x prefix, joined by a comma and a
      /// space; for example the bytes 4 and 161 become "0x04, 0xA1". An empty array gives an empty
      /// string.
      /// </summary>
      private static string ConvertTagUidToString(byte[] tagUid)
      {
         var uidText = string.Join(", ", tagUid.Select(value => string.Format(CultureInfo.InvariantCulture, "0x{0:X2}", value)).ToArray());
         return uidText;
      }

      /// <summary>
      /// Copies the delegate to a local first, so a handler unsubscribing between the null check
      /// and the call cannot leave a null delegate to invoke.
      /// </summary>
      private void FireDosingHeadInitializationStateChanged(DosingHeadInitializationState state)
      {
         var handler = DosingHeadInitializationStateChanged;
         handler.WhenNotNull(dosingHeadInitializationStateChanged =>
         {
            var args = new DosingHeadInitializationStateChangedEventArgs(state);
            dosingHeadInitializationStateChanged(this, args);
         });
      }

      private void FireDosingHeadListChanged(DosingHeadListChangedEventArgs args)
      {
         ConnectedDosingHeadListChanged.Raise(this, args);
      }

      /// <summary>
      /// Final step of every prepare sequence: a completed result fires Finished, any other outcome
      /// fires Failed, and in both cases the unchanged result is then passed to the caller's
      /// callback.
      /// </summary>
      private void OnAttachedDosingHeadPrepared(AsyncResult result, AsyncCallback onAttachedDosingHeadPrepared)
      {
         result.HandleWithNotCompleted(completedResult =>
         {
            FireDosingHeadInitializationStateChanged(DosingHeadInitializationState.Finished);
            onAttachedDosingHeadPrepared(result);
         },
            notCompletedResult =>
            {
               FireDosingHeadInitializationStateChanged(DosingHeadInitializationState.Failed);
               onAttachedDosingHeadPrepared(result);
            });
      }

      /// <summary>
      /// Supplies the tag contents as they were before a write. In OperationState.LabX it reuses
      /// the cached snapshot when its UID matches the reserved tag, otherwise reads both blocks
      /// from the tag; in other states it passes an empty RawDosingHeadData whose blocks are null.
      /// If the read fails, onReadDosingHeadBeforeWriteFailed gets the failed result after the
      /// reservation is released and writeDosingHeadData is never called.
      /// </summary>
      private void ReadDosingHeadBeforeWrite(Guid reservationId, IDosingHeadDataService dosingHeadDataService, AsyncCallback onReadDosingHeadBeforeWriteFailed, Action<RawDosingHeadData> writeDosingHeadData)
      {
         if(_application.OperationState == OperationState.LabX)
         {
            var tagUid = _rfidReaderService.GetTagUid(reservationId);
            // A cache hit skips the tag read entirely, so a retry on the same tag keeps the
            // snapshot taken before the first attempt rather than one that may already contain
            // partly written data.
            var rawDosingHeadDataBeforeWrite = GetRawDosingHeadDataBeforeWrite(tagUid);
            if(rawDosingHeadDataBeforeWrite != null)
            {
               writeDosingHeadData(rawDosingHeadDataBeforeWrite);
            }
            else
            {
               ReadDosingHeadData(reservationId, readDosingHeadResult =>
               {
                  HandleReadDosingHeadDataResult(readDosingHeadResult, tagUid, reservationId, dosingHeadDataService, onReadDosingHeadBeforeWriteFailed, writeDosingHeadData);
               });
            }
         }
         else
         {
            // Outside LabX the before-image is never used, because
            // NotifyDosingHeadDataChangeSuccess only raises its event in LabX.
            writeDosingHeadData(new RawDosingHeadData());
         }
      }

      /// <summary>
      /// Returns the cached snapshot only when a key is present and its bytes equal tagUid element
      /// by element; a different tag, or no cache, gives null.
      /// </summary>
      private RawDosingHeadData GetRawDosingHeadDataBeforeWrite(IEnumerable<byte> tagUid)
      {
         RawDosingHeadData rawDosingHeadDataBeforeWrite = null;

         if(_rawDosingHeadDataBeforeWrite.Key != null)
         {
            var uid = _rawDosingHeadDataBeforeWrite.Key;
            if(tagUid.SequenceEqual(uid))
            {
               rawDosingHeadDataBeforeWrite = _rawDosingHeadDataBeforeWrite.Value;
            }
         }

         return rawDosingHeadDataBeforeWrite;
      }

      /// <summary>
      /// Replaces the cache with the default pair, whose null Key makes the next
      /// ReadDosingHeadBeforeWrite read the tag again. The edit and copy entry points call it; the
      /// retry and prepare paths do not.
      /// </summary>
      private void ResetRawDosingHeadData()
      {
         _rawDosingHeadDataBeforeWrite = new KeyValuePair<byte[], RawDosingHeadData>();
      }

      /// <summary>
      /// On a successful read, the snapshot is cached under the tag UID before writing continues.
      /// On failure the reservation is released and the failed result goes to onHeadDataWritten.
      /// </summary>
      private void HandleReadDosingHeadDataResult(AsyncResult<RawDosingHeadData> readDosingHeadDataResult, byte[] tagUid, Guid reservationId, IDosingHeadDataService dosingHeadDataService, AsyncCallback onHeadDataWritten, Action<RawDosingHeadData> writeDosingHeadData)
      {
         readDosingHeadDataResult.HandleWithNotCompleted(completedResult =>
         {
            _rawDosingHeadDataBeforeWrite = new KeyValuePair<byte[], RawDosingHeadData>(tagUid, completedResult.Result);
            writeDosingHeadData(completedResult.Result);
         },
            failedResult =>
            {
               ReleaseDosingHeadReservationAndCallCallback(reservationId, dosingHeadDataService, readDosingHeadDataResult, onHeadDataWritten);
            });
      }

      /// <summary>
      /// Reads the tag again after a write so the change event can carry the new contents. The read
      /// happens whether or not the write succeeded; the outcome travels on in the result derived
      /// from writeResult, which is what the caller eventually receives.
      /// </summary>
      private void ReadDosingHeadAfterWrite(Guid reservationId, DosingHeadChangeType dosingHeadChangeType, AsyncResult writeResult, Action<AsyncResult, RawDosingHeadData> writeDosingHeadData)
      {
         if(_application.OperationState == OperationState.LabX)
         {
            // Derived from writeResult before the asynchronous read starts, and handed to
            // writeDosingHeadData on both the success and failure branches of the read.
            var inheritedWriteResult = writeResult.Inherit();
            ReadDosingHeadData(reservationId, readDosingHeadResult =>
            {
               readDosingHeadResult.HandleWithNotCompleted(completedResult =>
               {
                  // Write temp DHD to changelog confirm
                  writeDosingHeadData(inheritedWriteResult, completedResult.Result);
               },
                  notCompletedResult =>
                  {
                     // Rethrowing is how the failure's exception is turned back into something
                     // catch can filter; only SpectraException is handled, any other exception
                     // type leaves the callback.
                     try
                     {
                        notCompletedResult.RethrowException();
                     }
                     catch(SpectraException exception)
                     {
                        // Because this read is virtually just ignored and the write process could and should be continued even if this
                        // read fails, we debug log a detailed warn message and continue with empty read dosing head data.
                        var message = StringHelper.Format("ReadTagData failed for '{0}' (ReadAfterWrite).", dosingHeadChangeType);
                        Logger.Warn(message, exception);

                        // Write empty DHD that is ignored
                        writeDosingHeadData(inheritedWriteResult, new RawDosingHeadData());
                     }
                  });
            });
         }
         else
         {
            // Not labx: Ignore DHD
            writeDosingHeadData(writeResult, new RawDosingHeadData());
         }
      }

      /// <summary>
      /// Reads the two tag blocks in one ReadTagData call and converts the result with
      /// CreateRawDosingHeadData; a failed read is passed on to the callback through NotifyInherit.
      /// </summary>
      private void ReadDosingHeadData(Guid reservationId, AsyncCallback<RawDosingHeadData> writeDosingHeadData)
      {
         // Two adjacent blocks of 128 each: the first starts at address 0 and the second at 128,
         // so together they cover addresses 0 through 255.
         var dataBlockDefinition1 = new DataBlockDefinition { Address = 0, Size = 128 };
         var dataBlockDefinition2 = new DataBlockDefinition { Address = 128, Size = 128 };

         _rfidReaderService.ReadTagData(reservationId, new[] { dataBlockDefinition1, dataBlockDefinition2 }, tagDataReadResult =>
         {
            tagDataReadResult.NotifyInherit(writeDosingHeadData, CreateRawDosingHeadData);
         });
      }

      /// <summary>
      /// First() becomes block 1 and Last() block 2, so the pairing follows the order of the
      /// returned sequence. A single block would be used for both, and an empty sequence makes
      /// First() throw InvalidOperationException.
      /// </summary>
      private static RawDosingHeadData CreateRawDosingHeadData(IEnumerable<TagDataBlock> tagDataBlocks)
      {
         var rawDosingHeadData = new RawDosingHeadData
         {
            HeadDataBlock1 = tagDataBlocks.First().Data,
            HeadDataBlock2 = tagDataBlocks.Last().Data
         };

         return rawDosingHeadData;
      }

      /// <summary>
      /// Only raises DosingHeadUserDataChanged in OperationState.LabX; in other states the before
      /// and after data are ignored. When the after-read failed, the after blocks are null.
      /// </summary>
      private void NotifyDosingHeadDataChangeSuccess(IEnumerable<byte> uid, RawDosingHeadData rawDosingHeadDataBefore, RawDosingHeadData rawDosingHeadDataAfter, DosingHeadChangeType dosingHeadChangeType)
      {
         if(_application.OperationState == OperationState.LabX)
         {
            var args = new DosingHeadUserDataChangedEventArgs(uid, rawDosingHeadDataBefore.HeadDataBlock1, rawDosingHeadDataBefore.HeadDataBlock2, rawDosingHeadDataAfter.HeadDataBlock1, rawDosingHeadDataAfter.HeadDataBlock2, dosingHeadChangeType);
            DosingHeadUserDataChanged.Raise(this, args);
         }
      }

      /// <summary>
      /// Once disposed, the state is neither stored nor forwarded.
      /// </summary>
      private void OnRfidReaderServiceExternalReaderConnectionStateChanged(object sender, ExternalReaderConnectionStateChangedEventArgs args)
      {
         if(_disposed)
         {
            return;
         }

         _externalReaderConnectionState = args.ReaderConnectionState;

         ExternalReaderConnectionStateChanged.Raise(this, args);
      }
      #endregion

      #region Powder
      #region Read/Write Session
      /// <summary>
      /// Prepare sequence for a newly attached powder head: reserve, read production then substance
      /// data, update outdated or unsynchronized values, release, then report through
      /// OnAttachedDosingHeadPrepared. A failed reservation skips straight to the report with
      /// nothing to release.
      /// </summary>
      public void PrepareAttachedPowderHead(Guid headId, DosingHeadLocation? location, AsyncCallback onPowderHeadPrepared)
      {
         Logger.DebugFormat("Preparing powder dosing head (head ID: '{0}', location: '{1}')", headId, location);

         // Ignore optimistic lock because dosing head is freshly attached and there can't be a concurrent process.
         _powderDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadProductionAndSubstanceDataAndUpdate(completedResult.Result, readResult =>
               {
                  OnAttachedDosingHeadPrepared(readResult, onPowderHeadPrepared);
               });
            },
               notCompletedResult =>
               {
                  // No release here because the reservation itself failed.
                  ReportNotCompletedReservation(notCompletedResult, readResult =>
                  {
                     OnAttachedDosingHeadPrepared(readResult, onPowderHeadPrepared);
                  });
               });
         });
      }

      /// <summary>
      /// Production data is read first because UpdatePowderHeadData compares its GeneralVersion
      /// with the service's current version.
      /// </summary>
      private void ReadProductionAndSubstanceDataAndUpdate(Guid reservationId, AsyncCallback onPowderHeadFormatInitialized)
      {
         _powderDosingHeadDataService.ReadProductionData(reservationId, prodResult =>
         {
            prodResult.HandleWithNotCompleted(completedResult =>
            {
               ReadSubstanceDataAndUpdated(reservationId, completedResult.Result, onPowderHeadFormatInitialized);
            },
               notCompletedResult =>
               {
                  ReleaseDosingHeadReservationAndCallCallback(reservationId, _powderDosingHeadDataService, notCompletedResult, onPowderHeadFormatInitialized);
               });
         });
      }

      /// <summary>
      /// Carries the production data forward so the update step has both records; a failed
      /// substance read releases the reservation and reports the failure.
      /// </summary>
      private void ReadSubstanceDataAndUpdated(Guid reservationId, DosingHeadProductionData productionData, AsyncCallback onPowderHeadFormatInitialized)
      {
         _powderDosingHeadDataService.ReadSubstanceData(reservationId, readSubstanceDataResult =>
         {
            readSubstanceDataResult.HandleWithNotCompleted(completedResult =>
            {
               UpdatePowderHeadData(reservationId, productionData, completedResult.Result, onPowderHeadFormatInitialized);
            },
               notCompletedResult =>
               {
                  ReleaseDosingHeadReservationAndCallCallback(reservationId, _powderDosingHeadDataService, notCompletedResult, onPowderHeadFormatInitialized);
               });
         });
      }

      /// <summary>
      /// Decides whether the attached head needs a write. An outdated general version resets the
      /// versions, the algorithm parameters and the dosing limit; a substance record that changes
      /// on synchronization is written as well. If neither applies, the reservation is released and
      /// the sequence completes without writing.
      /// </summary>
      private void UpdatePowderHeadData(Guid reservationId, DosingHeadProductionData productionData, PowderDosingHeadSubstanceData substanceData, AsyncCallback onPowderHeadDataUpdated)
      {
         var changedValues = false;
         PowderAlgorithmParameterData algorithmParameterData = null;

         // Outdated dosing data handling
         if(productionData.GeneralVersion < _powderDosingHeadDataService.CurrentGeneralVersion)
         {
            // For example, with a stored GeneralVersion of 2 and a current one of 3, all three
            // versions are raised to the current values and the default algorithm parameters will
            // be written. The version fields are assigned on the object that was read.
            changedValues = true;
            algorithmParameterData = _powderDosingHeadDataService.DefaultAlgorithmParameter;

            productionData.GeneralVersion = _powderDosingHeadDataService.CurrentGeneralVersion;
            productionData.DosingDataVersion = _powderDosingHeadDataService.CurrentDosingDataVersion;
            productionData.UserDataVersion = _powderDosingHeadDataService.CurrentUserDataVersion;

            // The dosing limit is reset to the value of QuantosDosingLimit before synchronizing.
            substanceData = substanceData.ChangeDosingLimit(substanceData.QuantosDosingLimit);
         }

         // The result is compared by reference, so a changed record is detected only when the
         // synchronization returns a new instance; returning the same instance means there is
         // nothing to write.
         var newSubstanceData = substanceData.SynchronizeXprDosingLimitAndNumberOfDosagesWithXpeValues();
         if(!ReferenceEquals(newSubstanceData, substanceData))
         {
            if(!changedValues)
            {
               // When only the substance record changed, production data is cleared so
               // WritePowderHeadData skips the production write and leaves the stored versions as
               // they are.
               productionData = null;
            }

            changedValues = true;
            substanceData = newSubstanceData;
         }

         if(changedValues)
         {
            // A successful update implicates that everything is fine and there is no error anymore.
            WritePowderHeadData(reservationId, productionData, substanceData, algorithmParameterData, DosingHeadChangeType.UpdateDosingHead, onPowderHeadDataUpdated);
         }
         else
         {
            // The no-change path still has to release the reservation; wrapping the release in the
            // callback does that before onPowderHeadDataUpdated is called.
            AsyncCallback releaseCallback = initializePowderHeadResult =>
            {
               ReleaseDosingHeadReservationAndCallCallback(reservationId, _powderDosingHeadDataService, initializePowderHeadResult, onPowderHeadDataUpdated);
            };
            AsyncResult.NotifyCompleted(releaseCallback);
         }
      }

      /// <summary>
      /// Order of writes: before-snapshot, then production data if not null, then substance, then
      /// algorithm data, then the after-read and release. A failed production write releases the
      /// reservation and stops there.
      /// </summary>
      private void WritePowderHeadData(Guid reservationId, DosingHeadProductionData prodData, PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algoData, DosingHeadChangeType dosingHeadChangeType, AsyncCallback onPowderHeadDataWritten)
      {
         ReadDosingHeadBeforeWrite(reservationId, _powderDosingHeadDataService, onPowderHeadDataWritten, dosingHeadDataBeforeWrite =>
         {
            // Null production data means only the substance record changed in
            // UpdatePowderHeadData.
            if(prodData != null)
            {
               _powderDosingHeadDataService.WritePowderDosingProductionData(reservationId, prodData, writeProdDataResult =>
               {
                  writeProdDataResult.HandleWithNotCompleted(completedResult =>
                  {
                     WritePowderDosingSubstanceAndAlgorithmData(reservationId, dosingHeadDataBeforeWrite, substanceData, algoData, dosingHeadChangeType, onPowderHeadDataWritten);
                  },
                     notCompletedResult =>
                     {
                        ReleaseDosingHeadReservationAndCallCallback(reservationId, _powderDosingHeadDataService, notCompletedResult, onPowderHeadDataWritten);
                     });
               });
            }
            else
            {
               WritePowderDosingSubstanceAndAlgorithmData(reservationId, dosingHeadDataBeforeWrite, substanceData, algoData, dosingHeadChangeType, onPowderHeadDataWritten);
            }
         });
      }

      /// <summary>
      /// Writes substance data, then continues with the algorithm step; a failed substance write
      /// releases the reservation and reports the failure, so no algorithm data is written.
      /// </summary>
      private void WritePowderDosingSubstanceAndAlgorithmData(Guid reservationId, RawDosingHeadData rawDosingHeadDataBeforeWrite, PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algorithmData, DosingHeadChangeType dosingHeadChangeType, AsyncCallback onPowderHeadDataWritten)
      {
         _powderDosingHeadDataService.WritePowderDosingSubstanceData(reservationId, substanceData, writeSubstanceResult =>
         {
            writeSubstanceResult.HandleWithNotCompleted(completedResult =>
            {
               WritePowderDosingAlgorithmData(reservationId, rawDosingHeadDataBeforeWrite, algorithmData, dosingHeadChangeType, onPowderHeadDataWritten);
            },
               notCompletedResult =>
               {
                  ReleaseDosingHeadReservationAndCallCallback(reservationId, _powderDosingHeadDataService, notCompletedResult, onPowderHeadDataWritten);
               });
         });
      }

      /// <summary>
      /// Last step of a powder write: writes the algorithm parameters if given, reads the tag back,
      /// releases the reservation, raises the change event and calls the caller.
      /// </summary>
      private void WritePowderDosingAlgorithmData(Guid reservationId, RawDosingHeadData dosingHeadDataBeforeWrite, PowderAlgorithmParameterData algorithmData, DosingHeadChangeType dosingHeadChangeType, AsyncCallback onPowderHeadDataWritten)
      {
         // The UID is fetched here, while the reservation is still held, and captured for the
         // change event raised after the release.
         var uid = _rfidReaderService.GetTagUid(reservationId);
         // Null means no algorithm parameters to write, as when only substance data changed or
         // when an edit or copy passes none.
         if(algorithmData != null)
         {
            _powderDosingHeadDataService.WritePowderDosingAlgorithmData(reservationId, algorithmData, writeResult =>
            {
               ReadDosingHeadAfterWrite(reservationId, dosingHeadChangeType, writeResult, (inheritedWriteResult, dosingHeadDataAfterWrite) =>
               {
                  ReleaseDosingHeadReservationAndCallCallback(reservationId, _powderDosingHeadDataService, inheritedWriteResult, releaseResult =>
                  {
                     NotifyDosingHeadDataChangeSuccess(uid, dosingHeadDataBeforeWrite, dosingHeadDataAfterWrite, dosingHeadChangeType);
                     onPowderHeadDataWritten(releaseResult);
                  });
               });
            });
         }
         else
         {
            // Without an algorithm write, a completed result takes the place of the write result
            // so the after-read and release steps run the same way.
            var writeResult = AsyncResult.CreateCompleted();

            ReadDosingHeadAfterWrite(reservationId, dosingHeadChangeType, writeResult, (inheritedWriteResult, dosingHeadDataAfterWrite) =>
            {
               ReleaseDosingHeadReservationAndCallCallback(reservationId, _powderDosingHeadDataService, inheritedWriteResult, releaseResult =>
               {
                  NotifyDosingHeadDataChangeSuccess(uid, dosingHeadDataBeforeWrite, dosingHeadDataAfterWrite, dosingHeadChangeType);
                  onPowderHeadDataWritten(releaseResult);
               });
            });
         }
      }

      #region Editing
      /// <summary>
      /// Reserves the head, reads substance then algorithm data, and reports them with the tag UID.
      /// Any read failure releases the reservation and reports the failure as an AsyncResult of the
      /// editing data type.
      /// </summary>
      public void ReadPowderDosingHeadDataForEditing(Guid headId, AsyncCallback<PowderDosingHeadDataForEditingData> onPowderDosingHeadDataRead)
      {
         // Do not use optimistic locking here as the dosing head data may be corrupt i.e. undefined anyway.
         _powderDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadSubstanceAndAlgorithmDataAndReport(completedResult.Result, headId, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// Passes headId along because the final step looks up the head's common data for the tag
      /// UID.
      /// </summary>
      private void ReadSubstanceAndAlgorithmDataAndReport(Guid reservationId, Guid headId, AsyncCallback<PowderDosingHeadDataForEditingData> onPowderDosingHeadDataRead)
      {
         _powderDosingHeadDataService.ReadSubstanceData(reservationId, readSubstanceDataResult =>
         {
            readSubstanceDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReadPowderDosingAlgorithmDataAndReport(reservationId, headId, completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _powderDosingHeadDataService, notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// Algorithm data is read only after the substance read succeeded.
      /// </summary>
      private void ReadPowderDosingAlgorithmDataAndReport(Guid reservationId, Guid headId, PowderDosingHeadSubstanceData substanceData, AsyncCallback<PowderDosingHeadDataForEditingData> onPowderDosingHeadDataRead)
      {
         _powderDosingHeadDataService.ReadPowderDosingAlgorithmData(reservationId, readAlgoDataResult =>
         {
            readAlgoDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReleaseReservationAndReportReadPowderHeadDataResult(reservationId, headId, substanceData, completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _powderDosingHeadDataService, notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// Looks the head up again after the reads; if it has been removed in the meantime the result
      /// is faulted with SpectraOperationFailedException, otherwise the data and current tag UID
      /// are reported. In both cases the reservation is released before the caller's callback runs.
      /// </summary>
      private void ReleaseReservationAndReportReadPowderHeadDataResult(Guid reservationId, Guid headId, PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData powderAlgorithmParameterData, AsyncCallback<PowderDosingHeadDataForEditingData> onPowderDosingHeadDataRead)
      {
         var dosingHeadCommonData = _powderDosingHeadDataService.GetCommonDosingHeadData(headId);
         if(dosingHeadCommonData == null)
         {
            var text = StringHelper.Format("Powder dosing head (ID: '{0}') is not available anymore.", headId);
            AsyncResult<PowderDosingHeadDataForEditingData>.NotifyFaulted(readPowderDosingHeadDataResult =>
            {
               ReleaseDosingHeadReservationAndCallCallback(reservationId, _powderDosingHeadDataService, readPowderDosingHeadDataResult, onPowderDosingHeadDataRead);
            }, new SpectraOperationFailedException(text));
         }
         else
         {
            var powderHeadDataForEditing = new PowderDosingHeadDataForEditingData
            {
               SubstanceData = substanceData,
               AlgorithmParameterData = powderAlgorithmParameterData,
               TagUid = dosingHeadCommonData.TagUid
            };

            AsyncResult<PowderDosingHeadDataForEditingData>.NotifyCompleted(readPowderDosingHeadDataResult =>
            {
               ReleaseDosingHeadReservationAndCallCallback(reservationId, _powderDosingHeadDataService, readPowderDosingHeadDataResult, onPowderDosingHeadDataRead);
            }, powderHeadDataForEditing);
         }
      }

      /// <summary>
      /// Clears the cached before-snapshot so the edit reads the tag's current contents, then
      /// writes substance and algorithm data with change type EditDosingHead.
      /// </summary>
      public void WritePowderDosingHeadForEditing(Guid headId, PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algorithmData, AsyncCallback onPowderDosingHeadWritten)
      {
         ResetRawDosingHeadData();

         WritePowderDosingHeadData(headId, substanceData, algorithmData, onPowderDosingHeadWritten);
      }

      /// <summary>
      /// Shared by the edit and retry paths; production data is not written here. The substance
      /// record is synchronized before reservation.
      /// </summary>
      private void WritePowderDosingHeadData(Guid headId, PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algorithmData, AsyncCallback onPowderDosingHeadWritten)
      {
         // Done before reserving, so the synchronized record is the one written.
         substanceData = SynchronizeXpeAndXprSubstanceData(substanceData);

         // Do not use optimistic locking here as the dosing head data may be corrupt i.e. undefined anyway.
         _powderDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadDosingHeadBeforeWrite(completedResult.Result, _powderDosingHeadDataService, onPowderDosingHeadWritten, dosingHeadDataBeforeWrite =>
               {
                  WritePowderDosingSubstanceAndAlgorithmData(completedResult.Result, dosingHeadDataBeforeWrite, substanceData, algorithmData, DosingHeadChangeType.EditDosingHead, onPowderDosingHeadWritten);
               });
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, onPowderDosingHeadWritten);
               });
         });
      }

      /// <summary>
      /// Runs the synchronization only for a positive DosingLimit; zero or a negative value returns
      /// the record unchanged.
      /// </summary>
      private static PowderDosingHeadSubstanceData SynchronizeXpeAndXprSubstanceData(PowderDosingHeadSubstanceData substanceData)
      {
         if(substanceData.DosingLimit > 0)
         {
            substanceData = substanceData.SynchronizeXpeDosingLimitAndRemainingDosagesWithXprDosingLimit();
         }

         return substanceData;
      }
      #endregion

      #region Viewing
      /// <summary>
      /// Reads production, substance and algorithm data in that order, validates them and reports
      /// them for display; any failure after reservation releases it and reports the failure.
      /// </summary>
      public void ReadPowderDosingHeadDataForViewing(Guid headId, AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead)
      {
         _powderDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadProductionAndSubstanceAndAlgorithmDataAndReport(completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// Production data is read first and carried through to validation at the end.
      /// </summary>
      private void ReadProductionAndSubstanceAndAlgorithmDataAndReport(Guid reservationId, AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead)
      {
         _powderDosingHeadDataService.ReadProductionData(reservationId, readProductionDataResult =>
         {
            readProductionDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReadSubstanceAndAlgorithmDataAndReport(reservationId, completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _powderDosingHeadDataService, notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      private void ReadSubstanceAndAlgorithmDataAndReport(Guid reservationId, DosingHeadProductionData productionData, AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead)
      {
         _powderDosingHeadDataService.ReadSubstanceData(reservationId, readSubstanceDataResult =>
         {
            readSubstanceDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReadAlgorithmDataAndReport(reservationId, productionData, completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _powderDosingHeadDataService, notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// Passes all three records to the validating report step.
      /// </summary>
      private void ReadAlgorithmDataAndReport(Guid reservationId, DosingHeadProductionData productionData, PowderDosingHeadSubstanceData substanceData, AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead)
      {
         _powderDosingHeadDataService.ReadPowderDosingAlgorithmData(reservationId, readAlgoDataResult =>
         {
            readAlgoDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReleaseReservationAndReportReadPowderHeadDataResult(reservationId, productionData, substanceData, completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _powderDosingHeadDataService, notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// Same read chain as for powder heads, but through the powder test head data service and its
      /// own release helpers.
      /// </summary>
      private void ReadPowderTestProductionAndSubstanceAndAlgorithmDataAndReport(Guid reservationId, AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead)
      {
         _powderDosingTestHeadDataService.ReadProductionData(reservationId, readProductionDataResult =>
         {
            readProductionDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReadPowderTestSubstanceAndAlgorithmDataAndReport(reservationId, completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleasePowderTestReservationAndReportReadDosingHeadDataNotCompleted(reservationId, notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      private void ReadPowderTestSubstanceAndAlgorithmDataAndReport(Guid reservationId, DosingHeadProductionData productionData, AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead)
      {
         _powderDosingTestHeadDataService.ReadSubstanceData(reservationId, readSubstanceDataResult =>
         {
            readSubstanceDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReadPowderTestAlgorithmDataAndReport(reservationId, productionData, completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleasePowderTestReservationAndReportReadDosingHeadDataNotCompleted(reservationId, notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      private void ReadPowderTestAlgorithmDataAndReport(Guid reservationId, DosingHeadProductionData productionData, PowderDosingHeadSubstanceData substanceData, AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead)
      {
         _powderDosingTestHeadDataService.ReadPowderDosingAlgorithmData(reservationId, readAlgoDataResult =>
         {
            readAlgoDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReleasePowderTestReservationAndReportReadPowderHeadDataResult(reservationId, productionData, substanceData, completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleasePowderTestReservationAndReportReadDosingHeadDataNotCompleted(reservationId, notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// Validates and reports powder test head data as the powder viewing path does, using the
      /// powder service's current general version, and sets IsDosingHeadInvalid as a side effect.
      /// </summary>
      private void ReleasePowderTestReservationAndReportReadPowderHeadDataResult(Guid reservationId, DosingHeadProductionData productionData, PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algoData, AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead)
      {
         // ToList materializes the validation result once so HasDosingHeadDataErrors can search it
         // several times.
         var validationErrors = DosingDataValidator.ValidateDosingHeadData(null, substanceData, null, productionData, _powderDosingHeadDataService.CurrentGeneralVersion, new DosingHeadDataValidator()).ToList();
         IsDosingHeadInvalid = HasDosingHeadDataErrors(validationErrors);

         var powderHeadDataForViewing = new PowderDosingHeadDataForViewingData(productionData, substanceData, algoData, IsDosingHeadInvalid);

         AsyncResult<PowderDosingHeadDataForViewingData>.NotifyCompleted(readPowderDosingHeadDataResult =>
         {
            ReleasePowderTestDosingHeadReservationAndCallCallback(reservationId, readPowderDosingHeadDataResult, onPowderDosingHeadDataRead);
         }, powderHeadDataForViewing);
      }

      /// <summary>
      /// Validates the read data, stores whether it has data errors in IsDosingHeadInvalid, and
      /// includes the same flag in the reported data before releasing the reservation.
      /// </summary>
      private void ReleaseReservationAndReportReadPowderHeadDataResult(Guid reservationId, DosingHeadProductionData productionData, PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algoData, AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead)
      {
         var validationErrors = DosingDataValidator.ValidateDosingHeadData(null, substanceData, null, productionData, _powderDosingHeadDataService.CurrentGeneralVersion, new DosingHeadDataValidator()).ToList();
         IsDosingHeadInvalid = HasDosingHeadDataErrors(validationErrors);

         var powderHeadDataForViewing = new PowderDosingHeadDataForViewingData(productionData, substanceData, algoData, IsDosingHeadInvalid);

         AsyncResult<PowderDosingHeadDataForViewingData>.NotifyCompleted(readPowderDosingHeadDataResult =>
         {
            ReleaseDosingHeadReservationAndCallCallback(reservationId, _powderDosingHeadDataService, readPowderDosingHeadDataResult, onPowderDosingHeadDataRead);
         }, powderHeadDataForViewing);
      }
      #endregion

      #region Copying

      /// <summary>
      /// Reads production and substance data only, without algorithm data, and reports them for
      /// copying.
      /// </summary>
      public void ReadPowderDosingHeadDataForCopying(Guid headId, AsyncCallback<PowderDosingHeadDataForCopyingData> onPowderDosingHeadDataRead)
      {
         // Do not use optimistic locking here as the dosing head data may be corrupt i.e. undefined anyway.
         _powderDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadProductionAndSubstanceDataAndReport(completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// Viewing entry point for powder test heads; uses the test head data service for reservation
      /// and the read chain.
      /// </summary>
      public void ReadPowderTestDosingHeadDataForViewing(Guid headId, AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead)
      {
         _powderDosingTestHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadPowderTestProductionAndSubstanceAndAlgorithmDataAndReport(completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// A failed production read releases the reservation and skips the substance read.
      /// </summary>
      private void ReadProductionAndSubstanceDataAndReport(Guid reservationId, AsyncCallback<PowderDosingHeadDataForCopyingData> onPowderDosingHeadDataRead)
      {
         _powderDosingHeadDataService.ReadProductionData(reservationId, readProductionDataResult =>
         {
            readProductionDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReadSubstanceDataAndReport(reservationId, completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _powderDosingHeadDataService, notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      private void ReadSubstanceDataAndReport(Guid reservationId, DosingHeadProductionData productionData, AsyncCallback<PowderDosingHeadDataForCopyingData> onPowderDosingHeadDataRead)
      {
         _powderDosingHeadDataService.ReadSubstanceData(reservationId, readSubstanceDataResult =>
         {
            readSubstanceDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReleaseReservationAndReportReadPowderHeadDataResult(reservationId, productionData, completedResult.Result, onPowderDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _powderDosingHeadDataService, notCompletedResult, onPowderDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// Builds the copy data from production and substance data, then completes, releasing the
      /// reservation before the callback.
      /// </summary>
      private void ReleaseReservationAndReportReadPowderHeadDataResult(Guid reservationId, DosingHeadProductionData productionData, PowderDosingHeadSubstanceData substanceData, AsyncCallback<PowderDosingHeadDataForCopyingData> onPowderDosingHeadDataRead)
      {
         var powderHeadDataForCopying = new PowderDosingHeadDataForCopyingData
         {
            ProductionData = productionData,
            SubstanceData = substanceData
         };

         AsyncResult<PowderDosingHeadDataForCopyingData>.NotifyCompleted(readPowderHeadDataResult =>
         {
            ReleaseDosingHeadReservationAndCallCallback(reservationId, _powderDosingHeadDataService, readPowderHeadDataResult, onPowderDosingHeadDataRead);
         }, powderHeadDataForCopying);
      }

      /// <summary>
      /// Copies substance and algorithm data onto a powder head with change type CopyDosingHead;
      /// production data is not written. The cache is cleared first so the before-snapshot comes
      /// from this tag.
      /// </summary>
      public void WritePowderDosingHeadForCopying(Guid headId, PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algorithmData, AsyncCallback onPowderDosingHeadWritten)
      {
         ResetRawDosingHeadData();
         substanceData = SynchronizeXpeAndXprSubstanceData(substanceData);

         // Ignore optimistic lock because dosing head data may be corrupt i.e. undefined anyway.
         // Check only be written data before dosing head is written.
         _powderDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadDosingHeadBeforeWrite(completedResult.Result, _powderDosingHeadDataService, onPowderDosingHeadWritten, dosingHeadDataBeforeRead =>
               {
                  WritePowderDosingSubstanceAndAlgorithmData(completedResult.Result, dosingHeadDataBeforeRead, substanceData, algorithmData, DosingHeadChangeType.CopyDosingHead, onPowderDosingHeadWritten);
               });
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, onPowderDosingHeadWritten);
               });
         });
      }
      #endregion

      /// <summary>
      /// Releases the reservation first and then calls the callback, so the callback runs with the
      /// head already released.
      /// </summary>
      private static void ReleaseDosingHeadReservationAndCallCallback(Guid reservationId, IDosingHeadDataService dosingHeadDataService, AsyncResult asyncCallResult, AsyncCallback onAsyncCallFinished)
      {
         dosingHeadDataService.ReleaseDosingHeadDataSource(reservationId);
         onAsyncCallFinished(asyncCallResult);
      }

      /// <summary>
      /// Generic form of the release helper for callbacks that expect a typed result; same
      /// release-then-callback order.
      /// </summary>
      private static void ReleaseDosingHeadReservationAndCallCallback<TResult>(Guid reservationId, IDosingHeadDataService dosingHeadDataService, AsyncResult<TResult> asyncCallResult, AsyncCallback<TResult> onAsyncCallFinished)
      {
         dosingHeadDataService.ReleaseDosingHeadDataSource(reservationId);
         onAsyncCallFinished(asyncCallResult);
      }
      #endregion

      #region Retry
      /// <summary>
      /// Repeats a powder edit write only if the head is still known and its tag UID equals tagUid
      /// byte for byte; otherwise the callback receives a faulted result with
      /// SpectraOperationFailedException and nothing is reserved. The cache is not cleared, so a
      /// snapshot from an earlier attempt on the same tag is reused.
      /// </summary>
      public void RetryWritePowderDosingHead(byte[] tagUid, Guid headId, PowderDosingHeadSubstanceData powderSubstanceData, PowderAlgorithmParameterData powderAlgorithmData, AsyncCallback onPowderDosingHeadWritten)
      {
         var dosingHeadCommonData = _powderDosingHeadDataService.GetCommonDosingHeadData(headId);
         if(dosingHeadCommonData == null)
         {
            var text = StringHelper.Format("Powder dosing head (ID: '{0}', UID: '{1}') is not available anymore.", headId, ConvertTagUidToString(tagUid));
            AsyncResult.NotifyFaulted(onPowderDosingHeadWritten, new SpectraOperationFailedException(text));
         }
         else
         {
            var connectedHeadUid = dosingHeadCommonData.TagUid;
            // Guards against writing data meant for one head onto a different head attached under
            // the same headId.
            if(tagUid.SequenceEqual(connectedHeadUid))
            {
               WritePowderDosingHeadData(headId, powderSubstanceData, powderAlgorithmData, onPowderDosingHeadWritten);
            }
            else
            {
               var text = StringHelper.Format("Different dosing head attached. TagUid of connected head does not match (connected: '{0}', expected '{1})'.", ConvertTagUidToString(connectedHeadUid), ConvertTagUidToString(tagUid));
               AsyncResult.NotifyFaulted(onPowderDosingHeadWritten, new SpectraOperationFailedException(text));
            }
         }
      }
      #endregion

      #region Test head
      /// <summary>
      /// Prepare sequence for a powder test head; the same steps as PrepareAttachedPowderHead, but
      /// through the test head data service, and its writes take no before or after snapshot and
      /// raise no change event.
      /// </summary>
      public void PrepareAttachedPowderTestHead(Guid headId, DosingHeadLocation? location, AsyncCallback onPowderTestHeadPrepared)
      {
         Logger.DebugFormat("Preparing powder test head (head ID: '{0}', location: '{1}')", headId, location);

         // Ignore optimistic lock because dosing head is freshly attached and there can't be a concurrent process.
         _powderDosingTestHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadPowderTestProductionAndSubstanceDataAndUpdate(completedResult.Result, readResult =>
               {
                  OnAttachedDosingHeadPrepared(readResult, onPowderTestHeadPrepared);
               });
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, readResult =>
                  {
                     OnAttachedDosingHeadPrepared(readResult, onPowderTestHeadPrepared);
                  });
               });
         });
      }

      private void ReadPowderTestProductionAndSubstanceDataAndUpdate(Guid reservationId, AsyncCallback onPowderHeadFormatInitialized)
      {
         _powderDosingTestHeadDataService.ReadProductionData(reservationId, prodResult =>
         {
            prodResult.HandleWithNotCompleted(completedResult =>
            {
               ReadPowderTestSubstanceDataAndUpdate(reservationId, completedResult.Result, onPowderHeadFormatInitialized);
            },
               notCompletedResult =>
               {
                  ReleasePowderTestDosingHeadReservationAndCallCallback(reservationId, notCompletedResult, onPowderHeadFormatInitialized);
               });
         });
      }

      private void ReadPowderTestSubstanceDataAndUpdate(Guid reservationId, DosingHeadProductionData productionData, AsyncCallback onPowderHeadFormatInitialized)
      {
         _powderDosingTestHeadDataService.ReadSubstanceData(reservationId, readSubstanceDataResult =>
         {
            readSubstanceDataResult.HandleWithNotCompleted(completedResult =>
            {
               UpdatePowderTestHeadData(reservationId, productionData, completedResult.Result, onPowderHeadFormatInitialized);
            },
               notCompletedResult =>
               {
                  ReleasePowderTestDosingHeadReservationAndCallCallback(reservationId, notCompletedResult, onPowderHeadFormatInitialized);
               });
         });
      }

      /// <summary>
      /// Same decision as UpdatePowderHeadData, except that an outdated version also resets the
      /// number of dosages from the stored values.
      /// </summary>
      private void UpdatePowderTestHeadData(Guid reservationId, DosingHeadProductionData productionData, PowderDosingHeadSubstanceData substanceData, AsyncCallback onPowderHeadDataUpdated)
      {
         var changedValues = false;
         PowderAlgorithmParameterData algoParameterData = null;

         // Outdated dosing data handling
         if(productionData.GeneralVersion < _powderDosingTestHeadDataService.CurrentGeneralVersion)
         {
            changedValues = true;
            algoParameterData = _powderDosingTestHeadDataService.DefaultAlgorithmParameter;

            productionData.GeneralVersion = _powderDosingTestHeadDataService.CurrentGeneralVersion;
            productionData.DosingDataVersion = _powderDosingTestHeadDataService.CurrentDosingDataVersion;
            productionData.UserDataVersion = _powderDosingTestHeadDataService.CurrentUserDataVersion;

            // After this, QuantosDosingLimit is the dosing limit, and the number of dosages
            // becomes limit minus remaining; for example a limit of 50 with 20 remaining gives 30.
            substanceData = substanceData.ChangeDosingLimit(substanceData.QuantosDosingLimit);
            // checked makes an overflowing subtraction throw OverflowException instead of wrapping
            // around.
            substanceData = substanceData.ChangeNumberOfDosages(checked(substanceData.QuantosDosingLimit - substanceData.QuantosRemainingDosages));
         }

         // Reference comparison as in the powder path: only a new instance counts as a change.
         var newSubstanceData = substanceData.SynchronizeXprDosingLimitAndNumberOfDosagesWithXpeValues();
         if(!ReferenceEquals(newSubstanceData, substanceData))
         {
            if(!changedValues)
            {
               productionData = null;
            }

            changedValues = true;
            substanceData = newSubstanceData;
         }

         // No success comment needed here; on no change, the reservation is still released through
         // the callback below.
         if(changedValues)
         {
            WritePowderTestHeadData(reservationId, productionData, substanceData, algoParameterData, onPowderHeadDataUpdated);
         }
         else
         {
            AsyncCallback releaseCallback = initializePowderHeadResult =>
            {
               ReleasePowderTestDosingHeadReservationAndCallCallback(reservationId, initializePowderHeadResult, onPowderHeadDataUpdated);
            };
            AsyncResult.NotifyCompleted(releaseCallback);
         }
      }

      /// <summary>
      /// Writes production data if present, then substance, then algorithm data, each step only
      /// after the previous one succeeded.
      /// </summary>
      private void WritePowderTestHeadData(Guid reservationId, DosingHeadProductionData prodData, PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algoData, AsyncCallback onPowderHeadDataWritten)
      {
         if(prodData != null)
         {
            _powderDosingTestHeadDataService.WritePowderDosingProductionData(reservationId, prodData, writeProdDataResult =>
            {
               writeProdDataResult.HandleWithNotCompleted(completedResult =>
               {
                  WritePowderTestDosingSubstanceAndAlgorithmData(reservationId, substanceData, algoData, onPowderHeadDataWritten);
               },
                  notCompletedResult =>
                  {
                     ReleasePowderTestDosingHeadReservationAndCallCallback(reservationId, notCompletedResult, onPowderHeadDataWritten);
                  });
            });
         }
         else
         {
            WritePowderTestDosingSubstanceAndAlgorithmData(reservationId, substanceData, algoData, onPowderHeadDataWritten);
         }
      }

      /// <summary>
      /// A failed substance write releases the reservation and reports that result without writing
      /// algorithm data.
      /// </summary>
      private void WritePowderTestDosingSubstanceAndAlgorithmData(Guid reservationId, PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algorithmData, AsyncCallback onPowderHeadDataWritten)
      {
         _powderDosingTestHeadDataService.WritePowderDosingSubstanceData(reservationId, substanceData, writeSubstanceResult =>
         {
            writeSubstanceResult.HandleWithNotCompleted(completedResult =>
            {
               WritePowderTestDosingAlgorithmData(reservationId, algorithmData, onPowderHeadDataWritten);
            },
               completedResult =>
               {
                  ReleasePowderTestDosingHeadReservationAndCallCallback(reservationId, completedResult, onPowderHeadDataWritten);
               });
         });
      }

      /// <summary>
      /// The algorithm write result goes straight to the release helper without checking it, so the
      /// caller receives whatever outcome the write produced.
      /// </summary>
      private void WritePowderTestDosingAlgorithmData(Guid reservationId, PowderAlgorithmParameterData algorithmData, AsyncCallback onPowderHeadDataWritten)
      {
         if(algorithmData != null)
         {
            _powderDosingTestHeadDataService.WritePowderDosingAlgorithmData(reservationId, algorithmData, writeResult =>
            {
               ReleasePowderTestDosingHeadReservationAndCallCallback(reservationId, writeResult, onPowderHeadDataWritten);
            });
         }
         else
         {
            // With no algorithm data, a completed result is reported after releasing.
            ReleasePowderTestDosingHeadReservationAndCallCallback(reservationId, AsyncResult.CreateCompleted(), onPowderHeadDataWritten);
         }
      }

      /// <summary>
      /// Release helpers fixed to the powder test head data service; release first, callback
      /// second.
      /// </summary>
      private void ReleasePowderTestDosingHeadReservationAndCallCallback(Guid reservationId, AsyncResult asyncCallResult, AsyncCallback onAsyncCallFinished)
      {
         _powderDosingTestHeadDataService.ReleaseDosingHeadDataSource(reservationId);
         onAsyncCallFinished(asyncCallResult);
      }

      private void ReleasePowderTestDosingHeadReservationAndCallCallback<TResult>(Guid reservationId, AsyncResult<TResult> asyncCallResult, AsyncCallback<TResult> onAsyncCallFinished)
      {
         _powderDosingTestHeadDataService.ReleaseDosingHeadDataSource(reservationId);
         onAsyncCallFinished(asyncCallResult);
      }

      /// <summary>
      /// Turns a non-generic failed result into a typed one carrying the same exception, releases
      /// the test head reservation and passes it on; the typed result is disposed as soon as the
      /// callback returns.
      /// </summary>
      private void ReleasePowderTestReservationAndReportReadDosingHeadDataNotCompleted<TResult>(Guid reservationId, AsyncResult notCompletedResult, AsyncCallback<TResult> onAsyncCallNotCompleted)
      {
         using(var notCompletedResultInherit = notCompletedResult.InheritNotCompleted<TResult>(exception => exception))
         {
            ReleasePowderTestDosingHeadReservationAndCallCallback(reservationId, notCompletedResultInherit, onAsyncCallNotCompleted);
         }
      }
      #endregion
      #endregion

      #region Liquid
      #region Read/Write Session
      /// <summary>
      /// Prepare sequence for a liquid head: reserve, read production data, update if its version
      /// is outdated, release, then fire Finished or Failed.
      /// </summary>
      public void PrepareAttachedLiquidHead(Guid headId, DosingHeadLocation? location, AsyncCallback onLiquidHeadPrepared)
      {
         Logger.DebugFormat("Preparing lquid dosing head (head ID: '{0}', location: '{1}')", headId, location);

         // Ignore optimistic lock because dosing head is freshly attached and there can't be a concurrent process.
         _liquidDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadProductionDataAndUpdate(completedResult.Result, readResult =>
               {
                  OnAttachedDosingHeadPrepared(readResult, onLiquidHeadPrepared);
               });
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, readResult =>
                  {
                     OnAttachedDosingHeadPrepared(readResult, onLiquidHeadPrepared);
                  });
               });
         });
      }

      /// <summary>
      /// Only production data is read, because the liquid update depends only on the version
      /// fields.
      /// </summary>
      private void ReadProductionDataAndUpdate(Guid reservationId, AsyncCallback onLiquidHeadFormatInitialized)
      {
         _liquidDosingHeadDataService.ReadProductionData(reservationId, readProductionResult =>
         {
            readProductionResult.HandleWithNotCompleted(completedResult =>
            {
               UpdateLiquidHeadData(reservationId, completedResult.Result, onLiquidHeadFormatInitialized);
            },
               notCompletedResult =>
               {
                  ReleaseDosingHeadReservationAndCallCallback(reservationId, _liquidDosingHeadDataService, notCompletedResult, onLiquidHeadFormatInitialized);
               });
         });
      }

      /// <summary>
      /// Liquid heads have no substance synchronization: a general version older than the current
      /// one raises all three versions and writes default algorithm parameters; otherwise the
      /// reservation is released without writing.
      /// </summary>
      private void UpdateLiquidHeadData(Guid reservationId, DosingHeadProductionData dosingHeadProductionData, AsyncCallback onLiquidHeadDataUpdated)
      {
         var productionData = dosingHeadProductionData;

         // Outdated dosing data handling
         if(productionData.GeneralVersion < _liquidDosingHeadDataService.CurrentGeneralVersion)
         {
            // Default parameters replace whatever algorithm data the head held.
            var algorithmParameterData = _liquidDosingHeadDataService.DefaultAlgorithmParameter;

            productionData.GeneralVersion = _liquidDosingHeadDataService.CurrentGeneralVersion;
            productionData.DosingDataVersion = _liquidDosingHeadDataService.CurrentDosingDataVersion;
            productionData.UserDataVersion = _liquidDosingHeadDataService.CurrentUserDataVersion;

            // A successful update implicates that everything is fine and there is no error anymore.
            WriteLiquidHeadData(reservationId, productionData, algorithmParameterData, DosingHeadChangeType.UpdateDosingHead, onLiquidHeadDataUpdated);
         }
         else
         {
            // Release wrapped in the callback so the no-change path still frees the reservation
            // before reporting.
            AsyncCallback releaseCallback = initializeLiquidHeadResult =>
            {
               ReleaseDosingHeadReservationAndCallCallback(reservationId, _liquidDosingHeadDataService, initializeLiquidHeadResult, onLiquidHeadDataUpdated);
            };
            AsyncResult.NotifyCompleted(releaseCallback);
         }
      }

      /// <summary>
      /// Takes the before-snapshot, then writes production data; algorithm data follows only if
      /// that succeeds. Production data is always written here; there is no null check as in the
      /// powder path.
      /// </summary>
      private void WriteLiquidHeadData(Guid reservationId, DosingHeadProductionData prodData, LiquidAlgorithmParameterData algoData, DosingHeadChangeType dosingHeadChangeType, AsyncCallback onLiquidHeadDataWritten)
      {
         ReadDosingHeadBeforeWrite(reservationId, _liquidDosingHeadDataService, onLiquidHeadDataWritten, dosingHeadDataBeforeWrite =>
         {
            _liquidDosingHeadDataService.WriteLiquidDosingProductionData(reservationId, prodData, writeProdDataResult =>
            {
               writeProdDataResult.HandleWithNotCompleted(completedResult =>
               {
                  WriteLiquidDosingAlgorithmData(reservationId, dosingHeadDataBeforeWrite, algoData, dosingHeadChangeType, onLiquidHeadDataWritten);
               },
                  notCompletedResult =>
                  {
                     ReleaseDosingHeadReservationAndCallCallback(reservationId, _liquidDosingHeadDataService, notCompletedResult, onLiquidHeadDataWritten);
                  });
            });
         });
      }

      /// <summary>
      /// Writes algorithm data, reads the tag back, releases the reservation and raises the change
      /// event before calling the caller; unlike the powder path the algorithm write is not
      /// optional.
      /// </summary>
      private void WriteLiquidDosingAlgorithmData(Guid reservationId, RawDosingHeadData dosingHeadDataBeforeWrite, LiquidAlgorithmParameterData algoData, DosingHeadChangeType dosingHeadChangeType, AsyncCallback onLiquidHeadDataWritten)
      {
         // Read while the reservation is still held, for the change event raised after the
         // release.
         var uid = _rfidReaderService.GetTagUid(reservationId);

         _liquidDosingHeadDataService.WriteLiquidDosingAlgorithmData(reservationId, algoData, writeResult =>
         {
            ReadDosingHeadAfterWrite(reservationId, dosingHeadChangeType, writeResult, (inheritedWriteResult, dosingHeadDataAfterWrite) =>
            {
               ReleaseDosingHeadReservationAndCallCallback(reservationId, _liquidDosingHeadDataService, inheritedWriteResult, releaseResult =>
               {
                  NotifyDosingHeadDataChangeSuccess(uid, dosingHeadDataBeforeWrite, dosingHeadDataAfterWrite, dosingHeadChangeType);

                  onLiquidHeadDataWritten(releaseResult);
               });
            });
         });
      }

      #region Editing
      /// <summary>
      /// Reserves the liquid head, reads substance then algorithm data, and reports them with the
      /// tag UID from the head's common data.
      /// </summary>
      public void ReadLiquidDosingHeadDataForEditing(Guid headId, AsyncCallback<LiquidDosingHeadDataForEditingData> onLiquidDosingHeadDataRead)
      {
         // Do not use optimistic locking here as the dosing head data may be corrupt i.e. undefined anyway.
         _liquidDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadSubstanceAndAlgorithmDataAndReport(completedResult.Result, headId, onLiquidDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, onLiquidDosingHeadDataRead);
               });
         });
      }

      private void ReadSubstanceAndAlgorithmDataAndReport(Guid reservationId, Guid headId, AsyncCallback<LiquidDosingHeadDataForEditingData> onLiquidDosingHeadDataRead)
      {
         _liquidDosingHeadDataService.ReadSubstanceData(reservationId, readSubstanceDataResult =>
         {
            readSubstanceDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReadAlgorithmDataAndReport(reservationId, headId, completedResult.Result, onLiquidDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _liquidDosingHeadDataService, notCompletedResult, onLiquidDosingHeadDataRead);
               });
         });
      }

      private void ReadAlgorithmDataAndReport(Guid reservationId, Guid headId, LiquidDosingHeadSubstanceData substanceData, AsyncCallback<LiquidDosingHeadDataForEditingData> onLiquidDosingHeadDataRead)
      {
         _liquidDosingHeadDataService.ReadLiquidDosingAlgorithmData(reservationId, readAlgoDataResult =>
         {
            readAlgoDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReleaseReservationAndReportReadLiquidHeadDataResult(reservationId, headId, substanceData, completedResult.Result, onLiquidDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _liquidDosingHeadDataService, notCompletedResult, onLiquidDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// Re-checks that the liquid head still exists; a removed head faults the result with
      /// SpectraOperationFailedException, but the reservation is released either way.
      /// </summary>
      private void ReleaseReservationAndReportReadLiquidHeadDataResult(Guid reservationId, Guid headId, LiquidDosingHeadSubstanceData substanceData, LiquidAlgorithmParameterData algoData, AsyncCallback<LiquidDosingHeadDataForEditingData> onLiquidDosingHeadDataRead)
      {
         var dosingHeadCommonData = _liquidDosingHeadDataService.GetCommonDosingHeadData(headId);
         if(dosingHeadCommonData == null)
         {
            var text = StringHelper.Format("Liquid dosing head (ID: '{0}') is not available anymore.", headId);
            AsyncResult<LiquidDosingHeadDataForEditingData>.NotifyFaulted(readLiquidDosingHeadDataResult =>
            {
               ReleaseDosingHeadReservationAndCallCallback(reservationId, _liquidDosingHeadDataService, readLiquidDosingHeadDataResult, onLiquidDosingHeadDataRead);
            }, new SpectraOperationFailedException(text));
         }
         else
         {
            var liquidHeadDataForEditing = new LiquidDosingHeadDataForEditingData
            {
               SubstanceData = substanceData,
               AlgorithmParameterData = algoData,
               TagUid = dosingHeadCommonData.TagUid
            };

            AsyncResult<LiquidDosingHeadDataForEditingData>.NotifyCompleted(readLiquidDosingHeadDataResult =>
            {
               ReleaseDosingHeadReservationAndCallCallback(reservationId, _liquidDosingHeadDataService, readLiquidDosingHeadDataResult, onLiquidDosingHeadDataRead);
            }, liquidHeadDataForEditing);
         }
      }

      /// <summary>
      /// Clears the cached snapshot, then writes substance and algorithm data with change type
      /// EditDosingHead.
      /// </summary>
      public void WriteLiquidDosingHeadForEditing(Guid headId, LiquidDosingHeadSubstanceData substanceData, LiquidAlgorithmParameterData algorithmData, AsyncCallback onLiquidDosingHeadWritten)
      {
         ResetRawDosingHeadData();

         WriteLiquidDosingHeadData(headId, substanceData, algorithmData, onLiquidDosingHeadWritten);
      }

      /// <summary>
      /// Shared by the edit and retry paths; reserve, take the before-snapshot, then write
      /// substance and algorithm data.
      /// </summary>
      private void WriteLiquidDosingHeadData(Guid headId, LiquidDosingHeadSubstanceData substanceData, LiquidAlgorithmParameterData algorithmData, AsyncCallback onLiquidDosingHeadWritten)
      {
         // Do not use optimistic locking here as the dosing head data may be corrupt i.e. undefined anyway.
         _liquidDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadDosingHeadBeforeWrite(completedResult.Result, _liquidDosingHeadDataService, onLiquidDosingHeadWritten, dosingHeadDataBeforeWrite =>
               {
                  WriteLiquidDosingSubstanceAndAlgorithmData(completedResult.Result, dosingHeadDataBeforeWrite, substanceData, algorithmData, DosingHeadChangeType.EditDosingHead, onLiquidDosingHeadWritten);
               });
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, onLiquidDosingHeadWritten);
               });
         });
      }

      /// <summary>
      /// Substance data first; the algorithm write, after-read and change event only follow a
      /// successful substance write.
      /// </summary>
      private void WriteLiquidDosingSubstanceAndAlgorithmData(Guid reservationId, RawDosingHeadData rawDosingHeadDataBeforeWrite, LiquidDosingHeadSubstanceData substanceData, LiquidAlgorithmParameterData algorithmData, DosingHeadChangeType dosingHeadChangeType, AsyncCallback onLiquidDosingHeadWritten)
      {
         _liquidDosingHeadDataService.WriteLiquidDosingSubstanceData(reservationId, substanceData, writeSubstanceDataResult =>
         {
            writeSubstanceDataResult.HandleWithNotCompleted(completedResult =>
            {
               WriteLiquidDosingAlgorithmData(reservationId, rawDosingHeadDataBeforeWrite, algorithmData, dosingHeadChangeType, onLiquidDosingHeadWritten);
            },
               notCompletedResult =>
               {
                  ReleaseDosingHeadReservationAndCallCallback(reservationId, _liquidDosingHeadDataService, notCompletedResult, onLiquidDosingHeadWritten);
               });
         });
      }
      #endregion

      #region Viewing
      /// <summary>
      /// Reads production, substance and algorithm data of a liquid head, validates them and
      /// reports them for display.
      /// </summary>
      public void ReadLiquidDosingHeadDataForViewing(Guid headId, AsyncCallback<LiquidDosingHeadDataForViewingData> onLiquidDosingHeadDataRead)
      {
         _liquidDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadProductionAndSubstanceAndAlgorithmDataAndReport(completedResult.Result, onLiquidDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, onLiquidDosingHeadDataRead);
               });
         });
      }

      private void ReadProductionAndSubstanceAndAlgorithmDataAndReport(Guid reservationId, AsyncCallback<LiquidDosingHeadDataForViewingData> onLiquidDosingHeadDataRead)
      {
         _liquidDosingHeadDataService.ReadProductionData(reservationId, readProductionDataResult =>
         {
            readProductionDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReadSubstanceAndAlgorithmDataAndReport(reservationId, completedResult.Result, onLiquidDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _liquidDosingHeadDataService, notCompletedResult, onLiquidDosingHeadDataRead);
               });
         });
      }

      private void ReadSubstanceAndAlgorithmDataAndReport(Guid reservationId, DosingHeadProductionData productionData, AsyncCallback<LiquidDosingHeadDataForViewingData> onLiquidDosingHeadDataRead)
      {
         _liquidDosingHeadDataService.ReadSubstanceData(reservationId, readSubstanceDataResult =>
         {
            readSubstanceDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReadAlgorithmDataAndReport(reservationId, productionData, completedResult.Result, onLiquidDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _liquidDosingHeadDataService, notCompletedResult, onLiquidDosingHeadDataRead);
               });
         });
      }

      private void ReadAlgorithmDataAndReport(Guid reservationId, DosingHeadProductionData productionData, LiquidDosingHeadSubstanceData substanceData, AsyncCallback<LiquidDosingHeadDataForViewingData> onLiquidDosingHeadDataRead)
      {
         _liquidDosingHeadDataService.ReadLiquidDosingAlgorithmData(reservationId, readAlgoDataResult =>
         {
            readAlgoDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReleaseReservationAndReportReadLiquidHeadDataResult(reservationId, productionData, substanceData, completedResult.Result, onLiquidDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _liquidDosingHeadDataService, notCompletedResult, onLiquidDosingHeadDataRead);
               });
         });
      }

      private void ReleaseReservationAndReportReadLiquidHeadDataResult(Guid reservationId, DosingHeadProductionData productionData, LiquidDosingHeadSubstanceData substanceData, LiquidAlgorithmParameterData algoData, AsyncCallback<LiquidDosingHeadDataForViewingData> onLiquidDosingHeadDataRead)
      {
         // Unlike the powder paths, the liquid algorithm data is passed to the validator too.
         var validationErrors = DosingDataValidator.ValidateDosingHeadData(null, substanceData, algoData, productionData, _liquidDosingHeadDataService.CurrentGeneralVersion, new DosingHeadDataValidator()).ToList();
         IsDosingHeadInvalid = HasDosingHeadDataErrors(validationErrors);

         var liquidHeadDataForViewing = new LiquidDosingHeadDataForViewingData(productionData, substanceData, algoData, IsDosingHeadInvalid);

         AsyncResult<LiquidDosingHeadDataForViewingData>.NotifyCompleted(readLiquidDosingHeadDataResult =>
         {
            ReleaseDosingHeadReservationAndCallCallback(reservationId, _liquidDosingHeadDataService, readLiquidDosingHeadDataResult, onLiquidDosingHeadDataRead);
         }, liquidHeadDataForViewing);
      }
      #endregion

      #region Copying
      /// <summary>
      /// Reads production and substance data of a liquid head for copying; algorithm data is not
      /// read.
      /// </summary>
      public void ReadLiquidDosingHeadDataForCopying(Guid headId, AsyncCallback<LiquidDosingHeadDataForCopyingData> onLiquidDosingHeadDataRead)
      {
         // Do not use optimistic locking here as the dosing head data may be corrupt i.e. undefined anyway.
         _liquidDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadProductionAndSubstanceDataAndReport(onLiquidDosingHeadDataRead, completedResult.Result);
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, onLiquidDosingHeadDataRead);
               });
         });
      }

      private void ReadProductionAndSubstanceDataAndReport(AsyncCallback<LiquidDosingHeadDataForCopyingData> onLiquidDosingHeadDataRead, Guid reservationId)
      {
         _liquidDosingHeadDataService.ReadProductionData(reservationId, readProductionDataResult =>
         {
            readProductionDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReadSubstanceDataAndReport(reservationId, completedResult.Result, onLiquidDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _liquidDosingHeadDataService, notCompletedResult, onLiquidDosingHeadDataRead);
               });
         });
      }

      private void ReadSubstanceDataAndReport(Guid reservationId, DosingHeadProductionData productionData, AsyncCallback<LiquidDosingHeadDataForCopyingData> onLiquidDosingHeadDataRead)
      {
         _liquidDosingHeadDataService.ReadSubstanceData(reservationId, readSubstanceDataResult =>
         {
            readSubstanceDataResult.HandleWithNotCompleted(completedResult =>
            {
               ReleaseReservationAndReportReadLiquidHeadDataResult(reservationId, productionData, completedResult.Result, onLiquidDosingHeadDataRead);
            },
               notCompletedResult =>
               {
                  ReleaseReservationAndReportReadDosingHeadDataNotCompleted(reservationId, _liquidDosingHeadDataService, notCompletedResult, onLiquidDosingHeadDataRead);
               });
         });
      }

      /// <summary>
      /// Completes with the copy data and releases the reservation before the callback runs.
      /// </summary>
      private void ReleaseReservationAndReportReadLiquidHeadDataResult(Guid reservationId, DosingHeadProductionData productionData, LiquidDosingHeadSubstanceData substanceData, AsyncCallback<LiquidDosingHeadDataForCopyingData> onLiquidDosingHeadDataRead)
      {
         var liquidHeadDataForCopying = new LiquidDosingHeadDataForCopyingData
         {
            ProductionData = productionData,
            SubstanceData = substanceData
         };

         AsyncResult<LiquidDosingHeadDataForCopyingData>.NotifyCompleted(readLiquidDosingHeadDataResult =>
         {
            ReleaseDosingHeadReservationAndCallCallback(reservationId, _liquidDosingHeadDataService, readLiquidDosingHeadDataResult, onLiquidDosingHeadDataRead);
         }, liquidHeadDataForCopying);
      }

      /// <summary>
      /// Copies substance and algorithm data onto a liquid head with change type CopyDosingHead
      /// after clearing the snapshot cache; production data is not written.
      /// </summary>
      public void WriteLiquidDosingHeadForCopying(Guid headId, LiquidDosingHeadSubstanceData substanceData, LiquidAlgorithmParameterData algorithmData, AsyncCallback onLiquidDosingHeadWritten)
      {
         ResetRawDosingHeadData();

         // Do not use optimistic locking here as the dosing head data may be corrupt i.e. undefined anyway.
         _liquidDosingHeadDataService.ReserveDosingHeadDataSource(headId, -1, reservationResult =>
         {
            reservationResult.HandleWithNotCompleted(completedResult =>
            {
               ReadDosingHeadBeforeWrite(completedResult.Result, _liquidDosingHeadDataService, onLiquidDosingHeadWritten, dosingHeadDataBeforeWrite =>
               {
                  WriteLiquidDosingSubstanceAndAlgorithmData(completedResult.Result, dosingHeadDataBeforeWrite, substanceData, algorithmData, DosingHeadChangeType.CopyDosingHead, onLiquidDosingHeadWritten);
               });
            },
               notCompletedResult =>
               {
                  ReportNotCompletedReservation(notCompletedResult, onLiquidDosingHeadWritten);
               });
         });
      }
      #endregion
      #endregion

      #region Retry
      /// <summary>
      /// Repeats a liquid edit write only if the head is still known and its tag UID matches
      /// tagUid; otherwise it faults the callback without reserving anything. The snapshot cache is
      /// kept, so an earlier attempt's before-image on the same tag is reused.
      /// </summary>
      public void RetryWriteLiquidDosingHead(byte[] tagUid, Guid headId, LiquidDosingHeadSubstanceData liquidSubstanceData, LiquidAlgorithmParameterData liquidAlgorithmData, AsyncCallback onLiquidDosingHeadWritten)
      {
         var dosingHeadCommonData = _liquidDosingHeadDataService.GetCommonDosingHeadData(headId);
         if(dosingHeadCommonData == null)
         {
            var text = StringHelper.Format("Liquid dosing head (ID: '{0}', UID: '{1}') is not available anymore.", headId, ConvertTagUidToString(tagUid));
            AsyncResult.NotifyFaulted(onLiquidDosingHeadWritten, new SpectraOperationFailedException(text));
         }
         else
         {
            var connectedHeadUid = dosingHeadCommonData.TagUid;
            if(tagUid.SequenceEqual(connectedHeadUid))
            {
               WriteLiquidDosingHeadData(headId, liquidSubstanceData, liquidAlgorithmData, onLiquidDosingHeadWritten);
            }
            else
            {
               var text = StringHelper.Format("Different dosing head attached. TagUid of connected head does not match (connected: '{0}', expected '{1}').", ConvertTagUidToString(connectedHeadUid), ConvertTagUidToString(tagUid));
               AsyncResult.NotifyFaulted(onLiquidDosingHeadWritten, new SpectraOperationFailedException(text));
            }
         }
      }
      #endregion
      #endregion

      #region Print Configuration
      /// <summary>
      /// Builds a label configuration offering every DosingHeadLabelFieldId value and fills the
      /// print count, template, delimiter and field lists from the settings inside a lock
      /// transaction scope.
      /// </summary>
      public ILabelConfiguration<DosingHeadLabelFieldId> ReadHeadPrintLabelConfiguration()
      {
         var printConfigurationData = new LabelConfiguration<DosingHeadLabelFieldId>(new ReadOnlyCollection<DosingHeadLabelFieldId>(EnumHelper.GetValues<DosingHeadLabelFieldId>()));

         // The scope is completed after all five values are read, so they come from one
         // transaction.
         using(var transactionScope = _lockTransactionScopeFactory.CreateLockTransactionScope())
         {
            printConfigurationData.LabelPrintCount = _modulesDosingSettings.HeadLabelPrintCount;
            printConfigurationData.TemplateId = _modulesDosingSettings.HeadLabelTemplateId;
            printConfigurationData.BarcodeDelimiter = _modulesDosingSettings.HeadLabelBarcodeDelimiter;
            printConfigurationData.TextFields = _modulesDosingSettings.HeadLabelTextFields;
            printConfigurationData.BarcodeFields = _modulesDosingSettings.HeadLabelBarcodeFields;

            transactionScope.Complete();
         }

         return printConfigurationData;
      }

      /// <summary>
      /// Stores a new label configuration and records the difference in the audit trail. The
      /// argument must be a LabelConfiguration of DosingHeadLabelFieldId; any other implementation
      /// fails the cast with InvalidCastException before anything is written.
      /// </summary>
      public void SaveHeadPrintLabelConfiguration(ILabelConfiguration<DosingHeadLabelFieldId> labelConfiguration)
      {
         labelConfiguration.ThrowIfNull("labelConfiguration");

         // The current settings are read before the write, in their own transaction, so the audit
         // entry can compare old and new values.
         var currentConfiguration = (LabelConfiguration<DosingHeadLabelFieldId>)ReadHeadPrintLabelConfiguration();
         var newConfiguration = (LabelConfiguration<DosingHeadLabelFieldId>)labelConfiguration;

         using(var transactionScope = _lockTransactionScopeFactory.CreateLockTransactionScope())
         {
            _modulesDosingSettings.HeadLabelPrintCount = newConfiguration.LabelPrintCount;
            _modulesDosingSettings.HeadLabelTemplateId = newConfiguration.TemplateId;
            _modulesDosingSettings.HeadLabelBarcodeDelimiter = newConfiguration.BarcodeDelimiter;
            _modulesDosingSettings.HeadLabelTextFields = newConfiguration.TextFields;
            _modulesDosingSettings.HeadLabelBarcodeFields = newConfiguration.BarcodeFields;

            transactionScope.Complete();
         }

         // Runs after the write's transaction scope has been disposed, so the audit entry is only
         // added once the settings have been stored.
         RegisterAuditTrailChanges(currentConfiguration, newConfiguration);
      }

      /// <summary>
      /// GetAuditTrailEntry returns null when there is nothing to record, in which case no entry is
      /// added.
      /// </summary>
      private void RegisterAuditTrailChanges(LabelConfiguration<DosingHeadLabelFieldId> previousConfiguration, LabelConfiguration<DosingHeadLabelFieldId> newConfiguration)
      {
         var auditTrailEntry = LabelConfiguration<DosingHeadLabelFieldId>.GetAuditTrailEntry(_localization, ActionType.DosingHeadConfiguration, previousConfiguration, newConfiguration);
         if(auditTrailEntry != null)
         {
            _auditTrailService.AddEntry(auditTrailEntry);
         }
      }
      #endregion

      /// <summary>
      /// True if the list contains any one of InvalidDosingHeadData, IncompatibleDataVersion or
      /// CorruptDosingHeadData; any other validation errors do not make the head invalid.
      /// </summary>
      private static bool HasDosingHeadDataErrors(List<DosingWorkflowValidationError> validationErrors)
      {
         var hasDosingHeadDataErrors = validationErrors.Contains(DosingWorkflowValidationError.InvalidDosingHeadData) || validationErrors.Contains(DosingWorkflowValidationError.IncompatibleDataVersion) || validationErrors.Contains(DosingWorkflowValidationError.CorruptDosingHeadData);
         return hasDosingHeadDataErrors;
      }

      /// <summary>
      /// Used when the reservation itself failed: the failure is passed on with its exception
      /// unchanged and there is no reservation to release.
      /// </summary>
      private static void ReportNotCompletedReservation(AsyncResult notCompletedResult, AsyncCallback onAsyncCallNotCompleted)
      {
         notCompletedResult.NotifyInheritNotCompleted(onAsyncCallNotCompleted, exception => exception);
      }

      private static void ReportNotCompletedReservation<TResult>(AsyncResult notCompletedResult, AsyncCallback<TResult> onAsyncCallNotCompleted)
      {
         notCompletedResult.NotifyInheritNotCompleted(onAsyncCallNotCompleted, exception => exception);
      }

      /// <summary>
      /// Turns a non-generic failed read into a typed result with the same exception, releases the
      /// reservation through the given data service and calls the callback; the typed result is
      /// disposed once the callback returns, so the callback should not keep it.
      /// </summary>
      private static void ReleaseReservationAndReportReadDosingHeadDataNotCompleted<TResult>(Guid reservationId, IDosingHeadDataService dosingHeadDataService, AsyncResult notCompletedResult, AsyncCallback<TResult> onAsyncCallNotCompleted)
      {
         using(var notCompletedResultInherit = notCompletedResult.InheritNotCompleted<TResult>(exception => exception))
         {
            ReleaseDosingHeadReservationAndCallCallback(reservationId, dosingHeadDataService, notCompletedResultInherit, onAsyncCallNotCompleted);
         }
      }
      #endregion

      #region IDisposable Members
      /// <summary>
      /// Releases the reader subscription and the reader service, then suppresses finalization.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Only the first call with disposing true unsubscribes and disposes the reader service;
      /// later calls do nothing.
      /// </summary>
      private void Dispose(bool disposing)
      {
         if(!_disposed)
         {
            if(disposing)
            {
               _rfidReaderService.ExternalReaderConnectionStateChanged -= OnRfidReaderServiceExternalReaderConnectionStateChanged;
               _rfidReaderService.Dispose();
            }
         }

         // Set after the check so repeated Dispose calls skip the cleanup, and so the reader event
         // handler ignores any event that still arrives.
         _disposed = true;
      }
      #endregion

      /// <summary>
      /// The two raw tag blocks of a head; a new instance has both blocks null, which is the form
      /// used outside LabX and after a failed after-write read.
      /// </summary>
      private class RawDosingHeadData
      {
         public IEnumerable<byte> HeadDataBlock1 { get; set; }

         public IEnumerable<byte> HeadDataBlock2 { get; set; }
      }
   }
}
