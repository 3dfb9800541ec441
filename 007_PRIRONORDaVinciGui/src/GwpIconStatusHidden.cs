/*
 * Supplies a fixed icon state: hidden, disabled, no invalid flags, and weight potentially valid.
 * This matches what GwpIconStatus computes when the mode is disabled and neither approval state is
 * NotApproved.
 */
using System;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// GPW icon state that is never shown and never changes.
    /// </summary>
    public sealed class GwpIconStatusHidden : IGwpIconStatus
    {
        public Boolean IsShown
        {
            get
            {
                return false;
            }
        }

        public Boolean IsEnabled
        {
            get
            {
                return false;
            }
        }

        public Boolean IsBalanceInvalid
        {
            get
            {
                return false;
            }
        }

        public Boolean IsWeightInvalid
        {
            get
            {
                return false;
            }
        }

        public Boolean IsWeightPotentiallyValid
        {
            get
            {
                // True, consistent with both invalid flags being false, the same way GwpIconStatus
                // derives it.
                return true;
            }
        }

        /// <summary>
        /// Never raised, because no value here ever changes; Dispose has nothing to release.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
        }
    }
}
