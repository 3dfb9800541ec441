/*
 * Device contract for a dosing lift. Status and positions are queried synchronously as decimals.
 * Moves, vial detection and cancellation run asynchronously and report through callbacks, while
 * MovementStarted and MovementFinished events run alongside. The AsyncCallback alias is needed
 * because using System also brings in System.AsyncCallback, which would make the non-generic name
 * ambiguous.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
using System.Diagnostics.CodeAnalysis;


namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
    public interface IDosingLift : IRpcDeviceService
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        DosingLiftStatus GetStatus();

        event EventHandler MovementStarted;
        event EventHandler<MovementFinishedEventArgs> MovementFinished;

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        decimal GetCurrentPosition();

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        decimal GetVialDetectedPosition();

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        decimal GetMaximumPosition();

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Using Nullable<> to indicate failure, as there is no position available in that case.")]
        void DetectVial(AsyncCallback<VialDetectionResult> onVialDetectionFinished);

        /// <summary>
        /// Takes an absolute target in millimetres, whereas Move takes a relative distance. Each of
        /// these calls delivers a DosingLiftResult through its callback.
        /// </summary>
        void GoToPosition(decimal positionInMillimeter, AsyncCallback<DosingLiftResult> onGoToPositionFinished);
        void GoToPositionWithReducedVelocity(decimal positionInMillimeter, AsyncCallback<DosingLiftResult> onGoToPositionWithReducedVelocityFinished);

        void Move(decimal distanceInMillimeter, AsyncCallback<DosingLiftResult> onMoveFinished);

        /// <summary>
        /// There are two cancel overloads: this one reports completion through a non-generic
        /// callback, and the next returns without one.
        /// </summary>
        void Cancel(AsyncCallback cancelCallback);
        void Cancel();
    }
}
