//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Use case of an RFID tag access.
    /// </summary>
    public enum AccessRfidTagUseCase
    {
        /// <summary>
        /// ViewTagFromWorkflow.
        /// </summary>
        ViewTagFromWorkflow,

        /// <summary>
        /// FormatTagFromMenu.
        /// </summary>
        FormatTagFromMenu,

        /// <summary>
        /// FormatTagFromWorkflow.
        /// </summary>
        FormatTagFromWorkflow,
        ViewTagFromMenu
    }
}
