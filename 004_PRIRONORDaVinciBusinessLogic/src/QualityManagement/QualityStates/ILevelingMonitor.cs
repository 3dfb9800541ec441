using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.BusinessLogic.Settings;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Reports whether the balance needs leveling. The executor reads only WarningMode. With
    /// ForcedLeveling, a successful dosing whose weight is flagged out of level becomes
    /// SuccessWithForceableWarnings with an Unstable weighing result, instead of Success with
    /// Stable.
    /// </summary>
    public interface ILevelingMonitor
    {
        /// <summary>
        /// Provides read-only access to the balance's level state.
        /// </summary>
        bool IsLevelingNecessary { get; }

        /// <summary>
        /// The collection of QualityStateFlag elements indicating a need for leveling priorized
        /// from highest to lowest.
        /// </summary>
        IReadOnlyCollection<QualityStateFlag> LevelingNecessaryQualityStates { get; }

        /// <summary>
        /// If quality state needs leveling, the a leveling warning active event is fired.
        /// </summary>
        event System.EventHandler LevelingWarningActiveChanged;

        /// <summary>
        /// Read once per completion notice. The same value feeds both the result state and the
        /// weighing result, so the two always agree.
        /// </summary>
        LevelingWarningMode WarningMode { get; }
    }
}
