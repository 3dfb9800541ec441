namespace PRIRONOR.Spectra.MtRpc.Serializer
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;
    using log4net;

    /// <summary>
    /// The reader only wraps the stream and never disposes it; the caller keeps ownership.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "the stream is not oned by the reader and should therefore not be disposed by the reader.")]
    public partial class SerializerReader
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RpcChannel));
        private readonly BinaryReader _reader;

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Exception type or location does not matter, as long as the program fails")]
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static SerializerReader()
        {
            if (!BitConverter.IsLittleEndian)
            {
                Logger.Fatal("Big endian platforms are not supported");
                throw new Exception("Big endian platforms are not supported");
            }
        }

        public SerializerReader(Stream data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            _reader = new BinaryReader(data);
        }

        public int CurrentPosition
        {
            get { return checked((int) _reader.BaseStream.Position); }
        }

        #region read helpers

        /// <summary>
        /// Reads a nullable custom object written by the writer's Write(ICustomSerializable); the
        /// header must be type 0 with no array flag.
        /// </summary>
        public T Read<T>()
                where T : class, ICustomSerializable, new()
        {
            return Read<T>(null);
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "used by generated code only.")]
        public T Read<T>(Dictionary<byte, Func<ICustomSerializable>> factories)
            where T : class, ICustomSerializable, new()
        {
            try
            {
                // Check returns false when the null flag is set; no hierarchy id follows in that
                // case.
                return Check(0, false)
                               ? ReadCustomType<T>(factories)
                               : default(T);
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public T[] ReadArray<T>()
            where T : ICustomSerializable, new()
        {
            return ReadArray<T>(null);
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "used by generated code only.")]
        public T[] ReadArray<T>(Dictionary<byte, Func<ICustomSerializable>> factories) 
            where T : ICustomSerializable, new()
        {
            return ReadArrayGeneric(0, () => ReadCustomType<T>(factories));
        }

        /// <summary>
        /// Reads the hierarchy id byte and then the object's own fields. Without factories only T
        /// itself is accepted; with factories the id picks the concrete type.
        /// </summary>
        private T ReadCustomType<T>(Dictionary<byte, Func<ICustomSerializable>> factories)
                where T : ICustomSerializable, new()
        {
            var hierarchyId = _reader.ReadByte();
            ICustomSerializable typeInstance;

            if (factories == null)
            {
                typeInstance = new T();
                if (typeInstance.HierarchyId != hierarchyId)
                {
                    throw new SerializationException("the contained type doesn't match the expected one.");
                }
            }
            else
            {
                Func<ICustomSerializable> factory;
                if (!factories.TryGetValue(hierarchyId, out factory))
                {
                    throw new SerializationException("the contained type doesn't match the expected one.");
                }

                // A factory must return an instance assignable to T, or the cast below throws
                // InvalidCastException.
                typeInstance = factory();
            }

            // The object reads its own fields, so their order must match its GetObjectData.
            typeInstance.SetObjectData(this);
            
            return (T) typeInstance;
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        /// <returns>null if null was send</returns>
        public T[] ReadArrayEnum<T>()
                where T : struct
        {
            // Each element is a bare ushort with no per-element header. T's underlying type must
            // be ushort, or the unboxing cast throws InvalidCastException.
            return ReadArrayGeneric(6, () => (T) (object) _reader.ReadUInt16());
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public ulong ReadUInt64()
        {
            try
            {
                Check(15, false);
                return _reader.ReadUInt64();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public long ReadInt64()
        {
            try
            {
                Check(14, false);
                return _reader.ReadInt64();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public uint ReadUInt32()
        {
            try
            {
                Check(13, false);
                return _reader.ReadUInt32();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public int ReadInt32()
        {
            try
            {
                Check(12, false);
                return _reader.ReadInt32();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public ushort ReadUInt16()
        {
            try
            {
                Check(11, false);
                return _reader.ReadUInt16();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public short ReadInt16()
        {
            try
            {
                Check(10, false);
                return _reader.ReadInt16();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public byte ReadUInt8()
        {
            try
            {
                Check(9, false);
                return _reader.ReadByte();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public sbyte ReadInt8()
        {
            try
            {
                Check(8, false);
                return _reader.ReadSByte();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public T ReadEnum<T>()
            where T : struct, IConvertible
        {
            try
            {
                Check(6, false);
                // Unboxing needs T's underlying type to be ushort; an enum on int or byte throws
                // InvalidCastException here.
                return (T) (object) _reader.ReadUInt16();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public double ReadFloat64()
        {
            try
            {
                Check(5, false);
                return _reader.ReadDouble();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public float ReadFloat32()
        {
            try
            {
                Check(4, false);
                return _reader.ReadSingle();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public bool ReadBool()
        {
            try
            {
                Check(7, false);
                return _reader.ReadBoolean();
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        public string ReadString()
        {
            try
            {
                return Check(3, false)
                               ? ReadStringInternal()
                               : null;
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <summary>
        /// Body of a string without its header: a ushort byte count, then that many UTF-8 bytes. A
        /// count of 0 gives an empty string. If fewer bytes remain, ReadBytes returns a shorter
        /// array instead of throwing.
        /// </summary>
        private string ReadStringInternal()
        {
            var length = _reader.ReadUInt16();
            var data = _reader.ReadBytes(length);
            return Encoding.UTF8.GetString(data, 0, data.Length);
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        /// <returns>null if null was send</returns>
        public string[] ReadArrayString()
        {
            // Elements carry no header or null flag of their own, so a null element written by the
            // writer comes back as an empty string.
            return ReadArrayGeneric(3, ReadStringInternal);
        }

        /// <summary>
        /// Returns null when the array header carries the null flag. It reads exactly size
        /// elements, where size is at most 255 because the count is a single byte.
        /// </summary>
        private TType[] ReadArrayGeneric<TType>(byte typeHeader, Func<TType> reader)
        {
            try
            {
                var size = CheckArray(typeHeader);
                if (size < 0)
                {
                    return null;
                }
                var values = new TType[size];
                for (var i = 0; i < size; i++)
                {
                    values[i] = reader();
                }
                return values;
            }
            catch (EndOfStreamException)
            {
                throw new SerializationException("End of data reached");
            }
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        private int CheckArray(byte expectedType)
        {
            // The element count is one byte, so arrays hold 0 to 255 elements. -1 marks a null
            // array.
            return Check(expectedType, true)
                           ? _reader.ReadByte()
                           : -1;
        }

        /// <exception cref="EndOfStreamException">if an attempt is made to read past the end of the stream.</exception>
        /// <returns>false if null was send</returns>
        private bool Check(byte expectedType, bool isArrayExpected)
        {
            var info = _reader.ReadByte();
            var type = info & 31;
            if (type != expectedType)
            {
                // The message shows the whole header byte, flags included, not just the masked
                // type.
                throw new SerializationException(string.Format("Unexpected type '{0}' expected '{1}'", info, expectedType));
            }
            if (((info & 128) > 0) != isArrayExpected)
            {
                throw new SerializationException(string.Format("Expected array of {0}", expectedType));
            }
            if ((info & 32) > 0)
            {
                throw new SerializationException("Format not supported");
            }

            // The null flag is checked last, so a null value must still carry the correct type and
            // array bits.
            return (info & 64) <= 0;
        }

        #endregion
    }
}
