/*
 * Checks, without blocking, whether the next weight sample from a weighing service is usable
 * before a command goes on. Each method attaches a one-shot handler to a weight update event and
 * returns at once. The handler skips samples while the stream is filling its buffer, detaches
 * itself on the first other sample, and reports the outcome through actionCallback. For a missing
 * sample or an underload or overload status it also sends the response itself, so the callback
 * only has to reply when it receives Available. The first two overloads differ only in the service
 * type; the third reads the main display weight.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public static class UnderloadOverloadPrecondition
    {
        public static void CheckHostWeight(IWeighingService weighingService,
                                           CommandSender responseSender,
                                           string commandName,
                                           Action<WeightCondition> actionCallback)
        {
            weighingService.ThrowIfNull("weighingService");
            responseSender.ThrowIfNull("responseSender");
            commandName.ThrowIfNull("commandName");
            actionCallback.ThrowIfNull("actionCallback");

            // processed is shared through the closure, so an invocation already running when the
            // handler detaches returns at once without a second response or callback.
            bool processed = false;
            // handler starts as null so the lambda can refer to itself and unsubscribe from within
            // its own body.
            EventHandler<HostWeightUpdateEventArgs> handler = null;
            handler = (s, e) =>
            {
                // BufferFilling samples return without unsubscribing, so the handler keeps
                // waiting; if the stream never leaves that state, the callback is never called.
                if (processed || e.StreamState == StreamState.BufferFilling)
                {
                    return;
                }
                processed = true;
                weighingService.HostWeightUpdate -= handler;

                if (e.HostWeight == null)
                {
                    responseSender.Invoke(commandName, "I");
                    actionCallback(WeightCondition.NotAvailable);
                    return;
                }

                // The four out-of-range statuses send the net sample as the response and pass
                // UnderloadOrOverload. Any other status sends nothing and passes Available, which
                // leaves the reply to the callback.
                switch (e.HostWeight.NetValue.Status)
                {
                    case (WeightStatus.Overload):
                    case (WeightStatus.TypeOver):
                    case (WeightStatus.Underload):
                    case (WeightStatus.TypeUnder):
                        responseSender.Invoke(commandName, SicsResponseArgument.CreateForNetWeightSample(e.HostWeight));
                        actionCallback(WeightCondition.UnderloadOrOverload);
                        break;
                    default:
                        actionCallback(WeightCondition.Available);
                        break;
                }
            };
            weighingService.HostWeightUpdate += handler;
        }

        /// <summary>
        /// Same flow as the IWeighingService overload, but on the HostWeightUpdate event of the
        /// remote service.
        /// </summary>
        public static void CheckHostWeight(IBasicRemoteWeighingService weighingService,
                                           CommandSender responseSender,
                                           string commandName,
                                           Action<WeightCondition> actionCallback)
        {
            weighingService.ThrowIfNull("weighingService");
            responseSender.ThrowIfNull("responseSender");
            commandName.ThrowIfNull("commandName");
            actionCallback.ThrowIfNull("actionCallback");

            bool processed = false;
            EventHandler<HostWeightUpdateEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (processed || e.StreamState == StreamState.BufferFilling)
                {
                    return;
                }
                processed = true;
                weighingService.HostWeightUpdate -= handler;

                if (e.HostWeight == null)
                {
                    responseSender.Invoke(commandName, "I");
                    actionCallback(WeightCondition.NotAvailable);
                    return;
                }

                switch (e.HostWeight.NetValue.Status)
                {
                    case (WeightStatus.Overload):
                    case (WeightStatus.TypeOver):
                    case (WeightStatus.Underload):
                    case (WeightStatus.TypeUnder):
                        responseSender.Invoke(commandName, SicsResponseArgument.CreateForNetWeightSample(e.HostWeight));
                        actionCallback(WeightCondition.UnderloadOrOverload);
                        break;
                    default:
                        actionCallback(WeightCondition.Available);
                        break;
                }
            };
            weighingService.HostWeightUpdate += handler;
        }

        /// <summary>
        /// Like the host-weight checks, but it listens to MainWeightUpdate and tests the display
        /// weight's net status. Out-of-range samples are answered with the full weight sample
        /// rather than the net one.
        /// </summary>
        public static void CheckDisplayWeight(IBasicRemoteWeighingService weighingService,
                                              CommandSender responseSender,
                                              string commandName,
                                              Action<WeightCondition> actionCallback)
        {
            weighingService.ThrowIfNull("weighingService");
            responseSender.ThrowIfNull("responseSender");
            commandName.ThrowIfNull("commandName");
            actionCallback.ThrowIfNull("actionCallback");

            bool processed = false;
            EventHandler<MainWeightUpdateEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (processed || e.StreamState == StreamState.BufferFilling)
                {
                    return;
                }
                processed = true;
                weighingService.MainWeightUpdate -= handler;

                if (e.DisplayWeight == null)
                {
                    responseSender.Invoke(commandName, "I");
                    actionCallback(WeightCondition.NotAvailable);
                    return;
                }

                switch (e.DisplayWeight.NetValue.Status)
                {
                    case (WeightStatus.Overload):
                    case (WeightStatus.TypeOver):
                    case (WeightStatus.Underload):
                    case (WeightStatus.TypeUnder):
                        responseSender.Invoke(commandName, SicsResponseArgument.CreateForFullWeightSample(e.DisplayWeight));
                        actionCallback(WeightCondition.UnderloadOrOverload);
                        break;
                    default:
                        actionCallback(WeightCondition.Available);
                        break;
                }
            };
            weighingService.MainWeightUpdate += handler;
        }
    }
}
