/*
 * Maps the single PWM device, the dosing module tapper, onto index 0 of one injected PWM
 * controller. Set and get requests are forwarded to that controller, and any other device value
 * throws. Availability is read from the controller each time the device list is requested.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    public class PwmControlService : IPwmControlService
    {
        const int DosingModuleTapperDeviceIndex = 0;

        readonly IPwmController _pwmController;

        public PwmControlService(IPwmController pwmController)
        {
            _pwmController = pwmController.ThrowIfNull("pwmController");
        }

        /// <summary>
        /// The value is forwarded unchanged; this method applies no range limit of its own.
        /// </summary>
        public void SetPwmValue(PwmControlDevice device, ushort pwmValue)
        {
            switch (device)
            {
                case PwmControlDevice.DosingModuleTapper:
                    _pwmController.SetPwmValue(DosingModuleTapperDeviceIndex, pwmValue);
                    break;
                default:
                    throw new InvalidOperationException("Unknown device: " + device);
            }
        }

        public ushort GetPwmValue(PwmControlDevice device)
        {
            switch (device)
            {
                case PwmControlDevice.DosingModuleTapper:
                    return _pwmController.GetPwmValue(DosingModuleTapperDeviceIndex);
                default:
                    throw new InvalidOperationException("Unknown device: " + device);
            }
        }

        public IEnumerable<PwmControlDevice> AvailableDevices
        {
            get 
            {
                // A new list on each read: empty when the controller is unavailable, otherwise
                // holding only the tapper.
                var availableDevices = new List<PwmControlDevice>();

                if (_pwmController.IsAvailable)
                {
                    availableDevices.Add(PwmControlDevice.DosingModuleTapper);
                }

                return availableDevices;
            }
        }
    }
}
