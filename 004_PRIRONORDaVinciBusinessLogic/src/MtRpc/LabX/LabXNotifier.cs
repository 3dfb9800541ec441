/*
 * Base for objects that send callbacks to an attached LabX client proxy. A proxy is attached and
 * detached under a lock, and each call takes a snapshot of it, skips with a debug log when none is
 * attached, and otherwise runs the delegate against it. The void overload hands the call to the
 * "OutputWorker" worker, while the generic overload runs on the caller's thread and returns the
 * result. In both, a SpectraException is logged and triggers a reconnect of the LabX server
 * connection instead of propagating, and any other exception is logged and rethrown.
 */
using System;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    public abstract class LabXNotifier<T> where T : class, IProxy
    {
        private readonly object _proxyLock = new object();
        /// <summary>
        /// Resolved from the service locator once per instance, when the notifier is constructed.
        /// </summary>
        private readonly IWorker _worker = ServiceLocator.Default.GetInstance<IWorker>("OutputWorker");
        /// <summary>
        /// Static, so one logger is shared by all instances with the same T; the Log getter fills
        /// it on first use.
        /// </summary>
        private static ILog _log;
        protected LabXNotifier()
        {
        }

        protected ILog Log
        {
            get
            {
                // The logger is looked up in the concrete subclass's assembly but under one fixed
                // name, so every notifier logs under the same category.
                var log = _log ?? LogManager.GetLogger(GetType().GetAssembly(), "PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.LabXNotifier");
                _log = log;
                return log;
            }
        }

        protected T Proxy { get; private set; }

        internal void AttachProxy(T proxy)
        {
            lock (_proxyLock)
            {
                Proxy = proxy.ThrowIfNull("proxy");
            }
        }

        internal void DetachProxy()
        {
            lock (_proxyLock)
            {
                Proxy = null;
            }
        }

        protected void InvokeWithLog(string methodName, Func<string> parameterInfo, Action<T> action)
        {
            methodName.ThrowIfNull("methodName");
            action.ThrowIfNull("action");

            _worker.DoTask(() =>
            {
                T proxy;
                lock (_proxyLock)
                {
                    // The snapshot is taken under the lock and used afterwards, so a DetachProxy
                    // during the call does not change the proxy mid-way.
                    proxy = Proxy;
                }

                try
                {
                    if (proxy == null)
                    {
                        // parameterInfo is only reached when debug logging is on, so the parameter
                        // text is not built otherwise.
                        if (Log.IsDebugEnabled)
                        {
                            Log.DebugFormat("{0}({1}) skipped because proxy is null.",
                                            methodName,
                                            parameterInfo.WhenNotNull(x => x()));
                        }
                        return;
                    }

                    if (Log.IsDebugEnabled)
                    {
                        Log.DebugFormat("{0}({1})", methodName, parameterInfo.WhenNotNull(x => x()));
                    }

                    action(proxy);
                }
                catch (SpectraException ex)
                {
                    Log.ErrorFormat("'{0}' failed => Disconnecting LabX. {1}", methodName, ex.Message);
                    // The failure ends here after the reconnect request, so the worker task
                    // finishes without an exception.
                    ServiceLocator.Default.GetInstance<ILabXServerConnection>().Reconnect();
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("'{0}' failed. {1}", methodName, ex.Message);
                    // This is raised inside the worker task, not in InvokeWithLog itself, which
                    // has already handed the work off.
                    throw;
                }
            });
        }

        /// <summary>
        /// Fire-and-forget call of the attached client's callback, logged under the calling method's name.
        /// </summary>
        protected void InvokeOperation(Action<T> action, [System.Runtime.CompilerServices.CallerMemberName] string methodName = "")
        {
            InvokeWithLog(methodName, null, action);
        }

        /// <summary>
        /// Unlike the void overload, this one runs on the calling thread and returns the client's
        /// result.
        /// </summary>
        protected TResult InvokeWithLog<TResult>(string methodName, Func<string> parameterInfo,
                                                 Func<TResult, string> resultInfo, Func<T, TResult> func)
        {
            methodName.ThrowIfNull("methodName");
            func.ThrowIfNull("func");

            T proxy;
            lock (_proxyLock)
            {
                proxy = Proxy;
            }

            try
            {
                if (proxy == null)
                {
                    if (Log.IsDebugEnabled)
                    {
                        Log.DebugFormat("{0}({1}) skipped because proxy is null.",
                                        methodName,
                                        parameterInfo.WhenNotNull(x => x()));
                    }
                    // Both the no-proxy case and a SpectraException return default(TResult), so a
                    // caller cannot tell them apart from a genuine default result.
                    return default(TResult);
                }

                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat("{0}({1})", methodName, parameterInfo.WhenNotNull(x => x()));
                }

                var result = func(proxy);

                if (Log.IsDebugEnabled)
                {
                    // Without resultInfo, the result is formatted with the invariant culture.
                    Log.DebugFormat("{0} Result: {1}", methodName, resultInfo.WhenNotNull(x => x(result), string.Format(CultureInfo.InvariantCulture, "{0}", result)));
                }

                return result;
            }
            catch (SpectraException ex)
            {
                Log.ErrorFormat("'{0}' failed => Disconnecting LabX. {1}", methodName, ex.Message);
                ServiceLocator.Default.GetInstance<ILabXServerConnection>().Reconnect();
                return default(TResult);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("'{0}' failed. {1}", methodName, ex.Message);
                throw;
            }
        }
    }
}
