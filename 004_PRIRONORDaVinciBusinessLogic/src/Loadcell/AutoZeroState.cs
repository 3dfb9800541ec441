/*
 * Holds the activated and suspended flags for auto-zero, which only its constructors can set.
 * ChangeActivated and ChangeSuspended return new instances and leave this one unchanged. Equals
 * matches two states when both flags agree, and returns false for null.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    public class AutoZeroState : ICloneable, IEquatable<AutoZeroState>
    {
        public bool Activated { get; private set; }
        public bool Suspended { get; private set; }

        public AutoZeroState(bool activated, bool suspended)
        {
            Activated = activated;
            Suspended = suspended;
        }

        /// <summary>
        /// Activated is not assigned here, so it keeps the bool default of false: new
        /// AutoZeroState(true) gives Activated false and Suspended true.
        /// </summary>
        public AutoZeroState(bool suspended)
        {
            Suspended = suspended;
        }

        public AutoZeroState ChangeActivated(bool newActivated)
        {
            return new AutoZeroState(newActivated, Suspended);
        }

        public AutoZeroState ChangeSuspended(bool newSuspended)
        {
            return new AutoZeroState(Activated, newSuspended);
        }

        #region ICloneable Members

        public object Clone()
        {
            return new AutoZeroState(Activated, Suspended);
        }

        #endregion

        #region IEquatable<AutoZeroState> Members

        public bool Equals( AutoZeroState other )
        {
            if(other == null)
            {
                return false;
            }
            return other.Activated == Activated && other.Suspended == Suspended;
        }

        #endregion

    }
}
