/*
 * Builds the titration RFID controller factory from the business worker, the RFID reader service
 * and the RFID tag event source. It registers the factory, and also this creator itself under the
 * key "TitrationInfrastructureCreator". Dispose removes both entries without disposing either
 * object. There is no logging and no activation step.
 */
using System;
using PRIRONOR.DaVinci.Base.Extensions;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    [CreatorRegistration(typeof(ITitrationRfidControllerFactory))]
    [CreatorRegistration(typeof(ICreator), Key = "TitrationInfrastructureCreator")]
    [CreatorDependency(typeof(IRfidReaderService))]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorDependency(typeof(IRfidTagEventSource))]
    public class TitrationRfidCreator : ICreator
    {
        #region Fields

        private readonly IocContainer _container;

        #endregion

        #region Construction and Destruction

        public TitrationRfidCreator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }
        #endregion

        #region ICreator Members

        public void Create()
        {
            var synchronizationContext = _container.GetInstance<IWorker>("BusinessWorker");
            var rfidService = _container.GetInstance<IRfidReaderService>();
            var rfidEventSource = _container.GetInstance<IRfidTagEventSource>();
            // The worker is passed in the factory's synchronization context argument position.
            var rfidControllerFactory = new TitrationRfidControllerFactory(synchronizationContext, rfidService, rfidEventSource);

            _container.RegisterStaticInstance<ITitrationRfidControllerFactory>(rfidControllerFactory);
            // Registering itself as a keyed ICreator makes this creator resolvable from the
            // container. Dispose removes this keyed entry first.
            _container.RegisterStaticInstance<ICreator>(this, "TitrationInfrastructureCreator");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _container.UnregisterEntry<ICreator>("TitrationInfrastructureCreator");
                _container.UnregisterEntries<ITitrationRfidControllerFactory>();
            }
        }
        #endregion
    }
}
