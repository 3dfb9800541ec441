/*
 * Base for digital IO devices, holding a device type and an id that are fixed at construction. A
 * null or empty id is rejected. Dispose calls the abstract Dispose(bool) with true and suppresses
 * finalization, so each subclass supplies its own release logic.
 */
using System;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    public abstract class DigitalIODevice : IDigitalIODevice
    {
        #region - Construction and destruction -

        protected DigitalIODevice(DigitalInputDeviceType deviceType, string deviceId)
        {
            DeviceType = deviceType;
            DeviceId = ParameterHelper.ThrowIfNullOrEmpty(deviceId, "deviceId");
        }

        #endregion


        #region - Implementation of IDigitalIODevice -----------------------------

        public DigitalInputDeviceType DeviceType { get; private set; }
        public string DeviceId { get; private set; }
        #endregion


        #region - Implementation of IDisposable ----------------------------------

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implementations receive true from Dispose; no finalizer here calls it with false.
        /// </summary>
        protected abstract void Dispose(bool disposing);

        #endregion
    }
}
