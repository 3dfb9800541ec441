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
        Default,
        InnerDoor,
        TopDoor,
        LeftDoor,
        LinearShelve,
        OuterDoor,
        RightDoor,
        ViennaExpansion,
    }
}
