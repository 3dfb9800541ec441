namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// The languages of the Asian input method.
    /// </summary>
    public enum AsianLanguage
    {
        Chinese = 0,
        Japanese = 1
    }
}
