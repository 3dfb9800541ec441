using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{ 
    public class BalanceStatusInfo :  ICustomSerializable  
        {
           /// <summary>
        /// GWP指示
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsGwpModeEnabled { get; set; }

            #region Serialize

        #region Compare 

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        /// <param name="obj">The typedObject to compare with the current typedObject. </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as BalanceStatusInfo;
            if (typedObject == null)
            {
                return false;
            }
                
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }
            
            return Equals(typedObject);
        }

        /// <summary>
        /// Returns true if this and other have the same content.
        /// </summary>
        /// <param name="typedObject">The other object.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(BalanceStatusInfo typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (IsGwpModeEnabled != typedObject.IsGwpModeEnabled)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>The hash value generated for this instance.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hashCode =  17;
            hashCode = hashCode * 23 + IsGwpModeEnabled.GetHashCode();
            return hashCode;
        }
        #endregion

        /// <summary>
        /// The MTDV data hierarchy id. An application could use this value to serialize the actual object type on the client.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// Gets object parameters to serialize them.
        /// </summary>
        /// <param name="writer">Provides methods to serialize.</param>
    
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
           writer.Write(IsGwpModeEnabled);
        }

        /// <summary>
        /// Sets object parameters after they were deserialized.
        /// </summary>
        /// <param name="reader">Provides methods to deserialize.</param>
    
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            IsGwpModeEnabled = reader.ReadBool();
        }
        #endregion
    }
}
