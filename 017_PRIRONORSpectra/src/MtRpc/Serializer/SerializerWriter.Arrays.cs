namespace PRIRONOR.Spectra.MtRpc.Serializer
{
    /// <summary>
    /// Writers for arrays of simple types, read back by the matching SerializerReader.ReadArray
    /// methods.
    /// </summary>
    public partial class SerializerWriter
    {
        /// <exception cref="System.ArgumentOutOfRangeException">if the given array is larger than maxSize.</exception>
        public void Write(byte[] values, int maxSize)
        {
            WriteArray(values, maxSize, TypeHeader.UInt8, v => _writer.Write(v));
        }

        /// <exception cref="System.ArgumentOutOfRangeException">if the given array is larger than maxSize.</exception>
        public void Write(ushort[] values, int maxSize)
        {
            WriteArray(values, maxSize, TypeHeader.UInt16, v => _writer.Write(v));
        }

        /// <exception cref="System.ArgumentOutOfRangeException">if the given array is larger than maxSize.</exception>
        public void Write(float[] values, int maxSize)
        {
            WriteArray(values, maxSize, TypeHeader.Float32, v => _writer.Write(v));
        }

        /// <exception cref="System.ArgumentOutOfRangeException">if the given array is larger than maxSize.</exception>
        public void Write(double[] values, int maxSize)
        {
            WriteArray(values, maxSize, TypeHeader.Float64, v => _writer.Write(v));
        }
    }
}
