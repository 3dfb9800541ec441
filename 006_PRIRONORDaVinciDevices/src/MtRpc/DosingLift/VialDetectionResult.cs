/*
 * Pairs a dosing lift result with an optional vial detection position, and checks at construction
 * that a Positioned result always carries a position.
 */
namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
    using PRIRONOR.DaVinci.Base.Helpers;

    public class VialDetectionResult
    {
        public VialDetectionResult( DosingLiftResult dosingLiftResult, decimal? vialDetectPosition )
        {
            // Only Positioned requires a position; any other result may pass null, and a position
            // given with another result is stored unchanged.
            if ( dosingLiftResult == DosingLiftResult.Positioned && !vialDetectPosition.HasValue )
            {
                throw new System.ArgumentOutOfRangeException( "vialDetectPosition", "Vial position required when dosing lift result is {0}.".FormatInvariant( DosingLiftResult.Positioned ) );
            }
            this.DosingLiftResult = dosingLiftResult;
            this.VialDetectPosition = vialDetectPosition;
        }

        public DosingLiftResult DosingLiftResult { get; private set; }
        public decimal? VialDetectPosition { get; private set; }
    }
}
