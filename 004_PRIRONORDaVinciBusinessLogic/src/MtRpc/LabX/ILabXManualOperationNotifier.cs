/*
 * Sends the LabX notification that a manual operation screen has finished.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    public interface ILabXManualOperationNotifier
    {
        void SendOnScreenFinished();
    }
}
