namespace PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated
{
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    /// <summary>
    /// WeighingDisplay message definition
    /// </summary>
    public class CustomUnitProperties : ICustomSerializable
    {
        /// <summary>
        /// ID of the custom unit
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit Unit { get; set; }
        
        /// <summary>
        /// Name of the custom unit
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Name { get; set; }

        #region IEquatable implementation
        
        /// <summary>
        /// <see cref="Object" cref="Object"/>
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            CustomUnitProperties typedObject = obj as CustomUnitProperties;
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
        /// <see cref="IEquatable{T}" cref="IEquatable{T}"/>
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(CustomUnitProperties typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.Unit != typedObject.Unit)
            {
                return false;
            }
            
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.Name, typedObject.Name))
            {
                return false;
            }
            
            return true;
        }
        
        /// <summary>
        /// <see cref="Object" cref="Object"/>
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hashCode = 17;

            hashCode = hashCode * 23 + this.Unit.GetHashCode();
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.Name);
            return hashCode;
        }
        #endregion
        #region ICustomSerializable Members

        /// <summary>
        /// The hierarchy id is used to distinguish different inheriting types of Spectra.CustomSerializable objects. It is
        /// added to the very front of method SerializeDataWithoutLength().
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        /// <summary>
        /// See interface.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            writer.Write(this.Unit);
            writer.Write(this.Name, 7);
        }

        /// <summary>
        /// Recreates the object with the given data.
        ///
        /// The buffer starts right behind the hierarchy id.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.Unit = reader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit>();
            this.Name = reader.ReadString();
        }
        #endregion
        #region Default constructor
        
        /// <summary>
        /// Default constructor, that initializes members without a default value.
        /// </summary>
        public CustomUnitProperties()
        {
            this.Name = string.Empty;
        }
        #endregion
        #region Generated ToString() method
        
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that contains all the data fields.</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unit: {0}, Name: {1}", this.Unit, this.Name);
        }
        #endregion
    }
}
