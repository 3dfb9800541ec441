/*
 * Describes one RFID reader: its device number, its name, its list of drivers and its reader type.
 * GetObjectData writes those four in that order, with bounds of 1024 on the name and 255 on the
 * driver array. SetObjectData reads them back in the same order. Equals and GetHashCode cover the
 * same four fields, with the string and the array going through the framework helpers.
 */
using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class RfidDeviceInfo: ICustomSerializable
    {
        ///<summary>The device number (node in hardware), required in reader API calls.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte DeviceNumber
        { get; set; }
        
        ///<summary>Device name (serial number or MAC address).</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Name
        { get; set; }

        ///<summary>List of device drivers.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidDriverInfo[] Drivers
        { get; set; }

        ///<summary>Reader type.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidReaderType ReaderType
        { get; set; }
        
        
        /// <summary>
        /// Null or a non-RfidDeviceInfo argument returns false. A same-instance argument returns
        /// true without a field walk.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typed = obj as RfidDeviceInfo;
            if (typed == null)
                return false;
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;
            return Equals(typed);
        }


        /// <summary>
        /// The byte and the enum compare by value, while Name and Drivers go to EqualsHelper. The
        /// first differing field ends the comparison.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RfidDeviceInfo typedObject)
        {
            if (typedObject == null)
                return false;

            if (!DeviceNumber.Equals(typedObject.DeviceNumber))
                return false;

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(Name, typedObject.Name))
                return false;

            // Drivers is an array of RfidDriverInfo. How its elements are matched is left to
            // EqualsHelper.
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(Drivers, typedObject.Drivers))
                return false;

            if (!ReaderType.Equals(typedObject.ReaderType))
                return false;
        
            return true;
        }


        /// <summary>
        /// Four fields are folded in. For DeviceNumber 3 and the other three hashing to 0: 17*23+3
        /// = 394, then 9062, then 208426, then 4793798.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + DeviceNumber.GetHashCode();
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(Name);
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(Drivers);
            hash = hash * 23 + ReaderType.GetHashCode();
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
        /// The byte is written first, then Name capped at 1024, then Drivers capped at 255, then
        /// the enum. DeviceNumber is a byte, and it is read back with ReadUInt8.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]		
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
			//Serialize DeviceNumber
			writer.Write(DeviceNumber);
			
			//Serialize Name
			writer.Write(Name, 1024);
	
	 		//Serialize Drivers
			writer.Write(Drivers, 255);
			//Serialize ReaderType
			writer.Write(ReaderType);
		}

        /// <summary>
        /// The reads follow the write order exactly. A field added to GetObjectData needs a
        /// matching read at the same position here.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
			//Deserialize DeviceNumber
			DeviceNumber = reader.ReadUInt8();
			
			//Deserialize Name
			Name = reader.ReadString();

            // Drivers sits third, between Name and ReaderType, to mirror the write order.
            Drivers = reader.ReadArray<RfidDriverInfo>();

			//Deserialize ReaderType
			ReaderType = reader.ReadEnum<RfidReaderType>();
        }
    }
}
