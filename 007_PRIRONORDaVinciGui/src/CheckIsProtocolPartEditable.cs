//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Delegate to check whether a protocol part is editable.
    /// </summary>
	public delegate bool CheckIsProtocolPartEditable<TProtocolPart>(TProtocolPart protocolPart);
}
