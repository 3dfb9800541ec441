/*
 * Immutable snapshot of an inclinometer reading: a level status plus tilt along X, along Y and
 * overall. It has value equality, so readings with the same four fields compare and hash alike.
 * Unknown is one shared sentinel for when no reading exists.
 */
namespace PRIRONOR.DaVinci.Devices.Inclinometer
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base.Helpers;

    public class InclinometerStatus : IEquatable<InclinometerStatus>
    {
        /// <summary>
        /// One static instance can be shared because the properties are assigned only in the
        /// constructor; the sentinel has all three tilts at zero.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "InclinometerStatus is immutable")]
        public static readonly InclinometerStatus Unknown = new InclinometerStatus(LevelStatus.Unknown, 0, 0, 0);

        public InclinometerStatus(LevelStatus levelStatus, float tiltX, float tiltY, float tilt)
        {
            LevelStatus = levelStatus;
            TiltX = tiltX;
            TiltY = tiltY;
            Tilt = tilt;
        }

        public LevelStatus LevelStatus { get; private set; }

        public float TiltX { get; private set; }

        public float TiltY { get; private set; }

        public float Tilt { get; private set; }

        #region equality

        public bool Equals(InclinometerStatus other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // float.Equals is used rather than ==, so a NaN tilt equals another NaN tilt.
            return LevelStatus == other.LevelStatus && TiltX.Equals(other.TiltX) && TiltY.Equals(other.TiltY) && Tilt.Equals(other.Tilt);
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

            // Requires an exact type match, so an instance of a derived type never equals a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((InclinometerStatus)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Folds the fields in declaration order using the multiplier 397, with unchecked
                // letting the arithmetic wrap. Readings that are equal under Equals get equal
                // hashes.
                var hashCode = (int)LevelStatus;
                hashCode = (hashCode * 397) ^ TiltX.GetHashCode();
                hashCode = (hashCode * 397) ^ TiltY.GetHashCode();
                hashCode = (hashCode * 397) ^ Tilt.GetHashCode();
                return hashCode;
            }
        }

        public override string ToString()
        {
            return "LevelStatus={0}, TiltX={1}, TiltY={2}, Tilt={3}".FormatInvariant(LevelStatus, TiltX, TiltY, Tilt);
        }

        #endregion
    }
}
