/*
 * Callback that receives the OutputResult of an output request.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Output.Common
{
    public delegate void OutputResultCallback(OutputResult result);
}
