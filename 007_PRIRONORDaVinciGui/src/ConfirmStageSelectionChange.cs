//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Encapsulates a method that handles the confirmation of a stage selection change.
    /// </summary>
    /// <param name="confirmChange">
	/// Must be called by the <see cref="ConfirmStageSelectionChange">confirmChange delegate</see> with the callback parameter set to true 
    /// if the visually selected configuration stage shall be accepted, 
    /// or false if the selection shall be reverted.
    /// </param>
    public delegate void ConfirmStageSelectionChange(Action<bool> confirmChange);
}
