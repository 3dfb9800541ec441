/*
 * Door operation modes: automated, manual or aperture select.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public enum AutomaticDoorMode
    {
        Automated,
        Manual,
        ApertureSelect,
    }
}
