/*
 * Adapts an IReservableResource to the reserver interface. Reserve passes the timeout through,
 * stores the id when the result status is Completed, and then passes an inherited result to the
 * caller. That result is disposed after the callback returns. Release hands the stored id back to
 * the resource and resets it to the default. All reads and writes of _reservation are done under
 * _lock.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
	public class ReservableResourceReserver<TReservationId> : IReservableResourceReserver<TReservationId>
	{
		#region Constructor

		public ReservableResourceReserver(IReservableResource<TReservationId> reservableResource, string resourceName)
		{
			_reservableResource = ParameterHelper.ThrowIfNull(reservableResource, "reservableResource");
			_resourceName = ParameterHelper.ThrowIfNull(resourceName, "resourceName");
		}

		#endregion

		#region Fields & Properties

		private readonly IReservableResource<TReservationId> _reservableResource;
		private readonly string _resourceName;
		private TReservationId _reservation;
		private readonly object _lock = new object();

		#endregion

		#region IReservableResourceReserver<TReservableId> Membrs

		public IReservableResource<TReservationId> Resource
		{
			get { return _reservableResource; }
		}

		public string ResourceName
		{
			get { return _resourceName; }
		}

		public TReservationId Reservation
		{
			get 
            {
				TReservationId reservation;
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

		#region Methods

		public void Release()
		{
			_reservableResource.Release(Reservation);
			// After a release, Reservation holds the default, for example 0 for an int id or null
			// for a reference id.
			Reservation = default(TReservationId);
		}

		public void Reserve(Int32 timeout, AsyncCallback onReserved)
		{
			_reservableResource.Reserve(timeout, reservationResult =>
												{
													// On any other status the previous Reservation is
													// kept, and the caller learns the outcome from the
													// passed result.
													if (reservationResult.Status == AsyncResultStatus.Completed)
													{
                                                            Reservation = reservationResult.Result;
													}
													// The inherited result is disposed when onReserved
													// returns, so the callback must not keep it.
													using (var notificationResult = reservationResult.Inherit())
													{
														onReserved(notificationResult);
													}
												});
		}

		#endregion
	}
}
