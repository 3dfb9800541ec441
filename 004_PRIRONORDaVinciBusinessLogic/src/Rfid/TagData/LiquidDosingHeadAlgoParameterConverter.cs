/*
 * Maps liquid dosing algorithm parameters to and from three fixed blocks of tag memory.
 * BlockDefinitions gives each block's address and size. Convert reads fields at fixed offsets from
 * the blocks in that order, and ConvertBack writes the same fields in the same order into new
 * blocks bound to those definitions. All numbers use ByteConverter's word-swapped encoding.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    internal class LiquidDosingHeadAlgoParameterConverter : ITagDataLayout, ITagDataConverter<LiquidAlgorithmParameterData>
    {
        /// <summary>
        /// Returns a new array on each access: block 1 at 0x18 holds 8 bytes, block 2 at 0x23 holds
        /// 18 bytes, and block 3 at 0xE2 holds 4 bytes.
        /// </summary>
        public IEnumerable<DataBlockDefinition> BlockDefinitions
        {
            get
            {
                return new[]
                {
                    new DataBlockDefinition {Address = 0x18, Size = 0x08},
                    new DataBlockDefinition {Address = 0x23, Size = 0x12},
                    new DataBlockDefinition {Address = 0xe2, Size = 0x04}
                };
            }
        }

        public LiquidAlgorithmParameterData Convert(IEnumerable<TagDataBlock> dataBlocks)
        {
            // Blocks are taken by position, so they must arrive in BlockDefinitions order. With
            // fewer than three blocks, ElementAt throws ArgumentOutOfRangeException.
            var dataBlockList = dataBlocks.ToList();
            var dataOfBlock1 = dataBlockList.ElementAt(0).Data.ToArray();
            var dataOfBlock2 = dataBlockList.ElementAt(1).Data.ToArray();
            var dataOfBlock3 = dataBlockList.ElementAt(2).Data.ToArray();

            // The offsets follow the block sizes. Block 1 holds two 16-bit values at 0 and 2 and a
            // float at 4. Block 2 holds floats at 0, 4, 8 and 12 and a 16-bit value at 16. Block 3
            // holds a single float.
            var parameters = new LiquidAlgorithmParameterData
            {
                InitialPeakLenth = ByteConverter.ToUnsignedInt16(dataOfBlock1, 0),
                Pwm = ByteConverter.ToUnsignedInt16(dataOfBlock1, 2),
                ProportionalGain = ByteConverter.ToFloat(dataOfBlock1, 4),
                DropWeight = ByteConverter.ToFloat(dataOfBlock2, 0),
                MarginFactor = ByteConverter.ToFloat(dataOfBlock2, 4),
                CloseValveFactor = ByteConverter.ToFloat(dataOfBlock2, 8),
                StabilityFactor = ByteConverter.ToFloat(dataOfBlock2, 12),
                MaxFrequency = ByteConverter.ToUnsignedInt16(dataOfBlock2, 16),                
                PumpPressure = (decimal)ByteConverter.ToFloat(dataOfBlock3,0)
            };

            return parameters;
        }

        public IEnumerable<TagDataBlock> ConvertBack(LiquidAlgorithmParameterData algoData)
        {
            // The definitions are listed once, so each new block is paired with its definition by
            // index.
            var blocks = BlockDefinitions.ToList();

            #region block 1
            var convertedBlock1 = new List<byte>();
            convertedBlock1.AddRange(ByteConverter.ToByteData(algoData.InitialPeakLenth));
            convertedBlock1.AddRange(ByteConverter.ToByteData(algoData.Pwm));
            convertedBlock1.AddRange(ByteConverter.ToByteData(algoData.ProportionalGain));

            var tagDataBlock1 = new TagDataBlock
            {
                Definition = blocks[0],
                Data = convertedBlock1.ToArray()
            };
            #endregion

            #region block 2
            var convertedBlock2 = new List<byte>();
            convertedBlock2.AddRange(ByteConverter.ToByteData(algoData.DropWeight));
            convertedBlock2.AddRange(ByteConverter.ToByteData(algoData.MarginFactor));
            convertedBlock2.AddRange(ByteConverter.ToByteData(algoData.CloseValveFactor));
            convertedBlock2.AddRange(ByteConverter.ToByteData(algoData.StabilityFactor));
            convertedBlock2.AddRange(ByteConverter.ToByteData(algoData.MaxFrequency));

            var tagDataBlock2 = new TagDataBlock
            {
                Definition = blocks[1],
                Data = convertedBlock2.ToArray()
            };
            #endregion

            #region block 3
            var convertedBlock3 = new List<byte>();
            // PumpPressure is stored as a float, so only about seven significant digits survive a
            // write and a read back.
            convertedBlock3.AddRange(ByteConverter.ToByteData((float)algoData.PumpPressure));

            var tagDataBlock3 = new TagDataBlock
            {
                Definition = blocks[2],
                Data = convertedBlock3.ToArray()
            };
            #endregion

            // The blocks are returned in definition order, the order Convert reads them in.
            return new[] {tagDataBlock1, tagDataBlock2, tagDataBlock3 };
        }
    }
}
