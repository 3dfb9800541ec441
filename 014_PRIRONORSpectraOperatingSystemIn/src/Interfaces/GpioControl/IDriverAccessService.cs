namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;

    /// <summary>
    /// Runs driver requests on the thread that owns the FTDI devices.
    /// </summary>
    internal interface IDriverAccessService : IDisposable
    {
        void ExecuteRequest(DriverRequest newRequest);
    }
}
