using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;

namespace PRIRONOR.DaVinci.Devices.RfidDataAdapter
{
    /// <summary>
    /// Describes the physical layout of a data block 
    /// as represented on the RFID tag
    /// </summary>
    public class DataBlockDefinition
    {
        /// <summary>
        /// Gets or sets the starting address of the data <see cref="IDataBlock"/> within the RFID tag
        /// </summary>
        public uint Address { get; set; }

        ///<summary>
        ///Gets or sets the size <see cref="IDataBlock"/> within the RFID tag
        ///</summary>
        public int Size { get; set; }
    }
}
