/*
 * Pairs a sample changer vial position with its status; both values are assigned only in the
 * constructor and are not changed afterward.
 */
namespace PRIRONOR.DaVinci.Devices.SampleChanger
{
    public class SampleChangerPositionAndStatus
    {
        public SampleChangerPositionAndStatus(int position, SampleChangerVialPositionStatus status)
        {
            Position = position;
            Status = status;
        }

        public int Position { get; private set; }

        public SampleChangerVialPositionStatus Status { get; private set; }
    }
}
