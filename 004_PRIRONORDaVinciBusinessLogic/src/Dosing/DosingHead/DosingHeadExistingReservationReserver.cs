using System;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Used if there is no need to perform reservations because someone else has already reserved the head.
    /// </summary>
    public class DosingHeadExistingReservationReserver : IDosingHeadReserver
    {
        /// <summary>
        /// Reserver for a head that is already reserved elsewhere; it holds the given reservation
        /// id and never creates or frees one.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(DosingHeadExistingReservationReserver));

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingHeadExistingReservationReserver"/> class.
        /// </summary>
        public DosingHeadExistingReservationReserver(DosingHeadType dosingHeadType, Guid reservationId, string resourceName)
        {
            // An empty reservation id is rejected because this reserver has no way to get a real
            // one later.
            if (reservationId == Guid.Empty)
            {
                throw new ArgumentException("Expecting a valid resource id.", "reservationId");
            }

            DosingHeadType = dosingHeadType;
            Reservation = reservationId;
            ResourceName = ParameterHelper.ThrowIfNullOrEmpty(resourceName, "resourceName");
        }

        /// <summary>
        /// <seealso cref="IReservationProvider{TReservation}.Reservation"/>
        /// </summary>
        public Guid Reservation { get; private set; }

        /// <summary>
        /// <seealso cref="IDosingHeadReserver.DosingHeadType"/>
        /// </summary>
        public DosingHeadType DosingHeadType { get; private set; }

        /// <summary>
        /// <seealso cref="IReserver.ResourceName"/>
        /// </summary>
        public string ResourceName { get; private set; }

        /// <summary>
        /// <seealso cref="IReserver.Release"/>
        /// </summary>
        public void Release()
        {
            // We don't want to free the reservation.
            Log.DebugFormat("Release() of '{0}' skipped", ResourceName);
        }

        /// <summary>
        /// <seealso cref="IReserver.Reserve"/>
        /// </summary>
        public void Reserve(int timeout, AsyncCallback onReserved)
        {
            // We don't want to reserve the reservation again.
            Log.DebugFormat("Reserve() of '{0}' skipped", ResourceName);

            // Completes at once so callers can treat this the same as a real reservation.
            AsyncResult.NotifyCompleted(onReserved);
        }
    }
}
