/*
 * Moves and checks the dosing lift while its positions are configured. It reads the current
 * position and the offset from the vial rim, steps coarsely or finely up and down, and moves to
 * the home, dosing, purge and safe positions, some with vial detection. Each move reports through
 * a callback, movement can be cancelled, and a configuration can be checked without moving.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public interface IDosingLiftConfigurationService
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        decimal GetCurrentPosition();

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		decimal GetOffsetFromVialRim();

		void MoveCoarseStepUp(AsyncCallback<DosingLiftConfigurationResult> onMoveFinished);
        void MoveCoarseStepDown(AsyncCallback<DosingLiftConfigurationResult> onMoveFinished);		
        void MoveFineStepUp(AsyncCallback<DosingLiftConfigurationResult> onMoveFinished);
        void MoveFineStepDown(AsyncCallback<DosingLiftConfigurationResult> onMoveFinished);

        /// <summary>
        /// Home moves report a GoToHomePositionResult, while every other move reports a
        /// DosingLiftConfigurationResult.
        /// </summary>
        void GoToHomePosition(AsyncCallback<GoToHomePositionResult> onMoveFinished);
        /// <summary>
        /// Target moves take the DosingPositionConfiguration to use as a parameter instead of
        /// reading a stored one.
        /// </summary>
        void GoToDosingPosition(DosingPositionConfiguration configuration,
            AsyncCallback<DosingLiftConfigurationResult> onMoveFinished);

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void GoToDosingPositionWithVialDetection(DosingPositionConfiguration configuration,
            AsyncCallback<DosingLiftConfigurationResult> onMoveFinished);

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void GoToPurgePosition(DosingPositionConfiguration configuration, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished);

        void GoToSafePositionWithVialDetection(DosingPositionConfiguration configuration, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished);
        void GoToSafePosition(DosingPositionConfiguration configuration, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished);

        void GoToValidDosingPosition(DosingPositionConfiguration configuration,
            AsyncCallback<DosingLiftConfigurationResult> onMoveFinished);

        /// <summary>
        /// Cancellation finishes through a plain AsyncCallback that carries no result value.
        /// </summary>
        void CancelMovement(AsyncCallback onCancelMovementFinished);

        /// <summary>
        /// Synchronous checks against a given configuration, with no lift movement and no callback.
        /// </summary>
        bool IsDosingPositionDefined(DosingPositionConfiguration configuration);
        bool IsCurrentPositionValidDosingPosition(DosingPositionConfiguration configuration);
    }
}
