/*
 * Turns a full weight sample into a net weight sample by copying its net value and properties. A
 * null input gives null rather than an exception.
 */
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell.Settings;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    /// <summary>
    /// Extension methods for WeightSamples.
    /// </summary>
    public static class WeightSampleExtensions
    {
        /// <summary>
        /// Converts a FullWeightSample to a NetWeightSample.
        /// </summary>
        public static NetWeightSample ToNetWeight(this FullWeightSample fullWeightSample)
        {
            // The new sample takes the Properties reference directly instead of rebuilding it.
            return fullWeightSample == null ? null : new NetWeightSample {  NetValue = fullWeightSample.NetValue,
                                                                            Properties = fullWeightSample.Properties};
        }
    }
}
