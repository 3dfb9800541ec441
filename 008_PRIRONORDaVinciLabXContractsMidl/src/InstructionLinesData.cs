namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Collections;
    using global::PRIRONOR.Spectra.BaseFramework;
    using global::PRIRONOR.Spectra.MtRpc;
    using global::PRIRONOR.Spectra.MtRpc.Serializer;
    /// <summary>
    /// This namespace contains LabX services and enumerations.
    /// </summary>
    public class InstructionLinesData : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        #region Public Fields
        /// <summary>
        /// Short text which indicates what the user has to do.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Header
        {
            get; set;
        }
    
        /// <summary>
        /// More detailed text which provides additional information about the requested instruction.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Message
        {
            get; set;
        }
        #endregion // Public Fields

        #region EQUAL & HASH

        /// <summary>
        /// Returns whether the parameter is an object of the type InstructionLinesData and whether it is equal to the current instance.
        /// </summary>
        /// <param name="obj">The object which should be compared.</param>
        /// <returns>True if the parameter o is an InstructionLinesData object and it is equal to the current instance, otherwise false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // Returns false for null or for any object that is not an InstructionLinesData. The
            // reference check afterwards only skips the field comparison.
            InstructionLinesData typedObject = obj as InstructionLinesData;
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
        /// Returns whether the parameter is an object of the type InstructionLinesData and whether it is equal to the current instance.
        /// </summary>
        /// <param name="typedObject">The typedObject which should be compared.</param>
        /// <returns>True if the parameter is an InstructionLinesData object and it is equal to the current instance, otherwise false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(InstructionLinesData typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            // Both fields must match for equality; the helper compares them and its rules decide
            // how null values compare.
            if (!Spectra.BaseFramework.EqualsHelper.Equals(Header, typedObject.Header))
            {
                return false;
            }
            if (!Spectra.BaseFramework.EqualsHelper.Equals(Message, typedObject.Message))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the hash code of the InstructionLinesData according to its member values. 
        /// </summary>
        /// <returns>The hash code of the InstructionLinesData according to its member values.</returns> 
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            // The hash starts at 17 and is multiplied by 23 before each field is added. For
            // example, field hashes 1 and 2 give (17*23+1)*23+2 = 9018. The sum can overflow,
            // which wraps in an unchecked context. Only the fields used by Equals feed the hash.
            int hashCode = 17;
            hashCode = hashCode * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(Header);
            hashCode = hashCode * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(Message);
            return hashCode;
        }
        #endregion // EQUAL & HASH

        #region ICustomSerializable Members

        /// <inheritdoc />
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0x00;
            }
        }

        /// <inheritdoc />
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            // Each string is written with a limit of 1024. SetObjectData must read the fields back
            // in the same order: Header first, then Message.
            writer.Write(this.Header, 1024);
            writer.Write(this.Message, 1024);
        }

        /// <inheritdoc />
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.Header = reader.ReadString();
            this.Message = reader.ReadString();
        }
        #endregion // ICustomSerializable Members
    }
}
