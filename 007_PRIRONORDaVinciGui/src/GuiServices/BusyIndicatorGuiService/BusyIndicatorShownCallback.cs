//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices.BusyIndicatorGuiService
{
    /// <summary>
    /// Delegate to send a callback along with the ShowBusyIndicatorAndApplyInitialDelay message: 
    /// It is invoked as soon as the busy indicator gets visible.
    /// </summary>
    public delegate void BusyIndicatorShownCallback(Guid busyIndicatorId);
}
