/*
 * Creates the terminal display, speaker and status light wrappers and registers them in the
 * container, along with the operating system's status light service. The audio and status light
 * services come from OperatingSystemServicesLocator.Current, while the timer factory comes from
 * the container. Activation sets the display brightness from the balance settings, and
 * deactivation only logs. Dispose unregisters entries and disposes the objects it finds.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Extensions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.TerminalDisplay;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.OperatingSystemInterface;
using TerminalDisplay = PRIRONOR.DaVinci.Devices.TerminalDisplay.TerminalDisplay;
using TerminalSpeaker = PRIRONOR.DaVinci.Devices.TerminalSpeaker.TerminalSpeaker;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    [CreatorRegistration(typeof(ITerminalDisplay))]
    [CreatorRegistration(typeof(ITerminalSpeaker))]
    [CreatorRegistration(typeof(IStatusLight))]
    [CreatorRegistration(typeof(IStatusLightService))]
    public class TerminalResourceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof (TerminalResourceCreatorAndActivator));
        private readonly Spectra.BaseFramework.Ioc.IocContainer _container;

        public TerminalResourceCreatorAndActivator(Spectra.BaseFramework.Ioc.IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        #region ICreatorAndActivator Members

        public void Create()
        {
            Log.Debug("Creating terminal display");

            // The display needs no dependencies and is registered straight away.
            _container.RegisterStaticInstance<ITerminalDisplay>(new TerminalDisplay());

            var audioService = OperatingSystemServicesLocator.Current.GetInstance<IAudioService>();
            var timerFactory = _container.GetInstance<ITimerFactory>();
            _container.RegisterStaticInstance<ITerminalSpeaker>(new TerminalSpeaker(audioService, timerFactory));

            // The same status light service instance is registered on its own and also wrapped by
            // StatusLight, so both entries rest on one underlying service.
            var statusLightService = OperatingSystemServicesLocator.Current.GetInstance<IStatusLightService>();
            _container.RegisterStaticInstance<IStatusLightService>(statusLightService);
            var statusLight = new StatusLight(statusLightService);
            _container.RegisterStaticInstance<IStatusLight>(statusLight);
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
                Log.Debug("Disposing terminal display");

                IStatusLightService statusLight;

                // Looks up the IStatusLightService entry. When it is present, the IStatusLight
                // entry is unregistered and the looked-up service is disposed.
                if (_container.TryGetInstance(out statusLight))
                {
                    _container.UnregisterEntries<IStatusLight>();
                    statusLight.Dispose();
                }

                // The display entry is removed without disposing the display object.
                _container.UnregisterEntries<ITerminalDisplay>();
                
                ITerminalSpeaker audioService;

                // The speaker is disposed only if it was registered, and only after its entry is
                // removed.
                if (_container.TryGetInstance(out audioService))
                {
                    _container.UnregisterEntries<ITerminalSpeaker>();
                    audioService.Dispose();
                }
            }
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating terminal display");

            // Brightness is read from SystemSettings.Balance at each activation, so a changed
            // setting is applied the next time activation runs.
            _container.GetInstance<ITerminalDisplay>().Brightness = SystemSettings.Balance.DisplayBrightness;
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating terminal display");
        }
        #endregion
    }
}
