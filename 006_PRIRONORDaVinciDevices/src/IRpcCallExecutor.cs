/*
 * Runs a described action on a proxy and triggers errors by description; out variance lets an
 * executor for a derived proxy serve where a base proxy type is expected.
 */
namespace PRIRONOR.DaVinci.Devices
{
    using System;
    using PRIRONOR.Spectra.MtRpc;

    public interface IRpcCallExecutor<out TProxy> where TProxy : class, IProxy
    {
        void ExecuteWithoutErrorTrigger(Action<TProxy> action, string description);

        void TriggerError(string actionDescription);

        void TriggerError(string actionDescription, Exception exception);
    }
}
