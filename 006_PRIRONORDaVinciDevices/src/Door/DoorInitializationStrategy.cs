/*
 * Chooses whether door setup opens the doors and shows errors or closes them and shows none.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    public enum DoorInitializationStrategy
    {
        OpenDoorsAndShowErrors,

        CloseDoorsAndShowNoErrors
    }
}
