namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Predefined position of the sample changer.
    /// </summary>
    public enum SampleChangerPredefinedPosition
    {
        /// <summary>
        /// Home position.
        /// </summary>
        Home,

        /// <summary>
        /// Position to place vials one at a time.
        /// </summary>
        TakeOut,
        TakeOutSidePosition1,
    }
}
