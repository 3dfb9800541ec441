using PRIRONOR.Spectra.WebService;

using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DraftShields
{
    /// <summary>
    /// Draft shield information, containing a description and the position of the draft shield.
    /// </summary>
    [MultilineDescription("Draft shield information, containing a description and the position of the draft shield.")]
    public class DraftShieldInformation : DraftShieldPosition
    {
        /// <summary>
        /// The draft shield description, such as 'top door'.
        /// </summary>
        [MultilineDescription("The draft shield description, such as 'top door'.")]
        [MessageBodyMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the outcome of the position determination of the draft shield.
        /// Note: For radial doors with intermediate PositionDeterminationOutcome, the position is not correct.
        /// </summary>
        [MultilineDescription("Gets or sets the outcome of the position determination of the draft shield. Note: For radial doors with intermediate PositionDeterminationOutcome, the position is not correct.")]
        public PositionDeterminationOutcome PositionDeterminationOutcome { get; set; }
    }
}
