/*
 * A reserver for a reservation that already exists. The id is fixed at construction. Reserve
 * reports completion at once without contacting any resource and ignores the timeout. Release only
 * logs, so Reservation keeps the same id.
 */
using System;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
	public class ReservableExistingReservationReserver<TReservationId> : IReservableResourceReserver<TReservationId>
	{
        #region Constructor

        public ReservableExistingReservationReserver(TReservationId reservationId, String resourceName)
		{
            // Rejects the default value, such as 0 for an int or null for a reference type.
            if (Object.Equals(reservationId, default(TReservationId)))
            {
                throw new ArgumentException("Expecting a valid reservationId id.", "reservationId");
            }
            Reservation = reservationId;
            ResourceName = ParameterHelper.ThrowIfNullOrEmpty(resourceName, "resourceName");
		}

		#endregion

		#region IReservableResourceReserver<TReservationId> Members

		public String ResourceName { get; private set; }
		public TReservationId Reservation { get; private set; }

		#endregion
		#region Methods

		public void Release()
		{
			Log.DebugFormat("Release() of '{0}' skipped", ResourceName);
		}

		public void Reserve(Int32 timeout, AsyncCallback onReserved)
		{
			Log.DebugFormat("Reserve() of '{0}' skipped", ResourceName);
			// The completion carries no value; callers read the id from the Reservation property.
			AsyncResult.NotifyCompleted(onReserved);
		}

	    #endregion

		private static readonly ILog Log = LogManager.GetLogger(typeof(ReservableExistingReservationReserver<TReservationId>));
	}
}
