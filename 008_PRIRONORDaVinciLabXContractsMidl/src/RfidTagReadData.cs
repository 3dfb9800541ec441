/*
 * Carries the outcome of one tag read: the driver, the command state, the tag bytes and the
 * request id the result answers. GetObjectData writes these four in that order and caps TagData at
 * 128. SetObjectData reads them back in the same order. Equals compares all four fields and
 * GetHashCode mixes them, with the byte array going through the framework helpers.
 */
using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class RfidTagReadData: ICustomSerializable
    {
        ///<summary>Driver that exist in the specific reader  device.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte Driver
        { get; set; }
        
        ///<summary>Read tag operation result. </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidCommandState CommandState
        { get; set; }
        
        ///<summary>Contains the actual tag data. </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] TagData
        { get; set; }
        
        ///<summary>ID defines the read request ID. By this ID one could associate notification answers with read request. </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int RequestId
        { get; set; }
        
        
        /// <summary>
        /// A null or foreign argument returns false. The same instance returns true without
        /// comparing fields.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typed = obj as RfidTagReadData;
            if (typed == null)
                return false;
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;
            return Equals(typed);
        }


        /// <summary>
        /// RequestId takes part in equality, so two reads that return the same bytes for different
        /// requests do not compare equal.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RfidTagReadData typedObject)
        {
            if (typedObject == null)
                return false;

            if (!Driver.Equals(typedObject.Driver))
                return false;

            if (!CommandState.Equals(typedObject.CommandState))
                return false;

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(TagData, typedObject.TagData))
                return false;

            if (!RequestId.Equals(typedObject.RequestId))
                return false;
        
            return true;
        }


        /// <summary>
        /// Driver 2 with the other three fields hashing to 0 gives 393, then 9039, then 207897,
        /// then 4781631.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + Driver.GetHashCode();
            hash = hash * 23 + CommandState.GetHashCode();
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(TagData);
            hash = hash * 23 + RequestId.GetHashCode();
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
        /// TagData is passed with a bound of 128, and RequestId is written last, as an Int32.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]		
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
			//Serialize Driver
			writer.Write(Driver);
			
			//Serialize CommandState
			writer.Write(CommandState);
	
	 		//Serialize TagData
			writer.Write(TagData, 128);
			//Serialize RequestId
			writer.Write(RequestId);
		}

        /// <summary>
        /// Each read takes the field GetObjectData wrote at that position. RequestId is read last
        /// with ReadInt32, to match the int property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
			//Deserialize Driver
			Driver = reader.ReadUInt8();
			
			//Deserialize CommandState
			CommandState = reader.ReadEnum<RfidCommandState>();
            // TagData comes back as a byte array in third place, between CommandState and
            // RequestId.
            TagData = reader.ReadArrayUInt8();
			
			//Deserialize RequestId
			RequestId = reader.ReadInt32();
        }
    }
}
