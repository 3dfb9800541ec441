/*
 * Bundles what was read from one dosing head: its id, production data, substance data and the
 * algorithm parameters for its kind. The constructor overload is chosen by the static type of the
 * fourth argument, so exactly one of the two algorithm properties is set and the other stays null.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    public class DosingHeadInfo
    {
        public DosingHeadInfo(Guid headId, DosingHeadProductionData dosingHeadProductionData,
            DosingHeadSubstanceData dosingHeadSubstanceData, PowderAlgorithmParameterData liquidAlgorithmParameterData)
        {
            HeadId = headId;
            // DosingHeadType records which overload ran; callers can test it to learn whether
            // PowderAlgorithmParameterData or LiquidAlgorithmParameterData holds the value.
            DosingHeadType = DosingHeadType.Powder;
            DosingHeadProductionData = dosingHeadProductionData;
            DosingHeadSubstanceData = dosingHeadSubstanceData;
            PowderAlgorithmParameterData = liquidAlgorithmParameterData;
        }

        public DosingHeadInfo(Guid headId, DosingHeadProductionData dosingHeadProductionData,
            DosingHeadSubstanceData dosingHeadSubstanceData, LiquidAlgorithmParameterData liquidAlgorithmParameterData)
        {
            HeadId = headId;
            DosingHeadType = DosingHeadType.Liquid;
            DosingHeadProductionData = dosingHeadProductionData;
            DosingHeadSubstanceData = dosingHeadSubstanceData;
            LiquidAlgorithmParameterData = liquidAlgorithmParameterData;
        }

        public Guid HeadId { get; private set; }
        public DosingHeadType DosingHeadType { get; private set; }
        public DosingHeadProductionData DosingHeadProductionData { get; private set; }
        public DosingHeadSubstanceData DosingHeadSubstanceData { get; private set; }
        /// <summary>
        /// Null for powder heads, because only the liquid overload assigns it.
        /// </summary>
        public LiquidAlgorithmParameterData LiquidAlgorithmParameterData { get; private set; }
        public PowderAlgorithmParameterData PowderAlgorithmParameterData { get; private set; }
    }
}
