/*
 * Exposes a sequence of OptionalModuleInfo entries that describe optional modules.
 */
namespace PRIRONOR.DaVinci.Devices
{
    using System.Collections.Generic;

    public interface IOptionalModuleProvider
    {
        IEnumerable<OptionalModuleInfo> OptionalModuleInfos { get; }
    }
}
