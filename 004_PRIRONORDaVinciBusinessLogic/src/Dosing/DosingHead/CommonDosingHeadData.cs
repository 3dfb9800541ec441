using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Common data read from a dosing head, including the unique id, type designation and <see cref="HeadId"/>.
    /// </summary>
    public class CommonDosingHeadData
    {
        public CommonDosingHeadData(byte[] tagUid, string headTypeDesignation)
        {
            TagUid = tagUid;
            HeadTypeDesignation = headTypeDesignation;

            // The head id is always derived from the tag UID, so the two cannot disagree.
            HeadId = DosingHeadProductionData.CreateHeadIdFromUid(tagUid);
        }

        /// <summary>
        /// The array is returned as given and not copied, so the caller and this object share the
        /// same bytes.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] TagUid { get; private set; }

        public string HeadTypeDesignation { get; private set; }

        public string HeadId { get; private set; }
    }
}
