//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Provides parameter information for the fly-ins.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InLayer")]
    public enum FlyInLayer
    {
        /// <summary>
        /// Standalone layer
        /// </summary>
        Standalone,
        /// <summary>
        /// LabX layer
        /// </summary>
        LabX
    }
}
