/*
 * Titration weighing item workflow that exposes its current state, the RFID reader type it uses,
 * and whether an initial tag reading is required.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    public interface ITitrationWeighingItemWorkflow : IWeighingItemWorkflow<TitrationWeighingItemWorkflowState>
    {
        TitrationWeighingItemWorkflowState State { get; }

        RfidReaderType RfidReaderType { get; }

        bool InitialReadingRequired { get; }
    }
}
