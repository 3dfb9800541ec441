/*
 * Exposes the dosing reader, the smart-sample reader and the first Bluetooth RFID reader
 * peripheral under small byte device numbers, and forwards their tag events and the results of tag
 * reads and writes as notifications. Activate subscribes to the peripheral manager and fills two
 * tables that map device numbers to devices and to reader types. Each change of the manager's
 * "Peripherals" property clears and rebuilds both tables, and Deactivate, which Dispose also runs,
 * removes them. A read or write request looks up the device and reader type and returns a request
 * id at once. It then reserves the tag through the reader service, runs the operation on that
 * reservation, releases it and reports the outcome through the notifier. One lock guards the two
 * tables and the request counter, while device calls and notifications run outside it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using RfidReaderType = PRIRONOR.DaVinci.Devices.RfidDataAdapter.RfidReaderType;
using LabXRfidReaderType = PRIRONOR.DaVinci.LabXContracts.Midl.RfidReaderType;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    /// <summary>
    ///     Provides the rfid readers to LabX.
    /// </summary>
    internal class LabXRfidService : IActivatableService, IDisposable
    {
        /// <summary>
        /// Names reported for the two built-in readers, which, unlike the Bluetooth peripheral,
        /// carry no device name of their own.
        /// </summary>
        private const string SmartSampleDeviceName = "Smart Sample";
        private const string DosingReaderDeviceName = "Dosing Module";

        private static readonly ILog Logger = LogManager.GetLogger(typeof (LabXRfidService));
        /// <summary>
        /// Guards _readers, _readerTypes and _nextRequestId, which the rebuild on peripheral
        /// changes and the request and event threads all touch.
        /// </summary>
        private readonly object _lockObj = new object();

        private readonly IPeripheralManager _peripheralManager;
        private readonly IRfidReaderService _rfidReaderService;
        /// <summary>
        /// Compared by reference in GetRfidDevices to choose the reported name and reader type of a
        /// non-peripheral entry.
        /// </summary>
        private readonly IRfidReaderDevice _dosingRfidDevice;
        private readonly IRfidReaderDevice _smartSampleRfidDevice;
        private readonly ILabXPeripheralNotifier _peripheralNotifier;
        /// <summary>
        /// Device number to reader. AddRfidReaderDevice fills it, UnregisterHandlers empties it,
        /// and its keys always match those of _readerTypes because both are filled together.
        /// </summary>
        private readonly IDictionary<byte, IRfidReaderDevice> _readers;
        /// <summary>
        /// Keyed by int but filled and read with the same byte device numbers as _readers, so a
        /// byte key converts to the same int.
        /// </summary>
        private readonly Dictionary<int, RfidReaderType> _readerTypes;
        
        /// <summary>
        /// Starts at 0. GetRequestId hands out each value once before incrementing, and wraps to 0
        /// after Int32.MaxValue.
        /// </summary>
        private int _nextRequestId;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXRfidService"/> class.
        /// </summary>
        /// <param name="peripheralManager">The peripheral manager.</param>
        /// <param name="rfidReaderService">The RFID reader service.</param>
        /// <param name="dosingRfidDevice">The dosing RFID device.</param>
        /// <param name="smartSampleRfidDevice">The SmartSample RFID device.</param>
        /// <param name="peripheralNotifier">The peripheral notifier.</param>
        public LabXRfidService(
            IPeripheralManager peripheralManager,
            IRfidReaderService rfidReaderService,
            IRfidReaderDevice dosingRfidDevice,
            IRfidReaderDevice smartSampleRfidDevice,
            ILabXPeripheralNotifier peripheralNotifier)
        {
            _peripheralManager = ParameterHelper.ThrowIfNull(peripheralManager, "peripheralManager");
            _rfidReaderService = ParameterHelper.ThrowIfNull(rfidReaderService, "rfidReaderService");
            _dosingRfidDevice = ParameterHelper.ThrowIfNull(dosingRfidDevice, "dosingRfidDevice");
            _smartSampleRfidDevice = ParameterHelper.ThrowIfNull(smartSampleRfidDevice, "smartSampleRfidDevice");
            _peripheralNotifier = ParameterHelper.ThrowIfNull(peripheralNotifier, "peripheralNotifier");
            // Both tables stay empty until Activate, so every request before that finds no device.
            _readers = new Dictionary<byte, IRfidReaderDevice>();
            _readerTypes = new Dictionary<int, RfidReaderType>();
        }

        #region LabX service methods

        /// <summary>
        /// Returns the currently registered readers with their device numbers and driver lists.
        /// Attached Bluetooth peripherals, the dosing reader and the smart-sample reader are
        /// included, and a detached peripheral is left out.
        /// </summary>
        public IEnumerable<RfidDeviceInfo> GetRfidDevices()
        {
            var rfidDeviceInfos = new List<RfidDeviceInfo>();

            IDictionary<byte, IRfidReaderDevice> readers;
            // The table is copied under the lock, so GetDriverInfos runs on the copy without
            // holding the lock, and a concurrent rebuild cannot change the collection during the
            // loop.
            lock (_lockObj)
            {
                readers = _readers.ToDictionary(r => r.Key, r => r.Value);
            }


            foreach (var reader in readers)
            {
                // Only the Bluetooth reader, found in the peripheral list by this interface, takes
                // this branch. The built-in readers take the else branch.
                var rfidReaderPeripheral = reader.Value as IRfidReaderPeripheral;
                if (rfidReaderPeripheral != null)
                {
                    if (rfidReaderPeripheral.IsAttached)
                    {
                        // Don't send the information about disconnected rfid reader peripherals
                        // the peripheral number of the reader must be always the same
                        // -> send always the dosing rfid reader, the smart sample rfid reader and the bluetooth rfid reader peripheral
                        var rfidDriverInfos = GetRfidDriverInfos(reader.Value);

                        // DeviceNumber is the table key. With both built-ins available the
                        // Bluetooth reader is 2, and with only the smart-sample reader available
                        // it is 1.
                        var rfidDeviceInfo = new RfidDeviceInfo
                        {
                            DeviceNumber = reader.Key,
                            Name = rfidReaderPeripheral.DeviceName,
                            Drivers = rfidDriverInfos,
                            ReaderType = LabXRfidReaderType.Bluetooth
                        };

                        rfidDeviceInfos.Add(rfidDeviceInfo);
                    }
                }
                else
                {
                    // smart Sample and Dosing rfid reader
                    var rfidDriverInfos = GetRfidDriverInfos(reader.Value);

                    // In the shown registration, non-peripheral entries are only the dosing and
                    // smart-sample devices, so one of the two branches below sets Name and
                    // ReaderType.
                    var rfidDeviceInfo = new RfidDeviceInfo
                    {
                        DeviceNumber = reader.Key,
                        Drivers = rfidDriverInfos,
                    };

                    if (reader.Value == _dosingRfidDevice)
                    {
                        rfidDeviceInfo.Name = DosingReaderDeviceName;
                        rfidDeviceInfo.ReaderType = LabXRfidReaderType.DosingModule;
                    }
                    else if (reader.Value == _smartSampleRfidDevice)
                    {
                        rfidDeviceInfo.Name = SmartSampleDeviceName;
                        rfidDeviceInfo.ReaderType = LabXRfidReaderType.SmartSample;
                    }

                    rfidDeviceInfos.Add(rfidDeviceInfo);
                }
            }

            return rfidDeviceInfos;
        }

        /// <summary>
        /// Asks the device for its driver infos on every call, so the result follows the device's
        /// current drivers, and converts each one to the notifier's contract type.
        /// </summary>
        private static RfidDriverInfo[] GetRfidDriverInfos(IRfidReaderDevice reader)
        {
            var infos = reader.GetDriverInfos();
            var rfidDriverInfos = infos.Select(
                (info) => LabXPeripheralValueConverter.ToRfidDriverInfo(info))
                .ToArray();
            return rfidDriverInfos;
        }

        /// <summary>
        /// The driver numbers of the given reader device, for a scan request that names no drivers.
        /// </summary>
        public IEnumerable<int> GetRfidDriverList(byte deviceNumber)
        {
            // An unknown device number, for example after a rebuild removed the Bluetooth reader,
            // throws instead of returning an empty list.
            var device = GetDevice(deviceNumber);
            if (device == null)
            {
                throw new PlugAndPlayDeviceException();
            }

            // Each converted Driver value is cast to int to match the driver numbers that
            // StartScanning and StopScanning take.
            return GetRfidDriverInfos(device).Select(info => (int)info.Driver).ToList();
        }

        /// <summary>
        /// Passes the driver list unchanged to the reader. An unknown device number throws
        /// PlugAndPlayDeviceException, as in GetRfidDriverList.
        /// </summary>
        public void StartScanning(byte deviceNumber, IEnumerable<int> drivers)
        {
            var device = GetDevice(deviceNumber);
            if (device == null)
            {
                throw new PlugAndPlayDeviceException();
            }

            device.ScanningStart(drivers);
        }

        /// <summary>
        /// Same lookup and exception as StartScanning, ending the scan on the given drivers.
        /// </summary>
        public void StopScanning(byte deviceNumber, IEnumerable<int> drivers)
        {
            var device = GetDevice(deviceNumber);
            if (device == null)
            {
                throw new PlugAndPlayDeviceException();
            }

            device.ScanningStop(drivers);
        }

        /// <summary>
        /// Starts an asynchronous read of size bytes at address from the tag with the given uid and
        /// returns the request id at once. An unknown device or missing reader type returns 0 with
        /// no request and no notification. The data or failure state arrives later through the
        /// notifier.
        /// </summary>
        public int TagReadData(byte deviceNumber, byte driverNumber, byte[] uid, uint address, byte size)
        {
            var device = GetDevice(deviceNumber);
            if (device == null)
            {
                return 0;
            }

            var readerType = GetReaderType(deviceNumber);
            if (readerType == null)
            {
                return 0;
            }

            // The id is taken before the reservation so it can be returned synchronously and also
            // captured by the callbacks that report the result.
            var requestId = GetRequestId();
            // The reservation is made by reader type, not by device, so the table entry for
            // deviceNumber supplies the type here.
            _rfidReaderService.ReserveRfidTag(readerType.Value, uid, -1,
                reservationResult =>
                {
                    // Exactly one of the two callbacks runs: the first with a reservation id, the
                    // second when the reservation did not complete.
                    reservationResult.HandleWithNotCompleted(
                        completedResult =>
                        {
                            if (completedResult.Result != Guid.Empty)
                            {
                                // A real reservation continues into the private overload, which
                                // must release it again on both success and failure.
                                TagReadData(completedResult.Result, requestId, deviceNumber, driverNumber, address, size);
                            }
                            else
                            {
                                // In case of normal termination of the container we get Guid.Empty as reservation ID.
                                // In this case we shouldn't execute the job, just notify LabX with an empty result
                                NotifyRfidTagReadData(deviceNumber, driverNumber, RfidCommandState.Rejected_busy);
                            }
                        },
                        notCompletedResult =>
                        {
                            // RethrowException throws the stored exception so it can be
                            // classified. Only SpectraException is caught, so any other type
                            // leaves this callback uncaught.
                            try
                            {
                                // This will log the exception appropriately and will convert it to the appropriate type in the
                                // exception property and we can use that later.
                                notCompletedResult.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                // A canceled reservation is reported to the notifier but not
                                // logged as a warning.
                                if ((notCompletedResult.Exception is SpectraOperationCanceledException) == false)
                                {
                                    Logger.Warn("ReserveRfidTag failed", notCompletedResult.Exception);
                                }

                                RfidCommandState rfidCommandState;
                                // A failed operation is reported as busy and anything else as an
                                // error. This notification carries no request id because
                                // NotifyRfidTagReadData sets none.
                                if (notCompletedResult.Exception is SpectraOperationFailedException)
                                {
                                    rfidCommandState = RfidCommandState.Rejected_busy;
                                }
                                else
                                {
                                    rfidCommandState = RfidCommandState.Error;
                                }
                                NotifyRfidTagReadData(deviceNumber, driverNumber, rfidCommandState);
                            }
                        });
                });

            return requestId;
        }

        /// <summary>
        /// Reads and advances the counter under the lock, so concurrent requests get distinct ids.
        /// Example: calls return 0, 1, 2, and the call that returns Int32.MaxValue resets the
        /// counter, so the next call returns 0.
        /// </summary>
        private int GetRequestId()
        {
            int requestId;
            lock (_lockObj)
            {
                requestId = _nextRequestId;
                if (_nextRequestId < Int32.MaxValue)
                {
                    // The MaxValue test above keeps this checked addition from ever overflowing.
                    _nextRequestId = checked(_nextRequestId + 1);
                }
                else
                {
                    _nextRequestId = 0;
                }
            }
            return requestId;
        }

        /// <summary>
        /// Reads one data block from an existing reservation. The byte size from the public method
        /// widens to int for the block definition.
        /// </summary>
        private void TagReadData(Guid reservationId, int requestId, byte deviceNumber, byte driverNumber,
            uint address, int size)
        {
            var dataBlockDefinition = new DataBlockDefinition
            {
                Address = address,
                Size = size
            };

            // Exactly one block is requested, and HandleTagDataReadSucceeded relies on getting
            // exactly one back.
            _rfidReaderService.ReadTagData(reservationId, new[] { dataBlockDefinition },
                readTagDataResult =>
                {
                    readTagDataResult.HandleWithNotCompleted(
                        completedResult =>
                        {
                            HandleTagDataReadSucceeded(reservationId, requestId, deviceNumber, driverNumber,
                                completedResult.Result);
                        },
                        failedResult =>
                        {
                            HandleTagReadDataFailed(reservationId, deviceNumber, driverNumber, failedResult);
                        });
                });
        }

        /// <summary>
        /// Sends a result without data for a request that never reached the read step. RequestId
        /// and TagData are not set, so they keep their default values.
        /// </summary>
        private void NotifyRfidTagReadData(byte deviceNumber, byte driverNumber, RfidCommandState rfidCommandState)
        {
            var tagReadData = new RfidTagReadData
            {
                Driver = driverNumber,
                CommandState = rfidCommandState
            };

            var rfidTagReadDataNotification = new RfidTagReadDataNotification
            {
                DeviceNumber = deviceNumber,
                TagReadData = tagReadData
            };

            _peripheralNotifier.SendRfidTagReadDataNotification(rfidTagReadDataNotification);
        }

        /// <summary>
        /// Releases the reservation first, then sends the read bytes with the request id so the
        /// receiver can match them to the id that TagReadData returned.
        /// </summary>
        private void HandleTagDataReadSucceeded(Guid reservationId, int requestId, byte deviceNumber,
            byte driverNumber,
            IEnumerable<TagDataBlock> tagDataBlocks)
        {
            _rfidReaderService.ReleaseRfidTag(reservationId);
            
            var tagReadData = new RfidTagReadData
            {
                CommandState = RfidCommandState.Ok,
                Driver = driverNumber,
                RequestId = requestId,
                TagData = tagDataBlocks.Single().Data.ToArray()

            };
            var rfidTagReadDataNotification = new RfidTagReadDataNotification
            {
                DeviceNumber = deviceNumber,
                TagReadData = tagReadData
            };


            _peripheralNotifier.SendRfidTagReadDataNotification(rfidTagReadDataNotification);
        }

        /// <summary>
        /// Releases the reservation before classifying the failure, so the tag is freed whatever
        /// the exception type.
        /// </summary>
        private void HandleTagReadDataFailed(Guid reservationId, byte deviceNumber, byte driverNumber,
            AsyncResult notCompletedResult)
        {
            _rfidReaderService.ReleaseRfidTag(reservationId);
            try
            {
                // This will log the exception appropriately and will convert it to the appropriate type in the
                // exception property and we can use that later.
                notCompletedResult.RethrowException();
            }
            catch (SpectraException)
            {
                if ((notCompletedResult.Exception is SpectraOperationCanceledException) == false)
                {
                    Logger.Warn("TagReadData failed", notCompletedResult.Exception);
                }

                RfidCommandState rfidCommandState;
                // Failed maps to busy. Timeout and every other exception type map to Error, so the
                // two lower branches give the same state.
                if (notCompletedResult.Exception is SpectraOperationFailedException)
                {
                    rfidCommandState = RfidCommandState.Rejected_busy;
                }
                else if (notCompletedResult.Exception is SpectraTimeoutException)
                {
                    rfidCommandState = RfidCommandState.Error;
                }
                else
                {
                    rfidCommandState = RfidCommandState.Error;
                }

                // Failure results carry request id 0 and no data, unlike the success path, which
                // carries the real id.
                var tagReadData = new RfidTagReadData
                {
                    CommandState = rfidCommandState,
                    Driver = driverNumber,
                    RequestId = 0,
                    TagData = null
                };

                var rfidTagReadDataNotification = new RfidTagReadDataNotification
                {
                    DeviceNumber = deviceNumber,
                    TagReadData = tagReadData
                };

                _peripheralNotifier.SendRfidTagReadDataNotification(rfidTagReadDataNotification);
            }
        }

        /// <summary>
        /// Write counterpart of TagReadData. It uses the same lookups, the same return of 0 for an
        /// unknown device or reader type, the same reservation handling and the same busy or error
        /// mapping. Results go out as write-state notifications.
        /// </summary>
        public int WriteTagData(byte deviceNumber, byte driverNumber, byte[] uid, uint address, byte[] data)
        {
            var device = GetDevice(deviceNumber);
            if (device == null)
            {
                return 0;
            }

            var readerType = GetReaderType(deviceNumber);
            if (readerType == null)
            {
                return 0;
            }

            var requestId = GetRequestId();
            _rfidReaderService.ReserveRfidTag(readerType.Value, uid, -1,
                reservationResult =>
                {
                    reservationResult.HandleWithNotCompleted(
                        completedResult =>
                        {
                            if (completedResult.Result != Guid.Empty)
                            {
                                TagWriteData(completedResult.Result, requestId, deviceNumber, driverNumber, address, data);
                            }
                            else
                            {
                                // In case of normal termination of the container we get Guid.Empty as reservation ID.
                                // In this case we shouldn't execute the job, just notify LabX with an empty result
                                NotifyRfidTagWriteData(deviceNumber, driverNumber, RfidCommandState.Rejected_busy);
                            }
                        },
                        notCompletedResult =>
                        {
                            try
                            {
                                // This will log the exception appropriately and will convert it to the appropriate type in the
                                // exception property and we can use that later.
                                notCompletedResult.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                if ((notCompletedResult.Exception is SpectraOperationCanceledException) == false)
                                {
                                    Logger.Warn("ReserveRfidTag failed", notCompletedResult.Exception);
                                }

                                RfidCommandState rfidCommandState;
                                if (notCompletedResult.Exception is SpectraOperationFailedException)
                                {
                                    rfidCommandState = RfidCommandState.Rejected_busy;
                                }
                                else
                                {
                                    rfidCommandState = RfidCommandState.Error;
                                }
                                NotifyRfidTagWriteData(deviceNumber, driverNumber, rfidCommandState);
                            }
                        });
                });

            return requestId;
        }

        /// <summary>
        /// Builds one block covering the whole payload. Example: 4 bytes at address 16 give a
        /// definition with Address 16 and Size 4, and the byte array passes in as an
        /// ICollection&lt;byte&gt;.
        /// </summary>
        private void TagWriteData(Guid reservationId, int requestId, byte deviceNumber, byte driverNumber,
            uint address,
            ICollection<byte> data)
        {
            var dataBlockDefinition = new DataBlockDefinition
            {
                Address = address,
                Size = data.Count
            };

            var tagDataBlock = new TagDataBlock
            {
                Data = data,
                Definition = dataBlockDefinition
            };

            // Only one block is written per request, and the write result callback releases the
            // reservation in both branches.
            _rfidReaderService.WriteTagData(reservationId, new[] { tagDataBlock },
                writeTagDataResult =>
                {
                    writeTagDataResult.HandleWithNotCompleted(
                        completedResult =>
                        {
                            HandleTagWriteDataSucceeded(reservationId, requestId, deviceNumber, driverNumber,
                                completedResult);
                        },
                        failedResult =>
                        {
                            HandleTagWriteDataFailed(reservationId, driverNumber, deviceNumber, failedResult);
                        });
                });
        }

        /// <summary>
        /// Write-side counterpart of NotifyRfidTagReadData. It sets only the command state and
        /// driver, so RequestId keeps its default.
        /// </summary>
        private void NotifyRfidTagWriteData(byte deviceNumber, byte driverNumber, RfidCommandState rfidCommandState)
        {
            var tagWriteState = new RfidTagWriteState
            {
                CommandState = rfidCommandState,
                Driver = driverNumber
            };

            var rfidTagWriteDataNotification = new RfidTagWriteDataNotification
            {
                DeviceNumber = deviceNumber,
                TagWriteState = tagWriteState
            };

            _peripheralNotifier.SendRfidTagWriteDataNotification(rfidTagWriteDataNotification);
        }

        /// <summary>
        /// A completed write still reports the device's own CommandState, converted to the
        /// notifier's state, so a device-level rejection arrives here rather than in the failure
        /// handler.
        /// </summary>
        private void HandleTagWriteDataSucceeded(Guid reservationId, int requestId, byte deviceNumber,
            byte driverNumber,
            AsyncResult<CommandState> writeTagDataResult)
        {
            _rfidReaderService.ReleaseRfidTag(reservationId);
            var tagWriteData = new RfidTagWriteState
            {
                CommandState = LabXPeripheralValueConverter.ToRfidCommandState(writeTagDataResult.Result),
                Driver = driverNumber,
                RequestId = requestId
            };
            var rfidTagWriteDataNotification = new RfidTagWriteDataNotification
            {
                DeviceNumber = deviceNumber,
                TagWriteState = tagWriteData
            };

            _peripheralNotifier.SendRfidTagWriteDataNotification(rfidTagWriteDataNotification);
        }

        private void HandleTagWriteDataFailed(Guid reservationId, byte driverNumber, byte deviceNumber,
            AsyncResult notCompletedResult)
        {
            // As in the read failure path, the reservation is released before the failure is
            // classified and reported.
            _rfidReaderService.ReleaseRfidTag(reservationId);
            try
            {
                // This will log the exception appropriately and will convert it to the appropriate type in the
                // exception property and we can use that later.
                notCompletedResult.RethrowException();
            }
            catch (SpectraException)
            {
                if ((notCompletedResult.Exception is SpectraOperationCanceledException) == false)
                {
                    Logger.Warn("TagWriteData failed", notCompletedResult.Exception);
                }

                RfidCommandState rfidCommandState;
                if (notCompletedResult.Exception is SpectraOperationFailedException)
                {
                    rfidCommandState = RfidCommandState.Rejected_busy;
                }
                else if (notCompletedResult.Exception is SpectraTimeoutException)
                {
                    rfidCommandState = RfidCommandState.Error;
                }
                else
                {
                    rfidCommandState = RfidCommandState.Error;
                }

                var tagWriteDataNotification = new RfidTagWriteDataNotification
                {
                    DeviceNumber = deviceNumber,
                    TagWriteState = new RfidTagWriteState
                    {
                        RequestId = 0,
                        Driver = driverNumber,
                        CommandState = rfidCommandState
                    }
                };

                _peripheralNotifier.SendRfidTagWriteDataNotification(tagWriteDataNotification);
            }
        }

        #endregion

        #region IActivatableService implementation

        /// <summary>
        /// Activate must not run twice without Deactivate in between. The second RegisterHandlers
        /// would add the same device numbers again, and Dictionary.Add throws on a duplicate key.
        /// </summary>
        public void Activate()
        {
            _peripheralManager.PropertyChanged += HandlePeripheralManagerOnPropertyChanged;
            RegisterHandlers();
        }

        /// <summary>
        /// Undoes Activate in reverse order: it drops the device subscriptions and tables, then
        /// stops listening for peripheral changes.
        /// </summary>
        public void Deactivate()
        {
            UnregisterHandlers();
            _peripheralManager.PropertyChanged -= HandlePeripheralManagerOnPropertyChanged;
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Deactivate runs here, so a disposed service no longer forwards tag events, and its
            // tables are empty, so later requests find no device.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Any change to "Peripherals" rebuilds both tables from scratch, so device numbers are
        /// reassigned. An attach or detach can give the Bluetooth reader a different number than
        /// before.
        /// </summary>
        private void HandlePeripheralManagerOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName.Equals("Peripherals"))
            {
                UnregisterHandlers();
                RegisterHandlers();
            }
        }

        #endregion

        #region Event registration

        /// <summary>
        /// Unsubscribes from every registered device before clearing both tables, all under one
        /// lock, so no event handler stays attached to a device that is no longer in the table.
        /// </summary>
        private void UnregisterHandlers()
        {
            lock (_lockObj)
            {
                foreach (var reader in _readers)
                {
                    reader.Value.TagInfoReceived -= HandleTagInfoReceived;
                }
                _readers.Clear();
                _readerTypes.Clear();
            }
        }

        /// <summary>
        /// Numbers are assigned in a fixed order: dosing, then smart sample, then Bluetooth, and
        /// each takes the next free number. Example: with dosing unavailable, smart sample gets 0
        /// and the Bluetooth reader gets 1.
        /// </summary>
        private void RegisterHandlers()
        {
            byte deviceCounter = 0;
            if (_dosingRfidDevice.IsAvailable)
            {
                AddRfidReaderDevice(_dosingRfidDevice, RfidReaderType.Dosing, deviceCounter);
                deviceCounter++;
            }

            if (_smartSampleRfidDevice.IsAvailable)
            {
                AddRfidReaderDevice(_smartSampleRfidDevice, RfidReaderType.Internal, deviceCounter);
                deviceCounter++;
            }

            // In future we can support more than one Bluetooth rfid reader devices
            // the peripheral numbers depends on the attach/detach user events, so we cannot assume that the device number is 0
            // -> the first reader peripheral will be assigned to the first available number, the second can be first again
            //    if the first was unattached since the first attach event.
            // In this case we can not match always the physical peripheral numbers with the LabX peripheral numbers. It doesn't matter
            // until we don't support more than one Bluetooth rfid reader peripheral attached.
            var rfidReaderPeripheral = _peripheralManager.Peripherals.
                FirstOrDefault((peripheral) => peripheral is IRfidReaderPeripheral) as IRfidReaderDevice;
                
            // Only the first peripheral implementing IRfidReaderPeripheral is considered. If it
            // does not also implement IRfidReaderDevice, the cast gives null and no Bluetooth
            // reader is registered.
            if (rfidReaderPeripheral != null)
            {
                AddRfidReaderDevice(rfidReaderPeripheral, RfidReaderType.External, deviceCounter);
            }
        }

        /// <summary>
        /// Subscribes to the device's tag events and records its number and type under the lock.
        /// Dictionary.Add throws if the number is already taken.
        /// </summary>
        private void AddRfidReaderDevice(IRfidReaderDevice rfidDevice, RfidReaderType readerType, byte deviceCounter)
        {
            lock (_lockObj)
            {
                rfidDevice.TagInfoReceived += HandleTagInfoReceived;

                // Smart Sample and Dosing reader should be always present, the other peripherals depends on the user
                // the first peripherals must have the index 0 and 1, the other Bluetooth peripherals have the index 2,3...
                _readers.Add(deviceCounter, rfidDevice);
                _readerTypes.Add(deviceCounter, readerType);
            }
        }

        /// <summary>
        /// Forwards a tag event under the number the sending device currently has. Events from a
        /// device no longer in the table are dropped.
        /// </summary>
        private void HandleTagInfoReceived(object sender, TagInfoEventArgs args)
        {
            var device = sender as IRfidReaderDevice;
            if (device != null)
            {
                // Sometimes it happens that a tag info notification arrives but the rfid reader device was already removed.
                // In this case we don't send the notification.
                byte? deviceNumber = null;
                lock (_lockObj)
                {
                    // Devices are compared by reference. Single finds the one entry because each
                    // device is added at most once per rebuild, and the notification is sent after
                    // the lock is released.
                    if (_readers.Values.Contains(device))
                    {
                        var reader = _readers.Single((r) => r.Value == device);
                        deviceNumber = reader.Key;
                    }
                }

                if (deviceNumber != null)
                {
                    var tagInfoNotification = new RfidTagInfoNotification
                    {
                        DeviceNumber = deviceNumber.Value,
                        TagInfo = LabXPeripheralValueConverter.ToRfidTagInfo(args.TagInfo)
                    };

                    _peripheralNotifier.SendRfidTagInfoNotification(tagInfoNotification);
                } 
            }
        }

        #endregion

        /// <summary>
        /// Returns null for an unregistered number instead of throwing, so each caller chooses
        /// between an exception and a 0 result.
        /// </summary>
        private IRfidReaderDevice GetDevice(byte deviceNumber)
        {
            lock (_lockObj)
            {
                return _readers.ContainsKey(deviceNumber) == false ? null : _readers[deviceNumber];
            }
        }

        /// <summary>
        /// Returns a nullable type so a missing entry can be told apart from a real reader type.
        /// Callers treat null as an unknown device.
        /// </summary>
        private RfidReaderType? GetReaderType(byte deviceNumber)
        {
            lock (_lockObj)
            {
                return _readerTypes.ContainsKey(deviceNumber) == false ? null : (RfidReaderType?) _readerTypes[deviceNumber];
            }
        }

        /// <summary>
        /// Only the disposing path does work, and the work is Deactivate.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // If disposing is true, dispose all managed resources.
            if (disposing)
            {
                Deactivate();
            }
        }
    }
}
