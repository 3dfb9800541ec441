using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.Weighing
{
    /// <summary>
    /// <para>is use for serializing weight as string for better precision.</para>
    /// </summary>
    public class WeightValueString : ICustomSerializable
    {
        /// <summary>
        /// Gets or sets the weight value as a decimal string.
        /// The value is represented by the <see cref="WeightValueString"/>.<see cref="WeightValueString.Unit"/>.
        /// </summary>
        /// <value>
        /// The weight value.
        /// </value>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Value
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the weight unit of the value.
        /// </summary>
        /// <value>
        /// The weight unit.
        /// </value>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightUnit Unit
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as WeightValueString;
            if (typedObject == null)
            {
                return false;
            }
    
            if (ReferenceEquals(this, obj))
            {   
                return true;
            }
    
            return Equals(typedObject);
        }

        /// <summary>
        /// Compares the current object with another one.
        /// </summary>
        /// <param name="typedObject">The object to compare with this object.</param>
        /// <returns>
        /// true if the specified object is equal to this object; otherwise, false.
        /// </returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(WeightValueString typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
    
            if (!EqualsHelper.Equals<string>(Value, typedObject.Value)) 
            {
                return false; 
            }
            
            if (!Unit.Equals(typedObject.Unit)) 
            {
                return false; 
            }
            
    
            return true;
        }
    
        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Design", "CA1307:SpecifyStringComparison", MessageId = "System.String.Equals(System.String)")]
        public override int GetHashCode()
        {
            unchecked
            {
                
                var hash = 17;
                hash = hash * 23 + (Value != null ? Value.GetHashCode() : 0); 
                hash = hash * 23 + Unit.GetHashCode(); 
                
                return hash;
            }
        }
        
        /// <summary>
        /// fix value to identify message type in a hierarchical structure
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get 
            { 
                return 0; 
            }
        }
        
       

        /// <summary>
        /// Serializes the instance to the specified SerializerWriter.
        /// </summary>
        /// <param name="writer">The SerializerWriter.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(Value, 12);
            writer.Write(Unit);
        }

        /// <summary>
        /// Deserializes the instance from the specified SerializerReader instance.
        /// </summary>
        /// <param name="reader">The SerializerReader.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Value = reader.ReadString();
            Unit = reader.ReadEnum<WeightUnit>();
        }

    }
}
