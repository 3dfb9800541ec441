/*
 * Forwards each event from an ISmartSens device as a SmartSensTriggered event, wrapping the device
 * event's Event value in new arguments. It subscribes in the constructor and unsubscribes in
 * Dispose.
 */
using System;
using PRIRONOR.DaVinci.Devices.SmartSens;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    internal sealed class ProductionSmartSensService : IProductionSmartSensService, IDisposable
    {
        private readonly ISmartSens _smartSens;

        internal ProductionSmartSensService(ISmartSens smartSens)
        {
            _smartSens = smartSens;
            _smartSens.SmartSensEvent += SmartSensOnSmartSensEvent;
        }


        public event EventHandler<SmartSensTriggeredEventArgs> SmartSensTriggered;
        /// <summary>
        /// Copying the handler to a local keeps a concurrent unsubscribe from nulling it between
        /// the check and the call.
        /// </summary>
        private void SmartSensOnSmartSensEvent(object sender, Devices.SmartSens.SmartSensEventArgs e)
        {
            var handler = SmartSensTriggered;
            if (handler != null)
            {
                handler(this, new SmartSensTriggeredEventArgs(e.Event));
            }
        }

        public void Dispose()
        {
            // After this, device events are no longer forwarded.
            _smartSens.SmartSensEvent -= SmartSensOnSmartSensEvent;
            GC.SuppressFinalize(this);
        }
    }
}
