/*
 * Shared-service contract for the dosing lift, reservable by a Guid. Every command that moves the
 * lift, detects a vial or cancels takes the reservation id. Queries and ClearVialDetectedPosition
 * take no id. Beyond the device contract, it adds availability, position precision, a home
 * position with its own move, and a stored vial-detected position that can be tested and cleared.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.ResourceManagement;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
    public interface IDosingLiftService : IReservableResource<Guid>
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        DosingLiftStatus GetStatus();

        event EventHandler MovementStarted;
        event EventHandler<MovementFinishedEventArgs> MovementFinished;

        bool IsAvailable { get; }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        decimal GetMaximumPosition();

        int PositionPrecision { get; }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        decimal GetCurrentPosition();

        bool IsInHomePosition();

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Using Nullable<> to indicate failure, as there is no position available in that case.")]
        void DetectVial(Guid reservationId, AsyncCallback<VialDetectionResult> onVialDetectionFinished);
        void GoToPosition(Guid reservationId, decimal positionInMillimeter, AsyncCallback<DosingLiftResult> onGoToPositionFinished);
        void GoToPositionWithReducedVelocity(Guid reservationId, decimal positionInMillimeter, AsyncCallback<DosingLiftResult> onGoToPositionWithReducedVelocityFinished);
        /// <summary>
        /// The only move with neither target nor distance. IsInHomePosition reports whether the
        /// lift is there.
        /// </summary>
        void GoToHomePosition(Guid reservationId, AsyncCallback<DosingLiftResult> onGoToHomePositionFinished);
        void Move(Guid reservationId, decimal distanceInMillimeter, AsyncCallback<DosingLiftResult> onMoveFinished);

        /// <summary>
        /// Takes the reservation id like the movement commands, and has an overload that reports
        /// completion through a callback.
        /// </summary>
        void Cancel(Guid reservationId);
        void Cancel(Guid reservationId, AsyncCallback cancelCallback);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        decimal GetVialDetectedPosition();

        /// <summary>
        /// Together with ClearVialDetectedPosition, lets callers test for and discard the position
        /// that GetVialDetectedPosition returns.
        /// </summary>
        bool HasVialDetectedPosition { get; }
        void ClearVialDetectedPosition();
    }
}
