using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    /// <summary>Represents the response to the IBasicService.GetDeviceInformation request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The response to the IBasicService.GetDeviceInformation request.")]
    public class GetDeviceInformationResponse : BaseResponse
    {
        /// <summary>Gets or sets the device information.</summary>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The device information.")]
        public DeviceInfo DeviceInfo { get; set; }
    }
}
