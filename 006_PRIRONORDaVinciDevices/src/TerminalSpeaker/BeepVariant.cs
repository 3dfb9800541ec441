/*
 * Picks a beep pitch; the later names alias the three pitches, for example Error is Low.
 */
namespace PRIRONOR.DaVinci.Devices.TerminalSpeaker {
    public enum BeepVariant {
        Low,
        Medium,
        High,
        // values read by 004 BusinessLogic
        Warning = Medium,
        Info = High,
        Error = Low,
        BeepBeep = Medium
    }
}
