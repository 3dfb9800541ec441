/*
 * Immutable antistatic settings: balance support for static detection, the static detection mode
 * with its display and threshold options, and whether the ionizer is on. Each Change method
 * returns the same instance when the value is unchanged and otherwise a new instance with only
 * that value replaced, so callers must keep the returned object. Equality and the hash code cover
 * all five stored values, so a changed copy can be compared with the original.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public class AntistaticConfiguration
    {
        /// <summary>
        /// Internal ionizer duration in seconds, returned while the ionizer is enabled.
        /// </summary>
        private const int InternalIonizerDurationInSeconds = 5;

        public AntistaticConfiguration(bool isStaticDetectSupportedByBalance, StaticDetectMode? staticDetectMode,
            bool? staticDetectDisplayApproximateWeighingError, decimal? staticDetectDetectionThreshold,
            bool isIonizerEnabled)
        {
            IsStaticDetectSupportedByBalance = isStaticDetectSupportedByBalance;
            StaticDetectMode = staticDetectMode;
            StaticDetectDisplayApproximateWeighingError = staticDetectDisplayApproximateWeighingError;
            StaticDetectDetectionThreshold = staticDetectDetectionThreshold;
            IsIonizerEnabled = isIonizerEnabled;
        }

        public bool IsStaticDetectSupportedByBalance { get; private set; }
        public StaticDetectMode? StaticDetectMode { get; private set; }
        public bool? StaticDetectDisplayApproximateWeighingError { get; private set; }
        public decimal? StaticDetectDetectionThreshold { get; private set; }
        public bool IsIonizerEnabled { get; private set; }
        /// <summary>
        /// Both durations depend only on IsIonizerEnabled: enabled gives 60 external and 5
        /// internal, disabled gives null for both. Neither is stored, so neither is part of Equals.
        /// </summary>
        public int? ExternalIonizerDuration =>
            IsIonizerEnabled
                ? (int?)60
                : null;
        public int? InternalIonizerDuration =>
            IsIonizerEnabled
                ? (int?)InternalIonizerDurationInSeconds
                : null;

        /// <summary>
        /// Switching to any mode other than Enabled also clears the display and threshold options
        /// to null, while switching to Enabled keeps their current values. Example: Enabled with
        /// threshold 0.5 changed to another mode gives threshold null, and changing back to Enabled
        /// keeps null. A null current mode counts as different from any new mode.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        public AntistaticConfiguration ChangeStaticDetectMode(Fundamentals.StaticDetectMode newStaticDetectMode)
        {
            if (StaticDetectMode != newStaticDetectMode)
            {
                return newStaticDetectMode == Fundamentals.StaticDetectMode.Enabled
                    ? new AntistaticConfiguration(IsStaticDetectSupportedByBalance, newStaticDetectMode,
                        StaticDetectDisplayApproximateWeighingError, StaticDetectDetectionThreshold, IsIonizerEnabled)
                    : new AntistaticConfiguration(IsStaticDetectSupportedByBalance, newStaticDetectMode, null, null,
                        IsIonizerEnabled);
            }

            return this;
        }

        public AntistaticConfiguration ChangeStaticDetectDisplayApproximateWeighingError(
            bool? newStaticDetectDisplayApproximateWeighingError)
        {
            // Lifted nullable comparison: null against a value counts as a change, null against
            // null does not.
            if (StaticDetectDisplayApproximateWeighingError != newStaticDetectDisplayApproximateWeighingError)
            {
                return new AntistaticConfiguration(IsStaticDetectSupportedByBalance, StaticDetectMode,
                    newStaticDetectDisplayApproximateWeighingError, StaticDetectDetectionThreshold, IsIonizerEnabled);
            }

            return this;
        }

        public AntistaticConfiguration ChangeStaticDetectDetectionThreshold(
            decimal? newStaticDetectDetectionThreshold)
        {
            if (StaticDetectDetectionThreshold != newStaticDetectDetectionThreshold)
            {
                return new AntistaticConfiguration(IsStaticDetectSupportedByBalance, StaticDetectMode,
                    StaticDetectDisplayApproximateWeighingError, newStaticDetectDetectionThreshold, IsIonizerEnabled);
            }

            return this;
        }

        public AntistaticConfiguration ChangeIsIonizerEnabled(bool newIsIonizerEnabled)
        {
            if (IsIonizerEnabled != newIsIonizerEnabled)
            {
                return new AntistaticConfiguration(IsStaticDetectSupportedByBalance, StaticDetectMode,
                    StaticDetectDisplayApproximateWeighingError, StaticDetectDetectionThreshold,
                    newIsIonizerEnabled);
            }

            return this;
        }

        /// <summary>
        /// Typed comparison over the five stored properties; the computed durations follow from
        /// IsIonizerEnabled and need no check of their own.
        /// </summary>
        private bool Equals(AntistaticConfiguration other)
        {
            return this.IsStaticDetectSupportedByBalance ==
                other.IsStaticDetectSupportedByBalance &&
                this.StaticDetectMode == other.StaticDetectMode &&
                this.StaticDetectDisplayApproximateWeighingError ==
                other.StaticDetectDisplayApproximateWeighingError &&
                this.StaticDetectDetectionThreshold == other.StaticDetectDetectionThreshold &&
                this.IsIonizerEnabled == other.IsIonizerEnabled;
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

            // Requires the exact runtime type, so an instance of a derived type never equals a
            // base instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((AntistaticConfiguration)obj);
        }

        /// <summary>
        /// Mixes the same five values as Equals by multiplying by 397 and XORing in the next hash;
        /// unchecked lets the multiplication wrap on overflow instead of throwing. Null nullable
        /// properties hash to 0.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var result = this.IsStaticDetectSupportedByBalance.GetHashCode();
                result = (result * 397) ^ this.StaticDetectMode.GetHashCode();
                result = (result * 397) ^ this.StaticDetectDisplayApproximateWeighingError.GetHashCode();
                result = (result * 397) ^ this.StaticDetectDetectionThreshold.GetHashCode();
                result = (result * 397) ^ this.IsIonizerEnabled.GetHashCode();
                return result;
            }
        }
    }
}
