/*
 * Creates the system message service on top of the terminal speaker and registers it as
 * ISystemMessageService. Activation has no work of its own, so the callback is completed at once,
 * and deactivation does nothing. Unlike the other classes here, this one implements
 * ICreatorAndActivator directly instead of deriving from CreatorAndActivatorBase.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Extensions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    [CreatorRegistration(typeof (ISystemMessageService))]

    [CreatorDependency(typeof (ITerminalSpeaker))]
    public class SystemMessageServiceCreatorAndActivator : ICreatorAndActivator
    {
        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(SystemMessageServiceCreatorAndActivator));

        private readonly IocContainer _container;
        public SystemMessageServiceCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        #region ICreatorAndActivator Members

        public void Create()
        {
            Log.Debug("Creating system message service");

            var speaker = _container.GetInstance<ITerminalSpeaker>();
            var sms = new SystemMessageService(speaker);
            _container.RegisterStaticInstance<ISystemMessageService>(sms);
        }

        public void Activate(AsyncCallback callback)
        {
            // Completes the callback directly, without the base class helper the other activators
            // use.
            AsyncResult.NotifyCompleted(callback);
        }

        public void Deactivate()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing system message service");

                ISystemMessageService sms;

                // The service is looked up before its entry is removed so it can still be disposed
                // afterwards. If Create never registered it, only the log line is written.
                if (_container.TryGetInstance(out sms))
                {
                    _container.UnregisterEntries<ISystemMessageService>();
                    sms.Dispose();
                }
            }
        }
        #endregion
    }
}
