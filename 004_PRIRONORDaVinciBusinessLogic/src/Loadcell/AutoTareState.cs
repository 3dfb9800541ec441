/*
 * Holds the activated and suspended flags for auto-tare as a value whose properties only its
 * constructor can set. A flag is changed through ChangeActivated or ChangeSuspended, which build a
 * new instance and leave this one as it was, so a state already handed to other code keeps its
 * values. Equals treats two states as equal when both flags match.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "AutoTare")]
    public class AutoTareState : ICloneable, IEquatable<AutoTareState>
    {
        public bool Activated { get; private set; }
        public bool Suspended { get; private set; }


        public AutoTareState(bool activated, bool suspended)
        {
            Activated = activated;
            Suspended = suspended;
        }

        /// <summary>
        /// The other flag carries over, so (false, true).ChangeActivated(true) gives (true, true).
        /// </summary>
        public AutoTareState ChangeActivated(bool newActivated)
        {
            return new AutoTareState(newActivated, Suspended);
        }

        public AutoTareState ChangeSuspended(bool newSuspended)
        {
            return new AutoTareState(Activated, newSuspended);
        }

        #region ICloneable Members

        public object Clone()
        {
            return new AutoTareState(Activated, Suspended);
        }

        #endregion

        #region IEquatable<AutoTareState> Members

        public bool Equals( AutoTareState other )
        {
            if (other == null)
            {
                return false;
            }

            return other.Activated == Activated && other.Suspended == Suspended;
        }

        #endregion
    }
}
