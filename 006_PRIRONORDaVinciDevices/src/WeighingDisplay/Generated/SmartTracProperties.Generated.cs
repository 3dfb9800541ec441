namespace PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated
{
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    /// <summary>
    /// Smart trac properties.
    /// </summary>
    public class SmartTracProperties : ICustomSerializable
    {
        /// <summary>
        /// Tolerance type.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ToleranceMode Mode { get; set; }
        
        /// <summary>
        /// Unit in which display is working.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit Unit { get; set; }
        
        /// <summary>
        /// Display nominal value in selected unit.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string NominalValueInDisplayUnit { get; set; }
        
        /// <summary>
        /// Nominal value in kg.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string NominalValue { get; set; }
        
        /// <summary>
        /// Start value in kg.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string StartValue { get; set; }
        
        /// <summary>
        /// End value in kg.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string EndValue { get; set; }
        
        /// <summary>
        /// Lower tolerance in kg.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string LowerTolerance { get; set; }
        
        /// <summary>
        /// Upper tolerance in kg.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string UpperTolerance { get; set; }
        
        /// <summary>
        /// Lower tolerance in display unit.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string LowerToleranceInDisplayUnit { get; set; }
        
        /// <summary>
        /// Upper tolerance in display unit.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string UpperToleranceInDisplayUnit { get; set; }

        #region IEquatable implementation
        
        /// <summary>
        /// <see cref="Object" cref="Object"/>
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            SmartTracProperties typedObject = obj as SmartTracProperties;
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
        protected bool Equals(SmartTracProperties typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.Mode != typedObject.Mode)
            {
                return false;
            }
            
            if (this.Unit != typedObject.Unit)
            {
                return false;
            }
            
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.NominalValueInDisplayUnit, typedObject.NominalValueInDisplayUnit))
            {
                return false;
            }
            
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.NominalValue, typedObject.NominalValue))
            {
                return false;
            }
            
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.StartValue, typedObject.StartValue))
            {
                return false;
            }
            
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.EndValue, typedObject.EndValue))
            {
                return false;
            }
            
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.LowerTolerance, typedObject.LowerTolerance))
            {
                return false;
            }
            
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.UpperTolerance, typedObject.UpperTolerance))
            {
                return false;
            }
            
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.LowerToleranceInDisplayUnit, typedObject.LowerToleranceInDisplayUnit))
            {
                return false;
            }
            
            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.UpperToleranceInDisplayUnit, typedObject.UpperToleranceInDisplayUnit))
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

            hashCode = hashCode * 23 + this.Mode.GetHashCode();
            hashCode = hashCode * 23 + this.Unit.GetHashCode();
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.NominalValueInDisplayUnit);
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.NominalValue);
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.StartValue);
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.EndValue);
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.LowerTolerance);
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.UpperTolerance);
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.LowerToleranceInDisplayUnit);
            hashCode = hashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.UpperToleranceInDisplayUnit);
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
            writer.Write(this.Mode);
            writer.Write(this.Unit);
            writer.Write(this.NominalValueInDisplayUnit, 12);
            writer.Write(this.NominalValue, 12);
            writer.Write(this.StartValue, 12);
            writer.Write(this.EndValue, 12);
            writer.Write(this.LowerTolerance, 12);
            writer.Write(this.UpperTolerance, 12);
            writer.Write(this.LowerToleranceInDisplayUnit, 12);
            writer.Write(this.UpperToleranceInDisplayUnit, 12);
        }

        /// <summary>
        /// Recreates the object with the given data.
        ///
        /// The buffer starts right behind the hierarchy id.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.Mode = reader.ReadEnum<ToleranceMode>();
            this.Unit = reader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit>();
            this.NominalValueInDisplayUnit = reader.ReadString();
            this.NominalValue = reader.ReadString();
            this.StartValue = reader.ReadString();
            this.EndValue = reader.ReadString();
            this.LowerTolerance = reader.ReadString();
            this.UpperTolerance = reader.ReadString();
            this.LowerToleranceInDisplayUnit = reader.ReadString();
            this.UpperToleranceInDisplayUnit = reader.ReadString();
        }
        #endregion
        #region Default constructor
        
        /// <summary>
        /// Default constructor, that initializes members without a default value.
        /// </summary>
        public SmartTracProperties()
        {
            this.NominalValue = string.Empty;
            this.NominalValueInDisplayUnit = string.Empty;
            this.StartValue = string.Empty;
            this.EndValue = string.Empty;
            this.UpperTolerance = string.Empty;
            this.LowerTolerance = string.Empty;
            this.UpperToleranceInDisplayUnit = string.Empty;
            this.LowerToleranceInDisplayUnit = string.Empty;
        }
        #endregion
        #region Generated ToString() method
        
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that contains all the data fields.</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Mode: {0}, Unit: {1}, NominalValueInDisplayUnit: {2}, NominalValue: {3}, StartValue: {4}, EndValue: {5}, LowerTolerance: {6}, UpperTolerance: {7}, LowerToleranceInDisplayUnit: {8}, UpperToleranceInDisplayUnit: {9}", this.Mode, this.Unit, this.NominalValueInDisplayUnit, this.NominalValue, this.StartValue, this.EndValue, this.LowerTolerance, this.UpperTolerance, this.LowerToleranceInDisplayUnit, this.UpperToleranceInDisplayUnit);
        }
        #endregion
    }
}
