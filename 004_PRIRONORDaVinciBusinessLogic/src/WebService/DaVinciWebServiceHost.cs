using System;
using log4net;
using PRIRONOR.DaVinci.Base.Encryption;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService
{
    /// <summary>
    /// Hosts the web service dispatcher: on activation the dispatcher is started and an HTTP listener is opened on
    /// the web service port of the communication settings; deactivation closes the listener and stops the dispatcher.
    /// Activation and deactivation run on the given worker.
    /// </summary>
    public class DaVinciWebServiceHost : IWebServiceHost
    {
        /// <summary>
        /// The last part of the address the web service is reached under.
        /// </summary>
        public const string WebServiceName = "WebService";

        private static readonly ILog Log = LogManager.GetLogger(typeof(DaVinciWebServiceHost));

        private readonly MultithreadedWebServiceDispatcher _dispatcher;
        private readonly ICertificateService _certificateService;
        private readonly IEncryptionService _encryptionService;
        private readonly IWorker _worker;
        private WebServiceHttpPortListener _listener;
        private bool _disposed;

        public DaVinciWebServiceHost(
            MultithreadedWebServiceDispatcher dispatcher,
            ICertificateService certificateService,
            IEncryptionService encryptionService,
            IWorker worker)
        {
            _dispatcher = ParameterHelper.ThrowIfNull(dispatcher, "dispatcher");
            _certificateService = certificateService;
            _encryptionService = encryptionService;
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
        }

        public void Activate()
        {
            _worker.DoTask(() =>
            {
                if (_disposed || _listener != null)
                {
                    return;
                }

                if (!_dispatcher.IsStarted)
                {
                    _dispatcher.Start();
                }

                int port = SystemSettings.Communication.WebServicePort;
                Log.InfoFormat("Web service listening on port {0}.", port);
                _listener = new WebServiceHttpPortListener(_dispatcher, port, WebServiceName);
                _listener.Open();
            });
        }

        public void Deactivate()
        {
            _worker.DoTask(CloseListener);
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            CloseListener();
            _dispatcher.Stop();
        }

        private void CloseListener()
        {
            var listener = _listener;
            _listener = null;
            if (listener != null)
            {
                Log.Info("Web service listener closed.");
                listener.Dispose();
            }
        }
    }
}
