namespace PRIRONOR.Spectra.BaseFramework.Exceptions
{
    /// <summary>
    /// Kind of error an exception described by <see cref="SpectraExceptionDescriptorAttribute"/> reports.
    /// </summary>
    public enum SpectraExceptionType
    {
        Failure
    }
}
