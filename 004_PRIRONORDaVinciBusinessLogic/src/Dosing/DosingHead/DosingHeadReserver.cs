/*
 * Wraps one dosing head data service to reserve and release the data source of a single head.
 * Reserve forwards the head id and timeout to the service, and its callback stores the resulting
 * reservation Guid. Release hands that Guid back to the service and clears it. All access to the
 * stored reservation goes through the Reservation property, whose lock is shared by the completion
 * callback, Release and outside readers.
 */
using System;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Reserves a powder or liquid dosing head using a <see cref="IDosingHeadDataService"/>.
    /// </summary>
    public class DosingHeadReserver : IDosingHeadReserver
    {
        private readonly object _lock = new object();
        private readonly IDosingHeadDataService _dosingHeadDataService;
        private readonly Guid _dosingHeadId;
        private readonly DosingHeadType _dosingHeadType;
        private readonly string _resourceName;
        /// <summary>
        /// Stays Guid.Empty until a reservation completes, and is reset to Guid.Empty by Release.
        /// </summary>
        private Guid _reservation;

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingHeadReserver"/> class.
        /// </summary>
        public DosingHeadReserver(IDosingHeadDataService dosingHeadDataService, Guid dosingHeadId, DosingHeadType dosingHeadType, string resourceName)
        {
            _dosingHeadDataService = ParameterHelper.ThrowIfNull(dosingHeadDataService, "dosingHeadDataService");
            _dosingHeadId = dosingHeadId;
            _dosingHeadType = dosingHeadType;
            _resourceName = ParameterHelper.ThrowIfNull(resourceName, "resourceName");
        }

        /// <summary>
        /// <seealso cref="IReserver.ResourceName"/>
        /// </summary>
        public string ResourceName
        { get { return _resourceName; } }

        /// <summary>
        /// <seealso cref="IDosingHeadReserver.DosingHeadType"/>
        /// </summary>
        public DosingHeadType DosingHeadType
        { get { return _dosingHeadType; } }

        /// <summary>
        /// <seealso cref="IReservationProvider{TReservation}.Reservation"/>
        /// </summary>
        public Guid Reservation
        {
            get
            {
                lock (_lock)
                {
                    return _reservation;
                }
            }

            private set
            {
                lock (_lock)
                {
                    _reservation = value;
                }
            }
        }

        /// <summary>
        /// <seealso cref="IReserver.Release"/>
        /// </summary>
        public void Release()
        {
            // The current reservation is passed to the service before it is cleared, so Release
            // must follow a completed Reserve to hand back a real reservation.
            _dosingHeadDataService.ReleaseDosingHeadDataSource(Reservation);
            Reservation = Guid.Empty;
        }

        /// <summary>
        /// <seealso cref="IReserver.Reserve"/>
        /// </summary>
        public void Reserve(int timeout, AsyncCallback onReserved)
        {
            _dosingHeadDataService.ReserveDosingHeadDataSource(_dosingHeadId, timeout, reservationResult =>
            {
                // The reservation is stored only on Completed status; on any other status
                // Reservation keeps its previous value while the caller is still notified.
                if (reservationResult.Status == AsyncResultStatus.Completed)
                {
                    Reservation = reservationResult.Result;
                }

                // The caller's callback receives a result derived with Inherit, which is disposed
                // as soon as onReserved returns.
                using (var result = reservationResult.Inherit())
                {
                    onReserved(result);
                }
            });
        }
    }
}
