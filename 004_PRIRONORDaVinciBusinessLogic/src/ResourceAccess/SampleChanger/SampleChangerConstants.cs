using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger
{
    /// <summary>
    /// Defines constants for the use with the SampleChanger device peripheral.
    /// </summary>
    public static class SampleChangerConstants
    {
        /// <summary>
        /// The number of positions available for the user.
        /// </summary>
        public const int PositionCount = 31;

        /// <summary>
        /// The number of sample changer positions in one rack.
        /// </summary>
        public const int RackPositionCount = 5;

        /// <summary>
        /// Defines the home position of the sample changer.
        /// </summary>
        public const int HomePosition = 0;

        /// <summary>
        /// Defines the position of the left take out holder.
        /// </summary>
        public const int LeftTakeOutPosition = 4;

        /// <summary>
        /// Defines the position of the right take out holder.
        /// </summary>
        public const int RightTakeOutPosition = 27;

        /// <summary>
        /// Defines the distance to adjust the sample changer to the light barrier when the sample changer is positioned on
        /// the home position after a small step (which is a z Offset).
        /// </summary>
        public const int SmallStepAdjustLightBarrierHomePositionDistance = 1;

        /// <summary>
        /// Defines the distance to adjust the sample changer to the light barrier when the sample changer is positioned on
        /// the home position after a big step (which is a z Offset).
        /// </summary>
        public const int BigStepAdjustLightBarrierHomePositionDistance = 10;
        
        /// <summary>
        /// Defines the default adjustment distance of the sample changer.
        /// </summary>
        // 1 mm == 20 steps
        public const int DefaultSampleChangerAdjustmentDistance = 60;

        /// <summary>
        /// Defines the default adjustment offset of the sample changer to ensure that the transitional point is not hit
        /// which could result in wrong adjustments.
        /// </summary>
        // The adjustment offset +-40 is a rounded value to ensure the border wheres
        // a adjustment results in values outside the positioning-layout areas.
        private const int MaxSampleChangerAdjustmentOffset = 40;

        /// <summary>
        /// Defines the minimum length of an adjustment distance of the sample changer
        /// </summary>
        public const int MinSampleChangerAdjustmentDistance = 
            DefaultSampleChangerAdjustmentDistance - MaxSampleChangerAdjustmentOffset;

        /// <summary>
        /// Defines the maximum length of an adjustment distance of the sample changer
        /// </summary>
        public const int MaxSampleChangerAdjustmentDistance = 
            DefaultSampleChangerAdjustmentDistance + MaxSampleChangerAdjustmentOffset;
    }
}
