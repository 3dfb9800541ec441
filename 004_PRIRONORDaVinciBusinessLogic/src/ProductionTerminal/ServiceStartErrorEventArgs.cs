/*
 * Event data carrying a service name and its start result, both set once in the constructor and
 * read-only afterwards.
 */
using System;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    public class ServiceStartErrorEventArgs : EventArgs
    {
        public ServiceStartErrorEventArgs(string serviceName, RpcDeviceServiceStartResult result)
        {
            ServiceName = serviceName;
            Result = result;
        }

        public string ServiceName { get; private set; }
        public RpcDeviceServiceStartResult Result { get; private set; }
    }
}
