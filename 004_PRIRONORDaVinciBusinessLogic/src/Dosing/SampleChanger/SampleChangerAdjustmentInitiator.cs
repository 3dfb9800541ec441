namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Defines possible initiators for sample changer adjustment.
    /// </summary>
    public enum SampleChangerAdjustmentInitiator
    {
        /// <summary>
        /// Adjustment is initiated by service mode in DavinciService
        /// </summary>
        ServiceHead = 0,

        /// <summary>
        /// Adjustment is initiated by manual sample changer control in dosing HomeTab
        /// </summary>
        ManualOperation = 1,
    }
}
