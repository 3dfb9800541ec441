namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    /// The parameters for the IDosingAutomationService.WriteDosingHead request.
    /// </summary>
    [MultilineDescription("The parameters for the IDosingAutomationService.WriteDosingHead request.")]
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class WriteDosingHeadRequest : BaseRequest
    {
        /// <summary>
        /// Gets or sets the dosing head type.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("Gets or sets the dosing head type.")]
        public DosingHeadType HeadType { get; set; }

        /// <summary>
        /// Gets or sets the dosing head ID.
        /// </summary>
        [MultilineDescription("Gets or sets the dosing head ID.")]
        [MessageBodyMember(Order = 2)]
        public string HeadId { get; set; }

        /// <summary>
        /// Gets or sets the editable dosing head info.
        /// </summary>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("Gets or sets the editable dosing head info.")]
        public EditableDosingHeadInfo DosingHeadInfo { get; set; }
    }
}
