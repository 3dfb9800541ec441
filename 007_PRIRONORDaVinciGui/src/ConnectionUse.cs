//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines the use of a <see cref="FileServer"/> connection test.
    /// </summary>
    public enum ConnectionUse
    {
        /// <summary>
        /// The connection is used for export.
        /// </summary>
        Export,
        /// <summary>
        /// The connection is used for import.
        /// </summary>
        Import
    }
}
