using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{ 
    public class MaintenanceData :  ICustomSerializable  
        {
           /// <summary>
        /// 上次维护时间
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime LastServiceDate { get; set; }

        /// <summary>
        /// 下次维护时间
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime NextServiceDate { get; set; }

        /// <summary>
        /// 上次内校成功时间
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime LastSuccessfulInternalAdjustment { get; set; }

        /// <summary>
        /// 上次外校成功时间
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime LastSuccessfulExternalAdjustment { get; set; }

        /// <summary>
        /// 天平启动至今时长
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int SecondsSincePowerUp { get; set; }

        #region Serialize
    
        #region Compare

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        /// <param name="obj">The typedObject to compare with the current typedObject. </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as MaintenanceData;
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
        protected bool Equals(MaintenanceData typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(LastServiceDate, typedObject.LastServiceDate))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(NextServiceDate, typedObject.NextServiceDate))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(LastSuccessfulInternalAdjustment, typedObject.LastSuccessfulInternalAdjustment))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(LastSuccessfulExternalAdjustment, typedObject.LastSuccessfulExternalAdjustment))
            {
                return false;
            }

            if (SecondsSincePowerUp != typedObject.SecondsSincePowerUp)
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
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(LastServiceDate));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(NextServiceDate));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(LastSuccessfulInternalAdjustment));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(LastSuccessfulExternalAdjustment));
            hashCode = hashCode * 23 + SecondsSincePowerUp.GetHashCode();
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
           writer.Write(LastServiceDate);
           writer.Write(NextServiceDate);
           writer.Write(LastSuccessfulInternalAdjustment);
           writer.Write(LastSuccessfulExternalAdjustment);
           writer.Write(SecondsSincePowerUp);
        }

        /// <summary>
        /// Sets object parameters after they were deserialized.
        /// </summary>
        /// <param name="reader">Provides methods to deserialize.</param>
    
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            LastServiceDate = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime>();
            NextServiceDate = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime>();
            LastSuccessfulInternalAdjustment = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime>();
            LastSuccessfulExternalAdjustment = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime>();
            SecondsSincePowerUp = reader.ReadInt32();
        }
        #endregion
    }
}
