/*
 * An immutable-style value for one dosing position setup, built around three switches and two
 * optional positions. Each Change method returns either the same instance, when the value is
 * unchanged, or a new one. When one setting changes, some of the others are reset to values taken
 * from the injected defaults provider. Equality and hashing compare the five settings but not the
 * provider.
 */
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration
{
    public class DosingPositionConfiguration
    {
        private readonly IDosingPositionConfigurationDefaultsProvider _defaultsProvider;

        public DosingPositionConfiguration(IDosingPositionConfigurationDefaultsProvider defaultsProvider, bool isVialDetectEnabled, bool isVialDetectFineAdjustmentEnabled,
            bool isSafePositionEnabled, decimal? dosingPosition, decimal? vialDetectPositionOffset)
        {
            // The stored provider is what the Change methods read defaults from, so every derived
            // instance passes it along.
            _defaultsProvider = defaultsProvider.ThrowIfNull("defaultsProvider");
            IsVialDetectEnabled = isVialDetectEnabled;
            IsVialDetectFineAdjustmentEnabled = isVialDetectFineAdjustmentEnabled;
            IsSafePositionEnabled = isSafePositionEnabled;
            DosingPosition = dosingPosition;
            VialDetectPositionOffset = vialDetectPositionOffset;
        }

        public bool IsVialDetectEnabled { get; private set; }
        public bool IsVialDetectFineAdjustmentEnabled { get; private set; }
        public bool IsSafePositionEnabled { get; private set; }
        /// <summary>
        /// These two have public setters, so unlike the switches they can also be changed in place
        /// without making a new instance.
        /// </summary>
        public decimal? DosingPosition { get; set; }
        public decimal? VialDetectPositionOffset { get; set; }

        public DosingPositionConfiguration ChangeIsVialDetectEnabled(bool newIsVialDetectEnabled)
        {
            // Returning this for an unchanged value lets callers spot a no-op by reference
            // comparison.
            if (IsVialDetectEnabled != newIsVialDetectEnabled)
            {
                // Turning vial detection on or off resets every other setting to its default. With
                // the shown defaults provider, (true, true, false, 5.0, 1.2) becomes (false,
                // false, true, null, null).
                return new DosingPositionConfiguration(_defaultsProvider, newIsVialDetectEnabled, _defaultsProvider.DefaultIsVialDetectFineAdjustmentEnabled, _defaultsProvider.DefaultIsSafePositionEnabled, _defaultsProvider.DefaultDosingPosition, _defaultsProvider.DefaultVialDetectPositionOffset);
            }
            return this;
        }

        public DosingPositionConfiguration ChangeIsVialDetectFineAdjustmentEnabled(bool newIsVialDetectFineAdjustmentEnabled)
        {
            if (IsVialDetectFineAdjustmentEnabled != newIsVialDetectFineAdjustmentEnabled)
            {
                // The offset is reset to its default while the dosing position and safe-position
                // flag are kept.
                return new DosingPositionConfiguration(_defaultsProvider, IsVialDetectEnabled, newIsVialDetectFineAdjustmentEnabled, IsSafePositionEnabled, DosingPosition, _defaultsProvider.DefaultVialDetectPositionOffset);
            }
            return this;
        }

        public DosingPositionConfiguration ChangeIsSafePositionEnabled(bool newIsSafePositionEnabled)
        {
            if (IsSafePositionEnabled != newIsSafePositionEnabled)
            {
                // Only the safe-position flag changes, and every other value is carried over.
                return new DosingPositionConfiguration(_defaultsProvider, IsVialDetectEnabled, IsVialDetectFineAdjustmentEnabled, newIsSafePositionEnabled, DosingPosition, VialDetectPositionOffset);
            }
            return this;
        }

        public DosingPositionConfiguration ChangeDosingPosition(decimal? newDosingPosition)
        {
            // Lifted nullable comparison: null against 5.0 counts as a change, and null against
            // null does not.
            if (DosingPosition != newDosingPosition)
            {
                return new DosingPositionConfiguration(_defaultsProvider, IsVialDetectEnabled, IsVialDetectFineAdjustmentEnabled, IsSafePositionEnabled, newDosingPosition, VialDetectPositionOffset);
            }
            return this;
        }

        public DosingPositionConfiguration ChangeVialDetectPositionOffset(decimal? newVialDetectPositionOffset)
        {
            if (VialDetectPositionOffset != newVialDetectPositionOffset)
            {
                return new DosingPositionConfiguration(_defaultsProvider, IsVialDetectEnabled, IsVialDetectFineAdjustmentEnabled, IsSafePositionEnabled, DosingPosition, newVialDetectPositionOffset);
            }
            return this;
        }

        /// <summary>
        /// The defaults provider is not compared, so configurations built with different providers
        /// can still be equal.
        /// </summary>
        private bool Equals(DosingPositionConfiguration other)
        {
            return IsVialDetectEnabled == other.IsVialDetectEnabled && IsVialDetectFineAdjustmentEnabled == other.IsVialDetectFineAdjustmentEnabled && IsSafePositionEnabled == other.IsSafePositionEnabled && DosingPosition == other.DosingPosition && VialDetectPositionOffset == other.VialDetectPositionOffset;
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
            // The exact runtime type must match, so a derived-class instance never equals a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((DosingPositionConfiguration) obj);
        }

        public override int GetHashCode()
        {
            // Overflow from the repeated multiply by 397 wraps instead of throwing.
            unchecked
            {
                int hashCode = IsVialDetectEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsVialDetectFineAdjustmentEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsSafePositionEnabled.GetHashCode();
                // A null nullable decimal hashes to 0, so null and 0 give the same contribution
                // here.
                hashCode = (hashCode * 397) ^ DosingPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ VialDetectPositionOffset.GetHashCode();
                return hashCode;
            }
        }
    }
}
