/*
 * Stands in for the production device service and gives fixed answers. It reports itself
 * available, reports two processes, and returns the same process state for any index except for
 * the echoed index and id. Start succeeds, while Shutdown, Deactivate and Dispose do nothing, and
 * SetProcessState throws. Its events can be subscribed to but are never raised here.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Production;
using PRIRONOR.DaVinci.Devices.Production.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Production
{
    public class ProductionMock : IProduction
    {
        public ProductionMock()
        {
            ServiceStatus = ServiceStatus.Available;
        }

        public void Deactivate() { }

        public event EventHandler ProcessStateChanged;
        public bool IsAvailable { get { return true; } }

        public event EventHandler InterfaceAvailable;
        /// <summary>
        /// The count is fixed at two, whatever any device state might be.
        /// </summary>
        public short GetNoOfProcesses()
        {
            return 2;
        }

        public ProcessState GetProcessState(short processIndex)
        {
            // Index and ProcessId both echo the argument and the other fields are constants; for
            // example, GetProcessState(1) returns Index 1, ProcessId 1, QualityCode 511, NoOfRuns
            // 1 and Status 1.
            return new ProcessState
            {
                Index = processIndex,
                NoOfRuns = 1,
                NoOfVerifications = 1,
                ProcessId = processIndex,
                QualityCode = 511,
                SaveTmp = 0,
                Status = 1
            };
        }

        public void SetProcessState(ProcessState processState)
        {
            // Writing a state is not supported, so every call throws.
            throw new InvalidOperationException();
        }

        public RpcDeviceServiceStartResult Start(IRpcDeviceLookup rpcDeviceLookup) { return RpcDeviceServiceStartResult.Successful; }

        public void Shutdown() { }

        /// <summary>
        /// Set to Available in the constructor; the private setter is not used anywhere else in
        /// this class.
        /// </summary>
        public ServiceStatus ServiceStatus { get; private set; }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Subscription changes are serialized with a lock on this instance, but the handlers are
        /// never invoked.
        /// </summary>
        private EventHandler<RpcServiceStatusChangedEventArgs> _serviceStatusChanged;
        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged
        {
            add
            {
                lock (this)
                {
                    this._serviceStatusChanged += value;
                }
            }

            remove
            {
                lock (this)
                {
                    this._serviceStatusChanged -= value;
                }
            }
        }


        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// There are no resources to release.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
    }
}
