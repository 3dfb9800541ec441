/*
 * Holds one string that a device attached to the gateway has sent. GetObjectData writes it with a
 * bound of 1024 and SetObjectData reads it back. Equals and GetHashCode both pass the string
 * through the framework helpers, so they agree on when two notifications match.
 */
using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{

    ///<Summary>Notifies when a device attached to the gateway sends some text to the gateway.</Summary>
    public class TextDeviceNotification: ICustomSerializable
    {
        ///<Summary>Received string from the device.</Summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string StringFromDevice
        { get; set; }


        /// <summary>
        /// Null or a different type returns false first. The same instance then returns true
        /// without comparing the string.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typed = obj as TextDeviceNotification;
            if (typed == null)
                return false;
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;
            return Equals(typed);
        }


        /// <summary>
        /// The whole of equality is the one string, compared through EqualsHelper.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(TextDeviceNotification typedObject)
        {
            if (typedObject == null)
                return false;

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(StringFromDevice, typedObject.StringFromDevice))
                return false;


            return true;
        }


        /// <summary>
        /// The result is 17*23 plus the helper hash of the string. A helper hash of 0 gives 391.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(StringFromDevice);
            return hash;
        }

        /// <summary>
        /// This type reports 0. Derived types may override the value.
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
        /// The 1024 travels with the string to the writer. The read side supplies no bound.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]		
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
			//Serialize StringFromDevice
			writer.Write(StringFromDevice, 1024);
		}

        /// <summary>
        /// The string is the only field, so it is the only value read back from the stream.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
			//Deserialize StringFromDevice
			StringFromDevice = reader.ReadString();
        }
    }

}
