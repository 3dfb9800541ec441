/*
 * Forwards RFID tag connection events to the system settings service, but only when a tag reaches
 * the ready state on an external reader. Activate registers the handler with the event source, and
 * Deactivate or Dispose removes that same handler, so the feed reacts only between those calls.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.SystemConfiguration.SystemSettings;
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Client.RfidTag
{
    public class RfidTagFeed : IActivatableService, IDisposable
    {
        private readonly IRfidTagEventSource _rfidTagEventSource;
        private readonly ISystemSettingsService _systemSettingsService;
        public RfidTagFeed(IRfidTagEventSource rfidTagEventSource, ISystemSettingsService systemSettingsService)
        {
            _rfidTagEventSource = ParameterHelper.ThrowIfNull(rfidTagEventSource, "rfidTagEventSource");
            _systemSettingsService = ParameterHelper.ThrowIfNull(systemSettingsService, "systemSettingsService");
        }

        public void Activate()
        {
            _rfidTagEventSource.SubscribeForTagConnectionStateChangedNotifications(HandleTagConnectionStateChanged);
        }
        
        public void Deactivate()
        {
            _rfidTagEventSource.UnsubscribeForTagConnectionStateChangedNotifications(HandleTagConnectionStateChanged);
        }

        /// <summary>
        /// Both conditions must hold. An internal reader with a ready tag produces no call, and
        /// neither does an external reader reporting any other connection state.
        /// </summary>
        private void HandleTagConnectionStateChanged(Devices.RfidDataAdapter.RfidReaderType readerType, Devices.MtRpc.RfidReader.Generated.TagInfo tagInfo)
        {
            if (readerType == Devices.RfidDataAdapter.RfidReaderType.External &&
                tagInfo.TagConnState == Devices.MtRpc.RfidReader.Generated.TagConnState.ready)
            {
                _systemSettingsService.HandleRfidTagConnectedOnExternalReader();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposal only unsubscribes, and with dispose false nothing happens. There is no guard
        /// flag, so a second Dispose unsubscribes again.
        /// </summary>
        private void Dispose(bool dispose)
        {
            if (dispose)
            {
                Deactivate();
            }
        }
    }
}
