/*
 * Snapshot of three draft shield sides, held in 18 properties. The right and left sides each have
 * a tare/zero flag plus a controllable flag, a DoorState and a DoorMode for an inner door and for
 * an outer door. The top side has a flag and one door's three values. The type is the payload that
 * DraftShieldStateChangedNotification and GetDraftShieldStateReply embed. Equals, GetHashCode,
 * GetObjectData and SetObjectData each walk all 18 properties in the same order: right, left, then
 * top. All four lists must be changed together when a property is added, removed or moved.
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
    public class DraftShieldState : ICustomSerializable
    {
        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsRightTareZeroResultActive { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsRightInnerDoorControllable { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorState RightInnerDoorState { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorMode RightInnerDoorMode { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsRightOuterDoorControllable { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorState RightOuterDoorState { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorMode RightOuterDoorMode { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsLeftTareZeroResultActive { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsLeftInnerDoorControllable { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorState LeftInnerDoorState { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorMode LeftInnerDoorMode { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsLeftOuterDoorControllable { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorState LeftOuterDoorState { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorMode LeftOuterDoorMode { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsTopTareZeroResultActive { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsTopDoorControllable { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorState TopDoorState { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorMode TopDoorMode { get; set; }

        /// <summary cref="System.Object.Equals(System.Object)" />
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // The as cast returns null for a null argument and for any object that is not a
            // DraftShieldState or a subclass of it; both cases give false.
            var typedObj = obj as DraftShieldState;
            if (typedObj == null)
            {
                return false;
            }

            // A same-reference shortcut that skips the 18 property comparisons.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // typedObj is statically a DraftShieldState, so this call resolves to the protected
            // overload below.
            return this.Equals(typedObj);
        }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(DraftShieldState typedObject)
        {
            // The overload is protected, so a derived class can call it directly with null; this
            // guard returns false in that case.
            if (typedObject == null)
            {
                return false;
            }

            // Comparison proceeds property by property in serialization order and stops at the
            // first mismatch. Every property is a bool or an enum, so each one is compared by
            // value with != and needs no helper.
            if (this.IsRightTareZeroResultActive != typedObject.IsRightTareZeroResultActive)
            {
                return false;
            }

            if (this.IsRightInnerDoorControllable != typedObject.IsRightInnerDoorControllable)
            {
                return false;
            }

            if (this.RightInnerDoorState != typedObject.RightInnerDoorState)
            {
                return false;
            }

            if (this.RightInnerDoorMode != typedObject.RightInnerDoorMode)
            {
                return false;
            }

            if (this.IsRightOuterDoorControllable != typedObject.IsRightOuterDoorControllable)
            {
                return false;
            }

            if (this.RightOuterDoorState != typedObject.RightOuterDoorState)
            {
                return false;
            }

            if (this.RightOuterDoorMode != typedObject.RightOuterDoorMode)
            {
                return false;
            }

            // The left side starts here and mirrors the right side: the tare flag, then the inner
            // door's controllable/state/mode triple, then the outer door's triple.
            if (this.IsLeftTareZeroResultActive != typedObject.IsLeftTareZeroResultActive)
            {
                return false;
            }

            if (this.IsLeftInnerDoorControllable != typedObject.IsLeftInnerDoorControllable)
            {
                return false;
            }

            if (this.LeftInnerDoorState != typedObject.LeftInnerDoorState)
            {
                return false;
            }

            if (this.LeftInnerDoorMode != typedObject.LeftInnerDoorMode)
            {
                return false;
            }

            if (this.IsLeftOuterDoorControllable != typedObject.IsLeftOuterDoorControllable)
            {
                return false;
            }

            if (this.LeftOuterDoorState != typedObject.LeftOuterDoorState)
            {
                return false;
            }

            if (this.LeftOuterDoorMode != typedObject.LeftOuterDoorMode)
            {
                return false;
            }

            // The top side has only one door, so it contributes four comparisons where each of the
            // other sides contributes seven.
            if (this.IsTopTareZeroResultActive != typedObject.IsTopTareZeroResultActive)
            {
                return false;
            }

            if (this.IsTopDoorControllable != typedObject.IsTopDoorControllable)
            {
                return false;
            }

            if (this.TopDoorState != typedObject.TopDoorState)
            {
                return false;
            }

            if (this.TopDoorMode != typedObject.TopDoorMode)
            {
                return false;
            }

            // Reaching this point means all 18 properties matched.
            return true;
        }

        /// <summary>
        /// Computes the hash code for this DraftShieldState.
        /// </summary>
        /// <returns>A non-zero int32 that is used as hash code in the System.Collections.Generic.Dictionary collection.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            // The same 17/23 fold as the other message types, over the same 18 properties in
            // Equals order. For example, two instances that differ only in IsTopDoorControllable
            // (true hashes to 1, false to 0) get values 529 apart, because that property is
            // multiplied by 23 twice more in the last two folds.
            var hashCode = 17;
            hashCode = hashCode * 23 + this.IsRightTareZeroResultActive.GetHashCode();

            hashCode = hashCode * 23 + this.IsRightInnerDoorControllable.GetHashCode();

            hashCode = hashCode * 23 + this.RightInnerDoorState.GetHashCode();

            hashCode = hashCode * 23 + this.RightInnerDoorMode.GetHashCode();

            hashCode = hashCode * 23 + this.IsRightOuterDoorControllable.GetHashCode();

            // 17 * 23^6 is already greater than int.MaxValue, so from about this fold on the sum
            // wraps. C#'s default unchecked context allows that instead of throwing.
            hashCode = hashCode * 23 + this.RightOuterDoorState.GetHashCode();

            hashCode = hashCode * 23 + this.RightOuterDoorMode.GetHashCode();

            hashCode = hashCode * 23 + this.IsLeftTareZeroResultActive.GetHashCode();

            hashCode = hashCode * 23 + this.IsLeftInnerDoorControllable.GetHashCode();

            hashCode = hashCode * 23 + this.LeftInnerDoorState.GetHashCode();

            hashCode = hashCode * 23 + this.LeftInnerDoorMode.GetHashCode();

            hashCode = hashCode * 23 + this.IsLeftOuterDoorControllable.GetHashCode();

            hashCode = hashCode * 23 + this.LeftOuterDoorState.GetHashCode();

            hashCode = hashCode * 23 + this.LeftOuterDoorMode.GetHashCode();

            hashCode = hashCode * 23 + this.IsTopTareZeroResultActive.GetHashCode();

            hashCode = hashCode * 23 + this.IsTopDoorControllable.GetHashCode();

            hashCode = hashCode * 23 + this.TopDoorState.GetHashCode();

            hashCode = hashCode * 23 + this.TopDoorMode.GetHashCode();

            // Equal instances produce equal values, because every property compared in Equals is
            // folded here and no other value is.
            return hashCode;
        }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId => 0;  // NOTE: Hierarchy ID of base structures is allways 0

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
             // The write order is the layout of the message: the right tare flag, the right inner
             // door's controllable/state/mode, the right outer door's three values, the same seven
             // values for the left side, and finally the four top values. No names or counts are
             // written here, so SetObjectData has to follow this exact sequence.
             writer.Write(this.IsRightTareZeroResultActive);
             writer.Write(this.IsRightInnerDoorControllable);
             // Within each door triple, a DoorState value is written before a DoorMode value. The
             // read side has to use ReadEnum with the matching enum type at the same position.
             writer.Write(this.RightInnerDoorState);
             writer.Write(this.RightInnerDoorMode);
             writer.Write(this.IsRightOuterDoorControllable);
             writer.Write(this.RightOuterDoorState);
             writer.Write(this.RightOuterDoorMode);
             writer.Write(this.IsLeftTareZeroResultActive);
             writer.Write(this.IsLeftInnerDoorControllable);
             writer.Write(this.LeftInnerDoorState);
             writer.Write(this.LeftInnerDoorMode);
             writer.Write(this.IsLeftOuterDoorControllable);
             writer.Write(this.LeftOuterDoorState);
             writer.Write(this.LeftOuterDoorMode);
             // The top block holds four values and closes the message, matching the last four
             // reads.
             writer.Write(this.IsTopTareZeroResultActive);
             writer.Write(this.IsTopDoorControllable);
             writer.Write(this.TopDoorState);
             writer.Write(this.TopDoorMode);
         }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
             // Each read consumes the next value in the stream. Reordering a line, or reading a
             // bool where an enum was written, assigns wrong values to every later property.
             this.IsRightTareZeroResultActive = reader.ReadBool();
             this.IsRightInnerDoorControllable = reader.ReadBool();
             // The type argument of ReadEnum has to be DoorState at every position where
             // GetObjectData wrote a state, and DoorMode wherever it wrote a mode.
             this.RightInnerDoorState = reader.ReadEnum<DoorState>();
             this.RightInnerDoorMode = reader.ReadEnum<DoorMode>();
             this.IsRightOuterDoorControllable = reader.ReadBool();
             this.RightOuterDoorState = reader.ReadEnum<DoorState>();
             this.RightOuterDoorMode = reader.ReadEnum<DoorMode>();
             this.IsLeftTareZeroResultActive = reader.ReadBool();
             this.IsLeftInnerDoorControllable = reader.ReadBool();
             this.LeftInnerDoorState = reader.ReadEnum<DoorState>();
             this.LeftInnerDoorMode = reader.ReadEnum<DoorMode>();
             this.IsLeftOuterDoorControllable = reader.ReadBool();
             this.LeftOuterDoorState = reader.ReadEnum<DoorState>();
             this.LeftOuterDoorMode = reader.ReadEnum<DoorMode>();
             // The last four reads fill the top side, mirroring the tail of GetObjectData.
             this.IsTopTareZeroResultActive = reader.ReadBool();
             this.IsTopDoorControllable = reader.ReadBool();
             this.TopDoorState = reader.ReadEnum<DoorState>();
             this.TopDoorMode = reader.ReadEnum<DoorMode>();
         }
    }
}
