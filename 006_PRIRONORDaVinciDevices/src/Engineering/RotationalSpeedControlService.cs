/*
 * Maps the public RotationalSpeedControlDevice values onto indexes of an
 * IRotationalSpeedController and forwards set, read and capability queries to it.
 * DosingModuleRotation is the only recognised device, and it maps to index 0. Any other value
 * raises InvalidOperationException before the controller is called. AvailableDevices lists the
 * device only while the controller reports IsAvailable. The other methods do not check
 * availability themselves, so callers are expected to consult AvailableDevices first.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// The rotational speed control service.   
    /// </summary>
    public class RotationalSpeedControlService : IRotationalSpeedControlService
    {
        /// <summary>
        /// Controller-side index that every forwarding method uses for DosingModuleRotation.
        /// </summary>
        private const int DosingModuleRotationDeviceIndex = 0;
        private readonly IRotationalSpeedController _rotationalSpeedController;

        /// <summary>
        /// Creates a new <see cref="RotationalSpeedControlService"/> instance.
        /// </summary>
        /// <param name="rotationalSpeedController">The rotational speed controller.</param>
        public RotationalSpeedControlService(IRotationalSpeedController rotationalSpeedController)
        {
            // A null controller is rejected here, so the forwarding methods never need to check
            // for one.
            _rotationalSpeedController = ParameterHelper.ThrowIfNull(rotationalSpeedController, "rotationalSpeedController");
        }

        /// <inheritdoc cref="IRotationalSpeedControlService"/>
        public void SetRotationalSpeed(RotationalSpeedControlDevice device, decimal rotationalSpeed, AsyncCallback<RotationalSpeedAndStatus> asyncCallback)
        {
            // The callback is passed on unchanged, so the result or fault arrives later from the
            // controller. The only synchronous failure this method raises itself is the
            // unknown-device exception.
            switch (device)
            {
                case RotationalSpeedControlDevice.DosingModuleRotation:
                    _rotationalSpeedController.SetRotationalSpeed(DosingModuleRotationDeviceIndex, rotationalSpeed, asyncCallback);
                    break;
                default:
                    throw new InvalidOperationException("Unknown device: " + device);
            }
        }

        /// <inheritdoc cref="IRotationalSpeedControlService"/>
        public RotationalSpeedAndStatus GetCurrentRotationalSpeed(RotationalSpeedControlDevice device)
        {
            switch (device)
            {
                case RotationalSpeedControlDevice.DosingModuleRotation:
                    var rotationalSpeedAndStatus = _rotationalSpeedController.GetCurrentRotationalSpeed(DosingModuleRotationDeviceIndex);
                    return rotationalSpeedAndStatus;
                default:
                    throw new InvalidOperationException("Unknown device: " + device);
            }
        }

        /// <inheritdoc cref="IRotationalSpeedControlService"/>
        public IEnumerable<RotationalSpeedControlDevice> AvailableDevices
        {
            get
            {
                // A new list is built on each read, so callers get a snapshot. The list is empty
                // while the controller is unavailable.
                var devices = new List<RotationalSpeedControlDevice>();
                if (_rotationalSpeedController.IsAvailable)
                {
                    devices.Add(RotationalSpeedControlDevice.DosingModuleRotation);
                }
                return devices;
            }
        }

        /// <inheritdoc cref="IRotationalSpeedControlService"/>
        public RotationalSpeedControlCapabilities GetRotationalSpeedControlCapabilities(RotationalSpeedControlDevice device)
        {
            switch (device)
            {
                case RotationalSpeedControlDevice.DosingModuleRotation:
                    // Capabilities come straight from the controller for index 0, with no caching.
                    return _rotationalSpeedController.GetRotationalSpeedControlCapabilities(DosingModuleRotationDeviceIndex);
                default:
                    throw new InvalidOperationException("Unknown device: " + device);
            }
        }
    }
}
