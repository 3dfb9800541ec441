/*
 * Simulates an inclinometer in memory. One Status object holds the tilt, the error flag and the
 * backlight. The tilt and error properties write into it and raise PropertyChanged only when a
 * value actually changes, and GetCurrentStatus returns that same object. The proxy methods accept
 * timeout arguments but ignore them, and the parameterless overloads pass null.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.Inclinometer.Generated;
using PRIRONOR.Spectra.MtRpc;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Devices.Inclinometer
{
    public sealed class InclinometerProxyMock : IInclinometerProxy, IDisposable
    {
        public short InterfaceId
        {
            get { return 81; }
        }

        public byte InterfaceVersion
        {
            get { return 0; }
        }

        /// <summary>
        /// Only code in the same assembly can set this, and the mock itself never reads it.
        /// </summary>
        public byte TargetNodeId
        {
            get; internal set;
        }

        public float TiltX
        {
            get { return _currentStatus.Tilt.X; }
            set
            {
                // An equal value returns early, so bindings get no event for a set that changes
                // nothing. TiltY and IsSimulatingHardwareError use the same guard.
                if (_currentStatus.Tilt.X == value)
                    return;

                _currentStatus.Tilt.X = value;
                OnPropertyChanged(nameof(TiltX));
            }
        }

        public float TiltY
        {
            get { return _currentStatus.Tilt.Y; }
            set
            {
                if (_currentStatus.Tilt.Y == value)
                    return;

                _currentStatus.Tilt.Y = value;
                OnPropertyChanged(nameof(TiltY));
            }
        }

        public bool IsSimulatingHardwareError
        {
            get { return _currentStatus.ErrorFlag; }
            set
            {
                if (_currentStatus.ErrorFlag == value)
                    return;

                _currentStatus.ErrorFlag = value;
                OnPropertyChanged(nameof(IsSimulatingHardwareError));
            }
        }
        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null reference.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion


        public IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                // Returns a new empty list on each read, so the mock registers no response
                // handlers.
                return new List<ResponseHandlerDefinition>();
            }
        }

        public void BacklightOff(int? millisecondsTimeout)
        {
            _currentStatus.Backlight = false;
        }

        public void BacklightOff()
        {
            BacklightOff(null);
        }

        public void BacklightOn(int? millisecondsTimeout)
        {
            _currentStatus.Backlight = true;
        }

        public void BacklightOn()
        {
            BacklightOn(null);
        }

        public Status GetCurrentStatus(int? millisecondsTimeout)
        {
            return _currentStatus;
        }

        public Status GetCurrentStatus()
        {
            return GetCurrentStatus(null);
        }

        /// <summary>
        /// Tilt is set here because TiltX and TiltY read and write through it.
        /// </summary>
        private readonly Status _currentStatus = new Status
        {
            Tilt = new Tilt(),
        };

        /// <summary>
        /// There is nothing to release, so Dispose only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
