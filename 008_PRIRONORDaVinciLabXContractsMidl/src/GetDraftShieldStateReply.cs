/*
 * Carries one DraftShieldState as a reply message. Its Equals, GetHashCode, GetObjectData and
 * SetObjectData each pass the nested object to the helper, writer or reader in a single call. It
 * has the same shape as DraftShieldStateChangedNotification but is a separate type, so the as cast
 * in Equals keeps an instance of one from ever equaling an instance of the other.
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
    public class GetDraftShieldStateReply : ICustomSerializable
    {
        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DraftShieldState DraftShieldState { get; set; }

        /// <summary cref="System.Object.Equals(System.Object)" />
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // Null and objects of other types, including the notification type that holds the same
            // payload, fail this cast and return false.
            var typedObj = obj as GetDraftShieldStateReply;
            if (typedObj == null)
            {
                return false;
            }

            // A same-reference shortcut that skips the nested comparison.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // Resolves to the protected overload, because typedObj is statically a
            // GetDraftShieldStateReply.
            return this.Equals(typedObj);
        }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(GetDraftShieldStateReply typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            // Equality rests entirely on what EqualsHelper returns for the two nested
            // DraftShieldState references.
            if (!EqualsHelper.Equals<DraftShieldState>(this.DraftShieldState, typedObject.DraftShieldState))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Computes the hash code for this GetDraftShieldStateReply.
        /// </summary>
        /// <returns>A non-zero int32 that is used as hash code in the System.Collections.Generic.Dictionary collection.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hashCode = 17;
            // The object overload is chosen by the cast. With the nested hash written as h, the
            // reply hashes to 391 + h under unchecked arithmetic.
            hashCode = hashCode * 23 + HashCodeHelper.GetHashCode((object)this.DraftShieldState);

            return hashCode;
        }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId => 0;  // NOTE: Hierarchy ID of base structures is allways 0

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
             // The only value written; its single counterpart is the Read<DraftShieldState> in
             // SetObjectData.
             writer.Write(this.DraftShieldState);
         }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
             // Assignment swaps in the object returned by the reader; the previous
             // DraftShieldState reference, if there was one, is no longer held by this reply.
             this.DraftShieldState = reader.Read<DraftShieldState>();
         }
    }
}
