/*
 * Pairs a list of alibi records with a flag saying whether further records exist. The constructor
 * stores both as given, keeping the caller's list reference.
 */
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    public class AlibiRecordsResult
    {
        public AlibiRecordsResult(IList<AlibiRecord> alibiRecords, bool hasFurtherRecords)
        {
            AlibiRecords = alibiRecords;
            HasFurtherRecords = hasFurtherRecords;
        }

        public IList<AlibiRecord> AlibiRecords { get; private set; }
        public bool HasFurtherRecords { get; private set; }
    }
}
