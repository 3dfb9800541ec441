/*
 * Defines the contract for a sample changer that initializes, moves to an absolute vial position
 * or by a number of positions in either direction, and can be canceled. Results come back through
 * the AsyncCallback passed to each call and through the SampleChangerStatusUpdated and
 * SampleChangerMoveFinished events. The light barrier home position distance is read and written
 * in steps.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Devices.SampleChanger {
    /// <summary>
    /// Only three numbers exist: NotInitialized is 0, Ok is 1 and InitializationError is 2. Every
    /// later name is an alias, so Busy compares equal to NotInitialized and Ready compares equal to
    /// Ok.
    /// </summary>
    public enum SampleChangerStatus {
        NotInitialized,
        Ok,
        InitializationError,
        // values read by 004 BusinessLogic
        Error = InitializationError,
        RackAvailable = Ok,
        Ready = Ok,
        Initialized = Ok,
        Busy = NotInitialized,
        NotConnected = InitializationError,
        Off = InitializationError,
    }

    public enum SampleChangerInitializeResult {
        Successful,
        Failed,
        // values read by 004 BusinessLogic
        Success = Successful,
        Error = Failed,
        Done = Successful
    }

    /// <summary>
    /// MissingVial (3) and FindHomeFailed (4) are new values, not aliases; the other later names
    /// reuse 0, 1 and 2.
    /// </summary>
    public enum SampleChangerMoveResult {
        Positioned,
        Canceled,
        TooStrongResistanceError,
        // values read by 004 BusinessLogic
        MissingVial,
        FindHomeFailed,
        Success = Positioned,
        Completed = Positioned,
        TooStrongResistance = TooStrongResistanceError,
        Cancelled = Canceled
    }

    /// <summary>
    /// Every later name equals Positioned (0) except Moving, which equals Intermediate (1).
    /// </summary>
    public enum SampleChangerVialPositionStatus {
        Positioned,
        Intermediate,
        // values read by 004 BusinessLogic: a vial found at a position is positioned, a rotor on
        // its way (no vial found) is at an intermediate position
        Moving = Intermediate,
        Found = Positioned,
        VialFound = Positioned,
        VialDetected = Positioned,
        Valid = Positioned
    }

    public interface ISampleChangerDevice {
        event EventHandler<SampleChangerStatusEventArgs> SampleChangerStatusUpdated;
        event EventHandler<SampleChangerMoveEventArgs> SampleChangerMoveFinished;

        SampleChangerStatus Status { get; }

        void Initialize(AsyncCallback<SampleChangerInitializeResult> onInitializeFinished);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int GetLightBarrierHomePosDistance();

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "InSteps")]
        void SetLightBarrierHomePosDistance(int distanceInSteps);

        void MoveToVialPosition(int position, AsyncCallback<SampleChangerMoveResult> onMoveToVialFinished);
        void MoveCounterclockwise(int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished);
        void MoveClockwise(int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished);
        void CancelAndStay();
        void CancelAndPosition();

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        SampleChangerPositionAndStatus GetCurrentPosition();
    }
}
