using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    /// <summary>
    /// Downloads a software image to a device whose boot monitor is reached on a raw SICS port, in
    /// the boot monitor command block (XP31..): the device names its hardware id (XP3102), the image
    /// for that id is sent in blocks of hex text (XP3103 offset data), and XP3109 ends the download.
    /// Each command must be acknowledged with "A"; anything else ends in <see cref="SoftwareUpdaterState.Error"/>.
    /// </summary>
    public class SoftwareUpdater : ISoftwareUpdater
    {
        private const string CommandQueryHardwareId = "XP3102";
        private const string CommandWriteBlock = "XP3103";
        private const string CommandFinish = "XP3109";
        private const int BlockSize = 64;

        private readonly ISicsPort _sicsPort;
        private readonly IWorker _worker;
        private IList<DeviceSoftwareInfo> _availableSoftware;
        private byte[] _image;
        private int _offset;
        private bool _disposed;

        public SoftwareUpdater(ISicsPort sicsPort, IWorker worker)
        {
            _sicsPort = sicsPort.ThrowIfNull("sicsPort");
            _worker = worker.ThrowIfNull("worker");
            _sicsPort.CommandReceived += OnCommandReceived;
        }

        public event EventHandler<ProgressEventArgs> SoftwareDownloadProgress;

        public event EventHandler<StateChangedEventArgs<SoftwareUpdaterState>> StateChanged;

        public SoftwareUpdaterState State { get; private set; }

        public DeviceSoftwareInfo DeviceSoftwareInfo { get; private set; }

        public string HardwareId { get; private set; }

        public void Start(IEnumerable<DeviceSoftwareInfo> availableSoftware)
        {
            _availableSoftware = availableSoftware.ThrowIfNull("availableSoftware").ToList();
            SetState(SoftwareUpdaterState.ChoosingSoftware);
            _sicsPort.SendCommand(CommandQueryHardwareId, string.Empty);
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                _sicsPort.CommandReceived -= OnCommandReceived;
            }
        }

        private void OnCommandReceived(SicsCommand command)
        {
            _worker.DoTask(() => HandleReply(command));
        }

        private void HandleReply(SicsCommand command)
        {
            if (_disposed)
            {
                return;
            }

            var arguments = command.ParseArgumentList();
            var acknowledged = arguments.Count > 0 && arguments[0] == "A";
            if (State == SoftwareUpdaterState.ChoosingSoftware && command.CommandName == CommandQueryHardwareId)
            {
                HardwareId = acknowledged && arguments.Count > 1 ? arguments[1].Trim('"') : null;
                DeviceSoftwareInfo = _availableSoftware.FirstOrDefault(info => info.HardwareId == HardwareId);
                if (DeviceSoftwareInfo == null || !File.Exists(DeviceSoftwareInfo.FilePath))
                {
                    SetState(SoftwareUpdaterState.Error);
                    return;
                }

                _image = File.ReadAllBytes(DeviceSoftwareInfo.FilePath);
                _offset = 0;
                SetState(SoftwareUpdaterState.DownloadingSoftware);
                SendNextBlock();
            }
            else if (State == SoftwareUpdaterState.DownloadingSoftware && command.CommandName == CommandWriteBlock)
            {
                if (!acknowledged)
                {
                    SetState(SoftwareUpdaterState.Error);
                    return;
                }

                _offset = Math.Min(_offset + BlockSize, _image.Length);
                var progress = SoftwareDownloadProgress;
                if (progress != null)
                {
                    progress(this, new ProgressEventArgs(_image.Length, _offset));
                }

                SendNextBlock();
            }
            else if (State == SoftwareUpdaterState.DownloadingSoftware && command.CommandName == CommandFinish)
            {
                SetState(acknowledged ? SoftwareUpdaterState.Done : SoftwareUpdaterState.Error);
            }
        }

        private void SendNextBlock()
        {
            if (_offset >= _image.Length)
            {
                _sicsPort.SendCommand(CommandFinish, string.Empty);
                return;
            }

            var length = Math.Min(BlockSize, _image.Length - _offset);
            var hex = new StringBuilder(length * 2);
            for (var i = 0; i < length; i++)
            {
                hex.Append(_image[_offset + i].ToString("X2", CultureInfo.InvariantCulture));
            }

            _sicsPort.SendCommand(CommandWriteBlock, _offset.ToString(CultureInfo.InvariantCulture) + " " + hex);
        }

        private void SetState(SoftwareUpdaterState state)
        {
            State = state;
            var handler = StateChanged;
            if (handler != null)
            {
                handler(this, new StateChangedEventArgs<SoftwareUpdaterState>(state));
            }
        }
    }
}
