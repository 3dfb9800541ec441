/*
 * Reads a powder dosing head's production data from three tag blocks and writes part of it back.
 * Convert takes five version bytes, a production date and a head type string from the first block,
 * a password byte from the second and a 16-bit attribute word from the third. The attribute word
 * sets IsPinocchioHead and, when the constructor flag is true, adds letters to HeadTypeName
 * through GetEnrichedHeadTypeName. ConvertBack builds only the first block, so the password and
 * attributes are not part of what it returns.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    internal class PowderDosingHeadProductionDataConverter : ITagDataLayout, ITagDataConverter<DosingHeadProductionData>
    {
        /// <summary>
        /// Bits 10 and 11 must both be set; GetEnrichedHeadTypeName reads the same bits as the lid
        /// value, so IsPinocchioHead is true exactly when that value is 3 and the letter "P" is
        /// added.
        /// </summary>
        private const ushort PinocchioHeadFlags = 0b0000_1100_0000_0000;
        /// <summary>
        /// Fixed at construction; when false, HeadTypeName is the same string as HeadType.
        /// </summary>
        private readonly bool _enrichHeadTypeNameWithAttributeData;

        public PowderDosingHeadProductionDataConverter(bool enrichHeadTypeNameWithAttributeData)
        {
            _enrichHeadTypeNameWithAttributeData = enrichHeadTypeNameWithAttributeData;
        }

        public IEnumerable<DataBlockDefinition> BlockDefinitions
        {
            get
            {
                return
                    new[]
                    {
                        new DataBlockDefinition() {Address = 8, Size = 16},
                        new DataBlockDefinition() {Address = 32, Size = 1},
                        new DataBlockDefinition() {Address = 224, Size = 2}
                    };
            }
        }

        public DosingHeadProductionData Convert(IEnumerable<TagDataBlock> dataBlocks)
        {
            var dataBlock1 = dataBlocks.ElementAt(0).Data.ToArray();
            var dataBlock2 = dataBlocks.ElementAt(1).Data.ToArray();
            var dataBlock3 = dataBlocks.ElementAt(2).Data.ToArray();

            var attributes = ByteConverter.ToUnsignedInt16(dataBlock3, 0);
            // The head type string starts at offset 9, right after the 4-byte date at offset 5,
            // and runs to the end of the 16-byte block. It is not trimmed here, unlike the strings
            // in the liquid converter.
            var headTypeName = ByteConverter.ToUnicodeString(dataBlock1, 9, 7);
            var enrichedHeadTypeName = _enrichHeadTypeNameWithAttributeData
                ? GetEnrichedHeadTypeName(headTypeName, attributes)
                : headTypeName;


            // HeadType keeps the raw string, while HeadTypeName may have up to three letters
            // appended.
            var result = new DosingHeadProductionData
            {
                GeneralVersion = dataBlock1.ElementAt(0),
                ContentVersion = dataBlock1.ElementAt(1),
                ProductionDataVersion = dataBlock1.ElementAt(2),
                DosingDataVersion = dataBlock1.ElementAt(3),
                UserDataVersion = dataBlock1.ElementAt(4),
                ProductionDate = ByteConverter.ToUnspecifiedDateTime(dataBlock1, 5),
                HeadType = headTypeName,
                HeadTypeName = enrichedHeadTypeName,
                Password = dataBlock2.ElementAt(0),
                Attributes = attributes,
                IsPinocchioHead = (attributes & PinocchioHeadFlags) == PinocchioHeadFlags
            };

            return result;
        }

        public IEnumerable<TagDataBlock> ConvertBack(DosingHeadProductionData productionData)
        {
            var blockDefinitions = this.BlockDefinitions;

            var dataBlock1 = new List<byte>();
            dataBlock1.Clear();
            // The checked casts make any version outside 0–255 throw OverflowException instead of
            // wrapping.
            dataBlock1.Add(checked((byte) productionData.GeneralVersion));
            dataBlock1.Add(checked((byte) productionData.ContentVersion));
            dataBlock1.Add(checked((byte) productionData.ProductionDataVersion));
            dataBlock1.Add(checked((byte) productionData.DosingDataVersion));
            dataBlock1.Add(checked((byte) productionData.UserDataVersion));
            dataBlock1.AddRange(ByteConverter.ToByteData(productionData.ProductionDate));
            dataBlock1.AddRange(ByteConverter.ToByteData(productionData.HeadType, 7));
            var tagDataBlock1 = new TagDataBlock()
            {
                Definition = blockDefinitions.ElementAt(0),
                Data = dataBlock1.ToArray()
            };


            // Only the first block is returned; the password and attribute blocks are not rebuilt
            // from the object.
            return new[] {tagDataBlock1};
        }


        /// <summary>
        /// Example: "ABC" with attributes 0x1D00 has bit 8 set, giving "S"; bits 12–13 equal 1,
        /// giving "L"; and bits 10–11 equal 3, giving "P". The result is "ABCSLP".
        /// </summary>
        private static string GetEnrichedHeadTypeName(string headType, ushort attributes)
        {
            // Bit 8 picks the first letter, "S" when set and "N" when clear, so this letter is
            // always added.
            var isSteelBlade = ((attributes & 0x0100) >> 8) == 1;
            var bladeType = isSteelBlade ? "S" : "N";

            headType += bladeType;

            // Bits 12–13 can only be 0 to 3, and every value has a case, so exactly one letter is
            // added here.
            var bladeTypesByAttributes = (attributes & 0x3000) >> 12;
            switch (bladeTypesByAttributes)
            {
                case 0:
                    headType += "M";
                    break;
                case 1:
                    headType += "L";
                    break;
                case 2:
                    headType += "C";
                    break;
                case 3:
                    headType += "J";
                    break;
            }

            // Bits 10–11 have no case for value 1, so in that case no lid letter is added and only
            // two letters are appended.
            var lidTypeByAttributes = (attributes & 0x0C00) >> 10;
            switch (lidTypeByAttributes)
            {
                case 0:
                    headType += "W";
                    break;
                case 2:
                    headType += "T";
                    break;
                case 3:
                    headType += "P";
                    break;
            }

            return headType;
        }
    }
}
