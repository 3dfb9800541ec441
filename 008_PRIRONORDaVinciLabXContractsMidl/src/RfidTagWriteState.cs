/*
 * Reports the state of a tag write: the driver, the command state and the id of the write request
 * it answers. GetObjectData writes these three fields in that order, and SetObjectData reads them
 * back in the same order. Equals and GetHashCode both use all three fields, and each of them
 * compares by value, since none is a reference type.
 */
using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
   ///<summary>Notifies the caller about the write progress.</summary>
    public class RfidTagWriteState: ICustomSerializable
    {
        ///<summary>Driver that exist in the specific reader  device.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte Driver
        { get; set; }
        
        ///<summary>Write tag operation result. </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidCommandState CommandState
        { get; set; }

        ///<summary>ID defines the write request ID. By this ID one could associate notification answers with the write request. </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int RequestId
        { get; set; }
        
        
        /// <summary>
        /// The cast handles null and other types by returning false. The reference test skips field
        /// checks for the same instance.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typed = obj as RfidTagWriteState;
            if (typed == null)
                return false;
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;
            return Equals(typed);
        }


        /// <summary>
        /// The byte, the enum and the int compare by value. RequestId being part of equality keeps
        /// states from different write requests distinct.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RfidTagWriteState typedObject)
        {
            if (typedObject == null)
                return false;

            if (!Driver.Equals(typedObject.Driver))
                return false;

            if (!CommandState.Equals(typedObject.CommandState))
                return false;

            if (!RequestId.Equals(typedObject.RequestId))
                return false;
        
            return true;
        }


        /// <summary>
        /// For Driver 2, a CommandState hashing to 0 and RequestId 5: 17*23+2 = 393, then 9039,
        /// then 9039*23+5 = 207902.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + Driver.GetHashCode();
            hash = hash * 23 + CommandState.GetHashCode();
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
        /// There is no array or string here, so no bounds are passed. The three values are written
        /// in the order SetObjectData expects them.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]		
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
			//Serialize Driver
			writer.Write(Driver);
			
			//Serialize CommandState
			writer.Write(CommandState);
	
	 		//Serialize RequestId
			writer.Write(RequestId);
		}

        /// <summary>
        /// The reads mirror the writes: a byte, then an enum, then an Int32. Changing the order on
        /// one side only would mix up the fields.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
			//Deserialize Driver
			Driver = reader.ReadUInt8();
			
			//Deserialize CommandState
			CommandState = reader.ReadEnum<RfidCommandState>();
			
			//Deserialize RequestId
			RequestId = reader.ReadInt32();
        }
    }
}
