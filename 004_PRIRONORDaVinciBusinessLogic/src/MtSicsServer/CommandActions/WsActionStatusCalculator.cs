/*
 * Reduces the states of the available doors to one integer code from 0 to 9. GetWsStatus picks
 * between a lone radial door and a group of linear doors, asks the door service for each door's
 * status, and maps the result. For linear doors, the set of fully opened doors is compared with
 * fixed door combinations through the nested Set type, whose equality ignores order. Door states
 * are read afresh on every call, and a door's status may be queried several times within one
 * computation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.LabXContracts;
using Generated = PRIRONOR.DaVinci.Devices.Door.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    internal class WsActionStatusCalculator
    {
        /// <summary>
        /// These numeric values are exactly what GetWsStatus returns, so any code that compares or
        /// sends them depends on these numbers.
        /// </summary>
        internal const int StatusClosed = 0;
        internal const int StatusRightOpen = 1;
        internal const int StatusLeftOpen = 2;
        internal const int StatusTopOpen = 3;
        internal const int StatusLeftRightOpen = 4;
        internal const int StatusLeftRightTopOpen = 5;
        internal const int StatusRightTopOpen = 6;
        internal const int StatusLeftTopOpen = 7;
        internal const int StatusError = 8;
        internal const int StatusNotDetermined = 9;

        private readonly IDoorService _doorService;

        internal WsActionStatusCalculator(IDoorService doorService)
        {
            _doorService = doorService;
        }

        /// <summary>
        /// True only when exactly one door exists and it is Radial. A radial door alongside other
        /// doors goes down the linear path, where it counts toward the door total.
        /// </summary>
        private bool IsRadialDoor
        {
            get
            {
                var availableDoors = _doorService.AvailableDoors.ToList();

                return availableDoors.Count == 1
                       && availableDoors[0] == DoorIdentifier.Radial;
            }
        }

        private bool IsLinearDoors
        {
            get
            {
                bool linearDoorPresents = _doorService.AvailableDoors.Any(
                    type => type != DoorIdentifier.Radial);

                return linearDoorPresents;
            }
        }

        /// <summary>
        /// With no available doors both checks fail, and NotSupportedException is thrown.
        /// </summary>
        internal int GetWsStatus()
        {
            if (IsRadialDoor)
            {
                return GetWsStatusForRadialDoor();
            }
            else if (IsLinearDoors)
            {
                return GetWsStatusForLinearDoor();
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Open and OpenRight both give 1. Any status not listed gives 9.
        /// </summary>
        private int GetWsStatusForRadialDoor()
        {
            var status = _doorService.GetDoorStatus(DoorIdentifier.Radial);

            switch (status)
            {
                case Generated.Status.Closed:
                    return StatusClosed;
                case Generated.Status.Open:
                    return StatusRightOpen;
                case Generated.Status.OpenRight:
                    return StatusRightOpen;
                case Generated.Status.OpenLeft:
                    return StatusLeftOpen;
                case Generated.Status.Error:
                    return StatusError;
                default:
                    return StatusNotDetermined;
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private int GetWsStatusForLinearDoor()
        {
            // availableDoors is never empty here, because IsLinearDoors found at least one
            // non-radial door, so the All check below cannot pass vacuously.
            var availableDoors = _doorService.AvailableDoors.ToList();

            // Order matters: an error anywhere wins over every other state, then all-closed,
            // then any moving door, before the open set is examined.
            bool deadlock = availableDoors.Any(
                door =>
                _doorService.GetDoorStatus(door) == Generated.Status.Error);
            if (deadlock)
            {
                return StatusError;
            }

            bool allDoorsClosed = availableDoors.All(
                door =>
                _doorService.GetDoorStatus(door) == Generated.Status.Closed);
            if (allDoorsClosed)
            {
                return StatusClosed;
            }

            // Opening or closing doors give 9 instead of a guess from a moving door.
            bool anyDoorIntermediateState = availableDoors.Any(IsLinearDoorInItermediateState);
            if (anyDoorIntermediateState)
            {
                return StatusNotDetermined;
            }

            // Only doors whose status is exactly Open enter the set. A door in any other status
            // not handled above is left out, so the set may match no combination.
            var openedDoors = GetOpenedLinearDoors();


            // A lone bypass door that is open gives 1. Any other remaining state of it falls
            // through every branch to the final 8.
            if (availableDoors.Count == 1
                && availableDoors.Contains(DoorIdentifier.Bypass))
            {
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.Bypass
                    }))
                {
                    return StatusRightOpen;
                }
            }

            // For two or three doors, the set must equal a listed combination exactly. For
            // example, LeftOuter and Top open with RightOuter closed gives {LeftOuter, Top} and so
            // 7. An unmatched set falls through to 8.
            if (availableDoors.Count == 2 || availableDoors.Count == 3)
            {
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.RightOuter
                    }))
                {
                    return StatusRightOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.LeftOuter
                    }))
                {
                    return StatusLeftOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.Top
                    }))
                {
                    return StatusTopOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.LeftOuter, DoorIdentifier.RightOuter
                    }))
                {
                    return StatusLeftRightOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.LeftOuter, DoorIdentifier.RightOuter, DoorIdentifier.Top
                    }))
                {
                    return StatusLeftRightTopOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.RightOuter, DoorIdentifier.Top
                    }))
                {
                    return StatusRightTopOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.LeftOuter, DoorIdentifier.Top
                    }))
                {
                    return StatusLeftTopOpen;
                }
            }

            // With more than three doors, a side counts as open only when both its inner and outer
            // doors are open. RightInner and RightOuter open with the rest closed gives 1, while
            // RightOuter alone matches nothing and gives 9.
            if (availableDoors.Count > 3)
            {
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.RightInner, DoorIdentifier.RightOuter
                    }))
                {
                    return StatusRightOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.LeftInner, DoorIdentifier.LeftOuter
                    }))
                {
                    return StatusLeftOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.Top
                    }))
                {
                    return StatusTopOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.LeftInner, DoorIdentifier.LeftOuter, DoorIdentifier.RightInner, DoorIdentifier.RightOuter
                    }))
                {
                    return StatusLeftRightOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.LeftInner, DoorIdentifier.LeftOuter, DoorIdentifier.RightInner, DoorIdentifier.RightOuter, DoorIdentifier.Top
                    }))
                {
                    return StatusLeftRightTopOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.RightInner, DoorIdentifier.RightOuter, DoorIdentifier.Top
                    }))
                {
                    return StatusRightTopOpen;
                }
                if (openedDoors == new Set<DoorIdentifier>(new[]
                    {
                        DoorIdentifier.LeftInner, DoorIdentifier.LeftOuter, DoorIdentifier.Top
                    }))
                {
                    return StatusLeftTopOpen;
                }
                return StatusNotDetermined;
            }
            // Reached with a single door that is not an open bypass, or with an unmatched set of
            // two or three doors.
            return StatusError;
        }

        /// <summary>
        /// Opening and closing motions count as intermediate; Open, Closed and Error are handled by
        /// the other checks.
        /// </summary>
        private bool IsLinearDoorInItermediateState(DoorIdentifier arg)
        {
            var doorStatus = _doorService.GetDoorStatus(arg);
            return (doorStatus == Generated.Status.OpeningToApert) ||
                   (doorStatus == Generated.Status.Closing) ||
                   (doorStatus == Generated.Status.OpeningEntirely);
        }

        private Set<DoorIdentifier> GetOpenedLinearDoors()
        {
            return new Set<DoorIdentifier>(_doorService.AvailableDoors.Where(IsLinearDoorOpened));
        }

        private bool IsLinearDoorOpened(DoorIdentifier doorId)
        {
            var status = _doorService.GetDoorStatus(doorId);
            return status == Generated.Status.Open;
        }

        /// <summary>
        /// Minimal set built on a dictionary's keys, used only to compare the opened doors with
        /// fixed combinations. The constructor uses Dictionary.Add, which throws ArgumentException
        /// if an item appears twice.
        /// </summary>
        private class Set<T> : IEquatable<Set<T>>
        {
            private readonly Dictionary<T, object> _dictionary = new Dictionary<T, object>();

            public Set(IEnumerable<T> items)
            {
                items.ToList()
                     .ForEach(item => { _dictionary.Add(item, null); });
            }

            public bool Equals(Set<T> other)
            {
                if (ReferenceEquals(null, other))
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                // Equal counts plus no entry of this set missing from other means the same keys in
                // any order. All values are null, so the key-value pairs compare by key alone.
                return _dictionary.Count == other._dictionary.Count
                       &&
                       !_dictionary.Except(other._dictionary)
                                   .Any();
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                if (obj.GetType() != GetType())
                {
                    return false;
                }

                return Equals((Set<T>)obj);
            }

            public override int GetHashCode()
            {
                if (_dictionary == null)
                {
                    return 0;
                }
                return ((_dictionary != null)
                            ? _dictionary.GetHashCode()
                            : 0);
            }

            /// <summary>
            /// Calls the static object.Equals, which handles null operands and then the virtual
            /// Equals(object) above, so == compares contents rather than references.
            /// </summary>
            public static bool operator ==(Set<T> left, Set<T> right)
            {
                return Equals(left, right);
            }

            public static bool operator !=(Set<T> left, Set<T> right)
            {
                return !Equals(left, right);
            }
        }
    }
}
