/*
 * Extends ParamAlgorithmPowder with a TapBeforeDosing flag, which the tag converter stores as a
 * single bit.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    public class PowderAlgorithmParameterData : ParamAlgorithmPowder
    {
        public bool TapBeforeDosing { get; set; }
    }
}
