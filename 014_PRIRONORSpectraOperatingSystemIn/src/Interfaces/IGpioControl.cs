namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// One general purpose input/output pin.
    /// </summary>
    public interface IGpioControl
    {
        GpioType Type { get; }
        int Value { get; set; }
        int Target { get; }
        int Speed { get; set; }
        int Resolution { get; set; }
        int Min { get; }
        int Max { get; }
        int ResetTime { get; set; }
        InputEvent InputMask { get; set; }
        event EventHandler<GpioControlValueChangedEventArgs> ValueChanged;
        void Reset();
        void ToOutput();
        void ToInput();
        InputEvent WaitInputEvent();
        void SetPullMode(GpioPullMode mode);
    }
}
