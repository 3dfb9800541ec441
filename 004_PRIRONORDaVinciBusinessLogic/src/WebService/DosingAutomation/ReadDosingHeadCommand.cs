/*
 * Runs a dosing-head read as a blocking command. Execute starts a ReadDosingHead under a lock and
 * then waits on an AutoResetEvent for at most 60 seconds. DosingHeadReadFinished, which is the
 * read's callback, sets Success or Error on the shared response unless a cancel came first, and
 * then signals the event. RequestCancel takes the same lock, sets the cancel flag, stops any
 * running read and signals the event, so a waiting Execute returns the response with a Canceled
 * outcome. A single lock object keeps these three paths from interleaving.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    internal class ReadDosingHeadCommand : SyncCommand<ReadDosingHeadRequest, ReadDosingHeadResponse>, IDisposable
    {
        private const int DefaultReadDosingHeadTimeoutInSeconds = 60;
        
        private volatile bool _disposed;
        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;
        /// <summary>
        /// Once set, it stays set, so every later Execute returns Canceled at once.
        /// </summary>
        private volatile bool _isCancelRequested;
        private ReadDosingHead _readDosingHead;
        /// <summary>
        /// Starts unsignaled. Each Set releases one WaitOne, and extra Sets before the next wait do
        /// not add up.
        /// </summary>
        private AutoResetEvent _readDosingHeadCallbackEvent = new AutoResetEvent(false);
        private readonly object _lockObject = new object();
        
        public ReadDosingHeadCommand(IDosingHeadConfigurationService dosingHeadConfigurationService)
        {
            _dosingHeadConfigurationService = ParameterHelper.ThrowIfNull(dosingHeadConfigurationService, "dosingHeadConfigurationService");
        }

        public override ReadDosingHeadResponse Execute(ReadDosingHeadRequest request)
        {
            ReadDosingHeadResponse response = new ReadDosingHeadResponse();
            lock(_lockObject)
            {
                if (_isCancelRequested)
                {
                    response.Outcome = Outcome.Canceled;
                    return response;
                }

                // The lambda captures this call's response, so the outcome is written to the same
                // object that Execute returns.
                _readDosingHead = new ReadDosingHead(response, _dosingHeadConfigurationService, result => DosingHeadReadFinished(result, response));
            
                // Starting inside the lock means a callback on another thread waits until Execute
                // leaves the lock, and a cancel cannot slip in between the flag check and the
                // start.
                _readDosingHead.StartReading();
            }
            // Gives 60 × 1000 = 60000 ms.
            int timeoutInMs = DefaultReadDosingHeadTimeoutInSeconds * 1000;
            if (!_readDosingHeadCallbackEvent.WaitOne(timeoutInMs, false))
            {
                // When the wait runs out, the partly filled response is dropped and a separate
                // timeout response is returned.
                return CreateTimeoutResponse();
            }
            
            return response;
        }
        
        public override void RequestCancel()
        {
            lock(_lockObject)
            {
                _isCancelRequested = true;

                if (_readDosingHead != null)
                {
                    // StopReading calls its callback on this thread. The callback takes
                    // _lockObject again, which works because Monitor locks are re-entrant, and it
                    // leaves the Canceled outcome unchanged.
                    _readDosingHead.StopReading();
                }

                if (_readDosingHeadCallbackEvent != null)
                {
                    // Signals again in case no read was running, so a waiting Execute is still
                    // released.
                    _readDosingHeadCallbackEvent.Set();
                }
            }
        }
        
        #region IDisposable members
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", 
            MessageId = "_readDosingHeadCallbackEvent")]
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;
                    // Disposing the read raises its stop flag, so late data is ignored.
                    if (_readDosingHead != null)
                    {
                        _readDosingHead.Dispose();
                        _readDosingHead = null;
                    }

                    if (_readDosingHeadCallbackEvent != null)
                    {
                        DisposeHelper.Dispose(_readDosingHeadCallbackEvent);
                        // Set to null so that the null checks in RequestCancel and
                        // DosingHeadReadFinished skip signalling after disposal.
                        _readDosingHeadCallbackEvent = null;
                    }
                }
            }
        }

        #endregion

        private void DosingHeadReadFinished(string result, ReadDosingHeadResponse response)
        {
            lock(_lockObject)
            {
                // When a cancel came first, its Canceled outcome is kept, and only the signal
                // below is sent.
                if (!_isCancelRequested && response.Outcome != Outcome.Canceled)
                {
                    // An empty result from ReadDosingHead means success, and any other text
                    // becomes the error message.
                    if (String.IsNullOrEmpty(result))
                    {
                        response.Outcome = Outcome.Success;
                    }
                    else
                    {
                        response.ErrorMessage = result;
                        response.Outcome = Outcome.Error;
                    }
                }

                if (_readDosingHeadCallbackEvent != null)
                {
                    _readDosingHeadCallbackEvent.Set();
                }
            }
        }
    }
}
