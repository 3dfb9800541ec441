/*
 * Runs the C3 command through a service adjustment launcher instead of the normal adjustment path,
 * allowing one run at a time. A lock and the _isExecuting flag guard against overlap. Execute
 * starts the launcher with two callbacks: the first answers "B" or "I" when the run starts or
 * fails to start, and the second answers "A" or "I" with the final result. RequestCancel either
 * completes at once when idle or stores its callback and cancels the launcher. Each failure path
 * then calls the stored callback once the lock has been released.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class C3ActionWithServiceAdjustment : IC3ActionWithServiceAdjustment
    {
        private const string CommandName = "C3";
        private static readonly ILog Log = LogManager.GetLogger(typeof(C3ActionWithServiceAdjustment));
        private readonly IServiceAdjustmentLauncher _serviceAdjustmentLauncher;
        private readonly AdjustmentMethod _internalUserAdjustmentMethod;
        /// <summary>
        /// Set in Execute and cleared when the run fails to start or finishes. It is read and
        /// written under _lock; volatile additionally keeps reads current across threads.
        /// </summary>
        private volatile bool _isExecuting;
        /// <summary>
        /// Holds the callback from the last RequestCancel made while a run was active. The failure
        /// paths invoke it.
        /// </summary>
        private Action _cancelCompletedCallback;
        private readonly object _lock = new object();

        public C3ActionWithServiceAdjustment(IServiceAdjustmentLauncher serviceAdjustmentLauncher, AdjustmentMethod internalUserAdjustmentMethod)
        {
            _serviceAdjustmentLauncher = ParameterHelper.ThrowIfNull(serviceAdjustmentLauncher, "serviceAdjustmentLauncher");
            _internalUserAdjustmentMethod = internalUserAdjustmentMethod;
        }

        public void Execute(CommandSender responseSender)
        {
            lock (_lock)
            {
                // A second C3 while a run is active is refused with "I" and does not touch the
                // running adjustment.
                if (_isExecuting)
                {
                    Log.Warn("C3: Another adjustment is running.");
                    responseSender(CommandName, "I");
                    return;
                }

                // The flag is set before Start is called. Start runs inside the lock, and C# locks
                // are reentrant, so callbacks fired synchronously on this thread still enter _lock
                // and see a consistent flag.
                _isExecuting = true;
                _serviceAdjustmentLauncher.Start(_internalUserAdjustmentMethod, null, true, started => HandleStartedResult(responseSender, started), result => HandleExecutionResult(responseSender, result));
            }
        }

        private void HandleStartedResult(CommandSender responseSender, bool started)
        {
            Action cancelCallback = null;
            try
            {
                lock (_lock)
                {
                    // A successful start leaves _isExecuting true. It is cleared only when the
                    // execution result arrives.
                    if (started)
                    {
                        responseSender(CommandName, "B");
                    }
                    else
                    {
                        Log.Warn("C3: Adjustment not started.");
                        cancelCallback = _cancelCompletedCallback;
                        _isExecuting = false;
                        responseSender(CommandName, "I");
                    }
                }
            }
            finally
            {
                // The cancel callback is invoked in finally, after the lock is released, so it
                // runs even if responseSender throws and without holding _lock.
                if (cancelCallback != null)
                    cancelCallback();
            }
        }

        private void HandleExecutionResult(CommandSender responseSender, AdjustmentResult result)
        {
            Action cancelCallback = null;
            try
            {
                lock (_lock)
                {
                    // The flag is cleared for every result, so a new C3 is accepted even after a
                    // failure.
                    _isExecuting = false;
                    if (result.State == AdjustmentState.Done)
                    {
                        // Only a Done state is reported as "A"; any other state is logged and
                        // answered with "I".
                        responseSender(CommandName, "A");
                    }
                    else
                    {
                        Log.Warn("C3: Adjustment failed with result: " + result.State);
                        cancelCallback = _cancelCompletedCallback;
                        responseSender(CommandName, "I");
                    }
                }
            }
            finally
            {
                if (cancelCallback != null)
                    cancelCallback();
            }
        }

        public void RequestCancel(Action cancelCompletedCallback)
        {
            lock (_lock)
            {
                // When nothing is running there is nothing to cancel, so completion is signalled
                // immediately, still inside the lock.
                if (!_isExecuting)
                {
                    cancelCompletedCallback();
                    return;
                }

                // The callback is stored before Cancel is called, so a failure callback that
                // arrives during Cancel can find it.
                _cancelCompletedCallback = cancelCompletedCallback;
                _serviceAdjustmentLauncher.Cancel(cancelCompletedCallback);
            }
        }
    }
}
