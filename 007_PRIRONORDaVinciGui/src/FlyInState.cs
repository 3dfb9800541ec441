//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Describes the state of a fly-in.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
    public enum FlyInState
    {
        /// <summary>
        /// The opposite case of a Shown fly-in.
        /// </summary>
        Hidden,
        /// <summary>
        /// The opposite case of a Hidden state.
        /// </summary>
        Shown,
        /// <summary>
        /// The state between a Shown and an Expanded fly-in. Is used only on top and bottom.
        /// </summary>
        Intermediate,
        /// <summary>
        /// A fly-in with the extended size.
        /// </summary>
        Expanded,
        /// <summary>
        /// The second intermediate state between a Shown and an Expanded state. Is used only on the bottom.
        /// </summary>
        Intermediate2
    }
}
