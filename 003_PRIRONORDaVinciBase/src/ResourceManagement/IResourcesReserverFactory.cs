/*
 * Builds resource reservers for automated processing or user processes from any number of
 * IReserver instances, and adapts reservable resources or resource managers into reservers.
 */
namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
   public interface IResourcesReserverFactory
   {
      IResourcesReserver CreateResourcesReserverForAutomatedProcessing(params IReserver[] reservers);

      IResourcesReserver CreateResourcesReserverForUserProcess(params IReserver[] reservers);

      IReservableResourceReserver<TResourceIdentifier> CreateReserver<TResourceIdentifier>(IReservableResource<TResourceIdentifier> resource);

      /// <summary>
      /// The class constraint repeats IResourceManager's own constraint, which is required to
      /// accept resourceManager.
      /// </summary>
      IReservableResourceReserver<TManagedResource> CreateReserver<TManagedResource>(IResourceManager<TManagedResource> resourceManager)
            where TManagedResource:class;
   }
}
