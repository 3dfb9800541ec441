/*
 * Declares a weighing display service that reports button presses and holds custom unit, icon and
 * SmartTrac settings, plus a test mode switch that returns a bool.
 */
using System;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated;

namespace PRIRONOR.DaVinci.Devices.WeighingDisplay {
    /// <summary>
    /// Zero, Transfer, Tare and Door are new values 4 to 7, not aliases of the corner buttons.
    /// </summary>
    public enum WeighingDisplayButton {
        TopRight,
        BottomRight,
        TopLeft,
        BottomLeft,
        // values read by 004 BusinessLogic
        Zero,
        Transfer,
        Tare,
        Door
    }


    public interface IWeighingDisplay : IRpcDeviceService {
        event EventHandler<WeighingDisplayButtonPressedEventArgs> WeighingDisplayButtonPressed;

        CustomUnitDefinition     CustomUnit { get; set; }
        GwpIcon                  GwpIcon { get; set; }
        MessageIcon              MessageIcon { get; set; }
        SmartTracProperties      SmartTracProperties { get; set; }

        bool SetTestMode(bool enabled);
    }
}
