namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// IDs for callbacks that can be invoked by the sample changer adjustment service
    /// </summary>
    public enum AdjustSampleChangerCallId
    {
        /// <summary>
        /// No call with this ID is currently running
        /// </summary>
        None,

        /// <summary>
        /// Call is for moving vial one to predefined position
        /// </summary>
        MoveVialOneToPosition,

        /// <summary>
        /// Call is for moving the sample changer (not moving a vial)
        /// </summary>
        AdjustPosition,
    }
}
