/*
 * Plays named error, warning, info and key press sounds, or a beep of a chosen variant and
 * duration, with adjustable volume.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.TerminalSpeaker {
    public interface ITerminalSpeaker : IDisposable {
        void PlayErrorSound();
        void PlayWarningSound();
        void PlayInfoSound();
        void PlayKeyPressSound();

        void Beep(BeepVariant variant, int durationInMilliseconds);
        void StopBeep();

        int Volume { get; set; }
    }
}
