/*
 * Describes one RFID tag under a driver: the driver number, the tag's UID bytes, its type name,
 * its size and its connection state. GetObjectData writes these five fields in that order, with
 * bounds of 10 on the UID and 40 on the type name. SetObjectData reads them back in the same
 * order. Equals and GetHashCode cover the same five fields, and the UID array and the string go
 * through the framework helpers.
 */
using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
   ///<summary>A driver associated with a tag.</summary>
    public class RfidTagInfo: ICustomSerializable
    {
        ///<summary>Driver number the tag reside under.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte Driver
        { get; set; }
        
        ///<summary>Byte array that defines a tag.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] UID
        { get; set; }
        
        ///<summary>Tag type name.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string TypeName
        { get; set; }
        
        ///<summary>Tag size in bytes.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public uint Size
        { get; set; }

        ///<summary>The state of the tag connection.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidTagConnState TagConnState
        { get; set; }
        
        
        /// <summary>
        /// Null or another type returns false before the reference shortcut is tried.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typed = obj as RfidTagInfo;
            if (typed == null)
                return false;
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;
            return Equals(typed);
        }


        /// <summary>
        /// The byte, the uint and the enum compare by value, and the UID bytes and TypeName go to
        /// EqualsHelper. The comparison stops at the first difference.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RfidTagInfo typedObject)
        {
            if (typedObject == null)
                return false;

            if (!Driver.Equals(typedObject.Driver))
                return false;

            // UID is a byte array, so the helper, not the array's own reference, decides whether
            // two tags match.
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(UID, typedObject.UID))
                return false;

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(TypeName, typedObject.TypeName))
                return false;

            if (!Size.Equals(typedObject.Size))
                return false;

            if (!TagConnState.Equals(typedObject.TagConnState))
                return false;
        
            return true;
        }


        /// <summary>
        /// Five fields are folded in as hash*23 + fieldHash. Driver 1 with the other four hashing
        /// to 0 gives 392, then 9016, then 207368, then 4769464.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + Driver.GetHashCode();
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(UID);
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(TypeName);
            hash = hash * 23 + Size.GetHashCode();
            hash = hash * 23 + TagConnState.GetHashCode();
            return hash;
        }

        /// <summary>
        /// This type returns 0. Derived types may override the value.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// The UID is written with a bound of 10 and TypeName with a bound of 40. The uint Size and
        /// the enum come after them, matching the read sequence.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]		
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
			//Serialize Driver
			writer.Write(Driver);
	
	 		//Serialize UID
			writer.Write(UID, 10);
			//Serialize TypeName
			writer.Write(TypeName, 40);
			
			//Serialize Size
			writer.Write(Size);
			//Serialize TagConnState
			writer.Write(TagConnState);
		}

        /// <summary>
        /// The reads follow the write order exactly. Size is read as a UInt32 because the property
        /// is a uint.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
			//Deserialize Driver
			Driver = reader.ReadUInt8();

            // UID is read as a byte array in second place, right after Driver and before TypeName,
            // to mirror the writes.
            UID = reader.ReadArrayUInt8();
			
			//Deserialize TypeName
			TypeName = reader.ReadString();
			
			//Deserialize Size
			Size = reader.ReadUInt32();

			//Deserialize TagConnState
			TagConnState = reader.ReadEnum<RfidTagConnState>();
        }
    }
}
