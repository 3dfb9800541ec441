/*
 * A snapshot of system state: severity, message count and whether a button is visible. Two
 * snapshots are equal only when all three fields match. The hash comes from the fields' combined
 * text, which stays consistent with that equality, so snapshots can be compared or used as
 * dictionary keys.
 */
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui.GuiServices.LabX
{
    public struct LabXSystemState
    {
        /// <summary>
        /// The : this() call zero-initialises the struct first, so the auto-property setters can be
        /// assigned in the constructor.
        /// </summary>
        public LabXSystemState(SystemStateSeverity severity, int messageCount, bool buttonVisibility)
            : this()
        {
            SystemStateSeverity = severity;
            SystemStateMessageCount = messageCount;
            SystemStateIsButtonVisible = buttonVisibility;
        }

        public SystemStateSeverity SystemStateSeverity { get; internal set; }

        public int SystemStateMessageCount { get; internal set; }

        public bool SystemStateIsButtonVisible { get; internal set; }

        public bool Equals(LabXSystemState other)
        {
            return SystemStateSeverity == other.SystemStateSeverity
                && SystemStateMessageCount == other.SystemStateMessageCount
                && SystemStateIsButtonVisible == other.SystemStateIsButtonVisible;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            return obj is LabXSystemState && Equals((LabXSystemState)obj);
        }

        public static bool operator ==(LabXSystemState left, LabXSystemState right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(LabXSystemState left, LabXSystemState right)
        {
            return !left.Equals(right);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            // Fields are written with no separator: a count of 3 and a visible button give the
            // severity text followed by "3True".
            return StringHelper.Format("{0}{1}{2}", SystemStateSeverity, SystemStateMessageCount, SystemStateIsButtonVisible);
        }
    }
}
