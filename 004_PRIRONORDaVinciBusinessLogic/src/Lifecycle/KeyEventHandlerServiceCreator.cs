/*
 * Registers two key configurators, one keyed for LabX operation and one for standalone use, plus a
 * single key event handler service, and removes them again on disposal. This creator has only
 * Create and Dispose; there is no activation step.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using System;
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;

    /// <summary>
    /// Creates a key event handler service.
    /// </summary>
    [CreatorRegistration(typeof(IKeyConfigurator), Key = "KeyConfiguratorLabX")]
    [CreatorRegistration(typeof(IKeyEventHandlerService))]
    [CreatorRegistration(typeof(IKeyConfigurator), Key = "KeyConfiguratorStandalone")]
    public class KeyEventHandlerServiceCreator : ICreator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(KeyEventHandlerServiceCreator));
        private readonly IocContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyEventHandlerServiceCreator" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <exception cref="ArgumentNullException"><paramref name="container" /> is <c>null</c>.</exception>
        public KeyEventHandlerServiceCreator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, nameof(container));
        }

        /// <summary>
        /// Creates the key configurators and the key event handler service.
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating key event handler service");

            // Both configurators are registered under the same IKeyConfigurator interface, so the
            // string keys are the only way to tell them apart when resolving.
            _container.RegisterStaticInstance<IKeyConfigurator>(new KeyConfiguratorLabX(), "KeyConfiguratorLabX");
            _container.RegisterStaticInstance<IKeyConfigurator>(new KeyConfiguratorStandalone(), "KeyConfiguratorStandalone");
            _container.RegisterStaticInstance<IKeyEventHandlerService>(new KeyEventHandlerService());
        }

        /// <summary>
        /// Disposes of this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing key event handler service");

                // The handler service is only unregistered here; it is not disposed.
                _container.UnregisterEntries<IKeyEventHandlerService>();

                IKeyConfigurator keyConfigurator;
                // Both configurators are fetched by key and disposed before
                // UnregisterEntries<IKeyConfigurator> runs, because after that removal
                // TryGetInstance would no longer find them. A key that is not registered is
                // skipped instead of failing.
                if (_container.TryGetInstance("KeyConfiguratorStandalone", out keyConfigurator))
                {
                    keyConfigurator.Dispose();
                }

                if (_container.TryGetInstance("KeyConfiguratorLabX", out keyConfigurator))
                {
                    keyConfigurator.Dispose();
                }

                // Removes every IKeyConfigurator registration at once, including both keyed
                // entries.
                _container.UnregisterEntries<IKeyConfigurator>();
            }
        }
    }
}
