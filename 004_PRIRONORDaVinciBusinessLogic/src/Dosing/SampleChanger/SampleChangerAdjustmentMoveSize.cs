namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Move size of the sample changer.
    /// </summary>
    public enum SampleChangerAdjustmentMoveSize
    {
        /// <summary>
        /// Move at a distance.
        /// </summary>
        Small,

        /// <summary>
        /// Move to a vial position.
        /// </summary>
        Big
    }
}
