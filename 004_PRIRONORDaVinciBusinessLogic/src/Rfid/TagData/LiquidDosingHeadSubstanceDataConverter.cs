/*
 * Converts between the three RFID tag blocks listed in BlockDefinitions and a
 * LiquidDosingHeadSubstanceData. Convert expects the blocks in BlockDefinitions order and reads
 * each field from a fixed offset; ConvertBack appends the same fields in the same order and sizes,
 * so its bytes line up with those offsets. Molar mass, purity and density are nullable on the
 * object but stored as plain numbers on the tag, with 0 standing for null in both directions.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    class LiquidDosingHeadSubstanceDataConverter : ITagDataLayout, ITagDataConverter<LiquidDosingHeadSubstanceData>
    {
        /// <summary>
        /// A new array is built on each read; its order decides which block index Convert reads and
        /// which definition ConvertBack attaches to each block it builds.
        /// </summary>
        public IEnumerable<DataBlockDefinition> BlockDefinitions
        {
            get
            {
                return new[]
                {
                    new DataBlockDefinition() {Address = 63, Size = 55},
                    new DataBlockDefinition() {Address = 122, Size = 75},
                    new DataBlockDefinition() {Address = 230, Size = 12}
                };
            }
        }

        public LiquidDosingHeadSubstanceData Convert(IEnumerable<TagDataBlock> dataBlocks)
        {
            // ElementAt needs at least three blocks in BlockDefinitions order; with fewer it
            // throws ArgumentOutOfRangeException.
            var dataBlock1 = dataBlocks.ElementAt(0).Data.ToArray();
            var dataBlock2 = dataBlocks.ElementAt(1).Data.ToArray();
            var dataBlock3 = dataBlocks.ElementAt(2).Data.ToArray();

            // Molar mass is an 8-byte double at offset 0 of the third block, and purity a float at
            // offset 8 right after it; a stored 0 becomes null. A NaN or out-of-range value makes
            // the cast to decimal throw OverflowException.
            decimal? molarMass = (decimal?)ByteConverter.ToDouble(dataBlock3, 0);
            if (molarMass == 0 && molarMass != null) molarMass = null;
            decimal? purity = (decimal?) ByteConverter.ToFloat(dataBlock3, 8);
            if (purity == 0 && purity != null) purity = null;
            // Density is the float in the first 4 bytes of the first block, ahead of the strings,
            // and follows the same 0-to-null rule.
            decimal? density = (decimal?) ByteConverter.ToFloat(dataBlock1, 0);
            if (density == 0 && density != null) density = null;

            // First block after density: substance name at offset 4 (length 20), lot id at 24
            // (length 15), remaining quantity float at 39, filling and expiry dates at 43 and 47,
            // filled-up quantity float at 51, ending at byte 55. Second block: three name/value
            // pairs of lengths 10 and 15, ending at byte 75. Trim drops leading and trailing
            // whitespace from each string.
            var result = new LiquidDosingHeadSubstanceData(
                ByteConverter.ToUnicodeString(dataBlock1, 4, 20).Trim(),
                ByteConverter.ToUnicodeString(dataBlock1, 24, 15).Trim(),
                (decimal)ByteConverter.ToFloat(dataBlock1, 39),
                ByteConverter.ToUnspecifiedDateTime(dataBlock1, 43),
                ByteConverter.ToUnspecifiedDateTime(dataBlock1, 47),
                (decimal)ByteConverter.ToFloat(dataBlock1, 51),
                ByteConverter.ToUnicodeString(dataBlock2, 0, 10).Trim(),
                ByteConverter.ToUnicodeString(dataBlock2, 10, 15).Trim(),
                ByteConverter.ToUnicodeString(dataBlock2, 25, 10).Trim(),
                ByteConverter.ToUnicodeString(dataBlock2, 35, 15).Trim(),
                ByteConverter.ToUnicodeString(dataBlock2, 50, 10).Trim(),
                ByteConverter.ToUnicodeString(dataBlock2, 60, 15).Trim(),
                molarMass,
                purity,
                density);

            return result;
        }

        /// <summary>
        /// A single list is reused for all three blocks; each block's ToArray copies the bytes
        /// before Clear, so later blocks cannot alter earlier ones.
        /// </summary>
        public IEnumerable<TagDataBlock> ConvertBack(LiquidDosingHeadSubstanceData substanceData)
        {
            var blockDefinitions = this.BlockDefinitions;

            var dataBlock1 = new List<byte>();
            // Null density is written as 0, which Convert reads back as null; the cast from
            // decimal to float loses any precision float cannot hold.
            dataBlock1.AddRange(ByteConverter.ToByteData((float?) substanceData.Density ?? 0));
            dataBlock1.AddRange(ByteConverter.ToByteData(substanceData.SubstanceName, 20));
            dataBlock1.AddRange(ByteConverter.ToByteData(substanceData.LotId, 15));
            // Remaining and filled-up quantities are narrowed from decimal to float, so they come
            // back from Convert only to float precision.
            dataBlock1.AddRange(ByteConverter.ToByteData((float) substanceData.RemainingQuantity));
            dataBlock1.AddRange(ByteConverter.ToByteData(substanceData.HeadFillingDate));
            dataBlock1.AddRange(ByteConverter.ToByteData(substanceData.ExpiryDate));
            dataBlock1.AddRange(ByteConverter.ToByteData((float) substanceData.FilledUpQuantity));
            var tagDataBlock1 = new TagDataBlock()
            {
                Definition = blockDefinitions.ElementAt(0),
                Data = dataBlock1.ToArray()
            };

            // Clearing starts the second block empty; it holds only the six identifier strings.
            dataBlock1.Clear();
            dataBlock1.AddRange(ByteConverter.ToByteData(substanceData.Id1Name, 10));
            dataBlock1.AddRange(ByteConverter.ToByteData(substanceData.Id1Value, 15));
            dataBlock1.AddRange(ByteConverter.ToByteData(substanceData.Id2Name, 10));
            dataBlock1.AddRange(ByteConverter.ToByteData(substanceData.Id2Value, 15));
            dataBlock1.AddRange(ByteConverter.ToByteData(substanceData.Id3Name, 10));
            dataBlock1.AddRange(ByteConverter.ToByteData(substanceData.Id3Value, 15));
            var tagDataBlock2 = new TagDataBlock()
            {
                Definition = blockDefinitions.ElementAt(1),
                Data = dataBlock1.ToArray()
            };

            dataBlock1.Clear();
            // Molar mass goes in as an 8-byte double before purity, so purity lands at offset 8
            // where Convert reads it; null becomes 0 for both.
            dataBlock1.AddRange(ByteConverter.ToByteData((double?) substanceData.MolarMass ?? 0));
            dataBlock1.AddRange(ByteConverter.ToByteData((float?) substanceData.Purity ?? 0));
            var tagDataBlock3 = new TagDataBlock()
            {
                Definition = blockDefinitions.ElementAt(2),
                Data = dataBlock1.ToArray()
            };


            // The blocks are returned in BlockDefinitions order, the order Convert expects.
            return new[] { tagDataBlock1, tagDataBlock2, tagDataBlock3 };
        }
    }
}
