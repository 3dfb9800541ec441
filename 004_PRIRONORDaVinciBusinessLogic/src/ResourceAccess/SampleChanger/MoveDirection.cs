using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger
{
    /// <summary>
    /// Represents a move direction.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum MoveDirection
    {
        /// <summary>
        /// A Movement is done in clockwise direction.
        /// </summary>
        Clockwise,

        /// <summary>
        /// A Movement is done counterclockwise.
        /// </summary>
        Counterclockwise,
    }
}
