/*
 * A resource that is already reserved under a fixed reservation id. Reserve completes at once with
 * that id and ignores the timeout, and Release only logs. The reservation therefore never changes,
 * and each Reserve call returns the same id.
 */
using System;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
	/// <summary>
	/// Provides base implementation to create a non-real-resource that is always in a reserved state.
	/// </summary>
	/// <typeparam name="TReservationId">Type of reservation id.</typeparam>
	public class ExistingReservationReservableResource<TReservationId> : IReservableResource<TReservationId>
	{
		#region Constructor

		public ExistingReservationReservableResource(TReservationId reservationId, String resourceName)
		{
            // The default value is rejected, for example 0 for an int id or null for a reference
            // type.
            if (Object.Equals(reservationId, default(TReservationId)))
            {
                throw new ArgumentException("Expecting a valid reservationId id.", "reservationId");
            }
			_reservationId = reservationId;
			ResourceName = ParameterHelper.ThrowIfNullOrEmpty(resourceName, "resourceName");
		}

		#endregion

		#region IReservableResource<TReservationId> Members

		public String ResourceName { get; private set; }

		public void Reserve(Int32 timeout, AsyncCallback<TReservationId> onResourceReserved)
		{
			Log.DebugFormat("Reserve() of '{0}' skipped", ResourceName);
			// No waiting happens; the callback gets a completed result that carries the id passed
			// to the constructor.
			AsyncResult<TReservationId>.NotifyCompleted(onResourceReserved, _reservationId);
		}

		/// <summary>
		/// The argument is ignored and nothing is freed, so later Reserve calls still return the
		/// stored id.
		/// </summary>
		public void Release(TReservationId reservationId)
		{
			Log.DebugFormat("Release() of '{0}' skipped", ResourceName);
		}

		#endregion

		#region Fields

		private readonly TReservationId _reservationId;

		private static readonly ILog Log = LogManager.GetLogger(typeof(ExistingReservationReservableResource<TReservationId>));

		#endregion
	}
}
