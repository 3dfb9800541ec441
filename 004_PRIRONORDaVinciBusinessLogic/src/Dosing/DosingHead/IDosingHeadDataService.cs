using System;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Head data access is guarded by reservations; reads and writes take a reservation id, not a
    /// head id.
    /// </summary>
    public interface IDosingHeadDataService
    {
        event EventHandler<DosingHeadDataReadWriteStateChangedEventArgs> DosingHeadDataReadWriteStateChanged;

        /// <summary>
        /// Version numbers for the general, dosing and user data layouts on the tag.
        /// </summary>
        int CurrentGeneralVersion { get; }
        int CurrentDosingDataVersion { get; }
        int CurrentUserDataVersion { get; }

        /// <summary>
        /// Determines whether an incompatible dosing head is connected.
        /// </summary>
        /// <param name="dosingHeadLocation">The dosing head location.</param>
        /// <returns>
        ///   <c>true</c> if an incompatible dosing head is attached; otherwise, <c>false</c>.
        /// </returns>
        bool IsIncompatibleDosingHeadAttached(DosingHeadLocation dosingHeadLocation);

        Guid GetAttachedCompatibleDosingHeadId(DosingHeadLocation dosingHeadLocation);

        CommonDosingHeadData GetCommonDosingHeadData(Guid headId);
        
        /// <summary>
        /// Returns false at once when the source cannot be reserved right now.
        /// </summary>
        bool TryReserveDosingHeadDataSource(Guid headId, out Guid reservationId);

        /// <summary>
        /// Waits up to the timeout; the reservation id comes back through the callback.
        /// </summary>
        void ReserveDosingHeadDataSource(Guid headId, int timeout, AsyncCallback<Guid> onDosingHeadDataSourceReserved);

        void ReleaseDosingHeadDataSource(Guid headReservationId);
    }
}
