/*
 * Hands out a managed resource as shared or exclusive, either at once through the Try methods or
 * asynchronously within a timeout. It also offers a separate read-only instance. Release takes
 * back what was acquired.
 */
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
   public interface IResourceManager<TManagedResource> where TManagedResource:class
   {
      TManagedResource ReadOnlyResource { get; }

      bool TryAcquireShared(out TManagedResource managedResource);

      bool TryAcquireExclusive(out TManagedResource managedResource);

      void Reserve(int timeout,AsyncCallback<TManagedResource> onReserved);

      void Release(TManagedResource managedResource);
   }
}
