/*
 * Status light proposer whose notifying can be started and stopped.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    public interface ILabXStatusLightProposer
    {
        void StartNotifying();

        void StopNotifying();
    }
}
