namespace PRIRONOR.Spectra.BaseFramework.Exceptions
{
    /// <summary>
    /// Where the error an exception described by <see cref="SpectraExceptionDescriptorAttribute"/> reports comes from.
    /// </summary>
    public enum SpectraExceptionSource
    {
        Equipment
    }
}
