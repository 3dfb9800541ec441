using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    /// <summary>Represents the asynchronous notification for the IAdjustmentService.StartAdjustmentAsync request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The asynchronous notification for the IAdjustmentService.StartAdjustmentAsync request.")]
    public class StartAdjustmentAsyncNotification : AsynchronousNotification
    {
        /// <summary>Gets or sets the adjustment step instruction.</summary>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The adjustment step instruction.")]
        public AdjustmentStepInstruction AdjustmentStepInstruction { get; set; }

        /// <summary>Gets or sets the adjustment result.</summary>
        [MessageBodyMember(Order = 4)]
        [MultilineDescription("The adjustment result.")]
        public AdjustmentResult? AdjustmentResult { get; set; }
    }
}
