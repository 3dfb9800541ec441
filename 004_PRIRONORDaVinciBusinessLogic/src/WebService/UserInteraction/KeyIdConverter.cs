/*
 * Converts key identifiers in both directions between the contract enumeration KeyId and the
 * peripherals enumeration Key. The two switches cover the same ten keys and are exact inverses, so
 * ToContract(ToBlLogic(k)) returns k for each of them. A key that has a case in only one direction
 * throws NotSupportedException when converted in the direction that lacks it.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.UserInteraction
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.WebServiceContracts.UserInteraction;

    /// <summary>
    /// Extension method to convert KeyIds between different contexts.
    /// </summary>
    public static class KeyIdConverter
    {
        /// <summary>
        /// Converts a key ID to a <see cref="Key"/> value.
        /// </summary>
        /// <param name="keyId">The key ID to convert.</param>
        /// <returns>The converted key ID.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Bl")]
        public static Key ToBlLogic(this KeyId keyId)
        {
            // Each contract key maps to the Key member of the same name; a key added to either
            // enum needs a case here and in ToContract for the round trip to keep working.
            switch (keyId)
            {
                case KeyId.Standby:
                    return Key.Standby;
                case KeyId.PowerOn:
                    return Key.PowerOn;
                case KeyId.Tare:
                    return Key.Tare;
                case KeyId.Zero:
                    return Key.Zero;
                case KeyId.Home:
                    return Key.Home;
                case KeyId.DoorLeft:
                    return Key.DoorLeft;
                case KeyId.DoorRight:
                    return Key.DoorRight;
                case KeyId.Door:
                    return Key.Door;
                case KeyId.AddResult:
                    return Key.AddResult;
                case KeyId.LightBarrier:
                    return Key.LightBarrier;

                default:
                    // The message holds only the label keyId and the value, formatted with the
                    // invariant culture; an undefined value prints as its number.
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "keyId: {0}", keyId));
            }
        }

        /// <summary>
        /// Converts a <see cref="Key"/> value to a key ID.
        /// </summary>
        /// <param name="keyId">The key value to convert.</param>
        /// <returns>The converted key value.</returns>
        public static KeyId ToContract(this Key keyId)
        {
            // RedirectUiKeyPressEventsAsyncCommand uses this direction to turn a pressed Key into
            // the KeyId carried by its notification.
            switch (keyId)
            {
                case Key.Standby:
                    return KeyId.Standby;
                case Key.PowerOn:
                    return KeyId.PowerOn;
                case Key.Tare:
                    return KeyId.Tare;
                case Key.Zero:
                    return KeyId.Zero;
                case Key.Home:
                    return KeyId.Home;
                case Key.DoorLeft:
                    return KeyId.DoorLeft;
                case Key.DoorRight:
                    return KeyId.DoorRight;
                case Key.Door:
                    return KeyId.Door;
                case Key.AddResult:
                    return KeyId.AddResult;
                case Key.LightBarrier:
                    return KeyId.LightBarrier;

                default:
                    // Reached by any Key member outside the ten handled above, so such a key
                    // cannot be sent to a client.
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "keyId: {0}", keyId));
            }
        }
    }
}
