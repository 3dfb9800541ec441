namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Reports the state of the sample series;
    /// </summary>
    public interface ISampleSeriesStateProvider
    {
        /// <summary>
        /// Fires after the state of the sample series has changed;
        /// </summary>
        event System.EventHandler<System.EventArgs> SampleSeriesStateChanged;

        /// <summary>
        /// Gets the state of the sample series;
        /// </summary>
        SampleSeriesState SampleSeriesState { get; }
    }
}
