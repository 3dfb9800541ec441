/*
 * Gives the keys fixed identifiers that do not run contiguously.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum KeyId
    {
        Home = 1,
        Tare = 10,
        /// <summary>
        /// OnOff aliases Tare: both are 10, so they compare equal and ToString may return either
        /// name.
        /// </summary>
        OnOff = Tare,
        Settings = 3,
        Zero = 5,
        AddResult = 7,
        LightBarrier = 8
    }
}
