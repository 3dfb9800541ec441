/*
 * Wraps a single DraftShieldState as a notification message. Serialization, equality and hashing
 * each hand the nested object to the writer, reader or helper classes, so the message adds no data
 * of its own. Its behavior therefore follows what those calls do with DraftShieldState.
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
    public class DraftShieldStateChangedNotification : ICustomSerializable
    {
        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DraftShieldState DraftShieldState { get; set; }

        /// <summary cref="System.Object.Equals(System.Object)" />
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // A null argument, or an object that is not this notification type or a subclass,
            // returns false. A GetDraftShieldStateReply holding the same state is also rejected
            // here.
            var typedObj = obj as DraftShieldStateChangedNotification;
            if (typedObj == null)
            {
                return false;
            }

            // Identical references return true without touching the nested state.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // This call binds to the protected overload, because typedObj is statically typed as
            // DraftShieldStateChangedNotification.
            return this.Equals(typedObj);
        }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(DraftShieldStateChangedNotification typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            // The one comparison goes through EqualsHelper with both nested DraftShieldState
            // references. The result, including the case where either reference is null, depends
            // on what that helper does with them.
            if (!EqualsHelper.Equals<DraftShieldState>(this.DraftShieldState, typedObject.DraftShieldState))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Computes the hash code for this DraftShieldStateChangedNotification.
        /// </summary>
        /// <returns>A non-zero int32 that is used as hash code in the System.Collections.Generic.Dictionary collection.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hashCode = 17;
            // Casting to object selects HashCodeHelper's object overload. The result is 17 * 23 +
            // h = 391 + h, where h is the value that overload returns for the nested state.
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
             // A single write of the whole nested state, paired with the single
             // Read<DraftShieldState> in SetObjectData.
             writer.Write(this.DraftShieldState);
         }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
             // The property is replaced by the object that the reader returns, so any
             // DraftShieldState instance held earlier is dropped from this message rather than
             // updated in place.
             this.DraftShieldState = reader.Read<DraftShieldState>();
         }
    }
}
