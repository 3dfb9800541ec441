/*
 * Runs delegates through the view bridge, either posted asynchronously or sent and waited on
 * synchronously. Initialize must supply the bridge before any other call. Once RequestShutdown
 * sets its flag, new operations are created as abandoned and are not handed to the bridge.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    using Bridge;

    public sealed class Dispatcher
    {
        private bool _shutdownRequested;
        private IViewBridge _bridge;

        /// <summary>
        /// Lock object shared with every DispatcherOperation created here; it guards subscription
        /// to and signalling of Completed waiters.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed.")]
        internal object InstanceLock = new object();

        internal Dispatcher()
        {
        }

        internal void Initialize(IViewBridge viewBridge)
        {
            _bridge = viewBridge;
        }

        public DispatcherOperation BeginInvoke(Action action)
        {
            return this.BeginInvokeInternal(action);
        }

        public DispatcherOperation BeginInvoke(Delegate method, params object[] args)
        {
            return this.BeginInvokeInternal(method, args);
        }

        public void Invoke(Action action)
        {
            this.InvokeInternal(action);
        }

        public object Invoke(Delegate method, params object[] args)
        {
            return this.InvokeInternal(method, args);
        }

        public void SuspendDispatching()
        {
            _bridge.SuspendDispatching();
        }

        public void ResumeDispatching()
        {
            _bridge.ResumeDispatching();
        }

        public bool CheckAccess()
        {
            return _bridge.DispatcherCheckAccess();
        }

        /// <summary>
        /// One-way flag: nothing here resets it.
        /// </summary>
        internal void RequestShutdown()
        {
            if (!_shutdownRequested)
            {
                _shutdownRequested = true;
            }
        }

        internal bool HasShutdownRequested
        {
            get { return _shutdownRequested; }
        }

        private DispatcherOperation BeginInvokeInternal(Delegate method, params object[] args)
        {
            // The operation is returned even during shutdown, so callers can still wait on it. Its
            // Wait returns at once because it is abandoned.
            var operation = new DispatcherOperation(this, method, _shutdownRequested, args);
            if (!_shutdownRequested)
            {
                _bridge.DispatcherPost(operation);
            }
            return operation;
        }

        private object InvokeInternal(Delegate method, params object[] args)
        {
            object result = null;
            var operation = new DispatcherOperation(this, method, _shutdownRequested, args);
            if (!_shutdownRequested)
            {
                // Returns whatever the bridge's send yields; during shutdown the delegate does not
                // run and the result is null.
                result = _bridge.DispatcherSend(operation);
            }
            return result;
        }
    }
}
