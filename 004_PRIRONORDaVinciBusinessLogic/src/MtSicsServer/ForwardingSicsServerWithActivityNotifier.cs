/*
 * Extends the forwarding SICS server so that command traffic counts as activity for an inactivity
 * service. Each instance registers itself as an activity notifier when it is constructed and
 * unregisters when it is disposed. Commands that are processed successfully, and every attempt to
 * send to the client, raise ActivityOccurred, which the service can observe.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Server;
using PRIRONOR.Spectra.MtRpc.Server.Procedures;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
    public class ForwardingSicsServerWithActivityNotifier : ForwardingSicsServer, IActivityNotifier
    {
        private IInactivityService _inactivityService;

        public ForwardingSicsServerWithActivityNotifier(IWorker worker, IInactivityService inactivityService)
            : base(worker)
        {
            _inactivityService = ParameterHelper.ThrowIfNull(inactivityService, "inactivityService");
            _inactivityService.AddActivityNotifier(this);
        }

        public ForwardingSicsServerWithActivityNotifier(IWorker commandWorker, IWorker responseWorker, IInactivityService inactivityService)
            : base(commandWorker, responseWorker)
        {
            _inactivityService = ParameterHelper.ThrowIfNull(inactivityService, "inactivityService");
            _inactivityService.AddActivityNotifier(this);
        }

        public event EventHandler ActivityOccurred;

        protected override bool ProcessCommand(SicsCommand command)
        {
            // Only commands that the base server reports as processed count as activity; rejected
            // commands leave the event unraised.
            if (base.ProcessCommand(command))
            {
                RaiseActivityOccurredEvent();
                return true;
            }

            return false;
        }

        public override void TrySendCommandToClient(string name, string arguments)
        {
            base.TrySendCommandToClient(name, arguments);
            // Raised after every attempt, whether or not the base managed to send.
            RaiseActivityOccurredEvent();
        }

        private void RaiseActivityOccurredEvent()
        {
            // Copying the delegate first avoids a null call if the last handler unsubscribes
            // between the check and the invoke; handlers receive null event args.
            EventHandler handler = ActivityOccurred;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_inactivityService != null)
                {
                    _inactivityService.RemoveActivityNotifier(this);
                    // Clearing the field makes a repeated Dispose skip a second unregistration.
                    _inactivityService = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
