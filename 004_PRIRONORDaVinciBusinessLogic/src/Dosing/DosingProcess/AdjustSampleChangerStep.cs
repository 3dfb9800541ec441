using System;
using log4net;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Step of a <see cref="IDosingProcess"/> to adjust the sample changer.
    /// </summary>
    public class AdjustSampleChangerStep : StepBase<NoAbortReason>
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(AdjustSampleChangerStep));

        #region Private fields

        /// <summary>
        /// Sample Changer service to use for sample changer operations.
        /// </summary>
        private readonly ISampleChangerService _sampleChangerService;

        /// <summary>
        /// Provider for sample changer reservations.
        /// </summary>
        private readonly IReservationProvider<Guid> _sampleChangerReservationProvider;

        /// <summary>
        /// The direction to adjust the rotor.
        /// </summary>
        private readonly MoveDirection _direction;

        /// <summary>
        /// The size, how far to move in the accordent <see cref="_direction"/>.
        /// </summary>
        private readonly SampleChangerAdjustmentMoveSize _moveSize;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustSampleChangerStep"/> class.
        /// </summary>
        /// <param name="sampleChangerService">Sample Changer service to use for sample changer operations.</param>
        /// <param name="sampleChangerReservationProvider">Provider for sample changer reservations.</param>
        /// <param name="direction">The direction to adjust the rotor.</param>
        /// <param name="moveSize">The size, how far to move in the accordent direction.</param>
        public AdjustSampleChangerStep(ISampleChangerService sampleChangerService, IReservationProvider<Guid> sampleChangerReservationProvider, MoveDirection direction, SampleChangerAdjustmentMoveSize moveSize)
            : base(Logger)
        {
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            _sampleChangerReservationProvider = ParameterHelper.ThrowIfNull(sampleChangerReservationProvider, "sampleChangerReservationProvider");
            _direction = direction;
            _moveSize = moveSize;
        }

        #region IStep implementation

        /// <summary>
        /// Executes the step.
        /// </summary>
        protected override void OnExecute()
        {
            // Read the stored value.
            var currentDistance = _sampleChangerService.GetAdjustmentDistance();

            // Small uses one FineStepDistanceInMillimeter and Big uses ten of them, so with the
            // constant at 1 the step sizes are 1 and 10.
            int adjustment;
            switch (_moveSize)
            {
                case SampleChangerAdjustmentMoveSize.Small:
                    adjustment = DosingLiftConstants.FineStepDistanceInMillimeter;
                    break;
                case SampleChangerAdjustmentMoveSize.Big:
                    adjustment = DosingLiftConstants.FineStepDistanceInMillimeter * 10;
                    break;
                default:
                    // An unknown enum value throws before anything is written, so the stored
                    // distance stays unchanged.
                    throw new InvalidOperationException($"Unexpected move size: {_moveSize}");
            }

            switch (_direction)
            {
                case MoveDirection.Clockwise:
                    // Checked arithmetic throws OverflowException instead of wrapping, which would
                    // otherwise produce a value the clamp below cannot recover.
                    currentDistance = checked(currentDistance + adjustment);
                    break;
                case MoveDirection.Counterclockwise:
                    currentDistance = checked(currentDistance - adjustment);
                    break;
                default:
                    throw new InvalidOperationException($"Unexpected direction: {_direction}");
            }

            // The clamp comes after the move, so repeated steps stop at the limits. For example,
            // 95 + 10 = 105 becomes 100, and 25 - 10 = 15 becomes 20.
            currentDistance = LimitDistanceToSupportedRange(currentDistance);

            // The value is written only after clamping, so an out-of-range distance is never
            // stored.
            _sampleChangerService.SetAdjustmentDistance(_sampleChangerReservationProvider.Reservation, currentDistance);

            CallOnExecutionFinishedAction(ProcessOutcome.Success);
        }

        /// <summary>
        /// Limits the given <paramref name="distanceInTenthOfMillimeter"/> to the supported range.
        /// </summary>
        /// <param name="distanceInTenthOfMillimeter">The calculated distance in tenth of millimeters.</param>
        /// <returns>A corrected distance which is contained by the supported range.</returns>
        private static int LimitDistanceToSupportedRange(int distanceInTenthOfMillimeter)
        {
            // The supported range is 20 to 100 inclusive. Values below 20 return 20, and values
            // above 100 return 100.
            return Math.Min(Math.Max(distanceInTenthOfMillimeter, 20), 100);
        }

        /// <summary>
        /// Cancels the step.
        /// </summary>
        protected override void OnCancel()
        {
            // No cancelable operations.
        }

        #endregion
    }
}
