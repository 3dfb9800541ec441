namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Defines the possible continuous mode output formats.
    /// </summary>
    public enum ContinuousModeOutputFormat
    {
        /// <summary>PRIRONOR-SICS output format.</summary>
        MtSics,

        /// <summary>PM command format.</summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pm")]
        Pm,

        /// <summary>AT+PRIRONOR command format.</summary>
        AtMt,
        Custom,
        Extended,
        Simple,
    }
}
