using PRIRONOR.Spectra.WebService;

using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DraftShields
{
    /// <summary>
    /// Gets or sets the data for the position of a draft shield.
    /// </summary>
    [MultilineDescription("Gets or sets the data for the position of a draft shield.")]
    public class DraftShieldPosition
    {
        /// <summary>
        /// Gets or sets the draft shield ID.
        /// </summary>
        [MultilineDescription("Gets or sets the draft shield ID.")]
        [MessageBodyMember]
        public DraftShieldIdentifier DraftShieldId { get; set; }

        /// <summary>
        /// Gets or sets the current opening width.
        /// Radial door: 0 is closed, 100 is fully opened.
        /// Linear door: 0...100
        /// </summary>
        [MessageBodyMember]
        [MultilineDescription("Gets or sets the current opening width. Radial door: 0 is closed, 100 is fully opened. Linear door: 0...100")]
        public int OpeningWidth { get; set; }

        /// <summary>
        /// Gets or sets the opening side.
        /// For doors which can open to the left and right side, the door opening side is listed.
        /// </summary>
        [MultilineDescription("Gets or sets the opening side. For doors which can open to the left and right side, the door opening side is listed.")]
        [MessageBodyMember]
        public OpeningSide? OpeningSide { get; set; }
    }
}
