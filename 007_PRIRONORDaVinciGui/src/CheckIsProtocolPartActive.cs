//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Delegate for <see cref="ProtocolProperties.CheckIsProtocolPartActive">CheckIsActive</see> method in <see cref="ProtocolProperties"/>
    /// </summary>
	public delegate bool CheckIsProtocolPartActive<TProtocolPart>(TProtocolPart protocolPart);
}
