/*
 * Answers a synchronous request for the position of one or more draft shields, using the door
 * service as the device source. Execute first rejects a missing or empty identifier list.
 * GetDraftShieldPositions then keeps only requested doors that the service reports as available
 * and builds one information entry per door. Its result encodes two error cases: null means the
 * service has no doors, and an empty array means none of the requested doors exist. Each door's
 * status is read from the service once for the opening side and again for the position outcome.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.DraftShields;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DraftShields
{
    internal class GetPositionCommand : SyncCommand<GetPositionRequest, GetPositionResponse>
    {
        private readonly IDoorService _doorService;

        public GetPositionCommand(IDoorService doorService)
        {
            _doorService = doorService;
        }

        public override GetPositionResponse Execute(GetPositionRequest getPositionRequest)
        {
            // An empty or null list is rejected before any device call, with its own error
            // message.
            if (getPositionRequest.DraftShieldIds == null || getPositionRequest.DraftShieldIds.Length == 0)
            {
                return new GetPositionResponse
                {
                    Outcome = Outcome.Error,
                    ErrorMessage = WebServiceValidationResources.DraftShieldIdsNotProvided
                };
            }

            var draftShieldPositions = GetDraftShieldPositions(getPositionRequest.DraftShieldIds);

            // Null means the service reports no doors at all. This is kept apart from the empty
            // case below so that each gets a distinct message.
            if (draftShieldPositions == null)
            {
                return new GetPositionResponse
                {
                    Outcome = Outcome.Error,
                    ErrorMessage = WebServiceValidationResources.DraftShieldsNotSupported
                };
            }

            // Doors exist, but none of the requested identifiers matched one.
            if (draftShieldPositions.Length == 0)
            {
                return new GetPositionResponse
                {
                    Outcome = Outcome.Error,
                    ErrorMessage = WebServiceValidationResources.DraftShieldNotSupported
                };
            }

            return new GetPositionResponse
            {
                Outcome = Outcome.Success,
                DraftShieldsInformation = draftShieldPositions
            };
        }

        private DraftShieldInformation[] GetDraftShieldPositions(IEnumerable<DraftShieldIdentifier> doorIdentifiers)
        {
            if (_doorService.AvailableDoors == null || !_doorService.AvailableDoors.Any())
            {
                return null;
            }
            
            // An undefined identifier makes ToBlLogic throw here, and the exception propagates out
            // of Execute. This happens only after the no-doors check has passed.
            var doorIdentifiersToGetPosition = doorIdentifiers.Select(identifier => identifier.ToBlLogic()).ToArray();

            // Intersect returns distinct items in AvailableDoors order, so duplicate requests
            // collapse and the response follows device order. Example: request [Weighing,
            // PrimaryMassSpec, Weighing] against available [PrimaryMassSpec, SecondaryMassSpec,
            // Weighing] gives [PrimaryMassSpec, Weighing].
            var availableDoorIdentifiers =
                _doorService.AvailableDoors.Intersect(doorIdentifiersToGetPosition).ToArray();

            if (availableDoorIdentifiers.Length == 0)
            {
                return new DraftShieldInformation[0];
            }
            
            // ToArray runs the projection immediately, so every status and width is read during
            // this call.
            var availableDraftShields =
                availableDoorIdentifiers.Select(doorIdentifier =>
                    {
                        // This status feeds only the opening side. GetPositionDeterminationOutcome
                        // queries the status again, so the two values come from separate reads.
                        var status = _doorService.GetDoorStatus(doorIdentifier);

                        return new DraftShieldInformation
                        {
                            DraftShieldId = doorIdentifier.ToContract(),
                            Description = doorIdentifier.Description(),
                            OpeningWidth = _doorService.GetOpeningWidth(doorIdentifier),
                            OpeningSide = doorIdentifier.OpeningSideForOpenDoors(status),
                            PositionDeterminationOutcome = GetPositionDeterminationOutcome(doorIdentifier)
                        };
                    }
                ).ToArray();

            return availableDraftShields;
        }

        /// <summary>
        /// MidRange is the only door given radial rules. Every other identifier uses the linear
        /// rules.
        /// </summary>
        private PositionDeterminationOutcome GetPositionDeterminationOutcome(DoorIdentifier doorIdentifier)
        {
            if (doorIdentifier == DoorIdentifier.MidRange)
            {
                return GetPositionDeterminationOutcomeForRadialDraftShield();
            }
            
            return GetPositionDeterminationOutcomeForLinearDraftShield(doorIdentifier);
        }

        private PositionDeterminationOutcome GetPositionDeterminationOutcomeForRadialDraftShield()
        {
            var status = _doorService.GetDoorStatus(DoorIdentifier.MidRange);

            // For the radial shield, only the open states count as a known position.
            switch (status)
            {
                case Status.HalfOpen:
                case Status.CompletelyOpen:
                case Status.OpenLeft:
                case Status.OpenRight:
                    return PositionDeterminationOutcome.Success;
                // Repair gives Error. Any remaining status falls to NotDetermined.
                case Status.RepairStatus:
                    return PositionDeterminationOutcome.Error;
                default:
                    return PositionDeterminationOutcome.NotDetermined;
            }
        }

        /// <summary>
        /// For linear shields, every status except RepairStatus counts as Success, including states
        /// that are not open.
        /// </summary>
        private PositionDeterminationOutcome GetPositionDeterminationOutcomeForLinearDraftShield(
            DoorIdentifier doorIdentifier)
        {
            var status = _doorService.GetDoorStatus(doorIdentifier);
            
            if (status == Status.RepairStatus)
            {
                return PositionDeterminationOutcome.Error;
            }

            return PositionDeterminationOutcome.Success;
        }
    }
}
