/*
 * Carries the settings and tag state of one RFID driver: its number, name, carrier frequency,
 * protocol, scanning mode and tag connection state. GetObjectData writes these six fields in that
 * order and caps the name at 32. SetObjectData reads them back in the same order. Equals checks
 * all six, GetHashCode mixes all six, and the string goes through the framework helpers while the
 * byte and enums compare by value.
 */
using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
   ///<summary>A driver number, requester of RFID activity. Each device number could handle several requests from different drivers.</summary>
    public class RfidDriverInfo: ICustomSerializable
    {
        ///<summary>A driver number, requester of RFID activity.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte Driver
        { get; set; }
        
        ///<summary>Driver name.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Name
        { get; set; }

        ///<summary>Carrier frequency.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidCarrierFrequency CarrierFrequency
        { get; set; }
        
        ///<summary>Tag protocol.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidProtocol Protocol
        { get; set; }
        
        ///<summary>Scanning mode.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidScanningMode ScanningMode
        { get; set; }
        
        ///<summary>Tag connection state for the driver.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidTagConnState TagConnState
        { get; set; }
        
        
        /// <summary>
        /// The `as` cast rejects null and other types with false. The reference check then skips
        /// the six-field walk for the same instance.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typed = obj as RfidDriverInfo;
            if (typed == null)
                return false;
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;
            return Equals(typed);
        }


        /// <summary>
        /// The fields are compared in write order, and the method returns false at the first
        /// mismatch.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RfidDriverInfo typedObject)
        {
            if (typedObject == null)
                return false;

            if (!Driver.Equals(typedObject.Driver))
                return false;

            // Name is the only reference-typed field, so it alone goes through EqualsHelper.
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(Name, typedObject.Name))
                return false;

            if (!CarrierFrequency.Equals(typedObject.CarrierFrequency))
                return false;

            if (!Protocol.Equals(typedObject.Protocol))
                return false;

            if (!ScanningMode.Equals(typedObject.ScanningMode))
                return false;

            if (!TagConnState.Equals(typedObject.TagConnState))
                return false;
        
            return true;
        }


        /// <summary>
        /// With six fields the running value can pass int.MaxValue. If every field hashes to 0, the
        /// result is 17*23^6 = 2516610113. In an unchecked context, the C# default, that wraps to
        /// -1778357183. Any value is still consistent, because equal objects fold the same numbers.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + Driver.GetHashCode();
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(Name);
            hash = hash * 23 + CarrierFrequency.GetHashCode();
            hash = hash * 23 + Protocol.GetHashCode();
            hash = hash * 23 + ScanningMode.GetHashCode();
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
        /// Name is capped at 32 here, far below the 1024 used for names in RfidDeviceInfo. The four
        /// enums follow it in the same order SetObjectData reads them.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]		
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
			//Serialize Driver
			writer.Write(Driver);
			
			//Serialize Name
			writer.Write(Name, 32);
			
			//Serialize CarrierFrequency
			writer.Write(CarrierFrequency);
			
			//Serialize Protocol
			writer.Write(Protocol);
			
			//Serialize ScanningMode
			writer.Write(ScanningMode);
			//Serialize TagConnState
			writer.Write(TagConnState);
		}

        /// <summary>
        /// The reads mirror the writes one for one: a byte, a string and four enums. The enum reads
        /// are typed, so each one must line up with the enum written at that position.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
			//Deserialize Driver
			Driver = reader.ReadUInt8();
			
			//Deserialize Name
			Name = reader.ReadString();
			
			//Deserialize CarrierFrequency
			CarrierFrequency = reader.ReadEnum<RfidCarrierFrequency>();
			
			//Deserialize Protocol
			Protocol = reader.ReadEnum<RfidProtocol>();
			
			//Deserialize ScanningMode
			ScanningMode = reader.ReadEnum<RfidScanningMode>();

			//Deserialize TagConnState
			TagConnState = reader.ReadEnum<RfidTagConnState>();
        }
    }
}
