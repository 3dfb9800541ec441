/*
 * Door layouts: values 0 to 5 name the valid ones, from NoDoors to OneLinearFlap, and values 6 to
 * 9 are named as invalid configurations.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public enum DoorAutomationConfigurationType
    {
        NoDoors,
        OneRadial,
        TwoLinearLeftRight,
        ThreeLinearLeftRightTop,
        FiveLinearLeftRightTopWithInnerLeftRight,
        OneLinearFlap,

        OneLinearTopInvalidConfiguration,
        FourLinearLeftRightWithInnerLeftRightInvalidConfiguration,
        ThreeLinearWithInnerLeftRightTopInvalidConfiguration,
        TwoLinearInnerLeftRightInvalidConfiguration
    }
}
