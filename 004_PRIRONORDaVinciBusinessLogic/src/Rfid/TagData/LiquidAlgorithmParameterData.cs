using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    /// <summary>
    /// An extended version of the ParamAlgorithmLiquid adding the pump pressure.
    /// </summary>
    public class LiquidAlgorithmParameterData : ParamAlgorithmLiquid
    {
        /// <summary>
        /// Gets or sets the pump pressure.
        /// </summary>
        /// <value>The pump pressure.</value>
        public decimal PumpPressure
        {
            // Stored on the tag as a 4-byte float and widened to decimal, so precision is limited
            // to float precision.
            get;
            set;
        }
    }
}
