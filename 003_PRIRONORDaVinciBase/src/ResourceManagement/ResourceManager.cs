/*
 * Guards one underlying resource so callers can hold it either shared by many or exclusively by
 * one, handing each caller a wrapper built by a factory and invalidating that wrapper when it is
 * released. The reservation manager registers the resource at construction. The first holder asks
 * it for a reservation, and the last holder to leave releases it; the reservation id is kept in a
 * field between these calls. The acquire, release and reservation-completion paths change this
 * state only under one lock. Reserve is an asynchronous path whose stored id Release can free even
 * though no wrapper was handed out, and Dispose unregisters the resource.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
    /// <summary>
    /// Holds a reservation id together with its subject, a timeout timer and the callback to
    /// notify; the values are fixed at construction because every setter is private.
    /// </summary>
    internal class ReservationQueueItem<TSubject>
    {
        public ReservationQueueItem(Guid reservationId, TSubject subject, ITimer timeoutTimer, AsyncCallback<Guid> callback)
        {
            ReservationId = reservationId;
            Subject = subject;
            TimeoutTimer = timeoutTimer;
            Callback = callback;
        }

        public Guid ReservationId { get; private set; }

        public TSubject Subject { get; private set; }

        public ITimer TimeoutTimer { get; private set; }

        public AsyncCallback<Guid> Callback { get; private set; }
    }

    public class ResourceManager<TResourceInterface> : IResourceManager<TResourceInterface>, IDisposable
        where TResourceInterface : class
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ResourceManager<TResourceInterface>));

        private readonly TResourceInterface _resourceToManage;
        private readonly Func<TResourceInterface, TResourceInterface> _managedResourceFactory;
        private readonly Func<TResourceInterface, TResourceInterface> _readOnlyResourceFactory;
        private readonly IReservationManager<TResourceInterface> _reservationManager;
        private readonly object _lock = new object();

        /// <summary>
        /// Wrappers currently held in shared mode; while this list is non-empty, exclusive
        /// acquisition is refused.
        /// </summary>
        private readonly List<TResourceInterface> _sharedManagedResources = new List<TResourceInterface>();
        /// <summary>
        /// Non-null only while one caller holds the resource exclusively; while it is set, both
        /// kinds of acquisition fail.
        /// </summary>
        private TResourceInterface _exclusivelyManagedResource;
        /// <summary>
        /// Id of the reservation backing the current holders; it is reset to Guid.Empty after
        /// release, and Release later reads that value as nothing being held.
        /// </summary>
        private Guid _reservationId;

        /// <summary>
        /// Wraps the typed factories in lambdas that return the interface type; the
        /// IManagedResource constraint is what lets Release cast stored wrappers and call
        /// Invalidate on them.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "Required for proper type safety.")]
        public static IResourceManager<TResourceInterface> Create<TManagedResource>(
            TResourceInterface resourceToManage,
            Func<TResourceInterface, TManagedResource> managedResourceFactory,
            Func<TResourceInterface, TManagedResource> readOnlyResourceFactory,
            IReservationManager<TResourceInterface> reservationManager)
            where TManagedResource : TResourceInterface, IManagedResource
        {
            var resourceManager = new ResourceManager<TResourceInterface>(
                resourceToManage,
                resource => managedResourceFactory(resource),
                resource => readOnlyResourceFactory(resource),
                reservationManager);

            return resourceManager;
        }

        private ResourceManager(
            TResourceInterface resourceToManage,
            Func<TResourceInterface, TResourceInterface> managedResourceFactory,
            Func<TResourceInterface, TResourceInterface> readOnlyResourceFactory,
            IReservationManager<TResourceInterface> reservationManager)
        {
            _resourceToManage = resourceToManage.ThrowIfNull("resourceToManage");
            _managedResourceFactory = managedResourceFactory.ThrowIfNull("managedResourceFactory");
            _readOnlyResourceFactory = readOnlyResourceFactory.ThrowIfNull("readOnlyResourceFactory");
            _reservationManager = reservationManager.ThrowIfNull("reservationManager");

            // Registration happens once per instance, and Dispose undoes it.
            _reservationManager.RegisterSubject(_resourceToManage);
        }

        /// <summary>
        /// Builds a fresh read-only wrapper on every get, without taking the lock; it is neither
        /// tracked nor reserved, so it is never passed to Release.
        /// </summary>
        public TResourceInterface ReadOnlyResource
        {
            get
            {
                var readOnlyResource = _readOnlyResourceFactory(_resourceToManage);
                return readOnlyResource;
            }
        }

        /// <summary>
        /// Only the first shared holder requests a reservation. Later holders reuse it: with two
        /// shared holders, a third joins without calling TryReserve, whereas with none, a failed
        /// TryReserve returns false.
        /// </summary>
        public bool TryAcquireShared(out TResourceInterface managedResource)
        {
            lock (_lock)
            {
                if (_exclusivelyManagedResource == null)
                {
                    bool sharedWithOtherResources = _sharedManagedResources.Any();
                    bool resourceReservationSucceeded = false;

                    if (!sharedWithOtherResources)
                    {
                        resourceReservationSucceeded = TryReserveResource();
                    }
                    
                    // The wrapper is created and recorded only after reservation has been settled,
                    // so a failed reservation leaves the list empty.
                    if (sharedWithOtherResources || resourceReservationSucceeded)
                    {
                        Logger.Debug("Acquired resource shared.");
                        managedResource = _managedResourceFactory(_resourceToManage);
                        _sharedManagedResources.Add(managedResource);
                        return true;
                    }
                }
            }

            managedResource = null;
            return false;
        }

        /// <summary>
        /// Requires no holders of either kind, so an exclusive request fails while even one shared
        /// wrapper is outstanding.
        /// </summary>
        public bool TryAcquireExclusive(out TResourceInterface managedResource)
        {
            lock (_lock)
            {
                if (_exclusivelyManagedResource == null && !_sharedManagedResources.Any())
                {
                    bool resourceReservationSucceeded = TryReserveResource();
                    
                    if (resourceReservationSucceeded)
                    {
                        Logger.Debug("Acquired resource exclusively.");
                        managedResource = _managedResourceFactory(_resourceToManage);
                        _exclusivelyManagedResource = managedResource;
                        return true;
                    }
                }
            }

            managedResource = null;
            return false;
        }

        /// <summary>
        /// Callers must already hold the lock; the id is stored only on success, so a failed
        /// attempt leaves the previous value untouched.
        /// </summary>
        private bool TryReserveResource()
        {
            Guid reservationId;
            var reservationSucceeded = _reservationManager.TryReserve(_resourceToManage, out reservationId);
            if (reservationSucceeded)
            {
                _reservationId = reservationId;
            }

            return reservationSucceeded;
        }

        /// <summary>
        /// No lock is taken here; the callback receives the raw resource rather than a tracked
        /// wrapper.
        /// </summary>
        public void Reserve(int timeout, AsyncCallback<TResourceInterface> onReserved)
        {
            _reservationManager.Reserve(_resourceToManage, timeout, reservationResult => OnReserved(reservationResult, onReserved));
        }

        /// <summary>
        /// The id is recorded only when the reservation completed. The lambda maps the Guid result
        /// to the unwrapped resource before onReserved is notified.
        /// </summary>
        private void OnReserved(AsyncResult<Guid> reservationResult, AsyncCallback<TResourceInterface> onReserved)
        {
            if (reservationResult.Status == AsyncResultStatus.Completed)
            {
                lock (_lock)
                {
                    _reservationId = reservationResult.Result;
                }
            }
            
            reservationResult.NotifyInherit(onReserved, reservationId => _resourceToManage);
        }
        
        /// <summary>
        /// Matches by reference identity in a fixed order: the exclusive wrapper first, then the
        /// shared list, then a bare reservation from Reserve. Anything else throws.
        /// </summary>
        public void Release(TResourceInterface managedResource)
        {
            lock (_lock)
            {
                if (_exclusivelyManagedResource != null && ReferenceEquals(_exclusivelyManagedResource, managedResource))
                {
                    Logger.Debug("Released exclusively acquired resource.");
                    ((IManagedResource)_exclusivelyManagedResource).Invalidate();
                    _exclusivelyManagedResource = null;
                    _reservationManager.Release(_reservationId);
                    _reservationId = Guid.Empty;
                    return;
                }

                var sharedManagedResource = _sharedManagedResources.SingleOrDefault(mr => ReferenceEquals(mr, managedResource));
                if (sharedManagedResource != null)
                {
                    Logger.Debug("Released shared acquired resource.");
                    ((IManagedResource)sharedManagedResource).Invalidate();
                    _sharedManagedResources.Remove(sharedManagedResource);
                    // With two shared holders, releasing the first keeps the reservation;
                    // releasing the second empties the list and frees it.
                    if (!_sharedManagedResources.Any())
                    {
                        _reservationManager.Release(_reservationId);
                        _reservationId = Guid.Empty;
                    }

                    return;
                }

                // Reached for a caller that reserved through Reserve and holds no wrapper; an
                // unmatched argument frees the current reservation only while no wrapper holds it.
                if (_reservationId != Guid.Empty && _exclusivelyManagedResource == null && !_sharedManagedResources.Any())
                {
                    _reservationManager.Release(_reservationId);
                    _reservationId = Guid.Empty;
                    return;
                }
            }

            // Reached for an argument that matched no wrapper while a wrapper or no reservation
            // exists, including a second release of the same wrapper.
            throw new InvalidOperationException("Unknown resource or resource has already been released: " + managedResource);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does work, unregistering the subject registered in the
        /// constructor.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _reservationManager.UnregisterSubject(_resourceToManage);
            }
        }
    }
}
