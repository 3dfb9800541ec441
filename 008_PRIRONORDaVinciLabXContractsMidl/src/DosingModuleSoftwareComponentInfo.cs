/*
 * Holds the name and version strings of one software component and serves as the element type of
 * DosingModuleInfo.SoftwareComponents. Both strings are written name first, then version, and are
 * read back in that same order. Equals and GetHashCode cover the same two strings, so comparing
 * two DosingModuleInfo arrays ends up depending on them.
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
    public class DosingModuleSoftwareComponentInfo : ICustomSerializable
    {
        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string SoftwareComponentName { get; set; }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string SoftwareComponentVersion { get; set; }

        /// <summary cref="System.Object.Equals(System.Object)" />
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // A null argument, or an object of an unrelated type, fails the as cast and produces
            // false.
            var typedObj = obj as DosingModuleSoftwareComponentInfo;
            if (typedObj == null)
            {
                return false;
            }

            // Identical references are equal without comparing either string.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // The static type of typedObj binds this call to the protected overload, which
            // compares the two strings.
            return this.Equals(typedObj);
        }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(DosingModuleSoftwareComponentInfo typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            // The name is checked before the version, and the first differing string returns
            // false.
            if (!EqualsHelper.Equals<string>(this.SoftwareComponentName, typedObject.SoftwareComponentName))
            {
                return false;
            }

            if (!EqualsHelper.Equals<string>(this.SoftwareComponentVersion, typedObject.SoftwareComponentVersion))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Computes the hash code for this DosingModuleSoftwareComponentInfo.
        /// </summary>
        /// <returns>A non-zero int32 that is used as hash code in the System.Collections.Generic.Dictionary collection.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            // Expanded, the result is (17 * 23 + h(name)) * 23 + h(version) = 8993 + 23 * h(name)
            // + h(version), with wrapping under unchecked arithmetic. Each string goes through the
            // char overload because string implements IEnumerable<char>.
            var hashCode = 17;
            hashCode = hashCode * 23 + HashCodeHelper.GetHashCode<char>(this.SoftwareComponentName);

            hashCode = hashCode * 23 + HashCodeHelper.GetHashCode<char>(this.SoftwareComponentVersion);

            return hashCode;
        }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId => 0;  // NOTE: Hierarchy ID of base structures is allways 0

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
             // The name is written before the version, and both writes pass 1024. The reads in
             // SetObjectData pass no such value.
             writer.Write(this.SoftwareComponentName, 1024);
             writer.Write(this.SoftwareComponentVersion, 1024);
         }

        /// <summary/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
             // The reads are positional, so this order must match GetObjectData exactly. If the
             // two lines were swapped, the name and the version would trade places on every
             // message that is read.
             this.SoftwareComponentName = reader.ReadString();
             this.SoftwareComponentVersion = reader.ReadString();
         }
    }
}
