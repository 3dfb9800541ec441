using System;
using System.Linq;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.BaseFramework;


namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class WeightRange : ICustomSerializable
    {
        /// <summary>
        /// Gets or sets the Min field.
        /// This field was introduced in version 1.8.0.0
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", @"4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.MassValue Min
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Max field.
        /// This field was introduced in version 1.8.0.0
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", @"4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.MassValue Max
        {
            get;
            set;
        }


        #region Equals and GetHashCode implementation

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>true if obj has the same value as this instance; otherwise, false.
        /// If value is null, the method returns false.</returns>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", @"4.1.177.4")]
        public override bool Equals(object obj)
        {
            WeightRange typedObject = obj as WeightRange;
            if (typedObject == null)
            {
                return false;
            }

            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObject);

        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="typedObject">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", @"4.1.177.4")]
        protected bool Equals(WeightRange typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (!EqualsHelper.Equals(this.Min, typedObject.Min))
            {
                return false;
            }
            if (!EqualsHelper.Equals(this.Max, typedObject.Max))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", @"4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 17;
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(this.Min);
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(this.Max);

                return hashCode;
            }
        }

        #endregion overrides


        #region ICustomSerializable members

        /// <summary>
        /// Returns the type specific hierarchy Id of this object.
        /// </summary>
        /// <returns>The hierarchy Id.</returns>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", @"4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }

        }

        /// <summary>
        /// Gets the object data to serialize to TLV.
        /// </summary>
        /// <param name="writer">The <see cref="T:PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter"/>.</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", @"4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.Min);
            writer.Write(this.Max);
        }

        /// <summary>
        /// Sets the deserialized object data from TLV.
        /// </summary>
        /// <param name="reader">The <see cref="T:PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader"/>.</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", @"4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.Min = reader.Read<MassValue>();
            this.Max = reader.Read<MassValue>();
        }




        #endregion
    }
}
