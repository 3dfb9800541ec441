/*
 * Carries one bool, IsErrorOnDraftShieldOperation, as an answer message. GetObjectData writes that
 * bool and SetObjectData reads it back, while Equals and GetHashCode look only at that flag. As a
 * result, any two answers with the same flag value are equal and share a hash.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication;
using PRIRONOR.Spectra.Communication.Validation;
using PRIRONOR.Spectra.Diagnostics;
using PRIRONOR.Spectra.MtRpc.Helpers;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    /// <summary/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class OnDraftShieldOperationFinishedAnswer : ICustomSerializable
    {
        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsErrorOnDraftShieldOperation { get; set; }

        /// <summary cref="System.Object.Equals(System.Object)" />
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // The as cast turns both a null argument and an object of another type into null, so
            // those cases return false.
            var typedObj = obj as OnDraftShieldOperationFinishedAnswer;
            if (typedObj == null)
            {
                return false;
            }

            // The reference check comes after the null check, so it only ever sees a non-null
            // argument of this type.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // typedObj's static type routes this call to the protected overload.
            return this.Equals(typedObj);
        }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(OnDraftShieldOperationFinishedAnswer typedObject)
        {
            // A guard for derived classes, which can reach the protected overload directly with
            // null.
            if (typedObject == null)
            {
                return false;
            }

            // The flag is the only state, so this one comparison decides equality.
            if (this.IsErrorOnDraftShieldOperation != typedObject.IsErrorOnDraftShieldOperation)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Computes the hash code for this OnDraftShieldOperationFinishedAnswer.
        /// </summary>
        /// <returns>A non-zero int32 that is used as hash code in the System.Collections.Generic.Dictionary collection.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hashCode = 17;
            // A true flag hashes to 1 and a false flag to 0, so the result is 17 * 23 + 1 = 392
            // for an error and 391 otherwise. That makes these two the only hash values this type
            // can produce.
            hashCode = hashCode * 23 + this.IsErrorOnDraftShieldOperation.GetHashCode();

            return hashCode;
        }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId => 0;  // NOTE: Hierarchy ID of base structures is allways 0

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
             // The whole message is this one bool; it pairs with the single ReadBool in
             // SetObjectData.
             writer.Write(this.IsErrorOnDraftShieldOperation);
         }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
             // The read restores the flag written by GetObjectData. Adding a property would
             // require a matching write and read in the same position in both methods.
             this.IsErrorOnDraftShieldOperation = reader.ReadBool();
         }
    }
}
