using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger
{
    /// <summary>
    /// Describes the result of the sample changer's VialDetection movement.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum VialDetectionResult
    {
        /// <summary>
        /// No vial was detected.
        /// </summary>
        NoVialDetected,

        /// <summary>
        /// A vial was detected.
        /// </summary>
        VialDetected,

        /// <summary>
        /// Movement was canceled by the user.
        /// </summary>
        Canceled,

        /// <summary>
        /// The sample changer moved with too strong resistance.
        /// </summary>
        TooStrongResistance,
    }
}
