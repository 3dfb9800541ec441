/*
 * Builds reserver groups and single reservers, with every group sharing one background worker. The
 * two group variants differ only in the timeout passed to each reserver: 20000 for user processes
 * and 0 for automated processing, with the unit left to the reservers.
 */
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
    public class ResourcesReserverFactory : IResourcesReserverFactory
    {
        private const int UserProcessReservationTimeout = 20000;
        private const int AutomatedProcessingReservationTimeout = 0;

        private readonly IWorker _backgroundWorker;

        public ResourcesReserverFactory(IWorker backgroundWorker)
        {
            // Not null-checked here; the ResourcesReserver constructor throws when a group is
            // created with a null worker.
            _backgroundWorker = backgroundWorker;
        }

        public IResourcesReserver CreateResourcesReserverForAutomatedProcessing(params IReserver[] reservers)
        {
            return new ResourcesReserver(_backgroundWorker, AutomatedProcessingReservationTimeout, reservers);
        }

        public IResourcesReserver CreateResourcesReserverForUserProcess(params IReserver[] reservers)
        {
            return new ResourcesReserver(_backgroundWorker, UserProcessReservationTimeout, reservers);
        }

        public IReservableResourceReserver<T> CreateReserver<T>(IReservableResource<T> resource)
        {
            // Named after the resource's runtime type, whereas the managed variant below takes its
            // name from the type argument.
            return new ReservableResourceReserver<T>(resource, resource.GetType().Name);
        }

        public IReservableResourceReserver<TManagedResource> CreateReserver<TManagedResource>(IResourceManager<TManagedResource> resourceManager) where TManagedResource : class
        {
            return new ManagedResourceReserver<TManagedResource>(resourceManager, typeof(TManagedResource).Name);
        }
    }
}
