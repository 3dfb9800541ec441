/*
 * Translates PowderDosingHeadSubstanceData to and from tag data blocks at fixed tag addresses. The
 * base constructor fixes the block layout in BlockDefinitions. Convert reads the blocks purely by
 * their position in that order, and ConvertBack produces blocks in the same order, each tied to
 * its definition. The boolean given by each subclass decides whether a sixth block holding molar
 * mass and purity belongs to the layout. The test subclass reads with the base layout but writes
 * back only the dosage counters and the remaining quantity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    internal abstract class PowderDosingHeadSubstanceDataConverterBase : ITagDataLayout, ITagDataConverter<PowderDosingHeadSubstanceData>
    {
        /// <summary>
        /// One flag controls both whether the sixth block is defined and whether Convert and
        /// ConvertBack touch it, so the layout and the conversions agree.
        /// </summary>
        private readonly bool _includeMolarMassAndPurity;

        protected PowderDosingHeadSubstanceDataConverterBase(bool includeMolarMassAndPurity)
        {
            _includeMolarMassAndPurity = includeMolarMassAndPurity;

            var blockDefinitions = new List<DataBlockDefinition>();
            // Sizes match what the conversions read and write. The blocks at 24 and 33 hold one
            // 16-bit counter each (2 bytes). The block at 67 holds 51 bytes: 20 + 15 for name and
            // lot id, then a float, two dates and a float at offsets 35, 39, 43 and 47. The block
            // at 122 holds 75 bytes: three 10 + 15 name/value pairs. The block at 242 holds 4
            // bytes: two 16-bit counters.
            blockDefinitions.Add(new DataBlockDefinition { Address = 24, Size = 2 });
            blockDefinitions.Add(new DataBlockDefinition { Address = 33, Size = 2 });
            blockDefinitions.Add(new DataBlockDefinition { Address = 67, Size = 51 });
            blockDefinitions.Add(new DataBlockDefinition { Address = 122, Size = 75 });
            blockDefinitions.Add(new DataBlockDefinition { Address = 242, Size = 4 });

            if (includeMolarMassAndPurity)
            {
                // 12 bytes: an 8-byte double for molar mass, then a float for purity at offset 8.
                // It is added last despite its lower address, so it sits at index 5 and the first
                // five indices are the same in both layouts.
                blockDefinitions.Add(new DataBlockDefinition { Address = 230, Size = 12 });
            }

            // The array fixes the order that Convert and ConvertBack rely on through ElementAt.
            BlockDefinitions = blockDefinitions.ToArray();
        }

        public IEnumerable<DataBlockDefinition> BlockDefinitions { get; private set; }

        /// <summary>
        /// Convert dataBlocks into substance data.
        /// </summary>
        /// <param name="dataBlocks">Tag data blocks as Spectra type.</param>
        /// <returns>Substance data</returns>
        public PowderDosingHeadSubstanceData Convert([NotNull] IEnumerable<TagDataBlock> dataBlocks)
        {
            // Blocks must arrive in BlockDefinitions order. Index 0 is the Quantos limit, 1 the
            // Quantos remainder, 2 the substance block, 3 the ids and 4 the
            // DosingLimit/NumberOfDosages pair.
            byte[] dosingLimitBytes = dataBlocks.ElementAt(0).Data.ToArray();
            byte[] quantosDosingRemainingDosagesBytes = dataBlocks.ElementAt(1).Data.ToArray();
            byte[] substanceDataBytes = dataBlocks.ElementAt(2).Data.ToArray();
            byte[] substanceSpecificDataBytes = dataBlocks.ElementAt(3).Data.ToArray();
            byte[] xpeDataBytes = dataBlocks.ElementAt(4).Data.ToArray();

            decimal? molarMass = null;
            decimal? purity = null;
            if (_includeMolarMassAndPurity)
            {
                byte[] molarMassAndPurityBytes = dataBlocks.ElementAt(5).Data.ToArray();
                molarMass = (decimal)ByteConverter.ToDouble(molarMassAndPurityBytes, 0);
                // A stored 0 reads back as null, mirroring ConvertBack, which writes 0 for null,
                // so null round-trips. A stored value of exactly 0 therefore cannot be told apart
                // from null.
                if (molarMass == 0) molarMass = null;
                purity = (decimal)ByteConverter.ToFloat(molarMassAndPurityBytes, 8);
                if (purity == 0) purity = null;
            }

            // Strings are trimmed after decoding, so surrounding whitespace in the fixed-width
            // fields is dropped. The four counters are read as 16-bit values and widened to uint.
            var ret = new PowderDosingHeadSubstanceData(
                ByteConverter.ToUnicodeString(substanceDataBytes, 0, 20).Trim(),
                ByteConverter.ToUnicodeString(substanceDataBytes, 20, 15).Trim(),
                (decimal)ByteConverter.ToFloat(substanceDataBytes, 35),
                ByteConverter.ToUnspecifiedDateTime(substanceDataBytes, 39),
                ByteConverter.ToUnspecifiedDateTime(substanceDataBytes, 43),
                (decimal)ByteConverter.ToFloat(substanceDataBytes, 47),
                ByteConverter.ToUnicodeString(substanceSpecificDataBytes, 0, 10).Trim(),
                ByteConverter.ToUnicodeString(substanceSpecificDataBytes, 10, 15).Trim(),
                ByteConverter.ToUnicodeString(substanceSpecificDataBytes, 25, 10).Trim(),
                ByteConverter.ToUnicodeString(substanceSpecificDataBytes, 35, 15).Trim(),
                ByteConverter.ToUnicodeString(substanceSpecificDataBytes, 50, 10).Trim(),
                ByteConverter.ToUnicodeString(substanceSpecificDataBytes, 60, 15).Trim(),
                molarMass,
                purity,
                ByteConverter.ToUnsignedInt16(dosingLimitBytes, 0),
                ByteConverter.ToUnsignedInt16(quantosDosingRemainingDosagesBytes, 0),
                ByteConverter.ToUnsignedInt16(xpeDataBytes, 0),
                ByteConverter.ToUnsignedInt16(xpeDataBytes, 2));
            return ret;
        }

        /// <summary>
        /// Convert back substance data into Tag data blocks.
        /// </summary>
        /// <param name="substanceData">Substance data</param>
        /// <returns>Tag data block as Spectra type.</returns>
        public virtual IEnumerable<TagDataBlock> ConvertBack([NotNull] PowderDosingHeadSubstanceData substanceData)
        {
            var definitions = BlockDefinitions;

            var bytes = new List<byte>();

            // dosingLimit, use only the right 16bit
            bytes.AddRange(ByteConverter.ToByteData((ushort)substanceData.QuantosDosingLimit));
            var dosingLimit = new TagDataBlock
            {
                Definition = definitions.ElementAt(0),
                Data = bytes.ToArray()
            };

            // numberOfDosages, use only the right 16bit
            bytes.Clear();
            bytes.AddRange(ByteConverter.ToByteData((ushort)substanceData.QuantosRemainingDosages));
            var quantosRemainingDosages = new TagDataBlock
            {
                Definition = definitions.ElementAt(1),
                Data = bytes.ToArray()
            };
            
            // The shared byte list is cleared before each block so that each Data holds only its
            // own fields. ToArray copies the bytes out before the list is reused.
            bytes.Clear();
            bytes.AddRange(ByteConverter.ToByteData(substanceData.SubstanceName, 20));
            bytes.AddRange(ByteConverter.ToByteData(substanceData.LotId, 15));
            // Decimals are narrowed to 4-byte floats, matching the ToFloat reads at offsets 35 and
            // 47 in Convert.
            bytes.AddRange(ByteConverter.ToByteData((float)substanceData.RemainingQuantity));
            bytes.AddRange(ByteConverter.ToByteData(substanceData.HeadFillingDate));
            bytes.AddRange(ByteConverter.ToByteData(substanceData.ExpiryDate));
            bytes.AddRange(ByteConverter.ToByteData((float)substanceData.FilledUpQuantity));
            var substanceDataTagData = new TagDataBlock
            {
                Definition = definitions.ElementAt(2),
                Data = bytes.ToArray()
            };
            
            bytes.Clear();
            bytes.AddRange(ByteConverter.ToByteData(substanceData.Id1Name, 10));
            bytes.AddRange(ByteConverter.ToByteData(substanceData.Id1Value, 15));
            bytes.AddRange(ByteConverter.ToByteData(substanceData.Id2Name, 10));
            bytes.AddRange(ByteConverter.ToByteData(substanceData.Id2Value, 15));
            bytes.AddRange(ByteConverter.ToByteData(substanceData.Id3Name, 10));
            bytes.AddRange(ByteConverter.ToByteData(substanceData.Id3Value, 15));
            var substanceSpecificDataTagData = new TagDataBlock
            {
                Definition = definitions.ElementAt(3),
                Data = bytes.ToArray()
            };

            bytes.Clear();
            // The casts keep the low 16 bits, so a limit of 70000 is written as 4464, and Convert
            // later reads back 4464.
            bytes.AddRange(ByteConverter.ToByteData((ushort)substanceData.DosingLimit));
            bytes.AddRange(ByteConverter.ToByteData((ushort)substanceData.NumberOfDosages));
            var xpeData = new TagDataBlock
            {
                Definition = definitions.ElementAt(4),
                Data = bytes.ToArray()
            };

            if (_includeMolarMassAndPurity)
            {
                bytes.Clear();
                // A null molar mass or purity is written as 0, which Convert turns back into null.
                bytes.AddRange(ByteConverter.ToByteData((double)(substanceData.MolarMass ?? 0)));
                bytes.AddRange(ByteConverter.ToByteData((float)(substanceData.Purity ?? 0)));
                var molarMassAndPurity = new TagDataBlock
                {
                    Definition = definitions.ElementAt(5),
                    Data = bytes.ToArray()
                };
                // The output order matches BlockDefinitions, so Convert on these blocks finds each
                // field at the expected index.
                return new[] { dosingLimit, quantosRemainingDosages, substanceDataTagData, substanceSpecificDataTagData, xpeData, molarMassAndPurity };
            }
            else
            {
                return new[] { dosingLimit, quantosRemainingDosages, substanceDataTagData, substanceSpecificDataTagData, xpeData };
            }
        }
    }

    /// <summary>
    /// PRIRONOR Adapter
    /// </summary>
    internal class PowderDosingHeadSubstanceDataConverter : PowderDosingHeadSubstanceDataConverterBase
    {
        /// <summary>
        /// Passes true, so the layout includes the molar mass and purity block.
        /// </summary>
        public PowderDosingHeadSubstanceDataConverter() : base(true)
        {
        }
    }

    /// <summary>
    /// QUBON Test Adapter
    /// </summary>
    internal class PowderDosingTestHeadSubstanceDataConverter : PowderDosingHeadSubstanceDataConverterBase
    {
        /// <summary>
        /// Without that block, Convert reads only five blocks and leaves molar mass and purity
        /// null.
        /// </summary>
        public PowderDosingTestHeadSubstanceDataConverter() : base(false)
        {
        }

        /// <summary>
        /// Writes only three blocks: the Quantos remainder, the remaining quantity and the
        /// DosingLimit/NumberOfDosages pair. The Quantos limit, names, dates, ids, filled-up
        /// quantity, molar mass and purity are not part of the output.
        /// </summary>
        public override IEnumerable<TagDataBlock> ConvertBack([NotNull] PowderDosingHeadSubstanceData substanceData)
        {
            var definitions = BlockDefinitions;

            var bytes = new List<byte>();

            // numberOfDosages, use only the right 16bit
            bytes.AddRange(ByteConverter.ToByteData((ushort)substanceData.QuantosRemainingDosages));
            var quantosRemainingDosages = new TagDataBlock
            {
                Definition = definitions.ElementAt(1),
                Data = bytes.ToArray()
            };

            // remaining quantity
            bytes.Clear();
            // Address 102 is the substance block address 67 plus the remaining-quantity offset 35.
            // This 4-byte block therefore covers only that float inside the substance block.
            var remainingQuantityDataBlockDefinition = new DataBlockDefinition { Address = 102, Size = 4 };
            bytes.AddRange(ByteConverter.ToByteData((float)substanceData.RemainingQuantity));
            var remainingQuantity = new TagDataBlock()
            {
                Definition = remainingQuantityDataBlockDefinition,
                Data = bytes.ToArray()
            };

            bytes.Clear();
            // Same address and size as the fifth base definition.
            var xpeDataBlockDefinition = new DataBlockDefinition { Address = 242, Size = 4 };
            bytes.AddRange(ByteConverter.ToByteData((ushort)substanceData.DosingLimit));
            bytes.AddRange(ByteConverter.ToByteData((ushort)substanceData.NumberOfDosages));
            var xpeData = new TagDataBlock
            {
                Definition = xpeDataBlockDefinition,
                Data = bytes.ToArray()
            };

            return new[] { quantosRemainingDosages, remainingQuantity, xpeData };
        }
    }
}
