/*
 * Turns the quality state service's status light state into a proposed color-and-blink
 * notification and sends it through the LabX data notifier. StartNotifying subscribes to the
 * service's PropertyChanged event and queues one send on the worker, so the current state goes out
 * before any change happens. Each later StatusLightState change queues another send. StopNotifying
 * and Dispose unsubscribe, and the send itself checks the disposed flag, so tasks the worker runs
 * after disposal send nothing.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using StatusLightColor = PRIRONOR.DaVinci.LabXContracts.Midl.StatusLightColor;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    public class LabXStatusLightProposer : ILabXStatusLightProposer, IDisposable
    {
        private readonly ILabXDataNotifier _dataNotifier;
        private readonly IWorker _worker;
        private readonly IQualityStateService _qualityStateService;
        /// <summary>
        /// Volatile because Dispose sets it while queued sends on the worker may read it.
        /// </summary>
        private volatile bool _disposed;
        private readonly object _lock = new object();

        public LabXStatusLightProposer(ILabXDataNotifier dataNotifier, IWorker worker, IQualityStateService qualityStateService)
        {
            _dataNotifier = ParameterHelper.ThrowIfNull(dataNotifier, "dataNotifier");
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _qualityStateService = ParameterHelper.ThrowIfNull(qualityStateService, "qualityStateService");
        }

        public void StartNotifying()
        {
            lock (_lock)
            {
                // Removing before adding keeps a single subscription when StartNotifying is called
                // more than once, so one change never queues duplicate sends.
                _qualityStateService.PropertyChanged -= QualityStateServiceOnPropertyChanged;
                _qualityStateService.PropertyChanged += QualityStateServiceOnPropertyChanged;
            }
            // Queued outside the lock so the current state is published right away, even if it
            // never changes after subscribing.
            _worker.DoTask(SendProposedStatusLightNotification);
        }

        public void StopNotifying()
        {
            lock (_lock)
            {
                _qualityStateService.PropertyChanged -= QualityStateServiceOnPropertyChanged;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _qualityStateService.PropertyChanged -= QualityStateServiceOnPropertyChanged;
                }
            }
            _disposed = true;
        }

        private void QualityStateServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Changes to any other property are ignored and send nothing.
            if (propertyChangedEventArgs.PropertyName == "StatusLightState")
            {
                _worker.DoTask(SendProposedStatusLightNotification);
            }
        }

        private void SendProposedStatusLightNotification()
        {
            // Tasks queued before Dispose can still run afterwards; this stops them from
            // notifying.
            if (_disposed)
            {
                return;
            }
            var statusLightNotification = new ProposedStatusLightChangedNotification();

            // The state is read when the task runs, not when the change was raised, so several
            // quick changes each send the latest state. Busy and PrioritizedBusy both map to
            // blinking green.
            switch (_qualityStateService.StatusLightState)
            {
                case StatusLightState.Ok:
                    statusLightNotification.Color = StatusLightColor.Green;
                    statusLightNotification.IsBlinking = false;
                    break;
                case StatusLightState.Busy:
                    statusLightNotification.Color = StatusLightColor.Green;
                    statusLightNotification.IsBlinking = true;
                    break;
                case StatusLightState.ActionRequired:
                    statusLightNotification.Color = StatusLightColor.Orange;
                    statusLightNotification.IsBlinking = false;
                    break;
                case StatusLightState.PrioritizedBusy:
                    statusLightNotification.Color = StatusLightColor.Green;
                    statusLightNotification.IsBlinking = true;
                    break;
                case StatusLightState.Error:
                    statusLightNotification.Color = StatusLightColor.Red;
                    statusLightNotification.IsBlinking = false;
                    break;
                default:
                    // A state outside the five handled values throws from the worker task, and no
                    // notification is sent for it.
                    throw new InvalidOperationException(string.Concat("Unexpected status light state: ", _qualityStateService.StatusLightState));
            }

            _dataNotifier.SendOnProposedStatusLightChanged(statusLightNotification);
        }
    }
}
