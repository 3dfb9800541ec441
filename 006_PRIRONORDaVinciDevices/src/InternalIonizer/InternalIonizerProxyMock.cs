/*
 * Simulates the internal ionizer. SwitchOn marks it On and arms a one-shot timer for the requested
 * maximum duration. Either SwitchOff or the timer firing disarms the timer and marks the ionizer
 * Off. Every status change goes through SetInternalIonizerStatus, which stores the value and sends
 * it to CallbackServer when one is set. Availability comes only from the injected settings, and
 * the timeout arguments are ignored.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PRIRONOR.DaVinci.Devices.InternalIonizer.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer
{
    public class InternalIonizerProxyMock : IInternalIonizerProxy, IInternalIonizerCallbackStub, IDisposable
    {
        public InternalIonizerProxyMock(IMockSettings settings)
        {
            _settings = settings;
            // The timer starts disarmed: with Infinite as both due time and period, it fires only
            // after SwitchOn arms it.
            _dischargeTimer=new Timer(OnDischargeTimer,null,Timeout.Infinite,Timeout.Infinite);
            _status=InternalIonizerStatus.Off;
        }

        public short InterfaceId
        {
            get { return 35; }
        }

        public byte InterfaceVersion
        {
            get { return 0; }
        }

        public byte TargetNodeId
        {
            get; 
            set; 
        }

        public IInternalIonizerCallbackServer CallbackServer
        {
            get; 
            set; 
        }

        public IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get { return new List<ResponseHandlerDefinition>(); }
        }

        public IEnumerable<RequestHandlerDefinition<IInternalIonizerCallbackServer>> RequestHandlerDefinitions
        {
            get { return new List<RequestHandlerDefinition<IInternalIonizerCallbackServer>>(); }
        }

        public void SwitchOn(uint maximumDuration, int? millisecondsTimeout)
        {
            // The period stays Infinite, so the timer fires once. A value of 5000 fires after five
            // seconds and 0 fires at once. A value above int.MaxValue throws OverflowException
            // before the status changes.
            _dischargeTimer.Change(checked((int) maximumDuration), Timeout.Infinite);
            SetInternalIonizerStatus(InternalIonizerStatus.On);
        }

        public void SwitchOn(uint maximumDuration)
        {
            SwitchOn(maximumDuration, null);
        }

        public void SwitchOff(int? millisecondsTimeout)
        {
            _dischargeTimer.Change(Timeout.Infinite, Timeout.Infinite);
            // CallbackServer is notified even when the ionizer was already Off.
            SetInternalIonizerStatus(InternalIonizerStatus.Off);
        }

        public void SwitchOff()
        {
            SwitchOff(null);
        }

        public bool IsAvailable(int? millisecondsTimeout)
        {
            return _settings.HasInternalIonizer;
        }

        public bool IsAvailable()
        {
            return IsAvailable(null);
        }

        public InternalIonizerStatus GetCurrentStatus(int? millisecondsTimeout)
        {
            return _status;
        }

        public InternalIonizerStatus GetCurrentStatus()
        {
            return GetCurrentStatus(null);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private readonly IMockSettings _settings;

        private readonly Timer _dischargeTimer;

        private InternalIonizerStatus _status;

        private void SetInternalIonizerStatus(InternalIonizerStatus status)
        {
            _status = status;
            // Reading the property once means a CallbackServer cleared on another thread between
            // the check and the call cannot cause a null reference.
            var callbackServer = CallbackServer;
            if (callbackServer != null)
            {
                callbackServer.OnStatusUpdate(status);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so this path can deliver OnStatusUpdate on a different
        /// thread from the caller.
        /// </summary>
        private void OnDischargeTimer(object state)
        {
            // Disarms the timer the same way SwitchOff does, so the timer ends in the same state
            // whichever path turned the ionizer off.
            _dischargeTimer.Change(Timeout.Infinite, Timeout.Infinite);
            SetInternalIonizerStatus(InternalIonizerStatus.Off);
        }

        private void Dispose(bool disposing)
        {
            // The timer is released only on the explicit Dispose path.
            if (disposing)
            {
                _dischargeTimer.Dispose();
            }
        }
    }
}
