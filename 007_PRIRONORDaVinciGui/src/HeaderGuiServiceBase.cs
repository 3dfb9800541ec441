/*
 * Shared base for header implementations: Configure forwards to OnConfigure only until the
 * instance is started, and Start resets the properties to their defaults, calls OnStart and then
 * marks the instance started, so both become no-ops after the first successful Start. Subclasses
 * supply the three commands and the three hooks. The properties base is given the sync worker
 * registered under "GuiWorker" in the default service locator. Dispose(bool) does nothing here; a
 * subclass releases its resources by overriding it.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Gui.GuiServices.Header;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    internal abstract class HeaderGuiServiceBase : HeaderGuiServicePropertiesBase, IHeaderGuiService
    {
        private readonly ILog _log = LogManager.GetLogger(typeof(HeaderGuiServiceBase));
        protected ILog Log { get { return _log; } }

        protected HeaderGuiServiceBase() : base(((IInstanceProvider)ServiceLocator.Default).GetInstance<ISyncWorker>("GuiWorker"))
        {
        }

        protected bool IsStarted { get; private set; }

        #region Methodes from IHeaderGuiService

        public void Configure(HeaderGuiServiceConfiguration configuration)
        {
            if (IsStarted)
            {
                return;
            }

            OnConfigure(configuration);
        }

        public void Start()
        {
            if (IsStarted)
            {
                return;
            }
            
            // Defaults are restored before OnStart, so OnStart begins from a known property state.
            OnResetPropertiesToDefault();

            OnStart();

            // Set only after OnStart returns, so if OnStart throws, the instance stays unstarted
            // and a later Start runs the reset and OnStart again.
            IsStarted = true;
        }

        public abstract void ShowSystemMessages();

        public abstract void ShowDateOverlay();

        public abstract void ShowInclinometerWizard();


        #endregion


        #region Abstract Methods

        protected abstract void OnResetPropertiesToDefault();

        protected abstract void OnConfigure(HeaderGuiServiceConfiguration configuration);

        protected abstract void OnStart();


        #endregion


        #region IDisposable Members

        /// <summary>
        /// Dispose of unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
