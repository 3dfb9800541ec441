/*
 * Abstract base for SICS command actions that can be cancelled while running. It holds the
 * command's descriptor, leaves Execute and RequestCancel to derived classes, and turns disposal
 * into a cancel request. After Dispose, derived code can call EnsureNotDisposed to reject further
 * use.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public abstract class CancelableSicsCommandActionBase : ICancelableSicsCommandAction
    {
        #region Construction and Destruction

        protected CancelableSicsCommandActionBase(SicsCommandDescriptor descriptor)
        {
            ParameterHelper.ThrowIfNull(descriptor, "descriptor");
            this.Descriptor = descriptor;
        }

        #endregion
        #region Properties

        public SicsCommandDescriptor Descriptor { get; private set; }

        #endregion

        #region Member Functions

        #region ICancelableSicsCommandAction Members

        /// <summary>
        /// Dispose calls this with a null callback, so implementations must accept null.
        /// </summary>
        public abstract void RequestCancel(Action cancelCompletedCallback);
        public abstract void Execute(SicsCommand command, CommandSender responseSender);

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected Functions

        protected bool IsDisposed { get; private set; }
        /// <summary>
        /// Derived actions call this before doing work so that use after Dispose throws
        /// ObjectDisposedException.
        /// </summary>
        protected void EnsureNotDisposed()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException("Object is disposed, action is no longer valid.");
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    // Only an explicit Dispose cancels the running action, and it waits for no
                    // completion notice.
                    this.RequestCancel(null);
                }

                // Set after the cancel request, so a second Dispose call does nothing.
                this.IsDisposed = true;
            }
        }

        #endregion

        #endregion
    }
}
