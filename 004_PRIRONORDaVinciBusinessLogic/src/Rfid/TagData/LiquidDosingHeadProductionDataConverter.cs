using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    /// <summary>
    /// Converter for liquid dosing head production data tags.
    /// </summary>
    /// <remarks>
    /// Dosing head production data can be different for two types of heads:
    /// Pinocchio liquid dosing heads and automatic dosing heads (Easy-Dos).
    /// The different head production data cannot be distinguished by this 
    /// converter because most of the properties of the production data object
    /// are equal from dosing head type and should be overwritten.
    /// </remarks>
    internal class LiquidDosingHeadProductionDataConverter : ITagDataLayout, ITagDataConverter<DosingHeadProductionData>
    {
        /// <summary>
        /// Layout of RFID tags.
        /// </summary>
        public IEnumerable<DataBlockDefinition> BlockDefinitions
        {
            get
            {
                return new[]
                {
                    new DataBlockDefinition{Address = 0x08, Size = 0x10},
                    new DataBlockDefinition{Address = 0x20, Size = 0x01},
                    new DataBlockDefinition{Address = 0xE0, Size = 0x02},
                };
            }
        }

        /// <summary>
        /// Block 1: five version bytes, a packed date at bytes 5-8, and the head type as 7 code
        /// page 1252 characters at bytes 9-15. The head type keeps any trailing pad spaces.
        /// </summary>
        public DosingHeadProductionData Convert(IEnumerable<TagDataBlock> dataBlocks)
        {
            #region decode and convert block data

            var productionData1 = dataBlocks.ElementAt(0).Data.ToArray();
            var productionData2 = dataBlocks.ElementAt(1).Data.ToArray();
            var productionData3 = dataBlocks.ElementAt(2).Data.ToArray();

            var headType = ByteConverter.ToUnicodeString(productionData1, 9, 7);

            var productionData = new DosingHeadProductionData
            {
                GeneralVersion = productionData1.ElementAt(0),
                ContentVersion = productionData1.ElementAt(1),
                ProductionDataVersion = productionData1.ElementAt(2),
                DosingDataVersion = productionData1.ElementAt(3),
                UserDataVersion = productionData1.ElementAt(4),
                ProductionDate = ByteConverter.ToUnspecifiedDateTime(productionData1, 5),
                HeadType = headType,
                HeadTypeName = headType,
                Password = (productionData2.ElementAt(0)),
                Attributes = ByteConverter.ToUnsignedInt16(productionData3, 0)
            };

            #endregion

            return productionData;
        }

        /// <summary>
        /// Only block 1 is written. Password and Attributes are not written back.
        /// </summary>
        public IEnumerable<TagDataBlock> ConvertBack(DosingHeadProductionData productionData)
        {
            var blocks = BlockDefinitions;

            #region block 1

            var convertedBlock1 = new List<byte>();
            convertedBlock1.Clear();
            // Versions are cast to byte, so values above 255 lose their high bits.
            convertedBlock1.Add((byte)productionData.GeneralVersion);
            convertedBlock1.Add((byte)productionData.ContentVersion);
            convertedBlock1.Add((byte)productionData.ProductionDataVersion);
            convertedBlock1.Add((byte)productionData.DosingDataVersion);
            convertedBlock1.Add((byte)productionData.UserDataVersion);
            convertedBlock1.AddRange(ByteConverter.ToByteData(productionData.ProductionDate));
            convertedBlock1.AddRange(ByteConverter.ToByteData(productionData.HeadType, 7));

            var tagdataBlock1 = new TagDataBlock
            {
                Definition = blocks.ElementAt(0),
                Data = convertedBlock1.ToArray()
            };
            #endregion

            return new[] { tagdataBlock1 };
        }
    }
}
