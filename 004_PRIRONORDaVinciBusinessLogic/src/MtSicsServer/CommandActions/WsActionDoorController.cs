/*
 * Turns a WS door code from 0 to 7 into open or close calls on IDoorService. ExecuteDoorAction
 * uses the radial path when the only available door is Radial. Otherwise it uses the linear path
 * when any non-radial door exists, and it throws NotSupportedException when there are no doors. On
 * the linear path, each code's fixed door selection is cut down to the doors actually present.
 * Each remaining door is opened to a width read from the balance settings: RightBottom and
 * RightTop use M40, and every other door uses M37. The class keeps no state besides the service
 * and re-reads AvailableDoors on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    internal class WsActionDoorController
    {
        /// <summary>
        /// Codes 3 and 5 to 7 all include the top door, and WsAction.IsValid relies on this
        /// numbering to reject them when Top is missing.
        /// </summary>
        public const int CommandClose = 0;
        public const int CommandRightOpen = 1;
        public const int CommandLeftOpen = 2;
        public const int CommandTopOpen = 3;
        public const int CommandLeftRightOpen = 4;
        public const int CommandLeftRightTopOpen = 5;
        public const int CommandRightTopOpen = 6;
        public const int CommandLeftTopOpen = 7;

        private readonly IDoorService _doorService;

        internal WsActionDoorController(IDoorService doorService)
        {
            _doorService = ParameterHelper.ThrowIfNull(doorService, "doorService");
        }

        internal void ExecuteDoorAction(int command)
        {
            // The radial test comes first because a mix of Radial and other doors fails it and is
            // then handled as linear doors.
            if (IsRadialDoor)
            {
                ExecuteDoorActionOnRadialDoor(command);
            }
            else if (IsLinearDoors)
            {
                ExecuteDoorActionOnLinearDoors(command);
            }
            else
            {
                // This is reached only when AvailableDoors is empty, since any non-empty set
                // passes one of the two tests.
                throw new NotSupportedException();
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void ExecuteDoorActionOnLinearDoors(int command)
        {
            switch (command)
            {
                case CommandClose:
                    // Closes every available door, not only those that some earlier code opened.
                    _doorService.Close(_doorService.AvailableDoors);
                    break;
                case CommandRightOpen:
                {
                    var doorSelection = new[] {DoorIdentifier.RightOuter, DoorIdentifier.RightTop, DoorIdentifier.RightOuter};
                    // Intersect keeps the order of AvailableDoors and yields each door once, so
                    // doors the device lacks are dropped and ToOpenDictionary never sees a
                    // repeated key.
                    var doorsToOpen = _doorService.AvailableDoors.Intersect(doorSelection);
                    _doorService.Open(ToOpenDictionary(doorsToOpen));
                    break;
                }
                case CommandLeftOpen:
                {
                    var doorSelection = new[] {DoorIdentifier.LeftOuter, DoorIdentifier.RightBottom};
                    var doorsToOpen = _doorService.AvailableDoors.Intersect(doorSelection);
                    _doorService.Open(ToOpenDictionary(doorsToOpen));
                    break;
                }
                case CommandTopOpen:
                    // Unlike the other codes, this one opens Top without checking it is available;
                    // through WsAction the code is only reached when Top is present.
                    var doors = new Dictionary<DoorIdentifier, int> {{DoorIdentifier.Top, GetDoorOpeningWidth(DoorIdentifier.Top)}};
                    _doorService.Open(doors);
                    break;
                case CommandLeftRightOpen:
                {
                    var doorSelection = new[] {DoorIdentifier.LeftOuter, DoorIdentifier.RightBottom, DoorIdentifier.RightTop, DoorIdentifier.RightOuter};
                    var doorsToOpen = _doorService.AvailableDoors.Intersect(doorSelection);
                    _doorService.Open(ToOpenDictionary(doorsToOpen));
                    break;
                }
                case CommandLeftRightTopOpen:
                {
                    var doorSelection = new[]
                    {
                        DoorIdentifier.LeftOuter,
                        DoorIdentifier.RightBottom,
                        DoorIdentifier.RightTop,
                        DoorIdentifier.RightOuter,
                        DoorIdentifier.Top,
                    };
                    // For example, with LeftOuter, RightBottom and Top available, code 5 opens
                    // LeftOuter and Top at the M37 width and RightBottom at the M40 width.
                    var doorsToOpen = _doorService.AvailableDoors.Intersect(doorSelection);
                    _doorService.Open(ToOpenDictionary(doorsToOpen));
                    break;
                }
                case CommandRightTopOpen:
                {
                    var doorSelection = new[] {DoorIdentifier.RightTop, DoorIdentifier.RightOuter, DoorIdentifier.Top};
                    var doorsToOpen = _doorService.AvailableDoors.Intersect(doorSelection);
                    _doorService.Open(ToOpenDictionary(doorsToOpen));
                    break;
                }
                case CommandLeftTopOpen:
                {
                    var doorSelection = new[] {DoorIdentifier.LeftOuter, DoorIdentifier.RightBottom, DoorIdentifier.Top};
                    var doorsToOpen = _doorService.AvailableDoors.Intersect(doorSelection);
                    _doorService.Open(ToOpenDictionary(doorsToOpen));
                    break;
                }
            }
        }

        /// <summary>
        /// ToDictionary throws on a duplicate key, so the input must hold distinct doors, as the
        /// Intersect results do. An empty input gives an empty dictionary.
        /// </summary>
        private static Dictionary<DoorIdentifier, int> ToOpenDictionary(
                        IEnumerable<DoorIdentifier> availableDoors)
        {
            return availableDoors.ToDictionary(door => door, door => GetDoorOpeningWidth(door));
        }

        /// <summary>
        /// The setting is read at the moment each door is opened, so a changed setting applies to
        /// the next command.
        /// </summary>
        private static int GetDoorOpeningWidth(DoorIdentifier door)
        {
            if (IsInnerDoor(door))
            {
                return SystemSettings.Balance.CurrentM40Value.ConvertToInt();
            }
            return SystemSettings.Balance.CurrentM37Value.ConvertToInt();
        }

        private static bool IsInnerDoor(DoorIdentifier door)
        {
            return door == DoorIdentifier.RightBottom || door == DoorIdentifier.RightTop;
        }

        /// <summary>
        /// Only close, right and left are defined for a radial door; any other code throws
        /// InvalidOperationException. WsAction.IsValid already keeps 3 to 7 away from a lone radial
        /// door.
        /// </summary>
        private void ExecuteDoorActionOnRadialDoor(int command)
        {
            switch (command)
            {
                case CommandClose:
                    // Closes just the radial door rather than the whole available set, although on
                    // this path the two are the same.
                    _doorService.Close(new[] { DoorIdentifier.Radial });
                    break;
                case CommandRightOpen:
                    _doorService.OpenRadialRight();
                    break;
                case CommandLeftOpen:
                    _doorService.OpenRadialLeft();
                    break;
                default:
                    throw new InvalidOperationException("Unknown command on radial door: " + command);
            }
        }

        private bool IsRadialDoor
        {
            get
            {
                // The list is built once so that the count and the first element come from a
                // single enumeration.
                var doorTypes = _doorService.AvailableDoors.ToList();
                return doorTypes.Count == 1 && doorTypes[0] == DoorIdentifier.Radial;
            }
        }

        private bool IsLinearDoors
        {
            get 
            {
                // False both for an empty door set and for a set that holds only Radial doors.
                var any = _doorService.AvailableDoors.Any(type => type != DoorIdentifier.Radial);
                return any;
            }
        }
    }
}
