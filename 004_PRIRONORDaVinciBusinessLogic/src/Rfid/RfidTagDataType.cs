namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
    /// <summary>
    /// Describes different kinds of tag data that can be retrieved from rfid tags.
    /// </summary>
    public enum RfidTagDataType
    {
        /// <summary>
        /// EmptyTag.
        /// </summary>
        EmptyTag,

        /// <summary>
        /// UnknownTag.
        /// </summary>
        UnknownTag,

        /// <summary>
        /// TitrationTag.
        /// </summary>
        TitrationTag,

        /// <summary>
        /// PipetteTag.
        /// </summary>
        PipetteTag,

        /// <summary>
        /// MethodCardTag.
        /// </summary>
        MethodCardTag
    }
}
