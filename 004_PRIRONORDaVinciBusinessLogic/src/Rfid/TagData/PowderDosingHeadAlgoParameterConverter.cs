/*
 * Converts between two RFID tag blocks and PowderAlgorithmParameterData. The first block holds the
 * target weight, the algorithm version and a flag byte whose top two bits carry AutoTapper and
 * TapBeforeDosing; the second holds two gear numbers and the lower and upper tolerances. Convert
 * and ConvertBack use the same offsets and the block order of BlockDefinitions.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    internal class PowderDosingHeadAlgoParameterConverter : ITagDataLayout, ITagDataConverter<PowderAlgorithmParameterData>
    {
        public IEnumerable<DataBlockDefinition> BlockDefinitions
        {
            get
            {
                return
                    new[]
                    {
                        new DataBlockDefinition() {Address = 26, Size = 6},
                        new DataBlockDefinition() {Address = 246, Size = 10}
                    };
            }
        }

        /// <summary>
        /// Top bit is AutoTapper and the next bit is TapBeforeDosing; the lower six bits are
        /// ignored by Convert and written as 0 by ConvertBack.
        /// </summary>
        private const byte TapWhileDosingFlag = 0b1000_0000;
        private const byte TapBeforeDoseFlag = 0b0100_0000;

        public PowderAlgorithmParameterData Convert(IEnumerable<TagDataBlock> dataBlocks)
        {
            var dataBlock1 = dataBlocks.ElementAt(0).Data.ToArray();
            var dataBlock2 = dataBlocks.ElementAt(1).Data.ToArray();
            // The flag byte sits at offset 5, after the 4-byte target weight and the 1-byte
            // algorithm version.
            var flags = (byte) dataBlock1[5];

            var result = new PowderAlgorithmParameterData
            {
                TargetWeightInG = ByteConverter.ToFloat(dataBlock1, 0),
                DosingAlgorithmVersion = (byte) dataBlock1[4],
                TapBeforeDosing = (flags & TapBeforeDoseFlag) == TapBeforeDoseFlag,
                AutoTapper = (flags & TapWhileDosingFlag) == TapWhileDosingFlag,
                RecommendedGearNumber = (byte) dataBlock2[0],
                RecommendedGearNumberFastMode = (byte) dataBlock2[1],
                LowerToleranceInG = (float) ByteConverter.ToFloat(dataBlock2, 2),
                UpperToleranceInG = (float) ByteConverter.ToFloat(dataBlock2, 6)
            };

            return result;
        }

        public IEnumerable<TagDataBlock> ConvertBack(PowderAlgorithmParameterData algoData)
        {
            var blockDefinitions = this.BlockDefinitions;

            var dataBlock1 = new List<byte>();
            dataBlock1.AddRange(ByteConverter.ToByteData(algoData.TargetWeightInG));
            dataBlock1.Add(algoData.DosingAlgorithmVersion);
            byte flags = 0x00;
            // The two flags share no bits, so adding them works like OR: both true gives
            // 0b1100_0000.
            if (algoData.TapBeforeDosing) flags += TapBeforeDoseFlag;
            if (algoData.AutoTapper) flags += TapWhileDosingFlag;
            dataBlock1.Add(flags);
            var tagDataBlock1 = new TagDataBlock()
            {
                Definition = blockDefinitions.ElementAt(0),
                Data = dataBlock1.ToArray()
            };

            dataBlock1.Clear();
            dataBlock1.Add(algoData.RecommendedGearNumber);
            dataBlock1.Add(algoData.RecommendedGearNumberFastMode);
            // The tolerance floats start at offsets 2 and 6, after the two gear bytes, filling the
            // 10-byte block.
            dataBlock1.AddRange(ByteConverter.ToByteData(algoData.LowerToleranceInG));
            dataBlock1.AddRange(ByteConverter.ToByteData(algoData.UpperToleranceInG));
            var tagDataBlock2 = new TagDataBlock()
            {
                Definition = blockDefinitions.ElementAt(1),
                Data = dataBlock1.ToArray()
            };

            return new[] {tagDataBlock1, tagDataBlock2};
        }
    }
}
