/*
 * Implements the weighing display interface without talking to any device: it reports itself
 * available, answers every start and test-mode request with success, keeps the display properties
 * only in memory, and raises none of its events.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.WeighingDisplay;
using PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay
{
    public class WeighingDisplayMock : IWeighingDisplay
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged;
        
        public WeighingDisplayMock()
        {
            // Start does not change this value, so it reads Stopped until a caller assigns it.
            ServiceStatus = ServiceStatus.Stopped;
        }

        public void Deactivate()
        {
        }

        public bool IsAvailable { get { return true; } }
        public ServiceStatus ServiceStatus { get; set; }
        public CustomUnitDefinition CustomUnit { get; set; }
        public GwpIcon GwpIcon { get; set; }
        public MessageIcon MessageIcon { get; set; }
        public SmartTracProperties SmartTracProperties { get; set; }

        public bool SetTestMode(bool enabled)
        {
            return true;
        }
        
        public event EventHandler<WeighingDisplayButtonPressedEventArgs> WeighingDisplayButtonPressed;
        /// <summary>
        /// The device lookup is ignored, including when it is null.
        /// </summary>
        public RpcDeviceServiceStartResult Start(IRpcDeviceLookup rpcDeviceLookup)
        {
            return RpcDeviceServiceStartResult.Success;
        }

        public void Shutdown()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Shutdown is empty, so disposing only suppresses finalization.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Shutdown();
            }
        }
    }
}
