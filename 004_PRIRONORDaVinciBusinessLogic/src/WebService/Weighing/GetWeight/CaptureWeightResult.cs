/*
 * Capture outcomes; the two success values separate a capture still running from a finished one.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight
{
    enum CaptureWeightResult
    {
        SuccessAndRunning, // != Success
        SuccessAndFinished, // == Success
        Timeout,
        Canceled,
        Error
    }
}
