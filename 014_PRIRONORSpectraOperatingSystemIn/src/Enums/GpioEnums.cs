namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// The direction a GPIO pin is configured for.
    /// </summary>
    public enum GpioType
    {
        Output = 0,
        Input = 1
    }

    /// <summary>
    /// The input events of a GPIO pin; the values are the native input mask bits.
    /// </summary>
    public enum InputEvent
    {
        None = 0,
        RisingEdge = 1,
        FallingEdge = 2,
        BothEdges = 3,
        Status = 4
    }

    /// <summary>
    /// The pull resistor mode of a GPIO input pin.
    /// </summary>
    public enum GpioPullMode
    {
        None = 0,
        PullUp = 1,
        PullDown = 2
    }

    /// <summary>
    /// The pin edge that raised a value changed event.
    /// </summary>
    public enum DetectedPinEdge
    {
        RisingEdge = 0,
        FallingEdge = 1
    }
}
