/*
 * Carries a module's type, serial number and array of software component entries as a message
 * object that the MtRpc serializer writes and reads through the ICustomSerializable members.
 * GetObjectData writes the three properties in a fixed order, and SetObjectData reads them back in
 * that same order, so the two methods must stay aligned field for field. Equals and GetHashCode
 * cover the same three properties. The properties are settable, so an instance used as a
 * dictionary key must not be changed after it is inserted.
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
    public class DosingModuleInfo : ICustomSerializable
    {
        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ModuleType ModuleType { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string SerialNumber { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingModuleSoftwareComponentInfo[] SoftwareComponents { get; set; }

        /// <summary cref="System.Object.Equals(System.Object)" />
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // The as cast yields null both for a null argument and for an object that is neither a
            // DosingModuleInfo nor a subclass of it, so either case returns false before any
            // property is read.
            var typedObj = obj as DosingModuleInfo;
            if (typedObj == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // typedObj has the static type DosingModuleInfo, so this call binds to the protected
            // overload below rather than calling this method again.
            return this.Equals(typedObj);
        }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(DosingModuleInfo typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            // Properties are compared in the order they are serialized, and the first mismatch
            // returns false; ModuleType is an enum and is compared by value.
            if (this.ModuleType != typedObject.ModuleType)
            {
                return false;
            }

            if (!EqualsHelper.Equals<string>(this.SerialNumber, typedObject.SerialNumber))
            {
                return false;
            }

            // The explicit casts to IEnumerable select the sequence overload of
            // EqualsHelper.Equals, so the two arrays are handed over as sequences rather than as
            // plain object references.
            if (!EqualsHelper.Equals<DosingModuleSoftwareComponentInfo>((System.Collections.Generic.IEnumerable<DosingModuleSoftwareComponentInfo>)this.SoftwareComponents, (System.Collections.Generic.IEnumerable<DosingModuleSoftwareComponentInfo>)typedObject.SoftwareComponents))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Computes the hash code for this DosingModuleInfo.
        /// </summary>
        /// <returns>A non-zero int32 that is used as hash code in the System.Collections.Generic.Dictionary collection.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            // The hash starts at 17 and folds in each property as hash * 23 + propertyHash, in
            // Equals order. Every property compared in Equals must stay in this fold so that equal
            // objects hash alike. The products can exceed int range, and C#'s default unchecked
            // arithmetic lets them wrap instead of throwing.
            var hashCode = 17;
            hashCode = hashCode * 23 + this.ModuleType.GetHashCode();

            // The string goes through the char overload because string implements
            // IEnumerable<char>.
            hashCode = hashCode * 23 + HashCodeHelper.GetHashCode<char>(this.SerialNumber);

            hashCode = hashCode * 23 + HashCodeHelper.GetHashCode<DosingModuleSoftwareComponentInfo>(this.SoftwareComponents);

            return hashCode;
        }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId => 0;  // NOTE: Hierarchy ID of base structures is allways 0

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
             // The write order is the layout of the message: ModuleType, then SerialNumber, then
             // SoftwareComponents. The numeric second arguments are passed only here;
             // SetObjectData reads without them.
             writer.Write(this.ModuleType);
             writer.Write(this.SerialNumber, 1024);
             writer.Write(this.SoftwareComponents, 255);
         }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
             // Each reader call consumes the next value, so reordering or dropping one of these
             // lines shifts every later property.
             this.ModuleType = reader.ReadEnum<ModuleType>();
             this.SerialNumber = reader.ReadString();
             this.SoftwareComponents = reader.ReadArray<DosingModuleSoftwareComponentInfo>();
         }
    }
}
