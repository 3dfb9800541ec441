/*
 * Immutable snapshot of a dosing head's connection and data-transfer flags, set once through the
 * constructor.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    public class DosingHeadConnectionStatus
    {
        public DosingHeadConnectionStatus(bool isDosingHeadConnected, bool isDosingHeadDataReading, bool isDosingHeadDataReadingOrWriting)
        {
            IsDosingHeadConnected = isDosingHeadConnected;
            IsDosingHeadDataReading = isDosingHeadDataReading;
            IsDosingHeadDataReadingOrWriting = isDosingHeadDataReadingOrWriting;
        }

        /// <summary>
        /// Private setters fix each flag after construction; values are stored as given, with no
        /// check linking reading to reading-or-writing.
        /// </summary>
        public bool IsDosingHeadConnected { get; private set; }
        public bool IsDosingHeadDataReading { get; private set; }
        
        public bool IsDosingHeadDataReadingOrWriting { get; private set; }
    }
}
