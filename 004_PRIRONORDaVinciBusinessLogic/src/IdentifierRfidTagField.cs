namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines the RFID tag field to use to obtain the identifier for the task or result identifiers.
    /// </summary>
    public enum IdentifierRfidTagField
    {
        /// <summary>
        /// Field Substance is used as identifier;
        /// </summary>
        Substance = 0,

        /// <summary>
        /// Field LotName is used as identifier;
        /// </summary>
        LotName = 1,

        /// <summary>
        /// Field SoluteSubstance is used as identifier;
        /// </summary>
        SoluteSubstance = 2,

        /// <summary>
        /// Field SoluteLotName is used as identifier;
        /// </summary>
        SoluteLotName = 3,

        /// <summary>
        /// Field SolventSubstance is used as identifier;
        /// </summary>
        SolventSubstance = 4,

        /// <summary>
        /// Field SolventLotName is used as identifier;
        /// </summary>
        SolventLotName = 5
    };

}
