using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Defines an additional step interface for <see cref="IDosingStepFactory.CreateStaticChargeDetectionStep"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Continuable")]
    [Obsolete("Use a decision (see IDecision and KnowHow_Process document) instead.")]
    public interface IStaticChargeDetectionStep
    {
        /// <summary>
        /// Continues to execute <see cref="IDosingStepFactory.CreateStaticChargeDetectionStep"/>, if DosingProcessInterruptionReason.StaticDetectionError abort reason has occurred and process has been interrupted
        /// because user had intention to repeat static detection.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Continue")]
        void Continue();
    }
}
