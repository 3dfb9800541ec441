/*
 * Describes how a type's properties are read and written by name. The untyped ITypeDescriptor
 * works on object instances and lists the mapped property names. ITypeDescriptor<TType> registers
 * each property with a typed getter and, optionally, a setter. MapPropertyFunc and
 * MapPropertyAction are the delegate shapes those getters and setters take.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Base
{
    /// <summary>
    /// Basics of a TypeDescriptor.
    /// </summary>
    public interface ITypeDescriptor
    {
        Type DescribedType { get; }
        object GetPropertyValue (object instance, string propertyName);
        void SetPropertyValue (object instance, string propertyName, object value);
        IEnumerable<string> MappedProperties { get; }

        void Update();
    }

    public delegate TResult MapPropertyFunc<T, TResult> (T arg);

    [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "2", Justification = "Same naming as in the MSDN.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "1", Justification = "Same naming as in the MSDN.")]
    public delegate void MapPropertyAction<T1, T2> (T1 arg1, T2 arg2);

    /// <summary>
    /// Base interface for typed type descriptors.
    /// </summary>
    public interface ITypeDescriptor<TType> : ITypeDescriptor
    {
        /// <summary>
        /// This overload maps a property with a getter only. The overload below also takes a
        /// setter, which receives the instance and the new value.
        /// </summary>
        void MapProperty<TValue> (string propertyName,
            MapPropertyFunc<TType, TValue> getValueCallback);
        void MapProperty<TValue> (string propertyName,
            MapPropertyFunc<TType, TValue> getValueCallback,
            MapPropertyAction<TType, TValue> setValueCallback);
    }
}
