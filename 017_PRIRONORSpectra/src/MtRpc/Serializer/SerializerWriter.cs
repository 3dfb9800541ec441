namespace PRIRONOR.Spectra.MtRpc.Serializer
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;

    using log4net;

    /// <summary>
    /// The writer does not own the target stream and never disposes it.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "the stream is not oned by the writer and should therefore not be disposed by the reader.")]
    public partial class SerializerWriter
    {
        /// <summary>
        /// This is the largest byte count that fits in the ushort length prefix.
        /// </summary>
        private const int MaxStringSize = (64 * 1024) - 1;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(RpcChannel));

        private readonly BinaryWriter _writer;

        private readonly Encoding _utf8Encoder = Encoding.UTF8;

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Exception type or location does not matter, as long as the program fails")]
        static SerializerWriter()
        {
            if (!BitConverter.IsLittleEndian)
            {
                Logger.Fatal("Big endian platforms are not supported");
                throw new Exception("Big endian platforms are not supported");
            }
        }

        public SerializerWriter(Stream serializationTarget)
        {
            if (serializationTarget == null)
            {
                throw new ArgumentNullException("serializationTarget");
            }

            _writer = new BinaryWriter(serializationTarget);
        }

        /// <summary>
        /// Flushes first so that bytes still buffered in the BinaryWriter are counted.
        /// </summary>
        public int CurrentDataLength
        {
            get
            {
                _writer.Flush();
                return checked((int)_writer.BaseStream.Position);
            }
        }

        /// <summary>
        /// Only the position is moved back to 0. The stream length is unchanged, so new data
        /// overwrites old bytes and any longer tail stays behind.
        /// </summary>
        public void Reset()
        {
            _writer.Flush();
            _writer.BaseStream.Position = 0;
        }

        #region simple type writers

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(long value)
        {
            try
            {
                _writer.Write((byte) 14);
                _writer.Write(value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(ulong value)
        {
            try
            {
                _writer.Write((byte) 15);
                _writer.Write(value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(int value)
        {
            try
            {
                _writer.Write((byte) 12);
                _writer.Write(value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(uint value)
        {
            try
            {
                _writer.Write((byte) 13);
                _writer.Write(value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(short value)
        {
            try
            {
                _writer.Write((byte) 10);
                _writer.Write(value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(ushort value)
        {
            try
            {
                _writer.Write((byte) 11);
                _writer.Write(value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(sbyte value)
        {
            try
            {
                _writer.Write((byte) 8);
                _writer.Write(value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(byte value)
        {
            try
            {
                _writer.Write((byte) 9);
                _writer.Write(value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }


        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(Enum value)
        {
            // Unboxing the boxed enum to ushort only works for enums whose underlying type is
            // ushort; any other type throws InvalidCastException.
            try
            {
                _writer.Write((byte) 6);
                _writer.Write((ushort) (object) value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(double value)
        {
            try
            {
                _writer.Write((byte) 5);
                _writer.Write(value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(float value)
        {
            try
            {
                _writer.Write((byte) 4);
                _writer.Write(value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(bool value)
        {
            try
            {
                _writer.Write((byte) 7);
                _writer.Write(value);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(string value, int maxSize)
        {
            if (value == null)
            {
                // 67 = type 3 (string) with the null flag 64, matching the reader's ReadString.
                _writer.Write((byte) 67);
            }
            else
            {
                WriteString(value, maxSize, true);
            }
        }

        /// <summary>
        /// maxSize limits characters, while MaxStringSize limits UTF-8 bytes. For example, 40000
        /// 'é' characters pass a 50000-character limit but encode to 80000 bytes and are rejected.
        /// </summary>
        private void WriteString(string value, int maxSize, bool writeHeader)
        {
            if (value == null)
            {
                // Inside arrays there is no null flag per element, so a null element is written as
                // an empty string.
                value = string.Empty;
            }

            if (value.Length > maxSize)
            {
                throw new ArgumentOutOfRangeException("value", "Maximum size exceeded: " + value.Length + " > " + maxSize);
            }

            // The header is left out for array elements, because the array header already names
            // the type.
            if (writeHeader)
            {
                _writer.Write((byte) 3);
            }
            try
            {
                var data = _utf8Encoder.GetBytes(value);
                if (data.Length > MaxStringSize)
                {
                    throw new ArgumentOutOfRangeException("value", "the utf8 enconded string exceeds the max. string length");
                }
                _writer.Write(checked((ushort) data.Length));
                _writer.Write(data);
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
            catch (ArgumentException)
            {
                throw new ArgumentOutOfRangeException("value", "Maximum size exceeded: " + value.Length + " > " + maxSize);
            }
        }

        /// <exception cref="ArgumentOutOfRangeException">if the given array is larger than maxSize.</exception>
        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(bool[] value, int maxSize)
        {
            // Each bool is written as a single 0 or 1 byte with no per-element header, as
            // ReadArrayGeneric expects.
            WriteArray(value, maxSize, 7, v => _writer.Write(checked((byte) (v ? 1 : 0))));
        }

        /// <summary>
        /// Array layout: a header byte with bit 128 set, a one-byte count, then the elements with
        /// no headers. A null array is only the header with bit 64 added. More than 255 elements
        /// throws OverflowException at the count cast, whatever maxSize says.
        /// </summary>
        private void WriteArray<T>(T[] values, int maxSize, byte typeHeader, Action<T> writer)
        {
            try
            {
                var arr = typeHeader | 128;
                if (values != null)
                {
                    if (values.Length > maxSize)
                    {
                        throw new ArgumentOutOfRangeException("values", "Maximum array size exceeded");
                    }

                    _writer.Write(checked((byte) arr));
                    _writer.Write(checked((byte) values.Length));
                    foreach (var v in values)
                    {
                        writer(v);
                    }
                }
                else
                {
                    _writer.Write(checked((byte) (arr | 64)));
                }
            }
            catch (NotSupportedException)
            {
                throw new InvalidOperationException("Maximum buffer size reached.");
            }
        }

        /// <exception cref="SerializationException">if the custom serializable is null.</exception>
        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write(ICustomSerializable customSerializable)
        {
            if (customSerializable == null)
            {
                // 64 is type 0 with the null flag; no hierarchy id follows.
                _writer.Write((byte) 64);
            }
            else
            {
                _writer.Write((byte) 0);
                WriteCustomTypeInternal(customSerializable);
            }
        }

        /// <exception cref="ArgumentOutOfRangeException">if the given array is larger than maxSize.</exception>
        /// <exception cref="SerializationException">if any of the custom serializables of the array is null.</exception>
        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void Write<TType>(TType[] values, int maxSize)
            where TType : ICustomSerializable
        {
            WriteArray(values, maxSize, 0, v => WriteCustomTypeInternal(v));
        }

        /// <summary>
        /// The hierarchy id must come before the fields, because the reader uses it to choose the
        /// instance before SetObjectData.
        /// </summary>
        private void WriteCustomTypeInternal(ICustomSerializable customSerializable)
        {
            if (customSerializable == null)
            {
                throw new SerializationException("can not write null of type");
            }

            _writer.Write(customSerializable.HierarchyId);
            customSerializable.GetObjectData(this);
        }

        /// <exception cref="ArgumentOutOfRangeException">if the given array is larger than maxSize.</exception>
        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        public void WriteEnums<TEnum>(TEnum[] values, int maxSize)
            where TEnum : struct
        {
            // Enums must have ushort as their underlying type, or the unboxing cast throws.
            WriteArray(values, maxSize, 6, v => _writer.Write((ushort) (object) v));
        }


        /// <exception cref="SerializationException">if one of the values exceeds the maximum string.Length.</exception>
        /// <exception cref="InvalidOperationException">if the stream is a memory stream and has reached its maximum size.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "array is checked for null by the invoked method")]
        public void Write(string[] values, int maxLength, int maxSize)
        {
            // maxLength limits the characters of each element; maxSize limits the element count.
            WriteArray(values, maxSize, 3, v => WriteString(v, maxLength, false));
        }

        #endregion
    }
}
