/*
 * Translates door identifiers both ways between the application's DoorIdentifier values and the
 * protocol Identifier values used on the RPC link. The two switches are exact inverses over the
 * same seven doors, so a round trip returns the starting value.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    using System;
    using System.Globalization;

    using PRIRONOR.DaVinci.Devices.Door.Generated;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Represents a door identifier extensions.
    /// </summary>
    internal static class DoorExtensions
    {
        #region Methods

        #region Door controller interaction methods

        /// <summary>
        /// Returns the protocol related door identifier.
        /// </summary>
        /// <param name="doorIdentifier">The door identifier.</param>
        /// <returns>The protocol related door identifier.</returns>
        internal static Identifier ToIdentifier(this DoorIdentifier doorIdentifier)
        {
            switch (doorIdentifier)
            {
                case DoorIdentifier.LeftOuter:
                    return Identifier.SideLeft;

                case DoorIdentifier.LeftInner:
                    return Identifier.InnerLeft;

                case DoorIdentifier.Radial:
                    return Identifier.Radial;

                case DoorIdentifier.RightInner:
                    return Identifier.InnerRight;

                case DoorIdentifier.RightOuter:
                    return Identifier.SideRight;

                case DoorIdentifier.Top:
                    return Identifier.Top;

                case DoorIdentifier.Flap:
                    return Identifier.Flap;

                // Any value outside the seven listed, such as a cast integer with no named member,
                // ends here as an ArgumentException rather than falling back to a default door.
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Argument is not convertible: {0}", doorIdentifier));
            }
        }

        /// <summary>
        /// Converts to door identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>The door identifier.</returns>
        internal static DoorIdentifier ToDoorIdentifier(this Identifier identifier)
        {
            // Door.OnDoorStatusUpdate calls this first on every status callback, so an unlisted
            // identifier throws before the state cache or any event is touched.
            switch (identifier)
            {
                case Identifier.SideLeft:
                    return DoorIdentifier.LeftOuter;

                case Identifier.InnerLeft:
                    return DoorIdentifier.LeftInner;

                case Identifier.Radial:
                    return DoorIdentifier.Radial;

                case Identifier.InnerRight:
                    return DoorIdentifier.RightInner;

                case Identifier.SideRight:
                    return DoorIdentifier.RightOuter;

                case Identifier.Top:
                    return DoorIdentifier.Top;

                case Identifier.Flap:
                    return DoorIdentifier.Flap;

                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Argument is not convertible: {0}", identifier));
            }
        }

        #endregion Door controller interaction methods

        #endregion Methods
    }
}
