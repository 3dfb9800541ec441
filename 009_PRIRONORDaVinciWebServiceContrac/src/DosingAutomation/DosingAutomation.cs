/*
 * Defines the messages for reading the dosing head and the result of a dosing run. The read
 * request adds nothing to BaseRequest, the response returns the head's type, type name, ID and
 * info, and DosingResult groups a run's duration, job and weight sample.
 */
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.WebService;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
    /// <summary>
    /// Places DosingResult in the same XML namespace that ReadDosingHeadRequest uses as its wrapper
    /// namespace.
    /// </summary>
    [XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The dosing result.")]
    public class DosingResult
    {
        [MultilineDescription("Gets or sets the dosing duration in seconds.")]
        [MessageBodyMember]
        public uint DurationInSeconds { get; set; }

        [MultilineDescription("Gets or sets the executed dosing job.")]
        [MessageBodyMember]
        public DosingJob DosingJob { get; set; }

        [MultilineDescription("Gets or sets the weight sample.")]
        [MessageBodyMember]
        public WeightSample WeightSample { get; set; }
    };

    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The parameters for the IDosingAutomationService.ReadDosingHead request.")]
    public class ReadDosingHeadRequest : BaseRequest
    {
    };

    [MessageContract]
    [MultilineDescription("The response to the IDosingAutomationService.ReadDosingHead request.")]
    public class ReadDosingHeadResponse : BaseResponse
    {
        /// <summary>
        /// Order sets the sequence of body members in the message regardless of declaration order:
        /// HeadType, HeadTypeName, HeadId, then DosingHeadInfo.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("Gets or sets the dosing head type.")]
        public DosingHeadType HeadType { get; set; }

        [MessageBodyMember(Order = 2)]
        [MultilineDescription("Gets or sets the dosing head type identifier.")]
        public string HeadTypeName { get; set; }

        [MultilineDescription("Gets or sets the dosing head ID.")]
        [MessageBodyMember(Order = 3)]
        public string HeadId { get; set; }

        [MessageBodyMember(Order = 4)]
        [MultilineDescription("Gets or sets the dosing head info.")]
        public DosingHeadInfo DosingHeadInfo { get; set; }
    };
}
