/*
 * Reserves an object through an IResourceManager and remembers what it got. Reserve passes the
 * request to the manager, and OnReserved stores the result only when the status is Completed. It
 * then gives the caller a result derived with Inherit, which is disposed once the callback
 * returns. Release gives the stored object back to the manager and clears it. Reservation is read
 * and written under _lock.
 */
using System;

using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
	public class ManagedResourceReserver<TManagedResource> : IReservableResourceReserver<TManagedResource>
		where TManagedResource : class
	{
		#region Constructor

		public ManagedResourceReserver(IResourceManager<TManagedResource> resourceManager, string resourceName)
		{
			_resourceManager = ParameterHelper.ThrowIfNull(resourceManager, "resourceManager");
			_resourceName = ParameterHelper.ThrowIfNull(resourceName, "resourceName");
		}

		#endregion

		#region Fields and Properties

		private readonly IResourceManager<TManagedResource> _resourceManager;
		private readonly string _resourceName;
		private TManagedResource _reservation;
		private readonly object _lock = new object();

		#endregion

		#region Methods

		public void Release()
		{
			// Passes whatever Reservation holds, which is null if no reservation has completed.
			_resourceManager.Release(Reservation);
			Reservation = null;
		}

		public void Reserve(int timeout, AsyncCallback onReserved)
		{
			_resourceManager.Reserve(timeout, reservationResult =>
			{
				OnReserved(reservationResult, onReserved);
			});
		}

		private void OnReserved(AsyncResult<TManagedResource> reservationResult, AsyncCallback onReserved)
		{
			// Any other status leaves Reservation at its earlier value.
			if (reservationResult.Status == AsyncResultStatus.Completed)
			{
                Reservation = reservationResult.Result;
			}
			// Disposed as soon as onReserved returns, so the callback must not keep this result.
			using (var notificationResult = reservationResult.Inherit())
			{
				onReserved(notificationResult);
			}
		}

		public string ResourceName
		{
			get { return _resourceName; }
		}

		public TManagedResource Reservation
		{
			get
			{
				TManagedResource reservation;
				lock (_lock)
				{
					reservation = _reservation;
				}
				return reservation;
			}
			private set
			{
				lock (_lock)
				{
					_reservation = value;
				}
			}
		}

		#endregion
	}
}
