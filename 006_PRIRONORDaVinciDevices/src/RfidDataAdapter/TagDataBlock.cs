using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Devices.RfidDataAdapter
{
    /// <summary>
    /// Generic represetation of RFID tag data block
    /// </summary>
    public class TagDataBlock
    {
        /// <summary>
        /// Gets or sets the defnition of the RFID tag-specific memory layout
        /// </summary>
        public DataBlockDefinition Definition { get; set; }
        /// <summary>
        /// Gets or sets the raw tag data
        /// </summary>
        public IEnumerable<byte> Data { get; set; }
    }
}
