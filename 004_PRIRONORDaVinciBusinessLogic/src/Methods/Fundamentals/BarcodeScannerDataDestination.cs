/*
 * Lists where scanned barcode data goes: keyboard input, three result IDs, three task IDs,
 * pre-tare value or target weight.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public enum BarcodeScannerDataDestination
    {
        KeyboardInput,

        ResultId1,
        ResultId2,
        ResultId3,

        TaskId1,
        TaskId2,
        TaskId3,

        PreTareValue,
        
        TargetWeightValue,
    }
}
