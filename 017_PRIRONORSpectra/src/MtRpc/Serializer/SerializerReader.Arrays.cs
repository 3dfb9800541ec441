namespace PRIRONOR.Spectra.MtRpc.Serializer
{
    /// <summary>
    /// Readers for arrays of simple types: a header byte (type | 128), a one-byte count, then the
    /// bare elements, as written by the matching SerializerWriter methods.
    /// </summary>
    public partial class SerializerReader
    {
        /// <returns>null if null was send</returns>
        public byte[] ReadArrayUInt8()
        {
            return ReadArrayGeneric(TypeHeader.UInt8, _reader.ReadByte);
        }

        /// <returns>null if null was send</returns>
        public ushort[] ReadArrayUInt16()
        {
            return ReadArrayGeneric(TypeHeader.UInt16, _reader.ReadUInt16);
        }

        /// <returns>null if null was send</returns>
        public float[] ReadArrayFloat32()
        {
            return ReadArrayGeneric(TypeHeader.Float32, _reader.ReadSingle);
        }

        /// <returns>null if null was send</returns>
        public double[] ReadArrayFloat64()
        {
            return ReadArrayGeneric(TypeHeader.Float64, _reader.ReadDouble);
        }

        /// <returns>null if null was send</returns>
        public bool[] ReadArrayBool()
        {
            return ReadArrayGeneric(TypeHeader.Bool, () => _reader.ReadByte() != 0);
        }
    }
}
