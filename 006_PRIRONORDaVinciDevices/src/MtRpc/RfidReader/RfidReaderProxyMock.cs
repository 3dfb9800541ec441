/*
 * Simulates an RFID reader proxy in memory, with three fixed virtual drivers and one tag slot per
 * driver. Test code places and removes tag mocks through ConnectTag and DisconnectTag, while
 * ScanningStart and ScanningStop switch each driver's scanning mode and connection state. Every
 * connection change is reported to CallbackServer as OnTagInfo on the business worker. Reads and
 * writes return a request id at once, simulate the tag access on the blockable worker with a 200
 * ms delay, and then report the result through the business worker. EnforcedCommandState and
 * IsCommunicationErrorSet let tests inject failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    public class RfidReaderProxyMock : IRfidReaderProxy
    {
        #region Data Members

        /// <summary>
        /// Each driver's Driver number equals its position in this array, and ElementAt depends on
        /// that. ScanningMode and TagConnState are changed in place on these records.
        /// </summary>
        private readonly IEnumerable<DriverInfo> _drivers;
        /// <summary>
        /// Worker on which every CallbackServer notification is raised.
        /// </summary>
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Worker that runs the simulated read and write, including the sleep, so TagReadData and
        /// TagWriteData return without waiting.
        /// </summary>
        private readonly IWorker _blockableWorker;
        /// <summary>
        /// Holds one slot per driver, indexed by driver number, where null means no tag is present.
        /// An index above 2 throws IndexOutOfRangeException.
        /// </summary>
        private readonly RfidTagMock[] _connectedTags = new RfidTagMock[] {
            null,
            null,
            null
        };

        /// <summary>
        /// Next id handed out by TagReadData and TagWriteData. It starts at 1, and those methods
        /// return 0 when no matching tag is found. The checked increment throws OverflowException
        /// once the id reaches 65535, so the request that gets 65535 fails before its task is
        /// queued.
        /// </summary>
        private ushort _currentRequestId = 1;

        #endregion

        #region Constructor Definition

        public RfidReaderProxyMock(IWorker businessWorker, IWorker blockableWorker)
        {
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _blockableWorker = ParameterHelper.ThrowIfNull(blockableWorker, "blockableWorker");
            // Every driver starts with scanning not active and no tag connected.
            _drivers = new DriverInfo[] {
                new DriverInfo {
                    Driver = 0,
                    Name = "Virtual Driver #1",
                    CarrierFrequency = Generated.CarrierFrequency.Rf_125kHz,
                    Protocol = Generated.Protocol.ISO_14223,
                    ScanningMode = Generated.ScanningMode.NotActiv,
                    TagConnState = Generated.TagConnState.Disconnected
                },
                new DriverInfo {
                    Driver = 1,
                    Name = "Virtual Driver #2",
                    CarrierFrequency = Generated.CarrierFrequency.Rf_13_56MHz,
                    Protocol = Generated.Protocol.ISO_14443B,
                    ScanningMode = Generated.ScanningMode.NotActiv,
                    TagConnState = Generated.TagConnState.Disconnected
                },
                new DriverInfo {
                    Driver = 2,
                    Name = "Virtual Driver #3",
                    CarrierFrequency = Generated.CarrierFrequency.Rf_13_56MHz,
                    Protocol = Generated.Protocol.ISO_15693,
                    ScanningMode = Generated.ScanningMode.NotActiv,
                    TagConnState = Generated.TagConnState.Disconnected
                }
            };
        }

        #endregion

        #region IRfidReaderProxy Members

        public short InterfaceId
        {
            get { return 23; }
        }

        public byte InterfaceVersion
        {
            get { return 0; }
        }

        /// <summary>
        /// Used as the source node id in every callback header.
        /// </summary>
        public byte TargetNodeId { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Returns a copy of the slot array that still contains the null entries, so it always has
        /// three items and callers must skip the nulls.
        /// </summary>
        public IEnumerable<RfidTagMock> Tags
        {
            get { return _connectedTags.ToList(); }
        }

        /// <summary>
        /// When set, this replaces the command state that reads and writes report.
        /// </summary>
        public CommandState? EnforcedCommandState { get; set; }

        /// <summary>
        /// When true, TagReadData and TagWriteData throw SpectraTimeoutException before touching
        /// any state.
        /// </summary>
        public bool IsCommunicationErrorSet { get; set; }

        #endregion

        #region IProxy Members

        /// <summary>
        /// Each method reads this once into a local, so assigning null later does not affect a
        /// callback that is already queued.
        /// </summary>
        public IRfidReaderCallbackServer CallbackServer { get; set; }

        #endregion

        public byte GetNumberOfDrivers(int? millisecondsTimeout)
        {
            // The checked cast would throw above 255 drivers; with the fixed set, it returns 3.
            return checked((byte)_drivers.Count());
        }

        public byte GetNumberOfDrivers()
        {
            return this.GetNumberOfDrivers(null);
        }

        public DriverInfo GetDriverInfo(byte driver, int? millisecondsTimeout)
        {
            DriverInfo driverInfo = null;

            // The lookup goes by the Driver field rather than position. An unknown number gives
            // null, and the stored record is copied so callers cannot change it.
            var storedDriverInfo = _drivers.SingleOrDefault(info => info.Driver == driver);
            if (storedDriverInfo != null)
            {
                driverInfo = new DriverInfo
                {
                    CarrierFrequency = storedDriverInfo.CarrierFrequency,
                    ScanningMode = storedDriverInfo.ScanningMode,
                    TagConnState = storedDriverInfo.TagConnState,
                    Name = storedDriverInfo.Name,
                    Driver = storedDriverInfo.Driver,
                    Protocol = storedDriverInfo.Protocol
                };
            }

            return driverInfo;
        }

        public DriverInfo GetDriverInfo(byte driver)
        {
            return this.GetDriverInfo(driver, null);
        }

        /// <summary>
        /// Example: after ScanningStop has disconnected a tag that is still in its slot,
        /// ScanningStart reconnects it and raises OnTagInfo. A tag that ConnectTag has just
        /// attached is already Connected, so no callback is raised for it here.
        /// </summary>
        public void ScanningStart(byte[] driver, int? millisecondsTimeout)
        {
            foreach (var currentDriver in driver)
            {
                var driverNumber = currentDriver;

                // ElementAt works by position, so a driver number of 3 or more throws
                // ArgumentOutOfRangeException.
                var driverInfo = _drivers.ElementAt(driverNumber);
                driverInfo.ScanningMode = ScanningMode.Running;

                if (_connectedTags[driverNumber] != null && _drivers.ElementAt(driverNumber).TagConnState == TagConnState.Disconnected)
                {
                    _connectedTags[driverNumber].Info.TagConnState = TagConnState.Connected;
                    _drivers.ElementAt(driverNumber).TagConnState = TagConnState.Connected;
                    var callbackServer = CallbackServer;

                    if (null != callbackServer)
                    {
                        var tagInfo = _connectedTags[driverNumber].Info;
                        _businessWorker.DoTask(() => callbackServer.OnTagInfo(new RpcRequestHeader(this.TargetNodeId), tagInfo));
                    }
                }
            }
        }

        public void ScanningStart(byte[] driver)
        {
            this.ScanningStart(driver, null);
        }

        /// <summary>
        /// The tag stays in its slot, so a later ScanningStart can reconnect it.
        /// </summary>
        public void ScanningStop(byte[] driver, int? millisecondsTimeout)
        {
            foreach (var currentDriver in driver)
            {
                var driverNumber = currentDriver;

                var driverInfo = _drivers.ElementAt(driverNumber);
                driverInfo.ScanningMode = ScanningMode.NotActiv;

                if (_connectedTags[driverNumber] != null && _drivers.ElementAt(driverNumber).TagConnState == TagConnState.Connected)
                {
                    _connectedTags[driverNumber].Info.TagConnState = TagConnState.Disconnected;
                    _drivers.ElementAt(driverNumber).TagConnState = TagConnState.Disconnected;
                    var callbackServer = CallbackServer;

                    if (null != callbackServer)
                    {
                        var tagInfo = _connectedTags[driverNumber].Info;
                        _businessWorker.DoTask(() => callbackServer.OnTagInfo(new RpcRequestHeader(this.TargetNodeId), tagInfo));
                    }
                }
            }
        }

        public void ScanningStop(byte[] driver)
        {
            this.ScanningStop(driver, null);
        }

        /// <summary>
        /// The tag type is chosen from a case-insensitive prefix of the file name, so "hitag1.bin"
        /// selects Hitag and "ICODE.bin" selects Icode. Any other name throws before any state
        /// changes. The tag connects whatever the scanning mode is, and it replaces any tag already
        /// in the slot without a disconnect callback for the old one.
        /// </summary>
        public void ConnectTag(int driver, string tagFile)
        {
            RfidTagMock tag;
            if (System.IO.Path.GetFileName(tagFile).StartsWith("Hitag", StringComparison.OrdinalIgnoreCase))
            {
                tag = new HitagRfidTagMock(driver, tagFile);
            }
            else if (System.IO.Path.GetFileName(tagFile).StartsWith("Icode", StringComparison.OrdinalIgnoreCase))
            {
                tag = new IcodeRfidTagMock(driver, tagFile);
            }
            else
            {
                throw new NotImplementedException("Rfid tag type is not implemented!");
            }

            _connectedTags[driver] = tag;
            _drivers.ElementAt(driver).TagConnState = TagConnState.Connected;

            var callbackServer = CallbackServer;
            if (null != callbackServer)
            {
                // The lambda captures tag, so tag.Info is read when the task runs, not when it is
                // queued.
                _businessWorker.DoTask(() => callbackServer.OnTagInfo(new RpcRequestHeader(this.TargetNodeId), tag.Info));
            }
        }

        /// <summary>
        /// The slot must hold a tag; an empty slot makes the access to oldTag.Info throw
        /// NullReferenceException after the slot has been cleared.
        /// </summary>
        public void DisconnectTag(int driver)
        {
            var oldTag = _connectedTags[driver];

            _connectedTags[driver] = null;
            oldTag.Info.TagConnState = TagConnState.Disconnected;
            _drivers.ElementAt(driver).TagConnState = TagConnState.Disconnected;

            var callbackServer = CallbackServer;
            if (null != callbackServer)
            {
                // The removed tag is kept in oldTag so that the callback can report it as
                // Disconnected.
                _businessWorker.DoTask(() => callbackServer.OnTagInfo(new RpcRequestHeader(this.TargetNodeId), oldTag.Info));
            }
        }

        /// <summary>
        /// The result arrives later through OnTagReadData under the returned id. If there is no tag
        /// on the driver, or the UID differs byte for byte, the method returns 0 and sends no
        /// callback.
        /// </summary>
        public ushort TagReadData(byte driver, byte[] uid, uint address, byte size, int? millisecondsTimeout)
        {
            if (this.IsCommunicationErrorSet)
            {
                throw new SpectraTimeoutException();
            }

            var rfidTag = this.Tags.SingleOrDefault(tag => tag != null && tag.Info.Driver == driver);
            if (rfidTag == null || !rfidTag.Info.UID.SequenceEqual(uid))
            {
                return 0;
            }

            ushort requestId;
            // The id is captured before the increment, so the first request gets 1 and the counter
            // moves to 2.
            requestId = _currentRequestId;
            checked { _currentRequestId = (ushort)(_currentRequestId + 1); }
            _blockableWorker.DoTask(() =>
            {
                byte[] tagData;
                // The checked cast throws OverflowException for an address above int.MaxValue, and
                // it does so inside the worker task rather than to the caller.
                CommandState commandState = rfidTag.ReadTagContent(checked((int)address), size, out tagData);

                // The override is applied after the read, so whatever data the tag returned is
                // still sent together with the forced state.
                if (this.EnforcedCommandState != null)
                {
                    commandState = this.EnforcedCommandState.Value;
                }

                // simulate delay time
                Thread.Sleep(200);

                var callbackServer = this.CallbackServer;
                if (null != callbackServer)
                {
                    var tagReadData = new TagReadData
                    {
                        CommandState = commandState,
                        Driver = driver,
                        RequestId = requestId,
                        TagData = tagData
                    };

                    // The result is handed back to the business worker, so read results arrive on
                    // the same worker as the other callbacks.
                    _businessWorker.DoTask(() => callbackServer.OnTagReadData(new RpcRequestHeader(this.TargetNodeId), tagReadData));
                }
            });

            return requestId;
        }

        public ushort TagReadData(byte driver, byte[] uid, uint address, byte size)
        {
            return this.TagReadData(driver, uid, address, size, null);
        }

        public ushort TagWriteData(byte driver, byte[] uid, uint address, byte[] tagData, int? millisecondsTimeout)
        {
            if (this.IsCommunicationErrorSet)
            {
                throw new SpectraTimeoutException();
            }

            var rfidTag = this.Tags.SingleOrDefault(tag => tag != null && tag.Info.Driver == driver);
            if (rfidTag == null || !rfidTag.Info.UID.SequenceEqual(uid))
            {
                return 0;
            }

            ushort requestId;
            requestId = _currentRequestId;
            checked { _currentRequestId = (ushort)(_currentRequestId + 1); }
            _blockableWorker.DoTask(() =>
            {
                // The override is checked before writing. A forced non-Ok state skips the write
                // and leaves the tag content unchanged, while Ok or no override performs the write
                // and reports the tag's own result.
                CommandState commandState = CommandState.Ok;
                if(this.EnforcedCommandState != null)
                {
                    commandState = this.EnforcedCommandState.Value;
                }

                if (commandState == CommandState.Ok)
                {
                    commandState = rfidTag.WriteTagContent(checked((int)address), tagData);
                }

                // simulate delay time
                Thread.Sleep(200);

                var callbackServer = this.CallbackServer;
                if (null != callbackServer)
                {
                    var tagWriteState = new TagWriteState
                    {
                        Driver = driver,
                        CommandState = commandState,
                        RequestId = requestId
                    };

                    _businessWorker.DoTask(() => callbackServer.OnTagWriteState(new RpcRequestHeader(this.TargetNodeId), tagWriteState));
                }
            });

            return requestId;
        }

        public ushort TagWriteData(byte driver, byte[] uid, uint address, byte[] tagData)
        {
            return this.TagWriteData(driver, uid, address, tagData, null);
        }

        #region Nested Types

        /// <summary>
        /// A minimal header that carries only the source node id for callbacks.
        /// </summary>
        private class RpcRequestHeader : IRpcRequestHeader
        {
            public RpcRequestHeader(byte nodeId)
            {
                this.SourceNodeId = nodeId;
            }

            public byte SourceNodeId { get; private set; }
        }

        #endregion

        /// <summary>
        /// Returns a new, empty list on each read, so no response handlers are defined.
        /// </summary>
        public IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get { return new List<ResponseHandlerDefinition>(); }
        }
    }
}
