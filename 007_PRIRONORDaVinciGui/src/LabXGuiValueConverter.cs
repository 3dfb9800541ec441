/*
 * Translates values between GUI-side enumerations and the LabX contract enumerations through
 * extension methods, one switch per direction and type pair. Each method is a pure mapping with no
 * shared state, so calls can happen in any order. The fly-in, status bar and icon mappings fall
 * back to a hidden, information or no-animation value for any member not listed. The hard key, key
 * mode, severity and wizard state mappings throw ArgumentOutOfRangeException instead.
 */
using System;

using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.Gui
{
    public static class LabXGuiValueConverter
    {
        /// <summary>
        /// Maps the unqualified FlyInState to the LabX contract FlyInState of the same name; the
        /// contract type is written out in full because both names are in scope here.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        public static PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState ToLabXFlyInState(this FlyInState value)
        {
            switch (value)
            {
                case FlyInState.Shown:
                    return PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Shown;

                case FlyInState.Intermediate:
                    return PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Intermediate;

                // Any value other than Shown or Intermediate becomes Hidden in the contract,
                // including Hidden itself and any member not listed.
                default:
                    return PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Hidden;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        public static FlyInState ToFlyInState(this PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState value)
        {
            switch (value)
            {
                case PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Shown:
                    return FlyInState.Shown;

                case PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Intermediate:
                    return FlyInState.Intermediate;

                // Unknown contract values also become Hidden, so ToFlyInState(ToLabXFlyInState(x))
                // returns x for Shown, Intermediate and Hidden.
                default:
                    return FlyInState.Hidden;
            }
        }

        /// <summary>
        /// The right fly-in has its own enumeration, and its HighDetail value is what the contract
        /// calls Shown.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        public static PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState ToLabXFlyInState(this RightFlyInState value)
        {
            switch (value)
            {
                case RightFlyInState.Intermediate:
                    return PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Intermediate;

                case RightFlyInState.HighDetail:
                    return PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Shown;

                // Hidden and any other right fly-in value are reported to the contract as Hidden.
                default:
                    return PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Hidden;
            }
        }

        /// <summary>
        /// Inverse of the right fly-in mapping above: Shown maps back to HighDetail, so HighDetail
        /// and Intermediate survive a round trip through the contract, while every other right
        /// fly-in value comes back as Hidden.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        public static RightFlyInState ToRightFlyInState(this PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState value)
        {
            switch (value)
            {
                case PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Intermediate:
                    return RightFlyInState.Intermediate;

                case PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Shown:
                    return RightFlyInState.HighDetail;

                default:
                    return RightFlyInState.Hidden;
            }
        }

        public static StatusBarMode ToStatusBarMode(this StatusBarDisplayMode value)
        {
            switch (value)
            {
                case StatusBarDisplayMode.Error:
                    return StatusBarMode.Error;

                case StatusBarDisplayMode.Warning:
                    return StatusBarMode.Warning;

                case StatusBarDisplayMode.Progress:
                    return StatusBarMode.Progress;

                // Information shares the default branch, so an unlisted display mode is shown as
                // Information rather than failing.
                case StatusBarDisplayMode.Information:
                default:
                    return StatusBarMode.Information;
            }
        }

        public static IconAnimation ToIconAnimation(this PRIRONOR.DaVinci.LabXContracts.Midl.IconAnimation value)
        {
            switch (value)
            {
                case PRIRONOR.DaVinci.LabXContracts.Midl.IconAnimation.Blink:
                    return IconAnimation.Blink;

                case PRIRONOR.DaVinci.LabXContracts.Midl.IconAnimation.Rotate:
                    return IconAnimation.Rotate;

                // Any other contract animation, including one not listed here, plays no animation
                // instead of throwing.
                default:
                    return IconAnimation.None;
            }
        }


        /// <summary>
        /// Only F1 to F6 have a peripheral key. Any other HardKey value throws, so callers must
        /// keep to that range.
        /// </summary>
        public static BusinessLogic.Peripherals.Key ToHardKeyCommand(this HardKey value)
        {
            switch (value)
            {
                case HardKey.F1:
                    return BusinessLogic.Peripherals.Key.F1;

                case HardKey.F2:
                    return BusinessLogic.Peripherals.Key.F2;

                case HardKey.F3:
                    return BusinessLogic.Peripherals.Key.F3;

                case HardKey.F4:
                    return BusinessLogic.Peripherals.Key.F4;

                case HardKey.F5:
                    return BusinessLogic.Peripherals.Key.F5;

                case HardKey.F6:
                    return BusinessLogic.Peripherals.Key.F6;

                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Converts the LabX hard key function into the GUI key mode by name for the three listed
        /// values. Anything else throws ArgumentOutOfRangeException naming the parameter value.
        /// </summary>
        public static KeyMode ToKeyMode(this PRIRONOR.DaVinci.LabXContracts.Midl.HardKeyFunction value)
        {
            switch (value)
            {
                case PRIRONOR.DaVinci.LabXContracts.Midl.HardKeyFunction.Enabled:
                    return KeyMode.Enabled;

                case PRIRONOR.DaVinci.LabXContracts.Midl.HardKeyFunction.VisibleDisabled:
                    return KeyMode.VisibleDisabled;

                case PRIRONOR.DaVinci.LabXContracts.Midl.HardKeyFunction.Hidden:
                    return KeyMode.Hidden;

                default:
                    throw new System.ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Maps the contract severity onto the unqualified SystemStateSeverity by name. Undefined
        /// is mapped explicitly, so only values outside the four listed ones reach the throwing
        /// default.
        /// </summary>
        public static SystemStateSeverity ToSystemStateSeverity(this PRIRONOR.DaVinci.LabXContracts.Midl.SystemStateSeverity value)
        {
            switch (value)
            {
                case PRIRONOR.DaVinci.LabXContracts.Midl.SystemStateSeverity.Error:
                    return SystemStateSeverity.Error;

                case PRIRONOR.DaVinci.LabXContracts.Midl.SystemStateSeverity.Warning:
                    return SystemStateSeverity.Warning;

                case PRIRONOR.DaVinci.LabXContracts.Midl.SystemStateSeverity.Info:
                    return SystemStateSeverity.Info;

                case PRIRONOR.DaVinci.LabXContracts.Midl.SystemStateSeverity.Undefined:
                    return SystemStateSeverity.Undefined;

                default:
                    throw new System.ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Derives the contract's PnPDeviceWizardState from the reason a job terminated.
        /// </summary>
        public static PRIRONOR.DaVinci.LabXContracts.Midl.PnPDeviceWizardState ToDeviceWizardState(this JobTerminationReason value)
        {
            switch (value)
            {
                case JobTerminationReason.Undefined:
                    return PnPDeviceWizardState.Undefined;

                case JobTerminationReason.Completed:
                    return PnPDeviceWizardState.Completed;

                case JobTerminationReason.Canceled:
                    return PnPDeviceWizardState.Canceled;

                // Unmet completion conditions and Error both report the Error wizard state, so
                // that state cannot tell the two termination reasons apart.
                case JobTerminationReason.CompletionConditionsNotMet:
                    return PnPDeviceWizardState.Error;

                case JobTerminationReason.Error:
                    return PnPDeviceWizardState.Error;

                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }
    }
}
