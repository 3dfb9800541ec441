namespace PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger
{
    #region Using directives

    using System;

    using PRIRONOR.Spectra.MtRpc.Serializer;

    #endregion

    /// <summary> 
    ///  Describes position and status of a vial on the sample changer
    ///  @param Position : indicates the position of the vial in the SampleChanger
    ///  @param Status : indicates the status of the vial
    /// </summary>
    public class PositionAndStatus : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        /// <summary>
        /// position in sample changer
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte Position { get; set;}

        /// <summary>
        /// status
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public VialPositionStatus Status { get; set;}

        /// <summary>
        /// Equals method to compare structure
        /// </summary>
        /// <returns>True if both structure are equal, false if they are not</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {  
            // A null or non-PositionAndStatus argument yields null here, so both cases are
            // rejected by the check below.
            PositionAndStatus typedObject = obj as PositionAndStatus;

            if (typedObject == null)
            {
                return false;
            }
            
            if(Object.ReferenceEquals(this, obj)) return true;
            
            // Delegates to the typed overload so that value comparison lives in one place.
            return this.Equals(typedObject);
        }

        /// <summary>
        /// Equals method to compare structure
        /// </summary>
        /// <returns>True if both structure are equal, false if they are not</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(PositionAndStatus typedObject)
        {           
            if (typedObject == null)
            {
                return false;
            }
            
            // Equality is by value on Position and Status only, matching the fields used in
            // GetHashCode.
            if (this.Position != typedObject.Position)
                return false;
            
            if (this.Status != typedObject.Status)
                return false;
            
            return true;
        }

                
        /// <summary>
        /// Hash code Calculation
        /// </summary>
        /// <returns>Calculated Hash Code</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Int32 GetHashCode()
        {
            // Overflow during the multiply-add must wrap rather than throw, even in a checked
            // build.
            unchecked 
            {
                Int32 result = 17;
                // Classic 17/23 combine; for example Position 3 gives 17*23+3 = 394 before Status
                // is mixed in.
                result = result * 23 + this.Position.GetHashCode();
                result = result * 23 + this.Status.GetHashCode();
                
                return result;
            }
        }

        /// <summary>
        /// Structure Id accesser
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId 
        { 
            // Zero is returned for this base structure; derived types may override it to identify
            // themselves.
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Get structure from <seealso cref="SerializerWriter"/>
        /// </summary>
        /// <param name="writer">Serializer writer</param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            // Field order here is the wire order and must match SetObjectData exactly, Position
            // then Status.
            writer.Write(Position);
            writer.Write((Enum)Status);
        }

        /// <summary>
        /// Set structure from <seealso cref="SerializerReader"/>
        /// </summary>
        /// <param name="reader">Serializer Reader</param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            // Reads in the same order GetObjectData writes; swapping these lines would misread the
            // stream.
            Position = reader.ReadUInt8();
            Status = reader.ReadEnum<VialPositionStatus>();
        }
    }
}
