/*
 * Holds the list of peripheral devices connected to the gateway so that the MtRpc serializer can
 * write it out and build it back. GetObjectData writes the one array with a bound of 20, and
 * SetObjectData reads it back from the same position. Equality and hashing both pass that array
 * through the framework helpers, so the helpers decide when two notifications match.
 */
using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class GetConnectedPeripheralsNotification: ICustomSerializable
    {
        ///<summary>Notifications occur when a new device is connected to or already disconnected from the system. This structure contains a list (up to 20) of connected physical devices to the gateway.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PeripheralDevice[] ConnectedPeripherals
        { get; set; }
        
        
        /// <summary>
        /// The type test comes first, so a null argument or an object of another type returns
        /// false. Only then does the reference check skip the field comparison when obj is this
        /// very instance.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typed = obj as GetConnectedPeripheralsNotification;
            if (typed == null)
                return false;
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;
            return Equals(typed);
        }


        /// <summary>
        /// This overload is protected, so only this class and derived classes call it. Its own null
        /// check covers a derived class that calls it directly.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(GetConnectedPeripheralsNotification typedObject)
        {
            if (typedObject == null)
                return false;

            // Any field compared here must also feed GetHashCode, so that equal objects keep equal
            // hashes.
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(ConnectedPeripherals, typedObject.ConnectedPeripherals))
                return false;
        
            return true;
        }


        /// <summary>
        /// The hash is seeded with 17, and each field is folded in as hash*23 + fieldHash. With one
        /// field the result is 391 plus the helper's hash of the array; for example, a helper hash
        /// of 5 gives 396.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(ConnectedPeripherals);
            return hash;
        }

        /// <summary>
        /// The property is virtual so a derived type can report another value. This type returns 0.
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
        /// The 20 sent with the array matches the "up to 20" devices in the property summary. The
        /// read side passes no such bound.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]		
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
			//Serialize ConnectedPeripherals
			writer.Write(ConnectedPeripherals, 20);
		}

        /// <summary>
        /// The array is read back from the place GetObjectData wrote it. If a field is added, both
        /// methods must change in the same order.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
			//Deserialize ConnectedPeripherals
			ConnectedPeripherals = reader.ReadArray<PeripheralDevice>();
        }
    }
}
