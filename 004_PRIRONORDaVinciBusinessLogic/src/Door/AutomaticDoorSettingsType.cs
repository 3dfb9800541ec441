/*
 * Door settings types, numbered 0 to 8. The later names are aliases: for example, TopDoor equals
 * Top, 5, and Default equals Radial, 0.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public enum AutomaticDoorSettingsType
    {
        Radial,
        LeftWithInner,
        LeftWithoutInner,
        RightWithInner,
        RightWithoutInner,
        Top,
        Flap,
        LinearShelve,
        ViennaExpansion,
        Default = Radial,
        InnerDoor = LeftWithInner,
        TopDoor = Top,
        LeftDoor = LeftWithoutInner,
        OuterDoor = RightWithInner,
        RightDoor = RightWithoutInner,
    }
}
